/*
 * Loads AwakenProductionTable.tsv once into Info records keyed by id, each holding start and
 * awaken effect ids, awaken and appear camera ids and a sound id; GetInfo returns the record or
 * null. The file is Base64-decoded whole, then split into lines and tab-separated columns. Load
 * must run before GetInfo finds anything, and a missing file leaves the table empty with
 * loadComplete false, so a later Load tries again.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace MultiplayBattle
{
    public class AfAwakenProductionTable : MonoSingleton<AfAwakenProductionTable>
    {
        public class Info
        {
            public int id;
            public int startEffectID;
            public int awakenEffectID;
            public int awakenCameraID;
            public int appearCameraID;
            public int soundID;
        }

        private Dictionary<int, Info> _table = new Dictionary<int, Info>();
        private bool loadComplete = false;

        public void Load()
        {
            if (this.loadComplete)
                return;
            string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "AwakenProductionTable.tsv";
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

                // Columns are read in a fixed order of six integers; fewer throw, and extra
                // columns are ignored.
                newInfo.id = int.Parse(elemArray[elemiIdx++]);
                newInfo.startEffectID = int.Parse(elemArray[elemiIdx++]);
                newInfo.awakenEffectID = int.Parse(elemArray[elemiIdx++]);
                newInfo.awakenCameraID = int.Parse(elemArray[elemiIdx++]);
                newInfo.appearCameraID = int.Parse(elemArray[elemiIdx++]);
                newInfo.soundID = int.Parse(elemArray[elemiIdx++]);

                // A duplicate id throws ArgumentException and ends the load before loadComplete is
                // set, with earlier rows kept.
                _table.Add(newInfo.id, newInfo);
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
