// Stand-in for the Unity engine: WWW, a real HTTP request that runs beside the frame loop.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		internal static int pending;

		volatile bool done;
		string errorValue;
		string textValue = "";

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, byte[] postData)
		{
			Interlocked.Increment(ref pending);
			int generation = Engine.generation;
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage response;
					if (postData == null)
						response = await client.GetAsync(url);
					else
					{
						var content = new ByteArrayContent(postData);
						content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
						response = await client.PostAsync(url, content);
					}
					textValue = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode)
						errorValue = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e)
				{
					errorValue = e.Message;
				}
				if (generation == Engine.generation) Interlocked.Decrement(ref pending);
				done = true;
			});
		}

		public bool isDone { get { return done; } }

		public string error { get { return done ? errorValue : null; } }

		public string text { get { return done ? textValue : ""; } }

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}
	}
}
