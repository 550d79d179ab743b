// Stand-in for the promotion listing service, the country lookup service and the connectivity
// probe's site (not those servers): a small HTTP server on this machine, reached as the WWW proxy.
// It answers from listing.json and ranges.txt beside it; images are blank placeholder pictures.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using StbImageWriteSharp;

/// <summary>
/// Serves HTTP on a loopback port and handles accepted connections on separate tasks: it reads the
/// request line and Host header, rebuilds an absolute URL when the target is a bare path, writes
/// one response and closes. Answers are the listing JSON, a country matched from ranges.txt, an
/// empty page for google.com, a 32×32 white PNG or JPEG for URLs quoted in the listing, or 404.
/// </summary>
public sealed class PromoServer : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly string listing = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "listing.json"));
    readonly string[] ranges = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ranges.txt"));

    /// <summary>The address to give WWW as its proxy.</summary>
    public string Url { get; }

    public PromoServer()
    {
        listener.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        Task.Run(Accept);
    }

    async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Serve(client));
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
            string host = "";
            for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                    host = line.Substring(5).Trim();
            if (requestLine.Length < 2)
                return;
            string target = requestLine[1].StartsWith("http") ? requestLine[1] : "http://" + host + requestLine[1];
            (int status, string type, byte[] body) = Answer(new Uri(target), ((IPEndPoint)client.Client.RemoteEndPoint).Address);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: " + type
                + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }

    (int, string, byte[]) Answer(Uri uri, IPAddress caller)
    {
        string path = Uri.UnescapeDataString(uri.AbsolutePath);
        if (uri.Host == "google.com")
            return (200, "text/html", new byte[0]);
        if (path.StartsWith("/artwork_apps/api/AdvertiseNewApplications/15/"))
            return (200, "application/json", Encoding.UTF8.GetBytes(listing));
        if (path.EndsWith("/ipcity.php"))
            return (200, "application/json", Encoding.UTF8.GetBytes("{\"countryName\": \"" + Country(caller) + "\"}"));
        string url = uri.GetLeftPart(UriPartial.Authority) + path;
        if (path.Length > 1 && listing.Contains("\"" + url + "\""))
            return (200, path.EndsWith(".png") ? "image/png" : "image/jpeg", Placeholder(path.EndsWith(".png")));
        return (404, "text/plain", Encoding.ASCII.GetBytes("not found"));
    }

    /// <summary>A blank white picture.</summary>
    static byte[] Placeholder(bool png)
    {
        byte[] pixels = Enumerable.Repeat((byte)255, 32 * 32 * 3).ToArray();
        var stream = new MemoryStream();
        if (png)
            new ImageWriter().WritePng(pixels, 32, 32, ColorComponents.RedGreenBlue, stream);
        else
            new ImageWriter().WriteJpg(pixels, 32, 32, ColorComponents.RedGreenBlue, stream, 90);
        return stream.ToArray();
    }

    /// <summary>The country of the first range in ranges.txt that holds the IPv4 address.</summary>
    string Country(IPAddress caller)
    {
        uint address = ToNumber(caller.MapToIPv4());
        foreach (string[] row in ranges.Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split(new[] { ' ' }, 3)))
            if (ToNumber(IPAddress.Parse(row[0])) <= address && address <= ToNumber(IPAddress.Parse(row[1])))
                return row[2];
        return "Unknown";
    }

    static uint ToNumber(IPAddress address) { return address.GetAddressBytes().Aggregate(0u, (n, b) => n << 8 | b); }

    public void Dispose() { listener.Stop(); }
}
