// Stand-in for Unity: Resources (loading from a folder on disk), TextAsset, Sprite, AudioClip and ResourceRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Loads from the folder RootPath by path without extension: text files as TextAsset, .png as Sprite,
	/// .wav/.mp3 as AudioClip, .prefab as a GameObject template. A missing resource gives null.
	/// </summary>
	public static class Resources
	{
		public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		private static readonly string[] spriteExt = { ".png", ".jpg" }, audioExt = { ".wav", ".mp3", ".ogg" }, prefabExt = { ".prefab" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		private static Object Load(string path, Type type)
		{
			var dir = ResolveDir(Path.GetDirectoryName(path));
			if (dir == null) return null;
			var name = Path.GetFileName(path);
			return Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta"))
				.OrderBy(f => f, StringComparer.Ordinal).Select(f => AsType(LoadFile(f), type)).FirstOrDefault(a => a != null);
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path) }; }

		/// <summary>Everything of type T in the folder (or the one file) at path, by file name.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var dir = ResolveDir(path);
			if (dir == null) return new[] { Load<T>(path) }.Where(a => a != null).ToArray();
			return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => AsType(LoadFile(f), typeof(T))).OfType<T>().ToArray();
		}

		internal static void ClearCache() { cache.Clear(); }

		/// <summary>The folder below RootPath, matching names without regard to case as Unity does.</summary>
		private static string ResolveDir(string relative)
		{
			var dir = RootPath;
			if (!Directory.Exists(dir)) return null;
			foreach (var part in (relative ?? "").Split('/', '\\').Where(p => p.Length > 0))
			{
				dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
				if (dir == null) return null;
			}
			return dir;
		}

		private static Object AsType(Object asset, Type type)
		{
			if (type.IsInstanceOfType(asset)) return asset;
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return null;
		}

		private static Object LoadFile(string file)
		{
			if (cache.TryGetValue(file, out var cached) && cached != null) return cached;
			var ext = Path.GetExtension(file).ToLowerInvariant();
			var name = Path.GetFileNameWithoutExtension(file);
			Object asset;
			if (spriteExt.Contains(ext)) asset = new Sprite();
			else if (audioExt.Contains(ext)) asset = AudioClip.FromBytes(File.ReadAllBytes(file), ext == ".wav" ? AudioType.WAV : AudioType.MPEG);
			else if (prefabExt.Contains(ext)) asset = SceneLoader.LoadPrefab(file);
			else if (ext == ".ttf" || ext == ".otf") asset = new Font();
			else asset = new TextAsset(File.ReadAllBytes(file));
			asset.name = name;
			return cache[file] = asset;
		}
	}

	/// <summary>Resources.LoadAsync's result; done at once.</summary>
	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>A text or binary file from Resources.</summary>
	public class TextAsset : Object
	{
		private readonly byte[] data;

		internal TextAsset(byte[] data) { this.data = data; }

		public byte[] bytes { get { return data; } }

		/// <summary>The bytes as UTF-8, without a byte order mark.</summary>
		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }

		public override string ToString() { return text; }
	}

	/// <summary>An image, known here only by its name.</summary>
	public class Sprite : Object { }

	/// <summary>A sound; only its length (read from the WAV header or the MP3 frame headers) matters here.</summary>
	public class AudioClip : Object
	{
		public float length { get; internal set; }

		internal static AudioClip FromBytes(byte[] data, AudioType type)
		{
			var clip = new AudioClip();
			clip.name = "";
			if (type == AudioType.WAV) clip.ReadWav(data);
			else clip.ReadMp3(data);
			return clip;
		}

		private void ReadWav(byte[] d)
		{
			int byteRate = 0;
			for (int i = 12; i + 8 <= d.Length;)
			{
				string id = Encoding.ASCII.GetString(d, i, 4);
				int size = BitConverter.ToInt32(d, i + 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(d, i + 16);
				else if (id == "data" && byteRate > 0)
				{
					length = Math.Min(size, d.Length - i - 8) / (float)byteRate;
				}
				i += 8 + size + (size & 1);
			}
		}

		private static readonly int[][] bitrates =
		{
			new[] { 0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448 },
			new[] { 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384 },
			new[] { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 },
			new[] { 0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256 },
			new[] { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 }
		};

		/// <summary>Adds up the frames: walks from one MPEG audio frame header to the next.</summary>
		private void ReadMp3(byte[] d)
		{
			int i = 0;
			double seconds = 0;
			if (d.Length > 10 && d[0] == 'I' && d[1] == 'D' && d[2] == '3')
			{
				i = 10 + ((d[6] & 0x7f) << 21 | (d[7] & 0x7f) << 14 | (d[8] & 0x7f) << 7 | (d[9] & 0x7f));
			}
			while (i + 4 <= d.Length)
			{
				int version = (d[i + 1] >> 3) & 3, layer = (d[i + 1] >> 1) & 3, br = d[i + 2] >> 4, sr = (d[i + 2] >> 2) & 3, pad = (d[i + 2] >> 1) & 1;
				if (d[i] != 0xFF || (d[i + 1] & 0xE0) != 0xE0 || version == 1 || layer == 0 || br == 0 || br == 15 || sr == 3)
				{
					i++;
					continue;
				}
				int rate = new[] { 44100, 48000, 32000 }[sr] >> (version == 3 ? 0 : version == 2 ? 1 : 2);
				int table = version == 3 ? 3 - layer : layer == 3 ? 3 : 4;
				int bitrate = bitrates[table][br] * 1000;
				int frameSamples = layer == 3 ? 384 : layer == 2 || version == 3 ? 1152 : 576;
				int size = layer == 3 ? (12 * bitrate / rate + pad) * 4 : frameSamples / 8 * bitrate / rate + pad;
				seconds += frameSamples / (double)rate;
				i += Math.Max(size, 1);
			}
			length = (float)seconds;
		}
	}
}
