// Stand-in for Unity's WWW. This machine has no internet: without the setting TH_WWW_SERVER it answers every request
// itself, as the game's web server would (success, a DATE header with this machine's time, an empty text); with it,
// a real HTTP GET to that server, whose scheme and host replace the request's. Response header keys are upper-case.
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
			var server = Environment.GetEnvironmentVariable("TH_WWW_SERVER");
			responseHeaders = new Dictionary<string, string>();
			if (server == null)
			{
				url = _url;
				responseHeaders["DATE"] = DateTime.UtcNow.ToString("r");
				text = "";
				task = Task.CompletedTask;
				return;
			}
			url = server.TrimEnd('/') + new Uri(_url).PathAndQuery;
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
