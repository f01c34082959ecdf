// Stand-in for the Unity engine: UnityEngine.WWW and WWWForm, real HTTP through HttpClient.
// The environment variable UNITY_WWW_HOST (say http://127.0.0.1:8080) replaces the scheme, host and
// port of every http(s) URL, the path and query kept (unset: http://127.0.0.1:8080, never the
// addresses the code names). file:// URLs read the local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		internal HttpContent ToContent() { return new FormUrlEncodedContent(m_fields); }
	}

	public sealed class WWW : IDisposable
	{
		// a kept-alive connection is dropped before the server stand-in's HttpListener closes it (15 s
		// idle), so a request is never sent on a connection that is closing
		static readonly HttpClient s_client = new HttpClient(new SocketsHttpHandler { PooledConnectionIdleTimeout = TimeSpan.FromSeconds(10) });
		readonly Task<(byte[] body, string error)> m_task;
		Texture2D m_texture;

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, form.ToContent()) { }

		// requests whose answer is not in yet (Player.Waiting)
		internal static int s_pending;

		WWW(string url, HttpContent post)
		{
			System.Threading.Interlocked.Increment(ref s_pending);
			m_task = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? ReadFile(url.Substring(7)) : Send(Redirect(url), post);
			m_task.ContinueWith(t => System.Threading.Interlocked.Decrement(ref s_pending), TaskContinuationOptions.ExecuteSynchronously);
		}

		// UNITY_WWW_HOST (by default this machine, port 8080) in place of the URL's scheme://host:port
		internal static string Redirect(string url)
		{
			string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
			if (string.IsNullOrEmpty(host)) host = "http://127.0.0.1:8080";
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u) || (u.Scheme != "http" && u.Scheme != "https")) return url;
			return host.TrimEnd('/') + u.PathAndQuery;
		}

		static Task<(byte[], string)> ReadFile(string path)
		{
			return Task.Run(() =>
			{
				try { return (File.ReadAllBytes(Uri.UnescapeDataString(path)), (string)null); }
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { return (new byte[0], "Couldn't open file " + path); }
			});
		}

		static async Task<(byte[], string)> Send(string url, HttpContent post)
		{
			try
			{
				using (HttpResponseMessage r = post == null ? await s_client.GetAsync(url).ConfigureAwait(false) : await s_client.PostAsync(url, post).ConfigureAwait(false))
				{
					byte[] body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					return (body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
			{
				return (new byte[0], e.Message);
			}
		}

		public bool isDone { get { return m_task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_task.Result.error : null; } }
		public byte[] bytes { get { return isDone ? m_task.Result.body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				if (m_texture == null)
				{
					m_texture = new Texture2D(2, 2);
					m_texture.LoadImage(bytes);
				}
				return m_texture;
			}
		}

		public void Dispose() { }
	}
}
