// Stand-in for Unity: WWW, a GET through one shared HttpClient (so http_proxy applies) or a file:// read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Starts the download when made; isDone turns true once the whole response is in.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static HttpClient http;
		private static readonly List<Task> pending = new List<Task>();
		private volatile bool done;
		private byte[] data = new byte[0];
		private string err;

		private readonly string url;

		public WWW(string url)
		{
			this.url = url;
			var task = Task.Run(Fetch);
			lock (pending) pending.Add(task);
			task.ContinueWith(t => { lock (pending) pending.Remove(t); });
		}

		private async Task Fetch()
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) data = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring("file://".Length)));
				else
				{
					if (http == null) http = new HttpClient();
					using (var response = await http.GetAsync(url))
					{
						data = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) err = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				err = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public override bool keepWaiting { get { return !done; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public int size { get { return bytes.Length; } }
		public string text { get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); } }

		/// <summary>An AudioClip from the downloaded bytes; its length comes from the MP3 frame headers.</summary>
		public AudioClip GetAudioClipCompressed(bool threeD, AudioType audioType)
		{
			var clip = AudioClip.FromBytes(bytes, audioType);
			clip.name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath);
			return clip;
		}

		public void Dispose() { }

		/// <summary>Blocks until every download in flight has finished or the time is up; true if none is left.</summary>
		internal static bool AwaitPending(TimeSpan timeout)
		{
			Task[] tasks;
			lock (pending) tasks = pending.ToArray();
			return tasks.Length == 0 || Task.WaitAll(tasks, timeout);
		}

		internal static bool AnyPending { get { lock (pending) return pending.Count > 0; } }

		/// <summary>The next request makes a new client, reading the proxy setting afresh.</summary>
		internal static void ResetClient() { http = null; }
	}
}
