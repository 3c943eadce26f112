// Stand-in for Unity's WWW: a real HTTP GET. The setting TH_WWW_SERVER (default http://127.0.0.1:8765) replaces
// the scheme and host of every request, since this machine has no internet. Response header keys are upper-case.
// A coroutine that yields a WWW waits for the answer (at most 5 s). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		Task task;

		public string url { get; private set; }
		public string error { get; private set; }
		public string text { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }

		public WWW(string _url)
		{
			var server = Environment.GetEnvironmentVariable("TH_WWW_SERVER") ?? "http://127.0.0.1:8765";
			var uri = new Uri(_url);
			url = server.TrimEnd('/') + uri.PathAndQuery;
			responseHeaders = new Dictionary<string, string>();
			task = fetch();
		}

		async Task fetch()
		{
			try
			{
				using (var response = await client.GetAsync(url))
				{
					foreach (var h in response.Headers)
						responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in response.Content.Headers)
						responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		internal void wait()
		{
			task.Wait();
		}

		public void Dispose() { }
	}
}
