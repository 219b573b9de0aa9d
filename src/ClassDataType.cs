/*
 * ClassDataTypes holds the ordered subfield descriptors of one field; each ClassDataType pairs a
 * subfield name with its format, and a '*' in the name is removed and becomes the repeatable flag.
 */
using System;
using System.Collections.Generic;

namespace MarinePlotter
{
    public class ClassDataTypes
    {
        public List<ClassDataType> List = new List<ClassDataType>();
    }

    public class ClassDataType
    {
        public bool repeatable;
        public string name, type;

        public ClassDataType(string name, string type)
        {
            int i = name.IndexOf('*');
            if (i > -1)
            {
                name = name.Remove(i, 1);
                repeatable = true;
            }
            this.name = name;
            this.type = type;
        }
    }
} 
