/*
 * Maps a rank to its maximum fever from FeverTable.tsv and computes fever gained from damage. Init
 * calls Load, which reads the file once, Base64-decodes it and stores one Info per line from its
 * rank and fever columns; a missing file leaves the table empty and loadComplete false.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

namespace MultiplayBattle
{
    // READ ONLY
    public class AfFeverTable : MonoSingleton<AfFeverTable>
    {
        public class Info
        {
            public int	rank;
            public int	fever;
        }

        private Dictionary<int, Info> _table = new Dictionary<int, Info>();

        /// <summary>
        /// Loading happens here, so GetMaxFever sees table values once Init has run.
        /// </summary>
        public override void Init()
        {
            Load();
        }
        private bool loadComplete = false;
        public void Load()
        {
            if (this.loadComplete)
                return;
            string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "FeverTable.tsv";
            FileInfo theSourceFile = new FileInfo(path);
            if (theSourceFile == null || theSourceFile.Exists == false)
                return;
            StreamReader sr = new StreamReader(path, Encoding.UTF8);
            string basicInfoString = sr.ReadToEnd();
            sr.Close();
            basicInfoString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(basicInfoString, Encoding.UTF8, true);
            string[] lineArray = Regex.Split(basicInfoString, "\n");
            for (int i = 0; i < lineArray.Length; ++i)
            {
                if (lineArray[i].Trim().Length == 0)
                    continue;
                string[] elemArray = Regex.Split(lineArray[i], "\t");
                Info info = new Info();
                info.rank = int.Parse(elemArray[0]);
                info.fever = int.Parse(elemArray[1]);
                // A duplicate rank throws ArgumentException before loadComplete is set.
                _table.Add(info.rank, info);
            }
            this.loadComplete = true;
        }

        // 레벨(직급)에 해당하는 피버 총량 조회
        public int GetMaxFever(int rank)
        {
            Info info = null;
            if (_table.TryGetValue(rank, out info))
            {
                return info.fever;
            }
            // Fallback for any rank not in the table, including every rank when the file was
            // missing.
            return 50;
        }

        /// <summary>
        /// Only damage changes the result: 20 times 0.01 gives 0.2 per damage point, so 150 damage
        /// yields 30; combo and friendCombo are not read.
        /// </summary>
        public static float GetFever(int damage, int combo, bool friendCombo)
        {
            float fever = 20f;
            const float RATE = 0.01f;
            fever *= RATE;

            return (damage * fever);
        }
    }
}
