/*
 * Loads help text grouped by guide index from an encoded tab-separated table and returns it in the
 * current country's language. LoadTable picks a data folder by platform and decodes the file with
 * its own ConvertBase64ToString. It then builds one list of AfGuideData per index from consecutive
 * rows. GetGuideList returns a whole group, and GetGuide returns one entry's text by its position
 * in that group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;
using UnityEngine;

public class AfGuideDataTable : MonoBehaviour
{
    /// <summary>
    /// Each list holds the rows for one guide index in file order; GetGuide's num is a position in
    /// this list, not the _num field.
    /// </summary>
    private Dictionary<int, ArrayList> _guideMap = new Dictionary<int, ArrayList>();


    public class AfGuideData
    {
        /// <summary>
        /// 가이드 설명
        /// </summary>
        public string _desc = string.Empty;
        
        /// <summary>
        /// 가이드 고유 번호
        /// </summary>
        public int _index;

        /// <summary>
        /// 가이드 index 중복제거를 위해 넣은 넘버링
        /// </summary>
        public int _num;

        /// <summary>
        /// 한글 가이드 텍스트
        /// </summary>
        public string _guideKR = string.Empty;

        /// <summary>
        /// 일본 가이드 텍스트
        /// </summary>
        public string _guideJP = string.Empty;

        /// <summary>
        /// 영어 가이드 텍스트
        /// </summary>
        public string _guideEN = string.Empty;
    }

    /// <summary>
    /// Column positions in each row, used as indices into the split cells.
    /// </summary>
    enum eGuide
    {
        DESC = 0,
        INDEX,
        NUM,
        GUIDE_KR,
        GUIDE_JP,
        GUIDE_EN,
    }

    public AfGuideDataTable()
    {

    }

    /// <summary>
    /// 도움말 테이블 파일 로드
    /// </summary>
    public void LoadTable()
    {
        string path = string.Empty;

        // Desktop and editor builds read from a folder next to the project, and mobile builds read
        // from persistent storage. On any other platform path stays empty, so the file name is
        // relative.
        if( Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.OSXPlayer )
        {
            path = Application.dataPath + "/../Data/";
        }
        else if(    Application.platform == RuntimePlatform.Android ||
                    Application.platform == RuntimePlatform.IPhonePlayer )
        {
            path = Application.persistentDataPath + "/Data/";
        }


        string filename = path + "Tables/GuideTable.tsv";
        FileInfo fi = new FileInfo(filename);
        if (fi.Exists)
        {
            StreamReader sr = new StreamReader(filename, Encoding.UTF8);
            
            string txt = sr.ReadToEnd();
            txt = ConvertBase64ToString(txt, Encoding.UTF8, true);
            string[] splitText = Regex.Split(txt, "\n");

            int iBefore = 0;
            ArrayList arList = null;

            for( int i = 0; i < splitText.Length; ++i)
            {
                if( splitText[i].Trim().Length == 0 )
                    continue;

                string[] splitText2 = Regex.Split(splitText[i], "\t");

                int iIndex = int.Parse(splitText2[(int)eGuide.INDEX]);
                // A new group starts whenever the index differs from the previous row's, so rows
                // sharing an index must be adjacent; an index that reappears later hits
                // Dictionary.Add with an existing key and throws. Because iBefore starts at 0, the
                // first row needs a nonzero index, or arList is still null when it is used.
                if( iBefore != iIndex )
                {
                    arList = new ArrayList();
                    _guideMap.Add( iIndex, arList );
                    iBefore = iIndex;
                }
                
                AfGuideData data = new AfGuideData();
                arList.Add(data);

                // 몇 번째 가이드인지에 대한 설명..
                data._desc = splitText2[(int)eGuide.DESC];

                data._index = int.Parse(splitText2[(int)eGuide.INDEX]);
                data._num = int.Parse(splitText2[(int)eGuide.NUM]);

                //각 언어별 가이드 텍스트
                if( !string.IsNullOrEmpty(splitText2[(int)eGuide.GUIDE_KR]) )
                {
                    // The table stores line breaks as a backslash followed by n, and they become
                    // real newlines here. Empty cells keep the string.Empty default.
                    data._guideKR = splitText2[(int)eGuide.GUIDE_KR].Replace( "\\n", "\n" );
                }
                if( !string.IsNullOrEmpty(splitText2[(int)eGuide.GUIDE_JP]) )
                {
                    data._guideJP = splitText2[(int)eGuide.GUIDE_JP].Replace( "\\n", "\n" );
                }
                if( !string.IsNullOrEmpty(splitText2[(int)eGuide.GUIDE_EN]) )
                {
                    data._guideEN = splitText2[(int)eGuide.GUIDE_EN].Replace( "\\n", "\n" );
                }
            }
            sr.Close();
        }
    }

    /// <summary>
    /// 도움말 리스트를 리턴한다.
    /// </summary>
    /// <param name="index">검색할 index</param>
    /// <returns>guide 정보</returns>
    public ArrayList GetGuideList( int index )
    {
        if( _guideMap.ContainsKey( index ) )
            return _guideMap[index];

        return null;
    }

    /// <summary>
    /// 도움말을 리턴한다.
    /// </summary>
    /// <param name="index">검색할 index</param>
    /// <param name="num">몇 번째 도움말인지</param>
    /// <returns>guide text</returns>
    public string GetGuide( int index, int num )
    {
        string str = string.Empty;
        ArrayList ar = null;

        if( _guideMap.ContainsKey( index ) )
        {
            ar = _guideMap[index];
        }

        // An unknown index, or a num at or beyond the group's size, returns an empty string.
        if( null != ar && ar.Count > 0 && ar.Count > num )
        {
            AfGuideData guide = ar[num] as AfGuideData;

            // Country type 0 selects Korean, 1 selects Japanese, and every other value selects
            // English.
            if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType == 0)
            {
                str = guide._guideKR;
            }
            else if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType == 1)
            {
                str = guide._guideJP;
            }
            else
            {
                str = guide._guideEN;
            }
        }

        return str;
    }

    //====================================================================================
    #region Util
    public string ConvertBase64ToString(string input, Encoding encoding, bool crypto)
    {
        // Convert.FromBase64String throws FormatException on malformed input. When crypto is set,
        // each byte is lowered by the fixed constant, wrapping within the byte range, before the
        // bytes are read as text in the given encoding.
        byte[] complete = Convert.FromBase64String(input);
        if (crypto)
        {
            for (int i = 0; i < complete.Length; i++)
            {
                complete[i] -= 99;
            }
        }

        return encoding.GetString(complete);
    }
    #endregion // #region Util
}
