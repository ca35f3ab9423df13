using UnityEngine;
using System;

/// <summary>
/// Downloads one bundle from baseUrl into the cache, reporting progress every frame, then calls
/// loadEnd with the bundle or loadFailed with the error.
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
	private const int version = 1;
	/// <summary>Where the bundles are served, a file:// folder or an http URL; set at start.</summary>
	public static string baseUrl = string.Empty;

	public string bundleName;
	public AssetBundle bundle;
	public string loadError = string.Empty;
	public Action<AssetBundleLoader> loadEnd;
	public Action<AssetBundleLoader> loadFailed;
	public Action<AssetBundleLoader, float> loadRoutine;
	private WWW www;

	public static AssetBundleLoader GetLoader(string name)
	{
		GameObject go = new GameObject("AssetBundleLoader:" + name);
		AssetBundleLoader loader = go.AddComponent<AssetBundleLoader>();
		loader.bundleName = name;
		return loader;
	}

	public static bool IsCached(string name)
	{
		return Caching.IsVersionCached(Url(name), version);
	}

	private static string Url(string name)
	{
		return baseUrl.TrimEnd('/') + "/" + name;
	}

	public void Load()
	{
		www = WWW.LoadFromCacheOrDownload(Url(bundleName), version);
		if (loadRoutine != null)
			loadRoutine(this, 0);
	}

	void Update()
	{
		if (www == null)
			return;
		if (!www.isDone)
		{
			if (loadRoutine != null)
				loadRoutine(this, www.progress);
			return;
		}
		WWW done = www;
		www = null;
		if (done.error != null)
		{
			loadError = done.error;
			if (loadFailed != null)
				loadFailed(this);
		}
		else
		{
			bundle = done.assetBundle;
			if (loadEnd != null)
				loadEnd(this);
		}
	}
}
