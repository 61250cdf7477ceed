// Stand-in for the Unity engine: WWW sends a real HTTP request (a form as a POST, else a GET) and is yielded from a coroutine until done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW
	{
		/// <summary>
		/// A request here fails with an error after 30 seconds; Unity's WWW sets no time limit.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		volatile bool done;
		string mText = string.Empty;
		string mError;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Task.Run(() => Send(form));
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string text { get { return mText; } }
		public string error { get { return mError; } }

		async Task Send(WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null
					? await client.GetAsync(url).ConfigureAwait(false)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
				mText = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				mError = e.Message;
			}
			done = true;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
