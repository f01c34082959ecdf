/*
 * Holds dialogue lines for a tutorial and for stage battles, loaded from two tab-separated files.
 * Each file's text passes through ConvertBase64ToString and is split into lines and tab columns.
 * In the text cells, a typed backslash-n becomes a real line break. Tutorial lines go into one map
 * keyed by column 0, while stage lines are grouped into per-stage lists for battle start or battle
 * end. The getters read these maps, and GetText picks the language from the current country type.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// The three language fields have no initializer, so a language cell left empty in the file leaves
/// its field null.
/// </summary>
public class AfTalkData
{
	public int _index;
	public int _num;
	public string _image = string.Empty;
	public string _name = string.Empty;
	public string _KR;
	public string _JP;
	public string _EN;
}

/// <summary>
/// Unlike AfTalkData, every language field starts empty, so an empty cell yields an empty string
/// rather than null.
/// </summary>
public class AfStageTalkData
{
	public int _index;
	public int _num;
	public bool _left;
	public string _image = string.Empty;
	public string _name = string.Empty;
	public string _KR = string.Empty;
	public string _JP = string.Empty;
	public string _EN = string.Empty;
}

public class AfTalkDataTable : MonoBehaviour
{
	/// <summary>
	/// Numbering starts at 1 because column 0 is read separately as the map key, giving IMAGE 2,
	/// NAME 3, KR 4, JP 5 and EN 6.
	/// </summary>
	private enum eTalk
	{
		INDEX = 1,
		IMAGE,
		NAME,
		KR,
		JP,
		EN,
	};

	/// <summary>
	/// Set only at the end of LoadTutorialTalkTable; while it is false, each LoadTable call runs
	/// both loaders.
	/// </summary>
	private bool _loaded = false;

	private Dictionary<int, AfTalkData> _talkMap = new Dictionary<int, AfTalkData>();

	/// <summary>
	/// Keyed by stage index. Each list keeps rows in file order and is searched linearly by the
	/// talk index taken from column 2.
	/// </summary>
	private Dictionary<int, List<AfStageTalkData>> _battleStartTalkMap = new Dictionary<int, List<AfStageTalkData>>();
	private Dictionary<int, List<AfStageTalkData>> _battleEndTalkMap = new Dictionary<int, List<AfStageTalkData>>();

	public void LoadTable()
	{
		if(_loaded == false)
		{
			LoadTutorialTalkTable();

			LoadStageTalkTable();
		}
	}

	private void LoadTutorialTalkTable()
	{
		string path = AfGlobalData.Instance.g_kTablePath + "TalkTable.tsv";
		FileInfo fileInfo = new FileInfo(path);
		if((fileInfo == null) || (fileInfo.Exists == false))
		{
			return;
		}
		
		StreamReader sr = new StreamReader(path, Encoding.UTF8);
		string strFile = sr.ReadToEnd();

		string strDecooding = AfGlobalData.Instance.m_kUtility.ConvertBase64ToString(strFile, Encoding.UTF8, true);

		string[] kBuff = Regex.Split(strDecooding, "\n" );

		for(int i = 0; i < kBuff.Length; ++i)
		{
			if(kBuff[i].Trim().Length == 0)
				continue;

			string[] kToken = Regex.Split( kBuff[i], "\t" );

			// Column 0 is the map key while column 1 becomes _index, so the two can differ.
			// Dictionary.Add throws if a column 0 value repeats.
			int iIndex = int.Parse(kToken[0]);

			AfTalkData talkData = new AfTalkData();
			talkData._index = int.Parse(kToken[(int)eTalk.INDEX]);
			talkData._image = kToken[(int)eTalk.IMAGE];
			talkData._name = kToken[(int)eTalk.NAME];
			
			if(string.IsNullOrEmpty(kToken[(int)eTalk.KR]) == false)
			{
				string text = kToken[(int)eTalk.KR];
				// A cell reading Hi\nthere, typed as backslash and n, becomes two lines.
				text = text.Replace("\\n", "\n");
				talkData._KR = text;
			}
			
			if(string.IsNullOrEmpty(kToken[(int)eTalk.JP]) == false)
			{
				string text = kToken[(int)eTalk.JP];
				text = text.Replace("\\n", "\n");
				talkData._JP = text;
			}
			
			if(string.IsNullOrEmpty(kToken[(int)eTalk.EN]) == false)
			{
				string text = kToken[(int)eTalk.EN];
				text = text.Replace("\\n", "\n");
				talkData._EN = text;
			}

			_talkMap.Add(iIndex, talkData);
		}

		sr.Close();

		_loaded = true;
	}

	private void LoadStageTalkTable()
	{
		string path = AfGlobalData.Instance.g_kTablePath + "StageTalkTable.tsv";
		FileInfo fileInfo = new FileInfo(path);
		if((fileInfo == null) || (fileInfo.Exists == false))
			return;
		
		StreamReader sr = new StreamReader(path, Encoding.UTF8);
		string strFile = sr.ReadToEnd();
		
		string strDecooding = AfGlobalData.Instance.m_kUtility.ConvertBase64ToString(strFile, Encoding.UTF8, true);
		
		string[] kBuff = Regex.Split(strDecooding, "\n" );
		
		for(int i = 0; i < kBuff.Length; ++i)
		{
			if(kBuff[i].Trim().Length == 0)
				continue;
			
			string[] kToken = Regex.Split( kBuff[i], "\t" );
			
			int stageIndex = int.Parse(kToken[0]);

			int type = int.Parse(kToken[1]);

			List<AfStageTalkData> talkList = null;
			// Column 1 picks the group: 0 for battle start, 1 for battle end. A row of any other
			// type gets no list and is skipped below.
			if(type == 0)
			{
				if(_battleStartTalkMap.ContainsKey(stageIndex) == true)
				{
					talkList = _battleStartTalkMap[stageIndex];
				}
				else
				{
					talkList = new List<AfStageTalkData>();
					_battleStartTalkMap.Add(stageIndex, talkList);
				}
			}
			else if(type == 1)
			{
				if(_battleEndTalkMap.ContainsKey(stageIndex) == true)
				{
					talkList = _battleEndTalkMap[stageIndex];
				}
				else
				{
					talkList = new List<AfStageTalkData>();
					_battleEndTalkMap.Add(stageIndex, talkList);
				}
			}
			
			if(talkList == null)
				continue;
			
			AfStageTalkData talkData = new AfStageTalkData();
			talkData._index = int.Parse(kToken[2]);
			// Only the exact text LEFT places the speaker on the left; any other value, including
			// lowercase, does not.
			talkData._left = (kToken[3] == "LEFT") ? true : false;
			talkData._image = kToken[4];
			talkData._name = kToken[5];
			
			if(string.IsNullOrEmpty(kToken[6]) == false)
			{
				string text = kToken[6];
				text = text.Replace("\\n", "\n");
				talkData._KR = text;
			}

			if(string.IsNullOrEmpty(kToken[7]) == false)
			{
				string text = kToken[7];
				text = text.Replace("\\n", "\n");
				talkData._JP = text;
			}

			if(string.IsNullOrEmpty(kToken[8]) == false)
			{
				string text = kToken[8];
				text = text.Replace("\\n", "\n");
				talkData._EN = text;
			}
			
			talkList.Add(talkData);
		}
		
		sr.Close();
	}

	public string GetName(int index)
	{
		string name = string.Empty;
		
		if(_talkMap.ContainsKey(index) == true)
		{
			AfTalkData talkData = _talkMap[index];
			
			name = talkData._name;
		}
		
		return name;
	}
	
	public string GetText(int index)
	{
		string str = string.Empty;
		
		if(_talkMap.ContainsKey(index) == true)
		{
			AfTalkData talkData = _talkMap[index];
			
			// Country type 0 reads Korean, 1 Japanese and 2 English. Any other value, or an
			// unknown index, returns an empty string.
			switch(AfGlobalData.Instance.m_kGlobalVar.m_iCountryType)
			{
			case 1:	// COUNTRY_TYPE_JP
				str = talkData._JP;
				break;
			case 0:	// COUNTRY_TYPE_KR
				str = talkData._KR;
				break;
			case 2:	// COUNTRY_TYPE_EN
				str = talkData._EN;
				break;
			}
		}
		
		return str;
	}

	/// <summary>
	/// Returns the first battle-start line whose _index equals a_iTalkIndex, or null if either the
	/// stage or that talk index is absent.
	/// </summary>
	public AfStageTalkData GetStartStageTalkData(int a_iStageIndex, int a_iTalkIndex)
	{
		AfStageTalkData talkData = null;

		if(_battleStartTalkMap.ContainsKey(a_iStageIndex) == true)
		{
			List<AfStageTalkData> talkList = _battleStartTalkMap[a_iStageIndex];
			
			for(int i = 0; i < talkList.Count; ++i)
			{
				if(talkList[i]._index == a_iTalkIndex)
				{
					talkData = talkList[i];
					break;
				}
			}
		}

		return talkData;
	}

	/// <summary>
	/// True once any battle-start row has been read for the stage, since the loader creates a
	/// stage's list only when such a row appears.
	/// </summary>
	public bool GetStartStageTalk(int a_iStageIndex)
	{
		if(_battleStartTalkMap.ContainsKey(a_iStageIndex) == true)
		{
			return true;
		}
		
		return false;
	}

	public int GetStartStageTalkCount(int a_iStageIndex)
	{
		int talkCount = 0;
		
		if(_battleStartTalkMap.ContainsKey(a_iStageIndex) == true)
		{
			talkCount = _battleStartTalkMap[a_iStageIndex].Count;
		}

		return talkCount;
	}

	/// <summary>
	/// Same linear search as GetStartStageTalkData, but over the battle-end lists.
	/// </summary>
	public AfStageTalkData GetEndStageTalkData(int a_iStageIndex, int a_iTalkIndex)
	{
		AfStageTalkData talkData = null;
		
		if(_battleEndTalkMap.ContainsKey(a_iStageIndex) == true)
		{
			List<AfStageTalkData> talkList = _battleEndTalkMap[a_iStageIndex];
			
			for(int i = 0; i < talkList.Count; ++i)
			{
				if(talkList[i]._index == a_iTalkIndex)
				{
					talkData = talkList[i];
					break;
				}
			}
		}
		
		return talkData;
	}
	
	public bool GetEndStageTalk(int a_iStageIndex)
	{
		if(_battleEndTalkMap.ContainsKey(a_iStageIndex) == true)
		{
			return true;
		}
		
		return false;
	}
	
	public int GetEndStageTalkCount(int a_iStageIndex)
	{
		int talkCount = 0;
		
		if(_battleEndTalkMap.ContainsKey(a_iStageIndex) == true)
		{
			talkCount = _battleEndTalkMap[a_iStageIndex].Count;
		}
		
		return talkCount;
	}
}
