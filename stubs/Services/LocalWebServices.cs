// Stand-in for the game's two web servers: the web time server that ServerTime reads (time.asp) and
// the Alipay order server that ZFB reads (CheckOrder.php, service/webservice.php). One small HTTP
// responder on 127.0.0.1 at a free port. It is a billing stand-in: no order is ever paid.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class LocalWebServices
{
	static readonly object sLock = new object();
	static TcpListener sListener;
	static string sBase;

	/// <summary>Starts the responder once per process; returns its base URL, "http://127.0.0.1:port/".</summary>
	public static string Start()
	{
		lock (sLock)
		{
			if (sBase != null) return sBase;
			sListener = new TcpListener(IPAddress.Loopback, 0);
			sListener.Start();
			int port = ((IPEndPoint)sListener.LocalEndpoint).Port;
			sBase = "http://127.0.0.1:" + port.ToString(CultureInfo.InvariantCulture) + "/";
			var thread = new Thread(AcceptLoop) { IsBackground = true, Name = "LocalWebServices" };
			thread.Start();
			return sBase;
		}
	}

	static void AcceptLoop()
	{
		while (true)
		{
			TcpClient client;
			try { client = sListener.AcceptTcpClient(); }
			catch (SocketException) { continue; }
			catch (ObjectDisposedException) { return; }
			Task.Run(() => Serve(client));
		}
	}

	static void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				client.ReceiveTimeout = 5000;
				client.SendTimeout = 5000;
				NetworkStream stream = client.GetStream();
				string requestLine = ReadHead(stream);
				if (requestLine == null) return;
				string[] parts = requestLine.Split(' ');
				string target = parts.Length > 1 ? parts[1] : "/";
				int q = target.IndexOf('?');
				string path = q >= 0 ? target.Substring(0, q) : target;

				int status = 200;
				string type = "text/plain; charset=utf-8";
				string body;
				if (path == "/time.asp")
					body = TimeBody(DateTime.Now);
				else if (path == "/CheckOrder.php")
				{
					body = "-1";
					Console.WriteLine("order server: " + target + " -> -1 (nothing is paid)");
				}
				else if (path == "/service/webservice.php")
				{
					type = "text/html; charset=utf-8";
					body = "<html><head><meta charset=\"utf-8\"><title>Payment</title></head>"
						+ "<body><p>Payment is not available here.</p></body></html>";
				}
				else
				{
					status = 404;
					body = "Not Found";
				}
				bool head = parts.Length > 0 && parts[0] == "HEAD";
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				string header = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n"
					+ "Content-Type: " + type + "\r\n"
					+ "Content-Length: " + bytes.Length + "\r\n"
					+ "Connection: close\r\n\r\n";
				byte[] headerBytes = Encoding.ASCII.GetBytes(header);
				stream.Write(headerBytes, 0, headerBytes.Length);
				if (!head) stream.Write(bytes, 0, bytes.Length);
				stream.Flush();
			}
			catch (IOException) { }
			catch (SocketException) { }
		}
	}

	// Reads the request's head up to its blank line; returns the request line, or null.
	static string ReadHead(NetworkStream stream)
	{
		var head = new StringBuilder();
		int b;
		while ((b = stream.ReadByte()) >= 0 && head.Length < 16384)
		{
			head.Append((char)b);
			int n = head.Length;
			if (n >= 4 && head[n - 4] == '\r' && head[n - 3] == '\n' && head[n - 2] == '\r' && head[n - 1] == '\n') break;
			if (n >= 2 && head[n - 2] == '\n' && head[n - 1] == '\n') break;
		}
		string text = head.ToString();
		int end = text.IndexOf('\n');
		string line = (end >= 0 ? text.Substring(0, end) : text).TrimEnd('\r');
		return line.Length == 0 ? null : line;
	}

	/// <summary>The present local time as "key=value;" pairs.</summary>
	static string TimeBody(DateTime now)
	{
		return "nyear=" + now.Year + ";nmonth=" + now.Month + ";nday=" + now.Day + ";nwday=" + (int)now.DayOfWeek
			+ ";nhrs=" + now.Hour + ";nmin=" + now.Minute + ";nsec=" + now.Second + ";";
	}
}
