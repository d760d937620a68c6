// Stand-in for the web ad server: a small HTTP server on 127.0.0.1 that serves the banner it was
// given for its slot and 404 for other slots. Runs reach it as their HTTP proxy, so it reads
// requests in proxy form (absolute URI).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public class WebAdServer
{
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    private readonly string slot;
    private readonly string banner;

    public WebAdServer(string slot, string banner)
    {
        this.slot = slot;
        this.banner = banner;
        listener.Start();
        new Thread(serve) { IsBackground = true }.Start();
    }

    public Uri Address
    {
        get { return new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/"); }
    }

    private void serve()
    {
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream);
                string[] requestLine = reader.ReadLine().Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                bool known = HttpUtility.ParseQueryString(new Uri(requestLine[1]).Query)["slot"] == slot;
                byte[] body = Encoding.UTF8.GetBytes(known ? banner : "unknown slot");
                byte[] head = Encoding.ASCII.GetBytes((known ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") +
                    "\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }
}
