// Stand-in for the Unity engine (UnityEngine): Resources, read from the host's resources folder (Engine.resourcesRoot).
//   path.png          Texture2D (size from the PNG header) and one Sprite over it (pivot centre, 100 pixels per unit)
//   path.json/.txt/.bytes   TextAsset
//   path.wav          AudioClip (length from the WAV header)
//   path.fontsettings Font, a JSON text {"fontSize":N,"lineHeight":N}
// A missing file gives null. Loaded assets are cached until unloaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Empty in this stub, unlike Unity's AsyncOperation, which has isDone, progress and a
	/// completed event.
	/// </summary>
	public class AsyncOperation
	{
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object[]> s_Cache = new Dictionary<string, Object[]>();

		internal static void reset()
		{
			s_Cache.Clear();
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach(Object asset in loadFile(path))
			{
				if(systemTypeInstance.IsInstanceOfType(asset))
				{
					return asset;
				}
			}
			return null;
		}

		// A file's assets of that type, or those of every file in a folder.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			string folder = Path.Combine(Engine.resourcesRoot, path);
			List<string> paths = new List<string>();
			if(Directory.Exists(folder))
			{
				foreach(string file in Directory.GetFiles(folder))
				{
					string name = Path.GetFileNameWithoutExtension(file);
					string p = path.Length > 0 ? path.TrimEnd('/') + "/" + name : name;
					if(!paths.Contains(p))
					{
						paths.Add(p);
					}
				}
				paths.Sort(StringComparer.Ordinal);
			}
			else
			{
				paths.Add(path);
			}
			foreach(string p in paths)
			{
				foreach(Object asset in loadFile(p))
				{
					if(asset is T found)
					{
						list.Add(found);
					}
				}
			}
			return list.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach(KeyValuePair<string, Object[]> entry in s_Cache)
			{
				if(Array.IndexOf(entry.Value, assetToUnload) >= 0)
				{
					s_Cache.Remove(entry.Key);
					return;
				}
			}
		}

		/// <summary>
		/// This stub empties the whole cache at once, whether or not an asset is still in use, and
		/// returns an operation with nothing to wait on, unlike Unity, which frees only
		/// unreferenced assets and finishes the operation later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			s_Cache.Clear();
			return new AsyncOperation();
		}

		private static Object[] loadFile(string path)
		{
			if(s_Cache.TryGetValue(path, out Object[] cached))
			{
				return cached;
			}
			Object[] assets = readFile(path);
			if(assets.Length > 0)
			{
				s_Cache[path] = assets;
			}
			return assets;
		}

		private static Object[] readFile(string path)
		{
			string file = Path.Combine(Engine.resourcesRoot, path);
			string name = Path.GetFileName(path);
			try
			{
				if(File.Exists(file + ".png"))
				{
					Texture2D texture = textureFromPng(File.ReadAllBytes(file + ".png"));
					texture.name = name;
					texture.resourcePath = path;
					Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
					sprite.name = name;
					return new Object[] { texture, sprite };
				}
				foreach(string extension in new string[] { ".json", ".txt", ".bytes" })
				{
					if(File.Exists(file + extension))
					{
						TextAsset text = new TextAsset();
						text.name = name;
						text.text = File.ReadAllText(file + extension, Encoding.UTF8);
						return new Object[] { text };
					}
				}
				if(File.Exists(file + ".wav"))
				{
					AudioClip clip = new AudioClip();
					clip.name = name;
					clip.length = wavLength(File.ReadAllBytes(file + ".wav"));
					return new Object[] { clip };
				}
				if(File.Exists(file + ".fontsettings"))
				{
					using(JsonDocument json = JsonDocument.Parse(File.ReadAllText(file + ".fontsettings")))
					{
						Font font = new Font();
						font.name = name;
						font.fontSize = json.RootElement.TryGetProperty("fontSize", out JsonElement size) ? size.GetInt32() : 16;
						font.lineHeight = json.RootElement.TryGetProperty("lineHeight", out JsonElement line) ? line.GetInt32() : font.fontSize;
						font.material = new Material((Shader)null);
						return new Object[] { font };
					}
				}
			}
			catch(Exception exception)
			{
				Debug.LogException(exception);
			}
			return new Object[0];
		}

		// Width and height from the IHDR chunk; anything else is Unity's 8×8 "?" texture.
		internal static Texture2D textureFromPng(byte[] data)
		{
			if(data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[12] == (byte)'I' && data[13] == (byte)'H')
			{
				return new Texture2D(bigEndian(data, 16), bigEndian(data, 20));
			}
			return new Texture2D(8, 8);
		}

		private static int bigEndian(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}

		// Seconds: the data chunk's size over the format's bytes per second.
		private static float wavLength(byte[] data)
		{
			int byteRate = 0;
			int offset = 12;
			while(offset + 8 <= data.Length)
			{
				string id = Encoding.ASCII.GetString(data, offset, 4);
				int size = BitConverter.ToInt32(data, offset + 4);
				if(id == "fmt " && offset + 20 <= data.Length)
				{
					byteRate = BitConverter.ToInt32(data, offset + 16);
				}
				else if(id == "data")
				{
					int available = size < 0 ? data.Length - offset - 8 : Math.Min(size, data.Length - offset - 8);
					return byteRate > 0 ? (float)available / byteRate : 0f;
				}
				offset += 8 + size + (size & 1);
			}
			return 0f;
		}
	}
}
