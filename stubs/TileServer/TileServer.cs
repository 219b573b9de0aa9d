// Stand-in for an outside web tile server (the kind a MarinePlotter tile source's `servers`/`cmd`
// point at). It listens on the loopback address only and answers GET /{z}/{x}/{y}.png with a plain
// 256 x 256 PNG: one colour per tile (two shades in a checkerboard, darker at higher levels) with a
// one-pixel border, so downloaded tiles are seen to join up and are never "blank". A tile outside
// the z/x/y grid (z above 21, x or y not in 0 .. 2^z - 1) or any other path gets 404 Not Found.
//
//     mono TileServer.exe [port]        (default port 8090, the port of the shipped OpenStreetMap.attribution; runs until killed)
using System;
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
        private Thread thread;

        public TileServer(int port)
        {
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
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

        private static void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string path = context.Request.Url.AbsolutePath;
            byte[] png = null;
            if (TryParseTile(path, out int z, out int x, out int y))
            {
                png = RenderTile(z, x, y);
            }
            Console.WriteLine("{0} {1}", png == null ? 404 : 200, path);
            try
            {
                if (png == null)
                {
                    response.StatusCode = 404;
                }
                else
                {
                    response.StatusCode = 200;
                    response.ContentType = "image/png";
                    response.Headers[HttpResponseHeader.LastModified] = DateTime.UtcNow.ToString("R");
                    response.ContentLength64 = png.Length;
                    response.OutputStream.Write(png, 0, png.Length);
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
            TileServer server = new TileServer(port);
            server.Start();
            Console.WriteLine("Tile server stand-in: http://127.0.0.1:{0}/{{z}}/{{x}}/{{y}}.png", port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
