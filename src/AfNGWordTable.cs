/*
 * Loads banned-word lists per language from NGWordTable.tsv and checks player text against the
 * list pair chosen by the current country type. LoadTable, run from Init, reads each row's six
 * columns into the Korean, Japanese and English lists, skipping empty or missing cells.
 * CheckNGWord first rejects text containing any character outside the allowed script set, unless
 * told to skip that step. It then rejects text containing any listed word.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class AfNGWordTable : MonoSingletonPersistent<AfNGWordTable>
{
	// NGWordTable.tsv 열 순서: 언어마다 전체 일치, 부분 일치
	enum eNGWord
	{
		ALL_KR,
		BADWORD_KR,
		ALL_JP,
		BADWORD_JP,
		ALL_EN,
		BADWORD_EN,
	}

	private List<string> m_kKR_AllList = new List<string>();
	private List<string> m_kKR_PieceList = new List<string>();
	
	private List<string> m_kJP_AllList = new List<string>();
	private List<string> m_kJP_PieceList = new List<string>();
	
	private List<string> m_kEN_AllList = new List<string>();
	private List<string> m_kEN_PieceList = new List<string>();
	
	public override void Init ()
	{
		LoadTable();
	}
	
	public void LoadTable()
	{
		string kTablePath = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "NGWordTable.tsv";
		
		FileInfo kEventTable = new FileInfo(kTablePath);
		if (!kEventTable.Exists)
		{
			return;
		}
		
		StreamReader kSr = new StreamReader(kTablePath, Encoding.UTF8);
		string data = kSr.ReadToEnd();
		
		data = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(data, Encoding.UTF8, true);
		
		string[] dataSplit = Regex.Split(data, "\n");
		
		for (int i = 0; i < dataSplit.Length; i++)
		{
			// Rows shorter than six cells are allowed: GetCell returns null for missing columns,
			// and the empty checks below skip those.
			string[] kCell = Regex.Split(dataSplit[i], "\t");
			
			string kNG;
			// KR
			kNG = GetCell(kCell, (int)eNGWord.ALL_KR);
			if (!string.IsNullOrEmpty(kNG))
				m_kKR_AllList.Add(kNG);
			
			kNG = GetCell(kCell, (int)eNGWord.BADWORD_KR);
			if (!string.IsNullOrEmpty(kNG))
				m_kKR_PieceList.Add(kNG);
			
			// JP
			kNG = GetCell(kCell, (int)eNGWord.ALL_JP);
			if (!string.IsNullOrEmpty(kNG))
				m_kJP_AllList.Add(kNG);
			
			kNG = GetCell(kCell, (int)eNGWord.BADWORD_JP);
			if (!string.IsNullOrEmpty(kNG))
				m_kJP_PieceList.Add(kNG);
			
			// EN
			kNG = GetCell(kCell, (int)eNGWord.ALL_EN);
			if (!string.IsNullOrEmpty(kNG))
				m_kEN_AllList.Add(kNG);
			
			kNG = GetCell(kCell, (int)eNGWord.BADWORD_EN);
			if (!string.IsNullOrEmpty(kNG))
				m_kEN_PieceList.Add(kNG);
		}
		
		kSr.Close();
	}
	
	private static string GetCell(string[] kCell, int iIndex)
	{
		return iIndex < kCell.Length ? kCell[iIndex] : null;
	}
	
	public bool CheckNGWord(string kText, bool a_bSpecialString = false)
	{
		bool bIsOK = true;
		List<string> kAllList = null;
		List<string> kPieceList = null;

		switch (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType)
		{
			case (int)eCountryType.KOREA:
				kAllList = m_kKR_AllList;
				kPieceList = m_kKR_PieceList;
				break;
			case (int)eCountryType.JAPAN:
				kAllList = m_kJP_AllList;
				kPieceList = m_kJP_PieceList;
				break;
			case (int)eCountryType.USA:
				kAllList = m_kEN_AllList;
				kPieceList = m_kEN_PieceList;
				break;
		}
		// The per-character filter runs only when a_bSpecialString is false. A single character
		// passes if it is an ASCII letter or digit, or a Hangul syllable when the country is
		// KOREA. For any other country, hiragana, katakana and CJK ideographs pass. Spaces, ASCII
		// punctuation from ' ' to '/' and from ':' to '@', and the ideographic comma, full stop
		// and ditto mark also pass. The first character matching none of these returns false at
		// once.
		if (!a_bSpecialString)
		{
			Regex emoAplha = new Regex(@"[a-zA-Z0-9]+$");
			Regex emoChar = new Regex(@"^[\u0020-\u002F\u003A-\u0040\u3001-\u3003]+$");
			
			Regex korean	= new Regex(@"^[가-힣]*$");
			
			// 히라가나
			Regex japanese1 = new Regex(@"^\p{IsHiragana}+$");
			// 가타카나
			Regex japanese2 = new Regex(@"^[\p{IsKatakana}\u31F0-\u31FF\u3099-\u309C\uFF65-\uFF9F]+$");
			// 한자
			Regex japanese3 = new Regex(@"[\p{IsCJKUnifiedIdeographs}\p{IsCJKCompatibilityIdeographs}\p{IsCJKUnifiedIdeographsExtensionA}]|[\uD840-\uD869][\uDC00-\uDFFF]|\uD869[\uDC00-\uDEDF]");
			
			for (int i = 0; i < kText.Length; i++)
			{
				string kStr = kText.Substring(i,1);
				
				if(emoAplha.IsMatch(kStr))
				{
					continue;	
				}
				
				if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType == (int)eCountryType.KOREA)
				{
					if (korean.IsMatch(kStr))
					{
						continue;	
					}
				}
				else
				{
					if(japanese1.IsMatch(kStr))
					{
						continue;	
					}
					if(japanese2.IsMatch(kStr))
					{
						continue;	
					}
					
					if(japanese3.IsMatch(kStr))
					{
						continue;	
					}
				}
				
				if(emoChar.IsMatch(kStr))
				{
					continue;	
				}
				return false;
			}
		}
		
		// Both lists are matched as substrings with Contains, so an entry anywhere inside the text
		// rejects it; for example, an entry "ab" rejects "xaby". Empty text passes both loops and
		// returns true.
		for (int i = 0; i < kAllList.Count; i++)
		{
			if (kText.Contains(kAllList[i]))
			{
				bIsOK = false;
				break;
			}
		}
		
		if (bIsOK)
		{
			for (int i = 0; i < kPieceList.Count; i++)
			{
				string kPiece = kPieceList[i];
				
				if (kText.Contains(kPiece))
				{
					bIsOK = false;
					break;
				}
			}
		}
		
		return bIsOK;
	}
}
