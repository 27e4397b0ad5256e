// Stands in for Unity's web access (UnityWebRequest, download handlers, WWW): real HTTP via HttpClient, or file reads, polled by the player loop.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
	// One GET on a worker thread; the main thread reads it once the task has finished.
	internal sealed class Transfer
	{
		/// <summary>
		/// Every transfer here is cut off after two minutes and then reports "Request timeout",
		/// whereas a Unity UnityWebRequest has no timeout unless its timeout property is set.
		/// </summary>
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromMinutes(2) };
		internal long Code;
		internal byte[] Data = new byte[0];
		internal string Error;
		internal Task Task;

		internal static Transfer Start(string url)
		{
			var t = new Transfer();
			foreach (var host in EngineHost.Hosts)
				if (url.StartsWith(host.Key, StringComparison.OrdinalIgnoreCase)) url = host.Value + url.Substring(host.Key.Length);
			t.Task = Task.Run(() => t.Run(url));
			return t;
		}

		async Task Run(string url)
		{
			try
			{
				if (url.StartsWith("file://") || (!url.Contains("://") && File.Exists(url)))
				{
					var path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
					if (File.Exists(path)) Data = File.ReadAllBytes(path);
					else Error = "Cannot connect to destination host";
					return;
				}
				using (var resp = await s_Client.GetAsync(url))
				{
					Code = (long)resp.StatusCode;
					Data = await resp.Content.ReadAsByteArrayAsync();
					if (Code >= 400) Error = "HTTP/1.1 " + Code + " " + resp.ReasonPhrase;
				}
			}
			catch (TaskCanceledException) { Error = "Request timeout"; }
			catch (Exception e) { Error = e.InnerException?.Message ?? e.Message; }
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
		internal override bool Tick() { return webRequest.Poll(); }
	}

	public class UnityWebRequest : IDisposable
	{
		Transfer m_Transfer;
		bool m_Done;

		internal UnityWebRequest(string url, DownloadHandler downloadHandler)
		{
			this.url = url;
			this.downloadHandler = downloadHandler;
		}

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, new DownloadHandlerBuffer()); }

		public string url { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return m_Done; } }
		public bool isNetworkError { get { return m_Done && responseCode == 0 && error != null; } }
		public bool isHttpError { get { return m_Done && responseCode >= 400; } }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var op = new UnityWebRequestAsyncOperation { webRequest = this };
			if (m_Transfer == null) m_Transfer = Transfer.Start(url);
			op.Begin();
			return op;
		}

		// Takes the finished transfer's results on the main thread; false while it is still running.
		internal bool Poll()
		{
			if (m_Done) return true;
			if (!m_Transfer.Task.IsCompleted) return false;
			responseCode = m_Transfer.Code;
			error = m_Transfer.Error;
			downloadHandler?.Receive(m_Transfer.Data);
			m_Done = true;
			return true;
		}

		/// <summary>
		/// This Dispose does nothing, so a running transfer carries on, whereas Unity's Dispose
		/// releases the request and its download handler.
		/// </summary>
		public void Dispose() { }
	}

	public abstract class DownloadHandler
	{
		byte[] m_Data;
		public byte[] data { get { return m_Data; } }
		public string text { get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data); } }
		internal virtual void Receive(byte[] bytes) { m_Data = bytes; }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		Texture2D m_Texture;
		public Texture2D texture { get { return m_Texture; } }
		internal override void Receive(byte[] bytes)
		{
			base.Receive(bytes);
			m_Texture = new Texture2D(2, 2);
			m_Texture.LoadImage(bytes);
		}
		public static Texture2D GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerTexture)?.texture; }
	}

	public static class UnityWebRequestTexture
	{
		public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, new DownloadHandlerTexture()); }
	}
}

namespace UnityEngine
{
	// The old web API: the transfer starts at construction; a coroutine can yield it until done.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly Transfer m_Transfer;
		Texture2D m_Texture;

		public WWW(string url) { this.url = url; m_Transfer = Transfer.Start(url); }

		public string url { get; }
		public bool isDone { get { return m_Transfer.Task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { return isDone ? m_Transfer.Error : null; } }
		public byte[] bytes { get { return isDone ? m_Transfer.Data : new byte[0]; } }
		public int size { get { return bytes.Length; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_Transfer.Data) : ""; } }
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null) { m_Texture = new Texture2D(2, 2); if (isDone) m_Texture.LoadImage(m_Transfer.Data); }
				return m_Texture;
			}
		}
		public void Dispose() { }
	}
}
