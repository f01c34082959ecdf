/*
 * Loads SkillProductionTable.tsv once into Info records keyed by pet id, each holding background,
 * ready and start effect, camera and sound ids plus six per-dot effect ids. The file is
 * Base64-decoded whole and split into lines and tab-separated columns. Load must run before
 * GetInfo, which returns the record or null; a missing file leaves the table empty and
 * loadComplete false, so Load can be retried.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace MultiplayBattle
{
    public class AfSkillProductionTable : MonoSingleton<AfSkillProductionTable>
    {
        public class Info
        {
            public int petID;
            public int bgEffectID;
            public int readyEffectID;
            public int readyCameraID;
            public int readySoundID;
            public int startCameraID;
            /// <summary>
            /// The loader fills slots 1 to 6, so a dot number indexes directly; slot 0 is never set
            /// and stays 0.
            /// </summary>
            public int[] dotEffectID = new int[7];
        }

        private Dictionary<int, Info> _table = new Dictionary<int, Info>();
        private bool loadComplete = false;

        public void Load()
        {
            if (this.loadComplete)
                return;
            string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "SkillProductionTable.tsv";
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
                int elemiIdx = 0;

                Info newInfo = new Info();

                newInfo.petID = int.Parse(elemArray[elemiIdx++]);
                newInfo.bgEffectID = int.Parse(elemArray[elemiIdx++]);
                newInfo.readyEffectID = int.Parse(elemArray[elemiIdx++]);
                newInfo.readyCameraID = int.Parse(elemArray[elemiIdx++]);
                newInfo.readySoundID = int.Parse(elemArray[elemiIdx++]);
                newInfo.startCameraID = int.Parse(elemArray[elemiIdx++]);
                // A row therefore needs 12 columns: six ids followed by six dot effect ids; fewer
                // throw IndexOutOfRangeException.
                for (int dot = 1; dot <= 6; dot++)
                {
                    newInfo.dotEffectID[dot] = int.Parse(elemArray[elemiIdx++]);
                }


                // Keyed by petID, so GetInfo expects a pet id; a duplicate throws
                // ArgumentException before loadComplete is set.
                _table.Add(newInfo.petID, newInfo);
            }
            this.loadComplete = true;
        }

        public Info GetInfo(int id)
        {
            Info info = null;
            if (_table.TryGetValue(id, out info))
                return info;
            return null;
        }
    }
}
