/*
 * Builds one lookup of skill definitions, keyed by an integer index, from three tab-separated
 * tables for pets, items and monsters. Each loader reads its whole file, passes the text through
 * ConvertBase64ToString, splits it into lines and tab columns, and turns each row into an
 * AfSkillInfo with a localized name and description. All three loaders write into the same
 * dictionary and skip any index already present, so the order in which Init calls them decides
 * which row is kept. GetSkillInfo serves lookups and returns null for an index that no table
 * supplied.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;

public class AfSkillTable : MonoSingletonPersistent<AfSkillTable>
{
	/// <summary>
	/// Shared by all three loaders; the key is the integer in column 0 of each row, and each index
	/// is stored at most once.
	/// </summary>
	private Dictionary<int, AfSkillInfo> m_kSkillInfos = new Dictionary<int, AfSkillInfo>();

	/// <summary>
	/// Pet rows load first, then item rows, then monster rows. A later table's row whose index is
	/// already loaded is dropped, so an index found in several files keeps its earliest definition.
	/// </summary>
	public override void Init()
	{
		LoadPetSkillTable();
		LoadItemSkillTable();
		LoadMonsterSkillTable();
	}

	/// <summary>
	/// Pet rows have 23 columns: 0 index, 1 and 2 name and description keys, 3 type, 4 max level, 5
	/// reward exp, 6 to 8 function, target and stack flag, 9 and 10 invoke rate, 11 element, 12 to
	/// 14 increase, 15 to 17 decrease, 18 and 19 duration, 20 and 21 cooltime, and 22 range. A
	/// malformed row throws from the parse calls, which ends loading for the rest of the file.
	/// </summary>
	public void LoadPetSkillTable()
	{
		string path = AfGlobalData.Instance.g_kTablePath + "PetSkillTable.tsv";
		FileInfo fileInfo = new FileInfo(path);

		// A missing file returns quietly and leaves the dictionary holding whatever earlier
		// loaders added.
		if((fileInfo == null) || (fileInfo.Exists == false))
			return;

		StreamReader sr = new StreamReader(path, Encoding.UTF8);
		string strFile = sr.ReadToEnd();
		sr.Close();

		// Rows are split from the string that ConvertBase64ToString returns, not from the raw file
		// text.
		string strLocal = AfGlobalData.Instance.m_kUtility.ConvertBase64ToString(strFile, Encoding.UTF8, true);

		// Every line is parsed except empty ones, such as a trailing one after the last newline.
		string[] kBuff = Regex.Split(strLocal, "\n" );

		for(int i = 0; i < kBuff.Length; ++i)
		{
			if(kBuff[i].Trim().Length == 0)
				continue;

			string[] kToken = Regex.Split( kBuff[i], "\t" );

			int iIndex = int.Parse(kToken[0]);

			// A repeated index, whether from this file or from a table loaded earlier, is skipped
			// rather than overwritten.
			if(m_kSkillInfos.ContainsKey(iIndex) == true)
				continue;

			AfSkillInfo skillInfo = new AfSkillInfo();

			// Name and description cells are keys that are resolved for the current country type
			// at load time, so the stored strings do not change if the country type changes later.
			int iCountryType = AfGlobalData.Instance.m_kGlobalVar.m_iCountryType;
			skillInfo.kName		= AfGlobalData.Instance.m_kLocalizingWord.GetLocalizingWord(iCountryType, kToken[1]);
			skillInfo.kDesc		= AfGlobalData.Instance.m_kLocalizingString.GetLocalizingString(iCountryType, kToken[2]);

			int iType = int.Parse(kToken[3]);
			// Any nonzero type value makes the skill passive, not only 1.
			if(iType == 0)		skillInfo.eSkillType = eSkillType.eAtcive;
			else				skillInfo.eSkillType = eSkillType.ePassive;

			skillInfo.iMaxLv = int.Parse(kToken[4]);
			skillInfo.iRewardExp = int.Parse(kToken[5]);

			skillInfo.function = (SkillFunction)(int.Parse(kToken[6]));
			skillInfo.target = (SkillTarget)(int.Parse(kToken[7]));
			skillInfo.canStack = bool.Parse(kToken[8]);

			// Each MinMax pairs two adjacent columns, with the first column as the first argument.
			// The invariant culture makes '.' the decimal point whatever the device locale.
			skillInfo.invokeRate = new MinMax(float.Parse(kToken[9], CultureInfo.InvariantCulture), float.Parse(kToken[10], CultureInfo.InvariantCulture));
			skillInfo.elementType = (eElementType)(int.Parse(kToken[11]));

			skillInfo.increaseParam = (SkillParam)(int.Parse(kToken[12]));
			// A '~' in column 13 switches to the ranged form, and column 14 must then also hold
			// '~' with two parts. First halves pair and second halves pair: with cells 1~3 and
			// 5~9, increaseRandomValueMin is (1, 5), increaseRandomValueMax is (3, 9), and
			// increaseValue is also (1, 5). Without '~', the two cells form increaseValue directly
			// and the random fields are not assigned.
			if(kToken[13].Contains("~") == true)
			{
				string[] kMinMax = Regex.Split(kToken[13], "~");
				string[] kMaxMin = Regex.Split(kToken[14], "~");
				skillInfo.increaseRandomValueMin = new MinMax(float.Parse(kMinMax[0], CultureInfo.InvariantCulture), float.Parse(kMaxMin[0], CultureInfo.InvariantCulture));
				skillInfo.increaseRandomValueMax = new MinMax(float.Parse(kMinMax[1], CultureInfo.InvariantCulture), float.Parse(kMaxMin[1], CultureInfo.InvariantCulture));
				skillInfo.increaseValue = new MinMax(float.Parse(kMinMax[0], CultureInfo.InvariantCulture), float.Parse(kMaxMin[0], CultureInfo.InvariantCulture));
			}
			else
				skillInfo.increaseValue = new MinMax(float.Parse(kToken[13], CultureInfo.InvariantCulture), float.Parse(kToken[14], CultureInfo.InvariantCulture));

			skillInfo.decreaseParam = (SkillParam)(int.Parse(kToken[15]));
			// Same ranged-or-plain rule, applied to columns 16 and 17 for the decrease values.
			if(kToken[16].Contains("~") == true)
			{
				string[] kMinMax = Regex.Split(kToken[16], "~");
				string[] kMaxMin = Regex.Split(kToken[17], "~");
				skillInfo.decreaseRandomValueMin = new MinMax(float.Parse(kMinMax[0], CultureInfo.InvariantCulture), float.Parse(kMaxMin[0], CultureInfo.InvariantCulture));
				skillInfo.decreaseRandomValueMax = new MinMax(float.Parse(kMinMax[1], CultureInfo.InvariantCulture), float.Parse(kMaxMin[1], CultureInfo.InvariantCulture));
				skillInfo.decreaseValue = new MinMax(float.Parse(kMinMax[0], CultureInfo.InvariantCulture), float.Parse(kMaxMin[0], CultureInfo.InvariantCulture));
			}
			else
				skillInfo.decreaseValue = new MinMax(float.Parse(kToken[16], CultureInfo.InvariantCulture), float.Parse(kToken[17], CultureInfo.InvariantCulture));

			skillInfo.duration = new MinMax(float.Parse(kToken[18], CultureInfo.InvariantCulture), float.Parse(kToken[19], CultureInfo.InvariantCulture));
			skillInfo.cooltime = new MinMax(float.Parse(kToken[20], CultureInfo.InvariantCulture), float.Parse(kToken[21], CultureInfo.InvariantCulture));

			// Pet and item rows carry a single range, while monster rows store two range values
			// instead.
			skillInfo.range = float.Parse(kToken[22], CultureInfo.InvariantCulture);

			// Add cannot meet an existing key here, because the ContainsKey check above already
			// skipped such indices.
			m_kSkillInfos.Add(iIndex, skillInfo);
		}
	}

	/// <summary>
	/// Same 23-column layout and parsing as LoadPetSkillTable; only the meaning of type 0 differs.
	/// </summary>
	public void LoadItemSkillTable()
	{
		string path = AfGlobalData.Instance.g_kTablePath + "ItemSkillTable.tsv";
		FileInfo fileInfo = new FileInfo(path);

		if((fileInfo == null) || (fileInfo.Exists == false))
			return;

		StreamReader sr = new StreamReader(path, Encoding.UTF8);
		string strFile = sr.ReadToEnd();
		sr.Close();

		string strLocal = AfGlobalData.Instance.m_kUtility.ConvertBase64ToString(strFile, Encoding.UTF8, true);

		string[] kBuff = Regex.Split(strLocal, "\n" );

		for(int i = 0; i < kBuff.Length; ++i)
		{
			if(kBuff[i].Trim().Length == 0)
				continue;

			string[] kToken = Regex.Split( kBuff[i], "\t" );

			int iIndex = int.Parse(kToken[0]);

			if(m_kSkillInfos.ContainsKey(iIndex) == true)
				continue;

			AfSkillInfo skillInfo = new AfSkillInfo();

			int iCountryType = AfGlobalData.Instance.m_kGlobalVar.m_iCountryType;
			skillInfo.kName		= AfGlobalData.Instance.m_kLocalizingWord.GetLocalizingWord(iCountryType, kToken[1]);
			skillInfo.kDesc		= AfGlobalData.Instance.m_kLocalizingString.GetLocalizingString(iCountryType, kToken[2]);

			int iType = int.Parse(kToken[3]);
			// Here type 0 marks an item skill as a trait, whereas the pet and monster tables treat
			// 0 as active.
			if(iType == 0)		skillInfo.eSkillType = eSkillType.eTrait;
			else				skillInfo.eSkillType = eSkillType.ePassive;

			skillInfo.iMaxLv = int.Parse(kToken[4]);
			skillInfo.iRewardExp = int.Parse(kToken[5]);

			skillInfo.function = (SkillFunction)(int.Parse(kToken[6]));
			skillInfo.target = (SkillTarget)(int.Parse(kToken[7]));
			skillInfo.canStack = bool.Parse(kToken[8]);

			skillInfo.invokeRate = new MinMax(float.Parse(kToken[9], CultureInfo.InvariantCulture), float.Parse(kToken[10], CultureInfo.InvariantCulture));
			skillInfo.elementType = (eElementType)(int.Parse(kToken[11]));

			skillInfo.increaseParam = (SkillParam)(int.Parse(kToken[12]));
			if(kToken[13].Contains("~") == true)
			{
				string[] kMinMax = Regex.Split(kToken[13], "~");
				string[] kMaxMin = Regex.Split(kToken[14], "~");
				skillInfo.increaseRandomValueMin = new MinMax(float.Parse(kMinMax[0], CultureInfo.InvariantCulture), float.Parse(kMaxMin[0], CultureInfo.InvariantCulture));
				skillInfo.increaseRandomValueMax = new MinMax(float.Parse(kMinMax[1], CultureInfo.InvariantCulture), float.Parse(kMaxMin[1], CultureInfo.InvariantCulture));
				skillInfo.increaseValue = new MinMax(float.Parse(kMinMax[0], CultureInfo.InvariantCulture), float.Parse(kMaxMin[0], CultureInfo.InvariantCulture));
			}
			else
				skillInfo.increaseValue = new MinMax(float.Parse(kToken[13], CultureInfo.InvariantCulture), float.Parse(kToken[14], CultureInfo.InvariantCulture));

			skillInfo.decreaseParam = (SkillParam)(int.Parse(kToken[15]));
			if(kToken[16].Contains("~") == true)
			{
				string[] kMinMax = Regex.Split(kToken[16], "~");
				string[] kMaxMin = Regex.Split(kToken[17], "~");
				skillInfo.decreaseRandomValueMin = new MinMax(float.Parse(kMinMax[0], CultureInfo.InvariantCulture), float.Parse(kMaxMin[0], CultureInfo.InvariantCulture));
				skillInfo.decreaseRandomValueMax = new MinMax(float.Parse(kMinMax[1], CultureInfo.InvariantCulture), float.Parse(kMaxMin[1], CultureInfo.InvariantCulture));
				skillInfo.decreaseValue = new MinMax(float.Parse(kMinMax[0], CultureInfo.InvariantCulture), float.Parse(kMaxMin[0], CultureInfo.InvariantCulture));
			}
			else
				skillInfo.decreaseValue = new MinMax(float.Parse(kToken[16], CultureInfo.InvariantCulture), float.Parse(kToken[17], CultureInfo.InvariantCulture));

			skillInfo.duration = new MinMax(float.Parse(kToken[18], CultureInfo.InvariantCulture), float.Parse(kToken[19], CultureInfo.InvariantCulture));
			skillInfo.cooltime = new MinMax(float.Parse(kToken[20], CultureInfo.InvariantCulture), float.Parse(kToken[21], CultureInfo.InvariantCulture));

			skillInfo.range = float.Parse(kToken[22], CultureInfo.InvariantCulture);

			m_kSkillInfos.Add(iIndex, skillInfo);
		}
	}

	/// <summary>
	/// Monster rows have no reward-exp column, so from column 5 onward every field sits one column
	/// earlier than in the pet and item tables. The last two columns feed rangeMinus and rangePlus.
	/// </summary>
	public void LoadMonsterSkillTable()
	{
		string path = AfGlobalData.Instance.g_kTablePath + "MonsterSkillTable.tsv";
		FileInfo fileInfo = new FileInfo(path);

		if((fileInfo == null) || (fileInfo.Exists == false))
			return;

		StreamReader sr = new StreamReader(path, Encoding.UTF8);
		string strFile = sr.ReadToEnd();
		sr.Close();

		string strLocal = AfGlobalData.Instance.m_kUtility.ConvertBase64ToString(strFile, Encoding.UTF8, true);

		string[] kBuff = Regex.Split(strLocal, "\n" );

		for(int i = 0; i < kBuff.Length; ++i)
		{
			if(kBuff[i].Trim().Length == 0)
				continue;

			string[] kToken = Regex.Split( kBuff[i], "\t" );

			int iIndex = int.Parse(kToken[0]);

			if(m_kSkillInfos.ContainsKey(iIndex) == true)
				continue;

			AfSkillInfo skillInfo = new AfSkillInfo();

			int iCountryType = AfGlobalData.Instance.m_kGlobalVar.m_iCountryType;
			skillInfo.kName		= AfGlobalData.Instance.m_kLocalizingWord.GetLocalizingWord(iCountryType, kToken[1]);
			skillInfo.kDesc		= AfGlobalData.Instance.m_kLocalizingString.GetLocalizingString(iCountryType, kToken[2]);

			int iType = int.Parse(kToken[3]);
			if(iType == 0)		skillInfo.eSkillType = eSkillType.eAtcive;
			else				skillInfo.eSkillType = eSkillType.ePassive;

			skillInfo.iMaxLv = int.Parse(kToken[4]);

			// Column 5 is the function here, and iRewardExp is never assigned for monster skills.
			skillInfo.function = (SkillFunction)(int.Parse(kToken[5]));
			skillInfo.target = (SkillTarget)(int.Parse(kToken[6]));
			skillInfo.canStack = bool.Parse(kToken[7]);

			skillInfo.invokeRate = new MinMax(float.Parse(kToken[8], CultureInfo.InvariantCulture), float.Parse(kToken[9], CultureInfo.InvariantCulture));
			skillInfo.elementType = (eElementType)(int.Parse(kToken[10]));

			skillInfo.increaseParam = (SkillParam)(int.Parse(kToken[11]));
			// Ranged '~' handling as in the pet table, on columns 12 and 13.
			if(kToken[12].Contains("~") == true)
			{
				string[] kMinMax = Regex.Split(kToken[12], "~");
				string[] kMaxMin = Regex.Split(kToken[13], "~");
				skillInfo.increaseRandomValueMin = new MinMax(float.Parse(kMinMax[0], CultureInfo.InvariantCulture), float.Parse(kMaxMin[0], CultureInfo.InvariantCulture));
				skillInfo.increaseRandomValueMax = new MinMax(float.Parse(kMinMax[1], CultureInfo.InvariantCulture), float.Parse(kMaxMin[1], CultureInfo.InvariantCulture));
				skillInfo.increaseValue = new MinMax(float.Parse(kMinMax[0], CultureInfo.InvariantCulture), float.Parse(kMaxMin[0], CultureInfo.InvariantCulture));
			}
			else
				skillInfo.increaseValue = new MinMax(float.Parse(kToken[12], CultureInfo.InvariantCulture), float.Parse(kToken[13], CultureInfo.InvariantCulture));

			skillInfo.decreaseParam = (SkillParam)(int.Parse(kToken[14]));
			if(kToken[15].Contains("~") == true)
			{
				string[] kMinMax = Regex.Split(kToken[15], "~");
				string[] kMaxMin = Regex.Split(kToken[16], "~");
				skillInfo.decreaseRandomValueMin = new MinMax(float.Parse(kMinMax[0], CultureInfo.InvariantCulture), float.Parse(kMaxMin[0], CultureInfo.InvariantCulture));
				skillInfo.decreaseRandomValueMax = new MinMax(float.Parse(kMinMax[1], CultureInfo.InvariantCulture), float.Parse(kMaxMin[1], CultureInfo.InvariantCulture));
				skillInfo.decreaseValue = new MinMax(float.Parse(kMinMax[0], CultureInfo.InvariantCulture), float.Parse(kMaxMin[0], CultureInfo.InvariantCulture));
			}
			else
				skillInfo.decreaseValue = new MinMax(float.Parse(kToken[15], CultureInfo.InvariantCulture), float.Parse(kToken[16], CultureInfo.InvariantCulture));

			skillInfo.duration = new MinMax(float.Parse(kToken[17], CultureInfo.InvariantCulture), float.Parse(kToken[18], CultureInfo.InvariantCulture));
			skillInfo.cooltime = new MinMax(float.Parse(kToken[19], CultureInfo.InvariantCulture), float.Parse(kToken[20], CultureInfo.InvariantCulture));

			// Column 21 goes to rangeMinus and column 22 to rangePlus; range itself is not
			// assigned for monster skills.
			skillInfo.rangeMinus = float.Parse(kToken[21], CultureInfo.InvariantCulture);
			skillInfo.rangePlus = float.Parse(kToken[22], CultureInfo.InvariantCulture);

			m_kSkillInfos.Add(iIndex, skillInfo);
		}
	}

	/// <summary>
	/// Callers must handle null for any index that no loaded table contained, including every index
	/// of a table whose file was missing.
	/// </summary>
	public AfSkillInfo GetSkillInfo(int a_iIndex)
	{
		AfSkillInfo detinationInfo;
		if(m_kSkillInfos.TryGetValue(a_iIndex, out detinationInfo) == true)
			return detinationInfo;
		return null;
	}
}
