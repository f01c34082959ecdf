// Stand-in for the Unity engine: UnityEngine.Resources, TextAsset, AssetBundle and their requests.
// A text file under the Resources folder loads as a TextAsset; a prefab path gives a template
// GameObject named after the path's last part, carrying the project's MonoBehaviour of that name
// where one exists (else an empty placeholder: the art is not here), and what the host sets on it
// as the prefab's file would (Player.PrefabBuilt); other asset types are blank,
// but for those made of text (an animator controller) that a bundle's bytes spell out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
		static readonly string[] s_textExtensions = { ".txt", ".bytes", ".xml", ".json", ".csv", "" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string file = FindFile(path);
				if (file != null) return Cached("text:" + path, () => new TextAsset(File.ReadAllBytes(file)) { name = LastPart(path) });
				if (type == typeof(TextAsset)) return null;
			}
			return Assets.Make("res:", path, type, s_loaded);
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			// The request comes back already done, with its asset loaded and progress 1, unlike
			// Unity, where LoadAsync finishes over later frames.
			var request = new ResourceRequest { m_asset = Load(path, type) };
			request.m_progress = 1f;
			request.m_isDone = true;
			return request;
		}


		static Object Cached(string key, Func<Object> make)
		{
			if (!s_loaded.TryGetValue(key, out Object o) || o == null) s_loaded[key] = o = make();
			return o;
		}

		internal static string LastPart(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

		static string FindFile(string path)
		{
			foreach (string root in Roots())
				foreach (string ext in s_textExtensions)
				{
					string f = Path.Combine(root, path + ext);
					if (File.Exists(f)) return f;
				}
			return null;
		}

		// AppContext.BaseDirectory/Resources and src/Resources of the checkout holding Game.slnx
		static IEnumerable<string> Roots()
		{
			yield return Path.Combine(AppContext.BaseDirectory, "Resources");
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "Game.slnx")))
				{
					yield return Path.Combine(d.FullName, "src", "Resources");
					yield break;
				}
		}

		internal static void Reset() { s_loaded.Clear(); }
	}

	// The assets that Resources and AssetBundles give (prefab templates and blank objects of a type).
	internal static class Assets
	{
		internal static Object Make(string prefix, string path, Type type, Dictionary<string, Object> cache)
		{
			string name = Resources.LastPart(path);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				string key = prefix + "prefab:" + path;
				if (!cache.TryGetValue(key, out Object o) || o == null)
				{
					cache[key] = o = Prefab(name);
					if (prefix == "res:") Player.PrefabBuilt?.Invoke(path, (GameObject)o);
				}
				var go = (GameObject)o;
				if (!typeof(Component).IsAssignableFrom(type)) return go;
				Component c = go.GetComponent(type);
				if (c == null && !type.IsAbstract) { c = go.AddComponent(type); Filler.Fill(go); }
				return c;
			}
			if (type.IsAbstract) return null;
			string k = prefix + type.FullName + ":" + path;
			if (!cache.TryGetValue(k, out Object asset) || asset == null)
			{
				try { asset = (Object)Activator.CreateInstance(type, true); }
				catch (MissingMethodException) { return null; }
				asset.name = name;
				cache[k] = asset;
			}
			return asset;
		}

		static GameObject Prefab(string name)
		{
			var go = new GameObject(name, true) { m_placeholder = true };
			Type script = TypeFinder.Find(name, typeof(MonoBehaviour));
			if (script != null) go.AddComponent(script);
			Filler.Fill(go);
			return go;
		}
	}

	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();
		readonly string m_text;
		GameObject m_mainAsset;

		internal AssetBundle(byte[] binary) { m_text = System.Text.Encoding.UTF8.GetString(binary ?? new byte[0]); }

		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			// The bundle is ready as soon as this returns, unlike Unity, where CreateFromMemory
			// completes over later frames.
			var request = new AssetBundleCreateRequest { m_bundle = new AssetBundle(binary) };
			request.m_progress = 1f;
			request.m_isDone = true;
			return request;
		}
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(binary); }

		public Object mainAsset
		{
			get
			{
				if (m_destroyed) return null;
				if (m_mainAsset == null) (m_mainAsset = new GameObject(name, true) { m_placeholder = true }).ReadBundle(m_text);
				return m_mainAsset;
			}
		}
		public Object Load(string name, Type type)
		{
			if (m_destroyed) return null;
			int count = m_loaded.Count;
			Object asset = Assets.Make("bundle:", name, type, m_loaded);
			if (m_loaded.Count > count) (asset is Component c ? c.gameObject : asset).ReadBundle(m_text);
			return asset;
		}
		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			var request = new AssetBundleRequest { m_asset = Load(name, type) };
			request.m_progress = 1f;
			request.m_isDone = true;
			return request;
		}
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in m_loaded.Values) Object.DestroyImmediate(o);
				if (m_mainAsset != null) Object.DestroyImmediate(m_mainAsset);
			}
			m_loaded.Clear();
			m_destroyed = true;
		}
	}

	public sealed class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_bundle;
		public AssetBundle assetBundle { get { return m_bundle; } }
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}
}
