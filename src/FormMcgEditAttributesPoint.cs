/*
 * Builds the point variant of the attribute editing form. The constructor reads a point's acronym
 * and attribute collection, looks up an object record by that acronym, and shows the record's
 * title. When a record is found, its numeric code selects, through one large switch, which
 * attribute codes are offered, on top of six codes common to every found record. The resulting
 * list goes to AddAttributes, and then each code the point already holds is turned into an acronym
 * and passed to SelectAttribute. The form's attributes field is set in the constructor before
 * LoadAttributes reads its keys, so that order must be kept.
 */
using System.Collections.Generic;

namespace MarinePlotter
{
    /// <summary>
    /// Adds only point-specific behaviour: the labels, the attributes field, AddAttributes and
    /// SelectAttribute are all inherited from FormMcgEditAttributesBase.
    /// </summary>
    public class FormMcgEditAttributesPoint : FormMcgEditAttributesBase
    {
        /// <summary>
        /// By C# rules the base class's parameterless constructor runs before this body. The body
        /// works in three stages: store the point's attributes, fill the labels, then build the
        /// list only if an object record is found.
        /// </summary>
        public FormMcgEditAttributesPoint(ClassMcgPoint point)
        {
            // A null point leaves the form with whatever state the base constructor set. The
            // labels are untouched, attributes is not taken from any point, and no attribute list
            // is loaded. No exception is raised, so callers get an empty form rather than a
            // failure.
            if (point == null)
            {
                return;
            }

            // This must be assigned before LoadAttributes runs, because that method's last loop
            // enumerates attributes.Keys to decide which entries to select.
            attributes = point.attributes;
            // The acronym label is filled from the point even when no object record matches it.
            labelAcronym.Text = point.acronym;

            // The acronym is the only key used to find the object record. The record's code, not
            // the acronym, then drives which attributes are listed.
            var o = ClassObjects.FindObject(point.acronym);
            // When no record matches, the title label keeps its base value and LoadAttributes is
            // skipped. Neither the list nor the selection of existing attributes happens, even if
            // the point carries attributes.
            if (o != null)
            {
                labelTitle.Text = o.title;
                // This is the only call site; o.code becomes the switch value inside
                // LoadAttributes.
                LoadAttributes(o.code);
            }
        }

        /// <summary>
        /// Builds the list of attribute codes for the given object code, hands it to AddAttributes,
        /// then marks the point's current attributes. For example, ocode 3 yields 102, 116, 120,
        /// 133, 149, 158, 8, 127, eight codes in that order. An ocode with no case, such as 1 or
        /// 20, falls to default and yields only the six common codes.
        /// </summary>
        private void LoadAttributes(uint ocode)
        {
            // These six codes start the list for every object code. Each case below only appends,
            // so these always come first and the case-specific codes follow in the order written.
            var names = new List<uint>
            {
                102,
                116,
                120,
                133,
                149,
                158
            };

            // Codes are appended in source order, and that order is what AddAttributes receives.
            // Some cases list codes out of numeric order, for example 182 before 181 in case 11,
            // so nothing here relies on the list being sorted.
            switch (ocode)
            {
                case 2:
                    names.Add(7);
                    names.Add(81);
                    names.Add(83);
                    break;

                case 3:
                    names.Add(8);
                    names.Add(127);
                    break;

                case 4:
                    names.Add(8);
                    names.Add(131);
                    break;

                // Stacked case labels share one body, so object codes 5 to 9 all receive the same
                // eleven extra codes.
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    names.Add(2);
                    names.Add(13);
                    names.Add(75);
                    names.Add(76);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(90);
                    names.Add(95);
                    names.Add(109);
                    names.Add(185);
                    break;

                case 10:
                    names.Add(87);
                    names.Add(185);
                    break;

                case 11:
                    names.Add(9);
                    names.Add(75);
                    names.Add(76);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(98);
                    names.Add(182);
                    names.Add(181);
                    names.Add(183);
                    names.Add(185);
                    break;

                case 12:
                    names.Add(3);
                    names.Add(75);
                    names.Add(76);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(90);
                    names.Add(94);
                    names.Add(95);
                    names.Add(185);
                    names.Add(186);
                    break;

                case 13:
                    names.Add(10);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(95);
                    names.Add(185);
                    break;

                // Object codes 14 to 19 likewise share one body of nine extra codes, giving
                // fifteen in total with the common six.
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                    names.Add(14);
                    names.Add(13);
                    names.Add(75);
                    names.Add(76);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(109);
                    names.Add(186);
                    break;

                case 21:
                    names.Add(11);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(101);
                    names.Add(181);
                    names.Add(182);
                    names.Add(185);
                    break;

                case 28:
                    names.Add(14);
                    break;

                case 33:
                    names.Add(16);
                    names.Add(90);
                    names.Add(185);
                    break;

                case 34:
                    names.Add(17);
                    names.Add(75);
                    names.Add(76);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(95);
                    names.Add(106);
                    names.Add(123);
                    names.Add(181);
                    names.Add(185);
                    names.Add(186);
                    break;

                case 35:
                    names.Add(19);
                    names.Add(75);
                    names.Add(76);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(95);
                    names.Add(106);
                    names.Add(117);
                    names.Add(127);
                    names.Add(181);
                    names.Add(185);
                    names.Add(186);
                    break;

                case 39:
                    names.Add(66);
                    names.Add(75);
                    names.Add(76);
                    names.Add(90);
                    names.Add(95);
                    names.Add(109);
                    names.Add(171);
                    names.Add(185);
                    names.Add(186);
                    break;

                case 51:
                    names.Add(87);
                    names.Add(117);
                    names.Add(131);
                    names.Add(172);
                    names.Add(185);
                    break;

                case 58:
                    names.Add(27);
                    names.Add(139);
                    names.Add(140);
                    names.Add(141);
                    names.Add(142);
                    names.Add(143);
                    names.Add(177);
                    break;

                case 61:
                    names.Add(29);
                    names.Add(81);
                    names.Add(87);
                    names.Add(98);
                    names.Add(181);
                    names.Add(185);
                    break;

                case 64:
                    names.Add(30);
                    names.Add(81);
                    break;

                case 65:
                    names.Add(31);
                    names.Add(75);
                    names.Add(76);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(99);
                    names.Add(100);
                    names.Add(186);
                    break;

                case 71:
                    names.Add(81);
                    break;

                case 72:
                    names.Add(83);
                    names.Add(90);
                    names.Add(185);
                    break;

                case 74:
                    names.Add(35);
                    names.Add(83);
                    names.Add(90);
                    names.Add(94);
                    names.Add(95);
                    names.Add(185);
                    break;

                case 75:
                    names.Add(37);
                    names.Add(75);
                    names.Add(92);
                    names.Add(95);
                    names.Add(107);
                    names.Add(108);
                    names.Add(109);
                    names.Add(110);
                    names.Add(117);
                    names.Add(136);
                    names.Add(137);
                    names.Add(141);
                    names.Add(142);
                    names.Add(143);
                    names.Add(178);
                    names.Add(185);
                    break;

                // Cases 76 and 77 append the same seven codes. Because they are separate bodies,
                // editing one does not change the other.
                case 76:
                    names.Add(75);
                    names.Add(76);
                    names.Add(82);
                    names.Add(83);
                    names.Add(99);
                    names.Add(100);
                    names.Add(186);
                    break;

                case 77:
                    names.Add(75);
                    names.Add(76);
                    names.Add(82);
                    names.Add(83);
                    names.Add(99);
                    names.Add(100);
                    names.Add(186);
                    break;

                case 84:
                    names.Add(14);
                    names.Add(40);
                    names.Add(75);
                    names.Add(76);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(95);
                    names.Add(109);
                    names.Add(185);
                    names.Add(187);
                    break;

                // Case 86 and case 153 differ only by code 187, which 153 inserts between 95 and
                // 185. In both, 113 is appended before 95.
                case 86:
                    names.Add(42);
                    names.Add(81);
                    names.Add(113);
                    names.Add(95);
                    names.Add(185);
                    break;

                case 87:
                    names.Add(43);
                    names.Add(75);
                    names.Add(76);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(95);
                    names.Add(123);
                    names.Add(185);
                    names.Add(186);
                    break;

                case 90:
                    names.Add(45);
                    names.Add(75);
                    names.Add(76);
                    names.Add(81);
                    names.Add(83);
                    names.Add(95);
                    names.Add(185);
                    names.Add(186);
                    break;

                case 91:
                    names.Add(46);
                    names.Add(77);
                    names.Add(121);
                    break;

                case 93:
                    names.Add(47);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(123);
                    names.Add(181);
                    names.Add(185);
                    break;

                case 97:
                    names.Add(48);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(90);
                    names.Add(95);
                    names.Add(123);
                    names.Add(185);
                    names.Add(186);
                    break;

                case 98:
                    names.Add(49);
                    names.Add(75);
                    names.Add(76);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(95);
                    names.Add(185);
                    names.Add(186);
                    names.Add(187);
                    break;

                // Several cases add very few codes. Case 101 adds only 95 and 185, and case 118
                // adds only 186, giving seven codes in total.
                case 101:
                    names.Add(95);
                    names.Add(185);
                    break;

                case 102:
                    names.Add(51);
                    names.Add(77);
                    names.Add(95);
                    names.Add(177);
                    names.Add(185);
                    break;

                case 103:
                    names.Add(52);
                    names.Add(136);
                    names.Add(137);
                    names.Add(141);
                    names.Add(143);
                    names.Add(177);
                    break;

                case 105:
                    names.Add(6);
                    names.Add(53);
                    names.Add(77);
                    names.Add(91);
                    names.Add(117);
                    names.Add(139);
                    break;

                case 111:
                    names.Add(55);
                    break;

                case 113:
                    names.Add(75);
                    names.Add(76);
                    names.Add(95);
                    names.Add(109);
                    names.Add(185);
                    break;

                case 118:
                    names.Add(186);
                    break;

                case 121:
                    names.Add(114);
                    names.Add(113);
                    names.Add(187);
                    break;

                case 123:
                    names.Add(61);
                    names.Add(77);
                    break;

                case 124:
                    names.Add(62);
                    names.Add(77);
                    break;

                case 125:
                    names.Add(3);
                    names.Add(63);
                    names.Add(75);
                    names.Add(76);
                    names.Add(81);
                    names.Add(82);
                    names.Add(83);
                    names.Add(90);
                    names.Add(95);
                    names.Add(123);
                    names.Add(185);
                    names.Add(186);
                    break;

                case 126:
                    names.Add(64);
                    names.Add(83);
                    names.Add(90);
                    names.Add(185);
                    break;

                case 128:
                    names.Add(65);
                    break;

                case 129:
                    names.Add(93);
                    names.Add(125);
                    names.Add(129);
                    names.Add(185);
                    break;

                case 144:
                    names.Add(75);
                    names.Add(76);
                    names.Add(95);
                    names.Add(171);
                    names.Add(185);
                    names.Add(186);
                    break;

                case 153:
                    names.Add(42);
                    names.Add(81);
                    names.Add(113);
                    names.Add(95);
                    names.Add(187);
                    names.Add(185);
                    break;

                case 155:
                    names.Add(68);
                    names.Add(83);
                    names.Add(90);
                    names.Add(95);
                    names.Add(185);
                    names.Add(186);
                    break;

                case 156:
                    names.Add(69);
                    break;

                case 158:
                    names.Add(70);
                    break;

                case 159:
                    names.Add(71);
                    names.Add(82);
                    names.Add(83);
                    names.Add(95);
                    names.Add(179);
                    names.Add(185);
                    names.Add(187);
                    break;

                // Any object code without a case, including 0, leaves only the six common codes in
                // the list.
                default: break;
            }

            // The full list is handed over once, after the switch. Every path, default included,
            // therefore reaches this call with at least six codes.
            AddAttributes(names);
            // Selection follows the listing. Keys are visited in the enumeration order of the
            // point's attributes collection, not the order of names, and a key is passed on
            // whether or not its code is among those just listed.
            foreach (var code in attributes.Keys)
            {
                // SelectAttribute is given an acronym rather than the stored key, so each key is
                // converted through ClassAttributes.GetAcronym first.
                var acronym = ClassAttributes.GetAcronym(code);
                SelectAttribute(acronym);
            }
        }
    }
}
