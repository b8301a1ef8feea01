// Stand-in for the game's code-check server: a small HTTP program on 127.0.0.1 that answers the game's
// check request (GET ...?code=CODE, sent straight or through it as a proxy) with {"result":"ok"} for the
// codes listed in codes.txt beside it, and with a refusal (404) for others.
// Usage: CodeCheckServer [port]   (default 8089)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class CodeCheckServer
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
		var codes = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "codes.txt")).Select(l => l.Trim()).Where(l => l != "").ToHashSet();
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("code-check server on 127.0.0.1:" + port);
		while (true)
		{
			var client = listener.AcceptTcpClient();
			Task.Run(() => Answer(client, codes));
		}
	}

	static void Answer(TcpClient client, System.Collections.Generic.HashSet<string> codes)
	{
		using (client)
		using (var stream = client.GetStream())
		{
			var reader = new StreamReader(stream, Encoding.ASCII);
			string request = reader.ReadLine() ?? "";
			while (!string.IsNullOrEmpty(reader.ReadLine()))
			{
			}
			string target = request.Split(' ').ElementAtOrDefault(1) ?? "";
			int q = target.IndexOf("code=");
			string code = q < 0 ? "" : Uri.UnescapeDataString(target.Substring(q + 5).Split('&')[0]);
			bool ok = codes.Contains(code);
			Console.WriteLine("check " + code + ": " + (ok ? "ok" : "refused"));
			byte[] body = Encoding.UTF8.GetBytes(ok ? "{\"result\":\"ok\"}" : "{\"result\":\"error\"}");
			string head = "HTTP/1.1 " + (ok ? "200 OK" : "404 Not Found") + "\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			stream.Write(body);
		}
	}
}
