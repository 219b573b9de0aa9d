// Stand-in for the outside web servers MarinePlotter reaches. On the tile port (default 8090, the
// port of the shipped tile sources) it is a web tile server: it answers GET /{z}/{x}/{y}.png, and
// the GoogleMaps form /kh?x={x}&y={y}&z={z}, with a plain 256 x 256 PNG: one colour per tile (two
// shades in a checkerboard, darker at higher levels) with a one-pixel border, so downloaded tiles
// are seen to join up and are never "blank". A tile outside the z/x/y grid (z above 21, x or y not
// in 0 .. 2^z - 1) gets 404 Not Found.
// Given a folder, it also answers on port 80 for every name that /etc/hosts maps to 127.0.0.1 (the
// run's private hosts file, stubs/hosts), and any path that is not a tile, on either port, is the
// file <folder>/<host name>/<path>, sent with a Last-Modified header from the file's time, or 404
// Not Found when there is no such file. It listens on the loopback address only.
//
//     mono TileServer.exe [port [folder]]        (runs until killed)
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading;

namespace TileServerStub
{
    public class TileServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;
        private Thread thread;

        public TileServer(int port, string folder)
        {
            this.folder = folder;
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            if (folder == null)
            {
                return;
            }
            // The listener matches the request's host name, so each name mapped here gets a prefix.
            listener.Prefixes.Add("http://127.0.0.1:80/");
            foreach (string line in File.ReadAllLines("/etc/hosts"))
            {
                string[] names = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 1; (names.Length > 1) && (names[0] == "127.0.0.1") && (i < names.Length); i++)
                {
                    listener.Prefixes.Add(string.Format("http://{0}:80/", names[i]));
                }
            }
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            Uri url = context.Request.Url;
            string path = url.AbsolutePath;
            byte[] body = null;
            DateTime modified = DateTime.UtcNow;
            if (TryParseTile(path, out int z, out int x, out int y) || TryParseGoogleTile(path, context.Request.QueryString, out z, out x, out y))
            {
                body = RenderTile(z, x, y);
                response.ContentType = "image/png";
            }
            else if (folder != null)
            {
                string file = Path.GetFullPath(Path.Combine(folder, url.Host, Uri.UnescapeDataString(path).TrimStart('/')));
                if (file.StartsWith(Path.GetFullPath(folder) + Path.DirectorySeparatorChar) && File.Exists(file))
                {
                    body = File.ReadAllBytes(file);
                    modified = File.GetLastWriteTimeUtc(file);
                }
            }
            Console.WriteLine("{0} {1}", body == null ? 404 : 200, url);
            try
            {
                if (body == null)
                {
                    response.StatusCode = 404;
                }
                else
                {
                    response.StatusCode = 200;
                    response.Headers[HttpResponseHeader.LastModified] = modified.ToString("R");
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
            finally
            {
                response.Close();
            }
        }

        /// <summary>
        /// "/z/x/y.png" with z 0 to 21 and x, y inside the level's grid.
        /// </summary>
        private static bool TryParseTile(string path, out int z, out int x, out int y)
        {
            z = x = y = 0;
            string[] parts = path.Trim('/').Split('/');
            if ((parts.Length != 3) || !parts[2].EndsWith(".png", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            if (!int.TryParse(parts[0], out z) || !int.TryParse(parts[1], out x) || !int.TryParse(parts[2].Substring(0, parts[2].Length - 4), out y))
            {
                return false;
            }
            return InGrid(z, x, y);
        }

        /// <summary>
        /// "/kh?...&x=..&y=..&z=.." (the GoogleMaps source's command) with z, x, y inside the grid.
        /// </summary>
        private static bool TryParseGoogleTile(string path, NameValueCollection query, out int z, out int x, out int y)
        {
            z = x = y = 0;
            return (path == "/kh") && int.TryParse(query["z"], out z) && int.TryParse(query["x"], out x) && int.TryParse(query["y"], out y) && InGrid(z, x, y);
        }

        private static bool InGrid(int z, int x, int y)
        {
            if ((z < 0) || (z > 21))
            {
                return false;
            }
            int tiles = 1 << z;
            return (x >= 0) && (x < tiles) && (y >= 0) && (y < tiles);
        }

        private static byte[] RenderTile(int z, int x, int y)
        {
            int shade = 230 - 8 * z;
            Color fill = ((x + y) % 2 == 0) ? Color.FromArgb(shade, shade, 255) : Color.FromArgb(shade, 255, shade);
            using (Bitmap bitmap = new Bitmap(256, 256, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(fill);
                    g.DrawRectangle(Pens.Gray, 0, 0, 255, 255);
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            string folder = args.Length > 1 ? args[1] : null;
            TileServer server = new TileServer(port, folder);
            server.Start();
            Console.WriteLine("Tile server stand-in: http://127.0.0.1:{0}/{{z}}/{{x}}/{{y}}.png", port);
            if (folder != null)
            {
                Console.WriteLine("Web server stand-in: http://<name>/<path> on port 80 is {0}/<name>/<path>", folder);
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
