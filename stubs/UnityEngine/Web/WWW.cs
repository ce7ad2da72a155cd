// Stand-in for the Unity engine: WWW, WWWForm and the background HTTP transfer they (and UnityWebRequest) run on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// One HTTP request run on a worker thread; the game polls isDone.
	internal sealed class WebTransfer
	{
		/// <summary>
		/// The stub gives every transfer a shared client that fails after ten seconds, or three to
		/// connect, unlike Unity's WWW, which sets no timeout.
		/// </summary>
		static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(3) }) { Timeout = TimeSpan.FromSeconds(10) };
		// The transfers not done yet (see Time.Advance).
		internal static int inFlight;

		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		long m_Received, m_Length = -1;

		public byte[] bytes = new byte[0];
		public string error;
		public long responseCode;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : m_Length > 0 ? (float)Interlocked.Read(ref m_Received) / m_Length : 0f; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

		public WebTransfer(string url, HttpMethod method, byte[] body, string contentType)
		{
			Interlocked.Increment(ref inFlight);
			Task.Run(() => Run(url, method, body, contentType));
		}

		// With EngineHost.WebRoot set, its scheme, host and port replace those of the URL.
		public static string MapUrl(string url)
		{
			Uri uri;
			if (string.IsNullOrEmpty(EngineHost.WebRoot) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile)
				return url;
			return EngineHost.WebRoot.TrimEnd('/') + uri.PathAndQuery;
		}

		async Task Run(string url, HttpMethod method, byte[] body, string contentType)
		{
			try
			{
				var request = new HttpRequestMessage(method, MapUrl(url));
				if (body != null)
				{
					request.Content = new ByteArrayContent(body);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				}
				using (var response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
				{
					responseCode = (int)response.StatusCode;
					m_Length = response.Content.Headers.ContentLength ?? -1;
					var buffer = new MemoryStream();
					using (var stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
					{
						var chunk = new byte[16384];
						int read;
						while ((read = await stream.ReadAsync(chunk, 0, chunk.Length, m_Cancel.Token)) > 0)
						{
							buffer.Write(chunk, 0, read);
							Interlocked.Add(ref m_Received, read);
						}
					}
					if (response.IsSuccessStatusCode)
						bytes = buffer.ToArray();
					else
						error = responseCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e is TaskCanceledException && !m_Cancel.IsCancellationRequested ? "Request timeout" : e.Message;
			}
			m_Done = true;
			Interlocked.Decrement(ref inFlight);
		}

		public void Cancel()
		{
			m_Cancel.Cancel();
		}
	}

	public class WWW : IDisposable
	{
		readonly WebTransfer m_Transfer;

		public WWW(string url)
		{
			m_Transfer = new WebTransfer(url, HttpMethod.Get, null, null);
		}

		public bool isDone { get { return m_Transfer.isDone; } }
		public float progress { get { return m_Transfer.progress; } }
		public string error { get { return m_Transfer.isDone ? m_Transfer.error : null; } }
		public byte[] bytes { get { return m_Transfer.bytes; } }
		public string text { get { return m_Transfer.text; } }

		public void Dispose()
		{
			m_Transfer.Cancel();
		}
	}

	public class WWWForm
	{
		readonly List<string> m_Fields = new List<string>();

		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields)); } }
	}
}
