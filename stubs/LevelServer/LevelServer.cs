// Stand-in for the game's level server (levels.php, upload.php, download.php, vote.php): a plain in-memory HTTP server for local runs and tests, not the real service.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace LevelServer
{
	public class LevelServerHost : IDisposable
	{
		class Level
		{
			public string Name, Data, PlayerPos;
			public long Seq;
			public int Likes, Dislikes;
			public int Rating => Likes + Dislikes == 0 ? 0 : Likes * 100 / (Likes + Dislikes);
		}

		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, Level> levels = new Dictionary<string, Level>();
		readonly object gate = new object();
		long nextSeq;
		Thread loop;

		public LevelServerHost(int port)
		{
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			loop = new Thread(Serve) { IsBackground = true, Name = "LevelServer" };
			loop.Start();
		}

		public void Stop()
		{
			if (!listener.IsListening)
				return;
			listener.Stop();
			listener.Close();
		}

		public void Dispose() => Stop();

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch (Exception) { return; } // listener stopped
				try
				{
					lock (gate)
						Handle(ctx);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("level server: " + e.Message);
					try { ctx.Response.Abort(); } catch { }
				}
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			string body;
			using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			NameValueCollection form = HttpUtility.ParseQueryString(body);
			string path = ctx.Request.Url.AbsolutePath;
			string reply;
			switch (path.Substring(path.LastIndexOf('/') + 1))
			{
				case "levels.php": reply = List(form["myform_category"], form["myform_from"]); break;
				case "upload.php": reply = Upload(form["myform_name"], form["myform_level"], form["myform_playerpos"]); break;
				case "download.php": reply = Download(form["myform_name"]); break;
				case "vote.php": reply = Vote(form["myform_name"], form["myform_opinion"]); break;
				default:
					ctx.Response.StatusCode = 404;
					ctx.Response.Close();
					return;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			ctx.Response.StatusCode = 200;
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		string List(string category, string fromText)
		{
			int from;
			if (!int.TryParse(fromText, out from) || from < 0)
				from = 0;
			IEnumerable<Level> ordered = category == "Best Rated"
				? levels.Values.OrderByDescending(l => l.Rating).ThenByDescending(l => l.Seq)
				: levels.Values.OrderByDescending(l => l.Seq);
			List<Level> page = ordered.Skip(from).Take(10).ToList();
			var sb = new StringBuilder();
			foreach (Level l in page)
				sb.Append(l.Name).Append('\t').Append(l.Rating).Append('|');
			sb.Append(levels.Count > from + page.Count ? "*true" : "*false");
			return sb.ToString();
		}

		string Upload(string name, string data, string playerPos)
		{
			name = name ?? "";
			if (levels.ContainsKey(name))
				return "Name already in use.";
			levels[name] = new Level { Name = name, Data = data ?? "", PlayerPos = playerPos ?? "", Seq = ++nextSeq };
			return "success";
		}

		string Download(string name)
		{
			Level l;
			if (name == null || !levels.TryGetValue(name, out l))
				return "Level not found.";
			return l.Data + "*" + l.PlayerPos;
		}

		string Vote(string name, string opinion)
		{
			Level l;
			if (name == null || !levels.TryGetValue(name, out l))
				return "Level not found.";
			if (opinion == "like")
				l.Likes++;
			else
				l.Dislikes++;
			return "Thanks for voting!";
		}
	}
}
