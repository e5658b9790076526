/*
 * Keeps a process-wide cache of Unity asset bundles keyed by name and serves typed assets out of
 * it. Loader coroutines fill the cache from a file under Config.StreamAddressForABLoad, from
 * Config.DataServerAddress through WWW, or from the streaming assets folder, and
 * LoadAssetBundleFromLocal loads synchronously from a path. The lookup methods only read bundles
 * already cached and return null or an empty list otherwise. A per-name in-loading set makes a
 * second coroutine for the same name wait until the first download finishes. A separate reference
 * count unloads a bundle when its last user releases it, so AddReference and RemoveReference must
 * be called in matching pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Dorvimex.Core.Libraries;

using Dorvimex.Core.Utilities;

/// <summary>
/// Asset bundle reader
/// </summary>
public class DorvimexAssetBundleReader
{
    /// <summary>
    /// Cache of loaded bundles by name, written by the loaders and read by every asset lookup;
    /// entries leave it through UnloadAssetBundle, which also releases the bundle.
    /// </summary>
    public static Dictionary<string, AssetBundle> AssetBundles = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Names with a WWW download in flight; only LoadAssetBundleFromWWW and LoadStreamingBundle add
    /// to it, so isDone does not reflect loads done with LoadFromFile.
    /// </summary>
    static HashSet<string> InLoading = new HashSet<string>();
    /// <summary>
    /// Users per bundle name, kept apart from AssetBundles, so a name can have a count without
    /// being loaded.
    /// </summary>
    public static Dictionary<string, int> AssetBundleReferenceCount = new Dictionary<string, int>();
    // all bundles are done.
    public static bool isDone { get { return InLoading.Count == 0; } }

    /// <summary>
    /// Progress counter for LoadAssetBundles: reset to 0 at its start and raised after each bundle,
    /// so with 3 bundles it reads 0, 1, 2, then 3.
    /// </summary>
    public static int CurrentCompletes = 0;

    /// <summary>
    /// Load A Asset
    /// </summary>
    public static T LoadAsset<T>(string asset, string editorFormat, string bundleName) where T : UnityEngine.Object
    {
        // A null name is replaced before it reaches AssetBundle.LoadAsset.
        if (asset == null) { asset = string.Empty; }

        // Only bundles already in the cache are searched; nothing is loaded here, so an uncached
        // bundle gives null.
        if (AssetBundles.ContainsKey(bundleName))
        {
            T result = null;
            try
            {
                // The as cast yields null rather than throwing when the found object is not a T.
                result = AssetBundles[bundleName].LoadAsset(asset, typeof(T)) as T;
            }
            catch (System.Exception ex)
            {
                // Only the stack trace is logged, and the caller gets null just as for a missing
                // asset.
                DorvimexLogger.Log(ex.StackTrace.ToString());
                return result;
            }
            return result;
        }
        
        return null;
    }

    /// <summary>
    /// Load all assets from a bundle.
    /// </summary>
    public static List<T> LoadAllAsset<T>(string editorFormat, string bundleName) where T : UnityEngine.Object
    {
        // The list is never null: it stays empty when the bundle is not cached or loading throws.
        List<T> lstResult = new List<T>();
        
        if (AssetBundles.ContainsKey(bundleName))
        {
            try
            {
                T[] result = AssetBundles[bundleName].LoadAllAssets<T>();
                lstResult = result.ToList<T>();
            }
            catch (System.Exception ex)
            {
                DorvimexLogger.Log(ex.StackTrace.ToString());
            }
            return lstResult;
        }
        return lstResult;
        
    }

    public static AssetBundleRequest LoadAssetAsync<T>(string asset, string editorFormat, string bundleName) where T : UnityEngine.Object
    {
        if (asset == null) { asset = string.Empty; }

        if (AssetBundles.ContainsKey(bundleName))
        {
            // Returns the request without waiting; a null return means the bundle is not cached,
            // so callers must check before reading the request's asset.
            return AssetBundles[bundleName].LoadAssetAsync(asset, typeof(T));
        }
        return null;
    }

    public static AssetBundle LoadAssetBundleFromLocal(string bundleName)
    {
        // A cached bundle is returned as is; only an uncached name triggers a synchronous
        // LoadFromFile.
        AssetBundle result = AssetBundles.ContainsKey(bundleName) ? AssetBundles[bundleName] : null;

        if (!AssetBundles.ContainsKey(bundleName))
        {
            // Path.Combine joins the server address and name as a file path; a null result is not
            // cached, so a later call tries again.
            result = AssetBundle.LoadFromFile(Path.Combine(Config.DataServerAddress , bundleName));
            if (result != null)
                AssetBundles[bundleName] = result;
        }
        return result;
    }

    public static IEnumerator LoadAssetBundleFromWWW(string bundleName, int version, uint crc, bool replace, Action<string> callback = null, Action errorCallback = null)
    {
        // While another coroutine downloads this name, wait a frame at a time; with replace false
        // the cached result is then reused instead of downloading twice.
        while (InLoading.Contains(bundleName))
        {
            yield return 0;
        }

        if (!AssetBundles.ContainsKey(bundleName) || replace)
        {
            // The name is marked before the first yield so concurrent callers see it and wait.
            InLoading.Add(bundleName);
            // The name is appended by plain concatenation, so the address needs its trailing
            // separator.
            WWW CurrentWWW = new WWW(Config.DataServerAddress + bundleName);
            yield return CurrentWWW;
            DorvimexLogger.Log(CurrentWWW.url);

            // Both a transport error and a response that is not a bundle count as failure; the
            // cache is left unchanged and errorCallback runs.
            if (CurrentWWW.error != null || CurrentWWW.assetBundle == null)
            {
                DorvimexLogger.LogError("Load AssetBundle[" + bundleName + "] error = " + CurrentWWW.error);
                if (errorCallback != null)
                {
                    errorCallback();
                }
            }
            else
            {
                string[] assetNames = CurrentWWW.assetBundle.GetAllAssetNames();
                // Aggregate throws on an empty sequence, hence the length check; names a, b, c are
                // logged as a,b,c.
                if (assetNames.Length > 0)
                {
                    DorvimexLogger.Log(assetNames.ToList().Aggregate((a,b)=>a+ "," + b));

                }

                DorvimexLogger.Log("Load AssetBundle[" + bundleName + "] success ");
                AssetBundles[bundleName] = CurrentWWW.assetBundle;

                DorvimexLogger.Log("AB.size:"+AssetBundles.Count);
            }

            // The mark is cleared on success and failure alike, releasing any waiting coroutine.
            InLoading.Remove(bundleName);
            CurrentWWW = null;
        }
        // The callback runs after success, after failure (following errorCallback), and also when
        // the bundle was already cached and nothing was loaded.
        if (callback != null)
        {
            callback(bundleName);
        }
        yield return null;  
    }

    public static IEnumerator LoadAssetBundleNew(string bundleName, int version, uint crc, bool replace, Action<string> callback = null, Action errorCallback = null)
    {
        if (callback != null)
        {
            callback(bundleName);
        }
        yield return null;
    }

    /// <summary>
    /// 讀取Asset Bundle
    /// </summary>
    public static IEnumerator LoadAssetBundle(string bundleName, int version, uint crc, bool replace, Action<string> callback = null, Action errorCallback = null)
    {
        DorvimexLogger.Log("load AB Name " + bundleName);

        // This only waits on downloads started by the WWW loaders; this method never marks the
        // name itself.
        while (InLoading.Contains(bundleName))
        {
            yield return 0;
        }

        if (!AssetBundles.ContainsKey(bundleName) || replace)
        {
            // With replace the old bundle is unloaded first; if the new file then fails to load,
            // the name is left absent from the cache.
            UnloadAssetBundle(bundleName);
            AssetBundle result = AssetBundle.LoadFromFile(Path.Combine( Config.StreamAddressForABLoad, bundleName));
            if (result != null)
                AssetBundles[bundleName] = result;
        }
        if (callback != null)
        {
            callback(bundleName);
        }
        yield return null;  
    }

    public static IEnumerator LoadAssetBundles(Dictionary<string, UnityAssetBundleInformation> bundles, MonoBehaviour caller, bool replace)
    {
        CurrentCompletes = 0;
        foreach (string name in bundles.Keys)
        {
            // Bundles load one after another in the dictionary's enumeration order, each waiting
            // for the previous, with no callbacks passed.
            yield return caller.StartCoroutine(LoadAssetBundle(name, bundles[name].Version, bundles[name].CRC, replace));
            CurrentCompletes++;
        }
        yield return null;
    }

    public static IEnumerator LoadStreamingBundle(string bundleName,bool replace)
    {
        while (InLoading.Contains(bundleName))
        {
            yield return 0;
        }

        if (!AssetBundles.ContainsKey(bundleName)|| replace)
        {

            InLoading.Add(bundleName);
            // Reads from the streaming assets folder; on error nothing is cached and nothing is
            // reported.
            WWW CurrentWWW = new WWW(Path.Combine(Application.streamingAssetsPath, bundleName));
            yield return CurrentWWW;

            if (CurrentWWW.error != null)
            {

            }
            else
            {
                // On success the downloaded bundle is stored under its name.
                AssetBundles[bundleName] = CurrentWWW.assetBundle;
            }


            InLoading.Remove(bundleName);
            CurrentWWW = null;
        }
        yield return null;

    }

    public static void AddReference(string name)
    {
        // The first AddReference for a name sets its count to 1.
        if (AssetBundleReferenceCount.ContainsKey(name))
        {
            AssetBundleReferenceCount[name]++;
        }
        else
        {
            AssetBundleReferenceCount[name] = 1;
        }
    }

    public static void RemoveReference(string name)
    {
        if (AssetBundleReferenceCount.ContainsKey(name))
        {
            // Names never added are ignored; when the count reaches 0 the bundle is unloaded and
            // the count entry dropped, so a later AddReference starts again at 1.
            AssetBundleReferenceCount[name]--;
            if (AssetBundleReferenceCount[name] == 0)
            {
                UnloadAssetBundle(name);
                AssetBundleReferenceCount.Remove(name);

            }
        }
        else
        {
            
        }
    }

    public static void UnloadAssetBundle(string bundleName)
    {
        if (AssetBundles.ContainsKey(bundleName))
        {
            // Unload(false) frees the bundle's data but leaves assets already loaded from it
            // alive.
            AssetBundles[bundleName].Unload(false);
            AssetBundles.Remove(bundleName);
        }
    }

    public static void UnloadAllAssetBundle()
    {
        // Keys are copied first because UnloadAssetBundle removes entries, and changing a
        // Dictionary while enumerating it throws.
        List<string> lstRemove = new List<string>();
        foreach (var item in AssetBundles)
        {
            lstRemove.Add(item.Key);
        }
        foreach (var str in lstRemove)
        {
            UnloadAssetBundle(str);
        }
    }
}
