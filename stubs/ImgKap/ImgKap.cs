// Stand-in for imgkap, the image-to-KAP converter that MarinePlotter's IMG > Convert to KAP starts
// (through stubs/path/imgkap.exe) as
//
//     imgkap <image> <header> <kap> -n
//
// Debian has no package for it. This one was written for the program from its call and from the
// BSB/KAP file format, and does only what that call needs: it reads the image (any format
// System.Drawing reads) and the header the program hands over (a copy of the image's .hdr: BSB/,
// KNP/, REF/, PLY/, DTM/ lines and comments), reduces the image to at most 127 colours (what the
// 7-bit colour index of a BSB 3 chart holds), and writes the kap-file: the header's lines with
// VER/, OST/, IFM/ and the RGB/, DAY/, DSK/ and NGT/ palettes, then Ctrl-Z, NUL, the bit depth,
// the run-length coded rows and the index of the rows' offsets. Options (-n) are accepted and do
// nothing here. The exit code is 0 when the kap-file was written.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

static class ImgKap
{
    // Header lines this converter writes itself; the header's own are left out.
    static readonly string[] Written = { "VER/", "OST/", "IFM/", "RGB/", "DAY/", "DSK/", "NGT/", "NGR/", "GRY/", "PRC/", "PRG/" };

    static int Main(string[] args)
    {
        string[] files = args.Where(a => !a.StartsWith("-")).ToArray();
        if (files.Length != 3)
        {
            Console.Error.WriteLine("usage: imgkap <image> <header> <kap> [-n]");
            return 2;
        }
        try
        {
            Convert(files[0], files[1], files[2]);
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("imgkap stand-in: " + e.Message);
            return 1;
        }
    }

    static void Convert(string imagePath, string headerPath, string kapPath)
    {
        int width, height;
        int[] pixels;
        using (var image = new Bitmap(imagePath))
        using (var argb = image.Clone(new Rectangle(0, 0, image.Width, image.Height), PixelFormat.Format32bppArgb))
        {
            width = argb.Width;
            height = argb.Height;
            pixels = new int[width * height];
            BitmapData data = argb.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
                Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * width, width);
            argb.UnlockBits(data);
        }

        // The colours and their pixel counts; while there are more than 127, colours are merged
        // on a coarser grid (one bit less of each of red, green and blue), each group taking the
        // average of its pixels.
        var counts = new Dictionary<int, int>();
        foreach (int p in pixels)
        {
            int rgb = p & 0xFFFFFF;
            counts.TryGetValue(rgb, out int n);
            counts[rgb] = n + 1;
        }
        int shift = 0;
        Func<int, int> group = rgb => (((rgb >> 16 & 0xFF) >> shift) << 16) | (((rgb >> 8 & 0xFF) >> shift) << 8) | ((rgb & 0xFF) >> shift);
        while (counts.Keys.Select(group).Distinct().Count() > 127) shift++;

        var sums = new Dictionary<int, long[]>();
        foreach (var c in counts)
        {
            int key = group(c.Key);
            if (!sums.TryGetValue(key, out long[] s)) sums[key] = s = new long[4];
            s[0] += (long)(c.Key >> 16 & 0xFF) * c.Value;
            s[1] += (long)(c.Key >> 8 & 0xFF) * c.Value;
            s[2] += (long)(c.Key & 0xFF) * c.Value;
            s[3] += c.Value;
        }
        // Colour indexes start at 1, the most used colour first.
        var groups = sums.OrderByDescending(s => s.Value[3]).ToList();
        var index = new Dictionary<int, int>();
        var palette = new List<Color>();
        foreach (var s in groups)
        {
            index[s.Key] = palette.Count + 1;
            long n = s.Value[3];
            palette.Add(Color.FromArgb((int)((s.Value[0] + n / 2) / n), (int)((s.Value[1] + n / 2) / n), (int)((s.Value[2] + n / 2) / n)));
        }
        int depth = 1;
        while ((1 << depth) - 1 < palette.Count) depth++;

        var header = new StringBuilder();
        header.Append("! Written by the imgkap stand-in of MarinePlotter (stubs/ImgKap)\r\n");
        header.Append("VER/3.0\r\n");
        foreach (string line in File.ReadAllLines(headerPath).Select(l => l.TrimEnd()))
        {
            if (line.Length == 0 || line == "!END" || Written.Any(w => line.StartsWith(w, StringComparison.OrdinalIgnoreCase))) continue;
            header.Append(line).Append("\r\n");
        }
        header.Append("OST/1\r\n");
        header.AppendFormat("IFM/{0}\r\n", depth);
        // Day colours as read; dusk at half and night at a quarter of their brightness.
        foreach (var table in new[] { ("RGB", 1.0), ("DAY", 1.0), ("DSK", 0.5), ("NGT", 0.25) })
            for (int i = 0; i < palette.Count; i++)
                header.AppendFormat("{0}/{1},{2},{3},{4}\r\n", table.Item1, i + 1,
                    (int)(palette[i].R * table.Item2), (int)(palette[i].G * table.Item2), (int)(palette[i].B * table.Item2));

        var kap = new List<byte>(Encoding.ASCII.GetBytes(header.ToString())) { 0x1A, 0x00, (byte)depth };
        var offsets = new List<int>();
        for (int y = 0; y < height; y++)
        {
            offsets.Add(kap.Count);
            kap.AddRange(Number(y + 1, 0, 0));
            for (int x = 0; x < width;)
            {
                int colour = index[group(pixels[y * width + x] & 0xFFFFFF)];
                int run = 1;
                while (x + run < width && index[group(pixels[y * width + x + run] & 0xFFFFFF)] == colour) run++;
                kap.AddRange(Number(run - 1, colour, depth));
                x += run;
            }
            kap.Add(0);
        }
        // The index: each row's offset, then the index's own, four bytes each, high byte first.
        offsets.Add(kap.Count);
        foreach (int offset in offsets)
            kap.AddRange(new[] { (byte)(offset >> 24), (byte)(offset >> 16), (byte)(offset >> 8), (byte)offset });
        File.WriteAllBytes(kapPath, kap.ToArray());
    }

    /// <summary>
    /// A row number or a run (its length less one) in 7-bit groups, high group first, bit 7 set
    /// on all but the last byte; the first byte carries the colour in its top depth bits of 7.
    /// </summary>
    static IEnumerable<byte> Number(int value, int colour, int depth)
    {
        int firstBits = 7 - depth;
        var groups = new List<int>();
        while (value >= 1 << firstBits)
        {
            groups.Insert(0, value & 0x7F);
            value >>= 7;
        }
        groups.Insert(0, colour << firstBits | value);
        for (int i = 0; i < groups.Count - 1; i++) groups[i] |= 0x80;
        return groups.Select(g => (byte)g);
    }
}
