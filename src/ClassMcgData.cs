/*
 * Keeps one chart dataset in memory and moves it to and from an XML file and a binary indexed
 * export. The dataset is a shared node table and a chain list, which the boundary, soundings,
 * points, lines and areas refer to. FileOpen reads the XML one node at a time and records which
 * section is open in a set of STATE fields, so the sections must come in the order administration,
 * nodes, chains, boundary, soundings, points, lines, areas. The g_ fields hold the current
 * feature, and the reference and attribute elements that follow are attached to it. FileSave
 * writes the sections in that same order, and the other public methods scan for, remove and
 * summarize unreferenced items.
 */
using System;
using System.Collections.Generic;
using System.Media;
using System.Xml;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;

namespace MarinePlotter
{
    /// <summary>
    /// Each instance owns one dataset. The constructor gives every collection this instance as its
    /// owner, so the collections and the reader and writer here share the same node and chain
    /// tables.
    /// </summary>
    public class ClassMcgData
    {
        /// <summary>
        /// Static fields, so these two coordinates are shared by every loaded dataset rather than
        /// held per instance.
        /// </summary>
        public static ClassCoordinate pReference1 = new ClassCoordinate();
        public static ClassCoordinate pReference2 = new ClassCoordinate();


        // file read/write 

        private const string header = "Mariners_Cruising_Guide";
        /// <summary>
        /// FileOpen compares the file's version element with this value. A lower version aborts the
        /// load, an equal one loads normally, and a higher one loads with a warning. FileSave
        /// writes this value back as the version element.
        /// </summary>
        private const float version = 1.0f;

        /// <summary>
        /// eNone is the default value of every state field below. It lets the reader tell a section
        /// that has never appeared apart from one that was opened and then closed. The section
        /// handlers in FileOpen abort on both a missing predecessor (eNone) and a repeated section
        /// (already eClosed).
        /// </summary>
        private enum STATE { eNone, eOpen, eClosed }

        /// <summary>
        /// Set to eClosed as soon as the root element is seen. The version element is accepted only
        /// after that.
        /// </summary>
        private STATE eHeader;
        /// <summary>
        /// Closed once a version element has been read and accepted. The administration section
        /// aborts the load unless this is closed.
        /// </summary>
        private STATE eVersion;
        /// <summary>
        /// Opened by the administration start tag and closed by its end tag. The nodes section
        /// requires it to be closed.
        /// </summary>
        private STATE eAdministration;
        private STATE eBoundary;
        /// <summary>
        /// Open while any one of chains, boundary, soundings, points, lines or areas is open.
        /// FileOpen aborts on rn, rc and s elements that arrive while it is not open.
        /// </summary>
        private STATE eFeatures;
        private STATE eSoundings;
        /// <summary>
        /// Read_AV requires both this and eAttribute to be open, so an av element is only read
        /// inside an at element.
        /// </summary>
        private STATE eAttributes;
        private STATE eAttribute;
        /// <summary>
        /// The feature section states also decide where Read_RN and Read_AV send their data. They
        /// are tested in a fixed order, so at most one should be open at a time; CloseAllFeatures
        /// keeps it that way.
        /// </summary>
        private STATE ePoints;
        private STATE eLines;
        private STATE eAreas;
        private STATE eNodes;
        private STATE eChains;
        /// <summary>
        /// Open while references may be read, and Read_RN and Read_RC refuse references while it is
        /// closed. Each feature section opens it together with itself, and the ns element opens and
        /// closes it inside lines and areas.
        /// </summary>
        private STATE eLN;

        /// <summary>
        /// g_attribute and the features after it are the most recently read ones. Later av, rn and
        /// rc elements attach to whichever of them matches the open section, so in the file these
        /// elements must follow the feature element they belong to.
        /// </summary>
        private ClassAttribute g_attribute = null;
        private ClassMcgSounding g_sounding = null;
        private ClassMcgPoint g_point = null;
        private ClassMcgLine g_line = null;
        private ClassMcgArea g_area = null;
        private ClassMcgChain g_chain = null;
        /// <summary>
        /// Counts from the last run of each Remove method. ReportAboutRemovals shows only the
        /// empty-chain, unused-chain and unused-node counts.
        /// </summary>
        private int nodelessPoints = 0;
        private int nodelessLines = 0;
        private int nodelessAreas = 0;
        private int unusedChains = 0;
        private int unusedNodes = 0;
        private int emptyChains = 0;
        /// <summary>
        /// Set when Read_AV rewrites a value while loading. It keeps FileOpen from clearing the
        /// modified flag at the end, so the rewritten values can be saved. FileSave resets it.
        /// </summary>
        private bool fixedAttributes = false;
        /// <summary>
        /// Set by FileOpen. When true, reading stops once title, coverage and minimum scale are
        /// known, and FileSave refuses to write, because the features were never loaded.
        /// </summary>
        private bool catalogueOnly = false;
        private bool hasErrors = false;
        private bool Modified = false;
        /// <summary>
        /// Counts reader nodes, whitespace included, for error messages. It is therefore not a text
        /// line number. FileOpen and FileSave reset it to zero.
        /// </summary>
        private int line = 0;

        public Bitmap bitmap = null;
        /// <summary>
        /// Set only at the end of a full FileOpen. A catalogue-only load and a failed load leave it
        /// unchanged.
        /// </summary>
        public bool opened = false;
        /// <summary>
        /// Raised by one on every save in WriteAdministration. FileOpen restores it from the file's
        /// revision element.
        /// </summary>
        public uint revision = 0;
        public uint cscale = 0;

        public ClassMcgNodes Nodes;
        public ClassMcgChains Chains;
        public ClassMcgFeatureBoundary Boundary;
        public ClassMcgFeatureSoundings Soundings;
        public ClassMcgFeaturePoints Points;
        public ClassMcgFeatureLines Lines;
        public ClassMcgFeatureAreas Areas;

        /// <summary>
        /// Collects nodes that Read_RN receives when none of its section branches applies.
        /// </summary>
        private readonly List<ClassMcgNode> g_rnList = new List<ClassMcgNode>();
        /// <summary>
        /// Placeholder symbol for features whose acronym is empty or unknown to
        /// ClassObjects.FindObject. Read_FP, Read_FL and Read_FA all use it.
        /// </summary>
        private readonly ClassSymbol newobj = ClassSymbols.GetNewObject();

        /// <summary>
        /// Bounding rectangle in degrees. It is written as the coverage element, and FileSave and
        /// MakeBoundaryFromCoverage build a default boundary from it. It is also tested by Contains
        /// and moved by Shift.
        /// </summary>
        public ClassRectangleLatLon coverage = new ClassRectangleLatLon();
        public DateTime dateCreated = DateTime.UtcNow;
        public DateTime dateRevised = DateTime.UtcNow;

        private bool visible = true;
        public uint edition = 1;
        public string pathname = "";
        public string title = "";
        public string description = "";
        public string location = "";
        public string country = "";
        public string marsys = "2";
        /// <summary>
        /// Written as the textMinScale element. FileOpen maps both the textminscale and the
        /// minscale element names to this field.
        /// </summary>
        public uint textMinScale = 999999999;


        /// <summary>
        /// Builds every collection with this instance as owner, so a new instance is an empty
        /// dataset ready for FileOpen or editing. Both dates start at the current UTC time until
        /// FileOpen replaces them with the values from the file.
        /// </summary>
        public ClassMcgData()
        {
            dateCreated = DateTime.UtcNow;
            Nodes = new ClassMcgNodes(this);
            Chains = new ClassMcgChains(this);
            Boundary = new ClassMcgFeatureBoundary(this);
            Soundings = new ClassMcgFeatureSoundings(this);
            Points = new ClassMcgFeaturePoints(this);
            Lines = new ClassMcgFeatureLines(this);
            Areas = new ClassMcgFeatureAreas(this);
        }

        /// <summary>
        /// Writes the administration element. Every call raises revision by one and stamps
        /// dateRevised, even when nothing else changed: a file loaded with revision 4 is saved with
        /// revision 5. Each child element has its own try, so one failure is logged and the rest
        /// are still written. Empty text fields are left out, and on the next load those fields
        /// keep their defaults.
        /// </summary>
        private bool WriteAdministration(XmlWriter w)
        {
            try
            {
                // Both changes happen before any output, so they remain in memory even if the
                // write then fails.
                revision++;
                dateRevised = DateTime.UtcNow;

                w.WriteStartElement("administration");
                try { w.WriteElementString("edition", edition.ToString()); } catch (Exception ex) { ClassErrors.Write("Error2154", "ClassMcgData", "Write " + ex.Message); }
                try { w.WriteElementString("revision", revision.ToString()); } catch (Exception ex) { ClassErrors.Write("Error2155", "ClassMcgData", "Write " + ex.Message); }
                // The dates are written in the invariant culture's default format, which FileOpen
                // parses back with the invariant culture.
                try { w.WriteElementString("created", dateCreated.ToString(CultureInfo.InvariantCulture)); } catch (Exception ex) { ClassErrors.Write("Error2156", "ClassMcgData", "Write " + ex.Message); }
                try { w.WriteElementString("revised", dateRevised.ToString(CultureInfo.InvariantCulture)); } catch (Exception ex) { ClassErrors.Write("Error2157", "ClassMcgData", "Write " + ex.Message); }
                // Title, description, location and country are written only when they contain
                // non-whitespace text. A title of spaces is therefore not saved.
                if (!string.IsNullOrWhiteSpace(title)) try { w.WriteElementString("title", title); } catch (Exception ex) { ClassErrors.Write("Error2160", "ClassMcgData", "Write " + ex.Message); }
                if (!string.IsNullOrWhiteSpace(description)) try { w.WriteElementString("description", description); } catch (Exception ex) { ClassErrors.Write("Error2158", "ClassMcgData", "Write " + ex.Message); }
                if (!string.IsNullOrWhiteSpace(location)) w.WriteElementString("location", location);
                if (!string.IsNullOrWhiteSpace(country)) try { w.WriteElementString("country", country); } catch (Exception ex) { ClassErrors.Write("Error2159", "ClassMcgData", "Write " + ex.Message); }
                try
                {
                    // The coverage corners are written as attributes n, w, s and e with six fixed
                    // decimals in the invariant culture. For example, a north edge of 47.5 becomes
                    // 47.500000, which FileOpen reads back with ReadContentAsDouble.
                    w.WriteStartElement("coverage");
                    {
                        w.WriteAttributeString("n", coverage.North.ToString("F6", CultureInfo.InvariantCulture));
                        w.WriteAttributeString("w", coverage.West.ToString("F6", CultureInfo.InvariantCulture));
                        w.WriteAttributeString("s", coverage.South.ToString("F6", CultureInfo.InvariantCulture));
                        w.WriteAttributeString("e", coverage.East.ToString("F6", CultureInfo.InvariantCulture));
                    }
                }
                catch (Exception ex) { ClassErrors.Write("Error2153", "ClassMcgData", "Write " + ex.Message); }
                w.WriteEndElement();
                // The D format gives plain digits with no separators, so the default 999999999 is
                // written exactly as that.
                try { w.WriteElementString("textMinScale", textMinScale.ToString("D")); } catch (Exception ex) { ClassErrors.Write("Error2152", "ClassMcgData", "Write " + ex.Message); }

                // Closes administration. FileOpen needs this end tag, because the nodes section
                // aborts unless administration was closed.
                w.WriteEndElement();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1517", "ClassMcgData", string.Format(".WriteAdministration line {0}", ex.Message));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Node output is delegated to the node collection. The result is always true, so any
        /// failure there surfaces only as an exception, which FileSave catches.
        /// </summary>
        private bool WriteNodes(XmlWriter w)
        {
            Nodes.XmlWrite(w);
            return true;
        }
        /// <summary>
        /// Each chain becomes an element named c plus its id, holding one empty rn plus node id
        /// child per node, in chain order. For example, chain 7 over nodes 12 and 13 gives c7 with
        /// children rn12 and rn13. FileOpen recognizes these names by the prefix letter followed by
        /// a digit, not by a fixed name.
        /// </summary>
        private bool WriteChains(XmlWriter w)
        {
            try
            {
                w.WriteStartElement("chains");
                try
                {
                    foreach (ClassMcgChain chain in Chains.list)
                    {
                        w.WriteStartElement("c" + chain.cid.ToString());
                        try
                        {
                            foreach (ClassMcgNode node in chain.Nodes)
                            {
                                w.WriteStartElement("rn" + node.nid.ToString());
                                w.WriteEndElement();
                            }
                        }
                        catch (Exception ex) { ClassErrors.Write("Error2161", "ClassMcgData", "Write " + ex.Message); }
                        w.WriteEndElement();
                        // One progress step per chain written.
                        ClassForms.formMcgEditor.ProgressBarIncrement();
                    }
                }
                catch (Exception ex) { ClassErrors.Write("Error2162", "ClassMcgData", "Write " + ex.Message); }
                w.WriteEndElement();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1518", "ClassMcgData", string.Format(".WriteNodes line {0}", ex.Message));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes the boundary as its ordered rn references. An empty boundary still produces an
        /// empty boundary element. FileOpen relies on this, because the soundings section aborts
        /// when the boundary state is still eNone.
        /// </summary>
        private bool WriteFeatureBoundary(XmlWriter w)
        {
            try
            {
                w.WriteStartElement("boundary");
                if (Boundary.Nodes.Count > 0)
                {
                    foreach (ClassMcgNode node in Boundary.Nodes)
                    {
                        try { w.WriteStartElement("rn" + node.nid.ToString()); w.WriteEndElement(); }
                        catch (Exception ex) { ClassErrors.Write("Error2163", "ClassMcgData", "Write " + ex.Message); }
                    }
                }
                w.WriteEndElement();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1519", "ClassMcgData", string.Format(".WriteBoundary line {0}", ex.Message));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Soundings become elements named s plus the feature id, with the depth in attribute m and
        /// the attributes as children. SCAMIN is written only when there are soundings and it is
        /// above zero. FileOpen accepts SCAMIN only while the soundings section is open.
        /// </summary>
        private bool WriteFeatureSoundings(XmlWriter w)
        {
            try
            {
                w.WriteStartElement("soundings");
                if (Soundings.list.Count > 0)
                {
                    if (Soundings.SCAMIN > 0) w.WriteElementString("SCAMIN", Soundings.SCAMIN.ToString());
                    try
                    {
                        foreach (ClassMcgSounding sounding in Soundings.list)
                        {
                            try
                            {
                                w.WriteStartElement("s" + sounding.fid.ToString());
                                // The depth is rounded to one decimal in the invariant culture,
                                // so the decimal separator is always a period.
                                w.WriteAttributeString("m", string.Format(CultureInfo.InvariantCulture, "{0:F1}", sounding.depth));
                                try { WriteAttributes(w, sounding.attributes); } catch (Exception ex) { ClassErrors.Write("Error2148", "ClassMcgData", "Write " + ex.Message); }
                                w.WriteEndElement();
                                ClassForms.formMcgEditor.ProgressBarIncrement();
                            }
                            catch (Exception ex)
                            {
                                // A failure on one sounding abandons the remaining soundings and
                                // returns false.
                                ClassErrors.Write("Error1520", "ClassMcgData", string.Format(".WriteSoundings s{0} {1}\r\n{2}", sounding.fid, sounding.depth, ex.Message));
                                return false;
                            }
                        }
                    }
                    catch (Exception ex) { ClassErrors.Write("Error2164", "ClassMcgData", "Write " + ex.Message); }
                }
                w.WriteEndElement();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1521", "ClassMcgData", string.Format(".WriteSoundings ... {0}", ex.Message));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes each point as p plus its feature id, with the node id in rn, the acronym in nm
        /// and an optional validated flag. Three kinds of points are left out: $TEXTS points with
        /// an attribute value of not for navigation, acronyms that ClassObjects.IsAllowed refuses,
        /// and points without a node. The method returns true in every case; failures are only
        /// logged.
        /// </summary>
        private bool WriteFeaturePoints(XmlWriter w)
        {
            ClassMcgNode node;
            try
            {
                w.WriteStartElement("points");
                try
                {
                    foreach (ClassMcgPoint point in Points.list)
                    {
                        if (point.acronym == "$TEXTS")
                        {
                            bool skip = false;
                            foreach (ushort k in point.attributes.Keys)
                            {
                                // ToLower makes the match case-insensitive, so a value of Not For
                                // Navigation is also left out. A single matching attribute is
                                // enough.
                                if (point.attributes[k].value.ToLower() == "not for navigation")
                                {
                                    skip = true;
                                    break;
                                }
                            }
                            if (skip) continue;
                        }

                        // Disallowed points are only logged through ClassErrors.Log and then
                        // skipped. They stay in Points.list in memory.
                        if (!ClassObjects.IsAllowed(point.acronym))
                        {
                            ClassErrors.Log("Error1522", "ClassMcgData", string.Format(".WriteFeaturePoint skipped disallowed object '{0}'.", point.acronym));
                            continue;
                        }
                        node = point.node;
                        if (node == null) continue;
                        w.WriteStartElement("p" + point.fid.ToString());
                        try
                        {
                            // rn carries the node id that Read_FP later resolves through
                            // ReadAttributes. The name of the element carries only the feature id.
                            w.WriteAttributeString("rn", node.nid.ToString());
                            w.WriteAttributeString("nm", string.Format("{0}", point.acronym));
                            if (point.validated) w.WriteAttributeString("validated", "true");
                            try { WriteAttributes(w, point.attributes); } catch (Exception ex) { ClassErrors.Write("Error2170", "ClassMcgData", "Write " + ex.Message); }
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error2138", "ClassMcgData", string.Format(".WritePoints line {0} point fid {1}", point.fid, ex.Message));
                        }
                        // The end element is written only while the writer is not in the Error
                        // state, because a faulted XmlWriter throws on any further write call.
                        if (w.WriteState != WriteState.Error) w.WriteEndElement();
                    }
                }
                catch (Exception ex) { ClassErrors.Write("Error1524", "ClassMcgData", string.Format(".WritePoints line {0}\r\n{1}", ex.Message, ex.StackTrace)); }
                if (w.WriteState != WriteState.Error) w.WriteEndElement();
            }
            catch (Exception ex) { ClassErrors.Write("Error1524", "ClassMcgData", string.Format(".WritePoints line {0}\r\n{1}", ex.Message, ex.StackTrace)); }
            return true;
        }
        /// <summary>
        /// Writes each line as l plus its feature id, with nm, an optional validated flag, an at
        /// block and an ns block that lists the line items in order. A node item becomes rn plus
        /// the node id. A chain reference becomes rc plus the chain id, with the entry node id in s
        /// and the exit node id in e: for example rc7 with s 12 and e 40, which Read_RC turns back
        /// into a chain reference.
        /// </summary>
        private bool WriteFeatureLines(XmlWriter w)
        {
            try
            {
                w.WriteStartElement("lines");
                try
                {
                    foreach (ClassMcgLine line in Lines.list)
                    {
                        // A disallowed line is logged and skipped. It is neither counted in the
                        // progress bar nor written.
                        if (!ClassObjects.IsAllowed(line.acronym))
                        {
                            ClassErrors.Log("Error1525", "ClassMcgData", string.Format(".WriteFeaturePoint skipped disallowed object '{0}'.", line.acronym));
                            continue;
                        }
                        // Progress advances once per line that is actually written.
                        ClassForms.formMcgEditor.ProgressBarIncrement();
                        w.WriteStartElement("l" + line.fid.ToString());
                        w.WriteAttributeString("nm", string.Format("{0}", line.acronym));
                        if (line.validated) w.WriteAttributeString("validated", "true");
                        try { WriteAttributes(w, line.attributes); } catch (Exception ex) { ClassErrors.Write("Error2171", "ClassMcgData", "Write " + ex.Message); }
                        // ns groups the items. FileOpen opens and closes its reference state on
                        // this element, so Read_RN and Read_RC accept the items inside it.
                        w.WriteStartElement("ns");
                        try
                        {
                            foreach (ClassMcgLineItem item in line.LineItems)
                            {
                                // Items are tested as a node first and then as a chain reference.
                                // An item of any other type writes nothing.
                                var node = item as ClassMcgNode;
                                if (node != null)
                                {
                                    try { w.WriteStartElement("rn" + node.nid.ToString()); } catch (Exception ex) { ClassErrors.Write("Error2149", "ClassMcgData", "Write " + ex.Message); }
                                    w.WriteEndElement();
                                }
                                else
                                {
                                    var cr = item as ClassMcgChainReference;
                                    if (cr != null)
                                    {
                                        w.WriteStartElement("rc" + cr.chain.cid.ToString());
                                        try
                                        {
                                            w.WriteAttributeString("s", cr.enter.nid.ToString());
                                            w.WriteAttributeString("e", cr.exit.nid.ToString());
                                        }
                                        catch (Exception ex) { ClassErrors.Write("Error2150", "ClassMcgData", "Write " + ex.Message); }
                                        w.WriteEndElement();
                                    }
                                }
                            }
                        }
                        catch (Exception ex) { ClassErrors.Write("Error2172", "ClassMcgData", "Write " + ex.Message); }
                        // The first call closes ns and the second closes the line element. If an
                        // item write threw, the same two calls still run.
                        w.WriteEndElement();
                        w.WriteEndElement();
                    }
                }
                catch (Exception ex) { ClassErrors.Write("Error2165", "ClassMcgData", "Write " + ex.Message); }
                w.WriteEndElement();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1526", "ClassMcgData", string.Format(".WriteLinesline {0}", ex.Message));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same layout as WriteFeatureLines, but with element names a plus the feature id. The item
        /// order is kept as it is in memory, and that order matters: after loading the areas,
        /// FileOpen checks the winding of the last area from its signed area.
        /// </summary>
        private bool WriteFeatureAreas(XmlWriter w)
        {
            try
            {
                w.WriteStartElement("areas");
                try
                {
                    foreach (ClassMcgArea area in Areas.list)
                    {
                        if (!ClassObjects.IsAllowed(area.acronym))
                        {
                            ClassErrors.Log("Error1527", "ClassMcgData", string.Format(".WriteFeaturePoint skipped disallowed object '{0}'.", area.acronym));
                            continue;
                        }
                        ClassForms.formMcgEditor.ProgressBarIncrement();
                        w.WriteStartElement("a" + area.fid.ToString());
                        w.WriteAttributeString("nm", string.Format("{0}", area.acronym));
                        if (area.validated) w.WriteAttributeString("validated", "true");
                        try { WriteAttributes(w, area.attributes); } catch (Exception ex) { ClassErrors.Write("Error2173", "ClassMcgData", "Write " + ex.Message); }
                        w.WriteStartElement("ns");
                        try
                        {
                            foreach (ClassMcgLineItem item in area.LineItems)
                            {
                                var node = item as ClassMcgNode;
                                if (node != null)
                                {
                                    w.WriteStartElement("rn" + node.nid.ToString());
                                    w.WriteEndElement();
                                }
                                else
                                {
                                    var cr = item as ClassMcgChainReference;
                                    if (cr != null)
                                    {
                                        w.WriteStartElement("rc" + cr.chain.cid.ToString());
                                        try
                                        {
                                            w.WriteAttributeString("s", cr.enter.nid.ToString());
                                            w.WriteAttributeString("e", cr.exit.nid.ToString());
                                        }
                                        catch (Exception ex) { ClassErrors.Write("Error2168", "ClassMcgData", "Write " + ex.Message); }
                                        w.WriteEndElement();
                                    }
                                }
                            }
                        }
                        catch (Exception ex) { ClassErrors.Write("Error2174", "ClassMcgData", "Write " + ex.Message); }
                        w.WriteEndElement();
                        w.WriteEndElement();
                    }
                }
                catch (Exception ex) { ClassErrors.Write("Error2166", "ClassMcgData", "Write " + ex.Message); }
                w.WriteEndElement();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1528", "ClassMcgData", string.Format(".WriteAreas line {0}", ex.Message));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes an at element with one av per attribute, in ascending code order because the
        /// dictionary is sorted. Each av holds the acronym in nm and the trimmed value in v.
        /// Nothing is written for a null or empty dictionary. Attributes that
        /// ClassAttributes.IsAllowed refuses are logged and left out, as are the acronyms DATSTA,
        /// DATEND, PERSTA and PEREND, so a load-and-save round trip drops them.
        /// </summary>
        private bool WriteAttributes(XmlWriter w, SortedDictionary<ushort, ClassAttribute> attributes)
        {
            if (attributes == null) return true;
            if (attributes.Count > 0)
            {
                w.WriteStartElement("at");
                try
                {
                    int i = 0;
                    foreach (ushort c in attributes.Keys)
                    {
                        // The allow check uses the acronym looked up from the code key. The nm
                        // attribute below uses the acronym stored on the attribute itself.
                        string s = ClassAttributes.GetAcronym(c);
                        if (!ClassAttributes.IsAllowed(s))
                        {
                            ClassErrors.Log(string.Format("ClassCM93.CreateMCG @ClassMcgData.WriteAttributes: Skipped disallowed attribute '{0}'.", 0), s);
                            continue;
                        }
                        {
                            ClassAttribute a = attributes[c];
                            string acr = a.acronym;
                            // The value is trimmed before the character replacements, so leading
                            // and trailing spaces are never saved.
                            string val = a.value.Trim();
                            if (val.Contains('\v'))
                            {
                                val = val.Replace('\v', ' ');
                                i++;
                            }
                            if (val.Contains(@"|\'"))
                            {
                                val = val.Replace(@"|'", " ");
                                i++;
                            }
                            if (val.Contains(@"\'"))
                            {
                                val = val.Replace(@"'", " ");
                                i++;
                            }
                            if (val.Contains(@"\v"))
                            {
                                val = val.Replace("\v", " ");
                                i++;
                            }
                            if (val.Contains(@"\"))
                            {
                                val = val.Replace(@"\", " ");
                                i++;
                            }
                            if (val.Contains('\\'))
                            {
                                val = val.Replace('\'', ' ');
                                i++;
                            }

                            if (val != null)
                            {
                                // The four date acronyms are logged with their value and skipped,
                                // so they never reach the file.
                                if (acr == "DATSTA" || acr == "DATEND" || acr == "PERSTA" || acr == "PEREND")
                                {
                                    ClassErrors.Log("ClassCM93.CreateMCG: Attribute '" + acr + "' and value '" + val + "' YYYYMMDD is ignored and not saved in the MCG.");
                                }
                                else
                                {
                                    // nm and v are written in that order. Read_AV needs nm first,
                                    // because it uses the acronym while handling v.
                                    w.WriteStartElement("av");
                                    try { w.WriteAttributeString("nm", acr); } catch (Exception ex) { ClassErrors.Write("Error2136", "ClassMcgData", ".WriteAttributes: nm='" + acr + "' v='" + val + "' " + ex.Message); }
                                    try { w.WriteAttributeString("v", val); } catch (Exception ex) { ClassErrors.Write("Error2137", "ClassMcgData", ".WriteAttributes: nm='" + acr + "' v='" + val + "' " + ex.Message); }
                                    if (w.WriteState != WriteState.Error) w.WriteEndElement();
                                }
                            }
                        }
                    }
                    // One log entry per dictionary with the total number of replacement passes.
                    // For example, two passes on one feature log a count of 2.
                    if (i > 0) ClassErrors.Log(string.Format("ClassCM93.CreateMCG @ClassMcgData.WriteAttributes: Replaced '{0}' illegal characters with a space.", i));
                }
                catch (Exception ex) { ClassErrors.Write("Error2139", "ClassMcgData", ".WriteAttributes " + ex.Message); }
                if (w.WriteState != WriteState.Error) w.WriteEndElement();
            }

            return true;
        }
        /// <summary>
        /// Binary form: a ushort count, then for each attribute its ushort code followed by the
        /// length-prefixed string value. An empty dictionary writes a zero count.
        /// </summary>
        private bool WriteAttributes(BinaryWriter w, SortedDictionary<ushort, ClassAttribute> attributes)
        {
            // The binary attribute block written here is read back only through the offsets that
            // WriteIndexedFile records in the index file.
            if (attributes == null) return true;
            // Keys are ushort, so a dictionary holds at most 65536 entries. A full 65536 would
            // wrap this count to 0.
            w.Write((ushort)attributes.Count);
            if (attributes.Count > 0)
            {
                foreach (ushort c in attributes.Keys)
                {
                    ClassAttribute a = attributes[c];
                    w.Write(c);
                    // BinaryWriter.Write(string) puts the UTF-8 byte length in front of the text
                    // as a 7-bit variable-length integer.
                    w.Write(a.value);
                }
            }

            return true;
        }
        /// <summary>
        /// Writes a uint node count, then each node's latitude and longitude scaled by 1e6 and cast
        /// to int. The cast truncates toward zero: 47.1234567 becomes 47123456 and -122.4567891
        /// becomes -122456789. A null list throws, and the throw statement below passes the
        /// exception to the caller.
        /// </summary>
        private bool WriteCoordinates(BinaryWriter w, List<ClassMcgNode> nodes)
        {
            int i = 0;
            try
            {
                w.Write((uint)nodes.Count);
                for (i = 0; i < nodes.Count; i++)
                {
                    ClassMcgNode node = nodes[i];
                    // Scaling by 1e6 keeps six decimals, about a tenth of a metre in latitude. The
                    // int range limits values to plus or minus about 2147 degrees, far beyond any
                    // valid coordinate.
                    w.Write((int)(1e6 * node.lat));
                    w.Write((int)(1e6 * node.lon));
                    w.Write(node.lon);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Logs the given reason together with the current pathname when the condition is false,
        /// and returns the condition. Every section check in the reader goes through this method,
        /// so every refusal names the file.
        /// </summary>
        private bool ValidFile(bool valid, string name)
        {
            if (!valid)
            {
                ClassErrors.Write("Error1531", "ClassMcgData", string.Format(".ValidFile: MCG \"{0}\" in:\r\n{1}", name, pathname));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads one node element, named n plus its id, with attribute y as latitude and x as
        /// longitude, and adds it to Nodes under that id. NODES must be open. A bad id, a missing
        /// or unreadable coordinate, or a null result from AddNode returns false, which aborts the
        /// whole load. Any other attributes are ignored.
        /// </summary>
        private bool Read_ND(XmlReader r, int line, string Key)
        {
            try
            {
                if (!ValidFile((eNodes == STATE.eOpen), "NODES not open"))
                {
                    ClassErrors.Write("Error1532", "ClassMcgData", string.Format(".Read_ND line {0}", line));
                    return false;
                }
                if (r.HasAttributes)
                {
                    double lat = double.NaN;
                    double lon = double.NaN;
                    // Removes every N, so n42 becomes 42. The plain n element that the switch in
                    // FileOpen also routes here leaves an empty string, and the conversion fails.
                    Key = Key.ToUpper().Replace("N", "");
                    uint nid;
                    try { nid = Convert.ToUInt32(Key); }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error1533", "ClassMcgData", string.Format(".ReadNodes line {0} invalid node ID {1}", line, ex.Message));
                        return false;
                    }
                    // The reader starts on the element, so the first pass sees the element name,
                    // which is neither y nor x. MoveToNextAttribute then moves from the element to
                    // the first attribute, and from there to each following one.
                    do
                    {
                        string nm = r.Name.ToLower();
                        if (nm == "y")
                        {
                            try { lat = r.ReadContentAsDouble(); }
                            catch (Exception ex) { ClassErrors.Write("Error1534", "ClassMcgData", string.Format(".ReadNodes line {0} lat {1}", line, ex.Message)); return false; }
                        }
                        else if (nm == "x")
                        {
                            try { lon = r.ReadContentAsDouble(); }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error1535", "ClassMcgData", string.Format(".ReadNodes line {0} lon {1}", line, ex.Message));
                                return false;
                            }
                        }
                    } while (r.MoveToNextAttribute());
                    // Returns the reader from the last attribute to the element, so the next Read
                    // in FileOpen continues from the element.
                    r.MoveToElement();

                    // double.Equals treats NaN as equal to NaN, unlike the == operator, so this
                    // test does catch a coordinate that was never set.
                    if (lat.Equals(double.NaN) || lon.Equals(double.NaN)) { ClassErrors.Write("Error1536", "ClassMcgData", string.Format(".ReadNodes line {0} invalid lat {1} lon {2}", line, lat, lon)); return false; }
                    return Nodes.AddNode(nid, lat, lon, true) != null;
                }
                else { ClassErrors.Write("Error1537", "ClassMcgData", string.Format(".ReadNodes line {0} <p > missing lat,lon attributes.", line)); return false; }
            }
            catch (Exception ex) { ClassErrors.Write("Error2128", "ClassMcgData", string.Format(".Read_ND LN {0} NT {1} {2}\r\n{3}", line, Key, ex.Message, ex.StackTrace)); return false; }
        }
        /// <summary>
        /// Handles an rn reference and routes it by the open section. Inside chains it is added to
        /// g_chain, and inside the boundary to Boundary. Soundings and points ignore it. In lines
        /// and areas it becomes an item of g_line or g_area. The sections are tested in that order
        /// and the first open one decides. Only when none is open is the node looked up and
        /// collected in g_rnList.
        /// </summary>
        private bool Read_RN(XmlReader r, int line, string Key)
        {
            try
            {
                if (!ValidFile((eLN == STATE.eOpen), "LN not open"))
                {
                    ClassErrors.Write("Error1538", "ClassMcgData", string.Format(".Read_RN line {0}", line));
                    return false;
                }
                // Removes every RN, so rn305 becomes 305.
                Key = Key.ToUpper().Replace("RN", "");
                uint uid;
                try
                {
                    uid = Convert.ToUInt32(Key);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1539", "ClassMcgData", string.Format(".Read_RN line {0} invalid node reference ID {1}\r\n{2}", line, Key, ex.Message));
                    return false;
                }
                ClassMcgNode refnode = null;
                // Chains are tested first. g_chain is the chain most recently opened by Read_CD,
                // and a null result from its Add aborts the load.
                if (eChains == STATE.eOpen)
                {
                    if (g_chain == null) { ClassErrors.Write("Error1540", "ClassMcgData", string.Format(".Read_RN line {0} Selected chain undefined for node reference {1}.", line, uid)); return false; }
                    if (g_chain.Add(uid) == null) { ClassErrors.Write("Error1541", "ClassMcgData", string.Format(".Read_RN line {0} Chain {1} invalid at node reference {2}.", line, g_chain.cid, uid)); return false; }
                    return true;
                }
                // Boundary references are added in file order, so the order written by
                // WriteFeatureBoundary is kept. A null result from Add aborts the load.
                if (eBoundary == STATE.eOpen)
                {
                    if (Boundary.Add(uid) == null) { ClassErrors.Write("Error1542", "ClassMcgData", string.Format(".Read_RN line {0} Boundary node reference {1} invalid.", line, uid)); return false; }
                    return true;
                }
                // Soundings take their node from the number in their own element name, and points
                // from their rn attribute, so a plain rn element inside these sections is accepted
                // and ignored.
                if (eSoundings == STATE.eOpen)
                {
                    return true;
                }
                if (ePoints == STATE.eOpen)
                {
                    return true;
                }
                if (eLines == STATE.eOpen)
                {
                    // Lines and Areas can reference a chain or a unique node referenced by another line or area.
                    if (r.HasAttributes)
                    {
                        // An rn element with attributes is read as a chain reference: chain c with
                        // entry node s and exit node e. Zero stands for a missing value, because
                        // no id is converted from 0 here.
                        uint c = 0;
                        uint s = 0;
                        uint e = 0;
                        do
                        {
                            string nm = r.Name.ToLower();
                            if (nm == "c")
                            {
                                // ReadContentAsInt followed by a uint cast: a negative value
                                // becomes a large uint instead of failing at this point.
                                try { c = (uint)r.ReadContentAsInt(); }
                                catch (Exception ex) { ClassErrors.Write("Error1543", "ClassMcgData", string.Format(".Read_RN line {0} c={1}", line, ex.Message)); return false; }
                            }
                            else if (nm == "s")
                            {
                                try { s = (uint)r.ReadContentAsInt(); }
                                catch (Exception ex) { ClassErrors.Write("Error1544", "ClassMcgData", string.Format(".Read_RN line {0} s={1}", line, ex.Message)); return false; }
                            }
                            else if (nm == "e")
                            {
                                try { e = (uint)r.ReadContentAsInt(); }
                                catch (Exception ex) { ClassErrors.Write("Error1545", "ClassMcgData", string.Format(".Read_RN line {0} e={1}", line, ex.Message)); return false; }
                            }
                        } while (r.MoveToNextAttribute());
                        r.MoveToElement();
                        // A missing c, s or e, an unknown chain, or an unknown start or end node
                        // is logged and returns true. The reference is dropped and loading
                        // continues. A reference that ClassMcgChainReference.Valid rejects returns
                        // false and aborts the load.
                        if (c == 0 || s == 0 || e == 0)
                        { ClassErrors.Write("Error1546", "ClassMcgData", string.Format(".Read_RN line {0} c={1} s={2} e={3} invalid chain references", line, c, s, e)); return true; }
                        ClassMcgChain chain = Chains.GetChain(c);
                        if (chain == null)
                        { ClassErrors.Write("Error1547", "ClassMcgData", string.Format(".Read_RN line {0} could not find chain {1}", line, c)); return true; }
                        ClassMcgNode nodestart = Nodes.GetNode(s);
                        if (nodestart == null)
                        { ClassErrors.Write("Error1548", "ClassMcgData", string.Format(".Read_RN line {0} could not find start node {1}", line, s)); return true; }
                        ClassMcgNode nodeend = Nodes.GetNode(e);
                        if (nodeend == null)
                        { ClassErrors.Write("Error1549", "ClassMcgData", string.Format(".Read_RN line {0} could not find end node {1}", line, e)); return true; }
                        if (!ClassMcgChainReference.Valid(chain, nodestart, nodeend, true))
                        { ClassErrors.Write("Error1550", "ClassMcgData", string.Format(".Read_RN line {0} ... chain reference {1} invalid.", line, chain.cid)); return false; }
                        var item = new ClassMcgChainReference(chain, nodestart, nodeend);
                        g_line.LineItems.Add(item);
                        return true; // skip checking unused nodes
                    }
                    else
                    {
                        // Without attributes the id is a plain node reference. It is added to the
                        // line if Nodes knows it; an unknown id is dropped without a log entry.
                        refnode = Nodes.GetNode(uid);
                        if (refnode != null) g_line.LineItems.Add(refnode);
                    }
                    return true;
                }
                // Same handling as for lines, except that the items go to g_area.
                if (eAreas == STATE.eOpen)
                {
                    // Lines and Areas can reference a chain or a unique node referenced by another line or area.
                    if (r.HasAttributes)
                    {
                        uint c = 0;
                        uint s = 0;
                        uint e = 0;
                        do
                        {
                            string nm = r.Name.ToLower();
                            if (nm == "c")
                            {
                                try { c = (uint)r.ReadContentAsInt(); }
                                catch (Exception ex) { ClassErrors.Write("Error1551", "ClassMcgData", string.Format(".Read_RN line {0} c={1}", line, ex.Message)); return false; }
                            }
                            else if (nm == "s")
                            {
                                try { s = (uint)r.ReadContentAsInt(); }
                                catch (Exception ex) { ClassErrors.Write("Error1552", "ClassMcgData", string.Format(".Read_RN line {0} s={1}", line, ex.Message)); return false; }
                            }
                            else if (nm == "e")
                            {
                                try { e = (uint)r.ReadContentAsInt(); }
                                catch (Exception ex) { ClassErrors.Write("Error1553", "ClassMcgData", string.Format(".Read_RN line {0} e={1}", line, ex.Message)); return false; }
                            }
                        } while (r.MoveToNextAttribute());
                        r.MoveToElement();
                        if (c == 0 || s == 0 || e == 0)
                        { ClassErrors.Write("Error1554", "ClassMcgData", string.Format(".Read_RN line {0} c={1} s={2} e={3} invalid chain references", line, c, s, e)); return true; }
                        ClassMcgChain chain = Chains.GetChain(c);
                        if (chain == null)
                        { ClassErrors.Write("Error1555", "ClassMcgData", string.Format(".Read_RN line {0} could not find chain {1}", line, c)); return true; }
                        ClassMcgNode nodestart = Nodes.GetNode(s);
                        if (nodestart == null)
                        { ClassErrors.Write("Error1556", "ClassMcgData", string.Format(".Read_RN line {0} could not find start node {1}", line, s)); return true; }
                        ClassMcgNode nodeend = Nodes.GetNode(e);
                        if (nodeend == null)
                        { ClassErrors.Write("Error1557", "ClassMcgData", string.Format(".Read_RN line {0} could not find end node {1}", line, e)); return true; }
                        if (!ClassMcgChainReference.Valid(chain, nodestart, nodeend, true))
                        { ClassErrors.Write("Error1558", "ClassMcgData", string.Format(".Read_RN line {0} ... chain reference {1} invalid.", line, chain.cid)); return false; }
                        var item = new ClassMcgChainReference(chain, nodestart, nodeend);
                        g_area.LineItems.Add(item);
                        return true; // skip checking unused nodes
                    }
                    else
                    {
                        refnode = Nodes.GetNode(uid);
                        if (refnode != null) g_area.LineItems.Add(refnode);
                    }
                    return true;
                }

                // Reached only when no section above is open. An id that Nodes does not know
                // aborts the load.
                refnode = Nodes.GetNode(uid);
                if (refnode == null)
                { ClassErrors.Write("Error1559", "ClassMcgData", string.Format(".Read_RN line {0} reference to undefined node {1}", line, uid)); return false; }

                foreach (ClassMcgNode node in g_rnList)
                {
                    if (node.nid == refnode.nid)
                    {
                        if (eBoundary == STATE.eOpen || eAreas == STATE.eOpen)
                        {
                            break; // Allow the node because we are defining an area boundary
                        }
                        else
                        {
                            ClassErrors.Write("Error1560", "ClassMcgData", string.Format(".Read_RN line {0} duplicate node reference {1} skipped.", line, uid));
                            return true;
                        }
                    }
                    if (node.lon == refnode.lon && node.lon == refnode.lat) // If there are two nodes at the exact same location, use a single shared node
                    {
                        refnode = Nodes.GetNode(refnode.lat, refnode.lon);
                        ClassErrors.Write("Error1561", "ClassMcgData", string.Format(".Read_RN line {0} skippped node {1} at same location as node {2}", line, uid, refnode.nid));
                        return true;
                    }
                }
                g_rnList.Add(refnode);
                return true;
            }
            catch (Exception ex) { ClassErrors.Write("Error2130", "ClassMcgData", string.Format(".Read_FN LN {0} NT {1} {2}\r\n{3}", line, Key, ex.Message, ex.StackTrace)); return false; }
        }
        /// <summary>
        /// Handles an rc element, the form that WriteFeatureLines and WriteFeatureAreas produce.
        /// The chain id comes from the name, the entry node from s and the exit node from e. The
        /// element has an effect only while lines or areas are open, and in any other section it
        /// returns true without effect. An rc element without attributes also has no effect.
        /// </summary>
        private bool Read_RC(XmlReader r, int line, string Key)
        {
            try
            {
                if (!ValidFile((eLN == STATE.eOpen), "LN not open"))
                {
                    ClassErrors.Write("Error1562", "ClassMcgData", string.Format(".Read_RC line {0}", line));
                    return false;
                }
                // Removes every RC, so rc7 becomes 7.
                Key = Key.ToUpper().Replace("RC", "");
                uint uid;
                try
                {
                    uid = Convert.ToUInt32(Key);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1563", "ClassMcgData", string.Format(".Read_RC line {0} invalid chain reference ID {1}\r\n{2}", line, Key, ex.Message));
                    return false;
                }
                if (eAreas == STATE.eOpen || eLines == STATE.eOpen)
                {
                    // Lines and Areas can reference a chain or a unique node referenced by another line or area.
                    if (r.HasAttributes)
                    {
                        uint s = 0;
                        uint e = 0;
                        do
                        {
                            string nm = r.Name.ToLower();
                            if (nm == "s")
                            {
                                try { s = (uint)r.ReadContentAsInt(); }
                                catch (Exception ex) { ClassErrors.Write("Error1564", "ClassMcgData", string.Format(".Read_RC line {0} s={1}", line, ex.Message)); return false; }
                            }
                            else if (nm == "e")
                            {
                                try { e = (uint)r.ReadContentAsInt(); }
                                catch (Exception ex) { ClassErrors.Write("Error1565", "ClassMcgData", string.Format(".Read_RC line {0} e={1}", line, ex.Message)); return false; }
                            }
                        } while (r.MoveToNextAttribute());
                        r.MoveToElement();
                        // A missing s or e, an unknown chain or an unknown node is logged and
                        // returns true. The reference is dropped and loading goes on.
                        if (s == 0 || e == 0)
                        { ClassErrors.Write("Error1566", "ClassMcgData", string.Format(".Read_RC line {0} rc{1} s={2} e={3} invalid chain references", line, uid, s, e)); return true; }
                        ClassMcgChain chain = Chains.GetChain(uid);
                        if (chain == null)
                        { ClassErrors.Write("Error1567", "ClassMcgData", string.Format(".Read_RC line {0} could not find chain {1}", line, uid)); return true; }
                        ClassMcgNode nodestart = Nodes.GetNode(s);
                        if (nodestart == null)
                        { ClassErrors.Write("Error1568", "ClassMcgData", string.Format(".Read_RC line {0} could not find start node {1}", line, s)); return true; }
                        ClassMcgNode nodeend = Nodes.GetNode(e);
                        if (nodeend == null)
                        { ClassErrors.Write("Error1569", "ClassMcgData", string.Format(".Read_RC line {0} could not find end node {1}", line, e)); return true; }
                        // Here a reference that Valid rejects is only logged and is still added
                        // below. The chain form handled in Read_RN aborts on the same failure.
                        if (!ClassMcgChainReference.Valid(chain, nodestart, nodeend, true))
                        {
                            if (eLines == STATE.eOpen) ClassErrors.Write("Error1570", "ClassMcgData", string.Format(".Read_RC line {0} ... line {1} chain reference {2} invalid.", line, g_line.fid, chain.cid));
                            else if (eAreas == STATE.eOpen) ClassErrors.Write("Error1571", "ClassMcgData", string.Format(".Read_RC line {0} ... area {1} chain reference {2} invalid.", line, g_area.fid, chain.cid));
                        }
                        var item = new ClassMcgChainReference(chain, nodestart, nodeend);
                        // The item goes to the feature of whichever section is open, lines first.
                        if (eLines == STATE.eOpen) { g_line.LineItems.Add(item); return true; }
                        else if (eAreas == STATE.eOpen) { g_area.LineItems.Add(item); return true; }
                    }
                }
                return true;
            }
            catch (Exception ex) { ClassErrors.Write("Error2126", "ClassMcgData", string.Format(".Read_RC LN {0} NT {1} {2}\r\n{3}", line, Key, ex.Message, ex.StackTrace)); return false; }
        }
        /// <summary>
        /// Opens a new chain from a c start tag. The id comes from the name, and an id that is
        /// already defined aborts the load. The new chain becomes g_chain, so Read_RN adds the rn
        /// elements that follow to it. FileOpen does not call this method for end tags.
        /// </summary>
        private bool Read_CD(int line, string Key)
        {
            try
            {
                if (!ValidFile((eChains == STATE.eOpen), "CHAINS not open"))
                {
                    ClassErrors.Write("Error1572", "ClassMcgData", string.Format(".Read_CD line {0}", line));
                    return false;
                }
                // Removes every C, so c7 becomes 7.
                Key = Key.ToUpper().Replace("C", "");
                uint cid;
                try
                {
                    cid = Convert.ToUInt32(Key);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1573", "ClassMcgData", string.Format(".ReadChains line {0} invalid chain ID {1}", line, ex.Message));
                    return false;
                }
                // Chain ids must be unique in a file, because GetChain would return only one of
                // two chains with the same id.
                if (Chains.GetChain(cid) != null)
                {
                    ClassErrors.Write("Error1574", "ClassMcgData", string.Format(".ReadChains line {0} Chain {1} already defined.", line, cid));
                    return false;
                }
                g_chain = new ClassMcgChain(this, cid);
                Chains.list.Add(g_chain);
                return true;
            }
            catch (Exception ex) { ClassErrors.Write("Error2133", "ClassMcgData", string.Format(".Read_CD LN {0} NT {1} {2}\r\n{3}", line, Key, ex.Message, ex.StackTrace)); return false; }
        }
        /// <summary>
        /// Reads a sounding element, s plus a number. The reader looks the number up as a node id
        /// and takes the depth from attribute m. The new sounding becomes g_sounding, and av
        /// elements that follow add their attributes to it. The soundings section must be open, and
        /// an element without attributes aborts the load.
        /// </summary>
        private bool Read_FS(XmlReader r, int line, string Key)
        {
            try
            {
                if (!ValidFile((eSoundings == STATE.eOpen), "SOUNDINGS not open"))
                {
                    ClassErrors.Write("Error1575", "ClassMcgData", string.Format(".Read_FS line {0}", line));
                    return false;
                }
                // Removes every S, so s120 becomes 120.
                Key = Key.ToUpper().Replace("S", "");
                uint snid;
                try { snid = Convert.ToUInt32(Key); }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1576", "ClassMcgData", string.Format(".Read_RN line {0} invalid sounding node ID {1}\r\n{2}", line, Key, ex.Message));
                    return false;
                }
                if (r.HasAttributes)
                {
                    float depth = float.NaN;
                    do
                    {
                        string nm = r.Name.ToLower();
                        if (nm == "m")
                        {
                            try { depth = r.ReadContentAsFloat(); }
                            catch (Exception ex) { ClassErrors.Write("Error1577", "ClassMcgData", string.Format(".Read_FS line {0} sounding meters {1}", line, ex.Message)); return false; }
                        }
                    } while (r.MoveToNextAttribute());
                    r.MoveToElement();
                    // Same NaN test as in Read_ND. An element whose attributes lack m is treated
                    // as having no depth and aborts the load.
                    if (depth.Equals(float.NaN)) { ClassErrors.Write("Error1578", "ClassMcgData", string.Format(".Read_FS line {0} invalid sounding meters {1}", line, depth)); return false; }

                    ClassMcgNode snode = Nodes.GetNode(snid);
                    // A node id unknown to Nodes drops this sounding but returns true, so loading
                    // continues.
                    if (snode == null)
                    { ClassErrors.Write("Error1579", "ClassMcgData", string.Format(".Read_FS line {0} invalid sounding node reference s{1}", line, snid)); return true; }
                    g_sounding = new ClassMcgSounding(this, snode, depth);
                    Soundings.Add(g_sounding);
                    return true;
                }
                ClassErrors.Write("Error1580", "ClassMcgData", string.Format(".Read_FS line {0} missing sounding depth.", line));
                return false;
            }
            catch (Exception ex) { ClassErrors.Write("Error2127", "ClassMcgData", string.Format(".Read_FS LN {0} NT {1} {2}\r\n{3}", line, Key, ex.Message, ex.StackTrace)); return false; }
        }
        /// <summary>
        /// Reads a point element, p plus the feature id. The node id comes from attribute rn and
        /// the acronym from nm; validated is set when that attribute is present. The new point
        /// becomes g_point, so av elements that follow add their attributes to it. An empty or
        /// unknown acronym still loads the point, with the placeholder symbol, and adds the chart
        /// name through RemakeListAdd.
        /// </summary>
        private bool Read_FP(XmlReader r, int line, string Key)
        {
            try
            {
                // Removes every P, so p15 becomes 15.
                Key = Key.ToUpper().Replace("P", "");
                uint fid;
                try
                {
                    fid = Convert.ToUInt32(Key);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1581", "ClassMcgData", string.Format(".Read_FP line {0} invalid point ID {1}\r\n{2}", line, Key, ex.Message));
                    return false;
                }
                uint nid = 0;
                string acr = "";
                bool validated = false;
                // ReadAttributes returns false only when rn or nm cannot be read. That false
                // return aborts the load; any other problem is only logged.
                if (!ReadAttributes(r, ref nid, ref acr, ref validated)) return false;
                // A disallowed object returns true, so loading continues. g_point is cleared, so
                // the attributes that follow are dropped.
                if (!ClassObjects.IsAllowed(acr))
                {
                    ClassErrors.Log("Error1582", "ClassMcgData", string.Format(".Read_FP skipped disallowed object '{0}'.", acr));
                    g_point = null;
                    return true;
                }
                // The point is built only after the allow check, so a disallowed point never
                // reaches Points.
                g_point = new ClassMcgPoint(this, fid, nid, acr, validated);



                if (string.IsNullOrWhiteSpace(acr) || ClassObjects.FindObject(acr) == null)
                {
                    SystemSounds.Exclamation.Play(); SystemSounds.Exclamation.Play(); SystemSounds.Exclamation.Play();
                    ClassErrors.Write("Error1583", "ClassMcgData", string.Format(".Read_FP line {0}: invalid point object [{1}]", line, acr));
                    ClassForms.formCM93toMCG.RemakeListAdd(GetChartName());
                    g_point.symbol = newobj;
                }
                // The point is added even when its node id is 0 or unknown. Such points later
                // count as nodeless.
                Points.Add(g_point);
                return true;
            }
            catch (Exception ex) { ClassErrors.Write("Error2129", "ClassMcgData", string.Format(".Read_FP LN {0} NT {1} {2}\r\n{3}", line, Key, ex.Message, ex.StackTrace)); return false; }
        }
        /// <summary>
        /// Reads &lt;lNNN nm=&gt;. The line is added to the list before its acronym is checked, and
        /// a disallowed line is taken out of the list again.
        /// </summary>
        private bool Read_FL(XmlReader r, int line, string Key)
        {
            try
            {
                // Removes every L, so l88 becomes 88.
                Key = Key.ToUpper().Replace("L", "");
                uint fid;
                try
                {
                    fid = Convert.ToUInt32(Key);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1584", "ClassMcgData", string.Format(".Read_FL line {0} invalid line ID {1}", line, ex.Message));
                    return false;
                }
                // A line id that is already defined aborts the load.
                ClassMcgLine mline = Lines.GetLine(fid);
                if (mline != null)
                {
                    ClassErrors.Write("Error1585", "ClassMcgData", string.Format(".Read_FL line {0} Line {1} already defined.", line, fid));
                    return false;
                }
                mline = new ClassMcgLine("ClassMcgLine", this, fid);
                // The new line also becomes the selected line of the collection, and stays
                // selected even if the acronym check below removes it.
                Lines.selectedLine = mline;
                Lines.list.Add(mline);
                string acr = "";
                ClassSymbol sym = null;
                bool validated = false;

                // Read before the acronym check, because the acronym is known only from nm.
                if (!ReadAttributes(r, ref acr, ref validated)) return false;
                // A disallowed line returns true; it is taken out of the list but kept as g_line,
                // so the references and attributes that follow are dropped with it.
                if (!ClassObjects.IsAllowed(acr))
                {
                    ClassErrors.Log("Error1586", "ClassMcgData", string.Format(".Read_FL skipped disallowed object '{0}'.", acr));
                    Lines.list.Remove(mline);
                    g_line = mline;
                    return true;
                }

                // An unknown acronym gets the placeholder symbol. A known acronym leaves the
                // symbol null here, because, unlike Read_FA, no symbol is looked up when a line is
                // loaded.
                if (string.IsNullOrWhiteSpace(acr) || ClassObjects.FindObject(acr) == null)
                {
                    SystemSounds.Exclamation.Play(); SystemSounds.Exclamation.Play(); SystemSounds.Exclamation.Play();
                    ClassErrors.Write("Error1587", "ClassMcgData", string.Format(".Read_FL line {0} invalid line acronym [{1}]", line, acr));
                    ClassForms.formCM93toMCG.RemakeListAdd(GetChartName());
                    sym = newobj;
                }

                // The line keeps its place in Lines.list from the Add above. These assignments
                // only fill in its fields.
                mline.validated = validated;
                mline.acronym = acr;
                mline.symbol = sym;
                g_line = mline;
            }
            catch (Exception ex) { ClassErrors.Write("Error2131", "ClassMcgData", string.Format(".Read_FL LN {0} NT {1} {2}\r\n{3}", line, Key, ex.Message, ex.StackTrace)); return false; }
            return true;
        }
        /// <summary>
        /// Reads an area element, a plus the feature id, in the same way as Read_FL, except that a
        /// known acronym gets its symbol from ClassMcgSymbols.GetSymbol straight away. The area is
        /// added to the list before its acronym is checked. The area stays g_area even when it is
        /// removed again, so its rn, rc and av children still have a target.
        /// </summary>
        private bool Read_FA(XmlReader r, int line, string Key)
        {
            try
            {
                // Removes every A, so a12 becomes 12.
                Key = Key.ToUpper().Replace("A", "");
                uint fid;
                try
                {
                    fid = Convert.ToUInt32(Key);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1588", "ClassMcgData", string.Format(".Read_FA line {0} invalid area ID {1}", line, ex.Message));
                    return false;
                }
                // An area id that is already defined aborts the load.
                ClassMcgArea marea = Areas.GetArea(fid);
                if (marea != null)
                {
                    ClassErrors.Write("Error1589", "ClassMcgData", string.Format(".Read_FA line {0} Area {1} already defined.", line, fid));
                    return false;
                }
                marea = new ClassMcgArea(this, fid);
                Areas.selectedArea = marea;
                Areas.list.Add(marea);
                string acr = "";
                bool validated = false;
                if (!ReadAttributes(r, ref acr, ref validated)) return false;
                if (!ClassObjects.IsAllowed(acr))
                {
                    // M_SSOR is skipped without logging; any other disallowed acronym is logged.
                    // In both cases the area is taken out of the list but kept as g_area, so what
                    // follows is dropped with it.
                    Areas.list.Remove(marea);
                    g_area = marea;
                    if (acr == "M_SSOR") return true;
                    ClassErrors.Log("Error1590", "ClassMcgData", string.Format(".Read_FA skipped disallowed object '{0}'.", acr));
                    return true;
                }
                // invalidObject selects the placeholder symbol below in place of a symbol lookup
                // for an acronym that could not be found.
                bool invalidObject = false;
                if (string.IsNullOrWhiteSpace(acr) || ClassObjects.FindObject(acr) == null)
                {
                    SystemSounds.Exclamation.Play(); SystemSounds.Exclamation.Play(); SystemSounds.Exclamation.Play();
                    ClassErrors.Write("Error1591", "ClassMcgData", string.Format(".Read_FA line {0} invalid area {1} acronym [{2}] chart {3}", line, marea.fid, acr, GetChartName()));
                    ClassForms.formCM93toMCG.RemakeListAdd(GetChartName());
                    invalidObject = true;
                }
                marea.acronym = acr;
                marea.validated = validated;
                if (invalidObject) { marea.symbol = newobj; }
                else { marea.symbol = ClassMcgSymbols.GetSymbol(marea); }
                g_area = marea;
            }
            catch (Exception ex) { ClassErrors.Write("Error2132", "ClassMcgData", string.Format(".Read_FA LN {0} NT {1} {2}\r\n{3}", line, Key, ex.Message, ex.StackTrace)); return false; }
            return true;
        }
        /// <summary>
        /// Reads one av element, that is, one attribute of the current sounding, point, line or
        /// area, and stores it under the code from ClassAttributes.GetCode. Both at and av must be
        /// open. The acronym comes from nm, and the value from v or one of the t alternatives. On
        /// the way, $CHARS values are split into text and colour, and enumerated values given as
        /// descriptions are translated back to codes. Either rewrite sets fixedAttributes.
        /// </summary>
        private bool Read_AV(XmlReader r, int line, string Key)
        {
            try
            {
                if (!ValidFile((eAttributes == STATE.eOpen), "ATTRIBUTES error"))
                {
                    ClassErrors.Write("Error1592", "ClassMcgData", string.Format(".Read_AV line {0}", line));
                    return false;
                }
                if (!ValidFile((eAttribute == STATE.eOpen), "ATTRIBUTE error"))
                {
                    ClassErrors.Write("Error1593", "ClassMcgData", string.Format(".Read_AV line {0}", line));
                    return false;
                }
                // Key is the element name here, so this is only logged; the element is read either
                // way.
                if (!ClassAttributes.IsAllowed(Key)) { ClassErrors.Write("Error1594", "ClassMcgData", string.Format(".Read_AV line {0}: the attribute '{1}' is not allowed!", line, Key)); }
                ushort c;
                if (r.HasAttributes)
                {
                    bool valMatched = false;
                    string val = "";
                    string colorval = "";
                    string valtstr = "";
                    string acr = "";
                    string v = "";
                    // Same attribute walk as Read_ND: the first pass sees the element itself, and
                    // nothing matches on that pass.
                    do
                    {
                        string nm = r.Name.ToLower();
                        if (nm == "nm")
                        {
                            try { acr = r.ReadContentAsString(); }
                            catch (Exception ex) { ClassErrors.Write("Error1595", "ClassMcgData", string.Format(".Read_AV line {0} nm {1}", line, ex.Message)); return false; }
                            // An empty acronym ends the element with true and drops the attribute.
                            // Because the value handling uses acr, nm must come before the value
                            // attribute, as WriteAttributes writes it.
                            if (string.IsNullOrWhiteSpace(acr)) return true;
                        }
                        else if (nm == "v" || nm == "ti" || nm == "tf" || nm == "tm" || nm == "tn" || nm == "tp" || nm == "tr" || nm == "tt" || nm == "tx" || nm == "td")
                        {
                            try { v = r.ReadContentAsString(); }
                            catch (Exception ex) { ClassErrors.Write("Error1597", "ClassMcgData", string.Format(".Read_AV line {0} nm ti {1}", line, ex.Message)); return false; }
                            char chtype = ClassAttributes.GetType(acr);
                            if (acr == "$CHARS")
                            {
                                if (nm == "tp") { valMatched = true; valtstr = v; } // Fix the point text placement: Set point text size $TXSTR and position $TXPOS to match the inform placement $CHARS
                                else if (nm == "td")
                                {
                                    valMatched = true;
                                    // A td value of the form text,colour is split at the first
                                    // comma. The part before it becomes the $CHARS text, and the
                                    // colour name after it becomes a number. For example abc,red
                                    // gives val abc and colorval 3, and an unlisted colour keeps
                                    // the default 2. A td value without a comma leaves val empty.
                                    if (v.Contains(","))
                                    {
                                        valMatched = true;
                                        colorval = "2";
                                        int p = v.IndexOf(',');
                                        switch (v.Substring(p + 1).ToLower()) // Fix the point text color $COLOR correction
                                        {
                                            case "white": colorval = "1"; break;
                                            case "black": colorval = "2"; break;
                                            case "red": colorval = "3"; break;
                                            case "green": colorval = "4"; break;
                                            case "blue": colorval = "5"; break;
                                            case "yellow": colorval = "6"; break;
                                            case "gray": colorval = "7"; break;
                                            case "brown": colorval = "8"; break;
                                            case "amber": colorval = "9"; break;
                                            case "violet": colorval = "10"; break;
                                            case "orange": colorval = "11"; break;
                                            case "magenta": colorval = "12"; break;
                                            case "pink": colorval = "13"; break;
                                            default: break;
                                        }
                                        // Cutting v here means any description lookup below sees
                                        // only the text part, not the colour.
                                        v = v.Substring(0, p);
                                        val = v;
                                    }
                                }
                                else val = v;
                            }
                            // Fix any enums with descriptions instead of codes
                            if (chtype != 'S' && chtype != 'F' && chtype != 'I') // Enumerated
                            {
                                // The lookup runs only for acronyms that have a table in
                                // ClassAttributes.vDictionary. Values that already start with a
                                // digit are kept as they are.
                                if (ClassAttributes.vDictionary.ContainsKey(acr))
                                {
                                    if (v.Length>0 && char.IsDigit(v[0])) { }// The first character is a digit, these have already been fixed and may have slashes as part of the character strings
                                    else
                                    {
                                        // The data has been replaced with descriptions; look up the matching codes.
                                        string table = ClassAttributes.vDictionary[acr]; // Look up the descriptions
                                        string found = ""; // This will be our replacement
                                        string value = v;
                                        // The descriptions in the value are separated by
                                        // semicolons, and the codes found are joined with commas.
                                        // Each loop pass takes one description off the front of
                                        // value until none is left.
                                        while (!string.IsNullOrWhiteSpace(value))
                                        {
                                            string srch; // The description to find
                                            string replacement; // The number valuse to replace it with
                                            int index = value.IndexOf(';');
                                            if (index > -1)
                                            {
                                                srch = value.Substring(0, index).Trim();
                                                value = value.Substring(index + 1).Trim();
                                            }
                                            else
                                            {
                                                srch = value.Trim();
                                                value = "";
                                            }
                                            // IndexOf matches a substring, so the first place the
                                            // description text occurs in the table is used. A
                                            // description that is not found adds nothing.
                                            index = table.IndexOf(srch);
                                            if (index > -1)
                                            {
                                                // The code is the field between the two semicolons
                                                // in front of the match, or everything before the
                                                // first semicolon when only one precedes it. With a
                                                // table such as 1;A;2;B, B is found at position 6,
                                                // the semicolons before it are at 5 and 3, and the
                                                // code is 2; A gives 1. A;B therefore becomes 1,2.
                                                int index2 = table.LastIndexOf(';', (index - 1));
                                                if (index2 > -1)
                                                {
                                                    int index3 = table.LastIndexOf(';', (index2 - 1));
                                                    if (index3 > -1)
                                                    {
                                                        replacement = table.Substring((index3 + 1), (index2 - index3 - 1));
                                                        if (string.IsNullOrWhiteSpace(found)) found = replacement;
                                                        else found = found + "," + replacement;
                                                    }
                                                    else
                                                    {
                                                        replacement = table.Substring(0, index2);
                                                        if (string.IsNullOrWhiteSpace(found)) found = replacement;
                                                        else found = found + "," + replacement;
                                                    }
                                                }
                                            }
                                        }
                                        // When nothing matched, v stays as it was read and no
                                        // rewrite is logged.
                                        if (!string.IsNullOrWhiteSpace(found))
                                        {
                                            ClassErrors.Log("Error1598", string.Format("ClassMcgData.Read_AV: Changed '{0}' from '{1}' to index '{2}' Chart {3}", acr, v, found, GetChartName()));
                                            this.fixedAttributes = true;
                                            v = found;
                                        }
                                    }
                                }
                            }
                        }
                    } while (r.MoveToNextAttribute());
                    r.MoveToElement();
                    // An acronym that ClassAttributes.FindAttribute does not know is logged and
                    // skipped. $COLOR is skipped without a log entry. Both return true, so loading
                    // continues.
                    if (ClassAttributes.FindAttribute(acr) == null)
                    {
                        if (acr == "$COLOR") return true;
                        ClassErrors.Write("Error1599", "ClassMcgData", string.Format(".Read_AV line {0}: invalid attribute acronym '{1}'", line, acr));
                        return true;
                    }
                    g_attribute = new ClassAttribute(acr);
                    // $CHARS stores the text split off in the td branch. Every other acronym
                    // stores v, either as read or as translated.
                    if (acr == "$CHARS") g_attribute.value = val;
                    else g_attribute.value = v;

                    // Sections are tested in the order soundings, points, lines, areas. The first
                    // open section with a current feature receives the attribute; if that feature
                    // is null, as after a disallowed point cleared g_point, the attribute is
                    // dropped.
                    if (eSoundings == STATE.eOpen && g_sounding != null)
                    {
                        c = (ushort)ClassAttributes.GetCode(acr);
                        // A second attribute with the same code on one feature is reported on the
                        // console and skipped, so the first one read is kept.
                        if (g_sounding.attributes.ContainsKey(c))
                        {
                            Console.WriteLine("acronym {0} already exists for attributes of sounding {1}", acr, g_sounding.acronym);
                            return true; // skip this attribute
                        }
                        g_sounding.attributes.Add(c, g_attribute);
                    }
                    else if (ePoints == STATE.eOpen && g_point != null)
                    {
                        // For a $CHARS value read from tp or td, the point also gets a COLOUR
                        // attribute when a colour was split off, overwriting any existing one. It
                        // also gets a $TXSTR attribute from the tp text, unless it already has
                        // one. The $CHARS attribute itself is added below as usual.
                        if (valMatched)
                        {
                            if (!string.IsNullOrWhiteSpace(colorval))
                            {
                                c = (ushort)ClassAttributes.GetCode("COLOUR");// $COLOR
                                if (g_point.attributes.ContainsKey(c))
                                {
                                    g_point.attributes[c].value = colorval;
                                }
                                else
                                {
                                    ClassAttribute attr = new ClassAttribute(c, colorval);
                                    g_point.attributes.Add(c, attr);
                                }
                                this.fixedAttributes = true;
                            }
                            c = (ushort)ClassAttributes.GetCode("$TXSTR");
                            if (!g_point.attributes.ContainsKey(c))
                            {
                                ClassAttribute attr = new ClassAttribute(c, valtstr);
                                g_point.attributes.Add(c, attr);
                                this.fixedAttributes = true;
                            }
                            ClassErrors.Log("Error1600", string.Format("ClassMcgData.Read_AV: Changed $CHARS='{0}' $TXSTR='{1}' COLOUR='{2}' Chart {3}", val, valtstr, colorval, GetChartName()));
                        }
                        // The code decides the dictionary slot, so the attribute is stored in code
                        // order whatever its order in the file.
                        c = (ushort)ClassAttributes.GetCode(acr);
                        if (g_point.attributes.ContainsKey(c))
                        {
                            Console.WriteLine("acronym {0} already exists for attributes of point {1}", acr, g_point.acronym);
                            return true; // skip this attribute
                        }
                        g_point.attributes.Add(c, g_attribute);
                    }
                    else if (eLines == STATE.eOpen && g_line != null)
                    {
                        // Same $CHARS handling as for points, applied to the current line.
                        if (valMatched)
                        {
                            if (!string.IsNullOrWhiteSpace(colorval))
                            {
                                c = (ushort)ClassAttributes.GetCode("COLOUR");// $COLOR
                                if (g_line.attributes.ContainsKey(c))
                                {
                                    g_line.attributes[c].value = colorval;
                                }
                                else
                                {
                                    ClassAttribute attr = new ClassAttribute(c, colorval);
                                    g_line.attributes.Add(c, attr);
                                }
                                this.fixedAttributes = true;
                            }
                            c = (ushort)ClassAttributes.GetCode("$TXSTR");
                            if (!g_line.attributes.ContainsKey(c))
                            {
                                ClassAttribute attr = new ClassAttribute(c, valtstr);
                                g_line.attributes.Add(c, attr);
                                this.fixedAttributes = true;
                            }
                            ClassErrors.Log("Error1601", string.Format("ClassMcgData.Read_AV: Changed:$CHARS='{0}' $TXSTR='{1}' COLOUR='{2}' Chart {3}", val, valtstr, colorval, GetChartName()));
                        }
                        c = (ushort)ClassAttributes.GetCode(acr);
                        if (g_line.attributes.ContainsKey(c))
                        {
                            Console.WriteLine("acronym {0} already exists for attributes of line {1}", acr, g_line.acronym);
                            return true; // skip this attribute
                        }
                        g_line.attributes.Add(c, g_attribute);
                    }
                    else if (eAreas == STATE.eOpen && g_area != null)
                    {
                        // Same $CHARS handling as for points, applied to the current area.
                        if (valMatched)
                        {
                            if (!string.IsNullOrWhiteSpace(colorval))
                            {
                                c = (ushort)ClassAttributes.GetCode("COLOUR");// $COLOR
                                if (g_area.attributes.ContainsKey(c))
                                {
                                    g_area.attributes[c].value = colorval;
                                }
                                else
                                {
                                    ClassAttribute attr = new ClassAttribute(c, colorval);
                                    g_area.attributes.Add(c, attr);
                                }
                                this.fixedAttributes = true;
                            }
                            c = (ushort)ClassAttributes.GetCode("$TXSTR");
                            if (!g_area.attributes.ContainsKey(c))
                            {
                                ClassAttribute attr = new ClassAttribute(c, valtstr);
                                g_area.attributes.Add(c, attr);
                                this.fixedAttributes = true;
                            }
                            ClassErrors.Log("Error1602", string.Format("ClassMcgData.Read_AV: Changed $CHARS='{0}' $TXSTR='{1}' COLOUR='{2}' Chart {3}", val, valtstr, colorval, GetChartName()));
                        }
                        c = (ushort)ClassAttributes.GetCode(acr);
                        if (g_area.attributes.ContainsKey(c))
                        {
                            Console.WriteLine("acronym {0} already exists for attributes of area {1}", acr, g_area.acronym);
                            return true; // skip this attribute
                        }
                        g_area.attributes.Add(c, g_attribute);
                    }
                }
            }
            catch (Exception ex) { ClassErrors.Write("Error2134", "ClassMcgData", string.Format(".Read_AV LN {0} NT {1} {2}\r\n{3}", line, Key, ex.Message, ex.StackTrace)); return false; }
            return true;
        }

        /// <summary>
        /// Reads rn, nm and validated from a point element into the ref arguments. A missing or
        /// zero rn is only logged, and the method still returns true, so the point is built with
        /// node id 0. False is returned only when rn or nm cannot be read. The presence of
        /// validated sets the flag; its value is not read.
        /// </summary>
        private bool ReadAttributes(XmlReader r, ref uint nid, ref string acronym, ref bool validated)
        {
            if (r.HasAttributes)
            {
                do
                {
                    string nm = r.Name.ToLower();
                    if (nm == "rn") { try { nid = (uint)r.ReadContentAsInt(); } catch (Exception ex) { ClassErrors.Write("Error1603", "ClassMcgData", string.Format(".ReadAttributes line {0} acronym {1}", line, ex.Message)); return false; } }
                    else if (nm == "nm") { try { acronym = r.ReadContentAsString(); } catch (Exception ex) { ClassErrors.Write("Error1604", "ClassMcgData", string.Format(".ReadAttributes line {0} acronym {1}", line, ex.Message)); return false; } }
                    else if (nm == "validated") validated = true;
                } while (r.MoveToNextAttribute());
                r.MoveToElement();
                // nid starts at 0 in Read_FP, so this catches an rn that is missing as well as one
                // that is zero.
                if (nid == 0) { ClassErrors.Write("Error1605", "ClassMcgData", string.Format(".ReadAttributes line {0} invalid reference node {1}", line, nid)); }
            }
            else { ClassErrors.Write("Error1606", "ClassMcgData", string.Format(".ReadAttributes line {0} no attributes found.", line)); }
            return true;
        }
        /// <summary>
        /// Same as the overload above without rn, for lines and areas, whose nodes come from child
        /// references.
        /// </summary>
        private bool ReadAttributes(XmlReader r, ref string acronym, ref bool validated)
        {
            if (r.HasAttributes)
            {
                do
                {
                    string nm = r.Name.ToLower();
                    if (nm == "nm") { try { acronym = r.ReadContentAsString(); } catch (Exception ex) { ClassErrors.Write("Error1607", "ClassMcgData", string.Format(".ReadAttributes line {0} acronym {1}", line, ex.Message)); return false; } }
                    else if (nm == "validated") validated = true;
                } while (r.MoveToNextAttribute());
                r.MoveToElement();
            }
            else { ClassErrors.Write("Error1608", "ClassMcgData", string.Format(".ReadAttributes line {0} no attributes found.", line)); }
            return true;
        }
        /// <summary>
        /// Marks every open feature section as closed and leaves unopened ones at eNone. The
        /// boundary, soundings, points and areas start tags call it so that only one section is
        /// open at a time. A section closed this way cannot be opened again, because each handler
        /// treats eClosed as a repeat.
        /// </summary>
        private void CloseAllFeatures()
        {
            if (eBoundary == STATE.eOpen) eBoundary = STATE.eClosed;
            if (eSoundings == STATE.eOpen) eSoundings = STATE.eClosed;
            if (ePoints == STATE.eOpen) ePoints = STATE.eClosed;
            if (eLines == STATE.eOpen) eLines = STATE.eClosed;
            if (eAreas == STATE.eOpen) eAreas = STATE.eClosed;
        }
        /// <summary>
        /// Run after a successful save. It clears the undo history of nodes, boundary, soundings,
        /// lines and areas.
        /// </summary>
        private void ClearUndo()
        {
            Nodes.ClearUndo();
            Boundary.ClearUndo();
            Soundings.ClearUndo();
            Lines.ClearUndo();
            Areas.ClearUndo();
        }


        public ClassRectangleLatLon GetCoverage() { return coverage; }

        /// <summary>
        /// Replaces the boundary with the coverage corners and closes the path when
        /// Boundary.CanClose allows. If the rectangle is invalid, or Nodes.BoundBy returns false, a
        /// message box explains why and the old boundary stays as it was. On success the editor's
        /// boundary count label is updated and the editor, through its own SetModified, is marked
        /// modified.
        /// </summary>
        public bool MakeBoundaryFromCoverage()
        {
            double n = coverage.North;
            double w = coverage.West;
            double s = coverage.South;
            double e = coverage.East;
            if (!ClassRectangles.IsValidRectangle(new ClassRectangleLatLon(n, w, s, e, ""), "ChkPnt45")) { MessageBox.Show(ClassForms.formMarinePlotter, "The coverage rectangle is not valid.", "Could not create the boundary"); return false; }
            if (!Nodes.BoundBy()) { MessageBox.Show(ClassForms.formMarinePlotter, "The new boundary would not include some existing nodes.", "Could not create the boundary"); return false; }
            Boundary.Clear();
            // Corners are given as latitude, longitude. Coverage N 48, W -123, S 47, E -122 gives
            // 48,-123 then 48,-122 then 47,-122 then 47,-123, clockwise with north up.
            Boundary.Add(n, w);
            Boundary.Add(n, e);
            Boundary.Add(s, e);
            Boundary.Add(s, w);
            if (Boundary.CanClose())
                Boundary.ClosePath();
            // Shows the new node count, four unless the boundary collection changes it.
            ClassForms.formMcgEditor.labelBoundary.Text = Boundary.Nodes.Count.ToString();
            ClassForms.formMcgEditor.SetModified(true);
            return true;
        }
        /// <summary>
        /// Loads the file at pathname into this instance. It returns false when a check aborts the
        /// load or the file cannot be read. The loop reads every XML node, skips whitespace,
        /// declarations and comments, and dispatches on the upper-cased name. Numbered elements are
        /// recognized by prefix letter plus digit, and the rest go through the switch. With
        /// catalogueDataOnly only title, coverage and minimum scale are read, and the method
        /// returns once all three are found.
        /// </summary>
        public bool FileOpen(string pathname, bool catalogueDataOnly, bool bAddToList)
        {
            // Kept in the field, so FileSave later refuses to write a dataset that was only partly
            // loaded.
            catalogueOnly = catalogueDataOnly;
            bool foundCoverage = false;
            bool foundTitle = false;
            bool foundMinScale = false;
            bool abort = false;
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en");
            List<string> Unknowns = new List<string>();
            {
                // Restarts the counter, so error messages count from the start of this file.
                line = 0;

                try
                {
                    // XmlReader.Create opens the file itself, and the using disposes it on every
                    // return inside, including the catalogue early return.
                    using (XmlReader r = XmlReader.Create(pathname))
                    {
                        // Stored before reading, because GetChartName uses it in messages during
                        // the load. It is set again once the load succeeds.
                        this.pathname = pathname;
                        string Key = Path.GetFileNameWithoutExtension(pathname);
                        try
                        {
                            while (!abort && r.Read())
                            {
                                line++;
                                // This check runs before each node is handled, so the early return
                                // happens on the node after the last of the three values.
                                if (catalogueOnly && foundCoverage && foundTitle && foundMinScale)
                                {
                                    ClearModified();
                                    return true;
                                }
                                // Only element start and end tags, plus text and similar nodes, go
                                // past this test. Text nodes have an empty name and are dropped by
                                // the next check.
                                if (r.NodeType != XmlNodeType.Whitespace && r.NodeType != XmlNodeType.XmlDeclaration && r.NodeType != XmlNodeType.Comment)
                                {
                                    Key = r.Name.ToLower();
                                    string rtype = r.NodeType.ToString();
                                    string Nm = Key.ToUpper();
                                    if (!string.IsNullOrWhiteSpace(Nm))
                                    {
                                        // WriteAdministration writes textMinScale, which after
                                        // ToUpper is TEXTMINSCALE. It is renamed so that it shares
                                        // the MINSCALE case.
                                        if (Nm == "TEXTMINSCALE") Nm = "MINSCALE";
                                        // In catalogue mode only TITLE, COVERAGE and MINSCALE
                                        // pass, so every other element, including the numbered
                                        // ones, is read over and ignored.
                                        if (!catalogueOnly || Nm == "TITLE" || Nm == "COVERAGE" || Nm == "MINSCALE")
                                        {
                                            if (!catalogueOnly)
                                            {
                                                // Each test reads the first letter and the following
                                                // digit, so N42, C7, P3, L88 and A12 are handled
                                                // here, while NODES, CHAINS, POINTS, LINES and AREAS
                                                // fall through to the switch. Every branch ends with
                                                // continue.
                                                if (Nm.Length > 1 && Nm[0] == 'N' && Char.IsDigit(Nm[1]))// Nodes: Search first because there will be many of these 
                                                {
                                                    if (!Read_ND(r, line, Nm)) abort = true;
                                                    continue;// No Unknown processing for node
                                                }
                                                else if (Nm.Length > 1 && Nm[0] == 'C' && Char.IsDigit(Nm[1]))// chain header: Open new chain
                                                {
                                                    // End tags of numbered elements are skipped. The
                                                    // current feature stays in its g_ field until the
                                                    // next start tag replaces it.
                                                    if (r.NodeType != XmlNodeType.EndElement && !Read_CD(line, Nm)) abort = true;
                                                    continue;// No Unknown processing for chain
                                                }
                                                else if (Nm.Length > 1 && Nm[0] == 'P' && Char.IsDigit(Nm[1]))// feature point header
                                                {
                                                    if (r.NodeType != XmlNodeType.EndElement && !Read_FP(r, line, Nm)) abort = true;
                                                    continue;// No Unknown processing for point
                                                }
                                                else if (Nm.Length > 1 && Nm[0] == 'L' && Char.IsDigit(Nm[1]))// feature line header
                                                {
                                                    if (r.NodeType != XmlNodeType.EndElement && !Read_FL(r, line, Nm)) abort = true;
                                                    continue;// No Unknown processing for line
                                                }
                                                else if (Nm.Length > 1 && Nm[0] == 'A' && Char.IsDigit(Nm[1]))// feature area header
                                                {
                                                    if (r.NodeType != XmlNodeType.EndElement && !Read_FA(r, line, Nm)) abort = true;
                                                    continue;// No Unknown processing for area
                                                }
                                                else if (Nm.Length > 2 && Nm[0] == 'R' && Nm[1] == 'N' && Char.IsDigit(Nm[2]))// node reference
                                                {
                                                    // References outside an open feature section abort
                                                    // the whole load. Inside one, Read_RN decides by
                                                    // section.
                                                    if (eFeatures != STATE.eOpen)
                                                    { ClassErrors.Write("Error1609", "ClassMcgData", string.Format(".FileOpen: line {0}: Cannot not read node references outside a Feature.\r\n{1}", line, pathname)); abort = true; continue; }
                                                    if (!Read_RN(r, line, Nm)) abort = true;
                                                    continue;// No Unknown processing for node reference
                                                }
                                                else if (Nm.Length > 2 && Nm[0] == 'R' && Nm[1] == 'C' && Char.IsDigit(Nm[2]))// chain reference
                                                {
                                                    if (eFeatures != STATE.eOpen)
                                                    { ClassErrors.Write("Error1610", "ClassMcgData", string.Format(".FileOpen: line {0}: Cannot not read node references outside a Feature.\r\n{1}", line, pathname)); abort = true; continue; }
                                                    if (!Read_RC(r, line, Nm)) abort = true;
                                                    continue;// No Unknown processing for chain reference
                                                }
                                                else if (Nm.Length > 1 && Nm[0] == 'S' && Char.IsDigit(Nm[1]))// sounding
                                                {
                                                    if (r.NodeType == XmlNodeType.EndElement) continue; // No Unknown processing for ending  sounding line
                                                    if (eFeatures != STATE.eOpen)
                                                    { ClassErrors.Write("Error1611", "ClassMcgData", string.Format(".FileOpen: line {0}: Cannot not read node references outside a Feature.\r\n{1}", line, pathname)); abort = true; continue; }
                                                    if (!Read_FS(r, line, Nm)) abort = true;
                                                    continue;// No Unknown processing for sounding
                                                }
                                            }
                                            // Every case ends at the shared continue. An exception
                                            // inside a case is logged and the loop goes on to the
                                            // next node without aborting.
                                            try
                                            {
                                                switch (Nm)
                                                {

                                                    // The root element sets eHeader on its start and end
                                                    // tags alike. The start is what matters, because
                                                    // version must follow it.
                                                    case "MARINERS_CRUISING_GUIDE":
                                                        eHeader = STATE.eClosed;
                                                        break;
                                                    case "VERSION":
                                                        if (!ValidFile((eHeader == STATE.eClosed), header)) { abort = true; break; }
                                                        float v;
                                                        try
                                                        {
                                                            // ReadElementContentAsFloat reads the text and moves
                                                            // past the end tag, so this end tag never reaches
                                                            // the switch. The same holds for every case that
                                                            // reads element content.
                                                            v = r.ReadElementContentAsFloat();
                                                        }
                                                        catch (Exception ex) { ClassErrors.Write("Error1612", "ClassMcgData", string.Format(".FileOpen: Invalid MCG file format version: {0}\r\nExpected version {1:F}\r\n{2}", ex.Message, version, pathname)); abort = true; break; }
                                                        // For example, a file with version 0.9 aborts, 1.0
                                                        // loads normally, and 1.1 loads with a warning.
                                                        if (v.Equals(float.NaN) || v < version)
                                                        {
                                                            ClassErrors.Write("Error1613", "ClassMcgData", string.Format(".FileOpen: Invalid MCG file format version {0}\n\rExpected version {1:F}\r\n{2}", v, version, pathname));
                                                            abort = true;
                                                            break;
                                                        }
                                                        else if (v > version) // Future file format revisions might have unknown data items.
                                                        {
                                                            ClassErrors.Write("Error1614", "ClassMcgData", string.Format(".FileOpen: (Warning) This MCG file format is version {0:F}\r\nThe program will ignore the unknowns in files of formats greater than {1:F}\r\nIf you save this file, the program will not save the unknowns.\r\n{2}", v, version, pathname));
                                                        }
                                                        eVersion = STATE.eClosed;
                                                        break;
                                                    case "ADMINISTRATION":
                                                        // Administration needs a version first. Its start
                                                        // tag opens the section and its end tag closes it,
                                                        // and the nodes section then requires it to be
                                                        // closed.
                                                        if (eVersion != STATE.eClosed) { ClassErrors.Write("Error1615", "ClassMcgData", string.Format(".FileOpen: line {0}: VERSION undefined", line)); abort = true; break; }
                                                        if (r.NodeType == XmlNodeType.EndElement) eAdministration = STATE.eClosed;
                                                        else eAdministration = STATE.eOpen;
                                                        break;
                                                    // A bad number is logged and the previous value is
                                                    // kept. Loading continues.
                                                    case "EDITION":
                                                        try { edition = (uint)r.ReadElementContentAsInt(); }
                                                        catch (Exception ex) { ClassErrors.Write("Error1616", "ClassMcgData", string.Format(".FileOpen: line {0}: invalid EDITION\r\n{1}", line, ex.Message)); }
                                                        break;
                                                    case "REVISION":
                                                        try { revision = (uint)r.ReadElementContentAsInt(); }
                                                        catch (Exception ex) { ClassErrors.Write("Error1617", "ClassMcgData", string.Format(".FileOpen: line {0}: invalid REVISION\r\n{1}", line, ex.Message)); }
                                                        break;
                                                    case "CREATED":
                                                        {
                                                            string CREATED = r.ReadElementContentAsString();
                                                            // An empty date falls back to the current UTC time.
                                                            // A date that cannot be parsed aborts the load.
                                                            if (string.IsNullOrWhiteSpace(CREATED)) { dateCreated = DateTime.UtcNow; }
                                                            else try { dateCreated = DateTime.Parse(CREATED, CultureInfo.InvariantCulture); }
                                                                catch (Exception ex) { ClassErrors.Write("Error1618", "ClassMcgData", string.Format(".GetDateTime line {0} {1}. Expected format: MM/dd/yyyy HH:mm:ss .\r\n{2}", line, CREATED, ex.Message)); abort = true; }
                                                        }
                                                        break;
                                                    case "REVISED":
                                                        {
                                                            string REVISED = r.ReadElementContentAsString();
                                                            if (string.IsNullOrWhiteSpace(REVISED)) dateRevised = DateTime.UtcNow;
                                                            else try { dateRevised = DateTime.Parse(REVISED, CultureInfo.InvariantCulture); }
                                                                catch (Exception ex) { ClassErrors.Write("Error1619", "ClassMcgData", string.Format(".GetDateTime line {0} {1}\r\n{2}", line, REVISED, ex.Message)); abort = true; }
                                                        }
                                                        break;
                                                    case "TITLE":
                                                        // Found even when the title is empty, which is
                                                        // enough for the catalogue early exit.
                                                        title = r.ReadElementContentAsString();
                                                        foundTitle = true;
                                                        break;
                                                    case "DESCRIPTION":
                                                        description = r.ReadElementContentAsString();
                                                        break;
                                                    case "LOCATION":
                                                        location = r.ReadElementContentAsString();
                                                        break;
                                                    case "COUNTRY":
                                                        country = r.ReadElementContentAsString();
                                                        break;
                                                    case "COVERAGE":
                                                        // The end tag is ignored. The values come from the
                                                        // attributes n, w, s and e of the start tag, matched
                                                        // without regard to case.
                                                        if (r.NodeType == XmlNodeType.EndElement) break;

                                                        double lat = double.NaN;
                                                        double lon = double.NaN;
                                                        double slat = double.NaN;
                                                        double slon = double.NaN;

                                                        if (r.HasAttributes)
                                                        {
                                                            do
                                                            {
                                                                Key = r.Name.ToUpper();
                                                                if (Key == "N")
                                                                {
                                                                    // A bad value is logged and left as NaN, and the
                                                                    // check below then reports the coverage as
                                                                    // undefined.
                                                                    try { lat = r.ReadContentAsDouble(); }
                                                                    catch (Exception ex) { ClassErrors.Write("Error1620", "ClassMcgData", string.Format(".FileOpen: line {0}: invalid COVERAGE [N]\r\n{1}", line, ex.Message)); }
                                                                }
                                                                else if (Key == "W")
                                                                {
                                                                    try { lon = r.ReadContentAsDouble(); }
                                                                    catch (Exception ex) { ClassErrors.Write("Error1621", "ClassMcgData", string.Format(".FileOpen: line {0}: invalid COVERAGE [W]\r\n{1}", line, ex.Message)); }
                                                                }
                                                                else if (Key == "S")
                                                                {
                                                                    try { slat = r.ReadContentAsDouble(); }
                                                                    catch (Exception ex) { ClassErrors.Write("Error1622", "ClassMcgData", string.Format(".FileOpen: line {0}: invalid COVERAGE [S]\r\n{1}", line, ex.Message)); }
                                                                }
                                                                else if (Key == "E")
                                                                {
                                                                    try { slon = r.ReadContentAsDouble(); }
                                                                    catch (Exception ex) { ClassErrors.Write("Error1623", "ClassMcgData", string.Format(".FileOpen: line {0}: invalid COVERAGE [E]\r\n{1}", line, ex.Message)); }
                                                                }
                                                            } while (r.MoveToNextAttribute());
                                                            r.MoveToElement();
                                                        }

                                                        if (lat.Equals(double.NaN) || lon.Equals(double.NaN) || slat.Equals(double.NaN) || slon.Equals(double.NaN))
                                                        { ClassErrors.Write("Error1624", "ClassMcgData", string.Format(".FileOpen: line {0}: undefined COVERAGE.", line)); break; }
                                                        // North below south, or east below west, is refused.
                                                        // For example W 170 with E -170 fails.
                                                        if (lat < slat || slon < lon)
                                                        { ClassErrors.Write("Error1625", "ClassMcgData", string.Format(".FileOpen: line {0}: invalid COVERAGE coordinates.", line)); break; }

                                                        var rect = new ClassRectangleLatLon(lat, lon, slat, slon, "");
                                                        if (!ClassRectangles.IsValidRectangle(rect, "ChkPnt46"))
                                                        { break; }

                                                        // Any coverage failure above is logged and breaks
                                                        // before this line. The previous coverage is kept
                                                        // and foundCoverage stays false, so a catalogue-only
                                                        // load then reads to the end of the file.
                                                        foundCoverage = true;
                                                        coverage = rect;
                                                        break;
                                                    case "MINSCALE":
                                                        // Unlike edition, a bad value here is not caught
                                                        // locally. The exception reaches the catch below the
                                                        // switch and loading continues.
                                                        textMinScale = (uint)r.ReadElementContentAsInt();
                                                        foundMinScale = true;

                                                        break;
                                                    case "NODES": // +Nodes and Chains
                                                        // Nodes need a closed administration and may appear
                                                        // only once. The start tag opens the node section
                                                        // that Read_ND requires.
                                                        if (eAdministration != STATE.eClosed)
                                                        { ClassErrors.Write("Error1626", "ClassMcgData", string.Format(".FileOpen: line {0}: Cannot not read Nodes before Administration.", line)); abort = true; break; }
                                                        if (eNodes == STATE.eClosed)
                                                        { ClassErrors.Write("Error1627", "ClassMcgData", string.Format(".FileOpen: line {0}: The NODES are already defined.", line)); abort = true; break; }
                                                        if (r.NodeType == XmlNodeType.EndElement) eNodes = STATE.eClosed;
                                                        else eNodes = STATE.eOpen;
                                                        break;
                                                    case "N": // Position Node
                                                        if (!Read_ND(r, line, Key)) abort = true;
                                                        break;
                                                    // Each section handler follows one pattern. If the
                                                    // previous section is still open, it is closed; if
                                                    // it was never seen, the load aborts; if this
                                                    // section is already closed, the load aborts as a
                                                    // repeat. The start tag then opens this section
                                                    // together with eFeatures and eLN, and the end tag
                                                    // closes all three.
                                                    case "CHAINS": // Chain
                                                        if (eNodes == STATE.eOpen) eNodes = STATE.eClosed;
                                                        else if (eNodes != STATE.eClosed)
                                                        { ClassErrors.Write("Error1628", "ClassMcgData", string.Format(".FileOpen: line {0}: Cannot not read Chains before Nodes.", line)); abort = true; break; }
                                                        if (eChains == STATE.eClosed)
                                                        { ClassErrors.Write("Error1629", "ClassMcgData", string.Format(".FileOpen: line {0}: The CHAINS are already defined.", line)); abort = true; break; }

                                                        // Chains closes the nodes section when needed, so a
                                                        // nodes element without an end tag still loads.
                                                        if (r.NodeType == XmlNodeType.EndElement) { eFeatures = STATE.eClosed; eChains = STATE.eClosed; eLN = STATE.eClosed; }
                                                        else { eFeatures = STATE.eOpen; eChains = STATE.eOpen; eLN = STATE.eOpen; }

                                                        break;
                                                    case "BOUNDARY":// +Boundary
                                                        // The boundary needs a chains element, even an empty
                                                        // one, because a chains state still at eNone aborts.
                                                        // CloseAllFeatures runs before the boundary opens.
                                                        if (eChains == STATE.eOpen) eChains = STATE.eClosed;
                                                        else if (eChains != STATE.eClosed)
                                                        { ClassErrors.Write("Error1630", "ClassMcgData", string.Format(".FileOpen: line {0}: Cannot not read Boundary before Chains.", line)); abort = true; break; }
                                                        if (eBoundary == STATE.eClosed)
                                                        { ClassErrors.Write("Error1631", "ClassMcgData", string.Format(".FileOpen: line {0}: The BOUNDARY is already defined.", line)); abort = true; break; }
                                                        if (r.NodeType == XmlNodeType.EndElement) { eFeatures = STATE.eClosed; eBoundary = STATE.eClosed; eLN = STATE.eClosed; }
                                                        else { CloseAllFeatures(); eFeatures = STATE.eOpen; eBoundary = STATE.eOpen; eLN = STATE.eOpen; }
                                                        break;
                                                    case "SCAMIN":
                                                        {
                                                            // Outside an open soundings section the element is
                                                            // ignored. A negative value is stored as 0, and
                                                            // WriteFeatureSoundings then leaves SCAMIN out.
                                                            if (eSoundings != STATE.eOpen) { break; }
                                                            Int32 scamin = r.ReadElementContentAsInt();
                                                            if (scamin < 0) Soundings.SCAMIN = 0;
                                                            else Soundings.SCAMIN = (uint)scamin;
                                                        }
                                                        break;
                                                    case "SOUNDINGS":// +Soundings (are features without symbols but with attributes(e.g. depth, quality))
                                                        // Soundings need the boundary element.
                                                        // WriteFeatureBoundary always writes one, even when
                                                        // it is empty.
                                                        if (eBoundary == STATE.eOpen) eBoundary = STATE.eClosed;
                                                        else if (eBoundary != STATE.eClosed)
                                                        { ClassErrors.Write("Error1632", "ClassMcgData", string.Format(".FileOpen: line {0}: Cannot not read Soundings before Boundary.", line)); abort = true; break; }
                                                        if (eSoundings == STATE.eClosed)
                                                        { ClassErrors.Write("Error1633", "ClassMcgData", string.Format(".FileOpen: line {0}: The SOUNDINGS are already defined.", line)); abort = true; break; }
                                                        if (r.NodeType == XmlNodeType.EndElement)
                                                        { eFeatures = STATE.eClosed; eSoundings = STATE.eClosed; eLN = STATE.eClosed; }
                                                        else
                                                        { CloseAllFeatures(); eFeatures = STATE.eOpen; eSoundings = STATE.eOpen; eLN = STATE.eOpen; }
                                                        break;
                                                    case "POINTS": // +Point features
                                                        if (eSoundings == STATE.eOpen) eSoundings = STATE.eClosed;
                                                        else if (eSoundings != STATE.eClosed)
                                                        { ClassErrors.Write("Error1634", "ClassMcgData", string.Format(".FileOpen: line {0}: Cannot not read Points before Soundings.", line)); abort = true; break; }
                                                        if (ePoints == STATE.eClosed)
                                                        { ClassErrors.Write("Error1635", "ClassMcgData", string.Format(".FileOpen: line {0}: The POINTS are already defined.", line)); abort = true; break; }
                                                        if (r.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            // At the end of the section only the last point
                                                            // read, still held in g_point, gets its symbol table
                                                            // item here. WriteIndexedFile looks up any item that
                                                            // is still null.
                                                            if (g_point != null && g_point.attributes.Count > 0)
                                                            {
                                                                g_point.item = ClassSymbolTables.PointTableLookup(g_point.acronym, g_point.attributes);
                                                            }
                                                            eFeatures = STATE.eClosed; ePoints = STATE.eClosed; eLN = STATE.eClosed;
                                                        }
                                                        else
                                                        { CloseAllFeatures(); eFeatures = STATE.eOpen; ePoints = STATE.eOpen; eLN = STATE.eOpen; }
                                                        break;
                                                    case "LINES":// +Line features
                                                        if (ePoints == STATE.eOpen) ePoints = STATE.eClosed;
                                                        else if (ePoints != STATE.eClosed)
                                                        { ClassErrors.Write("Error1636", "ClassMcgData", string.Format(".FileOpen: line {0}: Cannot not read Lines before Points.", line)); abort = true; break; }
                                                        if (eLines == STATE.eClosed)
                                                        { ClassErrors.Write("Error1637", "ClassMcgData", string.Format(".FileOpen: line {0}: The LINES are already defined.", line)); abort = true; break; }
                                                        // Same end-of-section handling for the last line
                                                        // read. The start tag opens lines without calling
                                                        // CloseAllFeatures.
                                                        if (r.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            if (g_line != null && g_line.attributes.Count > 0)
                                                            {
                                                                g_line.item = ClassSymbolTables.LineTableLookup(g_line.acronym, g_line.attributes);
                                                            }
                                                            eFeatures = STATE.eClosed; eLines = STATE.eClosed; eLN = STATE.eClosed;
                                                        }
                                                        else { eLN = STATE.eOpen; eFeatures = STATE.eOpen; eLines = STATE.eOpen; eLN = STATE.eOpen; }
                                                        break;
                                                    case "AREAS":// +Area features
                                                        if (eLines == STATE.eOpen) eLines = STATE.eClosed;
                                                        else if (eLines != STATE.eClosed)
                                                        { ClassErrors.Write("Error1638", "ClassMcgData", string.Format(".FileOpen: line {0}: Cannot not read Areas before Lines.", line)); abort = true; break; }
                                                        if (eAreas == STATE.eClosed)
                                                        { ClassErrors.Write("Error1639", "ClassMcgData", string.Format(".FileOpen: line {0}: The AREAS are already defined.", line)); abort = true; break; }
                                                        // At the end of the areas, the last area read gets
                                                        // its symbol item and a winding check. A negative
                                                        // CalculateArea counts as counter-clockwise, so the
                                                        // items are reversed and checked again. If that
                                                        // helps, the dataset is marked modified; a second
                                                        // negative result is only logged.
                                                        if (r.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            if (g_area != null && g_area.attributes.Count > 0)
                                                            {
                                                                g_area.item = ClassSymbolTables.AreaTableLookup(g_area.acronym, g_area.attributes);
                                                                if (g_area.CalculateArea() < 0) // Make sure the area directions are clock-wise
                                                                {
                                                                    // Reversing the item list reverses the node order.
                                                                    g_area.LineItems.Reverse();
                                                                    SystemSounds.Beep.Play(); SystemSounds.Beep.Play();
                                                                    if (g_area.CalculateArea() < 0) // vertices may be in other direction, try again
                                                                        ClassErrors.Write("Error1640", "ClassMcgData", string.Format(".Read_FA line {0} invalid counter-clock-wise area {1} acronym [{2}] in {3}", line, g_area.fid, g_area.acronym, ClassMCG.GetChartName(pathname)));
                                                                    else { ClassErrors.Write("Error1641", "ClassMcgData", string.Format(".Read_FA line {0} reversed the counter-clock-wise area {1} acronym [{2}] in {3}", line, g_area.fid, g_area.acronym, ClassMCG.GetChartName(pathname))); SetModified(true); }
                                                                }
                                                            }
                                                            eFeatures = STATE.eClosed; eAreas = STATE.eClosed; eLN = STATE.eClosed;
                                                        }
                                                        else { CloseAllFeatures(); eFeatures = STATE.eOpen; eAreas = STATE.eOpen; eLN = STATE.eOpen; }
                                                        break;
                                                    // ns opens and closes eLN inside a line or area. It
                                                    // requires a closed nodes section, which the chains
                                                    // handler provides.
                                                    case "NS":// NS = LN = Nodes or Line/area references
                                                        if (eNodes != STATE.eClosed)
                                                        { ClassErrors.Write("Error1642", "ClassMcgData", string.Format(".FileOpen: line {0}: Cannot not read Area NS before Nodes.", line)); abort = true; break; }
                                                        if (r.NodeType == XmlNodeType.EndElement) eLN = STATE.eClosed;
                                                        else eLN = STATE.eOpen;
                                                        break;
                                                    // at opens the attribute block that Read_AV
                                                    // requires. An av start tag opens eAttribute and is
                                                    // read at once; its end tag only closes eAttribute.
                                                    case "AT":
                                                        if (r.NodeType == XmlNodeType.EndElement) eAttributes = STATE.eClosed;
                                                        else eAttributes = STATE.eOpen;
                                                        break;
                                                    case "AV":
                                                        if (r.NodeType == XmlNodeType.EndElement) { eAttribute = STATE.eClosed; break; }
                                                        eAttribute = STATE.eOpen;
                                                        if (!Read_AV(r, line, Nm)) abort = true;
                                                        break;
                                                    // Unknown element names are logged and loading
                                                    // continues, so elements added by later format
                                                    // versions are dropped.
                                                    default:
                                                        ClassErrors.Write("Error1643", "ClassMcgData", string.Format(".FileOpen: '{0}'\r\nLN '{1}' unknown data type {2}", pathname, line, Nm));
                                                        break;
                                                }
                                                continue;
                                            }
                                            catch (Exception ex) { ClassErrors.Write("Error2135", "ClassMcgData", string.Format(".FileOpen: '{0}'\r\nLN '{1}', NM '{2}', NT '{3}' {4}", pathname, line, r.Name, r.NodeType, ex.Message)); }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex) { ClassErrors.Write("Error1644", "ClassMcgData", string.Format(".FileOpen: '{0}'\r\nLN '{1}', NM '{2}', NT '{3}'\r\n{4}", pathname, line, r.Name, r.NodeType, ex.Message)); }
                        // An abort resets the modified flag and returns false. Whatever was read
                        // before the abort stays in the collections.
                        if (abort) { Modified = false; return false; }
                    }
                }
                catch (Exception ex) { ClassErrors.Write("Error1645", "ClassMcgData", string.Format(".FileOpen: '{0}'\r\nLN '{1}' {2}", pathname, line, ex.Message)); Modified = false; return false; }
                // A catalogue load that reached the end of the file without all three values still
                // returns true here.
                if (catalogueOnly)
                {
                    this.ClearModified();
                    return true;
                } // Limit files read only for catalogue

                int n;
                if (Unknowns.Count > 0)// Summarize unknown data types in catalogue
                {
                    ClassErrors.Write("Error1647", "ClassMcgData", "Unknown data items found in the MCG file: " + pathname);
                    n = Unknowns.Count;
                    if (n > 10) { n = 10; }
                    int i;
                    for (i = 0; i < n; i++)
                    {
                        ClassErrors.Write("Error1648", "ClassMcgData", string.Format("{0}: {1}", (i + 1), Unknowns[i]));
                    }
                    ClassErrors.Write("Error1649", "ClassMcgData", string.Format(".{0} of {1} unknowns listed.", i, Unknowns.Count));
                    ClassErrors.Log("Error1650", string.Format("ClassMcgData.FileOpen {0}", pathname));
                }
                // After loading, $TEXTS points marked not for navigation are removed; these are
                // the same points WriteFeaturePoints leaves out. n advances only when nothing is
                // removed, because Remove shifts the next point into slot n.
                n = 0;
                while (n < Points.list.Count)
                {
                    ClassMcgPoint p = Points.list[n];
                    if (p.acronym == "$TEXTS")
                    {
                        bool skip = false;
                        foreach (ushort k in p.attributes.Keys)
                        {
                            if (p.attributes[k].value.ToLower() == "not for navigation")
                            {
                                Points.list.Remove(p);
                                skip = true;
                                break;
                            }
                        }
                        if (skip) continue;
                    }
                    ++n;
                }

                // Delayed these assignments until file passes open for catalogue
                this.pathname = pathname; // Save the path name   
                // A load that rewrote attributes in Read_AV stays modified, so the corrected
                // values can be saved. Otherwise the freshly loaded data counts as unmodified.
                if (!this.fixedAttributes) ClearModified();// File was successfully read in     
                // Registered with ClassMCG only when the caller asks, so a dataset can be loaded
                // without being listed.
                if (bAddToList) ClassMCG.Add(this);
                // The editor takes this dataset automatically only when it is visible, has no file
                // of its own, and ClassMCG.McgList holds exactly one dataset.
                if (ClassForms.formMcgEditor.Visible && !ClassForms.formMcgEditor.FileExists() && ClassMCG.McgList.Count == 1)
                {
                    ClassForms.formMcgEditor.FileEdit(this);
                }
                opened = true;
                return true;
            }
        }
        /// <summary>
        /// Writes the dataset to pathname as indented XML and creates the folder when it does not
        /// exist. It then adopts that path, clears the modified flags and clears the undo history.
        /// A catalogue-only instance or an empty path returns false without writing. When the
        /// boundary is empty and the coverage is valid, a four-corner boundary is added first, and
        /// Nodes.FitCoverageToBoundary runs with autoFitCoverage.
        /// </summary>
        public bool FileSave(string pathname, bool autoFitCoverage = false)
        {

            if (catalogueOnly) return false;
            if (string.IsNullOrWhiteSpace(pathname)) return false;
            // The same four corners as MakeBoundaryFromCoverage, without its BoundBy check or
            // message boxes.
            if (ClassRectangles.IsValidRectangle(coverage, "ChkPnt47") && Boundary.Nodes.Count == 0)
            {
                Boundary.Add(coverage.North, coverage.West);
                Boundary.Add(coverage.North, coverage.East);
                Boundary.Add(coverage.South, coverage.East);
                Boundary.Add(coverage.South, coverage.West);
                if (Boundary.CanClose()) Boundary.ClosePath();
            }
            Nodes.FitCoverageToBoundary(autoFitCoverage);
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en");
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.OmitXmlDeclaration = false;
            // Two-space indentation. FileOpen skips the whitespace nodes this adds.
            settings.IndentChars = "  ";
            settings.Indent = true;
            line = 0;
            try
            {
                string path = pathname;
                // If there is no folder separator in the path, n is -1 and Substring throws. That
                // is caught below and the save returns false.
                int n = path.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                path = path.Substring(0, n);
                // CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                using (XmlWriter w = XmlWriter.Create(pathname, settings))
                {
                    // The root element comes first, then version, then the sections in the order
                    // the section checks in FileOpen require. Each section has its own try, so one
                    // failing section is logged and the rest are still written.
                    w.WriteStartElement(header);
                    // 1.0f formats as 1, which FileOpen reads back as 1.0 and accepts.
                    try { w.WriteElementString("version", version.ToString()); } catch (Exception ex) { ClassErrors.Write("Error2151", "ClassMcgData", "Write " + ex.Message); }
                    try { WriteAdministration(w); } catch (Exception ex) { ClassErrors.Write("Error2140", "ClassMcgData", "Write " + ex.Message); }
                    try { WriteNodes(w); } catch (Exception ex) { ClassErrors.Write("Error2141", "ClassMcgData", "Write " + ex.Message); }
                    try { WriteChains(w); } catch (Exception ex) { ClassErrors.Write("Error2142", "ClassMcgData", "Write " + ex.Message); }
                    try { WriteFeatureBoundary(w); } catch (Exception ex) { ClassErrors.Write("Error2143", "ClassMcgData", "Write " + ex.Message); }
                    try { WriteFeatureSoundings(w); } catch (Exception ex) { ClassErrors.Write("Error2144", "ClassMcgData", "Write " + ex.Message); }
                    try { WriteFeaturePoints(w); } catch (Exception ex) { ClassErrors.Write("Error2145", "ClassMcgData", "Write " + ex.Message); }
                    try { WriteFeatureLines(w); } catch (Exception ex) { ClassErrors.Write("Error2146", "ClassMcgData", "Write " + ex.Message); }
                    try { WriteFeatureAreas(w); } catch (Exception ex) { ClassErrors.Write("Error2147", "ClassMcgData", "Write " + ex.Message); }
                    w.WriteEndElement();
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1651", "ClassMcgData", string.Format(".FileSave ... {0}", ex.Message));
                return false;
            }

            // Reached only when no exception got to the outer catch. A failed save leaves the
            // path, flags and undo history as they were.
            this.pathname = pathname;
            fixedAttributes = false;// Changed file saved.
            ClearModified();
            ClearUndo();
            return true;
        }
        /// <summary>
        /// Saves to the path the dataset was loaded from or last saved to, without fitting the
        /// coverage.
        /// </summary>
        public bool FileSave()
        {
            return FileSave(pathname, false);
        }

        /// <summary>
        /// Draws the INFORM01 symbol on features that carry an INFORM attribute. A point gets it at
        /// its node; a line or area gets it at its first node inside the client area of the plotter
        /// window. Positions are converted to screen coordinates by the plotter form, and features
        /// whose positions all lie off screen draw nothing.
        /// </summary>
        public void DrawInform(Graphics g)
        {

            ClassSymbol sinform = ClassSymbols.GetSymbol("INFORM01", "SYM");
            foreach (ClassMcgPoint p in Points.list)
            {
                if (p.node == null) continue;
                foreach (ushort some in p.attributes.Keys)
                {
                    if (ClassAttributes.GetAcronym(some) == "INFORM")
                    {
                        // Points without a node were skipped above.
                        float X = ClassForms.formMarinePlotter.GetXfromLon(p.node.lon);
                        float Y = ClassForms.formMarinePlotter.GetYfromLat(p.node.lat);
                        // Inclusive bounds, so a symbol exactly on the right or bottom edge of the
                        // window is still drawn.
                        if (X >= 0 && Y >= 0 && X <= ClassForms.formMarinePlotter.ClientSize.Width && Y <= ClassForms.formMarinePlotter.ClientSize.Height)
                        {
                            sinform.Draw(g, 1.0F, 1.0F, X, Y);
                            break;
                        }
                    }
                }
            }
            foreach (ClassMcgLine l in Lines.list)
            {
                foreach (ushort some in l.attributes.Keys)
                {
                    if (ClassAttributes.GetAcronym(some) == "INFORM")
                    {
                        // GetNodeList gives the nodes in item order, so the first visible node in
                        // that order receives the symbol.
                        foreach (ClassMcgNode n in l.GetNodeList())
                        {
                            float X = ClassForms.formMarinePlotter.GetXfromLon(n.lon);
                            float Y = ClassForms.formMarinePlotter.GetYfromLat(n.lat);
                            if (X >= 0 && Y >= 0 && X <= ClassForms.formMarinePlotter.ClientSize.Width && Y <= ClassForms.formMarinePlotter.ClientSize.Height)
                            {
                                sinform.Draw(g, 1.0F, 1.0F, X, Y);
                                break;
                            }
                        }
                        // Only the first INFORM attribute of a line is used, whether or not a
                        // symbol was drawn for it.
                        break;
                    }
                }
            }
            foreach (ClassMcgArea a in Areas.list)
            {
                foreach (ushort some in a.attributes.Keys)
                {
                    if (ClassAttributes.GetAcronym(some) == "INFORM")
                    {
                        foreach (ClassMcgNode n in a.GetNodeList())
                        {
                            float X = ClassForms.formMarinePlotter.GetXfromLon(n.lon);
                            float Y = ClassForms.formMarinePlotter.GetYfromLat(n.lat);
                            if (X >= 0 && Y >= 0 && X <= ClassForms.formMarinePlotter.ClientSize.Width && Y <= ClassForms.formMarinePlotter.ClientSize.Height)
                            {
                                sinform.Draw(g, 1.0F, 1.0F, X, Y);
                                break;
                            }
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Each scan method only counts and returns one report line, or an empty string when
        /// nothing is found. The matching Remove method does the deleting.
        /// </summary>
        public string ScanForNodelessPoints()
        {
            string text = "";
            int n = 0;
            foreach (ClassMcgPoint p in Points.list) { if (p.node == null) n++; }
            if (n > 0) text += string.Format("Nodeless Points {0}\r\n", n);

            return text;
        }
        /// <summary>
        /// A line counts as nodeless when GetNodeList returns no nodes at all.
        /// </summary>
        public string ScanForNodelessLines()
        {
            string text = "";
            int n = 0;
            foreach (ClassMcgLine l in Lines.list) { if (l.GetNodeList().Count == 0) n++; }
            if (n > 0) text += string.Format("Nodeless Lines {0}\r\n", n);

            return text;
        }
        public string ScanForNodelessAreas()
        {
            string text = "";
            int n = 0;
            foreach (ClassMcgArea a in Areas.list) { if (a.GetNodeList().Count == 0) n++; }
            if (n > 0) text += string.Format("Nodeless Areas {0}\r\n", n);

            return text;
        }

        /// <summary>
        /// Counts chains that no line or area references and draws each of them on a copy of the
        /// overlay bitmap. The copy is handed to the plotter only when at least one was found, and
        /// is disposed otherwise. The chains themselves stay in the data.
        /// </summary>
        public string ScanForUnusedChains()
        {
            string text = "";
            int n = 0;

            Bitmap bmp = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bmp))
            {
                for (int c = 0; c < Chains.list.Count; c++)
                {
                    ClassMcgChain chain = Chains.list[c];
                    if (!Areas.Uses(chain) && !Lines.Uses(chain))
                    {
                        chain.Draw(g, true, false);
                        n++;
                    }
                }
            }
            if (n > 0)
            {
                ClassForms.formMarinePlotter.SetImage(bmp, false);
                text += string.Format("Unused chains {0}\r\n", n);
            }
            else bmp.Dispose();

            return text;
        }
        /// <summary>
        /// Counts chains without nodes. Null entries are skipped.
        /// </summary>
        public string ScanForEmptyChains()
        {
            string text = "";
            int n = 0;
            for (int c = 0; c < Chains.list.Count; c++)
            {
                ClassMcgChain chain = Chains.list[c];
                if (chain != null && chain.Nodes.Count == 0) n++;
            }
            if (n > 0) text += string.Format("Empty chains {0}\r\n", n);
            return text;
        }
        /// <summary>
        /// Same pattern for nodes: InUse checks every collection, and each unused node is drawn on
        /// a copy of the overlay. The copy is shown or disposed inside the using block, after all
        /// drawing is done.
        /// </summary>
        public string ScanForUnusedNodes()
        {
            string text = "";
            int n = 0;

            Bitmap bmp = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bmp))
            {
                foreach (uint key in Nodes.NodesByID.Keys)
                {
                    ClassMcgNode node = Nodes.NodesByID[key];
                    if (!InUse(node))
                    {
                        node.Draw(g, true);
                        n++;
                    }

                }
                if (n > 0)
                {
                    ClassForms.formMarinePlotter.SetImage(bmp, false);
                    text += string.Format("Unused nodes {0}\r\n", n);
                }
                else bmp.Dispose();

            }
            return text;
        }

        /// <summary>
        /// Joins the six reports in a fixed order. An empty result means that no scan found
        /// anything.
        /// </summary>
        public string ScanForUnused()
        {
            string results = "";
            results += ScanForNodelessPoints();
            results += ScanForNodelessLines();
            results += ScanForNodelessAreas();
            results += ScanForUnusedChains(); // This must go before empty chain scan because it draws the unusued chains on the active bitmap overlay
            results += ScanForEmptyChains();
            results += ScanForUnusedNodes();
            return results;
        }

        /// <summary>
        /// Removes points without a node and counts them in nodelessPoints. The index advances only
        /// when nothing is removed, because List.Remove shifts the rest down. Modified is combined
        /// with OR, so a count of zero does not clear an earlier change.
        /// </summary>
        public void RemoveNodelessPoints()
        {
            nodelessPoints = 0;

            int n = 0;
            while (n < Points.list.Count)
            {
                ClassMcgPoint p = Points.list[n];
                if (p.node == null)
                {
                    nodelessPoints++;
                    Points.list.Remove(p);
                }
                else
                {
                    n++;
                }
            }
            Modified |= nodelessPoints > 0;
        }
        /// <summary>
        /// Same pattern for lines whose node list is empty.
        /// </summary>
        public void RemoveNodelessLines()
        {
            nodelessLines = 0;

            int n = 0;
            while (n < Lines.list.Count)
            {
                ClassMcgLine l = Lines.list[n];
                if (l.GetNodeList().Count == 0)
                {
                    nodelessLines++;
                    Lines.list.Remove(l);
                }
                else
                {
                    n++;
                }
            }
            Modified |= nodelessLines > 0;
        }
        /// <summary>
        /// Same pattern for areas whose node list is empty.
        /// </summary>
        public void RemoveNodelessAreas()
        {
            nodelessAreas = 0;

            int n = 0;
            while (n < Areas.list.Count)
            {
                ClassMcgArea a = Areas.list[n];
                if (a.GetNodeList().Count == 0)
                {
                    nodelessAreas++;
                    Areas.list.Remove(a);
                }
                else
                {
                    n++;
                }
            }
            Modified |= nodelessAreas > 0;
        }
        /// <summary>
        /// Asks for confirmation first; answering No returns before the counter is reset. Chains
        /// used by any line or area are kept. RemoveAt removes the others in place, and the index
        /// then stays put, because the next chain has moved into that slot.
        /// </summary>
        public void RemoveUnusedChains()
        {
            if (MessageBox.Show(ClassForms.formMarinePlotter, "You can save the MCG with non-referenced chains to use later.\r\n\r\nDo you really want to remove the un-used chains?", "Verify you want to remove non-referenced chains", MessageBoxButtons.YesNo) == DialogResult.No) return;
            unusedChains = 0;

            int n = 0;
            while (n < Chains.list.Count)
            {
                ClassMcgChain chain = Chains.list[n];
                if (Lines.Uses(chain) || Areas.Uses(chain))
                {
                    n++;
                    continue;
                }
                Chains.list.RemoveAt(n);
                unusedChains++;
            }

            Modified |= unusedChains > 0;
        }
        /// <summary>
        /// Removes chains without nodes and counts them in emptyChains, keeping the index whenever
        /// a chain is removed.
        /// </summary>
        public void RemoveEmptyChains()
        {
            int n = 0;
            emptyChains = 0;
            while (n < Chains.list.Count)
            {
                ClassMcgChain chain = Chains.list[n];
                if (chain != null)
                {
                    if (chain.Nodes.Count == 0)
                    {
                        Chains.list.Remove(chain);
                        emptyChains++;
                    }
                    else
                    {
                        n++;
                    }
                }
            }
            Modified |= emptyChains > 0;
        }
        /// <summary>
        /// Collects the unreferenced nodes first and removes them afterwards, so Nodes is not
        /// changed while NodesByID.Keys is being enumerated. The test covers the same collections
        /// as InUse.
        /// </summary>
        public void RemoveUnusedNodes()
        {
            List<ClassMcgNode> nodes = new List<ClassMcgNode>();

            unusedNodes = 0;
            foreach (uint key in Nodes.NodesByID.Keys)
            {
                ClassMcgNode node = Nodes.NodesByID[key];
                if ((!Chains.Contains(node) &&
                      !Boundary.Contains(node) &&
                      !Soundings.Contains(node) &&
                      !Points.Contains(node) &&
                      !Lines.Contains(node) &&
                      !Areas.Contains(node) &&
                      !nodes.Contains(node)
                      )) { nodes.Add(node); }
            }

            // Each removal is counted, and the count feeds ReportAboutRemovals and the Modified
            // update.
            foreach (ClassMcgNode node in nodes) { Nodes.Remove(node); unusedNodes++; }
            Modified |= unusedNodes > 0;
        }
        /// <summary>
        /// Shows a message box with the counts from the last RemoveEmptyChains, RemoveUnusedChains
        /// and RemoveUnusedNodes runs. The wording follows each count: 1 gives 1 unused node and 3
        /// gives 3 unused nodes. With all three at zero it reports that nothing was removed.
        /// </summary>
        public void ReportAboutRemovals()
        {
            string text = "";
            if (emptyChains == 1)
                text += "  1 empty chain\r\n";
            else if (emptyChains > 1)
                text += string.Format("  {0} empty chain\r\n", emptyChains);

            if (unusedChains == 1)
                text += "  1 unused chain\r\n";
            else if (unusedChains > 1)
                text += string.Format("  {0} unused chains\r\n", unusedChains);

            if (unusedNodes == 1)
                text += "  1 unused node\r\n";
            else if (unusedNodes > 1)
                text += string.Format("  {0} unused nodes\r\n", unusedNodes);

            if (string.IsNullOrWhiteSpace(text))
                MessageBox.Show(ClassForms.formMarinePlotter, "No unused objects found: No objects removed.", "Summary of unused objects removed the MCG");
            else
                MessageBox.Show(ClassForms.formMarinePlotter, string.Format("Removed:\r\n{0}", text), "Summary of unused objects removed the MCG");
        }

        /// <summary>
        /// Builds a text summary of the administration fields. It adds the feature information of
        /// the first M_COVR area, if there is one, then the coverage with six decimals in the
        /// invariant culture. The dates here use the current culture's format, not the invariant
        /// one used in the file.
        /// </summary>
        public string GetAdministrationSummary()
        {
            string text = "Administration:\r\n";
            text += string.Format("Edition: {0}\r\n", edition.ToString());
            text += string.Format("Revision: {0}\r\n", revision.ToString());
            text += string.Format("Created: {0}\r\n", dateCreated.ToString());
            text += string.Format("Revised: {0}\r\n", dateRevised.ToString());
            text += string.Format("Title: {0}\r\n", title);
            text += string.Format("Scale: {0}\r\n", cscale);
            text += string.Format("Description: {0}\r\n", description);
            text += string.Format("Location: {0}\r\n", location);
            text += string.Format("Country: {0}\r\n\r\n", country);
            foreach (ClassMcgArea a in Areas.list)
            {
                if (a.acronym == "M_COVR")
                {
                    text += a.GetFeatureInformation(true);
                    text += "\r\n";
                    break;
                }
            }
            text += string.Format("Coverage:\r\n");
            text += string.Format(" N: {0}\r\n", coverage.North.ToString("F6", CultureInfo.InvariantCulture));
            text += string.Format(" W: {0}\r\n", coverage.West.ToString("F6", CultureInfo.InvariantCulture));
            text += string.Format(" S: {0}\r\n", coverage.South.ToString("F6", CultureInfo.InvariantCulture));
            text += string.Format(" E: {0}\r\n", coverage.East.ToString("F6", CultureInfo.InvariantCulture));
            return text;
        }
        /// <summary>
        /// One line per collection, with a blank line between the node and chain counts and the
        /// feature counts.
        /// </summary>
        public string GetFeatureTally()
        {
            string text = "Feature counts:\r\n";
            text += string.Format("Nodes: {0}\r\n", Nodes.Count);
            text += string.Format("Chains: {0}\r\n\r\n", Chains.list.Count);
            text += string.Format("Boundary nodes: {0}\r\n", Boundary.Nodes.Count);
            text += string.Format("Soundings: {0}\r\n", Soundings.list.Count);
            text += string.Format("Points: {0} \r\n", Points.list.Count);
            text += string.Format("Lines: {0}\r\n", Lines.list.Count);
            text += string.Format("Areas: {0}\r\n", Areas.list.Count);
            return text;
        }
        /// <summary>
        /// Lists every chain, the boundary, and each sounding, point, line and area that refers to
        /// the given node, each on a new line. Nodes are compared by reference, not by id. For
        /// soundings and points the break leaves the whole loop, so at most one of each is listed.
        /// </summary>
        public string GetNodeUserDescriptions(ClassMcgNode node)
        {
            string text = "";

            foreach (ClassMcgChain chain in Chains.list)
            {
                foreach (ClassMcgNode n in chain.Nodes)
                {
                    if (n == node)
                    {
                        text +="\r\nchain " + chain.cid.ToString();
                        break;
                    }
                }
            }
            foreach (ClassMcgNode n in Boundary.Nodes)
            {
                if (n == node)
                {
                    text += "\r\nboundary" ;
                    break;
                }
            }
            foreach (ClassMcgSounding s in Soundings.list)
            {
                if (s.node == node)
                {
                    text += "\r\nsounding " + s.fid.ToString();
                    break;
                }
            }
            foreach (ClassMcgPoint p in Points.list)
            {
                if (p.node == node)
                {
                    text += "\r\npoint " + p.fid.ToString();
                    break;
                }
            }
            foreach (ClassMcgLine l in Lines.list)
            {
                foreach (ClassMcgNode n in l.GetNodeList())
                {
                    if (n == node)
                    {
                        text += "\r\nline " + l.fid.ToString();
                        break;
                    }
                }
            }
            foreach (ClassMcgArea a in Areas.list)
            {
                foreach (ClassMcgNode n in a.GetNodeList())
                {
                    if (n == node)
                    {
                        text += "\r\narea " + a.fid.ToString();
                        break;
                    }
                }
            }
            return text;
        }
        /// <summary>
        /// Lists each line and area that holds at least one chain reference to the given chain. A
        /// feature is listed once, however many references to the chain it has.
        /// </summary>
        public string GetChainUserDescriptions(ClassMcgChain chain)
        {
            string text = "";
            foreach (ClassMcgLine l in Lines.list)
            {
                foreach (ClassMcgLineItem item in l.LineItems)
                {
                    var cr = item as ClassMcgChainReference;
                    if (cr != null && cr.chain == chain)
                    {
                        text += "\r\nline " + l.fid.ToString();
                        break;
                    }
                }
            }
            foreach (ClassMcgArea a in Areas.list)
            {
                foreach (ClassMcgLineItem item in a.LineItems)
                {
                    var cr = item as ClassMcgChainReference;
                    if (cr != null && cr.chain == chain)
                    {
                        text += "\r\narea " + a.fid.ToString();
                        break;
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Turns a comma-separated attribute value into descriptions through GetValueDescription of
        /// the attribute definition. Verbose mode gives one line per term as term: description.
        /// Otherwise the result is a leading space followed by the descriptions joined by commas,
        /// so a value of 1,4 yields one string with two descriptions. Terms without a description
        /// are left out, and an unknown acronym gives an empty string.
        /// </summary>
        public static string GetDescriptions(ClassAttribute a, bool verbose = true)
        {
            ClassAttribute at = ClassAttributes.FindAttribute(a.acronym);
            string text = "";
            if (at != null)
            {
                String value = a.value; //Example: ZONES Values: 12,19
                while (!string.IsNullOrWhiteSpace(value))
                {
                    string term;
                    // Each pass takes one trimmed term off the front of value, until nothing is
                    // left.
                    int index = value.IndexOf(',');
                    if (index > -1)
                    {
                        term = value.Substring(0, index).Trim();
                        value = value.Substring(index + 1).Trim();
                    }
                    else
                    {
                        term = value.Trim();
                        value = "";
                    }
                    if (!string.IsNullOrWhiteSpace(term))
                    {
                        string t = at.GetValueDescription(term).Trim();
                        if (!string.IsNullOrWhiteSpace(t))
                        {
                            if (verbose) text += string.Format("\r\n{0}: {1}", term, t);
                            else
                            {
                                if (string.IsNullOrWhiteSpace(text)) text = string.Format(" {0}", t);
                                else text += string.Format(",{0}", t);
                            }
                        }
                    }
                }
            }
            return text;
        }


        /// <summary>
        /// Adds back only nodes whose id is not already in NodesByID, so the same list given twice
        /// adds each node once.
        /// </summary>
        public void RestoreNodes(List<ClassMcgNode> nodes)
        {
            foreach (ClassMcgNode node in nodes) { if (!Nodes.NodesByID.ContainsKey(node.nid)) Nodes.AddNode(node, false); }
        }
        /// <summary>
        /// The edges are inclusive, so a point exactly on the north or east edge counts as inside.
        /// </summary>
        public bool Contains(double lat, double lon)
        {
            if (lat > coverage.North) return false;
            else if (lat < coverage.South) return false;
            else if (lon < coverage.West) return false;
            else if (lon > coverage.East) return false;
            return true;
        }

        /// <summary>
        /// Writes a binary copy of the features to iMcgFile and, alongside it, an index file of
        /// feature number and byte offset pairs. The header holds the extent of all area nodes,
        /// then come the sections Areas, Lines, Points and Soundings, each a named count followed
        /// by its records. Areas, lines and points are ordered by priority string, then by acronym.
        /// Feature numbers run from 1 across all sections.
        /// </summary>
        public bool WriteIndexedFile(string iMcgFile, string indexFile)
        {
            UInt32 fid = 0;
            // The extremes start at the opposite limits, so the first area node sets all four.
            double East = double.MinValue;
            double West = double.MaxValue;
            double North = double.MinValue;
            double South = double.MaxValue;
            try
            {
                foreach (ClassMcgArea a in Areas.list)
                    foreach (ClassMcgNode n in a.GetNodeList())
                    {
                        if (North < n.lat) North = n.lat;
                        if (South > n.lat) South = n.lat;
                        if (West > n.lon) West = n.lon;
                        if (East < n.lon) East = n.lon;
                    }
            }
            catch (Exception)
            {

                throw;
            }
            // Nested sorted dictionaries: priority string, then acronym, then the features in list
            // order. Priorities sort as strings, so 10 comes before 9.
            var priorityList = new SortedDictionary<string, SortedDictionary<string, List<ClassMcgArea>>>();
            var lineList = new SortedDictionary<string, SortedDictionary<string, List<ClassMcgLine>>>();
            var pointList = new SortedDictionary<string, SortedDictionary<string, List<ClassMcgPoint>>>();
            SortedDictionary<string, List<ClassMcgArea>> aList;
            SortedDictionary<string, List<ClassMcgLine>> lList;
            SortedDictionary<string, List<ClassMcgPoint>> pList;
            List<ClassMcgArea> areaSubList;  // areaSubList = aList
            List<ClassMcgLine> lineSubList; // lineSubList = lList
            List<ClassMcgPoint> pointSubList; // pointSubList = pList
            try
            {
                // Both files are created or overwritten, and both usings close them on every exit.
                using (BinaryWriter indexWriter = new BinaryWriter(File.Create(indexFile)))
                {
                    using (BinaryWriter bw = new BinaryWriter(File.Create(iMcgFile)))
                    {
                        // Header order is north, west, south, east, each in degrees times 1e6:
                        // 48.5 becomes 48500000.
                        bw.Write((int)(1e6 * North));
                        bw.Write((int)(1e6 * West));
                        bw.Write((int)(1e6 * South));
                        bw.Write((int)(1e6 * East));
                        // M_COVR areas and features with an unknown acronym or no node are left
                        // out, and each count is that of the records that follow.
                        var areas = Areas.list.Where(ar => ar.acronym != "M_COVR" && ClassObjects.FindObject(ar.acronym) != null).ToList();
                        // The section name is written with its length prefix, then the count of
                        // the filtered records.
                        bw.Write("Areas"); bw.Write((UInt32)areas.Count);
                        foreach (ClassMcgArea a in areas)
                        {
                            // The symbol item is looked up only when a feature has none yet, and
                            // the result is stored on the feature.
                            if (a.item == null)
                            {
                                a.item = ClassSymbolTables.AreaTableLookup(a.acronym, a.attributes);
                                // An acronym with no table entry gets a default item with priority
                                // 1. Points below default to priority 9.
                                if (a.item == null) a.item = new ClassSymbolTableItem("A", a.acronym, "", "1", "", "", "", "", "");
                                if (a.item == null) continue;
                            }

                            // Sort by priority
                            if (priorityList.ContainsKey(a.item.priority)) aList = priorityList[a.item.priority];
                            else { priorityList.Add(a.item.priority, aList = new SortedDictionary<string, List<ClassMcgArea>>()); }

                            // Sort by acronym
                            if (aList.ContainsKey(a.acronym)) areaSubList = aList[a.acronym];
                            else { aList.Add(a.acronym, areaSubList = new List<ClassMcgArea>()); }

                            if (!areaSubList.Contains(a)) areaSubList.Add(a);
                        }

                        // Writes in sorted order: ascending priority string, then acronym, then
                        // the order in which the features were added.
                        foreach (string priority in priorityList.Keys)
                        {
                            aList = priorityList[priority];
                            foreach (string acronym in aList.Keys)
                            {
                                areaSubList = aList[acronym];
                                foreach (ClassMcgArea a in areaSubList)
                                {
                                    // fid is raised before it is written, so the first record is
                                    // number 1. The index file gets the same number and the stream
                                    // position just after it, which is where the object code
                                    // starts.
                                    bw.Write(fid += 1);
                                    indexWriter.Write(fid);
                                    indexWriter.Write((int)bw.Seek(0, SeekOrigin.Current));
                                    // FindObject finds the acronym here, because features with an
                                    // unknown acronym were left out above.
                                    bw.Write((ushort)ClassObjects.FindObject(a.acronym).code);
                                    // Record body: the ushort object code, the binary attribute
                                    // block, then the coordinate block.
                                    WriteAttributes(bw, a.attributes);
                                    WriteCoordinates(bw, a.GetNodeList());
                                }
                            }
                        }

                        // Only lines with an acronym known to ClassObjects.FindObject are kept, so
                        // the count matches the records written.
                        var lines = Lines.list.Where(ln => ClassObjects.FindObject(ln.acronym) != null).ToList();
                        bw.Write("Lines"); bw.Write((UInt32)lines.Count);
                        foreach (ClassMcgLine l in lines)
                        {
                            if (l.item == null)
                            {
                                l.item = ClassSymbolTables.LineTableLookup(l.acronym, l.attributes);
                                if (l.item == null) l.item = new ClassSymbolTableItem("L", l.acronym, "", "1", "", "", "", "", "");
                                if (l.item == null) continue;
                            }

                            // Sort by priority
                            if (lineList.ContainsKey(l.item.priority)) lList = lineList[l.item.priority];
                            else { lineList.Add(l.item.priority, lList = new SortedDictionary<string, List<ClassMcgLine>>()); }

                            // Sort by acronym
                            if (lList.ContainsKey(l.acronym)) lineSubList = lList[l.acronym];
                            else { lList.Add(l.acronym, lineSubList = new List<ClassMcgLine>()); }

                            if (!lineSubList.Contains(l)) lineSubList.Add(l);
                        }

                        foreach (string priority in lineList.Keys)
                        {
                            lList = lineList[priority];
                            foreach (string acronym in lList.Keys)
                            {
                                lineSubList = lList[acronym];
                                foreach (ClassMcgLine l in lineSubList)
                                {
                                    bw.Write(fid += 1);
                                    indexWriter.Write(fid);
                                    indexWriter.Write((int)bw.Seek(0, SeekOrigin.Current));
                                    bw.Write((ushort)ClassObjects.FindObject(l.acronym).code);
                                    WriteAttributes(bw, l.attributes);
                                    WriteCoordinates(bw, l.GetNodeList());
                                }
                            }
                        }

                        // Only points with a node and a known acronym are kept. Their records end
                        // with a single scaled latitude and longitude pair instead of a coordinate
                        // block.
                        var points = Points.list.Where(pt => pt.node != null && ClassObjects.FindObject(pt.acronym) != null).ToList();
                        bw.Write("Points"); bw.Write((UInt32)points.Count);
                        foreach (ClassMcgPoint p in points)
                        {
                            if (p.item == null)
                            {
                                p.item = ClassSymbolTables.PointTableLookup(p.acronym, p.attributes);
                                if (p.item == null)
                                {
                                    p.item = new ClassSymbolTableItem("P", p.acronym, "", "9", "", "", "", "", "");// Add default priority of 9 for symbols not included in the table.
                                }
                                if (p.item == null) continue;
                            }

                            // Sort by priority
                            if (pointList.ContainsKey(p.item.priority)) pList = pointList[p.item.priority];
                            else { pointList.Add(p.item.priority, pList = new SortedDictionary<string, List<ClassMcgPoint>>()); }

                            // Sort by acronym
                            if (pList.ContainsKey(p.acronym)) pointSubList = pList[p.acronym];
                            else { pList.Add(p.acronym, pointSubList = new List<ClassMcgPoint>()); }

                            if (!pointSubList.Contains(p)) pointSubList.Add(p);
                        }

                        foreach (string priority in pointList.Keys)
                        {
                            pList = pointList[priority];
                            foreach (string acronym in pList.Keys)
                            {
                                pointSubList = pList[acronym];
                                foreach (ClassMcgPoint p in pointSubList)
                                {
                                    bw.Write(fid += 1);
                                    indexWriter.Write(fid);
                                    indexWriter.Write((int)bw.Seek(0, SeekOrigin.Current));
                                    bw.Write((ushort)ClassObjects.FindObject(p.acronym).code);
                                    WriteAttributes(bw, p.attributes);
                                    // Points without a node were left out above.
                                    bw.Write((int)(1e6 * p.node.lat));
                                    // Same 1e6 scaling and truncation as WriteCoordinates.
                                    bw.Write((int)(1e6 * p.node.lon));
                                }
                            }
                        }

                        // Soundings are written in list order, without sorting or an object code.
                        // Each record holds the number, the attributes, the scaled position, then
                        // the depth.
                        bw.Write("Soundings"); bw.Write((UInt32)Soundings.list.Count);
                        foreach (ClassMcgSounding s in Soundings.list)
                        {
                            bw.Write(fid += 1);
                            indexWriter.Write(fid);
                            indexWriter.Write((int)bw.Seek(0, SeekOrigin.Current));
                            WriteAttributes(bw, s.attributes);
                            bw.Write((int)(1e6 * s.node.lat));
                            bw.Write((int)(1e6 * s.node.lon));
                            bw.Write(s.depth);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged together with pathname and returns false. Both files may
                // already hold part of their data.
                ClassErrors.Log("Error1652", string.Format("ClassMcgData.CreateIndexedFile: {0}\r\n{1}", ex.Message, pathname));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Moves every node and the coverage by degLon whole degrees of longitude: a shift of 360
        /// turns a west edge of -170 into 190. The nodes move even when the shifted coverage is
        /// invalid. In that case only the coverage keeps its old value, and the failure is logged.
        /// </summary>
        public void Shift(int degLon)
        {
            foreach (uint key in Nodes.NodesByID.Keys)
            {
                ClassMcgNode node = Nodes.NodesByID[key];
                node.lon = node.lon + degLon;
            }
            var newrect = new ClassRectangleLatLon(coverage.North, (coverage.West + degLon), coverage.South, (coverage.East + degLon), "");
            if (newrect.Valid()) coverage = newrect;
            else
            {
                ClassErrors.Write("Error2123", "ClassMcgData", string.Format(".Shift (failed): Invalid MCG coverage rectangle ({0:F6},{1:F6},{2:F6},{3:F6}) (N,W,S,E).", newrect.North, newrect.West, newrect.South, newrect.East));
            }
        }

        /// <summary>
        /// Returns the file name without its folder or last extension, so a\b\chart1.xml gives
        /// chart1. The folder is cut at a backslash or at the platform separator. An empty pathname
        /// gives an empty string.
        /// </summary>
        public string GetChartName()
        {
            string filename2 = pathname;
            int n = filename2.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
            if (n > -1) filename2 = filename2.Substring(n + 1);
            if ((n = filename2.LastIndexOf(".")) > -1) filename2 = filename2.Substring(0, n);
            return filename2;
        }

        /// <summary>
        /// Cuts at the last backslash only. A path without a backslash is returned unchanged.
        /// </summary>
        public string GetFolder()
        {
            string folder = pathname;
            int n = folder.LastIndexOf('\\');
            if (n > -1)
                folder = folder.Substring(0, n);
            return folder;
        }

        public bool FixedAttributes()
        {
            return fixedAttributes;
        }
        public void SetModified(bool value) { Modified = value; }
        public void ClearModified() { Modified = false; }
        public bool IsModified() { return Modified; }
        public bool HasErrors() { return hasErrors; }
        public void SetError() { hasErrors = true; }

        /// <summary>
        /// True when any chain, the boundary, a sounding, a point, a line or an area contains the
        /// node. The first match ends the search.
        /// </summary>
        public bool InUse(ClassMcgNode node)
        {
            if (Chains.Contains(node)) return true;
            if (Boundary.Contains(node)) return true;
            if (Soundings.Contains(node)) return true;
            if (Points.Contains(node)) return true;
            if (Lines.Contains(node)) return true;
            if (Areas.Contains(node)) return true;
            return false;
        }

        /// <summary>
        /// A chain counts as used only through line or area references, not through its own nodes.
        /// </summary>
        public bool InUse(ClassMcgChain chain)
        {
            if (Lines.Uses(chain)) return true;
            if (Areas.Uses(chain)) return true;

            return false;
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public static string img = ".png";

        /// <summary>
        /// Clears the features first, then the chains, then the nodes, so dependents go before what
        /// they refer to. The administration fields, the coverage and the flags are left as they
        /// are.
        /// </summary>
        public void Clear()
        {
            Boundary.Clear();
            Soundings.Clear();
            Points.Clear();
            Lines.Clear();
            Areas.Clear();
            Chains.Clear();
            Nodes.Clear();
        }
    }
}
