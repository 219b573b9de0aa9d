/*
 * Represents one chart point feature positioned by a node, and draws it on the plotter display.
 * Draw(Graphics, bool, bool) converts the node's latitude and longitude to screen coordinates and
 * passes them to the float overload. That overload renders TX/TE text commands from the symbol
 * table and optional $TEXTS strings, then a symbol chosen by acronym and attributes, with branches
 * for GATCON, RDOCAL, LIGHTS, SBDARE and DMPGND. An optional highlight and any RADIUS circle come
 * last. GetFeatureInformation builds the text description of the point, including its
 * pipe-separated INFORM fields.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace MarinePlotter
{
    public class ClassMcgPoint : ClassMcgFeature
    {
        #region Fields
        /// <summary>
        /// Symbol chosen by the most recent Draw; it stays set between calls and is read again for
        /// the RADIUS circle's color.
        /// </summary>
        public ClassSymbol symbol;
        public ClassMcgNode node; // node may not belong to this point
        #endregion
        #region Constructors
        public ClassMcgPoint(ClassMcgData mcg) : base(mcg)
        {
            // Takes the next identifier from the points counter and leaves node for the caller to
            // set.
            this.fid = mcg.Points.GetIdentifier();
        }
        public ClassMcgPoint(ClassMcgData mcg, uint fid) : base(mcg)
        {
            this.fid = mcg.Points.GetIdentifier(fid);
        }
        /// <summary>
        /// Reuses a node already at this exact position, otherwise adds one; if adding fails the
        /// error is logged and node stays null.
        /// </summary>
        public ClassMcgPoint(ClassMcgData mcg, double lat, double lon) : base(mcg)
        {
            this.fid = mcg.Points.GetIdentifier();
            node = mcg.Nodes.GetNode(lat, lon);
            if(node == null)
            {
                node = mcg.Nodes.AddNode(lat, lon, true);
                if(node == null)
                    ClassErrors.Write("Error1686", "ClassMcgPoint", string.Format(".ClassMcgPoint.ctor at fid {0} could not add node at ({1:F6},{2:F6})", this.fid, lat, lon));
            }
        }
        public ClassMcgPoint(ClassMcgData mcg, uint fid, uint nid, string acronym, bool validated = false) : base(mcg)
        {
            // An nid of 0 skips the lookup, so node stays null and the error below is logged.
            if(nid > 0)
                node = mcg.Nodes.GetNode(nid);
            if(node == null)
                ClassErrors.Write("Error1687", "ClassMcgPoint", string.Format(".ClassMcgPoint.ctor fid {0} could not get node {1} acronym {2}", fid, nid, acronym));
            // Raises the points counter to fid if needed, so later automatic identifiers stay
            // above loaded ones.
            this.fid = mcg.Points.GetIdentifier(fid);
            this.validated = validated;
            this.acronym = acronym;
        }
        #endregion
        #region Methods
        public void Draw()
        {
            // Draws onto the bitmap from GetOverlayClone and passes it to the main form with no
            // border.
            Bitmap b = ClassBitmaps.GetOverlayClone();
            using(Graphics g = ClassDisplay.GetGraphics(b))
                Draw(g, false, false);
            ClassForms.formMarinePlotter.SetImage(b, false);    // No Border
        }
        #region DrawInformer
        public void DrawInformer(Graphics g)                    // INFORM01 if info or photo attribute
        {
            float x = ClassForms.formMarinePlotter.GetXfromLon(node.lon);
            float y = ClassForms.formMarinePlotter.GetYfromLat(node.lat);
            if((x < 0) || (y < 0))
                return;  // Off center screen - just return

            ushort infoAtt = (ushort)ClassAttributes.GetCode("TXTDSC");
            ushort photoAtt = (ushort)ClassAttributes.GetCode("PICREP");
            // INFORM01 is drawn only when the point carries a TXTDSC or a PICREP attribute.
            if(attributes.ContainsKey(infoAtt) || attributes.ContainsKey(photoAtt))
            {
                ClassSymbol sym = ClassSymbols.GetSymbol("INFORM01", "SYM");
                if(sym != null)
                    sym.Draw(g, 1.0f, 1.0f, x, y);
            }
        }
        #endregion
        public void Draw(Graphics g, string colorToken)         // Highlight point for mouse
        {
            FormMarinePlotter f = ClassForms.formMarinePlotter;
            PictureBox p = f.plot;
            // Uses the plot box's client size, unlike the other Draw overloads, and skips points
            // outside that client rectangle.
            int x = (int)f.MP.GetXfromLon(node.lon, p.ClientRectangle.Width);               // Draw life preserver
            int y = (int)f.MP.GetYfromLat(node.lat, p.ClientRectangle.Height);
            if((x < 0) || (x > p.ClientRectangle.Width) || (y < 0) || (y > p.ClientRectangle.Height))   // Only draw if visible
                return;

            using(Pen pen = new Pen(ClassColors.Colors.GetColor(colorToken), 2))
            {
                try
                {
                    // Both circles are centered near (x, y): for x = 100 the inner box spans 98 to
                    // 103 and the outer 90 to 110.
                    g.DrawEllipse(pen, x - 2, y - 2, 5, 5);  // 5x5 inner circle
                    g.DrawEllipse(pen, x - 10, y - 10, 20, 20); // 20x20 outer circle
                }
                catch(Exception e)
                {
                    Console.WriteLine("ClassMcgPoints.Draw ... {0}", e.Message);
                }
            }
        }
        public void Draw(Graphics g, float x, float y, bool highlight = false, bool bold = false)
        {
            // Several branches below return early, which also skips the highlight and RADIUS
            // circle at the end of this method.
            if(!ClassObjects.PointObject(acronym))
            {
                ClassErrors.Write("Error1688", "ClassMcgPoint", string.Format(".Draw ... '{0}' not a point object", acronym));
                return;
            }
            // The symbol table item is looked up once and kept on the feature; later calls reuse
            // it.
            if(item == null)
                item = ClassSymbolTables.PointTableLookup(acronym, attributes);

            // Text commands are drawn only when the item's group is visible for this acronym; only
            // TX and TE commands are handled here.
            if((item != null) && ClassObjects.IsTextVisible(acronym, item.group))
            {
                foreach(string cmd in item.commands)
                    if(cmd.Contains("TX("))
                        ClassSymbolTables.DrawTX(g, cmd, item, node, attributes);
                    else if(cmd.Contains("TE("))
                        ClassSymbolTables.DrawTE(g, cmd, item, node, attributes);
            }
            if(ClassDisplay.bDrawMcgText)
            {
                // For $TEXTS, a rejected or empty string returns from the whole method, so no
                // symbol, highlight or radius is drawn for it.
                if(acronym == "$TEXTS")
                {
                    if(!ClassDisplay.CanDrawText())
                        return;
                    // The text needs text drawing on, CanDrawText true, and the current scale
                    // valid for the chart's textMinScale.
                    if(!ClassDisplay.bDrawText || !ClassDisplay.ValidScale(mcg.textMinScale))
                        return;

                    ushort att = (ushort)ClassAttributes.GetCode("$TXSTR");
                    if(attributes.ContainsKey(att))
                    {
                        string text = attributes[att].value;
                        if(string.IsNullOrWhiteSpace(text))
                            return;
                        // Strings shorter than three characters are dropped outright.
                        if(text.Length < 3)                 // Allow fewer than expected characters combined with $CHARS
                            return;
                        if((text.Length == 3) && char.IsLetter(text[0]) && char.IsWhiteSpace(text[1]) && char.IsLetter(text[2])) // E I  2 with $CHARS
                            return;
                        if(text.Length == 4)
                        {
                            if(char.IsLetter(text[0]) && char.IsWhiteSpace(text[1]) && char.IsWhiteSpace(text[2]) && char.IsLetter(text[3]))   // E  I  3 with $CHARS
                                return;
                            if(char.IsLetter(text[0]) && char.IsWhiteSpace(text[1]) && char.IsLetter(text[2]) && char.IsLetter(text[3]))       // E  I 13 with $CHARS
                                return;
                            if(char.IsLetter(text[0]) && char.IsLetter(text[1]) && char.IsWhiteSpace(text[2]) && char.IsLetter(text[3]))       // E  I 23 with $CHARS
                                return;
                        }
                        if(text.Length == 5)
                        {
                            if(char.IsLetter(text[0]) && char.IsWhiteSpace(text[1]) && char.IsWhiteSpace(text[2]) && char.IsWhiteSpace(text[3]) && char.IsLetter(text[4]))   // E  I  4 with $CHARS
                                return;
                            if(char.IsLetter(text[0]) && char.IsWhiteSpace(text[1]) && char.IsLetter(text[2]) && char.IsWhiteSpace(text[3]) && char.IsLetter(text[4]))       // E  I  4 with $CHARS
                                return;
                            if(char.IsLetter(text[0]) && char.IsWhiteSpace(text[1]) && char.IsLetterOrDigit(text[2]) && char.IsLetter(text[3]) && char.IsLetter(text[4])) // E  I 34 with $CHARS
                                return;
                        }
                        // Censor empty text at end
                        if(text.Length == 5)
                            if(char.IsLetter(text[0]))
                            {
                                // For lengths 5 to 7 that start with a letter, any space rejects
                                // the text unless the last two characters are a space and 'I'. So
                                // 'ABC I' passes and 'AB CD' is dropped.
                                if((text[3] != ' ') || (text[4] != 'I'))
                                    if(text.Contains(' '))
                                        return;
                            }
                        if(text.Length == 6)
                            if(char.IsLetter(text[0]))
                            {
                                if((text[4] != ' ') || (text[5] != 'I'))
                                    if(text.Contains(' '))
                                        return;
                            }
                        if(text.Length == 7)
                            if(char.IsLetter(text[0]))
                            {
                                if((text[5] != ' ') || (text[6] != 'I'))
                                    if(text.Contains(' '))
                                        return;
                            }
                        // Short strings containing a double space are dropped as well.
                        if((text.Length < 8) && text.Contains("  "))
                            return;

                        // A digit anywhere in the string rejects it.
                        if(char.IsDigit(text[0]))
                            return;
                        foreach(char t in text) if(char.IsDigit(t)) return;
                        // Short texts that reach this point with a space in them are written to
                        // the console before drawing.
                        if((text.Length < 8) && text.Contains(' '))
                            Console.WriteLine("$TEXTS {0} {1}", text.Length, text);

                        att = (ushort)ClassAttributes.GetCode("$CHARS");
                        // Without $CHARS nothing is drawn. Its value becomes the font instructions
                        // with a trailing comma, and a blank value ends the method.
                        if(attributes.ContainsKey(att))
                        {
                            string charFont = attributes[att].value;
                            if(string.IsNullOrWhiteSpace(charFont))
                                return;
                            item = new ClassSymbolTableItem()
                            {
                                instructions = charFont + ",",
                                acronym = "$CHARS"
                            };
                            ClassVector.DrawText(g, text, (int)x, (int)y, item);
                        }
                    }
                }
            }
            // CTNARE gets only the text stage; returning here also skips the highlight and radius.
            if(acronym == "CTNARE")
                return;

            if(acronym == "GATCON")
            {
                ushort att = (ushort)ClassAttributes.GetCode("GATCON");
                if(attributes.ContainsKey(att))
                {
                    // Value 2 or 3 selects GATCON04 and 4 selects GATCON03; any other value leaves
                    // symbol as set by an earlier call.
                    if((attributes[att].value == "2") || (attributes[att].value == "3"))
                        symbol = ClassSymbols.GetSymbol("GATCON04", "SYM");
                    else if(attributes[att].value == "4")
                        symbol = ClassSymbols.GetSymbol("GATCON03", "SYM");
                }
                else
                    symbol = ClassSymbols.GetSymbol("GATCON04", "SYM");
                if(symbol != null)
                    symbol.Draw(g, 1.0f, 1.0f, x, y);
                return;
            }
            // With ORIENT, a TRAFIC of 1, 2 or 3 picks RDOCAL02, and any other or missing TRAFIC
            // picks RDOCAL03, rotated by the parsed angle. Without ORIENT, RCLDEF01 is drawn
            // upright.
            if(acronym == "RDOCAL")
            {
                ushort att = (ushort)ClassAttributes.GetCode("ORIENT");
                if(attributes.ContainsKey(att))
                {
                    float angle = 0.0f;
                    // An unparsable ORIENT is logged and drawn at 0 degrees.
                    if(!GetAngle(ref angle))
                    {
                        ClassErrors.Write("Error1689", "ClassMcgPoint", string.Format(".Draw point {0} ORIENT value '{1}' invalid", fid, attributes[att].value));
                        angle = 0.0f;
                    }

                    att = (ushort)ClassAttributes.GetCode("TRAFIC");
                    if(attributes.ContainsKey(att))
                        if((attributes[att].value == "1") || (attributes[att].value == "2") || (attributes[att].value == "3"))
                            symbol = ClassSymbols.GetSymbol("RDOCAL02", "SYM");
                        else
                            symbol = ClassSymbols.GetSymbol("RDOCAL03", "SYM");
                    else
                        symbol = ClassSymbols.GetSymbol("RDOCAL03", "SYM");
                    if(symbol != null)
                        symbol.DrawOriented(g, x, y, 1.0f, 1.0f, angle);
                    return;
                }
                else
                {
                    symbol = ClassSymbols.GetSymbol("RCLDEF01", "SYM");
                    if(symbol != null)
                        symbol.Draw(g, 1.0f, 1.0f, x, y);
                    return;
                }
            }
            // The general lookup may return null; then only DMPGND and SBDARE draw anything.
            symbol = ClassMcgSymbols.GetSymbol(this);
            if(symbol == null)
            {
                if(acronym == "DMPGND")
                {
                    symbol = ClassSymbols.GetSymbol("CHINFO07", "SYM");
                    symbol.Draw(g, 1.0f, 1.0f, x, y);
                }
                if(acronym == "SBDARE")
                {
                    if(!ClassDisplay.bDrawText)
                        return;
                    ushort att = (ushort)ClassAttributes.GetCode("NATQUA");
                    // A NATQUA value with no description stores the question mark in symbol.
                    // Otherwise the description is drawn as text in group 34010, subject to the
                    // same text and scale checks as $TEXTS.
                    if(attributes.ContainsKey(att))
                    {
                        string quality = ClassMcgData.GetDescriptions(attributes[att], false);
                        if(string.IsNullOrWhiteSpace(quality))
                        {
                            symbol = ClassSymbols.GetQuestionMark();
                        }
                        else
                        {
                            if(!ClassDisplay.CanDrawText())
                                return;
                            if(!ClassDisplay.bDrawText || !ClassDisplay.ValidScale(mcg.textMinScale))
                                return;

                            symbol = null;
                            item = new ClassSymbolTableItem()
                            {
                                acronym = acronym,
                                group = "34010"
                            };
                            if(ClassObjects.IsTextVisible(item.acronym, item.group))
                                ClassVector.DrawText(g, quality, (int)x, (int)y, item);
                        }
                    }
                    // NATSUR is handled like NATQUA, so both descriptions can be drawn at the same
                    // spot.
                    att = (ushort)ClassAttributes.GetCode("NATSUR");
                    if(attributes.ContainsKey(att))
                    {
                        string quality = ClassMcgData.GetDescriptions(attributes[att], false);
                        if(string.IsNullOrWhiteSpace(quality))
                        {
                            symbol = ClassSymbols.GetQuestionMark();
                        }
                        else
                        {
                            if(!ClassDisplay.CanDrawText())
                                return;
                            if(!ClassDisplay.bDrawText || !ClassDisplay.ValidScale(mcg.textMinScale))
                                return;

                            symbol = null;
                            item = new ClassSymbolTableItem()
                            {
                                acronym = acronym,
                                group = "34010"
                            };
                            if(ClassObjects.IsTextVisible(item.acronym, item.group))
                                ClassVector.DrawText(g, quality, (int)x, (int)y, item);
                        }
                    }
                }
            }
            else if(acronym == "LIGHTS")
            {
                // LIGHTS13 is drawn rotated 45 degrees, and other light symbols 135 degrees.
                bool isLight13 = symbol.acronym == "LIGHTS13";
                ushort atSectr1 = (ushort)ClassAttributes.GetCode("SECTR1");
                ushort atSectr2 = (ushort)ClassAttributes.GetCode("SECTR2");
                // Sector arcs need both SECTR1 and SECTR2 parsed. With only SECTR2 present, the
                // symbol is drawn rotated as if there were no sectors.
                if(attributes.ContainsKey(atSectr1) || attributes.ContainsKey(atSectr2))
                {
                    float s1 = 0.0f;
                    float s2 = 0.0f;
                    bool r1 = false;
                    bool r2 = false;
                    if(attributes.ContainsKey(atSectr1))
                    {
                        string ssectr = attributes[atSectr1].value;
                        if(!string.IsNullOrWhiteSpace(ssectr))
                            try
                            {
                                // Invariant culture makes a value like 45.5 parse regardless of
                                // the system locale; a failure is logged and leaves that sector
                                // unset.
                                s1 = float.Parse(ssectr, System.Globalization.CultureInfo.InvariantCulture);
                                r1 = true;
                            }
                            catch(Exception e)
                            {
                                ClassErrors.Write("Error1690", "ClassMcgPoint", string.Format(".Draw POINT {0} LIGHTS SECTR1 {1}", fid, e.Message));
                            }
                        if(attributes.ContainsKey(atSectr2))
                        {
                            ssectr = attributes[atSectr2].value;
                            if(!string.IsNullOrWhiteSpace(ssectr))
                                try
                                {
                                    s2 = float.Parse(ssectr, System.Globalization.CultureInfo.InvariantCulture);
                                    r2 = true;
                                }
                                catch(Exception e)
                                {
                                    ClassErrors.Write("Error1691", "ClassMcgPoint", string.Format(".Draw POINT {0} LIGHTS SECTR1 {1}", fid, e.Message));
                                }
                        }
                        // SECTR1 of 0 with SECTR2 of 360 or more counts as a full circle, drawn as
                        // a symbol at the 135-degree rotation rather than as an arc.
                        if(r1 && r2)
                            if((s1 == 0) && (s2 >= 360.0f))
                            {
                                r2 = r1 = false;    // Full circle
                                isLight13 = false;
                            }
                        // Without both sectors, or with sector drawing turned off, the rotated
                        // symbol is drawn instead of an arc.
                        if(!r1 || !r2 || !ClassDisplay.bDrawSectorLights)
                        {
                            if(isLight13)
                                symbol.DrawOriented(g, x, y, 1.0f, 1.0f, 45.0f);    // LIGHTS13
                            else
                                symbol.DrawOriented(g, x, y, 1.0f, 1.0f, 135.0f);   // LIGHTS05
                        }
                        else
                        {
                            bool isLight05 = true;
                            ushort svis = (ushort)ClassAttributes.GetCode("LITVIS");
                            // A LITVIS value containing 7 suppresses the arc, and nothing at all
                            // is drawn for this light.
                            if(attributes.ContainsKey(svis))
                                if(attributes[svis].value.Contains("7"))          // if(visible)
                                    isLight05 = false;

                            if(isLight05)
                            {
                                // Both bounds are divided by ten when either exceeds 359: 1200 and
                                // 2400 become 120 and 240.
                                if((s1 > 359.0f) || (s2 > 359.0f))   // Fix bad chart data like CA352391.000
                                {
                                    s1 /= 10.0f;
                                    s2 /= 10.0f;
                                }
                                // Puts the end past the start: s1 = 300 and s2 = 60 become 300 to
                                // 420, a 120-degree sector across 360.
                                if(s2 < s1)
                                    s2 += 360.0f;

                                string scolor = "";
                                ushort sattc = (ushort)ClassAttributes.GetCode("COLOUR");
                                if(attributes.ContainsKey(sattc))
                                    scolor = attributes[sattc].value;
                                try
                                {
                                    // COLOUR must match one of these strings exactly. An empty
                                    // value draws no arc, and any unlisted value, such as '1, 4'
                                    // with a space, uses CHMGD.
                                    switch(scolor)
                                    {
                                        case "1":
                                            symbol.DrawLightArc(g, x, y, s1, s2, ClassColors.Colors.GetColor("LITYW"));
                                            break;
                                        case "1,3":
                                            symbol.DrawLightArc(g, x, y, s1, s2, ClassColors.Colors.GetColor("LITRD"));
                                            break;
                                        case "1,4":
                                            symbol.DrawLightArc(g, x, y, s1, s2, ClassColors.Colors.GetColor("LITGN"));
                                            break;
                                        case "3":
                                            symbol.DrawLightArc(g, x, y, s1, s2, ClassColors.Colors.GetColor("LITRD"));
                                            break;
                                        case "4":
                                            symbol.DrawLightArc(g, x, y, s1, s2, ClassColors.Colors.GetColor("LITGN"));
                                            break;
                                        case "6":
                                            symbol.DrawLightArc(g, x, y, s1, s2, ClassColors.Colors.GetColor("LITYW"));
                                            break;
                                        case "11":
                                            symbol.DrawLightArc(g, x, y, s1, s2, ClassColors.Colors.GetColor("LITYW"));
                                            break;
                                        case "":
                                            break;
                                        default:
                                            symbol.DrawLightArc(g, x, y, s1, s2, ClassColors.Colors.GetColor("CHMGD"));
                                            break;
                                    }
                                }
                                catch(Exception e)
                                {
                                    ClassErrors.Write("Error1692", "ClassMcgPoint", string.Format(".LIGHT05 ... Poinr fid {0} sectors\r\n{1}", fid, e.Message));
                                }
                            }
                        }
                    }
                    else if(isLight13)
                        symbol.DrawOriented(g, x, y, 1.0f, 1.0f, 45.0f);        // LIGHTS13
                    else
                        symbol.DrawOriented(g, x, y, 1.0f, 1.0f, 135.0f);       // LIGHTS05
                }
                else
                {
                    atSectr1 = (ushort)ClassAttributes.GetCode("CATLIT");
                    // CATLIT is split on commas and trimmed, so '1, 5' gives 1 and 5 and matches;
                    // a missing or null value gives an empty array.
                    string[] catlit = (attributes.ContainsKey(atSectr1) && (attributes[atSectr1].value != null)) ? attributes[atSectr1].value.Split(',').Select(v => v.Trim()).ToArray() : new string[0];
                    if(catlit.Contains("16") || catlit.Contains("1"))
                    {
                        // These categories need ORIENT; without it QUESMRK1 is drawn instead.
                        ushort att = (ushort)ClassAttributes.GetCode("ORIENT");
                        if(attributes.ContainsKey(att))
                        {
                            float angle = 0.0f;
                            if(!GetAngle(ref angle))
                                angle = 0.0f;
                            symbol.DrawOriented(g, x, y, 1.0f, 1.0f, angle);
                            // VALNMS is only reported as not processed; it does not change the
                            // drawing above.
                            att = (ushort)ClassAttributes.GetCode("VALNMS");
                            if(attributes.ContainsKey(att))
                                ClassErrors.Write("Error1693", "ClassMcgPoint", string.Format(".Draw fid{0} LIGHTS ORIENT VALNMS not processed", fid));
                        }
                        else
                        {
                            symbol = ClassSymbols.GetSymbol("QUESMRK1", "SYM");
                            symbol.Draw(g, 1.0f, 1.0f, x, y);
                        }
                    }
                    else if(isLight13)
                        symbol.DrawOriented(g, x, y, 1.0f, 1.0f, 45.0f);        // LIGHTS13
                    else
                        symbol.DrawOriented(g, x, y, 1.0f, 1.0f, 135.0f);       // LIGHTS05
                }
            }
            else
            {
                ushort att = (ushort)ClassAttributes.GetCode("NAVLNE");
                if(attributes.ContainsKey(att))
                {
                    att = (ushort)ClassAttributes.GetCode("ORIENT");
                    if(attributes.ContainsKey(att))
                    {
                        float angle = 0.0f;
                        if(!GetAngle(ref angle))
                            angle = 0.0f;
                    }
                }
                else
                {
                    // Without NAVLNE, ORIENT rotates the symbol, and an unparsable angle falls
                    // back to 0.
                    att = (ushort)ClassAttributes.GetCode("ORIENT");
                    if(attributes.ContainsKey(att))
                    {
                        float angle = 0.0f;
                        if(!GetAngle(ref angle))
                            angle = 0.0f;
                        symbol.DrawOriented(g, x, y, 1.0f, 1.0f, angle);
                    }
                    else
                    {
                        // LNDARE01 is hidden when the plotter scale is below 8.
                        if((symbol.acronym == "LNDARE01") && (ClassForms.formMarinePlotter.MP.GetScale() < 8.0))
                            return;
                        symbol.Draw(g, 1.0f, 1.0f, x, y);
                    }
                }
            }
            // The 6-pixel circle is drawn whenever highlight is set; bold adds four rings
            // alternating black and white at radii 8, 13, 18 and 23 pixels.
            if(highlight)
                using(Pen p2 = new Pen(ClassColors.Colors.GetColor("CHWHT"), 1.0f))
                {
                    p2.Width = 3.0f;        // Make width is larger than lines below for better visibility
                    p2.Color = ClassColors.Colors.GetColor("UINFO");
                    g.DrawEllipse(p2, x - 3, y - 3, 6, 6);     // Circle to identify point
                    if(bold)
                    {
                        p2.Width = 2.0f;
                        p2.Color = ClassColors.Colors.GetColor("CHBLK");
                        g.DrawEllipse(p2, x - 8, y - 8, 16, 16);   // Circle to identify point
                        p2.Width = 2.0f;
                        p2.Color = ClassColors.Colors.GetColor("CHWHT");
                        g.DrawEllipse(p2, x - 13, y - 13, 26, 26); // Circle to identify point
                        p2.Width = 3.0f;
                        p2.Color = ClassColors.Colors.GetColor("CHBLK");
                        g.DrawEllipse(p2, x - 18, y - 18, 36, 36); // Circle to identify point
                        p2.Width = 3.0f;
                        p2.Color = ClassColors.Colors.GetColor("CHWHT");
                        g.DrawEllipse(p2, x - 23, y - 23, 46, 46); // Circle to identify point
                    }
                }
            // Scans every attribute for RADIUS; a blank or unparsable value returns from the
            // method, ending the scan.
            foreach(ushort k in attributes.Keys)
            {
                ClassAttribute a = attributes[k];
                if(a.acronym == "RADIUS")
                {
                    string s = a.value;
                    if(string.IsNullOrWhiteSpace(s))
                        return;
                    float radius;
                    try
                    {
                        radius = float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch(Exception e)
                    {
                        ClassErrors.Write("Error1694", "ClassMcgPoint", string.Format(".Draw ... Could not draw the {0} radius\r\n{1}", acronym, e.Message));
                        return;
                    }
                    // RADIUS is in meters: dividing by 1852 gives nautical miles and by 60 gives
                    // degrees, so 926 m is 0.5 NM, about 0.00833 degrees.
                    float offset = radius / 1852.0f / 60.0f;
                    float rx = ClassForms.formMarinePlotter.GetXfromLon(node.lon + offset);
                    float ry = ClassForms.formMarinePlotter.GetYfromLat(node.lat + offset);
                    float rx2 = x - rx;
                    float ry2 = y - ry;
                    // The latitude offset alone gives the pixel radius, since a minute of latitude
                    // is one nautical mile.
                    float pixelRadius = Math.Abs(ry2);
                    float pixelDiameter = 2.0f * pixelRadius;

                    Color c = ClassColors.Colors.GetColor("UINFO");
                    if(symbol == null)
                        symbol = ClassSymbols.GetSymbol(acronym, "SYM");
                    // When the symbol has color instructions, the first one sets the circle's
                    // color; otherwise or on error UINFO is used.
                    if((symbol != null) && (symbol.colors.Count > 0))
                        try
                        {
                            string ts = symbol.colors[0].Substring(1);          // Remove color = from instruction
                            c = ClassColors.Colors.GetColor(ts);
                        }
                        catch(Exception e)
                        {
                            ClassErrors.Write("Error1695", "ClassMcgPoint", string.Format(".Draw ... Could not draw the {0} radius with symbol color\r\n{1}", acronym, e.Message));
                            c = ClassColors.Colors.GetColor("UINFO");
                        }
                    using(Pen p2 = new Pen(c, 1.0f))
                        g.DrawEllipse(p2, x - pixelRadius, y - pixelRadius, pixelDiameter, pixelDiameter);   // Circle to identify point
                }
            }
        }
        /// <summary>
        /// Converts the node position through the main form and skips only negative coordinates;
        /// points beyond the right or bottom edge still reach the drawing code.
        /// </summary>
        public void Draw(Graphics g, bool highlight = false, bool bold = false)
        {
            if(!ClassObjects.PointObject(acronym))
            {
                ClassErrors.Write("Error1696", "ClassMcgPoint", string.Format(".Draw ... '{0}' not a point object", acronym));
                return;
            }
            float x = ClassForms.formMarinePlotter.GetXfromLon(node.lon);
            float y = ClassForms.formMarinePlotter.GetYfromLat(node.lat);
            if((x < 0) || (y < 0))
                return;  // Off center screen - just return
            Draw(g, x, y, highlight, bold);
        }
        #region IsVisible
        /// <summary>
        /// Bounds are inclusive: a point exactly at x = W or y = H counts as visible.
        /// </summary>
        public bool IsVisible(int W, int H)
        {
            float x = ClassForms.formMarinePlotter.GetXfromLon(node.lon);   // Draw point
            float y = ClassForms.formMarinePlotter.GetYfromLat(node.lat);
            if(x < 0)
                return false;   // Off center screen - just return
            if(y < 0)
                return false;   // Off center screen - just return
            if(x > W)
                return false;   // Off center screen - just return
            if(y > H)
                return false;   // Off center screen - just return
            return true;
        }
        #endregion
        public string GetFeatureInformation(bool addName = true)
        {
            // With addName the MCG chart line comes first; without it info is replaced, so the
            // chart line is dropped.
            string info = "MCG: " + mcg.GetChartName() + "\r\n";
            if(addName)
                info += string.Format("POINT {0} {1}", fid, acronym);
            else
                info = string.Format("POINT {0} {1}", fid, acronym);
            ClassObject o = ClassObjects.FindObject(acronym);
            // The object's title, when known, follows on the same POINT line.
            if(o != null)
                info += string.Format(" {0}", o.title);
            foreach(ushort k in attributes.Keys)
            {
                ClassAttribute a = attributes[k];
                string units = "";
                // RADIUS gets a meters suffix, INFORM is parsed from pipe-separated fields, and
                // other attributes print their key code and value.
                if(a.acronym == "RADIUS")
                    units = " meters";
                else if(a.acronym == "INFORM")
                {
                    string atts = a.value;
                    string a2 = "";
                    // Name|Name|Text gives a2 NAME, skips the repeated Name and adds NAME: Text.
                    // Ch|16|VHF adds CH: 16, and the leftover VHF has no pipe, so it is added
                    // under the numeric key k.
                    while(!string.IsNullOrWhiteSpace(atts))
                    {
                        int i;                                      // Format for RDOCAL02.000
                        i = atts.IndexOf('|');
                        if(i > -1)                                  // Two fields
                        {
                            if(string.IsNullOrWhiteSpace(a2))
                                a2 = atts.Substring(0, i).ToUpper();            // field 1
                            atts = atts.Substring(i + 1);
                            int j = atts.IndexOf('|');
                            i = j;
                            if((j > -1) && (a2 == atts.Substring(0, i).ToUpper()))
                                atts = atts.Substring(i + 1);
                            if((i = atts.IndexOf('|')) > -1)
                            {
                                info += string.Format("\r\n{0}: {1}", a2, SplitText(atts.Substring(0, i)));            // field 2
                                atts = atts.Substring(i + 1);
                                a2 = "";
                            }
                            else
                            {
                                info += string.Format("\r\n{0}: {1}", a2, SplitText(atts));
                                a2 = "";
                                atts = "";
                            }
                        }
                        else                                        // Format for PONTON11.000
                        {
                            info += string.Format("\r\n{0}: {1}", k, SplitText(atts));
                            atts = "";
                        }
                    }
                }
                else
                    info += string.Format("\r\n{0} {1}: {2}", k, a.value, units);

                // A zero type is looked up once and stored on the attribute, so later calls skip
                // the lookup.
                if(a.type == 0)
                    a.type = ClassAttributes.GetType(a.acronym);
                // Types L and E also append the text returned by GetDescriptions.
                if((a.type == 'L') || (a.type == 'E'))
                {
                    string list = ClassMcgData.GetDescriptions(a, false);
                    if(!string.IsNullOrWhiteSpace(list))
                        info += list;
                }
            }
            return info.Trim() + "\r\n";
        }
        #endregion
    }
}
