/*
 * Holds the data that chart drawing needs for one S-57 feature and answers questions about its
 * attribute list. Attributes come from frid.ATTFlist, where each entry pairs a numeric code (attl)
 * with a string value (atvl). Lookups by acronym go through ClassAttributes.aDictionary, which
 * turns a code into its acronym. GetAttributes reads SCAMIN into scamin, while HasAttribute and
 * GetAttributeValue feed RESTRN01, which picks a restricted-area symbol from ClassSymbols.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MarinePlotter
{
  public class ClassFeatureData
  {
    // data members added by other functions
    public ClassSymbolTableItem item;
    /// <summary>
    /// Must be assigned before calling any method below, since each one walks frid.ATTFlist and the
    /// constructor leaves it unset.
    /// </summary>
    public ClassFRID frid;
    /// <summary>
    /// Stays 0 unless GetAttributes finds a SCAMIN value that parses as UInt32.
    /// </summary>
    public UInt32 scamin;       // only show if scale is greater than this number
    public string colorToken;   // one of DAY_BRIGHT/DAY_DIM/DAY_WHITE/NIGHT_DIM (Feature Type)
    public string chartName;    // only show if chart is visible
    public string inform;       // associated information shown in the inform box
    public string text;         // text displayed near the feature
    public bool visible;        // show this tag on the drawing overlay

    /// <summary>
    /// Gives the string fields non-null defaults so they can be tested or concatenated straight
    /// after construction; item, frid and scamin keep their type defaults.
    /// </summary>
    public ClassFeatureData()
    {
      colorToken = "CHBLK";// DAY_BRIGHT;
      visible = true;
      chartName = "";
      inform = "";
      text = "";
    }
    /// <summary>
    /// Scans the attributes in list order and returns the value of the first one whose code maps to
    /// the given acronym, skipping codes missing from aDictionary. An absent attribute and an empty
    /// value both give "", so callers that must tell them apart check HasAttribute first, as
    /// RESTRN01 does.
    /// </summary>
    public string GetAttributeValue(string acronym)
    {
      foreach (ClassATTF itemATTF in frid.ATTFlist)
      {
        if (ClassAttributes.aDictionary.ContainsKey(itemATTF.attl))
        {
          if (ClassAttributes.aDictionary[itemATTF.attl].acronym == acronym)
          {
            return itemATTF.atvl;
          }
        }
      }
      return "";
    }

    // this function fetches all the required attributes for this type
    public void GetAttributes(string type)
    {
      // fetch scamin
      foreach (ClassATTF itemATTF in frid.ATTFlist)
      {
        // Compares the raw code with the SCAMIN enum value, so no dictionary lookup is needed; if
        // SCAMIN appears more than once, the last value that parses wins.
        if (itemATTF.attl == (UInt32)EnumAttributeCodes.SCAMIN)
        {
          try
          {
            // Convert.ToUInt32 throws on text that is not a whole number in range, such as "-5" or
            // "12.5", and scamin then keeps its previous value.
            scamin = Convert.ToUInt32(itemATTF.atvl);
          }
          catch (Exception ex)
          {
            // The type argument is used only in this message, to show which feature held the bad
            // SCAMIN.
            ClassErrors.Write("Error0585", "ClassFeatureData",
              ".GetAttributes " + ex.Message + "\r\n" + type + ": SCAMIN = '" + itemATTF.atvl + "' expected UInt32.");
          }
        }
      }
    }

    /// <summary>
    /// Uses the same lookup as GetAttributeValue but reports presence, so it is true even when the
    /// stored value is empty.
    /// </summary>
    public bool HasAttribute(string acronym)
    {
      foreach(ClassATTF itemATTF in frid.ATTFlist)
      {
        if(ClassAttributes.aDictionary.ContainsKey(itemATTF.attl))
        {
          if(ClassAttributes.aDictionary[itemATTF.attl].acronym == acronym)
          {
            return true;
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Builds one ClassAttribute per entry in list order, including codes that aDictionary does not
    /// know, with no filtering or de-duplication.
    /// </summary>
    public List<ClassAttribute> GetAttributeList()
    {
      // generate a list of S57 attributes and values from this data
      List<ClassAttribute> await = new List<ClassAttribute>();
      foreach(ClassATTF itemATTF in frid.ATTFlist)
      {
        await.Add(new ClassAttribute(itemATTF.attl, itemATTF.atvl));
      }
      return await;
    }
    /// <summary>
    /// Picks the restricted area symbol from the RESTRN list of values. For example, "7,13" gives
    /// ENTRES61 and "7" alone gives ENTRES51. The result is null when RESTRN is absent.
    /// </summary>
    public ClassSymbol RESTRN01()
    {
      // The checks below run in a fixed order of precedence, so the first outer group that matches
      // decides the symbol family even when values from later groups are also present.
      if (HasAttribute("RESTRN"))
      {
        // Splitting on commas and trimming lets "7, 13" match the same as "7,13"; each entry is
        // compared as a whole string, so "17" never counts as "1" or "7".
        string[] restrictionValues = GetAttributeValue("RESTRN").Split(',').Select(v => v.Trim()).ToArray();
        // Entry restrictions (7, 8, 14) outrank all other values: "7,1" gives ENTRES61, because 1
        // is in the inner list even though it would also select the anchoring family below.
        if (restrictionValues.Contains("7") || restrictionValues.Contains("8") || restrictionValues.Contains("14"))
        {
          // Within each family the 61 list is tested before the 71 list, so "7,3,9" gives
          // ENTRES61, and only a family value with nothing from either list gives the 51 symbol.
          if (restrictionValues.Contains("1") || restrictionValues.Contains("2") || restrictionValues.Contains("3") || restrictionValues.Contains("4") || restrictionValues.Contains("5") || restrictionValues.Contains("6") || restrictionValues.Contains("13") || restrictionValues.Contains("16") || restrictionValues.Contains("17") || restrictionValues.Contains("23") || restrictionValues.Contains("24") || restrictionValues.Contains("25") || restrictionValues.Contains("26") || restrictionValues.Contains("27"))
          {
            // ENTRES61
            return ClassSymbols.GetSymbol("ENTRES61", "SYM");
          }
          if (restrictionValues.Contains("9") || restrictionValues.Contains("10") || restrictionValues.Contains("11") || restrictionValues.Contains("12") || restrictionValues.Contains("15") || restrictionValues.Contains("18") || restrictionValues.Contains("19") || restrictionValues.Contains("20") || restrictionValues.Contains("21") || restrictionValues.Contains("22"))
          {
            // ENTRES71
            return ClassSymbols.GetSymbol("ENTRES71", "SYM");
          }
          // ENTRES51
          return ClassSymbols.GetSymbol("ENTRES51", "SYM");
        }
        else if (restrictionValues.Contains("1") || restrictionValues.Contains("2"))
        {
          // Reached only when none of 7, 8 or 14 is present; for example "1,24" gives ACHRES61 and
          // "2,10" gives ACHRES71.
          if (restrictionValues.Contains("3") || restrictionValues.Contains("4") || restrictionValues.Contains("5") || restrictionValues.Contains("6") || restrictionValues.Contains("13") || restrictionValues.Contains("16") || restrictionValues.Contains("17") || restrictionValues.Contains("23") || restrictionValues.Contains("24") || restrictionValues.Contains("25") || restrictionValues.Contains("26") || restrictionValues.Contains("27"))
          {
            // ACHRES61
            return ClassSymbols.GetSymbol("ACHRES61", "SYM");
          }
          if (restrictionValues.Contains("9") || restrictionValues.Contains("10") || restrictionValues.Contains("11") || restrictionValues.Contains("12") || restrictionValues.Contains("15") || restrictionValues.Contains("18") || restrictionValues.Contains("19") || restrictionValues.Contains("20") || restrictionValues.Contains("21") || restrictionValues.Contains("22"))
          {
            // ACHRES71
            return ClassSymbols.GetSymbol("ACHRES71", "SYM");
          }
          // ACHRES51
          return ClassSymbols.GetSymbol("ACHRES51", "SYM");
        }
        else if (restrictionValues.Contains("3") || restrictionValues.Contains("4") || restrictionValues.Contains("5") || restrictionValues.Contains("6") || restrictionValues.Contains("24"))
        {
          // "3,9" lands here and, having no value from this list, falls through to the 71 check
          // and gives FSHRES71; 24 selects this family but is not in this inner list.
          if (restrictionValues.Contains("13") || restrictionValues.Contains("16") || restrictionValues.Contains("17") || restrictionValues.Contains("23") || restrictionValues.Contains("25") || restrictionValues.Contains("26") || restrictionValues.Contains("27"))
          {
            // FSHRES61
            return ClassSymbols.GetSymbol("FSHRES61", "SYM");
          }
          if (restrictionValues.Contains("9") || restrictionValues.Contains("10") || restrictionValues.Contains("11") || restrictionValues.Contains("12") || restrictionValues.Contains("15") || restrictionValues.Contains("18") || restrictionValues.Contains("19") || restrictionValues.Contains("20") || restrictionValues.Contains("21") || restrictionValues.Contains("22"))
          {
            // FSHRES71
            return ClassSymbols.GetSymbol("FSHRES71", "SYM");
          }
          // FSHRES51
          return ClassSymbols.GetSymbol("FSHRES51", "SYM");
        }
        else if (restrictionValues.Contains("13") || restrictionValues.Contains("16") || restrictionValues.Contains("17") || restrictionValues.Contains("23") || restrictionValues.Contains("25") || restrictionValues.Contains("26") || restrictionValues.Contains("27"))
        {
          // Only 71-list values can refine this family, so "13" alone gives CTYARE51 and "16,20"
          // gives CTYARE71.
          if (restrictionValues.Contains("9") || restrictionValues.Contains("10") || restrictionValues.Contains("11") || restrictionValues.Contains("12") || restrictionValues.Contains("15") || restrictionValues.Contains("18") || restrictionValues.Contains("19") || restrictionValues.Contains("20") || restrictionValues.Contains("21") || restrictionValues.Contains("22"))
          {
            // CTYARE71
            return ClassSymbols.GetSymbol("CTYARE71", "SYM");
          }
          // CTYARE51
          return ClassSymbols.GetSymbol("CTYARE51", "SYM");
        }
        else if (restrictionValues.Contains("9") || restrictionValues.Contains("10") || restrictionValues.Contains("11") || restrictionValues.Contains("12") || restrictionValues.Contains("15") || restrictionValues.Contains("18") || restrictionValues.Contains("19") || restrictionValues.Contains("20") || restrictionValues.Contains("21") || restrictionValues.Contains("22"))
        {
          // INFARE51
          return ClassSymbols.GetSymbol("INFARE51", "SYM");
        }
        else
        {
          // RSRDEF51
          return ClassSymbols.GetSymbol("RSRDEF51", "SYM");
        }
      }
      // A RESTRN value that matches no list, such as "28", still gets RSRDEF51 above; only a
      // missing RESTRN reaches this null.
      return null;
    }
  }
}
