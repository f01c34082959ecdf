/*
 * Shows a scrollable list of zones that slides in and out as animated cells. Zone data is added
 * first, then AllZoneAdd creates one panel cell per entry, and the panel's OnSetValue callback
 * fills each cell and tracks the cells in m_kZoneList in on-screen order. ShowAni and HideAni
 * block input, call ResetTweenPos to number the visible cells and hook a finish callback, then
 * play the tweens. FinishedHideAni unblocks input and tells the show or hide target by
 * SendMessage. Back and zone presses are ignored while an animation plays; otherwise they go to
 * the targets registered by name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AfDialogEventZoneList
/// </summary>
public class AfDialogEventZoneList : AfDialog
{
    /// <summary>
    /// Its AfTweenPosAniControl plays together with the cells on show and hide, and its
    /// TweenPosition gets the finish callback in AllZoneAdd when the list is empty.
    /// </summary>
    public GameObject AniGroup1 = null;

    public GameObject ABtn_Back = null;

    public GameObject AImgLabel_Title = null;

    public GameObject AniGroup2 = null;

    /// <summary>
    /// Must carry an AfUIDraggablePanel; Init hooks OnSetValue onto it.
    /// </summary>
    public GameObject DraggablePanel = null;


    /// <summary>
    /// Stays null when DraggablePanel is unassigned, and then AllZoneAdd, RefreshAllZoneInfo and
    /// the panel part of RemoveAllZoneInfo do nothing.
    /// </summary>
    private AfUIDraggablePanel m_kDragglePanel = null;

    /// <summary>
    /// Zone data read by cell index in OnSetValue.
    /// </summary>
    private AfZoneInfoList m_kZoneInfoList = new AfZoneInfoList();

    protected override void Init()
    {
        // Replaces the list made by the field initializer, so any info added before Init is
        // dropped.
        this.m_kZoneInfoList = new AfZoneInfoList();

        if (this.DraggablePanel != null)
        {
            this.m_kDragglePanel = this.DraggablePanel.GetComponent<AfUIDraggablePanel>();
            
            // The panel calls back with an index and a cell when a cell needs its content filled.
            this.m_kDragglePanel.onSetValue = this.OnSetValue;
        }
    }

    /// <summary>
    /// Shows the ani delegates.
    /// </summary>
    /// <param name="a_kTarget">A k target.</param>
    /// <param name="a_kFunctionName">A k function name.</param>
    public void ShowAniDelegates(GameObject a_kTarget, string a_kFunctionName)
    {
        // FinishedHideAni sends this function name, with this dialog as argument, to the target
        // after a show animation.
        this.ShowAniTarget = a_kTarget;
        this.ShowAniFunctionName = a_kFunctionName;
    }

    /// <summary>
    /// Hides the ani delegates.
    /// </summary>
    /// <param name="a_kTarget">A k target.</param>
    /// <param name="a_kFunctionName">A k function name.</param>
    public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
    {
        this.HideAniTarget = a_kTarget;
        this.HideAniFunctionName = a_kFunctionName;
    }

    /// <summary>
    /// Backs the button delegates.
    /// </summary>
    /// <param name="a_kTarget">A k target.</param>
    /// <param name="a_kFunctionName">A k function name.</param>
    public void BackBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
    {
        // Routes the global Android back handler to OnBackBtn, so the back key gets the same
        // checks as the dialog's own back handling.
        AfGlobalData.Instance.m_kAndroidBackBtnDelegate = this.OnBackBtn;

        this.BackBtnTarget = a_kTarget;
        this.BackBtnFunctionName = a_kFunctionName;
    }

    /// <summary>
    /// Zones the button delegates.
    /// </summary>
    /// <param name="a_kTarget">A k target.</param>
    /// <param name="a_kFunctionName">A k function name.</param>
    public void ZoneBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
    {
        // OnZoneBtn forwards the pressed zone's index to this target.
        this.ZoneBtnTarget = a_kTarget;
        this.ZoneBtnFunctionName = a_kFunctionName;
    }

    /// <summary>
    /// Shows the ani.
    /// </summary>
    public void ShowAni()
    {
        // Input stays blocked until FinishedHideAni runs. With no cells, ResetTweenPos hooks
        // nothing, and the unblock relies on AllZoneAdd having hooked AniGroup1 for an empty list.
        AfGlobalUI.Instance.BlockInput(true);

        // Must run before the tweens play so the list indices and the finish callback are in
        // place.
        this.ResetTweenPos();

        this.AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);

        for (int i = 0; i < this.m_kZoneList.Count; ++i)
        {
            this.m_kZoneList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);
        }

        // Ends the first fill, so later OnSetValue calls rotate m_kZoneList instead of appending
        // to it.
        this.m_bFirstSetValue = false;
        // m_bShowAni picks which target FinishedHideAni notifies, and m_bPlayAni makes the buttons
        // ignore presses until then.
        this.m_bShowAni = true;
        this.m_bPlayAni = true;

        // FinishedHideAni turns the lobby button back on.
        AfGlobalData.Instance.SetActiveLobbyBtn(false);
    }


    GameObject ShowAniTarget = null;
    GameObject HideAniTarget = null;

    string ShowAniFunctionName = string.Empty;
    string HideAniFunctionName = string.Empty;


    /// <summary>
    /// Cells in on-screen order; filled during the first fill, then rotated as the panel recycles
    /// cells.
    /// </summary>
    private List<GameObject> m_kZoneList = new List<GameObject>();


    GameObject BackBtnTarget = null;

    GameObject ZoneBtnTarget = null;

    string BackBtnFunctionName = string.Empty;

    string ZoneBtnFunctionName = string.Empty;


    /// <summary>
    /// True after ShowAni and false after HideAni.
    /// </summary>
    private bool m_bShowAni = false;
    private bool m_bPlayAni = false;

    /// <summary>
    /// True from AllZoneAdd until ShowAni; during that time OnSetValue appends cells instead of
    /// rotating the list.
    /// </summary>
    private bool m_bFirstSetValue = false;

    /// <summary>
    /// Hides the ani.
    /// </summary>
    public void HideAni()
    {
        AfGlobalUI.Instance.BlockInput(true);

        this.ResetTweenPos();

        this.AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);

        for (int i = 0; i < this.m_kZoneList.Count; ++i)
        {
            Vector3 t_vPos = this.m_kZoneList[i].transform.localPosition;

            // Rebuilds each tween at the cell's current row, x from 640 to 0, because scrolling
            // may have moved the cell since OnSetValue set its tween.
            this.m_kZoneList[i].GetComponent<TweenPosition>().from = new Vector3(640, t_vPos.y, 0);
            this.m_kZoneList[i].GetComponent<TweenPosition>().to = new Vector3(0, t_vPos.y, 0);

            this.m_kZoneList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);
        }

        this.m_bShowAni = false;
        this.m_bPlayAni = true;

        AfGlobalData.Instance.SetActiveLobbyBtn(false);
    }

    /// <summary>
    /// Sets the name of the title.
    /// </summary>
    /// <param name="a_kTitle">A k title.</param>
    public void SetTitleName(string a_kTitle)
    {
        // A missing title object or label leaves the title unchanged.
        if (this.AImgLabel_Title == null)
        {
            return;
        }

        UILabel t_kLabel = this.AImgLabel_Title.GetComponentInChildren<UILabel>();

        if (t_kLabel == null)
        {
            return;
        }

        t_kLabel.text = a_kTitle;
    }

    /// <summary>
    /// Adds the zone info.
    /// </summary>
    /// <param name="a_kInfo">A k info.</param>
    public void AddZoneInfo(AfZoneInfo a_kInfo)
    {
        // Only stores data; AllZoneAdd creates the cells.
        this.m_kZoneInfoList.AddZoneInfo(a_kInfo);
    }

    /// <summary>
    /// Alls the zone add.
    /// </summary>
    public void AllZoneAdd()
    {
        if (this.m_kDragglePanel == null)
        {
            return;
        }

        // Set before adding cells, so the OnSetValue calls that follow treat them as the first
        // fill.
        this.m_bFirstSetValue = true;

        for (int i = 0; i < this.m_kZoneInfoList.GetCount(); ++i)
        {
            this.m_kDragglePanel.AddCell();
        }


        // More than five entries allow vertical dragging; otherwise the drag scale is zero. For
        // example, six zones give (0,1,0) and five give (0,0,0).
        if (this.m_kZoneInfoList.GetCount() > 5)
        {
            this.m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 1, 0);
        }
        else
        {
            this.m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 0, 0);
        }


        TweenPosition t_kZonelistTweenPos = this.AniGroup1.GetComponent<TweenPosition>();
        if (t_kZonelistTweenPos != null)
        {
            // With no zones, ResetTweenPos has no cell to hook, so AniGroup1's tween must call
            // FinishedHideAni. Otherwise the hook is cleared so it cannot fire a second time.
            if (this.m_kZoneInfoList.GetCount() == 0)
            {
                t_kZonelistTweenPos.eventReceiver = this.gameObject;
                t_kZonelistTweenPos.callWhenFinished = "FinishedHideAni";
            }
            else
            {
                t_kZonelistTweenPos.eventReceiver = null;
                t_kZonelistTweenPos.callWhenFinished = string.Empty;
            }
        }
    }

    /// <summary>
    /// Removes all zone information.
    /// </summary>
    public void RemoveAllZoneInfo()
    {
        // Clears the data, the tracked cells and the panel cells, then repositions the panel.
        this.m_kZoneInfoList.RemoveAll();
        this.m_kZoneList.Clear();

        if (this.m_kDragglePanel != null)
        {
            this.m_kDragglePanel.RemoveAll();
            this.m_kDragglePanel.Reposition();
        }
    }


    /// <summary>
    /// Removes all zone information data.
    /// </summary>
    public void RemoveAllZoneInfoData()
    {
        // Keeps the existing cells and m_kZoneList.
        this.m_kZoneInfoList.RemoveAll();
    }

    /// <summary>
    /// Refreshes all zone information.
    /// </summary>
    public void RefreshAllZoneInfo()
    {
        if (this.m_kDragglePanel != null)
        {
            // Asks the panel to refill its cells, which comes back through OnSetValue.
            this.m_kDragglePanel.RefreshCellValue();
        }
    }

    /// <summary>
    /// Ons the set value.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="cell">Cell.</param>
    private void OnSetValue(int index, GameObject cell)
    {
        // Indices past the data are ignored; for example, with 3 entries, index 3 returns here.
        if (this.m_kZoneInfoList.GetCount() <= index || cell == null)
        {
            return;
        }

        AfZoneInfo t_kZoneInfo = this.m_kZoneInfoList.GetZoneInfo(index);

        if (t_kZoneInfo == null)
        {
            return;
        }

        AfEventZoneBtnControl t_kBtnControl = cell.GetComponentInChildren<AfEventZoneBtnControl>();

        TweenPosition t_kTweenPos = cell.GetComponent<TweenPosition>();

        if (t_kBtnControl == null || t_kTweenPos == null)
        {
            return;
        }

        // btn action
        t_kBtnControl.SetIndex(t_kZoneInfo.m_iIndex);

        string t_kPath = string.Empty;

        // Indices from 200000 to 300000 inclusive use EventZone/. For example, 250000 gives
        // EventZone/ and 300001 gives MultiZone/.
        if (200000 <= t_kZoneInfo.m_iIndex
            && t_kZoneInfo.m_iIndex <= 300000)
        {
            t_kPath = "EventZone/";
        }
        else
        {
            t_kPath = "MultiZone/";
        }


        t_kBtnControl.SetZoneImgName(t_kPath, t_kZoneInfo.m_kBGName);

        t_kBtnControl.SetTopDesc(t_kZoneInfo.m_kTopDesc);
        t_kBtnControl.SetBottomDesc(t_kZoneInfo.m_kBottomDesc);

        t_kBtnControl.ShowClearIcon(t_kZoneInfo.m_bClear);
        t_kBtnControl.ShowNewIcon(t_kZoneInfo.m_bNew);
        // The cell's button calls OnZoneBtn on this object by name.
        t_kBtnControl.SetBtnDelegates(this.gameObject, "OnZoneBtn");

        if (this.m_bFirstSetValue == true)
        {
            // On the first fill the cell is parked at x=640 and its tween runs from 640 to 0 at
            // its own row, so ShowAni slides it into place.
            Vector3 t_vPos = cell.transform.localPosition;
            t_vPos.x = 640;

            cell.transform.localPosition = t_vPos;

            t_kTweenPos.from = new Vector3(640, t_vPos.y, 0);
            t_kTweenPos.to = new Vector3(0, t_vPos.y, 0);

            this.m_kZoneList.Add(cell);

        }
        else
        {
            // Once the first fill is done, cells are recycled while scrolling. Reusing the cell
            // at the front means scrolling down, so the oldest cell at the front is dropped
            // and the new one is appended. Otherwise the list rotates the other way. The list
            // length stays equal to the number of pooled cells.
            if (this.m_kZoneList[0] == cell)
            {
                this.m_kZoneList.RemoveAt(0);
                this.m_kZoneList.Add(cell);
            }
            else
            {
                this.m_kZoneList.RemoveAt(this.m_kZoneList.Count - 1);
                this.m_kZoneList.Insert(0, cell);
            }
        }
    }

    /// <summary>
    /// Resets the position of the tween.
    /// </summary>
    private void ResetTweenPos()
    {
        if (this.m_kZoneList.Count < 1)
        {
            return;
        }


        // to 기준 [ y 값 ]
        Vector3 t_vPanelPos = this.m_kDragglePanel.gameObject.transform.localPosition;

        // One row pitch: cell height plus vertical margin.
        float t_fCellHeight = this.m_kDragglePanel.cellHeight + this.m_kDragglePanel.cellMargin.y;

        // Visible band in absolute y. For example, panel y 100, clip 400 and pitch 120 give a band
        // of 100 to 500. A cell at y=-50 passes (50+120 is not below 100) and gets the next list
        // index. A cell at y=-600 lies below (600 > 500).
        float t_fUpOffsetPos = t_vPanelPos.y;
        float t_fDownOffsetPos = t_vPanelPos.y + this.m_kDragglePanel.clipSize.y;

        int t_iFirstCellIndex = 0;

        int t_iListIndex = 0;


        for (int i = 0; i < this.m_kZoneList.Count; ++i)
        {
            Vector3 t_vCellPos = this.m_kZoneList[i].transform.localPosition;

            TweenPosition t_kCellTweenPos = this.m_kZoneList[i].GetComponent<TweenPosition>();

            AfTweenPosAniControl t_kCellAniControl = this.m_kZoneList[i].GetComponent<AfTweenPosAniControl>();

            if (t_kCellTweenPos == null || t_kCellAniControl == null)
            {
                continue;
            }

            // event reset
            t_kCellTweenPos.eventReceiver = null;
            // Every cell's hook is cleared first, so only the cell hooked at the end calls
            // FinishedHideAni.
            t_kCellTweenPos.callWhenFinished = string.Empty;


            // Cells wholly above the band keep no callback and no new list index.
            if (Mathf.Abs(t_vCellPos.y) + t_fCellHeight < t_fUpOffsetPos)
            {
                continue;
            }

            if (Mathf.Abs(t_vCellPos.y) > t_fDownOffsetPos)
            {
                // The first cell below the band is remembered as the one to hook.
                if (t_iFirstCellIndex == 0)
                {
                    t_iFirstCellIndex = i;
                }

                // Cells below the band all get list index 0.
                t_kCellAniControl._ListIndex = 0;
            }
            else
            {
                // Visible cells are numbered 0, 1, 2 and so on in list order, and this is passed
                // to their AfTweenPosAniControl.
                t_kCellAniControl._ListIndex = t_iListIndex;
                ++t_iListIndex;
            }
        }

        // Hooks the first cell below the band, or the first cell in the list when none lies below.
        TweenPosition t_kTweenPos = this.m_kZoneList[t_iFirstCellIndex].GetComponent<TweenPosition>();

        t_kTweenPos.eventReceiver = this.gameObject;
        t_kTweenPos.callWhenFinished = "FinishedHideAni";
    }

    /// <summary>
    /// Fins the ished hide ani.
    /// </summary>
    private void FinishedHideAni()
    {
        // Runs after both show and hide animations.
        AfGlobalUI.Instance.BlockInput(false);

        this.m_bPlayAni = false;

        AfGlobalData.Instance.SetActiveLobbyBtn(true);

        if (this.m_bShowAni == true)
        {
            if (this.ShowAniTarget != null && string.IsNullOrEmpty(this.ShowAniFunctionName) == false)
            {
                this.ShowAniTarget.SendMessage(this.ShowAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            if (this.HideAniTarget != null && string.IsNullOrEmpty(this.HideAniFunctionName) == false)
            {
                this.HideAniTarget.SendMessage(this.HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }


    /// <summary>
    /// Ons the back button.
    /// </summary>
    private void OnBackBtn()
    {
        // Presses are ignored while the back button object is inactive, including presses of the
        // Android back key.
        if (this.ABtn_Back.activeSelf == false)
        {
            return;
        }


        if (this.m_bPlayAni == true)
        {
            return;
        }


        if (this.BackBtnTarget != null && string.IsNullOrEmpty(this.BackBtnFunctionName) == false)
        {
            this.BackBtnTarget.SendMessage(this.BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
        }

        // The sound plays only once the checks above pass, whether or not a target is registered.
        AfSoundManager.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0, 0);
    }

    /// <summary>
    /// Ons the zone button.
    /// </summary>
    /// <param name="a_iIndex">A i index.</param>
    private void OnZoneBtn(int a_iIndex)
    {
        if (this.m_bPlayAni == true)
        {
            return;
        }

        if (this.ZoneBtnTarget != null && string.IsNullOrEmpty(this.ZoneBtnFunctionName) == false)
        {
            // Sends only the zone index, not this dialog as the other callbacks do.
            this.ZoneBtnTarget.SendMessage(this.ZoneBtnFunctionName, a_iIndex);
        }

        AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0, 0);

    }
}
