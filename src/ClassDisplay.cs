/*
 * Holds process-wide display settings as static state and decides whether chart features should be
 * drawn at the current scale and date. The display scale stored by SetDisplayScale is what the
 * sounding, text and SCAMIN checks compare against, and it stays at uint.MaxValue until that call
 * is made. ValidTimeFrame and the parameterless ValidScale read attribute strings from
 * ClassAttributes, while NotSCAMIN reads an attribute set passed to it. UpdateCodeGenerator
 * gathers object class, primitive and attribute combinations into CodeDictionary. The remaining
 * helpers prepare Graphics objects and 32-bit ARGB bitmaps, writing any error to ClassErrors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using static MarinePlotter.ClassAttributes;
using static MarinePlotter.ClassMemory;
using static MarinePlotter.ClassForms;

namespace MarinePlotter
{
    public static class ClassDisplay
    {
        /// <summary>
        /// Per-group visibility switches; a group appears here only after Set has been called for
        /// it.
        /// </summary>
        static readonly SortedDictionary<string, bool> dictionary = new SortedDictionary<string, bool>();

        public static void Set(string group, bool view) { dictionary[group] = view; }

        /// <summary>
        /// A group never passed to Set counts as visible, so only an explicit false hides it.
        /// </summary>
        public static bool CanView(string group)
        {
            return !dictionary.ContainsKey(group) || dictionary[group];
        }


        /// <summary>
        /// Get the noimal display scale.
        /// </summary>
        static uint displayScale = uint.MaxValue;

        /// <summary>
        /// Keyed by object class code (objl) and filled by UpdateCodeGenerator; nothing in this
        /// class clears it, so entries accumulate across every chart passed in.
        /// </summary>
        public static SortedDictionary<uint, ClassDisplayCode> CodeDictionary =
            new SortedDictionary<uint, ClassDisplayCode>();

        public static List<int> ChartDisplaySequence = new List<int>();
        public static string Category = "Standard";

        /// <summary>
        /// Largest display scale at which soundings and text are still drawn; the uint.MaxValue
        /// default sets no scale limit, because no display scale can exceed it.
        /// </summary>
        public static uint minSoundingScale = uint.MaxValue;
        public static uint minTextScale = uint.MaxValue;


        /// <summary>
        /// Opacity factors where 1.0 means opaque; ClassSymbolData.GetBrush turns an
        /// encTransparency below 1 into an alpha of 255 times the value, so 0.5 gives 127.
        /// </summary>
        public static float imgTransparency = 1.0f;
        public static float encTransparency = 1.0f;
        public static float rncTransparency = 1.0f;
        public static float mcgTransparency = 1.0f;
        public static float ncoTransparency = 1.0f;
        public static float mbMapTransparency = 1.0f;
        public static float mbChartTransparency = 1.0f;
        public static float tileTransparency = 1.0f;
        public static float nciTileTransparency = 1.0f;
        public static float ncvTileTransparency = 1.0f;

        public static bool bUpdateCodeGenerator = false;
        public static bool bDrawSectorLights = true;
        public static bool bDrawSoundings = true;
        public static bool bDrawMetaData = true;
        public static bool bDrawMcgText = false;
        public static bool bDrawImgText = true;
        public static bool bDrawRncText = true;
        public static bool bDrawText = true;
        public static bool bDrawImgSpanTwin = false;
        public static bool bDrawRncSpanTwin = false;

        /// <summary>
        /// When bUseSCAMIN is false both ValidScale overloads let everything pass; bUseDate and
        /// bUsePeriod switch the date and period halves of ValidTimeFrame.
        /// </summary>
        public static bool bUseSCAMIN = true;
        public static bool bUsePeriod = true;
        public static bool bUseDate = true;


        /// <summary>
        /// Soundings need their switch on, a display scale no larger than minSoundingScale, and a
        /// display filter that is not in the standard category; for example, scale 30000 with
        /// minSoundingScale 20000 returns false.
        /// </summary>
        public static bool CanDrawSoundings()
        {
            if (!bDrawSoundings) return false;
            if (displayScale > minSoundingScale) return false;
            if (ClassForms.formObjectDisplayFilter.IsStandardDisplayCategory()) return false;
            return true;
        }

        /// <summary>
        /// Text is allowed while displayScale is at most minTextScale, so with minTextScale 25000 a
        /// scale of 25000 shows text and 25001 hides it.
        /// </summary>
        public static bool CanDrawImgText()
        {
            return bDrawImgText && !(displayScale > minTextScale);
        }

        public static bool CanDrawRncText()
        {
            return bDrawRncText && !(displayScale > minTextScale);
        }

        public static bool CanDrawText()
        {
            return bDrawText && !(displayScale > minTextScale);
        }

        /// <summary>
        /// Returns null instead of throwing when the bitmap is null or Graphics.FromImage fails,
        /// and logs the cause; callers must check for null and dispose the Graphics they receive.
        /// </summary>
        public static Graphics GetGraphics(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                var error = new Exception("null bitmap");
                ClassErrors.Write("Error0521", "ClassDisplay",
                    $".GetGraphics ... {error.Message}\r\n{error.StackTrace}");
                return null;
            }

            try
            {
                var g = Graphics.FromImage(bitmap);
                SetNoSmoothing(g);
                return g;
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0522", "ClassDisplay",
                    $".GetGraphics ... {ex.Message}\r\n\r\n{ex.StackTrace}");
            }

            return null;
        }

        /// <summary>
        /// Turns off anti-aliased shapes and smooth image scaling so pixels and lines stay
        /// hard-edged, while text keeps grid-fitted anti-aliasing.
        /// </summary>
        public static void SetNoSmoothing(Graphics g)
        {
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.CompositingQuality = CompositingQuality.Invalid;
            g.PixelOffsetMode = PixelOffsetMode.None;
            g.SmoothingMode = SmoothingMode.None;
            g.TextContrast = 0;
        }

        /// <summary>
        /// Returns a new 32bppArgb bitmap and disposes oldBmp once it has been copied, so the
        /// caller must not use oldBmp afterwards; if memory is short before the copy, it returns
        /// null and leaves oldBmp undisposed.
        /// </summary>
        public static Bitmap ChangeToFormat32bppArgb(Image oldBmp)
        {
            if (oldBmp == null) return null;

            Bitmap newBmp = null;
            // Estimated size of the result at four bytes per pixel, so 1000 x 800 pixels needs
            // 3,200,000 bytes; AreBytesAvailable checks this both before and after the
            // intermediate copy.
            var length = (uint)(oldBmp.Width * oldBmp.Height * 4);
            if (!AreBytesAvailable(length))
            {
                Error("ClassDisplay", length);
                return null;
            }

            try
            {
                // Copying first lets oldBmp be disposed before the 32-bit clone is allocated; the
                // using block frees the intermediate copy once Clone has produced the separate
                // result.
                using (var bmp24 = new Bitmap(oldBmp))
                {
                    oldBmp.Dispose();
                    if (!AreBytesAvailable(length))
                    {
                        Error("ClassDisplay", length);
                        return null;
                    }

                    var Rect = new Rectangle(0, 0, bmp24.Width, bmp24.Height);
                    try
                    {
                        newBmp = bmp24.Clone(Rect, PixelFormat.Format32bppArgb);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0523", "ClassDisplay",
                            $".ChangeToFormat32bppArgb ... {ex.Message}");
                        return null;
                    }

                    // A clone in any other pixel format is rejected with null.
                    if (newBmp.PixelFormat != PixelFormat.Format32bppArgb)
                    {
                        ClassErrors.Write("Error0524", "ClassDisplay",
                            $".ChangeToFormat32bppArgb ... Conversion filed");
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0525", "ClassDisplay", $".ChangeToFormat32bppArgb ... {ex.Message}");
                return null;
            }

            return newBmp;
        }

        /// <summary>
        /// Builds a catalogue of the attribute codes that occur for each object class and
        /// primitive: one ClassDisplayCode per objl, one ClassPrimCode per prim beneath it, and
        /// each attl added once. It does nothing unless bUpdateCodeGenerator is set.
        /// </summary>
        public static void UpdateCodeGenerator(ClassEncData chart)
        {
            if (!bUpdateCodeGenerator) return;

            foreach (var frid in chart.s57Data.FRIDlist)
            {
                ClassDisplayCode displayCode;
                if (CodeDictionary.ContainsKey(frid.objl))
                {
                    displayCode = CodeDictionary[frid.objl];
                }
                else
                {
                    displayCode = new ClassDisplayCode(frid.objl);
                    CodeDictionary[frid.objl] = displayCode;
                }

                ClassPrimCode primCode;
                if (displayCode.PrimCode.ContainsKey(frid.prim))
                {
                    primCode = displayCode.PrimCode[frid.prim];
                }
                else
                {
                    primCode = new ClassPrimCode(frid.prim);
                    displayCode.PrimCode[frid.prim] = primCode;
                }

                // The first ATTF seen for each attl is kept and later ones with the same attl are
                // skipped.
                foreach (var attf in frid.ATTFlist)
                {
                    if (primCode.Contains(attf))
                    {
                        continue;
                    }

                    primCode.ATTFlist.Add(attf);
                }
            }
        }

        /// <summary>
        /// Resets the sequence to 0, 1, 2, 3 and discards any earlier order.
        /// </summary>
        public static void InitializeChartDisplaySequence()
        {
            ChartDisplaySequence.Clear();
            ChartDisplaySequence.Add(0);
            ChartDisplaySequence.Add(1);
            ChartDisplaySequence.Add(2);
            ChartDisplaySequence.Add(3);
        }

        /// <summary>
        /// Dates are compared as fixed-width yyyyMMdd strings, whose string order matches calendar
        /// order; the attribute strings must not be null, because their Length is read directly.
        /// </summary>
        public static bool ValidTimeFrame()
        {
            var today = DateTime.Today.ToString("yyyyMMdd");

            // An 8-character start date later than today, or end date earlier than today, rejects
            // the object; date strings of any other length are ignored.
            if (bUseDate && a_datsta.Length == 8)
                if (today.CompareTo(a_datsta) < 0)
                {
                    return false;
                }

            if (bUseDate && a_datend.Length == 8)
                if (today.CompareTo(a_datend) > 0)
                {
                    return false;
                }

            // A 6-character period start such as --0415 turns today into --MMdd, and a 4-character
            // start such as --04 turns it into --MM, so both sides of the comparison have the same
            // form.
            if (a_persta.Length == 6)
            {
                today = "--" + DateTime.Today.ToString("MMdd");
            }
            else
            {
                if (a_persta.Length == 4)
                {
                    today = "--" + DateTime.Today.ToString("MM");
                }
            }

            // Other period lengths are compared against the full yyyyMMdd string.
            // A period whose start comes after its end runs across the year end.
            if (bUsePeriod && today.StartsWith("--") && !string.IsNullOrWhiteSpace(a_perend)
                && a_persta.CompareTo(a_perend) > 0)
            {
                // Example: with start --1101 and end --0331, today --0115 is before the start but
                // not after the end, so it returns true; --0601 passes neither test and returns
                // false.
                return today.CompareTo(a_persta) >= 0 || today.CompareTo(a_perend) <= 0;
            }

            // For a period that does not wrap, today must lie between start and end inclusive, and
            // a blank bound sets no limit; with --0401 to --0930, today --1015 fails the end test.
            if (bUsePeriod && !string.IsNullOrWhiteSpace(a_persta))
                if (today.CompareTo(a_persta) < 0)
                {
                    return false;
                }

            if (bUsePeriod && !string.IsNullOrWhiteSpace(a_perend))
                if (today.CompareTo(a_perend) > 0)
                {
                    return false;
                }

            return true;
        }

        /// <summary>
        /// A SCAMIN of 0 means no limit; otherwise the object shows only while the display scale is
        /// strictly below it. For example, scamin 22000 shows at 20000 but not at 22000, and every
        /// nonzero value fails while displayScale is still uint.MaxValue.
        /// </summary>
        public static bool ValidScale(uint scamin)
        {
            if (!bUseSCAMIN) return true;
            if (scamin == 0) return true;
            return displayScale < scamin;
        }

        /// <summary>
        /// Reads a_scamin from the shared attribute fields; a blank or unparsable value is treated
        /// as no limit, not as an error.
        /// </summary>
        public static bool ValidScale()
        {
            if (!bUseSCAMIN) return true;
            if (string.IsNullOrWhiteSpace(a_scamin)) return true;
            uint value;
            try
            {
                value = Convert.ToUInt32(a_scamin);
            }
            catch (Exception)
            {
                return true;
            }

            return ValidScale(value);
        }

        /// <summary>
        /// Passes the new scale to the object display filter and the MCG editor forms, then stores
        /// it for the scale checks in this class.
        /// </summary>
        public static void SetDisplayScale(uint value)
        {
            formObjectDisplayFilter.SetDisplayScale(value);
            formMcgEditor.SetMinScale(value);
            displayScale = value;
        }

        public static uint GetDisplayScale()
        {
            return displayScale;
        }

        /// <summary>
        /// Shows a Yes/No question owned by form; a count of 1 reads "chart" and any other count
        /// "charts", and only Yes returns true.
        /// </summary>
        public static bool CanOpenCharts(Form form, int count)
        {
            var S1 = $"Do you want to open the {count} chart{(count == 1 ? "" : "s")}";
            return MessageBox.Show(form, S1, "Verify you want to open the selected charts", MessageBoxButtons.YesNo) ==
                   DialogResult.Yes;
        }

        /// <summary>
        /// Takes the first attribute whose acronym is SCAMIN and returns ValidScale for it, so true
        /// means the object may be shown. A missing SCAMIN, or one that fails to parse (which is
        /// logged), gives 0, and 0 always passes.
        /// </summary>
        public static bool NotSCAMIN(SortedDictionary<ushort, ClassAttribute> attributes)
        {
            uint scamin = 0;
            foreach (var attL in attributes.Keys)
            {
                var acronym = GetAcronym(attL);
                if (acronym != "SCAMIN") continue;
                var att = attributes[attL];
                try
                {
                    scamin = Convert.ToUInt32(att.value);
                    break;
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0526", "ClassDisplay",
                        $".NotSCAMIN ... SCAMIN value {ex.Message}");
                    scamin = 0;
                    break;
                }
            }

            return ValidScale(scamin);
        }

        public static bool terminate = false;
    }
}
