// Stand-in for the Unity engine's WWW and WWWForm: real HTTP through HttpWebRequest, so that the
// process's proxy setting applies. The request is made when the WWW is made, so a run repeats frame
// for frame; the coroutine that yields it resumes on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();
		public Hashtable headers { get; private set; }

		public WWWForm()
		{
			headers = new Hashtable();
			headers["Content-Type"] = "application/x-www-form-urlencoded";
		}

		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? string.Empty));
		}
		public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly Dictionary<string, AssetBundle> cache = new Dictionary<string, AssetBundle>();
		byte[] responseBytes = new byte[0];
		AssetBundle bundle;

		public string url { get; private set; }
		public string error { get; private set; }
		/// <summary>
		/// Always true because Send finished in the constructor; Unity's isDone and progress change
		/// while the download runs.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public float uploadProgress { get { return 1f; } }
		public Dictionary<string, string> responseHeaders { get; private set; }
		public override bool keepWaiting { get { return false; } }

		public WWW(string url) : this(url, null, (Hashtable)null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, (Hashtable)null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, ToTable(headers)) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			responseHeaders = new Dictionary<string, string>();
			Send(postData, headers);
		}

		static Hashtable ToTable(Dictionary<string, string> headers)
		{
			var table = new Hashtable();
			if (headers != null) foreach (var pair in headers) table[pair.Key] = pair.Value;
			return table;
		}

		void Send(byte[] postData, Hashtable headers)
		{
			try
			{
				var request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = postData == null ? "GET" : "POST";
				request.Timeout = 30000;
				if (headers != null)
					foreach (DictionaryEntry h in headers)
					{
						string name = h.Key.ToString(), value = h.Value == null ? string.Empty : h.Value.ToString();
						if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = value;
						else if (name.Equals("User-Agent", StringComparison.OrdinalIgnoreCase)) request.UserAgent = value;
						else request.Headers[name] = value;
					}
				if (postData != null)
				{
					if (request.ContentType == null) request.ContentType = "application/x-www-form-urlencoded";
					request.ContentLength = postData.Length;
					using (Stream s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				using (var response = (HttpWebResponse)request.GetResponse()) Read(response);
			}
			catch (WebException e)
			{
				var response = e.Response as HttpWebResponse;
				if (response == null) { error = e.Message; return; }
				using (response)
				{
					error = (int)response.StatusCode + " " + response.StatusDescription;
					Read(response);
				}
			}
			catch (Exception e) when (e is UriFormatException || e is NotSupportedException)
			{
				error = e.Message;
			}
		}

		void Read(HttpWebResponse response)
		{
			foreach (string key in response.Headers.AllKeys) responseHeaders[key.ToUpperInvariant()] = response.Headers[key];
			responseHeaders["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.StatusDescription;
			using (Stream s = response.GetResponseStream())
			using (var memory = new MemoryStream())
			{
				s.CopyTo(memory);
				responseBytes = memory.ToArray();
			}
		}

		public string text { get { return Encoding.UTF8.GetString(responseBytes); } }
		public byte[] bytes { get { return responseBytes; } }
		public int size { get { return responseBytes.Length; } }

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(responseBytes);
				return t;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && error == null) bundle = AssetBundle.FromBytes(url, responseBytes);
				return bundle;
			}
		}

		/// <summary>A bundle kept by url and version, as the engine's cache keeps it; downloaded only when new.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			// Kept in memory for this process only, where Unity's cache stays on disk across runs.
			string key = url + "#" + version;
			AssetBundle kept;
			if (cache.TryGetValue(key, out kept) && kept)
				return new WWW(kept, url);
			var www = new WWW(url);
			if (www.error == null) cache[key] = www.assetBundle;
			return www;
		}

		WWW(AssetBundle kept, string url)
		{
			this.url = url;
			bundle = kept;
			responseHeaders = new Dictionary<string, string>();
		}

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e) { return System.Web.HttpUtility.UrlEncode(s ?? string.Empty, e); }
		public static string UnEscapeURL(string s) { return System.Web.HttpUtility.UrlDecode(s ?? string.Empty, Encoding.UTF8); }

		/// <summary>
		/// Does nothing here; Unity's Dispose aborts a download in progress and frees its data.
		/// </summary>
		public void Dispose() { }
	}
}
