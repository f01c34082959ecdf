/*
 * Loads monster definitions from MonsterTable.tsv into a map keyed by monster index, and answers
 * lookups by index or by localized name. Init must run first; until then, or when the file is
 * absent, the map stays empty, GetMonsterData returns null and GetMonsterIndex returns 0. The file
 * text goes through the shared utility's Base64 conversion and is split into lines on \n and into
 * cells on tab. Each non-blank line becomes one AfMonsterData.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

public class AfMonsterDataTable
{
	private Hashtable m_kMonsterMap = new Hashtable();

	public void Init()
	{
		LoadMonsterDataTable();
	}
	
	private void LoadMonsterDataTable()
	{
		string kTablePath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "MonsterTable.tsv";
		
		FileInfo t = new FileInfo(kTablePath);
		if (!t.Exists)
		{
			return;
		}
		
		StreamReader kSr = new StreamReader(kTablePath, Encoding.UTF8);
		string data = kSr.ReadToEnd();
		
		data = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(data, Encoding.UTF8, true);
		
		string[] dataSplit = Regex.Split(data, "\n");
		
		for (int i = 0; i < dataSplit.Length; ++i)
		{
			if (dataSplit[i].Trim().Length == 0)
				continue;

			// A row needs at least 41 cells, since the skill columns 36 to 40 are read; columns 2,
			// 17, 18, 27 and 28 are never read.
			string[] kCell = Regex.Split(dataSplit[i], "\t");

			AfMonsterData kData = new AfMonsterData();
			kData.m_iIndex					= int.Parse(kCell[0]);
			
			int iCountryType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType;
			
			// The name is localized with the country type current at load time, and
			// GetMonsterIndex matches against this localized text.
			kData.m_kName					= MonoSingletonPersistent<AfGlobalData>.Instance.m_kLocalizingWord.GetLocalizingWord(iCountryType, kCell[1]);
			kData.m_iGradeType				= int.Parse(kCell[3]);
			kData.m_kObjectName				= kCell[4];
			kData.m_kEventName				= kCell[5];
			kData.m_kControllerName			= kCell[6];
			kData.m_iMainHue				= int.Parse(kCell[7]);
			kData.m_iMaskHue				= int.Parse(kCell[8]);
			// Floats parse with the invariant culture, so a '.' decimal point reads the same under
			// any device locale.
			kData.m_fScale					= float.Parse(kCell[9], CultureInfo.InvariantCulture);
			kData.m_iBaseAniType			= int.Parse(kCell[10]);
			kData.m_iAIType					= int.Parse(kCell[11]);
			kData.m_kSwordTrailColor		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetColor(kCell[12]);
			kData.m_kSwordTrailTexName		= kCell[13];
			kData.m_iMaxLv					= int.Parse(kCell[14]);
			// The first attribute cell is required; the second is added only when non-empty, so
			// the list holds one or two types.
			kData.m_iAttributeTypeList.Add(int.Parse(kCell[15].ToString()));
			
			if (kCell[16].Length > 0)
			{
				kData.m_iAttributeTypeList.Add(int.Parse(kCell[16].ToString()));
			}

			
			kData.m_svDPS.m_iBase			= int.Parse(kCell[19]);
			kData.m_svDPS.m_iMax			= int.Parse(kCell[20]);
			kData.m_svAttack.m_iBase		= int.Parse(kCell[21]);
			kData.m_svAttack.m_iMax			= int.Parse(kCell[22]);
			kData.m_iCritcal				= int.Parse(kCell[23]);
			kData.m_fAttackVariate			= float.Parse(kCell[24], CultureInfo.InvariantCulture);
			kData.m_svHp.m_iBase			= int.Parse(kCell[25]);
			kData.m_svHp.m_iMax				= int.Parse(kCell[26]);
			kData.m_svRunSpeed.m_iBase		= int.Parse(kCell[29]);
			kData.m_svRunSpeed.m_iMax		= int.Parse(kCell[30]);
			kData.m_fRotateSpeed			= float.Parse(kCell[31], CultureInfo.InvariantCulture);
			kData.m_fAttackRange			= float.Parse(kCell[32], CultureInfo.InvariantCulture);
			kData.m_svFieldOfVision.m_iBase				= int.Parse(kCell[33]);
			kData.m_svFieldOfVision.m_iMax				= int.Parse(kCell[34]);
			kData.m_fMass					= float.Parse(kCell[35], CultureInfo.InvariantCulture);

			for (int j = 0;j < 5;j++)
			{
				if (kCell[36 + j].Length <= 0)
					continue;
				
				int iSkillIndex = int.Parse(kCell[36 + j]);
				
				kData.m_kSkillList.Add(iSkillIndex);
			}
		
			// Hashtable.Add throws on a repeated index, so a duplicate row or a second Init call
			// ends loading with an exception, keeping the rows added before it.
			m_kMonsterMap.Add(kData.m_iIndex, kData);
		}
		
		kSr.Close();
	}
	
	public AfMonsterData GetMonsterData(int a_iIndex)
	{
		AfMonsterData kRetData = null;

		if (m_kMonsterMap.ContainsKey(a_iIndex) == true)
		{
			kRetData = m_kMonsterMap[a_iIndex] as AfMonsterData;
		}
		
		return kRetData;
	}
	
	public int GetMonsterIndex(string a_kName)
	{
		int iMonsterIndex = 0;
		
		// Scans every entry, so if several monsters share a name the last one enumerated wins, and
		// Hashtable enumeration order is not row order. Returns 0 when no name matches.
		foreach (DictionaryEntry kEntry in m_kMonsterMap)
		{
			AfMonsterData kValue = kEntry.Value as AfMonsterData;
			
			if (kValue.m_kName == a_kName)
			{
				iMonsterIndex = kValue.m_iIndex;
			}
		}
		
		return iMonsterIndex;
	}
}
