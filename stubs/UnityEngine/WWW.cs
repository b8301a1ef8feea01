// Stand-in for Unity's WWW (UnityEngine): a real HTTP GET in the background, through the proxy that the
// environment variable WWW_PROXY names (e.g. http://127.0.0.1:8089) when it is set.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		volatile bool _done;
		Task _fetch;

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get; private set; }
		public string data { get { return text; } }
		public string error { get; private set; }
		public bool isDone { get { return _done; } }
		// The frames wait for the answer (at most 10 s), so that a run repeats.
		public override bool keepWaiting { get { _fetch.Wait(10000); return !_done; } }

		public WWW(string url)
		{
			this.url = url;
			_fetch = Task.Run(Fetch);
		}

		async Task Fetch()
		{
			string proxy = Environment.GetEnvironmentVariable("WWW_PROXY");
			try
			{
				using var client = new HttpClient(string.IsNullOrEmpty(proxy) ? new HttpClientHandler()
					: new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true });
				var response = await client.GetAsync(url);
				bytes = await response.Content.ReadAsByteArrayAsync();
				text = Encoding.UTF8.GetString(bytes);
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			_done = true;
		}

		public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s); }
	}
}
