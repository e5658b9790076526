/*
 * Keeps its own static cache of Unity asset bundles, separate from DorvimexAssetBundleReader's, so
 * bundles loaded through one class are not visible to the other. Lookups read only cached bundles,
 * giving null or an empty list on a miss. LoadAssetBundleFromLocal first loads the manifest bundle
 * named default and every dependency the manifest lists for the requested bundle, so references
 * across bundles can resolve. Downloads use UnityWebRequest and streaming assets use WWW, both
 * guarded by a per-name in-loading set, and a reference count unloads a bundle once its last user
 * releases it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Dorvimex.Core.Utilities;
using Dorvimex.Core.Libraries;


/// <summary>
/// Asset bundle reader
/// </summary>
public class DorvimexAssetBundleReaderPlus
{
    /// <summary>
    /// Bundles by name, including the manifest bundle under the key default and any dependencies
    /// pulled in by LoadAssetBundleFromLocal.
    /// </summary>
    public static Dictionary<string, AssetBundle> AssetBundles = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Names being downloaded; isDone is true only when this set is empty.
    /// </summary>
    static HashSet<string> InLoading = new HashSet<string>();
    public static Dictionary<string, int> AssetBundleReferenceCount = new Dictionary<string, int>();

    // all bundles are done.
    public static bool isDone { get { return InLoading.Count == 0; } }

    /// <summary>
    /// Reset to 0 by LoadAssetBundles and raised once per bundle it finishes.
    /// </summary>
    public static int CurrentCompletes = 0;

    /// <summary>
    /// Load A Asset
    /// </summary>
    public static T LoadAsset<T>(string asset, string editorFormat, string bundleName) where T : UnityEngine.Object
    {
        // Null names are replaced before the lookup.
        if (asset == null) { asset = string.Empty; }

        if (AssetBundles.ContainsKey(bundleName))
        {
            T result = null;
            try
            {
                // Null comes back when the bundle is not cached, the asset is missing, the type
                // does not match, or loading throws.
                result = AssetBundles[bundleName].LoadAsset(asset, typeof(T)) as T;
            }
            catch (System.Exception ex)
            {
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
        // Never null; empty on a miss or an exception.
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
            // Null here means the bundle is not cached.
            return AssetBundles[bundleName].LoadAssetAsync(asset, typeof(T));
        }
        return null;
    }

    //Load Direct
    public static AssetBundle LoadAssetBundleFromLocal(string bundlePath, string bundleName)
    {
        // Cached names return immediately, and their dependencies are not checked again.
        AssetBundle result = AssetBundles.ContainsKey(bundleName) ? AssetBundles[bundleName] : null;
        if (!AssetBundles.ContainsKey(bundleName))
        {
            //由於AB的設計加載時需要加載依賴包
            if (!AssetBundles.ContainsKey("default"))
            {
                // The manifest bundle is loaded once and then kept under default; bundlePath is
                // joined by concatenation, so it must end with a separator.
                AssetBundles["default"] = AssetBundle.LoadFromFile(bundlePath + "default");
            }
            result = AssetBundles["default"];
            // AssetBundleManifest is the asset name Unity gives the manifest inside its main
            // bundle.
            AssetBundleManifest manifest = result.LoadAsset<AssetBundleManifest>("AssetBundleManifest");//獲取資源依賴關係配置文件

            // GetAllDependencies lists direct and indirect dependencies, so a bundle needing b,
            // which needs c, loads both b and c here.
            string[] dependencies = manifest.GetAllDependencies(bundleName);//獲取需要讀取的AB包的所有依賴包

            for (int i = 0; i < dependencies.Length; i++) //遍歷并加載依賴文件
            {
                // Dependencies already cached are reused, so a dependency shared by several
                // bundles loads once.
                if (!AssetBundles.ContainsKey(dependencies[i]))
                {
                    AssetBundle newAB = AssetBundle.LoadFromFile(bundlePath + dependencies[i]);
                    AssetBundles[dependencies[i]] = newAB;
                }
            }

            // The requested bundle loads last, after everything it depends on; a null result is
            // not cached.
            result = AssetBundle.LoadFromFile(bundlePath + bundleName);
            if (result != null)
                AssetBundles[bundleName] = result;
        }
        return result;
    }

    public static IEnumerator LoadAssetBundleFromWeb(string bundleName, bool replace, Action<string> callback = null, Action errorCallback = null)
    {
        DorvimexLogger.Log("DIRECTLOAD load AB Name " + bundleName);
        yield return null;
    }

    public static IEnumerator LoadAssetBundleFromWeb(string bundleName, Action<string> callback = null, Action errorCallback = null)
    {
        // Waits a frame at a time while another coroutine downloads the same name.
        while (InLoading.Contains(bundleName))
        {
            yield return 0;
        }

        // This overload has no replace flag: a cached name skips the download and goes straight to
        // the callback.
        if (!AssetBundles.ContainsKey(bundleName))
        {
            // Marked before the first yield so a concurrent call for the same name waits.
            InLoading.Add(bundleName);
            // The URL is the server address with the name appended directly.
            var request = UnityEngine.Networking.UnityWebRequestAssetBundle.GetAssetBundle(Config.DataServerAddress + bundleName);
            var op = request.SendWebRequest();
            yield return op;

            // On error nothing is cached and errorCallback runs before the shared callback below.
            if (request.error != null)
            {
                DorvimexLogger.LogError("Load AssetBundle[" + bundleName + "] error = " + request.error);
                if (errorCallback != null)
                {
                    errorCallback();
                }
            }
            else
            {
                // The bundle is taken from the download handler before the request is disposed,
                // since disposing releases the handler.
                AssetBundles[bundleName] = UnityEngine.Networking.DownloadHandlerAssetBundle.GetContent(request);
            }

            // Cleared on both paths so waiting coroutines resume.
            InLoading.Remove(bundleName);
            request.Dispose();
            request = null;
        }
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

        while (InLoading.Contains(bundleName))
        {
            yield return 0;
        }

        // Unloads the old copy first when replacing, so a failed reload leaves the name uncached;
        // this path never marks InLoading.
        if (!AssetBundles.ContainsKey(bundleName) || replace)
        {
            UnloadAssetBundle(bundleName);
            AssetBundle result = AssetBundle.LoadFromFile(Path.Combine(Config.StreamAddressForABLoad, bundleName));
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
            // Loads sequentially in enumeration order, counting each completion.
            yield return caller.StartCoroutine(LoadAssetBundle(name, bundles[name].Version, bundles[name].CRC, replace));
            CurrentCompletes++;
        }
        yield return null;
    }

    public static IEnumerator LoadStreamingBundle(string bundleName, bool replace)
    {
        while (InLoading.Contains(bundleName))
        {
            yield return 0;
        }

        if (!AssetBundles.ContainsKey(bundleName) || replace)
        {

            InLoading.Add(bundleName);
            // Errors are not reported; only a success is cached.
            WWW CurrentWWW = new WWW(Path.Combine(Application.streamingAssetsPath, bundleName));
            yield return CurrentWWW;

            if (CurrentWWW.error != null)
            {

            }
            else
            {
                AssetBundles[bundleName] = CurrentWWW.assetBundle;
            }


            InLoading.Remove(bundleName);
            CurrentWWW = null;
        }
        yield return null;

    }

    public static void AddReference(string name)
    {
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
        // Unknown names are ignored; at zero the bundle is unloaded and its count removed.
        if (AssetBundleReferenceCount.ContainsKey(name))
        {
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
            // Unload(false) keeps assets already loaded from the bundle.
            AssetBundles[bundleName].Unload(false);
            AssetBundles.Remove(bundleName);
        }
    }

    public static void UnloadAllAssetBundle()
    {
        // Keys are copied before removal since a Dictionary cannot change during enumeration.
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
