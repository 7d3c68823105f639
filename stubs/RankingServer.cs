// Stand-in for the game's ranking server: serves the scores of scores.txt ("name;score" lines) over HTTP
// on 127.0.0.1, at a port it finds free. GET /top answers the ten best, best first, each "rank;name;score",
// joined by '!'; GET /rank?name=N answers N's "rank;name;score", and 404 for a name it doesn't hold.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class RankingServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string[] ranking;

    public string Url { get; }

    public RankingServer() {
        ranking = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "scores.txt"))
            .Select(line => line.Split(';'))
            .Where(fields => fields.Length == 2)
            .OrderByDescending(fields => int.Parse(fields[1]))
            .Select((fields, i) => (i + 1) + ";" + fields[0] + ";" + fields[1])
            .ToArray();
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
        Console.WriteLine("Ranking server at " + Url);
    }

    public void Dispose() {
        listener.Close();
    }

    private void Serve() {
        while (true) {
            HttpListenerContext context;
            try {
                context = listener.GetContext();
            } catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) {
                return;
            }
            string answer = Answer(context.Request);
            if (answer == null) {
                context.Response.StatusCode = 404;
            } else {
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }
    }

    private string Answer(HttpListenerRequest request) {
        switch (request.Url.AbsolutePath) {
            case "/top":
                return string.Join("!", ranking.Take(10));
            case "/rank":
                return ranking.FirstOrDefault(entry => entry.Split(';')[1] == request.QueryString["name"]);
            default:
                return null;
        }
    }
}
