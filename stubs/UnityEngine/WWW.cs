// Stand-in for the Unity 4 engine (UnityEngine.dll), which can't run here: WWW, a real HTTP GET or form POST,
// finished before the constructor returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null)
					request.Content = new FormUrlEncodedContent(form.fields);
				using (HttpResponseMessage response = client.Send(request))
				{
					text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				text = string.Empty;
				error = e.Message;
			}
		}

		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		// No job loads images: the stand-in leaves the texture blank.
		public void LoadImageIntoTexture(Texture2D texture) { }

		public void Dispose() { }
	}
}
