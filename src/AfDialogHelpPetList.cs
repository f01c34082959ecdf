using System;
using System.Collections.Generic;

using UnityEngine;



/// <summary>
/// Lobby dialog that lists helper pets in a recycled draggable panel. Every button and
/// animation-finished event is forwarded to a caller-chosen GameObject via SendMessage with a
/// caller-chosen method name.
/// </summary>
public class AfDialogHelpPetList : AfDialog
{
    public GameObject AniGroup1;											// 플레이팹 1
    public GameObject ABtn_Back;											// 다이얼로그 닫기 버튼
    public GameObject AImgLabel_Title;										// 다이얼로그 타이틀
    public GameObject AniGroup2;											// 플레이팹 2
    public GameObject ABtnLabel_Sort;										// 펫 정렬 버튼
    public GameObject DraggablePanel;										// 펫 보여주기 드레그 패널    
    private AfUIDraggablePanel m_kDragglePanel = null;						// 펫 보여주기 드레그 패널        

    private GameObject ShowAniTarget            = null;						// 보여주기가 끝났을떄 메시지 보낼 오브젝트
    private GameObject HideAniTarget            = null;						// 닫히기가 끝났을떄 메시지 보낼 오브젝트
    private GameObject BackBtnTarget            = null;						// 뒤로가기 버튼 눌렸을때 메시지 보낼 오브젝트
    private GameObject SortBtnTarget            = null;						// 정렬버튼 눌렸을때 메시지 보낼 오브젝트
    private GameObject BtnTarget                = null;						// 버튼이 눌렸을때 메시지 보낼 오브젝트
    private GameObject IconBtnTarget            = null;						// 인포 버튼이 눌렸을때 메시지 보낼 오브젝트

    private string ShowAniFunctionName          = string.Empty;				// 보여주기 끝났을때 불릴 함수
    private string HideAniFunctionName          = string.Empty;				// 사라지기 끝났을때 불릴 함수
    private string BackBtnFunctionName          = string.Empty;				// 뒤로가기 버튼 눌렸을때 불릴 함수
    private string SortBtnFunctionName          = string.Empty;				// 정렬버튼 눌렸을때 불릴 함수
    private string BtnFunctionName              = string.Empty;				// 버튼이 눌렸을때 불릴 함수
    private string IconBtnFunctionName          = string.Empty;				// 인포 버튼이 눌렸을때 불릴 함수

    AfHelpPetInfoList m_kHelpPetInfoList        = new AfHelpPetInfoList();	// 헬프펫 정보
    List<GameObject> m_kHelpPetList             = new List<GameObject>();	// 헬프펫 리스트

    private bool m_bShowAni       = false;										// 보여주기, 숨기기 애니메이션 플레이 
    /// <summary>
    /// Set true when a show or hide starts and cleared only in FinishedHideAni. While it is true,
    /// the back, sort, pet and info buttons all return early.
    /// </summary>
    private bool m_bPlayAni       = false;										// 보여주기, 숨기기 애니메이션 중임?
	public bool m_bBtnAtive = true;
    /// <summary>
    /// True only between AllHelpPetAdd and the next ShowAni. It tells OnSetValue whether it is
    /// building m_kHelpPetList for the first time or recycling cells during a scroll.
    /// </summary>
    private bool m_bFirstSetValue = false;										// 드레그 패널에 보여줄 값 최초 셋팅?
   
                
    //------------------------------------------------------------------
    // 함  수 : AfDialogHelpPetList 
    // 인  자 :  
    // 리턴값 :  
    // 설  명 : 생성자          
    //------------------------------------------------------------------
    public AfDialogHelpPetList()
    {

    }  

    //------------------------------------------------------------------
    // 함  수 : Init
    // 인  자 : 
    // 리턴값 :  
    // 설  명 : 다이얼로그 생성시 1회 호출
    //	        생성된 GameObject property에 Component 추가시 사용
    //------------------------------------------------------------------
    protected override void Init()
    {
        // If DraggablePanel is unassigned, m_kDragglePanel stays null. The add, remove and refresh
        // methods then return without doing anything.
        if (DraggablePanel != null)
        {
            // 펫 보여주기 드레그 패널 가져오기
            m_kDragglePanel = DraggablePanel.GetComponent<AfUIDraggablePanel>();

            // 펫 보여주기 드레그 패널 함수 넘겨버리기
            m_kDragglePanel.onSetValue = new AfUIDraggablePanel.OnSetValue(OnSetValue);
        }
    }
    
    //------------------------------------------------------------------
    // 함  수 : ShowAniDelegates
    //    인  자 : a_kTarget			: 보여주기가 끝났을 때 호출될 타겟
    //             a_kFunctionName	: 보여주기가 끝났을 때 호출될 함수
    // 리턴값 :  
    // 설  명 : 보여주기 애니메이션이 끝났을때 애니메이션을 호출해 주는 쪽으로 메시지를 보냄.
    //------------------------------------------------------------------
    public void ShowAniDelegates(GameObject a_kTarget, string a_kFunctionName)
    {
        ShowAniTarget       = a_kTarget;
        ShowAniFunctionName = a_kFunctionName;
    }

    //------------------------------------------------------------------
    // 함  수 : HideAniDelegates
    // 인  자 : a_kTarget			: 숨기기가 끝났을 때 호출될 타겟
    //          a_kFunctionName	: 숨기기가 끝났을 때 호출될 함수
    // 리턴값 :  
    // 설  명 : 숨기기 애니메이션이 끝났을때 애니메이션을 호출해 주는 쪽으로 메시지를 보냄.
    //------------------------------------------------------------------
    public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
    {
        HideAniTarget       = a_kTarget;
        HideAniFunctionName = a_kFunctionName;
    }

    //------------------------------------------------------------------
    // 함  수 : BackBtnDelegates
    // 인  자 : a_kTarget			: 뒤로가기 버튼이 눌러졌을 때 호출될 타겟
    //          a_kFunctionName	: 뒤로가기 버튼이 눌러졌을 때 호출될 함수
    // 리턴값 :  
    // 설  명 : 뒤로가기 버튼이 눌러졌을때 대리자 설정
    //------------------------------------------------------------------
    public void BackBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
    {
        // This replaces whatever Android back handler the global data held before. The last dialog
        // to call this method receives the hardware back key.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;	// 뒤로가기 버튼 대리자 설정

        BackBtnTarget        = a_kTarget;
        BackBtnFunctionName  = a_kFunctionName;
    }

    //------------------------------------------------------------------
    // 함  수 : BtnDelegates
    // 인  자 : a_kTarget			: 버튼이 눌러졌을 때 호출될 타겟
    //          a_kFunctionName	: 버튼이 눌러졌을 때 호출될 함수
    // 리턴값 :  
    // 설  명 : 버튼이 눌러졌을때 대리자 설정
    //------------------------------------------------------------------
    public void BtnDelegates(GameObject a_kTarget, string a_kFunctionName)
    {        
        BtnTarget        = a_kTarget;
        BtnFunctionName  = a_kFunctionName;
    }

    //------------------------------------------------------------------
    // 함  수 : SortBtnDelegates
    // 인  자 : a_kTarget			: 정렬버튼이 눌러졌을 때 호출될 타겟
    //          a_kFunctionName	: 정렬버튼이 눌러졌을 때 호출될 함수
    // 리턴값 :  
    // 설  명 : 정렬버튼이 눌러졌을때 대리자 설정
    //------------------------------------------------------------------
    public void SortBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
    {        
        SortBtnTarget        = a_kTarget;
        SortBtnFunctionName  = a_kFunctionName;
    }

    //------------------------------------------------------------------
    // 함  수 : IconBtnDelegates
    // 인  자 : a_kTarget			: 인포버튼이 눌러졌을 때 호출될 타겟
    //          a_kFunctionName	: 인포버튼이 눌러졌을 때 호출될 함수
    // 리턴값 :  
    // 설  명 : 인포버튼이 눌러졌을때 대리자 설정
    //------------------------------------------------------------------
    public void IconBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
    {        
        IconBtnTarget        = a_kTarget;
        IconBtnFunctionName  = a_kFunctionName;
    }

    //------------------------------------------------------------------
    // 함  수 : SetSortName
    // 인  자 : a_kName : 정렬 버튼의 라벨에 보이게를 하고 싶은 이름
    // 리턴값 : 
    // 설  명 : 정렬 버튼의 라벨에 보이게 이름 설정
    //------------------------------------------------------------------
    public void SetSortName(string a_kName)
    {
        if (ABtnLabel_Sort == null)
        {
            return;
        }
        ABtnLabel_Sort.GetComponentInChildren<UILabel>().text = a_kName;
    }

    //------------------------------------------------------------------
    // 함  수 : ShowAni
    // 인  자 : 
    // 리턴값 : 
    // 설  명 : 보여주기
    //------------------------------------------------------------------
    public void ShowAni()
    {
        // The finish callbacks must be rewired before the tweens start. Otherwise FinishedHideAni
        // may never fire, and input would stay blocked.
        ResetTweenPos(); // 위치 조절
        ShowOnlyAni();

        // From here on, OnSetValue calls come from scrolling, so cells are recycled rather than
        // appended.
        m_bFirstSetValue = false;

    }

    /// <summary>
    /// Rewinds the same tweens that ShowOnlyAni plays. AniGroup1, the sort button and every listed
    /// pet cell must carry an AfTweenPosAniControl.
    /// </summary>
    public void ResetShowAni()
    {
        // 등장 애니메이션
        AniGroup1.GetComponent<AfTweenPosAniControl>().Reset();
        ABtnLabel_Sort.GetComponent<AfTweenPosAniControl>().Reset();

        // 헬프 펫 리스트 등장 애니메이션
        for (int i = 0; i < m_kHelpPetList.Count; ++i)
        {
            m_kHelpPetList[i].GetComponent<AfTweenPosAniControl>().Reset();
        }
    }

    //------------------------------------------------------------------
    // 함  수 : ShowOnlyAni
    // 인  자 : 
    // 리턴값 : 
    // 설  명 : 위치 조절없이 보여주기
    //------------------------------------------------------------------
    public void ShowOnlyAni()
    {
        // Input stays blocked until FinishedHideAni runs. Some tween must therefore end with that
        // callback, or the UI stays locked.
        MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);

        // 등장 애니메이션
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
        ABtnLabel_Sort.GetComponent<AfTweenPosAniControl>().PlayAni(true);

        // 헬프 펫 리스트 등장 애니메이션
        for (int i = 0; i < m_kHelpPetList.Count; ++i)
        {
            m_kHelpPetList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);
        }

        // FinishedHideAni reads this flag to decide whether to notify the show target or the hide
        // target.
        m_bShowAni = true;
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
        m_bPlayAni = true;
    }

    //------------------------------------------------------------------
    // 함  수 : HideAni
    // 인  자 : 
    // 리턴값 : 
    // 설  명 : 숨기기
    //------------------------------------------------------------------
    public void HideAni()
    {
        // Same order as ShowAni: wire the finish callback first, then play.
        ResetTweenPos(); // 위치 조절

        OnlyHideAni();
    }

    //------------------------------------------------------------------
    // 함  수 : OnlyHideAni
    // 인  자 : 
    // 리턴값 : 
    // 설  명 : 위치 조절없이 숨기기
    //------------------------------------------------------------------
    public void OnlyHideAni()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(true);

        // 퇴장 애니메이션
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
        ABtnLabel_Sort.GetComponent<AfTweenPosAniControl>().PlayAni(false);

        // 헬프 펫 리스트 퇴장 애니메이션
        for (int i = 0; i < m_kHelpPetList.Count; ++i)
        {
            m_kHelpPetList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);
        }

        m_bShowAni = false;
        // Lobby buttons are disabled for hiding as well as showing. They come back only in
        // FinishedHideAni.
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
        m_bPlayAni = true;
    }

    //------------------------------------------------------------------
    // 함  수 : SetTitleName
    // 인  자 : a_kTitle : 타이틀에 보이게 하고 싶은 이름
    // 리턴값 : 
    // 설  명 : 다이얼로그 타이틀 이름 설정
    //------------------------------------------------------------------
    public void SetTitleName(string a_kTitle)
    {
        if (AImgLabel_Title == null)
        {
            return;
        }

        UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }

        kLabel.text = a_kTitle;
    }

    //------------------------------------------------------------------
    // 함  수 : AddHelpPetInfo
    // 인  자 : a_kInfo : 헬프펫 정보
    // 리턴값 : 
    // 설  명 : 헬프펫 정보 추가
    //------------------------------------------------------------------
    public void AddHelpPetInfo(AfHelpPetInfo a_kInfo)
    {
        m_kHelpPetInfoList.AddHelpPetInfo(a_kInfo);
    }

    //------------------------------------------------------------------
    // 함  수 : AllHelpPetAdd
    // 인  자 : 
    // 리턴값 : 
    // 설  명 : 헬프펫 드레그 패널에 추가
    //------------------------------------------------------------------
    public void AllHelpPetAdd()
    {
        if (m_kDragglePanel == null)
        {
            return;
        }

        // Every OnSetValue call triggered by the AddCell loop below takes the first-fill path.
        // Each one pushes its cell into m_kHelpPetList.
        m_bFirstSetValue = true;
        for (int i = 0; i < m_kHelpPetInfoList.GetCount(); ++i)
        {
            m_kDragglePanel.AddCell();
        }
        
        // The panel scrolls vertically only when there are more than 5 pets. With 5 or fewer,
        // scale is zero and the list cannot be dragged.
        if (m_kHelpPetInfoList.GetCount() > 5)
        {
            m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 1, 0);
        }
        else
        {
            m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 0, 0);
        }					

        // IDEL on으로 설정 해주면 계속 호출 되므로 이 함수로 설정해줌
        TweenPosition kTweenPosition = AniGroup1.GetComponent<TweenPosition>();
        if (kTweenPosition != null)
        {
            // With no pets, ResetTweenPos returns early and sets no callback. AniGroup1's tween
            // then has to be the one that calls FinishedHideAni, or input would stay blocked.
            if (m_kHelpPetInfoList.GetCount() == 0)
            {
                kTweenPosition.eventReceiver = this.gameObject;
                kTweenPosition.callWhenFinished = "FinishedHideAni";
            }
            else
            {
                // With pets present, the last visible pet's tween carries the callback instead.
                // Clearing it here stops FinishedHideAni from firing twice.
                kTweenPosition.eventReceiver = null;
                kTweenPosition.callWhenFinished = string.Empty;
            }
        }
    }

    //------------------------------------------------------------------
    // 함  수 : RemoveHelperPetInfo
    // 인  자 : 
    // 리턴값 : 
    // 설  명 : 헬프펫 정보 모두 제거
    //------------------------------------------------------------------
    public void RemoveHelperPetInfo()
    {
        m_kHelpPetInfoList.RemoveAll();
    }

    //------------------------------------------------------------------
    // 함  수 : RemoveAllHelpPetInfo
    // 인  자 : 
    // 리턴값 : 
    // 설  명 : 헬프펫 정보와 헬프펫 드레그 패널의 헬프펫 리스트 모두 제거
    //------------------------------------------------------------------
    public void RemoveAllHelpPetInfo()
    {
        // The info list and the cached cell list are both cleared. This keeps indices passed to
        // OnSetValue in step with m_kHelpPetList.
        m_kHelpPetInfoList.RemoveAll();
        m_kHelpPetList.Clear();

        if (m_kDragglePanel != null)
        {
            m_kDragglePanel.RemoveAll();
            m_kDragglePanel.Reposition();
        }
    }

    //------------------------------------------------------------------
    // 함  수 : RefreshHelpPetInfo
    // 인  자 : 
    // 리턴값 : 
    // 설  명 : 헬프펫 정보 갱신 및 헬프펫 드레그 패널 갱신
    //------------------------------------------------------------------
    public void RefreshHelpPetInfo()
    {
        if (m_kDragglePanel != null)
        {
            m_kDragglePanel.RefreshCellValue();
        }
    }

    //------------------------------------------------------------------
    // 함  수 : OnSetValue
    // 인  자 : int index, GameObject	: index번째 cell에 가지고 있는 GameObject
    // 리턴값 : 
    // 설  명 : 헬프펫 드레그 패널에 헬프펫 정보 설정
    //------------------------------------------------------------------
    private void OnSetValue(int index, GameObject cell)
    {
        // An index past the info list or a null cell is skipped. This can happen when the panel
        // has more cells than there is info.
        if (m_kHelpPetInfoList.GetCount() <= index || cell == null)
        {
            return;
        }

        AfHelpPetInfo kHelpPetInfo = m_kHelpPetInfoList.GetHelpPetInfo(index);
        if (kHelpPetInfo == null)
        {
            return;
        }

        AfHelpPetBtnControl kControl = cell.GetComponentInChildren<AfHelpPetBtnControl>();
        TweenPosition kTweenPosition = cell.GetComponent<TweenPosition>();
        if (kControl == null || kTweenPosition == null)
        {
            return;
        }

        kControl.SetInfo(kHelpPetInfo);
        // Each cell reports clicks back to this dialog. OnHelpPetBtn and OnHelpPetIconBtn then
        // apply the busy checks before forwarding.
        kControl.SetBtnDelegates(this.gameObject, "OnHelpPetBtn");
        kControl.SetIconBtnDelegates(this.gameObject, "OnHelpPetIconBtn");

        if (m_bFirstSetValue == true)
        {
            // On first fill, the cell starts off-screen at x = 640 so the show tween slides it in
            // from the right to x = 0.
            Vector3 kPos = new Vector3();
            kPos = cell.transform.localPosition;
            kPos.x = 640;
            cell.transform.localPosition = kPos;

            kTweenPosition.from = new Vector3(640, kPos.y, 0);
            kTweenPosition.to = new Vector3(0, kPos.y, 0);

            m_kHelpPetList.Add(cell);
        }
        else
        {
            // A recycled cell is placed at x = 0 right away, because the list is already on
            // screen. Its tween endpoints still cover 640 to 0 for later show or hide.
            Vector3 kPos = new Vector3();
            kPos = cell.transform.localPosition;
            kPos.x = 0;
            cell.transform.localPosition = kPos;

            kTweenPosition.from = new Vector3(640, kPos.y, 0);
            kTweenPosition.to = new Vector3(0, kPos.y, 0);

            // When the top entry's cell is reused, the user scrolled down, so the top entry
            // is dropped and the new cell appended. Otherwise the user scrolled up, so the bottom
            // entry is dropped and the new cell put first. The list size stays constant.
            if (m_kHelpPetList[0] == cell)
            {
                m_kHelpPetList.RemoveAt(0);		// 리스트 맨 위에꺼 제거

                m_kHelpPetList.Add(cell);
            }
            else
            {
                m_kHelpPetList.RemoveAt(m_kHelpPetList.Count - 1);		// 리스트 맨 아래 에꺼 제거

                m_kHelpPetList.Insert(0, cell);
            }
        }
    }

    //------------------------------------------------------------------
    // 함  수 : ResetTweenPos
    // 인  자 : 
    // 리턴값 : 
    // 설  명 : 헬프펫 리스트 TweenPosition 설정
    //------------------------------------------------------------------
    private void ResetTweenPos()
    {
        // With an empty list there is no tween to carry the finish callback. AllHelpPetAdd covers
        // the no-pet case through AniGroup1.
        if (m_kHelpPetList.Count < 1)
        {
            return;
        }

        Vector3  kParentPos    = m_kDragglePanel.gameObject.transform.localPosition;
        // One row's height including its vertical margin. For example, cellHeight 100 with margin
        // 10 gives 110.
        float    fSlot         = (m_kDragglePanel.cellHeight + m_kDragglePanel.cellMargin.y);    // 슬롯 높이

        float  fMinPos      = kParentPos.y;							// 슬롯이 처음 보여줄 수 있는 위치
        float  fMaxPos      = kParentPos.y + m_kDragglePanel.clipSize.y; // 슬롯이 마지막 보여줄 수 있는 위치
        int    iLastIndex   = 0;										// 최초로 숨겨지는 인덱스
        int    iShowStartIndex = 0;										// 보여지는 슬롯의 애니메이션 순서



        for (int i = 0; i < m_kHelpPetList.Count; ++i)
        {
            Vector3 kPos = m_kHelpPetList[i].transform.localPosition;
            TweenPosition kTweenPosition = m_kHelpPetList[i].GetComponent<TweenPosition>();
            AfTweenPosAniControl kTweenPosAniControl = m_kHelpPetList[i].GetComponent<AfTweenPosAniControl>();

            if (kTweenPosition == null || kTweenPosAniControl == null)
            {
                continue;
            }

            kTweenPosition.eventReceiver = null;
            kTweenPosition.callWhenFinished = string.Empty;

            // A row whose bottom is above the visible top has scrolled off. It gets no new order
            // index and no callback.
            if (Mathf.Abs(kPos.y) + fSlot < fMinPos)	// 보여지지 않을 슬롯이면 애니메이션 플레이 하지 않음
            {
                continue;
            }
            else
            {
                // Rows below the clip area all get order 0, so they start together and finish
                // early. iLastIndex records the first such row.
                if (Mathf.Abs(kPos.y) > fMaxPos)	// 최초로 숨겨지는 길이
                {
                    if (iLastIndex == 0)
                    {
                        iLastIndex = i;
                    }

                    // Callbacks on all rows are cleared so that only the one chosen after the loop
                    // fires FinishedHideAni.
                    kTweenPosAniControl._ListIndex = 0;				// 0 idx로 해서 최대한 보이지 않도록함

                    kTweenPosition.eventReceiver = null;
                    kTweenPosition.callWhenFinished = string.Empty;
                }
                else
                {
                    kTweenPosAniControl._ListIndex = iShowStartIndex;
                    kTweenPosition.eventReceiver = null;
                    kTweenPosition.callWhenFinished = string.Empty;

                    ++iShowStartIndex;
                }
            }
        }

        TweenPosition kLastTweenPosition = null;
        // iLastIndex is 0 when no row passes the bottom edge, and then the callback goes on the last row.
        // Otherwise it goes on the row just above the first hidden one. For example, with rows 0
        // to 7 and row 5 the first hidden, row 4 gets it.
        if (iLastIndex == 0)
        {
            kLastTweenPosition = m_kHelpPetList[m_kHelpPetList.Count - 1].GetComponent<TweenPosition>();
        }
        else
        {
            kLastTweenPosition = m_kHelpPetList[iLastIndex - 1].GetComponent<TweenPosition>();
        }

        kLastTweenPosition.eventReceiver = this.gameObject;
        kLastTweenPosition.callWhenFinished = "FinishedHideAni";
    }

    //------------------------------------------------------------------
    // 함  수 : FinishedHideAni
    // 인  자 : 
    // 리턴값 : 
    // 설  명 : 보여주기, 숨기기가 끝났을 때
    //------------------------------------------------------------------
    private void FinishedHideAni()
    {
        // This is the single exit from the busy state set by ShowOnlyAni or OnlyHideAni. It
        // unblocks input, re-enables the lobby buttons and clears m_bPlayAni.
        MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);

        m_bPlayAni = false;
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

        if (m_bShowAni)
        {
            if (ShowAniTarget != null && !string.IsNullOrEmpty(ShowAniFunctionName))
            {
                ShowAniTarget.SendMessage(ShowAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            if (HideAniTarget != null && !string.IsNullOrEmpty(HideAniFunctionName))
            {
                HideAniTarget.SendMessage(HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    //------------------------------------------------------------------
    // 함  수 : OnBackBtn
    // 인  자 : 
    // 리턴값 : 
    // 설  명 : 뒤로가기 버튼 클릭시
    //------------------------------------------------------------------
    private void OnBackBtn()
    {
        // The hardware back key is ignored while the on-screen back button is hidden.
        if (ABtn_Back.activeSelf == false)
        {
            return;
        }

        if (m_bPlayAni == true)
        {
            return;
        }

		if (m_bBtnAtive == false)
		{
			return;
		}

        if (BackBtnTarget != null && !string.IsNullOrEmpty(BackBtnFunctionName))
        {
            BackBtnTarget.SendMessage(BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0.0f, 0.0f); 
    }
    
    //------------------------------------------------------------------
    // 함  수 : OnSortBtnClick
    // 인  자 : 
    // 리턴값 : 
    // 설  명 : 정렬 버튼 클릭시
    //------------------------------------------------------------------
    private void OnSortBtnClick()
    {
        if (m_bPlayAni == true)
        {
            return;
        }

		if (m_bBtnAtive == false)
		{
			return;
		}

        if (SortBtnTarget != null && !string.IsNullOrEmpty(SortBtnFunctionName))
        {
            // Unlike the other messages, the sort message carries no argument.
            SortBtnTarget.SendMessage(SortBtnFunctionName, SendMessageOptions.DontRequireReceiver);
        }

       MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f); 
    }
    
    //------------------------------------------------------------------
    // 함  수 : OnHelpPetBtn
    //    인  자 : a_iIndex : 대리자 호출 함수로 넘겨 주기
    // 리턴값 : 
    // 설  명 : 헬프펫 버튼 클릭시
    //------------------------------------------------------------------
    private void OnHelpPetBtn(int a_iIndex)
    {
        if (m_bPlayAni == true)
        {
            return;
        }

		if (m_bBtnAtive == false)
		{
			return;
		}

        if (BtnTarget != null && !string.IsNullOrEmpty(BtnFunctionName))
        {
            // This is sent without DontRequireReceiver, so Unity logs an error if the target has
            // no such method.
            BtnTarget.SendMessage(BtnFunctionName, a_iIndex);
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f); 
    }

    //------------------------------------------------------------------
    // 함  수 : OnHelpPetIconBtn
    //    인  자 : a_iIndex : 대리자 호출 함수로 넘겨 주기
    // 리턴값 : 
    // 설  명 : 헬프펫 인포 버튼 클릭시
    //------------------------------------------------------------------
    private void OnHelpPetIconBtn(int a_iIndex)
    {
        if (m_bPlayAni == true)
        {
            return;
        }

		if (m_bBtnAtive == false)
		{
			return;
		}

        if (IconBtnTarget != null && !string.IsNullOrEmpty(IconBtnFunctionName))
        {
            IconBtnTarget.SendMessage(IconBtnFunctionName, a_iIndex);
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f); 
    }
}
