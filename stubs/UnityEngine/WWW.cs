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
		Task _fetch;

		public string data { get; private set; }
		public string error { get; private set; }
		// The frames wait for the answer (at most 10 s), so that a run repeats.
		public override bool keepWaiting { get { return !_fetch.Wait(10000); } }

		public WWW(string url)
		{
			_fetch = Task.Run(() => Fetch(url));
		}

		async Task Fetch(string url)
		{
			string proxy = Environment.GetEnvironmentVariable("WWW_PROXY");
			try
			{
				using var client = new HttpClient(string.IsNullOrEmpty(proxy) ? new HttpClientHandler()
					: new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true });
				var response = await client.GetAsync(url);
				data = Encoding.UTF8.GetString(await response.Content.ReadAsByteArrayAsync());
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s); }
	}
}
