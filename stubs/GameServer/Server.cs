// Stand-in for the game's server: an HTTP listener on 127.0.0.1 that hands POST /june/<Call> and
// POST /dash/<Call> (a JSON object of named arguments) to the matching method of JuneApi or DashApi
// and answers {"error": bool, "msg": string, "result": ...}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class Server
	{
		public const int DefaultPort = 5087;

		HttpListener m_Listener;
		Thread m_Thread;
		readonly object m_Lock = new object();

		public World World { get; private set; }
		public int Port { get; private set; }

		public Server()
		{
			World = new World();
		}

		/// <summary>
		/// Port from --port N, else from GAME_SERVER_URL, else the default.
		/// </summary>
		public static int PortFrom(string[] args)
		{
			int i = Array.IndexOf(args, "--port");
			if (i >= 0 && i + 1 < args.Length)
				return int.Parse(args[i + 1]);
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (!string.IsNullOrEmpty(url))
				return new Uri(url).Port;
			return DefaultPort;
		}

		public void Start(int port)
		{
			Port = port;
			m_Listener = new HttpListener();
			m_Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
			m_Listener.Start();
			m_Thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			m_Thread.Start();
		}

		public void Stop()
		{
			if (m_Listener != null)
			{
				m_Listener.Close();
				m_Listener = null;
			}
		}

		void Loop()
		{
			HttpListener listener = m_Listener;
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
			}
		}

		void Answer(HttpListenerContext ctx)
		{
			int code = 200;
			string text;
			try
			{
				string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				lock (m_Lock)
				{
					text = Handle(ctx.Request.Url.AbsolutePath, body);
				}
			}
			catch (Exception e)
			{
				code = 500;
				text = Reply(true, e.Message, new Dictionary<string, object>());
			}
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			try
			{
				ctx.Response.StatusCode = code;
				ctx.Response.ContentType = "application/json";
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
			catch (Exception)
			{
				// Stopped while answering: the caller's connection is gone.
			}
		}

		/// <summary>
		/// Runs one call: path "/june/PlayerRegister" or "/dash/SessionCreate", body a JSON object.
		/// </summary>
		public string Handle(string path, string body)
		{
			string[] parts = path.Trim('/').Split('/');
			object api = null;
			if (parts.Length == 2 && parts[0] == "june")
				api = new JuneApi(World);
			else if (parts.Length == 2 && parts[0] == "dash")
				api = new DashApi(World);
			MethodInfo method = api == null ? null : api.GetType().GetMethod(parts[1], new Type[] { typeof(Req) });
			if (method == null)
				return Reply(true, "Unknown endpoint " + path, new Dictionary<string, object>());

			Req req = new Req(string.IsNullOrEmpty(body) ? null : Json.Parse(body) as Dictionary<string, object>);
			try
			{
				object result = method.Invoke(api, new object[] { req });
				return Reply(false, req.Message, result);
			}
			catch (TargetInvocationException e) when (e.InnerException is ApiError)
			{
				ApiError error = (ApiError)e.InnerException;
				return Reply(true, error.Message, error.Result ?? new Dictionary<string, object>());
			}
		}

		static string Reply(bool error, string message, object result)
		{
			return Json.Write(new Dictionary<string, object> { { "error", error }, { "msg", message ?? string.Empty }, { "result", result } });
		}
	}
}
