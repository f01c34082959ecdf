/*
 * Loads a tab-separated sound table into AfSoundData rows keyed by index, then on demand reads
 * each sound's asset bundle from a text file, creates the bundle asynchronously, and adds an
 * AudioSource holding its clip to this singleton's GameObject. Play and stop requests run as
 * coroutines that load the sound if needed, set loop and table volume, and fade the volume over
 * frames while honoring the BGM and effect on/off options from player prefs. On a scene change,
 * InitSoundManager destroys the sources and unloads the bundles that are not listed for the new
 * scene. m_kSoundMap and m_kAssetBundleMap both use the table index as key, and m_bLoad lets only
 * one bundle be created at a time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Globalization;

/// <summary>
/// 사운드 테이블 데이터
/// </summary>
public class AfSoundData
{
	/// <summary>
	/// 인덱스
	/// </summary>
	public int		m_iIndex;

	/// <summary>
	/// 타입
	/// </summary>
	public int		m_iType;

	/// <summary>
	/// 파일명
	/// </summary>
	public string	m_kFileName;

	/// <summary>
	/// 사용씬
	/// </summary>
	public List<int> m_iUseSceneList = new List<int>();

	/// <summary>
	/// 볼륨크기
	/// </summary>
	public float    m_fVolume;
}

/// <summary>
/// Class to have loop settings for in-playing data
/// </summary>
public class AfPlayingData 
{
	public int _key;
	public bool _loop;
	
	public AfPlayingData(int key, bool loop)
	{		
		_key = key;
		_loop = loop;
	}
}

/// <summary>
/// AfSoundManager class
/// </summary>
public class AfSoundManager : MonoSingletonPersistent<AfSoundManager> 
{
	/// <summary>
	/// True from the start of a bundle creation request until it completes; a LoadSoundFile call
	/// that finds it set ends without loading anything.
	/// </summary>
	private bool m_bLoad;

	/// <summary>
	/// Table rows keyed by m_iIndex, filled by LoadSoundTable during Init.
	/// </summary>
	private Dictionary<int, AfSoundData>			m_kSoundDataMap = new Dictionary<int, AfSoundData>();
	/// <summary>
	/// Sources created by LoadSoundFile, each added as a component on this GameObject; a key
	/// present here means the sound is loaded and ready to play.
	/// </summary>
	private Dictionary<int, AudioSource>			m_kSoundMap = new Dictionary<int, AudioSource>();
	/// <summary>
	/// Pending creation requests keyed by file name, present only while LoadSoundFile waits on one,
	/// so InitSoundManager can reach a request that has finished.
	/// </summary>
	private Dictionary<string, AssetBundleCreateRequest> m_kAssetBundleCreateInProcessMap = new Dictionary<string, AssetBundleCreateRequest>();
	/// <summary>
	/// Keeps each sound's bundle loaded under the same index as m_kSoundMap, so InitSoundManager
	/// can unload it together with its source.
	/// </summary>
	private Dictionary<int, AssetBundle>			m_kAssetBundleMap = new Dictionary<int, AssetBundle>();		// 사용 여부 체크를 위함
	
	/// <summary>
	/// 사운드 매너저 초기화 함수
	/// </summary>
	public override void Init()
	{
		//칸 구분자는 	탭문자열('\t')
		//행 구분자는	줄바꿈문자열('\n')
		LoadSoundTable();
	}

	/// <summary>
	/// 업데이트 함수
	/// </summary>
	public void Update()
	{
	}

	/// <summary>
	/// 사운드 테이블 로드
	/// </summary>
	private void LoadSoundTable()
	{
		// A missing table file leaves the table empty, so every later lookup by index fails.
		string kFilePath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "SoundTable.tsv";
		FileInfo kFi = new FileInfo(kFilePath);
		if(!kFi.Exists)
			return;

		StreamReader kStreamReader = new StreamReader(kFilePath, Encoding.UTF8);
		string     kReadData	= kStreamReader.ReadToEnd();
		kStreamReader.Close();
		// The raw text goes through the utility's ConvertBase64ToString before it is split into
		// rows.
		kReadData			= MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(kReadData, Encoding.UTF8, true);
		string[]   kSplitList	= Regex.Split(kReadData, "\n");
		for( int i = 0; i < kSplitList.Length; i++ )
		{
			// Blank or whitespace-only rows, such as the one after a trailing newline, are
			// skipped.
			if(kSplitList[i].Trim().Length == 0)
				continue;

			// The columns are index, type, file name, a comma-separated scene list and volume; for
			// example "12\t1\tclick\t0,8\t0.5" gives index 12, type 1, scenes 0 and 8, and volume
			// 0.5.
			string[] kTable = Regex.Split(kSplitList[i], "\t");

			// int.Parse throws on a malformed row and stops the rest of the table from loading.
			int iIndex = int.Parse(kTable[0]);

			// When an index repeats, the first row is kept and later rows with that index are
			// ignored.
			if(m_kSoundDataMap.ContainsKey(iIndex))
				continue;

			AfSoundData kSoundData = new AfSoundData();
			kSoundData.m_iIndex		= iIndex;
			kSoundData.m_iType		= int.Parse(kTable[1]);
			kSoundData.m_kFileName	= kTable[2];

			string[] kUseSceneTable = kTable[3].Split(',');
			for(int iScene = 0; iScene < kUseSceneTable.Length; ++iScene)
			{
				int iUseScene = int.Parse(kUseSceneTable[iScene]);
				kSoundData.m_iUseSceneList.Add(iUseScene);
			}

			// Invariant culture makes "0.5" parse the same under locales that use a comma as the
			// decimal separator.
			kSoundData.m_fVolume	= float.Parse(kTable[4], CultureInfo.InvariantCulture);

			m_kSoundDataMap.Add(iIndex, kSoundData);
		}
	}

	/// <summary>
	/// 사운드 매니저를 초기화 하는 함수
	/// </summary>
	/// <param name="a_iSceneType">현재 씬 타입번호</param>
	public void InitSoundManager(int a_iSceneType)
	{
		//진행중인 돌린 어셋 로드 Level을 언로드.
		foreach(KeyValuePair<string, AssetBundleCreateRequest> vPair in m_kAssetBundleCreateInProcessMap)
		{
			// Requests still in flight are left alone; a finished request has its bundle unloaded
			// along with the objects loaded from it.
			if(vPair.Value.isDone == true)
			{
				vPair.Value.assetBundle.Unload(true);
			}
		}

		// A sound stays loaded if its scene list contains 0 or the given scene type; with
		// a_iSceneType 8, a list of {3,8} or {0} keeps it and {3} releases it.
		foreach(KeyValuePair<int, AfSoundData> kPair in m_kSoundDataMap)
		{
			AfSoundData kSoundData = kPair.Value;
				
			// Rows without a file name are never released here.
			if (kSoundData.m_kFileName == null)
			{
				continue;
			}
			
			bool iUse = false;
			
			for (int iScene = 0; iScene < kSoundData.m_iUseSceneList.Count; ++iScene)
			{
				int sceneType = kSoundData.m_iUseSceneList[iScene];
				if (sceneType == 0 || sceneType == a_iSceneType)
				{
					iUse = true;
					break;
				}
			}

			if(iUse == true)
				continue;

			AudioSource kSound;
			// Only sounds that have a source are released, and their bundle is unloaded only in
			// that case; the source is stopped before its component is destroyed.
			if(m_kSoundMap.TryGetValue(kPair.Key, out kSound))
			{
				kSound.Stop();
				GameObject.Destroy(kSound);
				m_kSoundMap.Remove(kPair.Key);

				AssetBundle kAssetBundle;
				if(m_kAssetBundleMap.TryGetValue(kPair.Key, out kAssetBundle))
				{
					if (kAssetBundle != null) 
						kAssetBundle.Unload(true); // true ==> 오브젝트가 파괴되더라도 로딩된 어셋번들 데이터를 해제 함.
					m_kAssetBundleMap.Remove(kPair.Key);
				}
			}
		}
		
		System.GC.Collect();		
	}

	/// <summary>
	/// 파일명으로 리소스 인덱스 번호를 얻는 함수
	/// </summary>
	/// <param name="a_kFileName">파일명</param>
	/// <returns>인덱스 번호</returns>
	public int GetIndex(string a_kFileName)
	{
		// Linear scan of the table; if several rows share a file name, the first match in the
		// dictionary's enumeration order wins, and -1 means no row has that name.
		foreach(KeyValuePair<int, AfSoundData> kPair in m_kSoundDataMap)
		{
			AfSoundData kSoundData = kPair.Value;
			if(kSoundData.m_kFileName == a_kFileName)
				return kSoundData.m_iIndex;
		}

		return -1;
	}

	/// <summary>
	/// 해당한 사운드 리소스를 로드하는 함수
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public bool LoadSound(int id)
	{
		// Returns true when the sound is already loaded and false for an index not in the table;
		// otherwise it returns true as soon as the load coroutine starts, before the clip exists.
		if(m_kSoundMap.ContainsKey(id))
			return true;

		AfSoundData info = null;
		if(!m_kSoundDataMap.TryGetValue(id, out info))
			return false;

		
		string type = string.Empty;
		// Type 0 loads from the BGM folder and type 1 from Effect; any other type leaves the
		// folder name empty.
		if(info.m_iType == 0)
		{
			type = "BGM";
		}
		else if(info.m_iType == 1)
		{
			type = "Effect";
		}

		StartCoroutine( LoadSoundFile( info.m_iIndex, type, info.m_kFileName ) );
		return true;
	}
	
	public IEnumerator LoadSoundAsync(int id)
	{
		// Same lookup as LoadSound, but as a coroutine the caller can wait on; an unknown index
		// ends it at once.
		if(m_kSoundMap.ContainsKey(id))
			yield break;
		
		AfSoundData info = null;
		if(m_kSoundDataMap.TryGetValue(id, out info))
		{
			string type = string.Empty;
			if(info.m_iType == 0)
			{
				type = "BGM";
			}
			else if(info.m_iType == 1)
			{
				type = "Effect";
			}
			
			// Even after this wait the sound may still be missing, if m_bLoad was set or the
			// bundle file was absent.
			yield return StartCoroutine( LoadSoundFile( id, type, info.m_kFileName ) );
		}
	}

	private IEnumerator LoadSoundFile(int index, string type, string filename)
	{
		// Waits one frame before checking m_bLoad.
		yield return null;
		
		if(m_bLoad == true)
			yield break;

		AssetBundle assetBundle = null;
		// If a bundle is already stored for this index, the file read is skipped and only the
		// missing source is added.
		if(!m_kAssetBundleMap.TryGetValue(index, out assetBundle))
		{
			// For example, type "Effect" and file name "click" give the asset bundle folder
			// followed by "Sound/Effect/click.tsv".
			string kFilePath = string.Format("{0}Sound/{1}/{2}.tsv", MonoSingletonPersistent<AfGlobalData>.Instance.g_kAssetBundlePath, type, filename); // 폴더 버전
			
			FileInfo kFi = new FileInfo(kFilePath);
			if(kFi.Exists)
			{
				StreamReader kStreamReader = new StreamReader(kFilePath, Encoding.UTF8); 
				string     kReadData        = kStreamReader.ReadToEnd();
				kStreamReader.Close();
				kReadData				= MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(kReadData, Encoding.UTF8, true);
				// The text passes through ConvertBase64ToString and then Convert.FromBase64String
				// to produce the bundle bytes; invalid base64 throws here, before m_bLoad is set.
				byte[] bytesAssetBundle	= System.Convert.FromBase64String(kReadData);
					
				// Set before the request starts and cleared after it completes, so calls that
				// arrive in between stop at the m_bLoad check.
				m_bLoad = true;

				AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory(bytesAssetBundle);
				// Registered under the file name while pending; because of m_bLoad, at most one
				// entry exists at a time.
				m_kAssetBundleCreateInProcessMap.Add(filename, acr);	

				yield return acr;
				
				m_kAssetBundleCreateInProcessMap.Remove(filename);
	
				m_bLoad = false;
				
				assetBundle = acr.assetBundle;
				// The indexer overwrites any earlier entry for this index.
				m_kAssetBundleMap[index] = assetBundle;
			}
			else
			{			
				MonoSingletonPersistent<AFServerLog>.Instance.EventLog( kFilePath, "Not AssetBundle File" );
				
				// A missing file logs an event and leaves no bundle and no source for this index.
				m_kAssetBundleMap.Remove(index);
			}		
		}
		
		if(assetBundle != null)
		{	
			AudioSource kSound = null;
			if(!m_kSoundMap.TryGetValue(index, out kSound))
			{
				kSound				= gameObject.AddComponent<AudioSource>();
				kSound.clip				= assetBundle.Load(filename, typeof(AudioClip)) as AudioClip;
				// A panLevel of 0 plays the clip as 2D sound, without 3D panning.
				kSound.panLevel			= 0.0f;
				
				m_kSoundMap.Add(index, kSound);
			}
		}
		else 
		{
			Debug.Log("SoundManager: " + filename + " are already loaded...");
		}
	}

	/// <summary>
	/// 바이트마다 42를 빼서 복원한 데이터로 어셋번들을 생성하는 함수
	/// </summary>
	private AssetBundle DecryptAssetBundleFromBytes(byte[] cipherAssetBundle, byte[] Key, byte[] IV)
	{
		// getDecipheredData is the same array as cipherAssetBundle, so the loop rewrites the
		// caller's buffer in place and bundle creation reads the changed bytes; byte subtraction
		// wraps, so 10 - 42 gives 224.
		byte[] getDecipheredData = cipherAssetBundle;

		for(int i = 0; i < getDecipheredData.Length; ++i)
		{
			getDecipheredData[i] -= 42;
		}


		AssetBundle assetBundle = AssetBundle.CreateFromMemoryImmediate(cipherAssetBundle);

		return assetBundle;
	}

	/// <summary>
	/// 사운드를 로드해서 재생하는 함수
	/// </summary>
	public void PlaySound(int a_iIndex, bool a_bLoop = false, float a_fDelay = 0.0f, float a_fFadeInLength = 0.0f)
	{
		// Returns immediately; loading, if needed, and playback both happen in coroutines on this
		// component.
		StartCoroutine( LoadAndPlaySound(a_iIndex, a_bLoop, a_fDelay, a_fFadeInLength) );
	}
	
	private IEnumerator		LoadAndPlaySound(int a_iIndex, bool a_bLoop, float a_fDelay, float a_fFadeInLength)
	{
		// Loads first when the sound is not yet loaded; if that load ends without a source,
		// nothing plays.
		if(!m_kSoundMap.ContainsKey(a_iIndex))
		{
			yield return StartCoroutine(LoadSoundAsync(a_iIndex));
		}

		AudioSource kSound = null;
		if(m_kSoundMap.TryGetValue(a_iIndex, out kSound))
		{
			kSound.loop = a_bLoop;
			// The table volume set here becomes the fade-in target, and it also sets the volume
			// again after a StopSound left it at 0.
			kSound.volume = GetVolume(a_iIndex);

			StartCoroutine( PlaySound(m_kSoundDataMap[a_iIndex].m_iType, kSound, a_fDelay, a_fFadeInLength, kSound.volume) );
		}
	}

	private float GetVolume(int index)
	{
		// Returns 0 when no row has this index.
		float fVolume = 0.0f;
		for(int i=0; i<m_kSoundDataMap.Count; ++i)
		{
			AfSoundData kSoundData = m_kSoundDataMap.ElementAt(i).Value;
			if( kSoundData.m_iIndex == index )
			{
				fVolume = kSoundData.m_fVolume;
				break;
			}
		}

		return fVolume;
	}

	private IEnumerator PlaySound(int a_iType, AudioSource a_kSound, float a_fDelay, float a_fFadeInLength, float a_fTargetVolume)
	{
		// The delay is divided by 60 before PlayDelayed, which takes seconds; an a_fDelay of 30
		// starts playback after 0.5 s.
		float delay = a_fDelay / 60f;
		a_kSound.PlayDelayed(delay);
		
		//사운드 ON/OFF는 로드된 사운드를 대상으로 하는것이 아니라, Source로부터 재생시 체크해서 출력해야 함
		int iBGM = PlayerPrefsManager.GetInt("Option_BGM", 1);//default:1 => "ON"
		// Both options are read once per call; 1, the default, means on.
		bool bBGMOn = (iBGM == 1) ? true : false;
		int iFX = PlayerPrefsManager.GetInt("Option_FX", 1);
		bool bFXOn = (iFX == 1) ? true : false;

		if(a_fFadeInLength > 0.0f)
		{
			float fCurrVolume = 0.0f;
			// The volume rises linearly from 0 over a_fFadeInLength seconds; a target of 0.8 and a
			// length of 2 give 0.4 per second, about 0.0067 per frame at 60 fps.
			float fStep = (a_fTargetVolume - fCurrVolume) / a_fFadeInLength;
			bool bEnd = false;
			// With a target of 0 or less, the loop body never runs and the volume set before this
			// call remains.
			while(a_fTargetVolume > fCurrVolume)
			{
				fCurrVolume += fStep * Time.deltaTime;
				// The last step is clamped so the volume ends exactly at the target.
				if(fCurrVolume >= a_fTargetVolume)
				{
					fCurrVolume = a_fTargetVolume;
					bEnd = true;
				}

				if(a_iType == 0)// bgm
				{	
					// When the option is off, the source keeps playing at volume 0.
					float fVolume = (bBGMOn==true)? fCurrVolume : 0.0f;//OFF:0.0f
					SetSoundVolume(a_kSound, fVolume);
				}
				else//fx
				{
					float fVolume = (bFXOn==true)? fCurrVolume : 0.0f;//OFF:0.0f
					SetSoundVolume(a_kSound, fVolume);
				}
				
				if(bEnd)
					break;

				yield return null;
			}
		}
		else //Stop 시에 volume을 0으로, Init 시에 volume을 원하는 값으로
		{
			if(a_iType == 0)// bgm
			{	
				float fVolume = (bBGMOn==true)? a_fTargetVolume : 0.0f;//OFF:0.0f
				SetSoundVolume(a_kSound, fVolume);
			}
			else//fx
			{
				float fVolume = (bFXOn==true)? a_fTargetVolume : 0.0f;//OFF:0.0f
				SetSoundVolume(a_kSound, fVolume);
			}
		}
	}

	private void SetSoundVolume(AudioSource a_kSound, float a_fVolume)
	{
		// Skips null sources, including Unity objects that were already destroyed, since those
		// compare equal to null.
		if(a_kSound == null)
			return;
		
		a_kSound.volume = a_fVolume;
	}

	public void StopSound(int a_iIndex, float a_fFadeOutLength = 0.0f)
	{
		// Sounds that are not loaded are ignored; the fade starts from the source's current
		// volume.
		if(!m_kSoundMap.ContainsKey(a_iIndex))
			return;

		AudioSource kSound = m_kSoundMap[a_iIndex];
		AfSoundData kSoundData = m_kSoundDataMap[a_iIndex];

		if(kSound != null && kSoundData != null)
		{
			StartCoroutine( StopSound(kSoundData.m_iType, kSound, a_fFadeOutLength) );
		}
	}

	public void StopSoundAll(float a_fFadeOutLength = 0.0f)
	{
		// Walks the loaded sources by position and starts a separate fade-out coroutine for each;
		// entries without a table row are skipped.
		for(int i = 0 ; i < m_kSoundMap.Count ; ++i)
		{
			KeyValuePair<int, AudioSource> kPair = m_kSoundMap.ElementAt(i);
			AudioSource kSound = kPair.Value;
			AfSoundData kSoundData = null;
			m_kSoundDataMap.TryGetValue(kPair.Key, out kSoundData);
			
			if(kSound != null && kSoundData != null)
			{
				StartCoroutine( StopSound(kSoundData.m_iType, kSound, a_fFadeOutLength) );
			}
		}
	}

	private IEnumerator StopSound(int a_iType, AudioSource a_kSound, float a_fFadeOutLength)
	{
		//사운드 ON/OFF는 로드된 사운드를 대상으로 하는것이 아니라, Source로부터 재생시 체크해서 출력해야 함
		int iBGM = PlayerPrefsManager.GetInt("Option_BGM", 1);//default:1 => "ON"
		bool bBGMOn = (iBGM == 1) ? true : false;
		int iFX = PlayerPrefsManager.GetInt("Option_FX", 1);
		bool bFXOn = (iFX == 1) ? true : false;

		if(a_fFadeOutLength > 0.0f)
		{
			float fCurrVolume = a_kSound.volume;
			// The volume falls linearly to 0; a volume of 0.6 and a length of 3 drop 0.2 per
			// second.
			float fStep = fCurrVolume / a_fFadeOutLength;
			bool bEnd = false;

			// With a current volume of 0 the loop is skipped and the source stops at once.
			while(fCurrVolume > 0.0f)
			{
				fCurrVolume -= fStep * Time.deltaTime;
				if(fCurrVolume <= 0.0f)
				{
					bEnd = true;
					a_kSound.volume = 0.0f;
				}

				if(a_iType == 0)// bgm
				{	
					float fVolume = (bBGMOn==true)? fCurrVolume : 0.0f;//OFF:0.0f
					SetSoundVolume(a_kSound, fVolume);
				}
				else//fx
				{
					float fVolume = (bFXOn==true)? fCurrVolume : 0.0f;//OFF:0.0f
					SetSoundVolume(a_kSound, fVolume);
				}

				if(bEnd)
					break;

				yield return null;
			}
		}
		else
		{
			SetSoundVolume(a_kSound, 0.0f);
		}

		// The source keeps playing until the fade ends; its volume then stays low until
		// LoadAndPlaySound sets it from the table again.
		a_kSound.Stop();
	}

	public bool IsPlaying(int a_iIndex)
	{
		// Reports false for a sound that is not loaded.
		if(!m_kSoundMap.ContainsKey(a_iIndex))
			return false;

		AudioSource kSound = m_kSoundMap[a_iIndex];
		return kSound.isPlaying;
	}

	public float GetAudioLength(int a_iIndex)
	{
		// Reports 0 for a sound that is not loaded.
		if(!m_kSoundMap.ContainsKey(a_iIndex))
			return 0.0f;

		AudioSource kSound = m_kSoundMap[a_iIndex];
		return kSound.clip.length;
	}

	public void SetBGMVolume(bool a_bOn)
	{
		// Applies the option at once to loaded type 0 sources: on restores the table volume and
		// off sets 0; PlaySound reads the option again for later plays.
		foreach(KeyValuePair<int, AudioSource> vPair in m_kSoundMap)
		{
			AudioSource    kSound = vPair.Value;
			if(!m_kSoundDataMap.ContainsKey(vPair.Key))
				continue;

			if(m_kSoundDataMap[vPair.Key].m_iType == 0)
			{
				float v = 0.0f;
				if(a_bOn)
				{
					v = m_kSoundDataMap[vPair.Key].m_fVolume;
				}

				kSound.volume = v;
			}
		}
	}

	public void SetEffectVolume(bool a_bOn)
	{
		// Same as SetBGMVolume, but for type 1 sources.
		foreach(KeyValuePair<int, AudioSource> vPair in m_kSoundMap)
		{
			AudioSource    kSound = vPair.Value;
		
			if(!m_kSoundDataMap.ContainsKey(vPair.Key))
				continue;

			if(m_kSoundDataMap[vPair.Key].m_iType == 1)
			{
				float v = 0.0f;
				if(a_bOn)
				{
					v = m_kSoundDataMap[vPair.Key].m_fVolume;
				}

				kSound.volume = v;
			}
		}
	}
}
