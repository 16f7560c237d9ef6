// Stand-in for the static map service. It listens on 127.0.0.1 at the port it is given and answers
// a staticmap request with a blank PNG of the asked size times scale, printing each request's
// query. The program reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class MapServer
{
    public static void Main(string[] args)
    {
        Console.WriteLine("map stand-in listening on 127.0.0.1:" + Start(int.Parse(args[0]), Console.Out));
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Serves in the background and returns the port; 0 takes a free one.
    /// </summary>
    public static int Start(int port, TextWriter log)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                using var client = listener.AcceptTcpClient();
                Serve(client.GetStream(), log);
            }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    /// <summary>
    /// The request line holds the whole URL when the server is reached as a proxy.
    /// </summary>
    static void Serve(Stream stream, TextWriter log)
    {
        var reader = new StreamReader(stream, Encoding.ASCII);
        var url = new Uri(new Uri("http://127.0.0.1/"), reader.ReadLine().Split(' ')[1]);
        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
        log.WriteLine(url.Query);

        var query = url.Query.TrimStart('?').Split('&').Select(pair => pair.Split('=', 2))
            .ToDictionary(pair => pair[0], pair => Uri.UnescapeDataString(pair.Length > 1 ? pair[1] : string.Empty));
        byte[] body = null;
        if (url.AbsolutePath.EndsWith("/staticmap") && query.TryGetValue("size", out var size) && query.TryGetValue("scale", out var scale))
        {
            var sides = size.Split('x').Select(side => int.Parse(side) * int.Parse(scale)).ToArray();
            body = BlankPng(sides[0], sides[1]);
        }

        var head = body == null
            ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"
            : $"HTTP/1.1 200 OK\r\nContent-Type: image/png\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n";
        stream.Write(Encoding.ASCII.GetBytes(head));
        if (body != null)
            stream.Write(body);
    }

    static byte[] BlankPng(int width, int height)
    {
        var pixels = new MemoryStream();
        using (var deflate = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            deflate.Write(new byte[(1 + width * 3) * height]);

        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
        Chunk(png, "IDAT", pixels.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream png, string type, byte[] data)
    {
        var typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        png.Write(BigEndian(data.Length));
        png.Write(typed);
        png.Write(BigEndian((int)Crc(typed)));
    }

    static byte[] BigEndian(int value) => BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value));

    static uint Crc(byte[] bytes)
    {
        uint crc = uint.MaxValue;
        foreach (var b in bytes)
        {
            crc ^= b;
            for (int bit = 0; bit < 8; bit++)
                crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        return ~crc;
    }
}
