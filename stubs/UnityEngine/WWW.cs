// Stands in for the Unity engine's API: WWW and WWWForm (real HTTP through System.Net.Http) and
// AssetBundle (a downloaded bundle's bytes are kept as its main asset, a TextAsset; nothing else
// inside a bundle can be read without the engine).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = true });

		readonly string m_Url;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		AssetBundle m_AssetBundle;
		bool m_WantsBundle;

		/// GET url.
		public WWW(string url) : this(url, null, null) { }
		/// POST postData (application/x-www-form-urlencoded unless a header says otherwise).
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			HttpRequestMessage request;
			try
			{
				request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
			}
			catch (Exception e)
			{
				m_Error = e.Message;
				m_Task = Task.CompletedTask;
				return;
			}
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (request.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
					if (request.Content != null)
					{
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			m_Task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token).ConfigureAwait(false))
				{
					Dictionary<string, string> headers = new Dictionary<string, string>();
					headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					IEnumerable<string> cookies;
					if (response.Headers.TryGetValues("Set-Cookie", out cookies))
					{
						string last = null;
						foreach (string c in cookies) last = c;
						headers["SET-COOKIE"] = last;
					}
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					m_ResponseHeaders = headers;
					m_Bytes = body;
					if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (OperationCanceledException) { m_Error = "Request aborted"; }
			catch (Exception e) { m_Error = e.InnerException != null ? e.InnerException.Message : e.Message; }
		}

		/// GET url; the engine's version cache is not kept, every call downloads.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW www = new WWW(url);
			www.m_WantsBundle = true;
			return www;
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Task.IsCompleted; } }
		/// <summary>
		/// Progress stays 0 until the request completes and then jumps to 1, while Unity's WWW
		/// reports fractional progress during the download.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { Wait(); return m_Bytes; } }
		public string text { get { Wait(); return Encoding.UTF8.GetString(m_Bytes); } }
		public Dictionary<string, string> responseHeaders { get { return isDone ? m_ResponseHeaders : new Dictionary<string, string>(); } }

		public AssetBundle assetBundle
		{
			get
			{
				Wait();
				if (m_Error != null) return null;
				if (m_AssetBundle == null)
				{
					TextAsset main = new TextAsset(m_Bytes);
					main.name = System.IO.Path.GetFileNameWithoutExtension(new Uri(m_Url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(m_Url).AbsolutePath : m_Url);
					m_AssetBundle = new AssetBundle(main);
				}
				return m_AssetBundle;
			}
		}

		void Wait()
		{
			try { m_Task.Wait(); } catch (AggregateException) { }
		}

		public void Dispose()
		{
			if (!m_Task.IsCompleted) m_Cancel.Cancel();
		}
	}

	public sealed class WWWForm
	{
		List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		/// The fields, application/x-www-form-urlencoded in UTF-8.
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_Fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(System.Net.WebUtility.UrlEncode(f.Key)).Append('=').Append(System.Net.WebUtility.UrlEncode(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	public sealed class AssetBundle : Object
	{
		Object m_MainAsset;
		internal AssetBundle(Object mainAsset) { m_MainAsset = mainAsset; }
		public Object mainAsset { get { return m_MainAsset; } }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && m_MainAsset != null) m_MainAsset.m_Destroyed = true;
			m_Destroyed = true;
		}
	}
}
