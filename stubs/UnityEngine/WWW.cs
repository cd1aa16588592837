// Stand-in for the Unity engine (UnityEngine): the legacy WWW class, real HTTP through System.Net.Http on a background task.
// Environment variable UNITY_STUB_HOST_MAP="host=addr:port,host2=addr2:port2" sends a named host's requests to
// http://addr:port instead (same path and query); other hosts are asked as they are.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		private static readonly System.Net.Http.HttpClient s_Client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private static readonly List<WWW> s_Pending = new List<WWW>();

		private readonly string m_Url;
		private readonly Task m_Task;
		private volatile bool m_Done;
		private byte[] m_Bytes = new byte[0];
		private string m_Error;
		private Dictionary<string, string> m_Headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			m_Task = Task.Run(() => request(postData, headers));
			lock(s_Pending)
			{
				s_Pending.Add(this);
			}
		}

		public bool isDone
		{
			get { return m_Done; }
		}

		public float progress
		{
			// Only 0 or 1 here; Unity's WWW reports fractional download progress.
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

		// Header names as sent, and STATUS holding the status line, e.g. "HTTP/1.1 200 OK".
		public Dictionary<string, string> responseHeaders
		{
			get { return m_Done ? m_Headers : new Dictionary<string, string>(); }
		}

		public Texture2D textureNonReadable
		{
			get
			{
				// Only the width and height are read from a PNG header; any other format, such as
				// the JPEG that Unity's WWW also decodes, gives the 8×8 texture.
				Texture2D texture = Resources.textureFromPng(bytes);
				texture.name = m_Url;
				texture.resourcePath = m_Url;
				return texture;
			}
		}

		public static string EscapeURL(string s, Encoding e)
		{
			return System.Web.HttpUtility.UrlEncode(s, e);
		}

		private async Task request(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage message = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, redirect(m_Url));
				if(postData != null)
				{
					message.Content = new ByteArrayContent(postData);
					message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if(headers != null)
				{
					foreach(KeyValuePair<string, string> header in headers)
					{
						if(message.Content != null && header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							message.Content.Headers.Remove(header.Key);
							message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
						else
						{
							message.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
					}
				}
				using(HttpResponseMessage response = await s_Client.SendAsync(message).ConfigureAwait(false))
				{
					Dictionary<string, string> map = new Dictionary<string, string>();
					int code = (int)response.StatusCode;
					map["STATUS"] = string.Format("HTTP/{0}.{1} {2} {3}", response.Version.Major, response.Version.Minor, code, response.ReasonPhrase);
					foreach(KeyValuePair<string, IEnumerable<string>> header in response.Headers)
					{
						map[header.Key] = string.Join(", ", header.Value);
					}
					foreach(KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
					{
						map[header.Key] = string.Join(", ", header.Value);
					}
					m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					m_Headers = map;
					if(code >= 400)
					{
						m_Error = code + " " + response.ReasonPhrase;
					}
				}
			}
			catch(Exception exception)
			{
				m_Error = exception.InnerException != null ? exception.InnerException.Message : exception.Message;
				m_Bytes = new byte[0];
				m_Headers = new Dictionary<string, string>();
			}
			m_Done = true;
		}

		private static string redirect(string url)
		{
			string setting = Environment.GetEnvironmentVariable("UNITY_STUB_HOST_MAP");
			if(string.IsNullOrEmpty(setting) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
			{
				return url;
			}
			foreach(string pair in setting.Split(','))
			{
				string[] parts = pair.Split('=');
				if(parts.Length == 2 && string.Equals(parts[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
				{
					return "http://" + parts[1].Trim() + uri.PathAndQuery;
				}
			}
			return url;
		}

		// Finish every request in flight (each is bounded by the client's timeout).
		internal static void waitPending()
		{
			WWW[] pending;
			lock(s_Pending)
			{
				pending = s_Pending.ToArray();
				s_Pending.Clear();
			}
			foreach(WWW www in pending)
			{
				try
				{
					www.m_Task.Wait();
				}
				catch(AggregateException)
				{
				}
			}
		}

		internal static void reset()
		{
			waitPending();
		}
	}
}
