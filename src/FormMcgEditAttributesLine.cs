using System.Collections.Generic;

namespace MarinePlotter
{
    /// <summary>
    /// Attribute picker for a line feature, working on the line's own attributes collection. With no
    /// per-object attribute table for lines, the six attributes common to every object come first,
    /// then every other attribute ClassAttributes knows; the ones the line holds are ticked.
    /// </summary>
    public class FormMcgEditAttributesLine : FormMcgEditAttributesBase
    {
        public FormMcgEditAttributesLine(ClassMcgLine line)
        {
            if (line == null)
            {
                return;
            }

            attributes = line.attributes;
            labelAcronym.Text = line.acronym;

            ClassObject o = ClassObjects.FindObject(line.acronym);
            if (o != null)
            {
                labelTitle.Text = o.title;
            }
            LoadAttributes();
        }

        private void LoadAttributes()
        {
            // INFORM, OBJNAM, PICREP, SCAMIN, STATUS, TXTDSC
            List<uint> codes = new List<uint> { 102, 116, 120, 133, 149, 158 };
            foreach (uint code in ClassAttributes.aDictionary.Keys)
            {
                if (!codes.Contains(code)) codes.Add(code);
            }
            AddAttributes(codes);
            foreach (ushort key in attributes.Keys)
            {
                SelectAttribute(ClassAttributes.GetAcronym(key));
            }
        }
    }
}
