// Stand-in for the Unity engine: UnityWebRequest and its DownloadHandler, run on the same HTTP transfer as WWW.
using System;
using System.Net.Http;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		readonly string m_Url, m_Method;
		readonly byte[] m_Body;
		WebTransfer m_Transfer;

		UnityWebRequest(string url, string method, byte[] body)
		{
			m_Url = url;
			m_Method = method;
			m_Body = body;
			downloadHandler = new DownloadHandler(this);
		}

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", null);
		public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, "POST", formData.data);

		public DownloadHandler downloadHandler { get; private set; }
		public bool isDone => m_Transfer != null && m_Transfer.isDone;
		internal byte[] bytes => isDone ? m_Transfer.bytes : null;

		// Sending again drops the transfer under way and starts a new one, so a caller's retries go out.
		public AsyncOperation Send()
		{
			m_Transfer?.Cancel();
			m_Transfer = new WebTransfer(m_Url, new HttpMethod(m_Method), m_Body, "application/x-www-form-urlencoded");
			return new UnityWebRequestAsyncOperation(this);
		}

		public void Dispose() => m_Transfer?.Cancel();
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		readonly UnityWebRequest m_Request;

		internal UnityWebRequestAsyncOperation(UnityWebRequest request) { m_Request = request; }

		internal override bool IsDoneNow() => m_Request.isDone;
	}

	public class DownloadHandler
	{
		readonly UnityWebRequest m_Request;

		internal DownloadHandler(UnityWebRequest request) { m_Request = request; }

		public byte[] data => m_Request.bytes;
		public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
	}
}
