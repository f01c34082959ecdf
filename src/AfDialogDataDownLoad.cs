/*
 * Drives the loading screen shown while data downloads: a progress bar, a count label, and a
 * rotating sequence of character talk entries read from a tab-separated table. LoadTalkTabel fills
 * m_kTalkInfoMap for each eType and sets the download header text. Show then picks the list for
 * m_eType and waits until the current entry's image loads from "Loding/". After that it hands off
 * to a cycle of SetTalk, CheckDownLoadImg, WaitPlayTalk and the character fade tweens. These
 * coroutines and callbacks share m_iPlayTalkIndex, m_kImgMap and m_bTabBtn, and a tap on the
 * background can cut the wait short.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// One row of the talk table: a title and description, plus the image name and the width and height
/// used to load and scale that image.
/// </summary>
public class AfLoadingTalkInfo
{
    public string m_kTitle = string.Empty;
    public string m_kDese = string.Empty;
    public string m_kImgName = string.Empty;
    public int m_iWidth;
    public int m_iHeight;
}

public class AfDialogDataDownLoad : AfDialog
{
    public delegate void Func();

    public enum eType
    {
        /// <summary>
        /// Values 1 to 4 are the keys of m_kTalkInfoMap and the show-type column of the table; eMax
        /// bounds the loops that build and fill those keys.
        /// </summary>
        eTutorial = 1,
        eResources,
        eNewResources,
        eTutorialRandom,
        eMax,

        // 튜토리얼을 마친 유저의 리소스 다운로드
        eResourcesTutorialPlayed = eNewResources,
    }

    public GameObject AImg_DescBG;
    public GameObject Img_BG;
    public GameObject Img_Character;
    public GameObject Label_Count;
    public GameObject Label_NpcDesc;
    public GameObject Label_NPCName;
    public GameObject Label_UpdataDesc;
    public GameObject ProgressBar;

    public TextAsset m_kTabel_KR;
    public TextAsset m_kTabel_JP;
    public TextAsset m_kTabel_EN;

    /// <summary>
    /// Header text for the download labels: its title is the count template used by SetCount, and
    /// its description is the text set by SetLabel.
    /// </summary>
    private AfLoadingTalkInfo m_kDownInfo = new AfLoadingTalkInfo();
    private Dictionary<int, List<AfLoadingTalkInfo>> m_kTalkInfoMap = new Dictionary<int, List<AfLoadingTalkInfo>>();
    /// <summary>
    /// Index, into the current type's list, of the entry SetTalk shows next; it wraps to 0 after
    /// the last entry.
    /// </summary>
    private int m_iPlayTalkIndex = 0;
    /// <summary>
    /// Seconds WaitPlayTalk keeps a talk entry on screen before fading the character out.
    /// </summary>
    private float m_fWaitTime = 10.0f;

    /// <summary>
    /// Images already loaded, keyed by image name; SetNPCImg and CheckDownLoadImg treat an entry as
    /// ready only once its image is here.
    /// </summary>
    private Dictionary<string, Texture2D> m_kImgMap = new Dictionary<string, Texture2D>();

    private eType m_eType = eType.eTutorial;

    private Func m_kShowAni = null;
    /// <summary>
    /// Set by Show so that OnFinishedShowAni runs m_kShowAni.
    /// </summary>
    private bool m_bShowAni = false;

    /// <summary>
    /// True while the character is fading in and false while fading out; OnFinishedNpcAni uses it
    /// to tell the two apart.
    /// </summary>
    private bool m_bShowNpcAni = false;

    /// <summary>
    /// Set by a background tap and cleared after the next fade-in, so a tap skips the wait and
    /// further taps are ignored meanwhile.
    /// </summary>
    private bool m_bTabBtn = false;


    protected override void Init()
    {
        m_ObjUIList.Add(AImg_DescBG);
        m_ObjUIList.Add(Img_BG);
        m_ObjUIList.Add(Img_Character);
        m_ObjUIList.Add(Label_Count);
        m_ObjUIList.Add(Label_NpcDesc);
        m_ObjUIList.Add(Label_NPCName);
        m_ObjUIList.Add(Label_UpdataDesc);
        m_ObjUIList.Add(ProgressBar);

        // SetLabel reads m_kDownInfo, so the text shown depends on whether LoadTalkTabel has run
        // by now; before that it is empty.
        SetLabel();

    }

    /// <summary>
    /// Builds the talk lists from the Japanese table only, skipping the first line as a header and
    /// splitting every other line on tabs. The lists are created with Dictionary.Add, so a second
    /// call on the same instance throws.
    /// </summary>
    public void LoadTalkTabel()
    {
        for (int i = 1; i < (int)eType.eMax; i++)
        {
            List<AfLoadingTalkInfo> kList = new List<AfLoadingTalkInfo>();
            m_kTalkInfoMap.Add(i, kList);
        }

        string kTxt = m_kTabel_JP.text;
        string[] readLines = Regex.Split(kTxt, "\n");

        for (int i = 1; i < readLines.Length; i++)
        {
            string[] kData = Regex.Split(readLines[i], "\t");
            // Lines whose first column is empty, such as a trailing blank line, are skipped.
            if (kData[0].Length <= 0)
                continue;

            AfLoadingTalkInfo kInfo = new AfLoadingTalkInfo();
            int iType = int.Parse(kData[0]);
            // Type 1 rows hold the download header rather than a talk entry; if several appear,
            // the last one wins.
            if (iType == 1)
            {
                kInfo.m_kTitle = kData[2];
                kInfo.m_kDese = kData[3];
                m_kDownInfo = kInfo;
                continue;
            }

            int iShowType = int.Parse(kData[1]);
            kInfo.m_kTitle = kData[2];
            kInfo.m_kDese = kData[3];
            kInfo.m_kImgName = kData[4];
            kInfo.m_iWidth = int.Parse(kData[5]);
            kInfo.m_iHeight = int.Parse(kData[6]);

            // Show type 0 puts the same entry in every list. Any other value selects one list and
            // must be 1 to 4, or the lookup throws KeyNotFoundException.
            if (iShowType == 0)
            {
                for (int j = 1; j < (int)eType.eMax; j++)
                {
                    List<AfLoadingTalkInfo> kList = m_kTalkInfoMap[j];
                    kList.Add(kInfo);
                }
            }
            else
            {
                List<AfLoadingTalkInfo> kList = m_kTalkInfoMap[iShowType];
                kList.Add(kInfo);
            }
        }

        // Each entry of the random list joins the tutorial and resources lists with even odds,
        // since Random.Range with int bounds returns 0 or 1. With 4 such entries, anywhere from 0
        // to 4 are appended after the others, in table order.
        List<AfLoadingTalkInfo> kRandomList = m_kTalkInfoMap[(int)eType.eTutorialRandom];
        if (kRandomList.Count > 0)
        {
            List<AfLoadingTalkInfo> kTutorialList = m_kTalkInfoMap[(int)eType.eTutorial];
            List<AfLoadingTalkInfo> kResourcesList = m_kTalkInfoMap[(int)eType.eResources];
            for (int i = 0; i < kRandomList.Count; i++)
            {
                bool bRandom = UnityEngine.Random.Range(0, 2) == 1 ? true : false;
                if (bRandom == true)
                {
                    kTutorialList.Add(kRandomList[i]);
                    kResourcesList.Add(kRandomList[i]);
                }
            }
        }
    }

    public List<AfLoadingTalkInfo> GetTalkInfoList(eType a_eType)
    {
        List<AfLoadingTalkInfo> kInfoList = m_kTalkInfoMap[(int)a_eType];

        return kInfoList;
    }


    void SetLabel()
    {
        string downLoadLabel = m_kDownInfo.m_kDese;
        downLoadLabel = downLoadLabel.Replace("\\n", "\n");
        Label_UpdataDesc.GetComponentInChildren<UILabel>().text = downLoadLabel;
    }

    public void SetShowAniDelegate(Func a_Func)
    {
        m_kShowAni = a_Func;
    }

    public void SetTalkInfoType(eType a_eType)
    {
        m_eType = a_eType;
    }

    /// <summary>
    /// Fills the header title template: "1%" becomes the count clamped to the maximum, and "2%"
    /// becomes the maximum. For example, template "1%/2%" with 12 and 10 gives "10/10".
    /// </summary>
    public void SetCount( int a_iCount , int a_iMaxCount )
    {
        string desc = m_kDownInfo.m_kTitle;
        a_iCount = a_iCount > a_iMaxCount ? a_iMaxCount : a_iCount;
        desc = desc.Replace( "1%" , "" + a_iCount );
        desc = desc.Replace("2%",""+ a_iMaxCount);
        Label_Count.GetComponentInChildren<UILabel>().text = desc;
    }

    /// <summary>
    /// Clamps a ratio above 1 to 1, and any ratio at or below 0 to 0.00001, before setting the
    /// slider.
    /// </summary>
    public void SetProgressBar(float a_fRatio)
    {
        if (a_fRatio > 1.0f)
        {
            a_fRatio = 1.0f;
        }
        if (a_fRatio <= 0.0f)
        {
            a_fRatio = 0.00001f;
        }

        ProgressBar.GetComponentInChildren<UISlider>().sliderValue = a_fRatio;
    }

    void SetNPCName( string kText)
    {
        Label_NPCName.GetComponentInChildren<UILabel>().text = kText;
    }

    void SetNPCDesc(string kText)
    {
        // Literal backslash-n sequences from the table become real line breaks.
        Label_NpcDesc.GetComponentInChildren<UILabel>().text = kText.Replace("\\n","\n");
        Label_NpcDesc.GetComponentInChildren<AfTextEffect>().EffectOn();
    }

    /// <summary>
    /// Does nothing until the image is in m_kImgMap; the width and height from the table become the
    /// texture's local scale.
    /// </summary>
    void SetNPCImg(string kText , int a_iWidth ,  int a_iHeight)
    {
        if (m_kImgMap.ContainsKey(kText) == false)
        {
            return;
        }
        UITexture kTexture = Img_Character.GetComponentInChildren<UITexture>();
        kTexture.mainTexture = m_kImgMap[kText];
        kTexture.transform.localScale = new Vector3((float)a_iWidth, (float)a_iHeight, 1.0f);
    }

    /// <summary>
    /// Plays the dialog's show tween and starts the talk cycle; with no UITweener it returns early,
    /// after multitouch is already off. It indexes the current list directly, so that list must not
    /// be empty.
    /// </summary>
    public void Show()
    {
        Input.multiTouchEnabled = false;

        UITweener AniControler = base.gameObject.GetComponent<UITweener>();
        if (AniControler == null)
        {
            return;
        }
        AniControler.Reset();
        AniControler.Play(true);

        List<AfLoadingTalkInfo> kList = m_kTalkInfoMap[(int)m_eType];
        AfLoadingTalkInfo kInfo = kList[m_iPlayTalkIndex];

        string kPath = "Loding/" + kInfo.m_kImgName;
        Texture2D kImg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture(kPath, kInfo.m_iWidth, kInfo.m_iHeight);
        // If the first image is ready, the entry is shown at once; otherwise the name and text are
        // blanked and the image is polled once a second.
        if (kImg != null)
        {
            m_kImgMap.Add(kInfo.m_kImgName, kImg);
            SetTalk();

            StartCoroutine(CheckDownLoadImg(0.0f));
        }
        else
        {
            SetNPCName(string.Empty);
            SetNPCDesc(string.Empty);
            StartCoroutine(FirstCheckDownLoadImg(0.0f));
        }

        m_bShowAni = true;
    }

    /// <summary>
    /// Retries loading the first entry's image every second until it loads, then shows the entry
    /// and moves on to CheckDownLoadImg.
    /// </summary>
    IEnumerator FirstCheckDownLoadImg(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        List<AfLoadingTalkInfo> kList = m_kTalkInfoMap[(int)m_eType];
        AfLoadingTalkInfo kInfo = kList[m_iPlayTalkIndex];

        string kPath = "Loding/" + kInfo.m_kImgName;
        Texture2D kImg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture(kPath, kInfo.m_iWidth, kInfo.m_iHeight);
        if (kImg == null)
        {
            StartCoroutine(FirstCheckDownLoadImg( 1.0f ));
        }
        else
        {
            m_kImgMap.Add(kInfo.m_kImgName, kImg);
            SetTalk();

            StartCoroutine(CheckDownLoadImg(0.0f));
        }
    }

    /// <summary>
    /// Runs after an entry is shown, when m_iPlayTalkIndex already points at the next entry, and
    /// makes sure that entry's image is loaded (polling once a second) before the next fade-out.
    /// With the image cached, a pending tap fades out at once; otherwise WaitPlayTalk keeps the
    /// current entry up for m_fWaitTime.
    /// </summary>
    IEnumerator CheckDownLoadImg(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        List<AfLoadingTalkInfo> kList = m_kTalkInfoMap[(int)m_eType];
        AfLoadingTalkInfo kInfo = kList[m_iPlayTalkIndex];

        if (m_kImgMap.ContainsKey(kInfo.m_kImgName) == true)
        {
            if (m_bTabBtn == true)
            {
                // WaitPlayTalk is started and stopped by name because StopCoroutine with a string
                // only stops coroutines started with that string.
                StopCoroutine("WaitPlayTalk");
                PlayHideNpcAni();
            }
            else
            {
                StartCoroutine("WaitPlayTalk");
            }
        }
        else
        {
            string kPath = "Loding/" + kInfo.m_kImgName;
            Texture2D kImg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture(kPath, kInfo.m_iWidth, kInfo.m_iHeight);
            if (kImg == null)
            {
                StartCoroutine(CheckDownLoadImg(1.0f));
            }
            else
            {
                m_kImgMap.Add(kInfo.m_kImgName, kImg);

                StartCoroutine("WaitPlayTalk");
            }
        }
    }

    public void Hide()
    {
        Input.multiTouchEnabled = true;
        SetActive(false);
    }

    IEnumerator WaitPlayTalk()
    {
        yield return new WaitForSeconds(m_fWaitTime);

        PlayHideNpcAni();
    }

    /// <summary>
    /// Fading out plays the alpha tween forward; fading in plays it backward.
    /// </summary>
    void PlayHideNpcAni()
    {
        m_bShowNpcAni = false;
        Img_Character.GetComponentInChildren<TweenAlpha>().Play(true);
    }

    void PlayShowNpcAni()
    {
        m_bShowNpcAni = true;
        Img_Character.GetComponentInChildren<TweenAlpha>().Play(false);
    }

    /// <summary>
    /// When a fade-out ends, the next entry is set while hidden and then faded in. When a fade-in
    /// ends, the following entry's image is checked and the tap flag is released.
    /// </summary>
    void OnFinishedNpcAni()
    {
        if (m_bShowNpcAni == true)
        {
            StartCoroutine(CheckDownLoadImg(0.0f));

            if (m_bTabBtn == true)
            {
                m_bTabBtn = false;
            }
        }
        else
        {
            SetTalk();
            PlayShowNpcAni();
        }
    }

    /// <summary>
    /// Shows the entry at m_iPlayTalkIndex and advances the index, wrapping: with 3 entries, index
    /// 2 shows the last one and resets to 0. An empty list leaves the labels unchanged.
    /// </summary>
    void SetTalk()
    {
        List<AfLoadingTalkInfo> kList = m_kTalkInfoMap[(int)m_eType];
        if (kList.Count > 0)
        {
            AfLoadingTalkInfo kInfo = kList[m_iPlayTalkIndex];
            SetNPCName(kInfo.m_kTitle);
            SetNPCDesc(kInfo.m_kDese);
            SetNPCImg(kInfo.m_kImgName, kInfo.m_iWidth, kInfo.m_iHeight);

            m_iPlayTalkIndex++;
            if (kList.Count == m_iPlayTalkIndex)
            {
                m_iPlayTalkIndex = 0;
            }
        }

    }

    /// <summary>
    /// A tap while the download text effect is still running calls EffectOff on it. A later tap
    /// sets m_bTabBtn so CheckDownLoadImg fades out without waiting, and taps are ignored while one
    /// is pending.
    /// </summary>
    void OnBGBtn()
    {
        if (m_bTabBtn == true)
        {
            return;
        }

        AfTextEffect kTextEffect = Label_UpdataDesc.GetComponentInChildren<AfTextEffect>();
        if (kTextEffect != null && kTextEffect._isEffectEnd == false)
        {
            kTextEffect.EffectOff();
        }
        else
        {
            m_bTabBtn = true;
            StartCoroutine(CheckDownLoadImg(0.0f));
        }
    }

    /// <summary>
    /// Runs the delegate set by SetShowAniDelegate once Show has set m_bShowAni, so a delegate must
    /// be set by then.
    /// </summary>
    void OnFinishedShowAni()
    {
        if (m_bShowAni == true)
        {
            m_kShowAni();
        }
    }

}
