using System.Collections.Generic;

namespace MarinePlotter
{
    /// <summary>
    /// Attribute picker for an area feature, working on the area's own attributes collection. With no
    /// per-object attribute table for areas, the six attributes common to every object come first,
    /// then every other attribute ClassAttributes knows; the ones the area holds are ticked.
    /// </summary>
    public class FormMcgEditAttributesArea : FormMcgEditAttributesBase
    {
        public FormMcgEditAttributesArea(ClassMcgArea area)
        {
            if (area == null)
            {
                return;
            }

            attributes = area.attributes;
            labelAcronym.Text = area.acronym;

            ClassObject o = ClassObjects.FindObject(area.acronym);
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
