using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MarinePlotter
{
  /// <summary>
  /// One chart feature and its display settings. frid must be set before any of the attribute
  /// methods are called.
  /// </summary>
  public class ClassFeatureData
  {
    // data members added by other functions
    public ClassSymbolTableItem item;
    public ClassFRID frid;
    public UInt32 scamin;       // only show if scale is greater than this number
    public string colorToken;   // one of DAY_BRIGHT/DAY_DIM/DAY_WHITE/NIGHT_DIM (Feature Type)
    public string chartName;    // only show if chart is visible
    public string inform;       // associated information shown in the inform box
    public string text;         // text displayed near the feature
    public bool visible;        // show this tag on the drawing overlay

    public ClassFeatureData()
    {
      colorToken = "CHBLK";// DAY_BRIGHT;
      visible = true;
      chartName = "";
      inform = "";
      text = "";
    }
    /// <summary>
    /// Looks up an attribute by the acronym registered in ClassAttributes. It returns the first
    /// match, or an empty string when the attribute is absent or its code is not in the dictionary.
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
        if (itemATTF.attl == (UInt32)EnumAttributeCodes.SCAMIN)
        {
          try
          {
            scamin = Convert.ToUInt32(itemATTF.atvl);
          }
          catch (Exception ex)
          {
            ClassErrors.Write("Error0585", "ClassFeatureData",
              ".GetAttributes " + ex.Message + "\r\n" + type + ": SCAMIN = '" + itemATTF.atvl + "' expected UInt32.");
          }
        }
      }
    }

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
    /// Copies every ATTF entry as a ClassAttribute, including codes that are not in the attribute
    /// dictionary.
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
    /// Picks the restricted area symbol from the RESTRN value. The value is compared as one whole
    /// string, so a list such as "7,9" matches no branch and falls through to RSRDEF51. The result
    /// is null when RESTRN is absent.
    /// </summary>
    public ClassSymbol RESTRN01()
    {
      if (HasAttribute("RESTRN"))
      {
        string restrictionValue = GetAttributeValue("RESTRN");
        // Only one value is compared at a time, so none of the nested tests in each branch can
        // match, and each branch ends in its 51 symbol.
        if ((restrictionValue == "7") || (restrictionValue == "8") || (restrictionValue == "14"))
        {
          if ((restrictionValue == "1") || (restrictionValue == "2") || (restrictionValue == "3") || (restrictionValue == "4") || (restrictionValue == "5") || (restrictionValue == "6") || (restrictionValue == "13") || (restrictionValue == "16") || (restrictionValue == "17") || (restrictionValue == "23") || (restrictionValue == "24") || (restrictionValue == "25") || (restrictionValue == "26") || (restrictionValue == "27"))
          {
            // ENTRES61
            return ClassSymbols.GetSymbol("ENTRES61", "SYM");
          }
          if ((restrictionValue == "9") || (restrictionValue == "10") || (restrictionValue == "11") || (restrictionValue == "12") || (restrictionValue == "15") || (restrictionValue == "18") || (restrictionValue == "19") || (restrictionValue == "20") || (restrictionValue == "21") || (restrictionValue == "22"))
          {
            // ENTRES71
            return ClassSymbols.GetSymbol("ENTRES71", "SYM");
          }
          // ENTRES51
          return ClassSymbols.GetSymbol("ENTRES51", "SYM");
        }
        else if ((restrictionValue == "1") || (restrictionValue == "2"))
        {
          if ((restrictionValue == "3") || (restrictionValue == "4") || (restrictionValue == "5") || (restrictionValue == "6") || (restrictionValue == "13") || (restrictionValue == "16") || (restrictionValue == "17") || (restrictionValue == "23") || (restrictionValue == "24") || (restrictionValue == "25") || (restrictionValue == "26") || (restrictionValue == "27"))
          {
            // ACHRES61
            return ClassSymbols.GetSymbol("ACHRES61", "SYM");
          }
          if ((restrictionValue == "9") || (restrictionValue == "10") || (restrictionValue == "11") || (restrictionValue == "12") || (restrictionValue == "15") || (restrictionValue == "18") || (restrictionValue == "19") || (restrictionValue == "20") || (restrictionValue == "21") || (restrictionValue == "22"))
          {
            // ACHRES71
            return ClassSymbols.GetSymbol("ACHRES71", "SYM");
          }
          // ACHRES51
          return ClassSymbols.GetSymbol("ACHRES51", "SYM");
        }
        else if ((restrictionValue == "3") || (restrictionValue == "4") || (restrictionValue == "5") || (restrictionValue == "6") || (restrictionValue == "24"))
        {
          if ((restrictionValue == "13") || (restrictionValue == "16") || (restrictionValue == "17") || (restrictionValue == "23") || (restrictionValue == "25") || (restrictionValue == "26") || (restrictionValue == "27"))
          {
            // FSHRES61
            return ClassSymbols.GetSymbol("FSHRES61", "SYM");
          }
          if ((restrictionValue == "9") || (restrictionValue == "10") || (restrictionValue == "11") || (restrictionValue == "12") || (restrictionValue == "15") || (restrictionValue == "18") || (restrictionValue == "19") || (restrictionValue == "20") || (restrictionValue == "21") || (restrictionValue == "22"))
          {
            // FSHRES71
            return ClassSymbols.GetSymbol("FSHRES71", "SYM");
          }
          // FSHRES51
          return ClassSymbols.GetSymbol("FSHRES51", "SYM");
        }
        else if ((restrictionValue == "13") || (restrictionValue == "16") || (restrictionValue == "17") || (restrictionValue == "23") || (restrictionValue == "25") || (restrictionValue == "26") || (restrictionValue == "27"))
        {
          if ((restrictionValue == "9") || (restrictionValue == "10") || (restrictionValue == "11") || (restrictionValue == "12") || (restrictionValue == "15") || (restrictionValue == "18") || (restrictionValue == "19") || (restrictionValue == "20") || (restrictionValue == "21") || (restrictionValue == "22"))
          {
            // CTYARE71
            return ClassSymbols.GetSymbol("CTYARE71", "SYM");
          }
          // CTYARE51
          return ClassSymbols.GetSymbol("CTYARE51", "SYM");
        }
        else if ((restrictionValue == "9") || (restrictionValue == "10") || (restrictionValue == "11") || (restrictionValue == "12") || (restrictionValue == "15") || (restrictionValue == "18") || (restrictionValue == "19") || (restrictionValue == "20") || (restrictionValue == "21") || (restrictionValue == "22"))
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
      return null;
    }
  }
}
