/*
 * Extends the image data with raster chart details: clipping points, header values, per-mode color
 * counts, and eight pairs of 256-entry palettes, each pair holding a source set and an editable
 * set. The copy constructor takes its base fields from another ClassImgData. SetColorPalette loads
 * one editable palette into the bitmap's indexed palette, keeping entry 0 transparent.
 * ResetPalettes copies the source entries back over the editable ones and clears the modified
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace MarinePlotter {
    public class ClassRncData : ClassImgData {
        public List<ClassCoordinate> clippingIncludePoints;
        public List<List<ClassCoordinate>> clippingExcludeList;

        public double version;
        public byte bpp;
        /// <summary>
        /// Number of colors used in each mode's palette. SetColorPalette and ResetPalettes only
        /// touch entries below these counts.
        /// </summary>
        public int iRGB, iDAY, iDSK, iNGT, iNGR, iGRY, iPRC, iPRG;
        public UInt32 rPos;        // Offset in RNC file to beginning of raster data.
        public float dx;
        public float dy;

        // List of Source Color Palettes (8-bit index + 32-bit Color).
        public Color[] srcRGB = new Color[256];
        public Color[] srcDAY = new Color[256];
        public Color[] srcDSK = new Color[256];
        public Color[] srcNGT = new Color[256];
        public Color[] srcNGR = new Color[256];
        public Color[] srcGRY = new Color[256];
        public Color[] srcPRC = new Color[256];
        public Color[] srcPRG = new Color[256];

        // List of Modifiable Color Palettes (8-bit index + 32-bit Color).
        public Color[] RGB = new Color[256];
        public Color[] DAY = new Color[256];
        public Color[] DSK = new Color[256];
        public Color[] NGT = new Color[256];
        public Color[] NGR = new Color[256];
        public Color[] GRY = new Color[256];
        public Color[] PRC = new Color[256];
        public Color[] PRG = new Color[256];

        public string name = "";


        public ClassRncData() { }

        public ClassRncData(ClassImgData data) {
            this.boundary = data.boundary;
            this.window = data.window;
            this.references = data.references;
            this.polyList = data.polyList;
            this.projection = data.projection;
            this.pathname = data.pathname;
            this.textList = data.textList;
            this.header = data.header;
            this.visible = data.visible;
            this.depthUnits = data.depthUnits;
            this.spans = data.spans;
            this.title = data.title;
            this.xOffset = data.xOffset;
            this.yOffset = data.yOffset;
            this.angle = data.angle;
            this.lat = data.lat;
            this.lon = data.lon;
            this.bitmap = data.bitmap;
            // The palette is taken only when a bitmap is present. Without one, Palette is not set
            // here.
            if(this.bitmap != null)
                this.Palette = this.bitmap.Palette;
            this.bmW = data.bmW;
            this.bmH = data.bmH;
        }

        /// <summary>
        /// Starts from the boundary's north, south, west and east limits and widens them to cover
        /// every polyList point. It then shifts the rectangle by yOffset and xOffset. For example,
        /// with boundary north 50 and a point at lat 50.2, north becomes 50.2 before the shift.
        /// </summary>
        public ClassRectangleLatLon GetOffsetMaximumRectangle() {
            double maxLat = boundary.North;
            double minLat = boundary.South;
            double minLon = boundary.West;
            double maxLon = boundary.East;

            foreach (ClassCoordinate coordinate in polyList) {
                if (minLon > coordinate.lon) minLon = coordinate.lon;
                if (maxLon < coordinate.lon) maxLon = coordinate.lon;
                if (maxLat < coordinate.lat) maxLat = coordinate.lat;
                if (minLat > coordinate.lat) minLat = coordinate.lat;
            }
            ClassRectangleLatLon rect = new ClassRectangleLatLon(maxLat, minLon, minLat, maxLon, "");
            rect.Offset(yOffset, xOffset);
            return rect;
        }

        /// <summary>
        /// Does nothing when there is no bitmap. Any mode string not listed falls back to the RGB
        /// palette and iRGB.
        /// </summary>
        public void SetColorPalette(String mode) {
            if (bitmap == null)
                return;

            int iCountCol;
            Color[] Colors;

            switch (mode) {
                case "NGT":
                    Colors = NGT; iCountCol = iNGT;
                    break;
                case "DSK":
                    Colors = DSK; iCountCol = iDSK;
                    break;
                case "DAY":
                    Colors = DAY; iCountCol = iDAY;
                    break;
                case "RGB":
                    Colors = RGB; iCountCol = iRGB;
                    break;
                case "NGR":
                    Colors = NGR; iCountCol = iNGR;
                    break;
                case "GRY":
                    Colors = GRY; iCountCol = iGRY;
                    break;
                case "PRC":
                    Colors = PRC; iCountCol = iPRC;
                    break;
                case "PRG":
                    Colors = PRG; iCountCol = iPRG;
                    break;
                default:
                    Colors = RGB; iCountCol = iRGB;
                    break;
            }
            ColorPalette palette = bitmap.Palette;

            // Reset the bitmap color palette to transparency.
            for (Int32 idx = 0; idx < 256; idx++) {
                palette.Entries[idx] = Color.FromArgb(0, 0, 0, 0);
            }
            // Check for out of range condition.
            if (iCountCol > 254) {
                ClassErrors.Write("Error1945", "ClassRncData",
                    String.Format(
                        ".SetColorPalette ... mode {0} color indexes greater than 254 are ignored in\r\nFile: {1}",
                        mode, pathname
                        )
                    );
                iCountCol = 255;
            }

            // Iterate through the color palette entries.
            for (int X = 0; X < iCountCol; X++) {
                palette.Entries[X + 1] = Colors[X];     // Indexed transparency requires that the first color be transparent.
            }
            // Update the bitmap with the new palette.
            bitmap.Palette = this.Palette = palette;
        }

        /// <summary>
        /// Copies the first count entries of each src palette over its editable twin. Entries past
        /// the count are left unchanged. Afterwards the four modified flags are cleared.
        /// </summary>
        public void ResetPalettes() {
            for (int X = 0; X < iDAY; X++)
                DAY[X] = srcDAY[X];
            for (int X = 0; X < iDSK; X++)
                DSK[X] = srcDSK[X];
            for (int X = 0; X < iNGT; X++)
                NGT[X] = srcNGT[X];
            for (int X = 0; X < iRGB; X++)
                RGB[X] = srcRGB[X];
            for (int X = 0; X < iNGR; X++)
                NGR[X] = srcNGR[X];
            for (int X = 0; X < iGRY; X++)
                GRY[X] = srcGRY[X];
            for (int X = 0; X < iPRC; X++)
                PRC[X] = srcPRC[X];
            for (int X = 0; X < iPRG; X++)
                PRG[X] = srcPRG[X];

            bDayModified = bDskModified = bNgtModified = bRgbModified = false;
        }

    }
}
