/*
 * Loads the camera presentation table once from CameraTable.tsv, which is base64-decoded into text
 * with one row per line and tab-separated fields, into CameraInfo entries keyed by id. GetInfo
 * returns the stored instance itself, which AfCameraManager compares by reference to spot a repeat
 * request. Each row holds fixed columns followed by two counted lists and ends with the id of the
 * camera to chain after it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

namespace MultiplayBattle
{
    /// <summary>
    /// カメラ情報テーブル
    /// </summary>
    public class AfCameraTable : MonoSingleton<AfCameraTable>
    {
        /// <summary>カメラ情報</summary>
        public class CameraInfo
        {
            /// <summary>ID</summary>
            public int id;
            /// <summary>ファイル名</summary>
            public string filename;
            /// <summary>アタッチする場所</summary>
            public string attachPos;
            /// <summary>座標</summary>
            public Vector3 position = Vector3.zero;
            /// <summary>角度</summary>
            public Vector3 rotation = Vector3.zero;
            /// <summary>スケール</summary>
            public Vector3 scale = Vector3.one;
            /// <summary>ターゲット</summary>
            public TargetType target;
            /// <summary>ターゲットのノード</summary>
            public string targetNode;
            /// <summary>移動速度</summary>
            public float speed;
            /// <summary>移動ポイントの速度変更</summary>
            public Dictionary<int, float> pointSpeed = new Dictionary<int, float>();
            /// <summary>指定ポイントで震動</summary>
            public Dictionary<int, string> shake = new Dictionary<int, string>();
            /// <summary>次カメラID</summary>
            public int nextID;
        }

        /// <summary>
        /// The integer values are NONE 0, SELF 1 and TARGET 2, read from column 12 by a plain cast,
        /// so other numbers are accepted unchecked.
        /// </summary>
        public enum TargetType
        {
            NONE,   // 無し
            SELF,   // 自分
            TARGET, // 相手
        }

        //----------------------------------------------------------------
        /// <summary>テーブル</summary>
        private Dictionary<int, CameraInfo> _table = new Dictionary<int, CameraInfo>();
        /// <summary>
        /// Set only after a full parse; a missing file returns early, leaving it false so a later
        /// Load tries again.
        /// </summary>
        private bool loadComplete = false;

        //----------------------------------------------------------------
        /// <summary>
        /// ロード
        /// </summary>
        public void Load()
        {
            if (this.loadComplete) {
                return;
            }
            // The file name is appended directly, so g_kTablePath must already end with a
            // separator.
            string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "CameraTable.tsv";
            // ファイルがあるか見る
            FileInfo f = new FileInfo(path);
            if (!f.Exists)
            {
                return;
            }

            StreamReader sr = new StreamReader(path, Encoding.UTF8);
            string fileContents = sr.ReadToEnd();
            sr.Close();
			// The file holds base64 text and is decoded into the tab-separated rows before
			// parsing.
			fileContents = AfGlobalData.Instance.m_kUtility.ConvertBase64ToString (fileContents, Encoding.UTF8, true);
			
            // Each line is one row. A blank line, including one from a trailing newline, is
            // skipped.
            string[] param = Regex.Split(fileContents, "\n");
            // パラメーター設定
            for (int i = 0; i < param.Length; ++i)
            {
                if (param[i].Trim().Length == 0)
                {
                    continue;
                }
                // Columns: 0 id, 1 filename, 2 attachPos, 3-5 position, 6-8 rotation, 9-11 scale,
                // 12 target, 13 targetNode, 14 speed, then the variable lists.
                string[] dd = Regex.Split(param[i], "\t");
                CameraInfo info = new CameraInfo();
                info.id = int.Parse(dd[0]);
                info.filename = dd[1];
                info.attachPos = dd[2];
                info.position = new Vector3(float.Parse(dd[3], CultureInfo.InvariantCulture), float.Parse(dd[4], CultureInfo.InvariantCulture), float.Parse(dd[5], CultureInfo.InvariantCulture));
                info.rotation = new Vector3(float.Parse(dd[6], CultureInfo.InvariantCulture), float.Parse(dd[7], CultureInfo.InvariantCulture), float.Parse(dd[8], CultureInfo.InvariantCulture));
                info.scale = new Vector3(float.Parse(dd[9], CultureInfo.InvariantCulture), float.Parse(dd[10], CultureInfo.InvariantCulture), float.Parse(dd[11], CultureInfo.InvariantCulture));
                info.target = (TargetType)int.Parse(dd[12]);
                info.targetNode = dd[13];
                info.speed = float.Parse(dd[14], CultureInfo.InvariantCulture);

                // For example, fields from 15 on of "1, 2, 4.5, 0, 7" give one point-speed pair
                // (point 2 at speed 4.5), no shakes and nextID 7.
                int j = 15;
                int pointSpeedCount = int.Parse(dd[j++]);
                for (int k = 0; k < pointSpeedCount; ++k)
                {
                    // Operands run left to right, so the first j++ reads the point number and the
                    // second reads its value.
                    info.pointSpeed.Add(int.Parse(dd[j++]), float.Parse(dd[j++], CultureInfo.InvariantCulture));
                }
                int shakeCount = int.Parse(dd[j++]);
                for (int k = 0; k < shakeCount; ++k)
                {
                    info.shake.Add(int.Parse(dd[j++]), dd[j++]);
                }

                // The last field after the lists is the chained camera id, with 0 or less meaning
                // none.
                info.nextID = int.Parse(dd[j]);

                // キー重複はなし
                _table.Add(info.id, info);
            }

            loadComplete = true;
        }

        //----------------------------------------------------------------
        /// <summary>
        /// カメラ情報の取得
        /// </summary>
        public CameraInfo GetInfo(int id)
        {
            CameraInfo result = null;
            // Unknown ids, including any lookup before Load has run, give null.
            if (_table.TryGetValue(id, out result))
            {
                return result;
            }
            return null;
        }
    }
}
