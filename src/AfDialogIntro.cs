/*
 * Plays an intro of full-screen images with typewriter-style captions, then stops the prologue
 * music and calls the hide delegate. Show loads rows from an encoded tab-separated table, and
 * PlayShowAni fades in the current row's image. OnFinishedHideAni branches on m_bShowAni: after a
 * fade in it shows the caption panel, whose handlers run two Dialoguer dialogues in turn; after
 * Hide it restarts on the next row or ends. Dialoguer's text phase picks the caption for the
 * player's country, Update reveals it one character at a time and takes presses to skip or
 * continue, and WaitNext advances the dialogue. m_iShowIndex, shared by all of these, moves one
 * row per dialogue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;

public class AfDialogIntro : AfDialog
{
    public delegate void DelegateFunc();
    /// <summary>
    /// Called after the last row, once the dialog is deactivated and the prologue music stopped;
    /// set through SetHideAniDelegate.
    /// </summary>
    private DelegateFunc m_kHideAni         = null;

    /// <summary>
    /// Set true by PlayShowAni and false by Hide; OnFinishedHideAni uses it to choose between
    /// showing the caption and moving on.
    /// </summary>
    private bool m_bShowAni         = false;

    public GameObject Img_BG;
    public GameObject Desc;

    public GameObject AImg_DescBG;
    public GameObject Label_Desc;
    
    /// <summary>
    /// Set by Dialoguer's start and text-phase events and cleared when it ends; Update does nothing
    /// while it is false.
    /// </summary>
    private bool _dialogue = false;
    /// <summary>
    /// Number of characters of the target caption currently shown in the label.
    /// </summary>
    private int m_iLength = 0;
    /// <summary>
    /// Frame counter for the reveal pace; starting at int.MaxValue lets the first calculateText
    /// call reveal a character at once.
    /// </summary>
    private int _textFrames = int.MaxValue;
    /// <summary>
    /// Index of the table row in use; each of the two dialogues per image moves it by one.
    /// </summary>
    private int m_iShowIndex = 0;

    /// <summary>
    /// Becomes true once more than five characters are shown; before that, presses are ignored.
    /// </summary>
    private bool m_bInput = false;
    /// <summary>
    /// Counts continued dialogue steps so that only one WaitNext per step calls ContinueDialogue.
    /// </summary>
    private int m_iPageNo = 0;
    private string _windowTargetText = string.Empty;
    private List<AfIntroData> m_kIntroDataList = new List<AfIntroData>();

    override protected void Init()
    {
        m_ObjUIList.Add(Img_BG);
        m_ObjUIList.Add(AImg_DescBG);
        m_ObjUIList.Add(Label_Desc);

        Dialoguer.Initialize();

        addDialoguerEvents();
    }

    public void addDialoguerEvents()
    {
        // Clearing first means a repeated call leaves one copy of each handler.
        Dialoguer.events.ClearAll();

        Dialoguer.events.onStarted += onDialogueStartedHandler;
        Dialoguer.events.onEnded += onDialogueEndedHandler;
        Dialoguer.events.onTextPhase += onDialogueTextPhaseHandler;
    }

    private void onDialogueStartedHandler()
    {
        _dialogue = true;
    }

    private void onDialogueEndedHandler()
    {
        _dialogue = false;
    }

    private void onDialogueInstantlyEndedHandler()
    {
        _dialogue = false;
    }

    private void onDialogueTextPhaseHandler(DialoguerTextData data)
    {
        _dialogue = true;
        // Restarts the reveal from the first character of the new caption.
        m_iLength = 0;

        // Japanese and Korean use their own columns; every other country type gets the US text.
        if (AfGlobalData.Instance.m_kGlobalVar.m_iCountryType == (int)eCountryType.eCT_Japan)
        {
            _windowTargetText = m_kIntroDataList[m_iShowIndex].m_kDescJP;
        }
        else if (AfGlobalData.Instance.m_kGlobalVar.m_iCountryType == (int)eCountryType.eCT_Korea)
        {
            _windowTargetText = m_kIntroDataList[m_iShowIndex].m_kDescKR;
        }            
        else
        {
            _windowTargetText = m_kIntroDataList[m_iShowIndex].m_kDescUS;
        }

        UILabel uiLabel_tmp = Label_Desc.GetComponentInChildren<UILabel>();
        string szStr = _windowTargetText;
        _windowTargetText = string.Empty;
        // Width and height are divided by the label's x scale, so lineWidth 600 at scale 2 wraps
        // at 300 units; WrapText writes the wrapped result back into _windowTargetText.
        float fLocalScale = Mathf.Abs(uiLabel_tmp.transform.localScale.x);
        uiLabel_tmp.font.WrapText(szStr, out _windowTargetText, uiLabel_tmp.lineWidth / fLocalScale, uiLabel_tmp.lineHeight / fLocalScale, uiLabel_tmp.maxLineCount, uiLabel_tmp.supportEncoding, uiLabel_tmp.symbolStyle);
        // The label starts empty; calculateText fills it in from Update.
        uiLabel_tmp.text = string.Empty;

    }

    void LoadTabel()
    {
        string szPath = string.Empty;

        // Desktop builds read from a Data folder beside the data path, mobile builds from
        // persistent storage; on any other platform the path stays relative.
        if (Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            szPath = Application.dataPath + "/../Data/";
        }
        else if (Application.platform == RuntimePlatform.Android ||
                 Application.platform == RuntimePlatform.IPhonePlayer)
        {
            szPath = Application.persistentDataPath + "/Data/";
        }

        szPath += "Tables/";

        szPath += "IntroTable.tsv";

        FileInfo infoFile1 = new FileInfo(szPath);
        if (infoFile1.Exists == false)
        {
            return;
        }

        StreamReader sr = new StreamReader(szPath, System.Text.Encoding.UTF8);
        string strTableText = sr.ReadToEnd();

        // The file holds Base64 text; after decoding, 99 is subtracted from each byte before the
        // bytes are read as UTF-8.
        byte[] byteBuffer = System.Convert.FromBase64String(strTableText);
        for (int i = 0; i < byteBuffer.Length; ++i)
        {
            byteBuffer[i] = (byte)((int)byteBuffer[i] - 99);
        }

        strTableText = System.Text.Encoding.UTF8.GetString(byteBuffer);

        // Columns 1 to 6 hold description and image name for Korean, Japanese and US, in that
        // order; rows with an empty column 0 are skipped.
        string[] rows = Regex.Split(strTableText, "\n");
       
        for (int i1 = 0; i1 < rows.Length; ++i1)
        {
            string[] columns = Regex.Split(rows[i1], "\t");

            if (columns[0].Length <= 0)
                continue;

            AfIntroData kData = new AfIntroData();            
          
            kData.m_kDescKR = columns[1];
            // Turns a written backslash-n sequence into a real line break.
            kData.m_kDescKR = kData.m_kDescKR.Replace("\\n", "\n");
            kData.m_kImgKR = columns[2];

            kData.m_kDescJP = columns[3];
            kData.m_kDescJP = kData.m_kDescJP.Replace("\\n", "\n");
            kData.m_kImgJP = columns[4];

            kData.m_kDescUS = columns[5];
            kData.m_kDescUS = kData.m_kDescUS.Replace("\\n", "\n");
            kData.m_kImgUS = columns[6];

            m_kIntroDataList.Add(kData);
        }

        sr.Close();
    }

    public void SetHideAniDelegate(DelegateFunc a_Func)
    {
        m_kHideAni = a_Func;
    }

    public void SetFinishedDelegate(DelegateFunc a_Func)
    {
        
    }

    public void Show()
    {
        AfSoundManager.Instance.InitSoundManager((int)eSceneType.eST_Battle);
        AfSoundManager.Instance.PlaySound(SoundIndex.BGM_Prologue);

        // Each call appends rows to m_kIntroDataList without clearing it.
        LoadTabel();

        StartCoroutine(PlayShowAni());
    }

    /// <summary>
    /// Activates the dialog, waits fWaitTime seconds, hides the caption panel, loads the current
    /// row's image and plays the panel fade in, or out when bShow is false.
    /// </summary>
    IEnumerator PlayShowAni(float fWaitTime = 0.1f, bool bShow = true)
    {
        SetActive(true);

        yield return new WaitForSeconds(fWaitTime);

        Desc.SetActive(false);
        SetImg();

        m_bShowAni = bShow;
        gameObject.GetComponent<TweenAlpha>().Play(bShow);
    }

    public void Hide()
    {
        m_bShowAni = false;
        gameObject.GetComponent<TweenAlpha>().Play(false);
    }

    void OnFinishedHideAni()
    {
        if (m_bShowAni == true)
        {
            ShowDesc();
        }
        else
        {
            // With four rows, the first pass shows image 0 with captions 0 and 1, leaving the
            // index at 2, so the panel replays with image 2 and captions 2 and 3; at 4 the intro
            // ends.
            if (m_iShowIndex < m_kIntroDataList.Count)
            {
                StartCoroutine(PlayShowAni(0f));
            }
            else
            {
                SetActive(false);

                AfSoundManager.Instance.StopSound(SoundIndex.BGM_Prologue);

                m_kHideAni();    
            }
        }
    }

    void ShowDesc()
    {
        Desc.SetActive(true);
        // Reset rewinds the caption fade so it plays from the start on each image.
        Desc.GetComponent<TweenAlpha>().Reset();
        Desc.GetComponent<TweenAlpha>().Play(true);

        Label_Desc.GetComponentInChildren<UILabel >().text = string.Empty;
    }

    void OnFinishedDescAni()
    {
        StartCoroutine(StartDescIntro_0());
    }

    IEnumerator StartDescIntro_0()
    {
        // Waits half a second before the first dialogue, whose caption comes from the current row.
        yield return new WaitForSeconds(0.5f);

        Dialoguer.StartDialogue(DialoguerDialogues.Intro_0, OnFinishedIntro_0);

    }

    void OnFinishedIntro_0()
    {
        StartCoroutine(StartDescIntro_1());
    }

    IEnumerator StartDescIntro_1()
    {
        yield return new WaitForSeconds(0.5f);

        // Moves to the next row before Intro_1 starts, so its text phase reads the following
        // caption.
        m_iShowIndex++;
        Dialoguer.StartDialogue(DialoguerDialogues.Intro_1, OnFinishedIntro_1);
    }

    void OnFinishedIntro_1()
    {
        // Moves past the second caption's row so the next image comes from the row after it.
        m_iShowIndex++;

        Hide();
    }

    void SetImg()
    {
        // An index past the end leaves the current texture in place.
        if (m_iShowIndex < m_kIntroDataList.Count)
        {
            string szImgName = string.Empty;

            if (AfGlobalData.Instance.m_kGlobalVar.m_iCountryType == (int)eCountryType.eCT_Japan)
            {
                szImgName = m_kIntroDataList[m_iShowIndex].m_kImgJP;
            }
            else if (AfGlobalData.Instance.m_kGlobalVar.m_iCountryType == (int)eCountryType.eCT_Korea)
            {
                szImgName = m_kIntroDataList[m_iShowIndex].m_kImgKR;
            }
            else
            {
                szImgName = m_kIntroDataList[m_iShowIndex].m_kImgUS;
            }

            // The texture is loaded at the UITexture's current x and y scale.
            Vector3 v3Scale = Img_BG.GetComponentInChildren<UITexture>().transform.localScale;

            Img_BG.GetComponentInChildren<UITexture>().mainTexture = (Texture)AfGlobalData.Instance.m_kUtility.LoadUITexture(szImgName, v3Scale.x, v3Scale.y);
        }
    }

    void Update()
    {
        if (!_dialogue) return;
        calculateText();

		if (m_bInput == false)
			return;
        
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.X)  || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
        {
            string szTextTmp = Label_Desc.GetComponentInChildren<UILabel >().text;

            // A press during the reveal shows the whole caption; a press after it continues the
            // dialogue.
            if (szTextTmp != _windowTargetText)
            {
                Label_Desc.GetComponentInChildren<UILabel >().text = _windowTargetText;

                // With the length at the end, calculateText returns before the step that schedules
                // the two-second continue, so another press is needed.
                m_iLength = _windowTargetText.Length;
            }
            else if (szTextTmp == _windowTargetText)
            {
                StartCoroutine(WaitNext(0.0f));
            }
        }
    }

    void calculateText()
    {
        // One character is revealed every third frame: the counter goes 0, 1, 2, and on the frame
        // it is already 2 it resets and a character is added.
        int targetFrames = 2;
        if (_textFrames < targetFrames)
        {
            _textFrames++;
            return;
        }
        _textFrames = 0;

        if (_windowTargetText.Length <= m_iLength) return;

        m_iLength++;

        Label_Desc.GetComponentInChildren<UILabel >().text = _windowTargetText.Substring(0, m_iLength);

        m_bInput = m_iLength > 5 ? true : false;

        // Once the whole text is shown the dialogue continues by itself after two seconds. A click
        // can also start WaitNext, but only the first one to finish continues the page.
        if (_windowTargetText.Length <= m_iLength)
        {
            StartCoroutine(WaitNext(2.0f));
        }
    }

    IEnumerator WaitNext(float delay)
    {
        // With the page at 3, a press starts WaitNext(0) while the automatic WaitNext(2) waits;
        // the press moves the page to 4, so the other sees 3 differ and stops.
        int iPageNo = m_iPageNo;
        yield return new WaitForSeconds(delay);
        if (iPageNo != m_iPageNo)
            yield break;
        m_iPageNo++;
        Dialoguer.ContinueDialogue();
    } 
}
