/*
 * Holds a process-wide sorted table that maps three-digit code strings to country or territory
 * names, and answers lookups against it. InitializeMidDictionary must run before GetCountry: the
 * table starts empty, and every lookup on an empty table falls through to the empty-string result.
 * Both methods use the same public static SortedDictionary, so any code that adds to, removes from
 * or re-initializes it changes what every later GetCountry call sees. Because SortedDictionary
 * keeps its keys sorted, enumerating the table yields them in ascending order.
 */
using System;
using System.Collections.Generic;

namespace MarinePlotter
{
    /// <summary>
    /// Static only: there are no instances, and the single table lives for the whole process once
    /// loaded.
    /// </summary>
    internal static class ClassMID
    {
        /// <summary>
        /// Every caller shares this table, and because it is public and mutable it can be edited
        /// directly as well as through InitializeMidDictionary. Lookups need the exact characters
        /// of a key: "201" matches, but "0201", " 201" or "201 " do not. Sorted storage gives
        /// logarithmic lookups and ordered enumeration, and the first digit of each key groups the
        /// entries into the 2xx to 7xx blocks below.
        /// </summary>
        public static SortedDictionary<String, String> MID = new SortedDictionary<string, string>();

        /// <summary>
        /// Rebuilds the whole table from the literal entries below, and every call leaves the same
        /// contents. Nothing here locks the table, so a lookup on another thread while this runs
        /// can find it partly filled.
        /// </summary>
        public static void InitializeMidDictionary()
        {
            // Clearing first matters because Add throws ArgumentException when a key is already
            // present; without it, a second call would fail on the very first entry, "201". It
            // also drops any entries that other code added directly.
            MID.Clear();
            // Each key is added once, and a repeated key anywhere in this list would throw and
            // stop the rest of the table from loading. Values, unlike keys, may repeat freely, as
            // the Cyprus entries for 209, 210 and 212 show.
            MID.Add("201", "Albania (Republic of)");
            MID.Add("202", "Andorra (Principality of)");
            MID.Add("203", "Austria");
            MID.Add("204", "Azores - Portugal");
            MID.Add("205", "Belgium");
            MID.Add("206", "Belarus (Republic of)");
            MID.Add("207", "Bulgaria (Republic of)");
            MID.Add("208", "Vatican City State");
            MID.Add("209", "Cyprus (Republic of)");
            MID.Add("210", "Cyprus (Republic of)");
            MID.Add("211", "Germany (Federal Republic of)");
            MID.Add("212", "Cyprus (Republic of)");
            MID.Add("213", "Georgia");
            MID.Add("214", "Moldova (Republic of)");
            MID.Add("215", "Malta");
            MID.Add("216", "Armenia (Republic of)");
            // Keys need not be contiguous: 217 is absent, so GetCountry("217") returns the empty
            // string even though 216 and 218 are present.
            MID.Add("218", "Germany (Federal Republic of)");
            MID.Add("219", "Denmark");
            MID.Add("220", "Denmark");
            MID.Add("224", "Spain");
            MID.Add("225", "Spain");
            MID.Add("226", "France");
            MID.Add("227", "France");
            MID.Add("228", "France");
            MID.Add("229", "Malta");
            MID.Add("230", "Finland");
            MID.Add("231", "Faroe Islands - Denmark");
            // Several keys share one name, so a reverse search for this name yields all of 232 to
            // 235. Code that maps names back to keys must expect more than one match.
            MID.Add("232", "United Kingdom of Great Britain and Northern Ireland");
            MID.Add("233", "United Kingdom of Great Britain and Northern Ireland");
            MID.Add("234", "United Kingdom of Great Britain and Northern Ireland");
            MID.Add("235", "United Kingdom of Great Britain and Northern Ireland");
            // Some values hold a territory name followed by " - " and a parent name. The table
            // stores this combined text, so callers who want only one part must split on that
            // separator themselves.
            MID.Add("236", "Gibraltar - United Kingdom of Great Britain and Northern Ireland");
            MID.Add("237", "Greece");
            MID.Add("238", "Croatia (Republic of)");
            MID.Add("239", "Greece");
            MID.Add("240", "Greece");
            MID.Add("241", "Greece");
            MID.Add("242", "Morocco (Kingdom of)");
            MID.Add("243", "Hungary");
            MID.Add("244", "Netherlands (Kingdom of the)");
            MID.Add("245", "Netherlands (Kingdom of the)");
            MID.Add("246", "Netherlands (Kingdom of the)");
            MID.Add("247", "Italy");
            MID.Add("248", "Malta");
            MID.Add("249", "Malta");
            MID.Add("250", "Ireland");
            MID.Add("251", "Iceland");
            MID.Add("252", "Liechtenstein (Principality of)");
            MID.Add("253", "Luxembourg");
            MID.Add("254", "Monaco (Principality of)");
            MID.Add("255", "Madeira - Portugal");
            MID.Add("256", "Malta");
            MID.Add("257", "Norway");
            MID.Add("258", "Norway");
            MID.Add("259", "Norway");
            MID.Add("261", "Poland (Republic of)");
            MID.Add("262", "Montenegro");
            MID.Add("263", "Portugal");
            MID.Add("264", "Romania");
            MID.Add("265", "Sweden");
            MID.Add("266", "Sweden");
            MID.Add("267", "Slovak Republic");
            MID.Add("268", "San Marino (Republic of)");
            MID.Add("269", "Switzerland (Confederation of)");
            MID.Add("270", "Czech Republic");
            MID.Add("271", "Turkey");
            MID.Add("272", "Ukraine");
            MID.Add("273", "Russian Federation");
            MID.Add("274", "The Former Yugoslav Republic of Macedonia");
            MID.Add("275", "Latvia (Republic of)");
            MID.Add("276", "Estonia (Republic of)");
            MID.Add("277", "Lithuania (Republic of)");
            MID.Add("278", "Slovenia (Republic of)");
            MID.Add("279", "Serbia (Republic of)");
            // The 3xx block starts here. Only listed keys match, so keys such as "300" or "302"
            // return the empty string.
            MID.Add("301", "Anguilla - United Kingdom of Great Britain and Northern Ireland");
            MID.Add("303", "Alaska (State of) - United States of America");
            MID.Add("304", "Antigua and Barbuda");
            MID.Add("305", "Antigua and Barbuda");
            MID.Add("306", "Netherlands (Kingdom of the)");
            MID.Add("307", "Aruba - Netherlands (Kingdom of the)");
            MID.Add("308", "Bahamas (Commonwealth of the)");
            MID.Add("309", "Bahamas (Commonwealth of the)");
            MID.Add("310", "Bermuda - United Kingdom of Great Britain and Northern Ireland");
            MID.Add("311", "Bahamas (Commonwealth of the)");
            MID.Add("312", "Belize");
            MID.Add("314", "Barbados");
            MID.Add("316", "Canada");
            MID.Add("319", "Cayman Islands - United Kingdom of Great Britain and Northern Ireland");
            MID.Add("321", "Costa Rica");
            MID.Add("323", "Cuba");
            MID.Add("325", "Dominica (Commonwealth of)");
            MID.Add("327", "Dominican Republic");
            MID.Add("329", "Guadeloupe (French Department of) - France");
            MID.Add("330", "Grenada");
            MID.Add("331", "Greenland - Denmark");
            MID.Add("332", "Guatemala (Republic of)");
            MID.Add("334", "Honduras (Republic of)");
            MID.Add("336", "Haiti (Republic of)");
            MID.Add("338", "United States of America");
            MID.Add("339", "Jamaica");
            MID.Add("341", "Saint Kitts and Nevis (Federation of)");
            MID.Add("343", "Saint Lucia");
            MID.Add("345", "Mexico");
            MID.Add("347", "Martinique (French Department of) - France");
            MID.Add("348", "Montserrat - United Kingdom of Great Britain and Northern Ireland");
            MID.Add("350", "Nicaragua");
            MID.Add("351", "Panama (Republic of)");
            MID.Add("352", "Panama (Republic of)");
            MID.Add("353", "Panama (Republic of)");
            MID.Add("354", "Panama (Republic of)");
            // These three keys map to a space and a dash rather than a name. GetCountry returns
            // that two-character text, not the empty string, so a caller that treats an empty
            // result as an unknown key will count 355, 356 and 357 as found.
            MID.Add("355", " -");
            MID.Add("356", " -");
            MID.Add("357", " -");
            MID.Add("358", "Puerto Rico - United States of America");
            MID.Add("359", "El Salvador (Republic of)");
            MID.Add("361", "Saint Pierre and Miquelon (Territorial Collectivity of) - France");
            MID.Add("362", "Trinidad and Tobago");
            MID.Add("364", "Turks and Caicos Islands - United Kingdom of Great Britain and Northern Ireland");
            MID.Add("366", "United States of America");
            MID.Add("367", "United States of America");
            MID.Add("368", "United States of America");
            MID.Add("369", "United States of America");
            MID.Add("370", "Panama (Republic of)");
            MID.Add("371", "Panama (Republic of)");
            MID.Add("372", "Panama (Republic of)");
            MID.Add("373", "Panama (Republic of)");
            MID.Add("375", "Saint Vincent and the Grenadines");
            MID.Add("376", "Saint Vincent and the Grenadines");
            MID.Add("377", "Saint Vincent and the Grenadines");
            MID.Add("378", "British Virgin Islands - United Kingdom of Great Britain and Northern Ireland");
            MID.Add("379", "United States Virgin Islands - United States of America");
            // In the 4xx block, as in the others, only some keys are listed, so keys in the gaps,
            // such as 402 and 404, return the empty string.
            MID.Add("401", "Afghanistan");
            MID.Add("403", "Saudi Arabia (Kingdom of)");
            MID.Add("405", "Bangladesh (People's Republic of)");
            MID.Add("408", "Bahrain (Kingdom of)");
            MID.Add("410", "Bhutan (Kingdom of)");
            MID.Add("412", "China (People's Republic of)");
            MID.Add("413", "China (People's Republic of)");
            MID.Add("414", "China (People's Republic of)");
            MID.Add("416", "Taiwan (Province of China) - China (People's Republic of)");
            MID.Add("417", "Sri Lanka (Democratic Socialist Republic of)");
            MID.Add("419", "India (Republic of)");
            MID.Add("422", "Iran (Islamic Republic of)");
            MID.Add("423", "Azerbaijani Republic");
            MID.Add("425", "Iraq (Republic of)");
            MID.Add("428", "Israel (State of)");
            MID.Add("431", "Japan");
            MID.Add("432", "Japan");
            MID.Add("434", "Turkmenistan");
            MID.Add("436", "Kazakhstan (Republic of)");
            MID.Add("437", "Uzbekistan (Republic of)");
            MID.Add("438", "Jordan (Hashemite Kingdom of)");
            MID.Add("440", "Korea (Republic of)");
            MID.Add("441", "Korea (Republic of)");
            // Values may contain commas and nested parentheses, so any code that writes a
            // looked-up name into comma-separated text must quote or escape it.
            MID.Add("443", "Palestine (In accordance with Resolution 99 Rev. Guadalajara, 2010)");
            MID.Add("445", "Democratic People's Republic of Korea");
            MID.Add("447", "Kuwait (State of)");
            MID.Add("450", "Lebanon");
            MID.Add("451", "Kyrgyz Republic");
            MID.Add("453", "Macao (Special Administrative Region of China) - China (People's Republic of)");
            MID.Add("455", "Maldives (Republic of)");
            MID.Add("457", "Mongolia");
            MID.Add("459", "Nepal (Federal Democratic Republic of)");
            MID.Add("461", "Oman (Sultanate of)");
            MID.Add("463", "Pakistan (Islamic Republic of)");
            MID.Add("466", "Qatar (State of)");
            MID.Add("468", "Syrian Arab Republic");
            MID.Add("470", "United Arab Emirates");
            MID.Add("473", "Yemen (Republic of)");
            MID.Add("475", "Yemen (Republic of)");
            MID.Add("477", "Hong Kong (Special Administrative Region of China) - China (People's Republic of)");
            MID.Add("478", "Bosnia and Herzegovina");
            // Territory entries in this block follow the same " - " pattern, so 516 and 523 both
            // end in the Australia name while 503 holds it alone.
            MID.Add("501", "Adelie Land - France");
            MID.Add("503", "Australia");
            MID.Add("506", "Myanmar (Union of)");
            MID.Add("508", "Brunei Darussalam");
            MID.Add("510", "Micronesia (Federated States of)");
            MID.Add("511", "Palau (Republic of)");
            MID.Add("512", "New Zealand");
            MID.Add("514", "Cambodia (Kingdom of)");
            MID.Add("515", "Cambodia (Kingdom of)");
            MID.Add("516", "Christmas Island (Indian Ocean) - Australia");
            MID.Add("518", "Cook Islands - New Zealand");
            MID.Add("520", "Fiji (Republic of)");
            MID.Add("523", "Cocos (Keeling) Islands - Australia");
            MID.Add("525", "Indonesia (Republic of)");
            MID.Add("529", "Kiribati (Republic of)");
            MID.Add("531", "Lao People's Democratic Republic");
            MID.Add("533", "Malaysia");
            MID.Add("536", "Northern Mariana Islands (Commonwealth of the) - United States of America");
            MID.Add("538", "Marshall Islands (Republic of the)");
            MID.Add("540", "New Caledonia - France");
            MID.Add("542", "Niue - New Zealand");
            MID.Add("544", "Nauru (Republic of)");
            MID.Add("546", "French Polynesia - France");
            MID.Add("548", "Philippines (Republic of the)");
            MID.Add("553", "Papua New Guinea");
            MID.Add("555", "Pitcairn Island - United Kingdom of Great Britain and Northern Ireland");
            MID.Add("557", "Solomon Islands");
            MID.Add("559", "American Samoa - United States of America");
            MID.Add("561", "Samoa (Independent State of)");
            MID.Add("563", "Singapore (Republic of)");
            MID.Add("564", "Singapore (Republic of)");
            MID.Add("565", "Singapore (Republic of)");
            MID.Add("566", "Singapore (Republic of)");
            MID.Add("567", "Thailand");
            MID.Add("570", "Tonga (Kingdom of)");
            MID.Add("572", "Tuvalu");
            MID.Add("574", "Viet Nam (Socialist Republic of)");
            MID.Add("576", "Vanuatu (Republic of)");
            MID.Add("577", "Vanuatu (Republic of)");
            MID.Add("578", "Wallis and Futuna Islands - France");
            MID.Add("601", "South Africa (Republic of)");
            MID.Add("603", "Angola (Republic of)");
            MID.Add("605", "Algeria (People's Democratic Republic of)");
            MID.Add("607", "Saint Paul and Amsterdam Islands - France");
            MID.Add("608", "Ascension Island - United Kingdom of Great Britain and Northern Ireland");
            MID.Add("609", "Burundi (Republic of)");
            MID.Add("610", "Benin (Republic of)");
            MID.Add("611", "Botswana (Republic of)");
            MID.Add("612", "Central African Republic");
            MID.Add("613", "Cameroon (Republic of)");
            MID.Add("615", "Congo (Republic of the)");
            MID.Add("616", "Comoros (Union of the)");
            MID.Add("617", "Cape Verde (Republic of)");
            MID.Add("618", "Crozet Archipelago - France");
            // This value contains a non-ASCII character and an apostrophe, so the source file's
            // encoding and every display or export path must keep characters beyond ASCII intact.
            MID.Add("619", "Côte d'Ivoire (Republic of)");
            MID.Add("621", "Djibouti (Republic of)");
            MID.Add("622", "Egypt (Arab Republic of)");
            MID.Add("624", "Ethiopia (Federal Democratic Republic of)");
            MID.Add("625", "Eritrea");
            MID.Add("626", "Gabonese Republic");
            MID.Add("627", "Ghana");
            MID.Add("629", "Gambia (Republic of the)");
            MID.Add("630", "Guinea-Bissau (Republic of)");
            MID.Add("631", "Equatorial Guinea (Republic of)");
            MID.Add("632", "Guinea (Republic of)");
            MID.Add("633", "Burkina Faso");
            MID.Add("634", "Kenya (Republic of)");
            MID.Add("635", "Kerguelen Islands - France");
            MID.Add("636", "Liberia (Republic of)");
            MID.Add("637", "Liberia (Republic of)");
            MID.Add("642", "Libya");
            MID.Add("644", "Lesotho (Kingdom of)");
            MID.Add("645", "Mauritius (Republic of)");
            MID.Add("647", "Madagascar (Republic of)");
            MID.Add("649", "Mali (Republic of)");
            MID.Add("650", "Mozambique (Republic of)");
            MID.Add("654", "Mauritania (Islamic Republic of)");
            MID.Add("655", "Malawi");
            MID.Add("656", "Niger (Republic of the)");
            MID.Add("657", "Nigeria (Federal Republic of)");
            MID.Add("659", "Namibia (Republic of)");
            MID.Add("660", "Reunion (French Department of) - France");
            MID.Add("661", "Rwanda (Republic of)");
            MID.Add("662", "Sudan (Republic of the)");
            MID.Add("663", "Senegal (Republic of)");
            MID.Add("664", "Seychelles (Republic of)");
            MID.Add("665", "Saint Helena - United Kingdom of Great Britain and Northern Ireland");
            MID.Add("666", "Somali Democratic Republic");
            MID.Add("667", "Sierra Leone");
            MID.Add("668", "Sao Tome and Principe (Democratic Republic of)");
            MID.Add("669", "Swaziland (Kingdom of)");
            MID.Add("670", "Chad (Republic of)");
            MID.Add("671", "Togolese Republic");
            MID.Add("672", "Tunisia");
            MID.Add("674", "Tanzania (United Republic of)");
            MID.Add("675", "Uganda (Republic of)");
            MID.Add("676", "Democratic Republic of the Congo");
            MID.Add("677", "Tanzania (United Republic of)");
            MID.Add("678", "Zambia (Republic of)");
            MID.Add("679", "Zimbabwe (Republic of)");
            // In the 7xx block the keys step by five after 701 (710, 715 and so on up to 775), so
            // keys in between, such as 702 or 711, are missing and return the empty string.
            MID.Add("701", "Argentine Republic");
            MID.Add("710", "Brazil (Federative Republic of)");
            MID.Add("720", "Bolivia (Plurinational State of)");
            MID.Add("725", "Chile");
            MID.Add("730", "Colombia (Republic of)");
            MID.Add("735", "Ecuador");
            MID.Add("740", "Falkland Islands (Malvinas) - United Kingdom of Great Britain and Northern Ireland");
            MID.Add("745", "Guiana (French Department of) - France");
            MID.Add("750", "Guyana");
            MID.Add("755", "Paraguay (Republic of)");
            MID.Add("760", "Peru");
            MID.Add("765", "Suriname (Republic of)");
            MID.Add("770", "Uruguay (Eastern Republic of)");
            MID.Add("775", "Venezuela (Bolivarian Republic of)");
        }

        /// <summary>
        /// Returns the name for an exact key match and the empty string for anything else,
        /// including every key when InitializeMidDictionary has not run. A null argument is not
        /// treated as missing, because SortedDictionary throws ArgumentNullException on a null key.
        /// For example, "232" gives the United Kingdom name and "999" gives "".
        /// </summary>
        public static string GetCountry(String mid)
        {
            // Checking ContainsKey before indexing avoids the KeyNotFoundException that the
            // indexer throws for an absent key.
            if (MID.ContainsKey(mid))
                return MID[mid];
            // The empty string is the only not-found signal, so a miss cannot be told apart from a
            // key mapped to "", though no entry above uses that value.
            return "";
        }
    }
}
