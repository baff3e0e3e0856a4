// Stand-in for UnityEngine.Resources and TextAsset (engine not available here): assets are read from
// the Resources folder copied beside the program (src/Resources): text files become TextAssets,
// .png/.jpg images Sprites of the size their header gives (an opaque texture, no pixels decoded),
// .wav files AudioClips whose length the header gives; GameObjects registered with
// Engine.RegisterPrefab are found under their path. Each asset is loaded once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;
		readonly byte[] m_Bytes;

		public TextAsset() : this("") { }

		public TextAsset(string text)
		{
			m_Text = text ?? "";
			m_Bytes = Encoding.UTF8.GetBytes(m_Text);
		}

		internal TextAsset(string text, byte[] bytes)
		{
			m_Text = text;
			m_Bytes = bytes;
		}

		public string text { get { return m_Text; } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return m_Text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			path = Engine.NormalizePath(path);
			GameObject prefab = Engine.GetPrefab(path);
			if (prefab != null && systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
			foreach (string file in FilesFor(path))
			{
				Object asset = OfType(LoadFile(file), systemTypeInstance);
				if (asset != null) return asset;
			}
			return null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] all = LoadAll(path, typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
			return result;
		}

		// Everything in the folder and its subfolders (or the single asset at that path).
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			path = Engine.NormalizePath(path);
			List<Object> list = new List<Object>();
			foreach (string p in Engine.PrefabPathsUnder(path))
			{
				GameObject go = Engine.GetPrefab(p);
				if (go != null && systemTypeInstance.IsInstanceOfType(go)) list.Add(go);
			}
			string dir = Path.Combine(Root, path);
			List<string> files = new List<string>();
			if (Directory.Exists(dir)) files.AddRange(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
			else files.AddRange(FilesFor(path));
			files.Sort(StringComparer.Ordinal);
			foreach (string file in files)
			{
				Object asset = OfType(LoadFile(file), systemTypeInstance);
				if (asset != null) list.Add(asset);
			}
			return list.ToArray();
		}

		public static Object GetBuiltinResource(Type type, string path)
		{
			string key = "builtin:" + type.FullName + ":" + path;
			Object asset;
			if (s_Cache.TryGetValue(key, out asset)) return asset;
			// Each type and path pair gives a new empty instance of that type, named after the
			// path's file name and kept in the cache for later calls, whereas Unity returns its
			// own built-in asset with real content.
			asset = (Object)Activator.CreateInstance(type, true);
			asset.name = Path.GetFileNameWithoutExtension(path);
			s_Cache[key] = asset;
			return asset;
		}

		public static T GetBuiltinResource<T>(string path) where T : Object { return (T)GetBuiltinResource(typeof(T), path); }

		internal static void ClearCache() { s_Cache.Clear(); }

		static List<string> FilesFor(string path)
		{
			List<string> list = new List<string>();
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full);
			string name = Path.GetFileName(full);
			if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) return list;
			foreach (string f in Directory.GetFiles(dir))
				if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) list.Add(f);
			list.Sort(StringComparer.Ordinal);
			return list;
		}

		static Object OfType(Object asset, Type type)
		{
			if (asset == null) return null;
			if (type.IsInstanceOfType(asset)) return asset;
			Sprite sprite = asset as Sprite;
			if (sprite != null && type.IsAssignableFrom(typeof(Texture2D))) return sprite.texture;
			return null;
		}

		static Object LoadFile(string file)
		{
			Object asset;
			if (s_Cache.TryGetValue(file, out asset)) return asset;
			string name = Path.GetFileNameWithoutExtension(file);
			try
			{
				switch (Path.GetExtension(file).ToLowerInvariant())
				{
					case ".txt": case ".json": case ".xml": case ".csv": case ".bytes": case ".html": case ".htm": case ".yaml":
						byte[] bytes = File.ReadAllBytes(file);
						string text;
						using (StreamReader r = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) text = r.ReadToEnd();
						asset = new TextAsset(text, bytes);
						break;
					case ".png": case ".jpg": case ".jpeg":
						int w, h;
						if (!ImageSize(file, out w, out h))
						{
							Debug.LogWarning("Resources: can't read the image size of " + file);
							w = h = 1;
						}
						Texture2D texture = new Texture2D(w, h);
						texture.name = name;
						asset = Sprite.Create(texture, new Rect(0f, 0f, w, h), new Vector2(0.5f, 0.5f));
						break;
					case ".wav":
						int samples, channels, frequency;
						if (!WavInfo(file, out samples, out channels, out frequency))
						{
							Debug.LogWarning("Resources: can't read the wav header of " + file);
							samples = 0; channels = 1; frequency = 44100;
						}
						asset = AudioClip.Create(name, samples, channels, frequency, false);
						break;
					case ".ttf": case ".otf":
						// A font file gives an empty Font and none of the file is read, whereas
						// Unity imports the font itself.
						asset = (Object)Activator.CreateInstance(typeof(Font), true);
						break;
					// Any other file, such as audio that is not .wav or a prefab file, gives no
					// asset here, whereas Unity loads the imported asset; prefabs are found only
					// when Engine.RegisterPrefab has registered them.
					default:
						return null;
				}
			}
			catch (IOException e)
			{
				Debug.LogWarning("Resources: can't read " + file + ": " + e.Message);
				return null;
			}
			asset.name = name;
			s_Cache[file] = asset;
			return asset;
		}

		// Width and height from a PNG's IHDR or a JPEG's start-of-frame segment.
		static bool ImageSize(string file, out int width, out int height)
		{
			width = height = 0;
			using (FileStream fs = File.OpenRead(file))
			{
				byte[] head = new byte[24];
				if (fs.Read(head, 0, 24) < 24) return false;
				if (head[0] == 0x89 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
				{
					width = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
					height = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
					return width > 0 && height > 0;
				}
				if (head[0] != 0xFF || head[1] != 0xD8) return false;
				fs.Position = 2;
				byte[] seg = new byte[9];
				while (true)
				{
					int b = fs.ReadByte();
					if (b < 0) return false;
					if (b != 0xFF) continue;
					int marker = fs.ReadByte();
					while (marker == 0xFF) marker = fs.ReadByte();
					if (marker < 0) return false;
					if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) continue;
					if (fs.Read(seg, 0, 2) < 2) return false;
					int length = (seg[0] << 8) | seg[1];
					bool sof = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
					if (sof)
					{
						if (fs.Read(seg, 0, 5) < 5) return false;
						height = (seg[1] << 8) | seg[2];
						width = (seg[3] << 8) | seg[4];
						return width > 0 && height > 0;
					}
					fs.Position += length - 2;
				}
			}
		}

		// Sample frames, channels and rate from a RIFF/WAVE file's fmt and data chunks.
		static bool WavInfo(string file, out int samples, out int channels, out int frequency)
		{
			samples = 0; channels = 0; frequency = 0;
			int blockAlign = 0;
			long dataSize = -1;
			using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
			{
				Stream s = r.BaseStream;
				if (s.Length < 12) return false;
				if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "RIFF") return false;
				r.ReadInt32();
				if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "WAVE") return false;
				while (s.Position + 8 <= s.Length && (blockAlign == 0 || dataSize < 0))
				{
					string id = Encoding.ASCII.GetString(r.ReadBytes(4));
					long size = r.ReadUInt32();
					long next = s.Position + size + (size & 1);
					if (id == "fmt ")
					{
						r.ReadInt16();
						channels = r.ReadInt16();
						frequency = r.ReadInt32();
						r.ReadInt32();
						blockAlign = r.ReadInt16();
					}
					else if (id == "data") dataSize = Math.Min(size, s.Length - s.Position);
					s.Position = next;
				}
			}
			if (blockAlign <= 0 || dataSize < 0 || channels <= 0 || frequency <= 0) return false;
			samples = (int)(dataSize / blockAlign);
			return true;
		}
	}
}
