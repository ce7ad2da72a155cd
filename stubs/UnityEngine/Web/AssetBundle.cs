// Stand-in for the Unity engine: AssetBundle (the host's prefabs, blank art), AssetBundleCreateRequest and Caching.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		// The paths of the bundles loaded and not unloaded yet.
		internal static readonly HashSet<string> loaded = new HashSet<string>();
		string path;

		// A path into the app package opens the host's assets; any other path the file on disk, none when it is missing.
		// A file that is loaded already is not loaded again until its bundle is unloaded.
		public static AssetBundle LoadFromFile(string path)
		{
			if (!path.StartsWith("jar:file://") && !File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			if (!loaded.Add(path))
			{
				Debug.LogError("Bundle already loaded: " + path);
				return null;
			}
			return new AssetBundle { name = Path.GetFileName(path), path = path };
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path) =>
			new AssetBundleCreateRequest { assetBundle = LoadFromFile(path), done = true };

		public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));

		// A prefab the host registered under that name; art (a texture) comes blank.
		public Object LoadAsset(string name, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject)) return EngineHost.GetAsset(name);
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2) { name = name };
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			destroyed = true;
			loaded.Remove(path);
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public static class Caching
	{
		// The game keeps its downloads itself, so Unity's own cache holds nothing to clean.
		public static bool CleanCache() => true;
	}
}
