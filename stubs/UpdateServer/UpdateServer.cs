// Stand-in for the update server that the Up 2 Date plugin asks
// (http://www.sectorplanner.example/updatecheck.asp), which cannot be had here.
// It answers POST /updatecheck.asp from a data file of releases (releases.xml beside it, or the
// file given): the releases newer than the posted Version come back as Downloads rows; a missing
// Version, or one the data does not know, comes back as an Error row. It listens on 127.0.0.1 and
// takes requests as an HTTP proxy gets them, so the program reaches it through http_proxy.
//
//   mono UpdateServer.exe [port [releases.xml]]      (port 8123 when none is given)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Xml;

namespace UpdateServer
{
	class UpdateServer
	{
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8123;
			string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "releases.xml");
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("Update server stand-in on 127.0.0.1:{0}, releases from {1}", port, data);
			while (true)
			{
				using (TcpClient client = listener.AcceptTcpClient())
				{
					try
					{
						Serve(client.GetStream(), data);
					}
					catch (IOException)
					{
					}
				}
			}
		}

		static void Serve(NetworkStream stream, string data)
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string first = reader.ReadLine();
			if (first == null)
				return;
			string[] request = first.Split(' ');
			int length = 0;
			string line;
			while ((line = reader.ReadLine()) != null && line != "")
			{
				if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
					length = int.Parse(line.Substring(15).Trim());
			}
			char[] body = new char[length];
			int read = 0;
			while (read < length)
				read += reader.Read(body, read, length - read);

			string status = "200 OK";
			string answer = "";
			if (request[0] == "POST" && request[1].EndsWith("/updatecheck.asp"))
				answer = Answer(new string(body), data);
			else
				status = "404 Not Found";
			byte[] content = Encoding.UTF8.GetBytes(answer);
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: "
				+ content.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(content, 0, content.Length);
		}

		/// <summary>
		/// The Up2DateData document for a posted form such as "Version=1.2.0&amp;LastNewsID=0".
		/// </summary>
		static string Answer(string form, string data)
		{
			string posted = null;
			foreach (string field in form.Split('&'))
			{
				string[] pair = field.Split('=');
				if (pair.Length == 2 && pair[0] == "Version" && pair[1] != "")
					posted = Uri.UnescapeDataString(pair[1].Replace('+', ' '));
			}
			XmlDocument releases = new XmlDocument();
			releases.Load(data);
			XmlNodeList all = releases.SelectNodes("/Releases/Release");

			bool known = false;
			foreach (XmlElement release in all)
			{
				if (release.GetAttribute("Version") == posted)
					known = true;
			}
			StringBuilder xml = new StringBuilder("<Up2DateData xmlns=\"http://updates.example/Up2Date.xsd\">");
			if (!known)
			{
				xml.AppendFormat("<Error><Description>{0}</Description></Error>",
					SecurityElement.Escape(posted == null ? "No version was posted." : "Version " + posted + " is not a known release."));
			}
			else
			{
				foreach (XmlElement release in all)
				{
					if (new Version(release.GetAttribute("Version")) > new Version(posted))
					{
						xml.AppendFormat("<Downloads><DownloadID>{0}</DownloadID><Title>{1}</Title><Version>{2}</Version><ReleaseDate>{3}</ReleaseDate><VIPOnly>{4}</VIPOnly></Downloads>",
							release.GetAttribute("DownloadID"), SecurityElement.Escape(release.GetAttribute("Title")), release.GetAttribute("Version"),
							release.GetAttribute("ReleaseDate"), release.GetAttribute("VIPOnly"));
					}
				}
			}
			return xml.Append("</Up2DateData>").ToString();
		}
	}
}
