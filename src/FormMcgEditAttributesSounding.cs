/*
 * Attribute-selection dialog for a sounding. It binds the base form's attributes to the sounding's
 * own dictionary, shows the object acronym and title, lists the attribute codes a sounding may
 * carry, and preselects the ones it already has.
 */
using System.Collections.Generic;

namespace MarinePlotter
{
    public class FormMcgEditAttributesSounding : FormMcgEditAttributesBase
    {
        #region Constructors

        public FormMcgEditAttributesSounding(ClassMcgSounding sounding)
        {
            // With a null sounding the dialog is left unpopulated: no attributes, acronym or
            // title.
            if (sounding == null)
            {
                return;
            }

            attributes = sounding.attributes;
            labelAcronym.Text = sounding.acronym;

            ClassObject obj = ClassObjects.FindObject(sounding.acronym);
            if (obj != null)
            {
                labelTitle.Text = obj.title;
                // Attributes are listed only when the acronym resolves to a known object, since
                // its code picks the list.
                LoadAttributes(obj.code);
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Six codes are always offered, and object code 129 adds four more; AddAttributes must run
        /// first so that SelectAttribute can find each existing key's acronym among the listed
        /// entries.
        /// </summary>
        private void LoadAttributes(uint ocode)
        {
            List<uint> codes = new List<uint>
            {
                102,
                116,
                120,
                133,
                149,
                158
            };

            if (ocode == 129)
            {
                codes.Add(93);
                codes.Add(125);
                codes.Add(156);
                codes.Add(185);
            }
            AddAttributes(codes);
            foreach (ushort key in attributes.Keys)
            {
                string acronym = ClassAttributes.GetAcronym(key);
                SelectAttribute(acronym);
            }
        }

        #endregion Methods
    }
}
