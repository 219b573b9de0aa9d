/*
 * Plain data holders for CM93 chart conversion. One class holds a dictionary object entry, another
 * a dictionary attribute entry, and attribute entries point to one of several
 * ClassCM93AttributeType subclasses that carry typed min/max ranges. A coverage class pairs a
 * cell's lat/lon rectangle with its path and selection and conversion flags. Eight report classes
 * record objects and attributes that were not allowed, not processed, unknown or renamed. Each of
 * them starts its count at 1, so a newly created entry already stands for one occurrence.
 */
using System.Collections.Generic;

namespace MarinePlotter
{
  /// <summary>
  /// Every string starts empty and the attribute list starts as an empty list, so none of these
  /// members begin as null.
  /// </summary>
  public class ClassCM93DicDataObject
  {
    public uint code;
    public uint count;
    public string acronym = "";
    public string type = "";
    public string description = "";
    public List<string> attributes = new List<string>();
  }

  public class ClassCM93DicDataAttribute
  {
    public uint code;
    /// <summary>
    /// Holds one of the ClassCM93AttributeType subclasses below, and the concrete subclass decides
    /// which kind of min/max range applies.
    /// </summary>
    public ClassCM93AttributeType type;
    public string acronym = "";
  }

  public class ClassCM93AttributeType
  {
    protected string type = "";
  }

  public class ClassCM93AttrByte : ClassCM93AttributeType
  {
    public byte min;
    public byte max;
  }

  public class ClassCM93AttrWord10 : ClassCM93AttributeType
  {
    /// <summary>
    /// Float bounds start as NaN rather than 0, and every comparison with NaN is false, so checks
    /// against them need float.IsNaN.
    /// </summary>
    public float min = float.NaN;
    public float max = float.NaN;
  }

  public class ClassCM93AttrList : ClassCM93AttributeType
  {
    public uint min;
    public uint max;
  }

  public class ClassCM93AttrLong : ClassCM93AttributeType
  {
    public long min;
    public long max;
  }

  public class ClassCM93AttrFloat : ClassCM93AttributeType
  {
    public float min = float.NaN;
    public float max = float.NaN;
  }

  /// <summary>
  /// The subclasses with no body carry no range and are told apart only by their type.
  /// </summary>
  public class ClassCM93AttrNotUsed : ClassCM93AttributeType
  {
  }

  public class ClassCM93AttrString : ClassCM93AttributeType
  {
  }

  public class ClassCM93AttrCmplx : ClassCM93AttributeType
  {
  }

  public class ClassCM93Coverage
  {
    public ClassRectangleLatLon coverage;
    public bool selected;
    public bool converted;
    public bool converting;
    public string pathname = "";
    public string cellname = "";
    public string level = "";

    /// <summary>
    /// Only the path and rectangle are set here; cellname and level stay empty and all three flags
    /// stay false until assigned elsewhere.
    /// </summary>
    public ClassCM93Coverage(ClassRectangleLatLon R, string pathname)
    {
      this.pathname = pathname;
      coverage = R;
    }
  }

  public class ClassCM93ObjectNotAllowed
  {
    public string acronym = "";
    public uint count = 1;

    public ClassCM93ObjectNotAllowed(string acronym)
    {
      this.acronym = acronym;
    }
  }

  public class ClassCM93ObjectNotProcessed
  {
    public string acronym = "";
    public string type = "";
    public uint count = 1;

    public ClassCM93ObjectNotProcessed(string acronym, string type)
    {
      this.acronym = acronym;
      this.type = type;
    }
  }

  public class ClassCM93UnknownObjectCode
  {
    public uint code;
    public uint count = 1;

    public ClassCM93UnknownObjectCode(uint code)
    {
      this.code = code;
    }
  }

  public class ClassCM93AttributeNotProcessed
  {
    public string acronym = "";
    public string value = "";
    public uint count = 1;

    public ClassCM93AttributeNotProcessed(string acronym, string value)
    {
      this.acronym = acronym;
      this.value = value;
    }
  }

  public class ClassCM93AttributeNotAllowed
  {
    public string acronym = "";
    public string value = "";
    public uint count = 1;

    public ClassCM93AttributeNotAllowed(string acronym, string value)
    {
      this.acronym = acronym;
      this.value = value;
    }
  }

  public class ClassCM93ObjectChanged
  {
    public string newName = "";
    public string acronym = "";
    public string type = "";
    public uint count = 1;

    public ClassCM93ObjectChanged(string acronym, string type, string newName)
    {
      this.newName = newName;
      this.acronym = acronym;
      this.type = type;
    }
  }

  public class ClassCM93ObjectAttributeChanged
  {
    public string attribute = "";
    public string newName = "";
    public string acronym = "";
    public string value = "";
    public string type = "";
    public uint count = 1;

    public ClassCM93ObjectAttributeChanged(string acronym, string type, string newName, string attribute, string value)
    {
      this.newName = newName;
      this.acronym = acronym;
      this.attribute = attribute;
      this.value = value;
      this.type = type;
    }
  }

  public class ClassCM93AttributeChanged
  {
    public string newName = "";
    public string acronym = "";
    public string value = "";
    public uint count = 1;

    public ClassCM93AttributeChanged(string acronym, string newName, string value)
    {
      this.newName = newName;
      this.acronym = acronym;
      this.value = value;
    }
  }
}
