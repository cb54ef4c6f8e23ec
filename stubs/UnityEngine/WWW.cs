// Stand-in for the Unity engine: UnityEngine.WWW, real HTTP (and file://) through System.Net.Http in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<WWW> s_InFlight = new List<WWW>();

		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		volatile bool m_Done;
		Texture2D m_Texture;

		public string url { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			responseHeaders = new Dictionary<string, string>();
			lock (s_InFlight)
				s_InFlight.Add(this);
			m_Task = Task.Run(() => Fetch(url, postData, headers));
		}

		async Task Fetch(string address, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					m_Bytes = File.ReadAllBytes(new Uri(address).LocalPath);
					return;
				}
				// The device here has no network but this machine: a request to any other host fails as offline.
				if (!new Uri(address).IsLoopback)
					throw new HttpRequestException("Network unreachable: " + new Uri(address).Host);
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
				if (postData != null)
					req.Content = new ByteArrayContent(postData);
				string contentType = "application/x-www-form-urlencoded";
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
							contentType = h.Value;
						else
							req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				if (req.Content != null)
					req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				using (HttpResponseMessage resp = await s_Client.SendAsync(req).ConfigureAwait(false))
				{
					m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Dictionary<string, string> rh = new Dictionary<string, string>();
					rh["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers)
						rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers)
						rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					responseHeaders = rh;
					if ((int)resp.StatusCode >= 400)
						m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			finally
			{
				m_Done = true;
				lock (s_InFlight)
					s_InFlight.Remove(this);
			}
		}

		/// <summary>The player loop waits (up to 30 s each) for the requests in flight, so a download lasts one frame of game time.</summary>
		internal static void WaitInFlight()
		{
			WWW[] pending;
			lock (s_InFlight)
				pending = s_InFlight.ToArray();
			foreach (WWW w in pending)
				w.m_Task.Wait(TimeSpan.FromSeconds(30));
		}

		public bool isDone
		{
			get { return m_Done; }
		}

		/// <summary>
		/// Unity reports fractional progress while a download runs; this stub reports only 0 until
		/// the request has finished, then 1.
		/// </summary>
		public float progress
		{
			get { return m_Done ? 1f : 0f; }
		}

		public string error
		{
			get { return m_Done ? m_Error : null; }
		}

		public byte[] bytes
		{
			get { return m_Done ? m_Bytes : new byte[0]; }
		}

		public string text
		{
			get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : string.Empty; }
		}

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null)
				{
					m_Texture = new Texture2D(2, 2);
					if (m_Done)
						m_Texture.LoadImage(m_Bytes);
				}
				return m_Texture;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (m_Done)
				tex.LoadImage(m_Bytes);
		}

		public static string EscapeURL(string s)
		{
			return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8);
		}

		public static string UnEscapeURL(string s)
		{
			return System.Web.HttpUtility.UrlDecode(s, Encoding.UTF8);
		}

		/// <summary>
		/// Unity's Dispose aborts a pending download and frees it; in this stub the body is empty,
		/// so the background request runs on to its end.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_Fields)
				{
					if (sb.Length > 0)
						sb.Append('&');
					sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value ?? string.Empty));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
