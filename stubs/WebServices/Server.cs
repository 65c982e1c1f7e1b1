// Stands in for the game's global highscore and level web services (SOAP 1.1, namespace
// http://www.paddlegame.example/webservices): GetHighscores, SubmitHighscore and SubmitLevel,
// served on 127.0.0.1. It checks no game password.
// Usage: mono WebServices.exe <port> <campaigns folder> <storage folder>
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;

namespace WebServices
{
	public class Server
	{
		const string Ns = "http://www.paddlegame.example/webservices";
		const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

		string campaigns, storeFile;
		XmlDocument store = new XmlDocument();

		static void Main(string[] args)
		{
			Start(args);
			Console.WriteLine("Serving on http://127.0.0.1:" + args[0] + "/");
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// Listens on the port and serves on a background thread.
		/// </summary>
		public static void Start(string[] args)
		{
			Server s = new Server();
			s.campaigns = args[1];
			Directory.CreateDirectory(args[2]);
			s.storeFile = Path.Combine(args[2], "store.xml");
			if (File.Exists(s.storeFile))
				s.store.Load(s.storeFile);
			else
				s.store.LoadXml("<Store/>");
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
			listener.Start();
			new Thread(() => { while (true) s.Serve(listener.GetContext()); }) { IsBackground = true }.Start();
		}

		void Serve(HttpListenerContext ctx)
		{
			XmlDocument req = new XmlDocument();
			req.Load(ctx.Request.InputStream);
			XmlElement call = (XmlElement)req.DocumentElement["Body", SoapNs].FirstChild;

			XmlDocument resp = new XmlDocument();
			resp.LoadXml("<soap:Envelope xmlns:soap='" + SoapNs + "'><soap:Body/></soap:Envelope>");
			XmlElement result = resp.CreateElement(call.LocalName + "Response", Ns);
			resp.DocumentElement.FirstChild.AppendChild(result);
			Add(result, call.LocalName + "Result", Handle(call, result));
			store.Save(storeFile);

			ctx.Response.ContentType = "text/xml; charset=utf-8";
			resp.Save(ctx.Response.OutputStream);
			ctx.Response.Close();
		}

		string Handle(XmlElement call, XmlElement result)
		{
			string name = Arg(call, "campaignName") ?? Arg(call, "levelName");
			if (call.LocalName == "SubmitLevel")
			{
				string user = Arg(call, "userName");
				XmlElement level = Items("Level", "name", name).FirstOrDefault();
				if (level != null && level.GetAttribute("user") != user)
					return "LevelFromOtherUserExists";
				if (level == null)
				{
					level = Add(store.DocumentElement, "Level", null);
					level.SetAttribute("name", name);
					level.SetAttribute("user", user);
				}
				level.InnerText = Arg(call, "levelData");
				return "OK";
			}

			string file = Path.Combine(campaigns, name + ".xml");
			if (!File.Exists(file))
				return "UnknownCampaign";
			XmlDocument campaign = new XmlDocument();
			campaign.Load(file);
			if (int.Parse(Arg(call, "campaignVersion")) < int.Parse(campaign.DocumentElement["CampaignVersion"].InnerText))
				return "OldVersion";
			XmlElement[] scores = Items("Score", "campaign", name).OrderByDescending(e => int.Parse(e.GetAttribute("score"))).ToArray();

			if (call.LocalName == "GetHighscores")
			{
				if (scores.Length == 0)
					return "NoScoreAvailable";
				XmlElement entries = Add(result, "entries", null);
				foreach (XmlElement e in scores.Take(10))
				{
					XmlElement entry = Add(entries, "HighscoreEntry", null);
					Add(entry, "PlayerName", e.GetAttribute("player"));
					Add(entry, "Score", e.GetAttribute("score"));
					Add(entry, "SubmitDate", e.GetAttribute("date"));
				}
				return "OK";
			}

			// SubmitHighscore
			byte[] hash = MD5.Create().ComputeHash(File.ReadAllBytes(file));
			if (Arg(call, "campaignHash") != Convert.ToBase64String(hash))
				return "Cheater";
			string player = Arg(call, "playerName");
			int score = int.Parse(Arg(call, "score"));
			XmlElement old = scores.FirstOrDefault(e => e.GetAttribute("player") == player);
			if (old != null && int.Parse(old.GetAttribute("score")) > score)
				return "NewScoreTooLow";
			if (old != null)
				store.DocumentElement.RemoveChild(old);
			XmlElement s = Add(store.DocumentElement, "Score", null);
			s.SetAttribute("campaign", name);
			s.SetAttribute("player", player);
			s.SetAttribute("score", score.ToString());
			s.SetAttribute("date", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local));
			return "OK";
		}

		XmlElement[] Items(string kind, string attribute, string value)
		{
			return store.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == kind && e.GetAttribute(attribute) == value).ToArray();
		}

		static string Arg(XmlElement call, string name)
		{
			XmlElement e = call[name, Ns];
			return e == null ? null : e.InnerText;
		}

		static XmlElement Add(XmlElement parent, string name, string text)
		{
			XmlElement e = parent.OwnerDocument.CreateElement(name, parent.NamespaceURI);
			if (text != null)
				e.InnerText = text;
			parent.AppendChild(e);
			return e;
		}
	}
}
