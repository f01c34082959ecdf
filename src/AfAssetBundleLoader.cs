/*
 * Caches asset bundles by name and, separately, effect prefabs together with their bundles. Each
 * bundle file is read as text, passed through the shared utility's ConvertBase64ToString, decoded
 * from Base64 and built into a bundle. The Load coroutines fetch through WWW, while effects are
 * read straight from disk. In-flight maps let a second request for the same name wait instead of
 * building the bundle twice. Release, Clear and Unload drop the main cache at different unload
 * depths, and RemoveAllEffect resets every effect map.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

// AfAssetBundleLoader
public class AfAssetBundleLoader : MonoSingletonPersistent<AfAssetBundleLoader>  {

    /// <summary>
    /// Names whose bundle creation is pending in a Load overload; other Loads for that name wait on
    /// this entry, and Dictionary.Add would throw on a second one.
    /// </summary>
    private Dictionary<string, AssetBundleCreateRequest> m_kAssetBundleCreateInProcessMap = new Dictionary<string, AssetBundleCreateRequest>(); 
	private Dictionary<string, AssetBundle> m_kAssetBundleMap = new Dictionary<string, AssetBundle>();						// 애셋번들 저장 맵

	private Dictionary<string, AssetBundleCreateRequest> m_kABCreateInProcessMap = new Dictionary<string, AssetBundleCreateRequest>();		     // Coroutine 도중 애셋번들 생성 맵
	private Dictionary<string, bool> m_kLoadingEffectMap = new Dictionary<string, bool>();							// 이펙트 파일 로딩중인지 검사하는 맵
	private Dictionary<string, GameObject> m_kLoadEffectMap = new Dictionary<string, GameObject>();							// 이펙트 파일 저장 맵;
	private Dictionary<string, AssetBundle> m_kLoadEffectAssetBundleMap = new Dictionary<string, AssetBundle>();							// 이펙트 파일 애셋번들 저장용 맵

    /// <summary>
    /// Fills the cache but hands the bundle to nobody, so callers read it later with
    /// GetAssetBundle.
    /// </summary>
    public IEnumerator Load(string a_kName)
    {
		// Defers all work by one frame, so the cache check below sees entries added in the
		// meantime.
		yield return null;

		if (m_kAssetBundleMap.ContainsKey(a_kName) == false)
        {
			string assetBundlePath = string.Format("file://{0}{1}.tsv", MonoSingletonPersistent<AfGlobalData>.Instance.g_kAssetBundlePath, a_kName);
            using (WWW download = new WWW(assetBundlePath)) {
                yield return download;
                if (download.isDone && string.IsNullOrEmpty(download.error)) {
					string readData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(download.text, Encoding.UTF8, true);
					byte[] assetBundle= Convert.FromBase64String(readData);

					// A load of the same name already under way is waited for first.
					while (m_kAssetBundleCreateInProcessMap.ContainsKey(a_kName))
						yield return null;
					// Re-checked after waiting, because the other load may have just stored this
					// name.
					if (m_kAssetBundleMap.ContainsKey(a_kName))
						yield break;

					AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory(assetBundle);
					// Registered before yielding so concurrent Loads see it, and removed as soon
					// as creation finishes.
					m_kAssetBundleCreateInProcessMap.Add(a_kName, acr);
					yield return acr;
					m_kAssetBundleCreateInProcessMap.Remove(a_kName);

					if (m_kAssetBundleMap.ContainsKey(a_kName) == false)
						m_kAssetBundleMap.Add(a_kName, acr.assetBundle);
				}
                else if (!string.IsNullOrEmpty(download.error)) {
                    // Failures are only logged with the URL and trimmed error text; nothing is
                    // cached and the coroutine ends.
                    MonoSingletonPersistent<AFServerLog>.Instance.EventLog(assetBundlePath, download.error.Trim());
                }
			}
		}
    }

	/// <summary>
	/// Runs a_kFunc as a nested coroutine and waits for it, whether the bundle was cached, stored
	/// by a concurrent request or built here; after a failed download a_kFunc is never called.
	/// Unlike the overload above, it does not wait a frame first.
	/// </summary>
	public IEnumerator Load(string a_kName, m_function a_kFunc)
    {
		if (m_kAssetBundleMap.ContainsKey(a_kName))
        {
			yield return StartCoroutine(a_kFunc(m_kAssetBundleMap[a_kName]));
		}
		else
		{
			string assetBundlePath = string.Format("file://{0}{1}.tsv", MonoSingletonPersistent<AfGlobalData>.Instance.g_kAssetBundlePath, a_kName);
            using (WWW download = new WWW(assetBundlePath))
            {
                yield return download;
                if (download.isDone && string.IsNullOrEmpty(download.error)) {
					string readData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(download.text, Encoding.UTF8, true);
					byte[] assetBundle= Convert.FromBase64String(readData);

					while (m_kAssetBundleCreateInProcessMap.ContainsKey(a_kName))
						yield return null;
					if (m_kAssetBundleMap.ContainsKey(a_kName)) {
						yield return StartCoroutine(a_kFunc(m_kAssetBundleMap[a_kName]));
						yield break;
					}

					AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory(assetBundle);
					m_kAssetBundleCreateInProcessMap.Add(a_kName, acr);
					yield return acr;
					m_kAssetBundleCreateInProcessMap.Remove(a_kName);

					if (m_kAssetBundleMap.ContainsKey(a_kName) == false)
						m_kAssetBundleMap.Add(a_kName, acr.assetBundle);

					yield return StartCoroutine(a_kFunc(acr.assetBundle));
				}
                else if (!string.IsNullOrEmpty(download.error)) {
                    MonoSingletonPersistent<AFServerLog>.Instance.EventLog(assetBundlePath, download.error.Trim());
                }
			}
		}
    }
	/// <summary>
	/// Callback coroutine that the second Load overload hands the loaded bundle to.
	/// </summary>
	public delegate IEnumerator m_function(AssetBundle assetBundle);

	/// <summary>
	/// Same flow as the callback overload above, with datas passed unchanged to every a_kFunc call.
	/// </summary>
	public IEnumerator Load(string a_kName, m_functionWithParam a_kFunc, params object[] datas)
    {
		if (m_kAssetBundleMap.ContainsKey(a_kName))
        {
			yield return StartCoroutine(a_kFunc(m_kAssetBundleMap[a_kName], datas));
		} 
		else 
		{
			string assetBundlePath = string.Format("file://{0}{1}.tsv", MonoSingletonPersistent<AfGlobalData>.Instance.g_kAssetBundlePath, a_kName);
            using (WWW download = new WWW(assetBundlePath))
            {
                yield return download;
                if (download.isDone && string.IsNullOrEmpty(download.error)) {
					string readData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(download.text, Encoding.UTF8, true);
					byte[] assetBundle= Convert.FromBase64String(readData);

					while (m_kAssetBundleCreateInProcessMap.ContainsKey(a_kName))
						yield return null;
					if (m_kAssetBundleMap.ContainsKey(a_kName)) {
						yield return StartCoroutine(a_kFunc(m_kAssetBundleMap[a_kName], datas));
						yield break;
					}

					AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory(assetBundle);
					m_kAssetBundleCreateInProcessMap.Add(a_kName, acr);
					yield return acr;
					m_kAssetBundleCreateInProcessMap.Remove(a_kName);

					if (m_kAssetBundleMap.ContainsKey(a_kName) == false)
						m_kAssetBundleMap.Add(a_kName, acr.assetBundle);
					
					yield return StartCoroutine(a_kFunc(acr.assetBundle, datas));
				}
                else if (!string.IsNullOrEmpty(download.error)) {
                    MonoSingletonPersistent<AFServerLog>.Instance.EventLog(assetBundlePath, download.error.Trim());
                }
			}
		}
    }
	/// <summary>
	/// Callback coroutine that receives the bundle plus the caller's extra arguments.
	/// </summary>
	public delegate IEnumerator m_functionWithParam(AssetBundle assetBundle, params object[] datas);

	/// <summary>
	/// Cache lookup only: returns null for names not yet loaded and never starts a load.
	/// </summary>
	public AssetBundle GetAssetBundle(string a_kName)
	{
		AssetBundle kAssetBundle = null;

		if(m_kAssetBundleMap.TryGetValue(a_kName, out kAssetBundle))
		{
			return kAssetBundle;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Unknown names are ignored. Unload(true) also destroys the objects already loaded from the
	/// bundle.
	/// </summary>
	public void Release(string a_kName)
	{
		if (m_kAssetBundleMap.ContainsKey(a_kName))
		{
			m_kAssetBundleMap[a_kName].Unload(true);
			m_kAssetBundleMap[a_kName] = null;
			m_kAssetBundleMap.Remove(a_kName);
		}
	}

    /// <summary>
    /// Full teardown: effect bundles and every cached bundle are unloaded together with the objects
    /// loaded from them.
    /// </summary>
    public void Clear()
    {
        RemoveAllEffect(true);

		// Pending creations are skipped because their assetBundle is not ready yet; finished ones
		// not yet moved into the cache are unloaded here.
		foreach(KeyValuePair<string, AssetBundleCreateRequest> iter in m_kAssetBundleCreateInProcessMap ) {
			if(iter.Value.isDone) {
                iter.Value.assetBundle.Unload(true);
			}
		}

		foreach(KeyValuePair<string, AssetBundle> iter in m_kAssetBundleMap ) {
			iter.Value.Unload(true);
		}
		m_kAssetBundleMap.Clear();
    }
    /// <summary>
    /// Like Clear, but cached and effect bundles use Unload(false), which frees the bundle data
    /// while keeping objects already loaded from it alive. Finished in-flight creations are still
    /// unloaded with true.
    /// </summary>
    public void Unload()
    {
        RemoveAllEffect(false);
		foreach(KeyValuePair<string, AssetBundleCreateRequest> iter in m_kAssetBundleCreateInProcessMap ) {
			if(iter.Value.isDone) {
                iter.Value.assetBundle.Unload(true);
			}
		}

		foreach(KeyValuePair<string, AssetBundle> iter in m_kAssetBundleMap ) {
			iter.Value.Unload(false);
		}
		m_kAssetBundleMap.Clear();
    }

	/// <summary> 코루틴으로 이펙트를 로딩할 경우 해당 메소드를 호출하여 애셋번들 로드 </summary>
	/// <param name="fileName">File name.</param>
	public IEnumerator LoadEffectAsync (string fileName)
	{
		// Any cached entry, even a null prefab, ends the request at once.
		if( m_kLoadEffectMap.ContainsKey(fileName))
		{
			yield break;	// 캐싱되어있을 경우 코루틴 종료
		}
		
		if (m_kLoadingEffectMap.ContainsKey(fileName)) // 다른 GameObject에서 이펙트 로딩 요청이 들어왔다면 캐싱될 때까지 yield return
		{	
			while( m_kLoadingEffectMap.ContainsKey(fileName) )
			{
				yield return null;
			}

			// Waiters return without a result and read the prefab afterwards through
			// GetLoadEffect; RemoveAllEffect clearing the flags also releases them.
			yield break;
		}						

		string kFilePath = string.Format ("{0}{1}.tsv", MonoSingletonPersistent<AfGlobalData>.Instance.g_kEffectPath, fileName);
		FileInfo fi = new FileInfo(kFilePath);
		if(fi.Exists)
		{
			// Set before the first yield, so later callers take the waiting branch above.
			m_kLoadingEffectMap.Add (fileName, true);

			StreamReader sr = new StreamReader(kFilePath, Encoding.UTF8);
			string readData = sr.ReadToEnd();

			readData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(readData, Encoding.UTF8, true);
			byte[] assetBundle = System.Convert.FromBase64String(readData);

			AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory(assetBundle);
			m_kABCreateInProcessMap.Add (fileName, acr);
			yield return acr;
			m_kABCreateInProcessMap.Remove (fileName);

			m_kLoadEffectAssetBundleMap.Add (fileName, acr.assetBundle);
				
			// The prefab must carry exactly the file's name and be a GameObject; otherwise obj is
			// null and that null is cached.
			AssetBundleRequest request = acr.assetBundle.LoadAsync(fileName, typeof(GameObject));
			yield return request;

			GameObject obj = request.asset as GameObject;
			
			// The cache is filled before the loading flag is cleared, so waiters released by the
			// removal find the prefab.
			m_kLoadEffectMap.Add (fileName, obj);
			m_kLoadingEffectMap.Remove (fileName);
            
            sr.Close();
		}
        else
        {
            // A missing file is logged and nothing is cached, so a later call tries again.
            MonoSingletonPersistent<AFServerLog>.Instance.EventLog( kFilePath, "Not AssetBundle File" );
        }
	}

	/// <summary>
	/// Returns null both for unknown names and for names cached with a null prefab.
	/// </summary>
	public GameObject GetLoadEffect(string fileName)
	{
		GameObject obj = null;
		if(m_kLoadEffectMap.TryGetValue(fileName, out obj))
		{
			return obj;
		}
		else
			return null; 
	}
	
	/// <summary>
	/// unload is passed to each effect bundle's Unload, and true also destroys the prefabs loaded
	/// from them. Pending creations are dropped from the map without being unloaded.
	/// </summary>
	public void RemoveAllEffect(bool unload)
	{

		foreach(KeyValuePair<string, AssetBundleCreateRequest> iter in m_kABCreateInProcessMap ) {
			if(iter.Value.isDone) {
                iter.Value.assetBundle.Unload(true);
			}
		}
		m_kABCreateInProcessMap.Clear ();
		m_kLoadingEffectMap.Clear();
		m_kLoadEffectMap.Clear ();
		
		foreach(KeyValuePair<string, AssetBundle> iter in m_kLoadEffectAssetBundleMap) 
		{
			iter.Value.Unload(unload);
		}
        
		m_kLoadEffectAssetBundleMap.Clear ();
	}
	
	// 단순로딩 방법
	public GameObject LoadEffect (string fileName)
	{
		// Synchronous counterpart of LoadEffectAsync that fills the same two caches, building the
		// bundle with the blocking CreateFromMemoryImmediate.
		GameObject obj = GetLoadEffect(fileName);
		if(obj != null)
		{
			return obj;
		}
		
		string kFilePath = string.Format ("{0}{1}.tsv", MonoSingletonPersistent<AfGlobalData>.Instance.g_kEffectPath, fileName);
		FileInfo fi = new FileInfo(kFilePath);
		if(fi.Exists)
		{
			StreamReader sr = new StreamReader(kFilePath, Encoding.UTF8);
			string readData = sr.ReadToEnd();
			
			readData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(readData, Encoding.UTF8, true);
			byte[] assetBundle = System.Convert.FromBase64String(readData);
			
			AssetBundle bundle = AssetBundle.CreateFromMemoryImmediate(assetBundle);

			obj = bundle.Load (fileName, typeof(GameObject)) as GameObject;
			
			m_kLoadEffectMap.Add (fileName, obj);
			m_kLoadEffectAssetBundleMap.Add (fileName, bundle);
            sr.Close();
		}
        else
        {
            MonoSingletonPersistent<AFServerLog>.Instance.EventLog( kFilePath, "Not AssetBundle File" );
        }
		
		// Null when the file is missing or holds no GameObject of that name.
		return obj;
	}
}
