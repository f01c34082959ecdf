// The start: does the Unity player's part for the game's code and no more. It sets
// persistentDataPath, registers for each scene name the code loads the scene's root objects
// (each a GameObject carrying the project's MonoBehaviours of that scene), loads DataDownLoad
// first and runs the player loop until the game quits or the frames given pass. A user's taps are
// given as --tap PATH (in order): once the object at that path is shown, it gets OnClick, as NGUI's
// UICamera sends it to the object under the finger; --press PATH holds the finger down on it
// (OnPress true, then false and OnClick); --type PATH=TEXT (in the same order) types TEXT into the
// input at that path once it is shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// All state is static. s_kPrefab switches every lookup between the scene and a prefab template, so
/// scene wiring and prefab wiring must never run interleaved.
/// </summary>
static class Program
{
	// scene -> its root objects: "object name=Component,Component", then what it sets on them (Wire)
	static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
	{
		{ "DataDownLoad", new[] { "DownProgress=DownProgress", "Global_UI=AfGlobalUI",
			"DownProgress/m_kStartImg=UIButtonMessage>DownProgress.OnStartImgBtn", "DownProgress/m_kDialogMain=TweenAlpha",
			"DownProgress/m_kDialogMsgBox=TweenScale>DownProgress/m_kDialogMsgBox.OnFinishedHideAni",
			"DownProgress/m_kDialogMsgBox/ABtnLabel_Ok=UIButtonMessage>DownProgress/m_kDialogMsgBox.OnOkBtn",
			"DownProgress/m_kDialogDataDownLoad=TweenScale>DownProgress/m_kDialogDataDownLoad.OnFinishedShowAni",
			"DownProgress/m_kDialogDataDownLoad:m_kTabel_JP=LoadingTalk_JP",
			"DownProgress/m_kDialogMaintenance=TweenScale>DownProgress.OnFinishedMaintenanceHideAni",
			"DownProgress/m_kDialogMaintenance/ABtnLabel_Ok=UIButtonMessage>DownProgress.OnMaintenanceOkBtn",
			"DownProgress/m_kDialogVerInfo=TweenScale>DownProgress.OnFinishedVerInfoHideAni",
			"DownProgress/m_kDialogVerInfo/ABtnLabel_Ok=UIButtonMessage>DownProgress.OnVerInfoOkBtn",
			"DownProgress/m_kAccountBtn=UIButtonMessage>DownProgress.OnAccountBtn",
			"DownProgress/m_kDialogAccount=TweenScale>DownProgress/m_kDialogAccount.OnFinisheddialogAni",
			"DownProgress/m_kDialogAccount/ABtnLabel_Account=UIButtonMessage>DownProgress/m_kDialogAccount.OnAccountBtn",
			"DownProgress/m_kDialogAccount/ABtnLabel_WebPage=UIButtonMessage>DownProgress/m_kDialogAccount.OnWebPageBtn",
			"DownProgress/m_kDialogAccount/ABtnLabel_Cancel=UIButtonMessage>DownProgress/m_kDialogAccount.OnCancelBtn",
			"DownProgress/ABtnLabel_EditBoxOk=UIButtonMessage>DownProgress.OnEditBoxOkBtn",
			"DownProgress/AImgLabel_EditBoxBG=", "DownProgress/EditBox=", "DownProgress/ABtnLabel_EditBoxOk=",
			"Global_UI/m_kDialogMsgBox=TweenScale>Global_UI/m_kDialogMsgBox.OnFinishedhideAni",
			"Global_UI/m_kDialogMsgBox/ABtnLabel_SingleOk=UIButtonMessage>Global_UI/m_kDialogMsgBox.OnSingleOkBtn",
			"Global_UI/m_kDialogMsgBox:Btn_Single=Global_UI/m_kDialogMsgBox/ABtnLabel_SingleOk", "Global_UI/m_kDialogMsgBox:Btn_Double=Global_UI/m_kDialogMsgBox/ABtnLabel_Ok",
			"Global_UI/m_kDialogMsgBox/ABtnLabel_Ok=UIButtonMessage>Global_UI/m_kDialogMsgBox.OnDoubleOkBtn",
			"Global_UI/m_kDialogCostOverMsgBox=TweenScale>Global_UI/m_kDialogCostOverMsgBox.OnFinishedhideAni",
			"Global_UI/m_kDialogCostOverMsgBox/ABtnLabel_Ok=UIButtonMessage>Global_UI/m_kDialogCostOverMsgBox.OnDoubleOkBtn",
			"Global_UI/m_kDialogJewelMsgBox=TweenScale>Global_UI/m_kDialogJewelMsgBox.OnFinishedhideAni",
			"Global_UI/m_kDialogJewelMsgBox/ABtnLabel_Ok=UIButtonMessage>Global_UI/m_kDialogJewelMsgBox.OnOkBtn",
			"Global_UI/m_kDialogJewelMsgBox/ABtnLabel_Cancel=UIButtonMessage>Global_UI/m_kDialogJewelMsgBox.OnCancelBtn",
			"Global_UI/m_kDialogMsgBox/ABtnLabel_Cancel=UIButtonMessage>Global_UI/m_kDialogMsgBox.OnDoubleCancelBtn" } },
		{ "Login", new[] { "AFLogin=AFLogin" } },
		{ "Lobby", new[] { "UI_Lobby=", "UI_Lobby/LobbyLogic=AfLobbyLogic",
			"LobbyLogic/m_kDialogCharInfo/ABtn_Option=UIButtonMessage>LobbyLogic/m_kDialogCharInfo.OnOptionBtn",
			"LobbyLogic/m_kDialogLobbyMenu/Btn/ABtn_Home=AfUIButtonMessage_Index>LobbyLogic/m_kDialogLobbyMenu.OnBtnClick#0",
			"LobbyLogic/m_kDialogLobbyMenu/Btn/ABtn_Dungeon=AfUIButtonMessage_Index>LobbyLogic/m_kDialogLobbyMenu.OnBtnClick#1",
			"LobbyLogic/m_kDialogLobbyMenu/Btn/ABtn_Inventory=AfUIButtonMessage_Index>LobbyLogic/m_kDialogLobbyMenu.OnBtnClick#2",
			"LobbyLogic/m_kDialogLobbyMenu/Btn/ABtn_Shop=AfUIButtonMessage_Index>LobbyLogic/m_kDialogLobbyMenu.OnBtnClick#3",
			"LobbyLogic/m_kDialogLobbyMenu/Btn/ABtn_Gacha=AfUIButtonMessage_Index>LobbyLogic/m_kDialogLobbyMenu.OnBtnClick#4",
			"LobbyLogic/m_kDialogLobbyMenu/Btn/ABtn_Messenger=AfUIButtonMessage_Index>LobbyLogic/m_kDialogLobbyMenu.OnBtnClick#5",
			"UI_Lobby/Camera/Anchor_Center=UIAnchor",
			"LobbyLogic/m_kDialogCharInfo/ProgressBar_Stamina=AfUIProgressBarAniContorl>LobbyLogic/m_kDialogCharInfo.FinishedStaminaProgressAni" } },
		{ "Home", new[] { "AfHome=AfHome", "3D_PetObject=", "P1=", "P2=", "P3=", "AfDialoguerGui=AfDialoguerGui", "AfDialoguerGui/Tutorail_Camera/Anchor_Center/AfDialogTalk=",
			"AfHome/m_kDialogTutorialGuide:_startTutorialStep=12", "AfHome/m_kDialogTutorialGuide:_multiStep=10",
			"AfHome/m_kDialogHomeMain=TweenScale>AfHome/m_kDialogHomeMain.OnFinishedDialogAni#0.3",
			"AfHome/m_kDialogHomeMain/ABtn_Notice=UIButtonMessage>AfHome/m_kDialogHomeMain.OnNoticeBtn",
			"AfHome/m_kDialogHomeMain/ABtn_RewardBox=UIButtonMessage>AfHome/m_kDialogHomeMain.OnRewardBoxBtn",
			"AfHome/m_kDialogHomeMain/ABtnLabel_Mission=UIButtonMessage>AfHome/m_kDialogHomeMain.OnMissionBtn",
			"AfHome/m_kDialogHomeMain/ABtnLabel_NormalWorld=UIButtonMessage>AfHome/m_kDialogHomeMain.OnNormalWorldBtn",
			"AfHome/m_kDialogHomeMain/BannerList=TweenPosition>AfHome/m_kDialogHomeMain.OnFinishedMoveBannerAni",
			"AfHome/m_kDialogHomeMain/ABtn_Left=UIButtonMessage>AfHome/m_kDialogHomeMain.OnLeftBtn",
			"AfHome/m_kDialogHomeMain/ABtn_Right=UIButtonMessage>AfHome/m_kDialogHomeMain.OnRightBtn",
			"AfHome/m_kLoginRequital/m_kDialogContinuationLogin=TweenScale>AfHome/m_kLoginRequital/m_kDialogContinuationLogin.OnFinishedAni#0.3",
			"AfHome/m_kLoginRequital/m_kDialogContinuationLogin/ABtnLabel_Ok=UIButtonMessage>AfHome/m_kLoginRequital/m_kDialogContinuationLogin.OnOkBtn",
			"AfHome/m_kLoginRequital/m_kDialogAccrueLogin=TweenScale>AfHome/m_kLoginRequital/m_kDialogAccrueLogin.OnFinishedAni#0.3",
			"AfHome/m_kLoginRequital/m_kDialogAccrueLogin/ABtnLabel_Ok=UIButtonMessage>AfHome/m_kLoginRequital/m_kDialogAccrueLogin.OnOkBtn",
			"AfHome/m_kDialogMissionList/AniGroup1=TweenPosition>AfHome/m_kDialogMissionList.OnFinishedHideAni",
			"AfHome/m_kDialogMissionList/ABtn_Back=UIButtonMessage>AfHome/m_kDialogMissionList.OnBack",
			"AfHome/m_kDialogMissionList/ABtnLabel_OneDay=UIButtonMessage>AfHome/m_kDialogMissionList.OnOneDayBtn",
			"AfHome/m_kDialogMissionList/ABtnLabel_Accumlate=UIButtonMessage>AfHome/m_kDialogMissionList.OnAccumulateBtn",
			"AfHome/m_kDialogMissionList/ABtnLabel_AllGet=UIButtonMessage>AfHome/m_kDialogMissionList.OnAllGetBtn",
			"AfHome/m_kDialogMissionList/DraggablePanel_OneDay/cellPrefab/ABtnLabel_Get=UIButtonMessage>AfHome/m_kDialogMissionList/DraggablePanel_OneDay/cellPrefab.OnGetBtn",
			"AfHome/m_kDialogMissionList/DraggablePanel_Accumulate/cellPrefab/ABtnLabel_Get=UIButtonMessage>AfHome/m_kDialogMissionList/DraggablePanel_Accumulate/cellPrefab.OnGetBtn",
			"AfHome/m_kDialogMailList/ABtn_Back=UIButtonMessage>AfHome/m_kDialogMailList.OnBackBtn",
			"AfHome/m_kDialogMailList/ABtnLabel_AllGet=UIButtonMessage>AfHome/m_kDialogMailList.OnGetAllBtn",
			"AfHome/m_kDialogNoticeList/AniGroupNoticeList=TweenPosition>AfHome/m_kDialogNoticeList.OnFinishedAni",
			"AfHome/m_kDialogNoticeList/_btnBack=UIButtonMessage>AfHome/m_kDialogNoticeList.OnBackBtn",
			"AfHome/m_kDialogNoticeList/_next=UIButtonMessage>AfHome/m_kNotice.OnClickNext",
			"AfHome/m_kDialogNoticeList/_befor=UIButtonMessage>AfHome/m_kNotice.OnClickPrev",
			"AfHome/m_kDialogNoticeList:_afhome=AfHome/m_kNotice",
			"AfHome/m_kDialogNotice/AniGroupText=TweenPosition>AfHome/m_kDialogNotice.OnFinishedAni",
			"AfHome/m_kDialogNotice/_btnBack=UIButtonMessage>AfHome/m_kDialogNotice.OnBackBtn",
			"AfHome/m_kDialogHomeMain/ABtn_PetBonus=UIButtonMessage>AfHome/m_kDialogHomeMain.OnPetBonusBtn",
			"AfHome/m_kDialogPetCommunity=TweenScale>AfHome/m_kDialogPetCommunity.OnFinishedHideAni#0.3",
			"AfHome/m_kDialogPetCommunity/ABtnLabel_OK=UIButtonMessage>AfHome/m_kDialogPetCommunity.OnOkBtn",
			"AfHome/m_kDialogPetCommunity/ABtnLabel_Gacha=UIButtonMessage>AfHome/m_kDialogPetCommunity.OnGachaBtn",
			"AfHome/m_kDialogPetCommunityReward/Img_BG=UIButtonMessage>AfHome/m_kDialogPetCommunityReward.OnBGClick" } },
		{ "Option", new[] { "OptionLogic=AfOptionLogic", "3D_PetObject=",
			"OptionLogic/m_kDialogOptionMenu/AniGroup1=TweenPosition>OptionLogic/m_kDialogOptionMenu.OnFinishedAniGroup",
			"OptionLogic/m_kDialogOptionMenu/ABtnLabel_GameOption=AfUIButtonMessage_Index>OptionLogic/m_kDialogOptionMenu.OnMenuBtn#0",
			"OptionLogic/m_kDialogOptionMenu/ABtnLabel_Book=AfUIButtonMessage_Index>OptionLogic/m_kDialogOptionMenu.OnMenuBtn#1",
			"OptionLogic/m_kDialogOptionMenu/ABtnLabel_Help=AfUIButtonMessage_Index>OptionLogic/m_kDialogOptionMenu.OnMenuBtn#2",
			"OptionLogic/m_kDialogOptionMenu/ABtnLabel_UserInfo=AfUIButtonMessage_Index>OptionLogic/m_kDialogOptionMenu.OnMenuBtn#3",
			"OptionLogic/m_kDialogOptionAccountMenu/AniGroup1=TweenPosition>OptionLogic/m_kDialogOptionAccountMenu.OnFinishedAniGroup",
			"OptionLogic/m_kDialogOptionAccountMenu/ABtn_Back=UIButtonMessage>OptionLogic/m_kDialogOptionAccountMenu.OnBackBtn",
			"OptionLogic/m_kDialogOptionAccountMenu/ABtnLabel_UserInfo=AfUIButtonMessage_Index>OptionLogic/m_kDialogOptionAccountMenu.OnMenuBtn#0",
			"OptionLogic/m_kDialogOptionAccountMenu/ABtnLabel_RegisterAccount=AfUIButtonMessage_Index>OptionLogic/m_kDialogOptionAccountMenu.OnMenuBtn#1",
			"OptionLogic/m_kDialogUserInfo/AniGroup1=TweenPosition>OptionLogic/m_kDialogUserInfo.OnFinishedHideAni",
			"OptionLogic/m_kDialogUserInfo/ABtn_Back=UIButtonMessage>OptionLogic/m_kDialogUserInfo.OnBackBtn",
			"OptionLogic/m_kDialogUserInfo/ABtnLabel_NickNameBtn=UIButtonMessage>OptionLogic/m_kDialogUserInfo.OnChangeNickNameBtn",
			"OptionLogic/m_kDialogUserInfo/ABtnLabel_SendCodeBtn=UIButtonMessage>OptionLogic/m_kDialogUserInfo.OnSendCodeBtn",
			"OptionLogic/m_kDialogOption/AniGroup1=TweenPosition>OptionLogic/m_kDialogOption.OnFinishedHideAni",
			"OptionLogic/m_kDialogOption/ABtn_Back=UIButtonMessage>OptionLogic/m_kDialogOption.OnBackBtn",
			"OptionLogic/m_kDialogOption/ABtn_BGMOn=UIButtonMessage>OptionLogic/m_kDialogOption.OnBGMClick",
			"OptionLogic/m_kDialogOption/ABtn_BGMOff=UIButtonMessage>OptionLogic/m_kDialogOption.OnBGMClick",
			"OptionLogic/m_kDialogOption/ABtn_FXOn=UIButtonMessage>OptionLogic/m_kDialogOption.OnFxClick",
			"OptionLogic/m_kDialogOption/ABtn_FXOff=UIButtonMessage>OptionLogic/m_kDialogOption.OnFxClick",
			"OptionLogic/m_kDialogOption/ABtn_PushOn=UIButtonMessage>OptionLogic/m_kDialogOption.OnPushClick",
			"OptionLogic/m_kDialogOption/ABtn_PushOff=UIButtonMessage>OptionLogic/m_kDialogOption.OnPushClick",
			"OptionLogic/m_kDialogOption/ABtn_ElementOn=UIButtonMessage>OptionLogic/m_kDialogOption.OnElementClick",
			"OptionLogic/m_kDialogOption/ABtn_ElementOff=UIButtonMessage>OptionLogic/m_kDialogOption.OnElementClick",
			"OptionLogic/m_kDialogOptionBookMenu/AniGroup1=TweenPosition>OptionLogic/m_kDialogOptionBookMenu.OnFinishedAniGroup",
			"OptionLogic/m_kDialogOptionBookMenu/ABtn_Back=UIButtonMessage>OptionLogic/m_kDialogOptionBookMenu.OnBackBtn",
			"OptionLogic/m_kDialogOptionBookMenu/ABtnLabel_PetBook=AfUIButtonMessage_Index>OptionLogic/m_kDialogOptionBookMenu.OnMenuBtn#0",
			"OptionLogic/m_kDialogOptionBookMenu/ABtnLabel_ItemBook=AfUIButtonMessage_Index>OptionLogic/m_kDialogOptionBookMenu.OnMenuBtn#1",
			"OptionLogic/m_kDialogBookList/AniGroup2=TweenPosition>OptionLogic/m_kDialogBookList.FinishedAniGroup2",
			"OptionLogic/m_kDialogBookList/ABtn_Back=UIButtonMessage>OptionLogic/m_kDialogBookList.OnBackBtnClick",
			"OptionLogic/m_kDialogBookList/ABtnLabel_Tab0=AfUIButtonMessage_Index>OptionLogic/m_kDialogBookList.OnTabBtnClick#0",
			"OptionLogic/m_kDialogBookList/ABtnLabel_Tab1=AfUIButtonMessage_Index>OptionLogic/m_kDialogBookList.OnTabBtnClick#1",
			"OptionLogic/m_kDialogBookList/DraggablePanel/cellPrefab=UIButtonMessage>OptionLogic/m_kDialogBookList/DraggablePanel/cellPrefab.OnBtn",
			"OptionLogic/m_kDialogItemInfo/AniGroup1=TweenPosition>OptionLogic/m_kDialogItemInfo.FinshedDialogAni",
			"OptionLogic/m_kDialogItemInfo/ABtnLabel_SokoOK=UIButtonMessage>OptionLogic/m_kDialogItemInfo.OnOkBtn",
			"OptionLogic/m_kDialogPetInfo/AniGroup1=TweenPosition>OptionLogic/m_kDialogPetInfo.FinishedShowAni",
			"OptionLogic/m_kDialogPetInfo/ABtn_Back=UIButtonMessage>OptionLogic/m_kDialogPetInfo.OnBackBtnClick",
			"OptionLogic/m_kDialogPetInfo/ABtnLabel_OK=UIButtonMessage>OptionLogic/m_kDialogPetInfo.OnOkBtnClick",
			"OptionLogic/m_kDialogOptionAccount/AniGroup1=TweenPosition>OptionLogic/m_kDialogOptionAccount.OnFinishedDialogAni",
			"OptionLogic/m_kDialogOptionAccount/ABtn_Back=UIButtonMessage>OptionLogic/m_kDialogOptionAccount.OnBackBtn",
			"OptionLogic/m_kDialogOptionAccount/ABtnLabel_RegisterAccount=UIButtonMessage>OptionLogic/m_kDialogOptionAccount.OnAccountBtn",
			"OptionLogic/m_kDialogOptionAccount/ABtnLabel_WebPage=UIButtonMessage>OptionLogic/m_kDialogOptionAccount.OnWebPageBtn" } },
		{ "Inventory", new[] { "AfInventoryLogic=AfInventoryLogic", "AfDialoguerGui=AfDialoguerGui", "AfDialoguerGui/Tutorail_Camera/Anchor_Center/AfDialogTalk=", "3D_Object=", "3D_PetObject=", "3D_PetCamera=", "2D_Camera=", "AfInventoryLogic/m_kEquip/m_kDialogCharacterZoom=",
			"AfInventoryLogic:m_kPetCamera=3D_PetCamera",
			"AfInventoryLogic/m_kTutorialStartLogic/m_kDialogTutorialGuide:_startTutorialStep=12",
			"AfInventoryLogic/m_kEquip:m_kPlayerCameraList=5", "AfInventoryLogic/m_kEquip:m_kPlayerCameraQuadList=5",
			"AfInventoryLogic/m_kEquip:m_kPlayerCameraZoomList=5", "AfInventoryLogic/m_kEquip:m_kPlayerCameraZoomQuadList=5",
			"AfInventoryLogic/m_kDialogMenu/AniGroup1=TweenPosition>AfInventoryLogic/m_kDialogMenu.OnFinishedAniGroup",
			"AfInventoryLogic/m_kDialogEquip/AniGroup1=TweenPosition>AfInventoryLogic/m_kDialogEquip.OnFinishedHideAni",
			"AfInventoryLogic/m_kDialogEquip/ABtn_Back=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnBackBtn",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_0/AImg_WeponIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnWeaponBtn",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_0/AImg_HeadIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnHeadBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_0/AImg_BodyIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnBodyBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_0/AImg_PantsIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPantsBtn",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_0/AImg_PetIcon_1=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPetBtn_1", "AfInventoryLogic/m_kDialogEquip/EquipPaga_0/AImg_PetIcon_2=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPetBtn_2", "AfInventoryLogic/m_kDialogEquip/EquipPaga_0/AImg_Character=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogEquip.OnCharacterBtnClick#0",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_1/AImg_WeponIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnWeaponBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_1/AImg_HeadIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnHeadBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_1/AImg_BodyIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnBodyBtn",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_1/AImg_PantsIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPantsBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_1/AImg_PetIcon_1=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPetBtn_1", "AfInventoryLogic/m_kDialogEquip/EquipPaga_1/AImg_PetIcon_2=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPetBtn_2",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_1/AImg_Character=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogEquip.OnCharacterBtnClick#1",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_2/AImg_WeponIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnWeaponBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_2/AImg_HeadIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnHeadBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_2/AImg_BodyIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnBodyBtn",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_2/AImg_PantsIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPantsBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_2/AImg_PetIcon_1=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPetBtn_1", "AfInventoryLogic/m_kDialogEquip/EquipPaga_2/AImg_PetIcon_2=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPetBtn_2",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_2/AImg_Character=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogEquip.OnCharacterBtnClick#2",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_3/AImg_WeponIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnWeaponBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_3/AImg_HeadIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnHeadBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_3/AImg_BodyIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnBodyBtn",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_3/AImg_PantsIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPantsBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_3/AImg_PetIcon_1=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPetBtn_1", "AfInventoryLogic/m_kDialogEquip/EquipPaga_3/AImg_PetIcon_2=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPetBtn_2",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_3/AImg_Character=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogEquip.OnCharacterBtnClick#3",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_4/AImg_WeponIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnWeaponBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_4/AImg_HeadIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnHeadBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_4/AImg_BodyIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnBodyBtn",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_4/AImg_PantsIcon=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPantsBtn", "AfInventoryLogic/m_kDialogEquip/EquipPaga_4/AImg_PetIcon_1=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPetBtn_1", "AfInventoryLogic/m_kDialogEquip/EquipPaga_4/AImg_PetIcon_2=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnPetBtn_2",
			"AfInventoryLogic/m_kDialogEquip/EquipPaga_4/AImg_Character=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogEquip.OnCharacterBtnClick#4",
			"AfInventoryLogic/m_kDialogEquip/ABtnLabel_AutoSetting=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnAutoSettingBtn", "AfInventoryLogic/m_kDialogEquip/ABtnLabel_SkillInfo=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnSkillInfo",
			"AfInventoryLogic/m_kDialogSkillInfo/AniGroup1=TweenPosition>AfInventoryLogic/m_kDialogSkillInfo.OnFinishedHideAni", "AfInventoryLogic/m_kDialogSkillInfo/ABtn_Back=UIButtonMessage>AfInventoryLogic/m_kDialogSkillInfo.OnBackBtn",
			"AfInventoryLogic/m_kEquip/m_kDialogCharacterZoom=TweenScale>AfInventoryLogic/m_kEquip/m_kDialogCharacterZoom.OnFinishedHideAni", "AfInventoryLogic/m_kEquip/m_kDialogCharacterZoom/ABtnLabel_OK=UIButtonMessage>AfInventoryLogic/m_kEquip/m_kDialogCharacterZoom.OnOkBtn", "AfInventoryLogic/m_kEquip/m_kDialogCharacterZoom:m_kCameraZoomList=5",
			"AfInventoryLogic/m_kDialogEquip/ABtn_Left=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnLeftBtn",
			"AfInventoryLogic/m_kDialogEquip/ABtn_Right=UIButtonMessage>AfInventoryLogic/m_kDialogEquip.OnRightBtn",
			"AfInventoryLogic/m_kDialogItemInfo/AniGroup1=TweenPosition>AfInventoryLogic/m_kDialogItemInfo.FinshedDialogAni",
			"AfInventoryLogic/m_kDialogItemInfo/ABtnLabel_Equip=UIButtonMessage>AfInventoryLogic/m_kDialogItemInfo.OnEquipBtn",
			"AfInventoryLogic/m_kDialogItemInfo/ABtnLabel_OK=UIButtonMessage>AfInventoryLogic/m_kDialogItemInfo.OnOkBtn",
			"AfInventoryLogic/m_kDialogItemInfo/ABtnLabel_SokoOK=UIButtonMessage>AfInventoryLogic/m_kDialogItemInfo.OnOkBtn",
			"AfInventoryLogic/m_kDialogItemInfo/ABtnLabel_Like=UIButtonMessage>AfInventoryLogic/m_kDialogItemInfo.OnLikeBtn",
			"AfInventoryLogic/m_kDialogItemInfo/ABtnLabel_UnLike=UIButtonMessage>AfInventoryLogic/m_kDialogItemInfo.OnUnLikeBtn",
			"AfInventoryLogic/m_kDialogPetInfo/AniGroup1=TweenPosition>AfInventoryLogic/m_kDialogPetInfo.FinishedShowAni",
			"AfInventoryLogic/m_kDialogPetInfo/ABtn_Back=UIButtonMessage>AfInventoryLogic/m_kDialogPetInfo.OnBackBtnClick",
			"AfInventoryLogic/m_kDialogPetInfo/ABtnLabel_Like=UIButtonMessage>AfInventoryLogic/m_kDialogPetInfo.OnLikeBtnClick",
			"AfInventoryLogic/m_kDialogPetInfo/ABtnLabel_UnLike=UIButtonMessage>AfInventoryLogic/m_kDialogPetInfo.OnUnLikeBtnClick",
			"AfInventoryLogic/m_kDialogPetInfo/ABtnLabel_Equip=UIButtonMessage>AfInventoryLogic/m_kDialogPetInfo.OnEquipBtnClick", "AfInventoryLogic/m_kDialogPetInfo/ABtnLabel_PlayerInfo=UIButtonMessage>AfInventoryLogic/m_kDialogPetInfo.OnPlayerInfoBtnClick",
			"AfInventoryLogic/m_kDialogPetInfo/RanderImg_Pet=UIButtonMessage>AfInventoryLogic/m_kDialogPetInfo.OnPetZoomBtn", "AfInventoryLogic/m_kDialogPetInfo/m_kDialogPetZoom=TweenScale>AfInventoryLogic/m_kDialogPetInfo/m_kDialogPetZoom.OnFinishedHideAni", "AfInventoryLogic/m_kDialogPetInfo/m_kDialogPetZoom/ABtnLabel_OK=UIButtonMessage>AfInventoryLogic/m_kDialogPetInfo/m_kDialogPetZoom.OnOkBtn",
			"AfInventoryLogic/m_kDialogMenu/ABtnLabel_Equip=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogMenu.OnMenuBtn#0",
			"AfInventoryLogic/m_kDialogMenu/AniGroup2/ABtnLabel_Equip=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogMenu.OnMenuBtn#0",
			"AfInventoryLogic/m_kDialogMenu/ABtnLabel_Inventory=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogMenu.OnMenuBtn#1",
			"AfInventoryLogic/m_kDialogMenu/ABtnLabel_ItemSynthesis=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogMenu.OnMenuBtn#2",
			"AfInventoryLogic/m_kDialogMenu/ABtnLabel_PetSynthesis=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogMenu.OnMenuBtn#4",
			"AfInventoryLogic/m_kDialogMenu/ABtnLabel_PetEvolution=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogMenu.OnMenuBtn#5",
			"AfInventoryLogic/m_kDialogMenu/ABtnLabel_EvolutionStone=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogMenu.OnMenuBtn#6",
			"AfInventoryLogic/m_kDialogInventory/AniGroup2=TweenPosition>AfInventoryLogic/m_kDialogInventory.FinishedAniGroup2",
			"AfInventoryLogic/m_kDialogInventory/ABtn_Back=UIButtonMessage>AfInventoryLogic/m_kDialogInventory.OnBackBtn",
			"AfInventoryLogic/m_kDialogInventory/ABtnLabel_Sort=UIButtonMessage>AfInventoryLogic/m_kDialogInventory.OnSortBtn",
			"AfInventoryLogic/m_kDialogInventory/ABtnLabel_Tab0=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogInventory.OnTabBtn#0",
			"AfInventoryLogic/m_kDialogInventory/ABtnLabel_Tab1=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogInventory.OnTabBtn#1",
			"AfInventoryLogic/m_kDialogInventory/ABtnLabel_Tab2=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogInventory.OnTabBtn#2",
			"AfInventoryLogic/m_kDialogInventory/ABtnLabel_Tab3=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogInventory.OnTabBtn#3",
			"AfInventoryLogic/m_kDialogInventory/ABtnLabel_Sell=UIButtonMessage>AfInventoryLogic/m_kDialogInventory.OnSellOkBtn",
			"AfInventoryLogic/m_kDialogInventory/ABtnLabel_Cancel=UIButtonMessage>AfInventoryLogic/m_kDialogInventory.OnSellCancelBtn",
			"AfInventoryLogic/m_kDialogInventory/DraggablePanel/cellPrefab/Btn=UIButtonMessage>AfInventoryLogic/m_kDialogInventory/DraggablePanel/cellPrefab.OnBtnClickIndex",
			"AfInventoryLogic/m_kDialogInventory/DraggablePanel/cellPrefab/Btn=UIButtonMessage>AfInventoryLogic/m_kDialogInventory/DraggablePanel/cellPrefab.OnBtnPress#OnPress",
			"AfInventoryLogic/m_kDialogInventory/DraggablePanel/cellPrefab/Btn=UIButtonMessage>AfInventoryLogic/m_kDialogInventory/DraggablePanel/cellPrefab.OnBtnRelease#OnRelease",
			"AfInventoryLogic/m_kDialogSell=TweenScale>AfInventoryLogic/m_kDialogSell.OnFinishedhideAni",
			"AfInventoryLogic/m_kDialogSell/ABtnLabel_OK=UIButtonMessage>AfInventoryLogic/m_kDialogSell.OnOkBtn",
			"AfInventoryLogic/m_kDialogSell/ABtnLabel_Cancel=UIButtonMessage>AfInventoryLogic/m_kDialogSell.OnCancelBtn",
			"AfInventoryLogic/m_kDialogItemList/AniGroup2=TweenPosition>AfInventoryLogic/m_kDialogItemList.FinishedAniGroup2",
			"AfInventoryLogic/m_kDialogItemList/ABtn_Back=UIButtonMessage>AfInventoryLogic/m_kDialogItemList.OnBackBtnClick",
			"AfInventoryLogic/m_kDialogItemList/ABtnLabel_Sort=UIButtonMessage>AfInventoryLogic/m_kDialogItemList.OnSortBtnClick",
			"AfInventoryLogic/m_kDialogItemList/DraggablePanel/cellPrefab/Btn=UIButtonMessage>AfInventoryLogic/m_kDialogItemList/DraggablePanel/cellPrefab.OnBtnClickIndex",
			"AfInventoryLogic/m_kDialogItemList/DraggablePanel/cellPrefab/Btn=UIButtonMessage>AfInventoryLogic/m_kDialogItemList/DraggablePanel/cellPrefab.OnBtnPress#OnPress",
			"AfInventoryLogic/m_kDialogItemList/DraggablePanel/cellPrefab/Btn=UIButtonMessage>AfInventoryLogic/m_kDialogItemList/DraggablePanel/cellPrefab.OnBtnRelease#OnRelease",
			"AfInventoryLogic/m_kDialogSynthesis/AniGroup1=TweenPosition>AfInventoryLogic/m_kDialogSynthesis.FinishedAni",
			"AfInventoryLogic/m_kDialogSynthesis/ABtn_Back=UIButtonMessage>AfInventoryLogic/m_kDialogSynthesis.OnBackBtnClick",
			"AfInventoryLogic/m_kDialogSynthesis/AImg_ItemIcon0=UIButtonMessage>AfInventoryLogic/m_kDialogSynthesis.OnMateriaIconClick",
			"AfInventoryLogic/m_kDialogSynthesis/ABtn_Synthesis=UIButtonMessage>AfInventoryLogic/m_kDialogSynthesis.OnSynthesisBtnClick",
			"AfInventoryLogic/m_kDialogMateriaList/AniGroup2=TweenPosition>AfInventoryLogic/m_kDialogMateriaList.FinishedAniGroup2",
			"AfInventoryLogic/m_kDialogMateriaList/ABtnLabel_Ok=UIButtonMessage>AfInventoryLogic/m_kDialogMateriaList.OnOkBtnClick",
			"AfInventoryLogic/m_kDialogMateriaList/ABtnLabel_Tab0=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogMateriaList.OnTabBtnClick#0",
			"AfInventoryLogic/m_kDialogMateriaList/ABtnLabel_Tab1=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogMateriaList.OnTabBtnClick#1",
			"AfInventoryLogic/m_kDialogMateriaList/ABtnLabel_Sort=UIButtonMessage>AfInventoryLogic/m_kDialogMateriaList.OnSortBtnClick",
			"AfInventoryLogic/m_kDialogMateriaList/DraggablePanel/UIGrid/0_cellPrefab/Btn=UIButtonMessage>AfInventoryLogic/m_kDialogMateriaList/DraggablePanel/UIGrid/0_cellPrefab.OnBtnClickGameObject",
			"AfInventoryLogic/m_kDialogMateriaList/DraggablePanel/UIGrid/1_cellPrefab/Btn=UIButtonMessage>AfInventoryLogic/m_kDialogMateriaList/DraggablePanel/UIGrid/1_cellPrefab.OnBtnClickGameObject",
			"AfInventoryLogic/m_kDialogMateriaList/DraggablePanel/UIGrid/2_cellPrefab/Btn=UIButtonMessage>AfInventoryLogic/m_kDialogMateriaList/DraggablePanel/UIGrid/2_cellPrefab.OnBtnClickGameObject",
			"AfInventoryLogic/m_kDialogMateriaList/DraggablePanel/UIGrid/3_cellPrefab/Btn=UIButtonMessage>AfInventoryLogic/m_kDialogMateriaList/DraggablePanel/UIGrid/3_cellPrefab.OnBtnClickGameObject",
			"AfInventoryLogic/m_kDialogSynthesisReward/AniGroup2=TweenPosition>AfInventoryLogic/m_kDialogSynthesisReward.FinishedAniGroup2",
			"AfInventoryLogic/m_kDialogSynthesisReward/Label_GetExp=AfUINumberAniContorl>AfInventoryLogic/m_kDialogSynthesisReward.FinishedGetExpAni", "AfInventoryLogic/m_kDialogSynthesisReward/ProgressBar_Exp=AfUIProgressBarAniContorl>AfInventoryLogic/m_kDialogSynthesisReward.FinishedProgressBarAni",
			"AfInventoryLogic/m_kDialogSynthesisReward/AImg_LvUp=TweenScale>AfInventoryLogic/m_kDialogSynthesisReward.FinishedLvUpAni#0.3", "AfInventoryLogic/m_kDialogSynthesisReward/Label_NextLvUpExp=AfUINumberAniContorl>AfInventoryLogic/m_kDialogSynthesisReward.FinishedNextLvUpExpAni",
			"AfInventoryLogic/m_kDialogEvolution/AniGroup2=TweenPosition>AfInventoryLogic/m_kDialogEvolution.FinishedAniGroup2",
			"AfInventoryLogic/m_kDialogEvolution/ABtnLabel_Evolution=UIButtonMessage>AfInventoryLogic/m_kDialogEvolution.OnEvolutionBtnClick",
			"AfInventoryLogic/m_kDialogEvolution/AImg_MaterialItemIcon0=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogEvolution.OnEvolutionMateriaBtnClick#0", "AfInventoryLogic/m_kDialogEvolution/AImg_MaterialItemIcon1=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogEvolution.OnEvolutionMateriaBtnClick#1", "AfInventoryLogic/m_kDialogEvolution/AImg_MaterialItemIcon2=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogEvolution.OnEvolutionMateriaBtnClick#2",
			"AfInventoryLogic/m_kDialogEvolution/AImg_MaterialItemIcon3=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogEvolution.OnEvolutionMateriaBtnClick#3", "AfInventoryLogic/m_kDialogEvolution/AImg_MaterialItemIcon4=AfUIButtonMessage_Index>AfInventoryLogic/m_kDialogEvolution.OnEvolutionMateriaBtnClick#4",
			"AfInventoryLogic/m_kDialogEvolutionStone/AniGroup2=TweenPosition>AfInventoryLogic/m_kDialogEvolutionStone.FinishedHideAni",
			"AfInventoryLogic/m_kDialogEvolutionStone/ABtn_Back=UIButtonMessage>AfInventoryLogic/m_kDialogEvolutionStone.OnBackBtn",
			"AfInventoryLogic/m_kDialogEvolutionStone/AImg_NormalIcon_0/Icon=", "AfInventoryLogic/m_kDialogEvolutionStone/AImg_NormalIcon_0/Name=",
			"AfInventoryLogic/m_kDialogEvolutionStone/AImg_NormalIcon_0/Count=", "AfInventoryLogic/m_kDialogEvolutionStone/AImg_NormalIcon_0/AddCount=",
			"AfInventoryLogic/m_kDialogEvolutionStone/AImg_ElementIcon_0/Icon=", "AfInventoryLogic/m_kDialogEvolutionStone/AImg_ElementIcon_0/Name=", "AfInventoryLogic/m_kDialogEvolutionStone/AImg_ElementIcon_0/Count=", "AfInventoryLogic/m_kDialogEvolutionStone/AImg_ElementIcon_0/AddCount=",
			"AfInventoryLogic/m_kDialogEvolutionStone/AImg_NormalIcon_0=AfUIButtonMessage_Index>AfInventoryLogic/m_kEvolutionStone.OnNormalStoneBtn#0", "AfInventoryLogic/m_kDialogEvolutionStone/AImg_NormalIcon_1=AfUIButtonMessage_Index>AfInventoryLogic/m_kEvolutionStone.OnNormalStoneBtn#1", "AfInventoryLogic/m_kDialogEvolutionStone/AImg_NormalIcon_2=AfUIButtonMessage_Index>AfInventoryLogic/m_kEvolutionStone.OnNormalStoneBtn#2",
			"AfInventoryLogic/m_kDialogEvolutionStone/AImg_NormalIcon_3=AfUIButtonMessage_Index>AfInventoryLogic/m_kEvolutionStone.OnNormalStoneBtn#3", "AfInventoryLogic/m_kDialogEvolutionStone/AImg_NormalIcon_4=AfUIButtonMessage_Index>AfInventoryLogic/m_kEvolutionStone.OnNormalStoneBtn#4",
			"AfInventoryLogic/m_kDialogEvolutionStone/AImg_ElementIcon_0=AfUIButtonMessage_Index>AfInventoryLogic/m_kEvolutionStone.OnElementStoneBtn#0", "AfInventoryLogic/m_kDialogEvolutionStone/AImg_ElementIcon_1=AfUIButtonMessage_Index>AfInventoryLogic/m_kEvolutionStone.OnElementStoneBtn#1", "AfInventoryLogic/m_kDialogEvolutionStone/AImg_ElementIcon_2=AfUIButtonMessage_Index>AfInventoryLogic/m_kEvolutionStone.OnElementStoneBtn#2",
			"AfInventoryLogic/m_kDialogEvolutionStone/AImg_ElementIcon_3=AfUIButtonMessage_Index>AfInventoryLogic/m_kEvolutionStone.OnElementStoneBtn#3", "AfInventoryLogic/m_kDialogEvolutionStone/AImg_ElementIcon_4=AfUIButtonMessage_Index>AfInventoryLogic/m_kEvolutionStone.OnElementStoneBtn#4", "AfInventoryLogic/m_kDialogEvolutionStone/AImg_ElementIcon_5=AfUIButtonMessage_Index>AfInventoryLogic/m_kEvolutionStone.OnElementStoneBtn#5",
			"AfInventoryLogic/m_kEvolutionStone/m_kDialogEvolutionStoneDesc=", "AfInventoryLogic/m_kEvolutionStone/m_kDialogEvolutionStoneDesc=TweenScale>AfInventoryLogic/m_kEvolutionStone/m_kDialogEvolutionStoneDesc.OnFinishedDialogAni", "AfInventoryLogic/m_kEvolutionStone/m_kDialogEvolutionStoneDesc/ABtnLabel_Ok=UIButtonMessage>AfInventoryLogic/m_kEvolutionStone/m_kDialogEvolutionStoneDesc.OnOkBtn",
			"AfInventoryLogic/m_kPetEvolution:m_kDialogEvolutionStoneDesc=AfInventoryLogic/m_kEvolutionStone/m_kDialogEvolutionStoneDesc" } },
		{ "DungeonList", new[] { "AfDungeonListLogic=AfDungeonListLogic", "AfDialoguerGui=AfDialoguerGui", "AfDialoguerGui/Tutorail_Camera/Anchor_Center/AfDialogTalk=", "3D_PetObject=", "3D_Object=",
			"AfDungeonListLogic/m_kDialogDungeon/AniGroup1=TweenPosition>AfDungeonListLogic/m_kDialogDungeon.FinishedAni",
			"AfDungeonListLogic/m_kDialogItemInfo=",
			"AfDungeonListLogic/m_kDialogDungeon/AImg_NormalBG1=UIButtonMessage>AfDungeonListLogic/m_kDialogDungeon.OnNormalWorld",
			"AfDungeonListLogic/m_kDialogNormalZoneList:m_kZonePageList=AniGroup2/Page_1,AniGroup2/Page_2,AniGroup2/Page_3",
			"AfDungeonListLogic/m_kDialogNormalZoneList:m_kZoneList=AniGroup2/Page_1/Zone1_1,AniGroup2/Page_1/Zone1_2,AniGroup2/Page_1/Zone1_3,AniGroup2/Page_1/Zone1_4,AniGroup2/Page_1/Zone1_5,AniGroup2/Page_1/Zone1_6,AniGroup2/Page_1/Zone1_7,AniGroup2/Page_1/Zone1_8",
			"AfDungeonListLogic/m_kDialogNormalZoneList/AniGroup2/Page_1/Zone1_1/ALabel_ZoneBG=UIButtonMessage_Index>AfDungeonListLogic/m_kDialogNormalZoneList.OnZoneBtn",
			"AfDungeonListLogic/m_kDialogNormalZoneList/AniGroup1=TweenPosition>AfDungeonListLogic/m_kDialogNormalZoneList.OnFinishedAni",
			"AfDungeonListLogic/m_kDialogStageList/AniGroup2/DraggablePanel=AfUIDraggablePanel",
			"AfDungeonListLogic/m_kDialogStageList/AniGroup2/DraggablePanel:cellPrefab=Prefabs/UI/AfUIControls/AfStageBtnControl",
			"AfDungeonListLogic/m_kDialogStageList:DraggablePanel=AfDungeonListLogic/m_kDialogStageList/AniGroup2/DraggablePanel",
			"AfDungeonListLogic/m_kDialogHelpPetList/AniGroup2/DraggablePanel=AfUIDraggablePanel",
			"AfDungeonListLogic/m_kDialogHelpPetList/AniGroup2/DraggablePanel:cellPrefab=Prefabs/UI/AfUIControls/AfHelpPetBtnControl",
			"AfDungeonListLogic/m_kDialogHelpPetList:DraggablePanel=AfDungeonListLogic/m_kDialogHelpPetList/AniGroup2/DraggablePanel",
			"AfDungeonListLogic/m_kTutorialStartLogic:m_kDialogDaungeon=AfDungeonListLogic/m_kDialogDungeon",
			"AfDungeonListLogic/m_kTutorialStartLogic/m_kDialogTutorialGuide:_startTutorialStep=12",
			"AfDungeonListLogic/m_kTutorialMultiLogic:m_kDialogDungeon=AfDungeonListLogic/m_kDialogDungeon",
			"AfDungeonListLogic/m_kTutorialMultiLogic:m_kDialogSNSMsg=AfDungeonListLogic/m_kDialogSNSMsg",
			"AfDungeonListLogic/m_kTutorialMultiLogic:m_kDialogMultiMenu=AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiMenu",
			"AfDungeonListLogic/m_kTutorialMultiLogic:m_kDialogZoneList=AfDungeonListLogic/m_kDialogEventZoneList",
			"AfDungeonListLogic/m_kTutorialMultiLogic:m_kDialogStageList=AfDungeonListLogic/m_kDialogStageList",
			"AfDungeonListLogic/m_kTutorialMultiLogic:m_kDialogMultiEquip=AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip",
			"AfDungeonListLogic/m_kTutorialMultiLogic:m_kDialogMultiRoom=AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom",
			"AfDungeonListLogic/m_kTutorialMultiLogic/m_kDialogTutorialGuide:_multiStep=10",
			"AfDungeonListLogic/m_kTutorialRaidLogic:m_kDialogDungeon=AfDungeonListLogic/m_kDialogDungeon",
			"AfDungeonListLogic/m_kTutorialRaidLogic:m_kDialogSNSMsg=AfDungeonListLogic/m_kDialogSNSMsg",
			"AfDungeonListLogic/m_kTutorialRaidLogic:m_kDialogRaidMenu=AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidMenu",
			"AfDungeonListLogic/m_kTutorialRaidLogic:m_kDialogRaidList=AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidList",
			"AfDungeonListLogic/m_kTutorialRaidLogic:m_kDialogRaidInfo=AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidInfo",
			"AfDungeonListLogic/m_kTutorialRaidLogic:m_kDialogItemList=AfDungeonListLogic/m_kRaidLogic/m_kDialogItemList",
			"AfDungeonListLogic/m_kTutorialRaidLogic:m_kDialogPetInfo=AfDungeonListLogic/m_kRaidLogic/m_kDialogPetInfo",
			"AfDungeonListLogic/m_kTutorialRaidLogic/m_kDialogTutorialGuide:_raidStep=15",
			"AfDungeonListLogic/m_kDialogBattleEquip/AniGroup1=TweenPosition>AfDungeonListLogic/m_kDialogBattleEquip.OnFinishedHideAni",
			"AfDungeonListLogic/m_kDialogBattleEquip/ABtnLabel_BattleStart=UIButtonMessage>AfDungeonListLogic/m_kDialogBattleEquip.OnBattleStartBtn",
			"AfDungeonListLogic/m_kDialogBattleEquip/ABtn_Back=UIButtonMessage>AfDungeonListLogic/m_kDialogBattleEquip.OnBackBtn", "AfDungeonListLogic/m_kDialogBattleEquip/ABtnLabel_SkillInfo=UIButtonMessage>AfDungeonListLogic/m_kDialogBattleEquip.OnSkillInfo",
			"AfDungeonListLogic/m_kDialogBattleEquip/ABtn_Left=UIButtonMessage>AfDungeonListLogic/m_kDialogBattleEquip.OnLeftBtn", "AfDungeonListLogic/m_kDialogBattleEquip/ABtn_Right=UIButtonMessage>AfDungeonListLogic/m_kDialogBattleEquip.OnRightBtn",
			"AfDungeonListLogic/m_kDialogBattleEquip/m_kUIDraggablePanel/UIGrid=UIGrid", "AfDungeonListLogic/m_kDialogBattleEquip/m_kUIDraggablePanel/UIGrid:cellWidth=510",
			"AfDungeonListLogic/m_kDialogBattleSkillInfo/AniGroup1=TweenPosition>AfDungeonListLogic/m_kDialogBattleSkillInfo.OnFinishedHideAni",
			"AfDungeonListLogic/m_kDialogBattleSkillInfo/ABtn_Back=UIButtonMessage>AfDungeonListLogic/m_kDialogBattleSkillInfo.OnBackBtn",
			"AfDungeonListLogic/m_kDialogItemInfo/AniGroup1=TweenPosition>AfDungeonListLogic/m_kDialogItemInfo.FinshedDialogAni",
			"AfDungeonListLogic/m_kDialogItemInfo/ABtnLabel_SokoOK=UIButtonMessage>AfDungeonListLogic/m_kDialogItemInfo.OnOkBtn",
			"AfDungeonListLogic/m_kDialogPetInfo/AniGroup1=TweenPosition>AfDungeonListLogic/m_kDialogPetInfo.FinishedShowAni",
			"AfDungeonListLogic/m_kDialogPetInfo/ABtn_Back=UIButtonMessage>AfDungeonListLogic/m_kDialogPetInfo.OnBackBtnClick",
			"AfDungeonListLogic/m_kDialogPetInfo/ABtnLabel_PlayerInfo=UIButtonMessage>AfDungeonListLogic/m_kDialogPetInfo.OnPlayerInfoBtnClick",
			"AfDungeonListLogic/m_kDialogHelpPetList/ABtnLabel_Sort=UIButtonMessage>AfDungeonListLogic/m_kDialogHelpPetList.OnSortBtnClick",
			"AfDungeonListLogic/m_kDialogFriendEquip/AniGroup1=TweenPosition>AfDungeonListLogic/m_kDialogFriendEquip.OnFinishedHideAni",
			"AfDungeonListLogic/m_kDialogFriendEquip/ABtn_Back=UIButtonMessage>AfDungeonListLogic/m_kDialogFriendEquip.OnBackBtn",
			"AfDungeonListLogic/m_kDialogFriendEquip/ABtnLabel_BackPetInfo=UIButtonMessage>AfDungeonListLogic/m_kDialogFriendEquip.OnBackPetInfoBtn",
			"AfDungeonListLogic/m_kDialogFriendEquip/ABtnLabel_SkillInfo=UIButtonMessage>AfDungeonListLogic/m_kDialogFriendEquip.OnSkillInfo",
			"AfDungeonListLogic/m_kDialogFriendEquip/EquipInfo/AImg_Character=UIButtonMessage>AfDungeonListLogic/m_kDialogFriendEquip.OnCharacterBtnClick",
			"AfDungeonListLogic/m_kDialogFriendEquip/m_kDialogCharacterZoom=TweenScale>AfDungeonListLogic/m_kDialogFriendEquip/m_kDialogCharacterZoom.OnFinishedHideAni#0.3", "AfDungeonListLogic/m_kDialogFriendEquip/m_kDialogCharacterZoom:m_kCameraZoomList=1",
			"AfDungeonListLogic/m_kDialogFriendEquip/m_kDialogCharacterZoom/ABtnLabel_OK=UIButtonMessage>AfDungeonListLogic/m_kDialogFriendEquip/m_kDialogCharacterZoom.OnOkBtn",
			"AfDungeonListLogic/m_kDialogSkillInfo/AniGroup1=TweenPosition>AfDungeonListLogic/m_kDialogSkillInfo.OnFinishedHideAni",
			"AfDungeonListLogic/m_kDialogSkillInfo/ABtn_Back=UIButtonMessage>AfDungeonListLogic/m_kDialogSkillInfo.OnBackBtn",
			"AfDungeonListLogic/m_kDialogDungeon/AImg_EventBG1=UIButtonMessage>AfDungeonListLogic/m_kDialogDungeon.OnEventWorld",
			"AfDungeonListLogic/m_kDialogDungeon/AImg_MultiBG1=UIButtonMessage>AfDungeonListLogic/m_kDialogDungeon.OnMultiWorld",
			"AfDungeonListLogic/m_kDialogDungeon/AImg_RaidBG1=UIButtonMessage>AfDungeonListLogic/m_kDialogDungeon.OnRaidWorld",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiMenu/AniGroup1=TweenPosition>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiMenu.OnFinishedAniGroup",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiMenu/ABtn_MultiCreat=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiMenu.OnMultiMakeBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiMenu/ABtn_MultiSignUp=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiMenu.OnMultiJoinBtn",
			"AfDungeonListLogic/m_kDialogEventZoneList/AniGroup2/DraggablePanel=AfUIDraggablePanel",
			"AfDungeonListLogic/m_kDialogEventZoneList/AniGroup2/DraggablePanel:cellPrefab=Prefabs/UI/AfUIControls/AfEventZoneBtnControl",
			"AfDungeonListLogic/m_kDialogEventZoneList:DraggablePanel=AfDungeonListLogic/m_kDialogEventZoneList/AniGroup2/DraggablePanel",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip/AniGroup1=TweenPosition>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip.OnFinishedHideAni",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip/ABtnLabel_Create=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip.OnCreateBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip/ABtnLabel_Join=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip.OnJoinBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoomSearch/AniGroup1=TweenPosition>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoomSearch.FinishedHideAni",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoomSearch/ABtnLabel_Ok=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoomSearch.OnOkBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom/AniGroup1=TweenPosition>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom.FinishedHideAni",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom/ABtnLabel_Start=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom.OnStartBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom:m_kUserList=3", "AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom:m_kNotUserList=2",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom/ABtnLabel_Out=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom.OnOutBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom/ABtnLabel_SoloOut=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom.OnOutBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip/ABtn_Back=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip.OnBackBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip/ABtnLabel_SkillInfo=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip.OnSkillInfo",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip/ABtnLabel_Option=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip.OnOptionBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip/DragItem_0/AImg_WeponIcon=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip.OnPageWeaponBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip/DragItem_0/AImg_HeadIcon=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip.OnPageHeadBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip/DragItem_0/AImg_BodyIcon=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip.OnPageBodyBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip/DragItem_0/AImg_PantsIcon=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip.OnPagePantsBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip/DragItem_0/AImg_PetIcon_1=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiEquip.OnPagePet_1Btn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiOption=TweenScale>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiOption.FinishedHideAni",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiOption/ABtnLabel_Ok=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiOption.OnOkBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiOption/ABtnLabel_Cancel=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiOption.OnCancelBtn",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom/m_kUserList/0/AImg_PetIcon=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom/m_kUserList/0.OnIconBtnClick",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom/m_kUserList/1/AImg_PetIcon=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom/m_kUserList/1.OnIconBtnClick",
			"AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom/m_kUserList/2/AImg_PetIcon=UIButtonMessage>AfDungeonListLogic/m_kMultiLogic/m_kDialogMultiRoom/m_kUserList/2.OnIconBtnClick",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidMenu/AniGroup1=TweenPosition>AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidMenu.OnFinishedAniGroup",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidMenu/ABtn_RaidCreat=UIButtonMessage>AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidMenu.OnRaidMakeBtn",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidMenu/ABtn_RaidSignUp=UIButtonMessage>AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidMenu.OnRaidJoinBtn",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidList/AniGroup2/DraggablePanel=AfUIDraggablePanel",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidList/AniGroup2/DraggablePanel:cellPrefab=Prefabs/UI/AfUIControls/AfRaidListControl",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidList:m_kDragglePanel=AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidList/AniGroup2/DraggablePanel",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidList/ABtn_Back=UIButtonMessage>AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidList.OnBackBtn",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidInfo/AniGroup1=TweenPosition>AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidInfo.OnFinishedAniGroup",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidInfo/ABtnLabel_Blue=UIButtonMessage>AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidInfo.OnBase",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidInfo/ABtn_Back=UIButtonMessage>AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidInfo.OnBackBtn",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogItemList/AniGroup2=TweenPosition>AfDungeonListLogic/m_kRaidLogic/m_kDialogItemList.FinishedAniGroup2",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogItemList/AniGroup2/DraggablePanel=AfUIDraggablePanel",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogItemList/AniGroup2/DraggablePanel:cellPrefab=Prefabs/UI/AfUIControls/AImgBtn_ItemIcon",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogItemList:DraggablePanel=AfDungeonListLogic/m_kRaidLogic/m_kDialogItemList/AniGroup2/DraggablePanel",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogPetInfo/AniGroup1=TweenPosition>AfDungeonListLogic/m_kRaidLogic/m_kDialogPetInfo.FinishedShowAni",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogPetInfo/ABtnLabel_RaidCreate=UIButtonMessage>AfDungeonListLogic/m_kRaidLogic/m_kDialogPetInfo.OnRaidCreatBtnClick",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogPetInfo/ABtnLabel_RaidJoin=UIButtonMessage>AfDungeonListLogic/m_kRaidLogic/m_kDialogPetInfo.OnRaidJoinBtnClick",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidInfo/ABtnLabel_UserJewel=UIButtonMessage>AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidInfo.OnUseJewel",
			"AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidInfo/ABtnLabel_Yellow=UIButtonMessage>AfDungeonListLogic/m_kRaidLogic/m_kDialogRaidInfo.OnBase" }.Concat(EquipPages("AfDungeonListLogic/m_kDialogBattleEquip")).ToArray() },
		{ "Gacha", new[] { "AfGachaLogic=AfGachaLogic", "3D_PetObject=",
			"AfGachaLogic/m_kDialogGachaMenu/AniGroup1=TweenPosition>AfGachaLogic/m_kDialogGachaMenu.OnFinishedHideAni",
			"AfGachaLogic/m_kDialogGachaMenu/ABtn_Premium_BG=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogGachaMenu.OnMenuBtn#1",
			"AfGachaLogic/m_kDialogGachaMenu/ABtn_Friend=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogGachaMenu.OnMenuBtn#2",
			"AfGachaLogic/m_kDialogPremiumGacha=TweenScale>AfGachaLogic/m_kDialogPremiumGacha.OnFinishedHideAni",
			"AfGachaLogic/m_kDialogPremiumGacha/ABtnLabel_Back=UIButtonMessage>AfGachaLogic/m_kDialogPremiumGacha.OnBackBtn",
			"AfGachaLogic/m_kDialogPremiumGacha/Icon_0=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogPremiumGacha.OnIconGroupBtn#0",
			"AfGachaLogic/m_kDialogPremiumGacha/Icon_1=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogPremiumGacha.OnIconGroupBtn#1",
			"AfGachaLogic/m_kDialogPremiumGacha/Icon_2=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogPremiumGacha.OnIconGroupBtn#2",
			"AfGachaLogic/m_kDialogFriendGachaMsg=TweenScale>AfGachaLogic/m_kDialogFriendGachaMsg.FinishedHideAni",
			"AfGachaLogic/m_kDialogFriendGachaMsg/ABtnLabel_Ok=UIButtonMessage>AfGachaLogic/m_kDialogFriendGachaMsg.OnOkBtn",
			"AfGachaLogic/m_kDialogFriendGachaMsg/ABtnLabel_Cancel=UIButtonMessage>AfGachaLogic/m_kDialogFriendGachaMsg.OnCancelBtn",
			"AfGachaLogic/m_kDialogFriendGacha=TweenScale>AfGachaLogic/m_kDialogFriendGacha.OnFinishedHideAni",
			"AfGachaLogic/m_kDialogFriendGacha/Group_Icon0=UIButtonMessage>AfGachaLogic/m_kDialogFriendGacha.OnIconGroupBtn",
			"AfGachaLogic/m_kDialogFriendGacha/ABtnLabel_Back=UIButtonMessage>AfGachaLogic/m_kDialogFriendGacha.OnBackBtn",
			"AfGachaLogic/m_kDialogFriendGachaReward/AniGroup1=TweenPosition>AfGachaLogic/m_kDialogFriendGachaReward.OnFinishedHideAni",
			"AfGachaLogic/m_kDialogFriendGachaReward/ABtnLabel_Ok=UIButtonMessage>AfGachaLogic/m_kDialogFriendGachaReward.OnOkBtn",
			"AfGachaLogic/m_kDialogFriendGachaReward/Icon_0=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogFriendGachaReward.OnIconBtn#0",
			"AfGachaLogic/m_kDialogFriendGachaReward/Icon_1=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogFriendGachaReward.OnIconBtn#1",
			"AfGachaLogic/m_kDialogFriendGachaReward/Icon_2=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogFriendGachaReward.OnIconBtn#2",
			"AfGachaLogic/m_kDialogFriendGachaReward/Icon_3=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogFriendGachaReward.OnIconBtn#3",
			"AfGachaLogic/m_kDialogFriendGachaReward/Icon_4=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogFriendGachaReward.OnIconBtn#4",
			"AfGachaLogic/m_kDialogFriendGachaReward/Icon_5=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogFriendGachaReward.OnIconBtn#5",
			"AfGachaLogic/m_kDialogFriendGachaReward/Icon_6=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogFriendGachaReward.OnIconBtn#6",
			"AfGachaLogic/m_kDialogFriendGachaReward/Icon_7=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogFriendGachaReward.OnIconBtn#7",
			"AfGachaLogic/m_kDialogFriendGachaReward/Icon_8=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogFriendGachaReward.OnIconBtn#8",
			"AfGachaLogic/m_kDialogFriendGachaReward/Icon_9=AfUIButtonMessage_Index>AfGachaLogic/m_kDialogFriendGachaReward.OnIconBtn#9",
			"AfGachaLogic/m_kDialogItemInfo/AniGroup1=TweenPosition>AfGachaLogic/m_kDialogItemInfo.FinshedDialogAni",
			"AfGachaLogic/m_kDialogItemInfo/ABtnLabel_SokoOK=UIButtonMessage>AfGachaLogic/m_kDialogItemInfo.OnOkBtn",
			"AfGachaLogic/m_kDialogPetInfo=TweenAlpha>AfGachaLogic/m_kDialogPetInfo.FinishedShowAni",
			"AfGachaLogic/m_kDialogPetInfo/AniGroup1=TweenPosition>AfGachaLogic/m_kDialogPetInfo.FinishedShowAni",
			"AfGachaLogic/m_kDialogPetInfo/ABtnLabel_OK=UIButtonMessage>AfGachaLogic/m_kDialogPetInfo.OnOkBtnClick" } },
		{ "Shop", new[] { "AfShop=AfShop",
			"AfShop/_dialogShopMenu/_aniTitleGroup=TweenPosition>AfShop/_dialogShopMenu.OnFinishedAniGroup",
			"AfShop/_dialogShopMenu/_buyJewel=AfUIButtonMessage_Index>AfShop/_dialogShopMenu.OnMenuBtn#0",
			"AfShop/_dialogShopMenu/_buyStamina=AfUIButtonMessage_Index>AfShop/_dialogShopMenu.OnMenuBtn#1",
			"AfShop/_dialogShopMenu/_buyInventory=AfUIButtonMessage_Index>AfShop/_dialogShopMenu.OnMenuBtn#2",
			"AfShop/_dialogShopMenu/_buyFriend=AfUIButtonMessage_Index>AfShop/_dialogShopMenu.OnMenuBtn#3" } },
		{ "Messenger", new[] { "AfMessengerLogic=AfMessengerLogic", "3D_PetObject=", "3D_Object=",
			"AfMessengerLogic/m_kDialogMenu/AniGroup1=TweenPosition>AfMessengerLogic/m_kDialogMenu.OnFinishedAniGroup",
			"AfMessengerLogic/m_kDialogMenu/ABtnLabel_FriendList=AfUIButtonMessage_Index>AfMessengerLogic/m_kDialogMenu.OnMenuBtn#0",
			"AfMessengerLogic/m_kDialogMenu/ABtnLabel_FriendRequest=AfUIButtonMessage_Index>AfMessengerLogic/m_kDialogMenu.OnMenuBtn#1",
			"AfMessengerLogic/m_kDialogMenu/ABtnLabel_FindFriend=AfUIButtonMessage_Index>AfMessengerLogic/m_kDialogMenu.OnMenuBtn#2",
			"AfMessengerLogic/m_kDialogMenu/ABtnLabel_NoteList=AfUIButtonMessage_Index>AfMessengerLogic/m_kDialogMenu.OnMenuBtn#3",
			"AfMessengerLogic/m_kDialogNoteList/AniGroup1=TweenPosition>AfMessengerLogic/m_kDialogNoteList.OnFinishedHideAni",
			"AfMessengerLogic/m_kDialogNoteList/ABtn_Back=UIButtonMessage>AfMessengerLogic/m_kDialogNoteList.OnBack",
			"AfMessengerLogic/m_kDialogNoteList/ABtnLabel_InBox=UIButtonMessage>AfMessengerLogic/m_kDialogNoteList.OnInBoxBtn",
			"AfMessengerLogic/m_kDialogNoteList/ABtnLabel_OutBox=UIButtonMessage>AfMessengerLogic/m_kDialogNoteList.OnOutBoxBtn",
			"AfMessengerLogic/m_kDialogNoteList/InBoxDraggablePanel/UIGrid/0_cellPrefab/ABtnLabel_Ok=UIButtonMessage>AfMessengerLogic/m_kDialogNoteList/InBoxDraggablePanel/UIGrid/0_cellPrefab.OnOkBtn",
			"AfMessengerLogic/m_kDialogReadNote=TweenScale>AfMessengerLogic/m_kDialogReadNote.OnFinishedAniGroup",
			"AfMessengerLogic/m_kDialogReadNote/ABtnLabel_Ok_2Btn=UIButtonMessage>AfMessengerLogic/m_kDialogReadNote.OnOkBtn",
			"AfMessengerLogic/m_kDialogReadNote/ABtnLabel_Ok_3Btn=UIButtonMessage>AfMessengerLogic/m_kDialogReadNote.OnOkBtn",
			"AfMessengerLogic/m_kDialogReadNote/ABtnLabel_Delete_2Btn=UIButtonMessage>AfMessengerLogic/m_kDialogReadNote.OnDeleteBtn",
			"AfMessengerLogic/m_kDialogReadNote/ABtnLabel_Delete_3Btn=UIButtonMessage>AfMessengerLogic/m_kDialogReadNote.OnDeleteBtn",
			"AfMessengerLogic/m_kDialogNoteList/OutBoxDraggablePanel/UIGrid/0_cellPrefab/ABtn_Write=UIButtonMessage>AfMessengerLogic/m_kDialogNoteList/OutBoxDraggablePanel/UIGrid/0_cellPrefab.OnWriteBtn",
			"AfMessengerLogic/m_kDialogWriteNote=", "AfMessengerLogic/m_kDialogWriteNote=TweenScale>AfMessengerLogic/m_kDialogWriteNote.OnFinishedAniGroup",
			"AfMessengerLogic/m_kDialogWriteNote/ABtnLabel_Send=UIButtonMessage>AfMessengerLogic/m_kDialogWriteNote.OnSendBtn",
			"AfMessengerLogic/m_kDialogWriteNote/ABtnLabel_Cancel=UIButtonMessage>AfMessengerLogic/m_kDialogWriteNote.OnCancelBtn",
			"AfMessengerLogic/m_kDialogSNSMsg/AniGroup1=TweenPosition>AfMessengerLogic/m_kDialogSNSMsg.onFinishedDialogAni",
			"AfMessengerLogic/m_kDialogSNSMsg/AImgLabel_SNS=TweenPosition>AfMessengerLogic/m_kDialogSNSMsg.OnFinishedSNSAni_1",
			"AfMessengerLogic/m_kDialogFindFriend/AniGroup1=TweenPosition>AfMessengerLogic/m_kDialogFindFriend.OnFinishedHideAni",
			"AfMessengerLogic/m_kDialogFindFriend/ABtn_Back=UIButtonMessage>AfMessengerLogic/m_kDialogFindFriend.OnBackBtn",
			"AfMessengerLogic/m_kDialogFindFriend/ABtnLabel_SurchBtn=UIButtonMessage>AfMessengerLogic/m_kDialogFindFriend.OnSurchBtn",
			"AfMessengerLogic/m_kDialogFindFriend/ABtnLabel_CopyBtn=UIButtonMessage>AfMessengerLogic/m_kDialogFindFriend.OnCopyBtn",
			"AfMessengerLogic/m_kDialogFindFriend/FindFriendInfo/ABtn_Ok=UIButtonMessage>AfMessengerLogic/m_kDialogFindFriend/FindFriendInfo.OnOkBtnClick",
			"AfMessengerLogic/m_kDialogFriendRequestList/ABtn_Back=UIButtonMessage>AfMessengerLogic/m_kDialogFriendRequestList.OnBackBtn",
			"AfMessengerLogic/m_kDialogFriendRequestList/DraggablePanel/UIGrid/0_cellPrefab/ABtn_Ok=UIButtonMessage>AfMessengerLogic/m_kDialogFriendRequestList/DraggablePanel/UIGrid/0_cellPrefab.OnOkBtnClick",
			"AfMessengerLogic/m_kDialogFriendList/ABtn_Back=UIButtonMessage>AfMessengerLogic/m_kDialogFriendList.OnBackBtn",
			"AfMessengerLogic/m_kDialogFriendList/DraggablePanel/UIGrid/0_cellPrefab/ABtn_FriendDelete=UIButtonMessage>AfMessengerLogic/m_kDialogFriendList/DraggablePanel/UIGrid/0_cellPrefab.OnDeleteBtnClick",
			"AfMessengerLogic/m_kDialogFriendList/DraggablePanel/UIGrid/0_cellPrefab/AImg_Icon=UIButtonMessage>AfMessengerLogic/m_kDialogFriendList/DraggablePanel/UIGrid/0_cellPrefab.OnIconBtnClick",
			"AfMessengerLogic/m_kDialogFriendRequestList/DraggablePanel/UIGrid/0_cellPrefab/ABtn_Cancel=UIButtonMessage>AfMessengerLogic/m_kDialogFriendRequestList/DraggablePanel/UIGrid/0_cellPrefab.OnCancelBtnClick",
			"AfMessengerLogic/m_kDialogFriendRequestList/DraggablePanel/UIGrid/0_cellPrefab/AImg_Icon=UIButtonMessage>AfMessengerLogic/m_kDialogFriendRequestList/DraggablePanel/UIGrid/0_cellPrefab.OnIconBtnClick",
			"AfMessengerLogic/m_kDialogFindFriend/FindFriendInfo/AImg_Icon=UIButtonMessage>AfMessengerLogic/m_kDialogFindFriend/FindFriendInfo.OnIconBtnClick",
			"AfMessengerLogic/m_kDialogNoteList/InBoxDraggablePanel/UIGrid/0_cellPrefab/AImg_Icon=UIButtonMessage>AfMessengerLogic/m_kDialogNoteList/InBoxDraggablePanel/UIGrid/0_cellPrefab.OnIconBtn",
			"AfMessengerLogic/m_kDialogNoteList/OutBoxDraggablePanel/UIGrid/0_cellPrefab/AImg_Icon=UIButtonMessage>AfMessengerLogic/m_kDialogNoteList/OutBoxDraggablePanel/UIGrid/0_cellPrefab.OnIconBtn",
			"AfMessengerLogic/m_kDialogReadNote/ABtnLabel_Reply_3Btn=UIButtonMessage>AfMessengerLogic/m_kDialogReadNote.OnReplyBtn",
			"AfMessengerLogic/m_kDialogPetInfo/AniGroup1=TweenPosition>AfMessengerLogic/m_kDialogPetInfo.FinishedShowAni",
			"AfMessengerLogic/m_kDialogPetInfo/ABtn_Back=UIButtonMessage>AfMessengerLogic/m_kDialogPetInfo.OnBackBtnClick",
			"AfMessengerLogic/m_kDialogPetInfo/ABtnLabel_OK=UIButtonMessage>AfMessengerLogic/m_kDialogPetInfo.OnOkBtnClick",
			"AfMessengerLogic/m_kDialogPetInfo/ABtnLabel_PlayerInfo=UIButtonMessage>AfMessengerLogic/m_kDialogPetInfo.OnPlayerInfoBtnClick",
			"AfMessengerLogic/m_kDialogFriendEquip/AniGroup1=TweenPosition>AfMessengerLogic/m_kDialogFriendEquip.OnFinishedHideAni",
			"AfMessengerLogic/m_kDialogFriendEquip/ABtn_Back=UIButtonMessage>AfMessengerLogic/m_kDialogFriendEquip.OnBackBtn",
			"AfMessengerLogic/m_kDialogFriendEquip/ABtnLabel_BackPetInfo=UIButtonMessage>AfMessengerLogic/m_kDialogFriendEquip.OnBackPetInfoBtn",
			"AfMessengerLogic/m_kDialogFriendEquip/ABtnLabel_SkillInfo=UIButtonMessage>AfMessengerLogic/m_kDialogFriendEquip.OnSkillInfo",
			"AfMessengerLogic/m_kDialogFriendEquip/EquipInfo/AImg_Character=UIButtonMessage>AfMessengerLogic/m_kDialogFriendEquip.OnCharacterBtnClick",
			"AfMessengerLogic/m_kDialogFriendEquip/m_kDialogCharacterZoom=TweenScale>AfMessengerLogic/m_kDialogFriendEquip/m_kDialogCharacterZoom.OnFinishedHideAni#0.3", "AfMessengerLogic/m_kDialogFriendEquip/m_kDialogCharacterZoom:m_kCameraZoomList=1",
			"AfMessengerLogic/m_kDialogFriendEquip/m_kDialogCharacterZoom/ABtnLabel_OK=UIButtonMessage>AfMessengerLogic/m_kDialogFriendEquip/m_kDialogCharacterZoom.OnOkBtn",
			"AfMessengerLogic/m_kDialogSkillInfo/AniGroup1=TweenPosition>AfMessengerLogic/m_kDialogSkillInfo.OnFinishedHideAni",
			"AfMessengerLogic/m_kDialogSkillInfo/ABtn_Back=UIButtonMessage>AfMessengerLogic/m_kDialogSkillInfo.OnBackBtn" } },
		{ "BattleReward", Reward("AfBattleRewardLogic",
			"AfBattleRewardLogic/m_kDialogFriendRequest=TweenScale>AfBattleRewardLogic/m_kDialogFriendRequest.FinshedDialogAni#0.3",
			"AfBattleRewardLogic/m_kDialogFriendRequest/Btn_Ok=UIButtonMessage>AfBattleRewardLogic/m_kDialogFriendRequest.OnOkBtn",
			"AfBattleRewardLogic/m_kDialogFriendRequest/Btn_Cancel=UIButtonMessage>AfBattleRewardLogic/m_kDialogFriendRequest.OnCancelBtn") },
		{ "MultiReward", Reward("AfMultiRewardLogic", "3D_PetObject=",
			"AfMultiRewardLogic/m_kDialogMultiFriendRequest=TweenScale>AfMultiRewardLogic/m_kDialogMultiFriendRequest.FinshedDialogAni#0.3",
			"AfMultiRewardLogic/m_kDialogMultiFriendRequest:m_kRequestList=3",
			"AfMultiRewardLogic/m_kDialogMultiFriendRequest/m_kRequestList/0/ABtn_OK=AfUIButtonMessage_Index>AfMultiRewardLogic/m_kDialogMultiFriendRequest.OnRequestBtn#0",
			"AfMultiRewardLogic/m_kDialogMultiFriendRequest/m_kRequestList/1/ABtn_OK=AfUIButtonMessage_Index>AfMultiRewardLogic/m_kDialogMultiFriendRequest.OnRequestBtn#1",
			"AfMultiRewardLogic/m_kDialogMultiFriendRequest/m_kRequestList/2/ABtn_OK=AfUIButtonMessage_Index>AfMultiRewardLogic/m_kDialogMultiFriendRequest.OnRequestBtn#2",
			"AfMultiRewardLogic/m_kDialogMultiFriendRequest/ABtnLabel_All=UIButtonMessage>AfMultiRewardLogic/m_kDialogMultiFriendRequest.OnAllRequestBtn",
			"AfMultiRewardLogic/m_kDialogMultiFriendRequest/ABtnLabel_Cancel=UIButtonMessage>AfMultiRewardLogic/m_kDialogMultiFriendRequest.OnCancel") },
		{ "MultiplayBattle", Battle("_Battle_Manager_=MultiplayBattle.AfBattleManager", "_Battle_Manager_:isMultiplay=true", "Battle_UI=MultiplayBattle.AfBattleUIManager", "AfHudManager=AfHudManager", "AfCameraManager=MultiplayBattle.AfCameraManager",
			"Battle_UI/UICamera/MainUI/Anchor_Center=UnityEngine.Transform",
			"Battle_UI/monsterInfoIntro=UnityEngine.Animation>Battle_UI/monsterInfoIntro.DoFunction",
			"Battle_UI/bossMonsterIntro=UnityEngine.Animation>Battle_UI/bossMonsterIntro.DoFunction",
			"Battle_UI/battleClear=UnityEngine.Animation>Battle_UI/battleClear.DoFunction", "Battle_UI/userStatus:m_kUserList=3") },
		{ "Battle", Battle("_Battle_Manager_=MultiplayBattle.AfBattleManager", "Battle_UI=MultiplayBattle.AfBattleUIManager", "AfHudManager=AfHudManager", "AfCameraManager=MultiplayBattle.AfCameraManager",
			"Battle_UI/UICamera/MainUI/Anchor_Center=UnityEngine.Transform",
			"Battle_UI/monsterInfoIntro=UnityEngine.Animation>Battle_UI/monsterInfoIntro.DoFunction",
			"Battle_UI/bossMonsterIntro=UnityEngine.Animation>Battle_UI/bossMonsterIntro.DoFunction",
			"Battle_UI/battleClear=UnityEngine.Animation>Battle_UI/battleClear.DoFunction") },
		{ "TutorialIntro", new[] { "AfTutorialIntro=AfTutorialIntro", "AfTutorialIntro/_intro=TweenAlpha>AfTutorialIntro/_intro.OnFinishedHideAni",
			"AfTutorialIntro/_intro/Desc=TweenAlpha>AfTutorialIntro/_intro.OnFinishedDescAni" } },
		{ "TutorialBattle", Battle("_Battle_Manager_=MultiplayBattle.AfBattleManager", "Battle_UI=MultiplayBattle.AfBattleUIManager", "AfHudManager=AfHudManager", "AfCameraManager=MultiplayBattle.AfCameraManager",
			"Battle_UI/monsterInfoIntro=UnityEngine.Animation>Battle_UI/monsterInfoIntro.DoFunction",
			"Battle_UI/bossMonsterIntro=UnityEngine.Animation>Battle_UI/bossMonsterIntro.DoFunction",
			"Battle_UI/battleClear=UnityEngine.Animation>Battle_UI/battleClear.DoFunction",
			"_Battle_Manager_:isTutorialMode=true", "AfTutorialBattle=AfTutorialBattle", "AfTutorialBattle:_dialogGuide=Battle_UI/tutorialGuide",
			"Battle_UI/tutorialGuide:_battleStep=5", "Battle_UI/dialoguer/Tutorail_Camera/Anchor_Center/AfDialogTalk=") },
		{ "TutorialReward", new[] { "AfTutorialReward=AfTutorialReward", "3D_PetObject=", "AfDialoguerGui=AfDialoguerGui", "AfDialoguerGui/Tutorail_Camera/Anchor_Center/AfDialogTalk=",
			"AfTutorialReward/_dialogGetItemList=TweenScale>AfTutorialReward/_dialogGetItemList.OnFinishedAni",
			"AfTutorialReward/_dialogGetItemList:m_kBonusImgList_1=4", "AfTutorialReward/_dialogGetItemList:m_kBonusImgList_2=4",
			"AfTutorialReward/_dialogItemInfo/AniGroup1=TweenPosition>AfTutorialReward/_dialogItemInfo.FinshedDialogAni",
			"AfTutorialReward/_dialogItemInfo/ABtnLabel_SokoOK=UIButtonMessage>AfTutorialReward/_dialogItemInfo.OnOkBtn",
			"AfTutorialReward/_dialogPetInfo=TweenAlpha>AfTutorialReward/_dialogPetInfo.FinishedShowAni",
			"AfTutorialReward/_dialogPetInfo/ABtnLabel_OK=UIButtonMessage>AfTutorialReward/_dialogPetInfo.OnOkBtnClick",
			"AfTutorialReward/m_kDialogTutorialGuide:_rewardStep=1", "AfTutorialReward/m_kDialogTutorialGuide/_rewardStep/0=",
			"AfTutorialReward/_BonusIcon=UIButtonMessage>AfTutorialReward.OnIconClick",
			"AfTutorialReward/_dialogTitle=TweenScale>AfTutorialReward/_dialogTitle.Finished#0.3",
			"AfTutorialReward/_dialogRewardInfo/Img_BG=TweenAlpha>AfTutorialReward/_dialogRewardInfo.PlayGetCoinAni#0.3",
			"AfTutorialReward/_dialogRewardInfo/Label_NextUp=TweenAlpha>AfTutorialReward.FinishRewardInfo#0.3",
			"AfTutorialReward/_dialogRankUp/Img_BG=TweenAlpha>AfTutorialReward/_dialogRankUp.FinishedBGAni#0.3",
			"AfTutorialReward/_dialogRankUp/Label_Desc1=TweenAlpha>AfTutorialReward/_dialogRankUp.FinishedDesc1Ani#0.3",
			"AfTutorialReward/_dialogZoneClear/Img_BG=TweenAlpha>AfTutorialReward/_dialogZoneClear.FinishedBGAni#0.3",
			"AfTutorialReward/_dialogZoneClear/Img_Icon=TweenScale>AfTutorialReward/_dialogZoneClear.FinishedIconAni#0.3",
			"AfTutorialReward/_dialogZoneClear/Label_Desc=TweenAlpha>AfTutorialReward.FinishedBgAni#0.3" } },
		{ "TutorialEnhance", new[] { "AfTutorialGacha=AfTutorialGacha", "AfTutorialEnhance=AfTutorialEnhance", "AfTutorialMain=AfTutorialMain",
			"AfTutorialMain:m_kGachaLogic=AfTutorialGacha", "AfTutorialMain:m_kEnhanceLogic=AfTutorialEnhance", "3D_PetObject=", "P1=", "P2=", "P3=",
			"AfTutorialMain/m_kDialogTutorialGuide:_gachaStep=3", "AfTutorialMain/m_kDialogTutorialGuide:_enhanceStep=10", "AfTutorialMain/m_kDialogTutorialGuide/_gachaStep/2=",
			"AfTutorialMain/m_kDialogHomeMain=TweenScale>AfTutorialMain/m_kDialogHomeMain.OnFinishedDialogAni#0.3",
			"AfTutorialMain:m_kMenuBtn_Gacha=AfTutorialMain/m_kDialogLobbyMenu/m_kBtn_Gacha",
			"AfTutorialMain/m_kDialogLobbyMenu/m_kBtn_Gacha=AfUIButtonMessage_Index>AfTutorialMain/m_kDialogLobbyMenu.OnBtnClick#4",
			"AfTutorialMain:m_kMenuBtn_Inventory=AfTutorialMain/m_kDialogLobbyMenu/m_kBtn_Inventory",
			"AfTutorialMain/m_kDialogLobbyMenu/m_kBtn_Inventory=AfUIButtonMessage_Index>AfTutorialMain/m_kDialogLobbyMenu.OnBtnClick#2",
			"AfTutorialGacha/m_kDialogGachaMenu=", "AfTutorialGacha/m_kDialogGachaMenu/AniGroup1=TweenPosition>AfTutorialGacha/m_kDialogGachaMenu.OnFinishedHideAni",
			"AfTutorialGacha/m_kDialogGachaMenu/ABtn_Premium_BG=AfUIButtonMessage_Index>AfTutorialGacha/m_kDialogGachaMenu.OnMenuBtn#1",
			"AfTutorialGacha/m_kDialogPremiumGacha=", "AfTutorialGacha/m_kDialogPremiumGacha=TweenScale>AfTutorialGacha/m_kDialogPremiumGacha.OnFinishedHideAni",
			"AfTutorialGacha/m_kDialogPremiumGacha/AImg_Star1=TweenPosition>AfTutorialGacha/m_kDialogPremiumGacha.OnFinishedStarPosAni",
			"AfTutorialGacha/m_kStar=UIButtonMessage>AfTutorialGacha/m_kDialogPremiumGacha.OnStarClick",
			"AfTutorialGacha/m_kDialogPremiumGacha/Icon_0=AfUIButtonMessage_Index>AfTutorialGacha/m_kDialogPremiumGacha.OnIconGroupBtn#0",
			"AfTutorialGacha/m_kDialogPremiumGacha:m_kIconGroupList=9", "AfTutorialGacha/m_kDialogPremiumGacha:m_kIconGroupList_1=1", "AfTutorialGacha/m_kDialogPremiumGacha:m_kIconGroupList_2=2",
			"AfTutorialGacha/m_kDialogPremiumGacha:m_kIconGroupList_3=3", "AfTutorialGacha/m_kDialogPremiumGacha:m_kIconGroupList_4=4", "AfTutorialGacha/m_kDialogPremiumGacha:m_kIconGroupList_5=5",
			"AfTutorialGacha/m_kDialogPremiumGacha:m_kIconGroupList_6=6", "AfTutorialGacha/m_kDialogPremiumGacha:m_kIconGroupList_7=7", "AfTutorialGacha/m_kDialogPremiumGacha:m_kIconGroupList_8=8",
			"AfTutorialGacha/m_kDialogPremiumGacha:m_kIconGroupList_9=9",
			"AfTutorialGacha/m_kDialogPetInfo=", "AfTutorialGacha/m_kDialogPetInfo=TweenAlpha>AfTutorialGacha/m_kDialogPetInfo.FinishedShowAni",
			"AfTutorialGacha/m_kDialogPetInfo/ABtnLabel_OK=UIButtonMessage>AfTutorialGacha/m_kDialogPetInfo.OnOkBtnClick",
			"AfTutorialEnhance/m_kDialogInventoryMenu=", "AfTutorialEnhance/m_kDialogItemList=", "AfTutorialEnhance/m_kDialogSynthesis=", "AfTutorialEnhance/m_kDialogMateriaList=",
			"AfTutorialEnhance/m_kDialogInventoryMenu/AniGroup1=TweenPosition>AfTutorialEnhance/m_kDialogInventoryMenu.OnFinishedAniGroup",
			"AfTutorialEnhance/m_kItemEnhanceBtn=AfUIButtonMessage_Index>AfTutorialEnhance/m_kDialogInventoryMenu.OnMenuBtn#2",
			"AfTutorialEnhance/m_kDialogItemList/AniGroup2=TweenPosition>AfTutorialEnhance/m_kDialogItemList.FinishedAniGroup2",
			"AfTutorialEnhance/m_kItemListIcon_1=UIButtonMessage>AfTutorialEnhance/m_kItemListIcon_1.OnBtnClick",
			"AfTutorialEnhance/m_kMatListIcon_0=UIButtonMessage>AfTutorialEnhance/m_kMatListIcon_0.OnBtnClick",
			"AfTutorialEnhance/m_kMatListIcon_2=UIButtonMessage>AfTutorialEnhance/m_kMatListIcon_2.OnBtnClick",
			"AfTutorialEnhance/m_kDialogSynthesis/AniGroup2=TweenPosition>AfTutorialEnhance/m_kDialogSynthesis.FinishedAni",
			"AfTutorialEnhance/m_kMatIcon_0=UIButtonMessage>AfTutorialEnhance/m_kDialogSynthesis.OnMateriaIconClick",
			"AfTutorialEnhance/m_kMatIcon_1=UIButtonMessage>AfTutorialEnhance/m_kDialogSynthesis.OnMateriaIconClick",
			"AfTutorialEnhance/m_kEnhanceBtn=UIButtonMessage>AfTutorialEnhance/m_kDialogSynthesis.OnSynthesisBtnClick",
			"AfTutorialEnhance/m_kDialogMateriaList/AniGroup2=TweenPosition>AfTutorialEnhance/m_kDialogMateriaList.FinishedAniGroup2",
			"AfTutorialEnhance/m_kMatOk_1=UIButtonMessage>AfTutorialEnhance/m_kDialogMateriaList.OnOkBtnClick",
			"AfTutorialEnhance/m_kDialogSynthesisReward=", "AfTutorialEnhance/m_kDialogSynthesisReward/AniGroup2=TweenPosition>AfTutorialEnhance/m_kDialogSynthesisReward.FinishedAniGroup2",
			"AfTutorialEnhance/m_kDialogSynthesisReward/Label_GetExp=AfUINumberAniContorl>AfTutorialEnhance/m_kDialogSynthesisReward.FinishedGetExpAni", "AfTutorialEnhance/m_kDialogSynthesisReward/ProgressBar_Exp=AfUIProgressBarAniContorl>AfTutorialEnhance/m_kDialogSynthesisReward.FinishedProgressBarAni",
			"AfTutorialEnhance/m_kDialogSynthesisReward/AImg_LvUp=TweenScale>AfTutorialEnhance/m_kDialogSynthesisReward.FinishedLvUpAni#0.3", "AfTutorialEnhance/m_kDialogSynthesisReward/Label_NextLvUpExp=AfUINumberAniContorl>AfTutorialEnhance/m_kDialogSynthesisReward.FinishedNextLvUpExpAni",
			"AfTutorialEnhance/m_kDialogSynthesisReward/ABtn_Skip=UIButtonMessage>AfTutorialEnhance/m_kDialogSynthesisReward.OnSkipBtnClick",
			"AfTutorialMain/m_kDialogNickName=", "AfTutorialMain/m_kDialogNickName/ABtnLabel_Ok=UIButtonMessage>AfTutorialMain/m_kDialogNickName.OnOkBtn",
			"AfDialoguerGui=AfDialoguerGui", "AfDialoguerGui/Tutorail_Camera/Anchor_Center/AfDialogTalk=" } },
		{ "AfMainLogic", new[] { "AfMainLogic=AfMainLogic" } },
	};

	// prefab (Resources path) -> what its file sets on the template (Wire, its root named as the path's last part)
	static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
	{
		{ "Prefabs/UI/Shop/AfDialogStamina", new[] { "AfDialogStamina/_aniGroup=TweenScale>AfDialogStamina.OnFinishedAniGroup",
			"AfDialogStamina/_btnOk=UIButtonMessage>AfDialogStamina.OnOkBtn", "AfDialogStamina/_btnCancel=UIButtonMessage>AfDialogStamina.OnCancelBtn" } },
		{ "Prefabs/UI/Shop/AfDialogInventory", new[] { "AfDialogInventory/_aniGroup=TweenScale>AfDialogInventory.OnFinishedAniGroup",
			"AfDialogInventory/_btnOk=UIButtonMessage>AfDialogInventory.OnOkBtn", "AfDialogInventory/_btnCancel=UIButtonMessage>AfDialogInventory.OnCancelBtn",
			"AfDialogInventory/_btnExpansion=UIButtonMessage>AfDialogInventory.OnExpansionBtn", "AfDialogInventory/_btnSell=UIButtonMessage>AfDialogInventory.OnSellBtn",
			"AfDialogInventory/_btnSynthesis=UIButtonMessage>AfDialogInventory.OnSynthesisBtn" } },
		{ "Prefabs/UI/Shop/AfDialogFriend", new[] { "AfDialogFriend/_aniGroup=TweenScale>AfDialogFriend.OnFinishedAniGroup",
			"AfDialogFriend/_btnOk=UIButtonMessage>AfDialogFriend.OnOkBtn", "AfDialogFriend/_btnCancel=UIButtonMessage>AfDialogFriend.OnCancelBtn" } },
		{ "Prefabs/UI/Shop/AfDialogJewel", new[] { "AfDialogJewel/ABtn_Back=UIButtonMessage>AfDialogJewel.OnBackBtn" } },
		{ "Prefabs/UI/Shop/AfDialogPopupBuyJewel", new[] { "AfDialogPopupBuyJewel=TweenScale>AfDialogPopupBuyJewel.FinishedHideAni",
			"AfDialogPopupBuyJewel/ABtnLabel_Ok=UIButtonMessage>AfDialogPopupBuyJewel.OnOkBtn" } },
		{ "Prefabs/UI/Shop/AfDialogBuyJewel", new[] { "AfDialogBuyJewel=TweenScale>AfDialogBuyJewel.OnFinishedAniGroup",
			"AfDialogBuyJewel/_btnOk=UIButtonMessage>AfDialogBuyJewel.OnOkBtn", "AfDialogBuyJewel/_btnCancel=UIButtonMessage>AfDialogBuyJewel.OnCancelBtn" } },
		{ "Prefabs/UI/AfUIControls/AfDialogEventPopup", new[] { "AfDialogEventPopup=TweenScale>AfDialogEventPopup.FinishedHideAni",
			"AfDialogEventPopup/ABtnLabel_Ok=UIButtonMessage>AfDialogEventPopup.OnOkBtn" } },
		{ "Prefabs/UI/Shop/AfDialogEventBuyJewel", new[] { "AfDialogEventBuyJewel=TweenScale>AfDialogEventBuyJewel.FinishedHideAni",
			"AfDialogEventBuyJewel/ABtnLabel_Ok=UIButtonMessage>AfDialogEventBuyJewel.OnOkBtn" } },
		{ "Prefabs/UI/AfUIControls/Banner", new[] { "Banner=AfUIButtonMessage_Index>Banner.OnBannerBtn#0" } },
		{ "Prefabs/UI/AfUIControls/AfStageBtnControl", new[] { "AfStageBtnControl/Btn=UIButtonMessage>AfStageBtnControl.OnBtnClick",
			"AfStageBtnControl/AImg_BG=UIButtonMessage>AfStageBtnControl.OnBtnClick" } },
		{ "Prefabs/UI/AfUIControls/AfHelpPetBtnControl", new[] { "AfHelpPetBtnControl/Btn=UIButtonMessage>AfHelpPetBtnControl.OnBtnClick",
			"AfHelpPetBtnControl/AImg_Icon=UIButtonMessage>AfHelpPetBtnControl.OnIconBtnClick" } },
		{ "Prefabs/UI/AfUIControls/AfRaidListControl", new[] { "AfRaidListControl=AfRaidControl",
			"AfRaidListControl/ABtnLabel_Creat=UIButtonMessage>AfRaidListControl.OnCreatBtn", "AfRaidListControl/ABtnLabel_Join=UIButtonMessage>AfRaidListControl.OnJoinBtn",
			"AfRaidListControl/ABtnLabel_Recruitment=UIButtonMessage>AfRaidListControl.OnRecruitmentBtn", "AfRaidListControl/ABtnLabel_PlayIng=UIButtonMessage>AfRaidListControl.OnPlayIngBtn",
			"AfRaidListControl/ABtnLabel_Reward=UIButtonMessage>AfRaidListControl.OnRewardBtn" } },
		{ "Prefabs/UI/AfUIControls/AImgBtn_ItemIcon", new[] { "AImgBtn_ItemIcon=AfUIItemIconBtnControl", "AImgBtn_ItemIcon/Btn=UIButtonMessage>AImgBtn_ItemIcon.OnBtnClickIndex" } },
		{ "Prefabs/UI/AfUIControls/AfEventZoneBtnControl", new[] { "AfEventZoneBtnControl/AImg_BG=UIButtonMessage>AfEventZoneBtnControl.OnBtnClick" } },
		{ "CameraPath/PetSkill_Ready", new[] { "PetSkill_Ready=CameraPathBezierAnimator", "PetSkill_Ready:bezier=PetSkill_Ready" } },
		{ "CameraPath/PetSkill_Start", new[] { "PetSkill_Start=CameraPathBezierAnimator", "PetSkill_Start:bezier=PetSkill_Start" } },
		{ "Prefabs/UI/AfUIControls/ENFORCE", new[] { "ENFORCE=UnityEngine.Animation>ENFORCE.ShowEnforce#1.5",
			"ENFORCE=AfSynthesisProductionControl", "ENFORCE:m_kMatList=5" } },
		{ "Prefabs/UI/AfUIControls/FX_EVOLUTION_SKY", new[] { "FX_EVOLUTION_SKY=AfEvolutionProductionControl", "FX_EVOLUTION_SKY:m_kMatList=5" } },
		{ "Prefabs/UI/AfUIControls/Gacha_BG_3D", new[] { "Gacha_BG_3D=UnityEngine.Animation>Gacha_BG_3D.ShowEnforce#2",
			"Gacha_BG_3D=UnityEngine.Animation>Gacha_BG_3D.OnFinishedSynthesisProduction#4" } },
	};

	// A reward scene (BattleReward, MultiReward): its logic's root and the dialogs both scenes hold
	// under it (the item list with its bonus boxes and OK, the base, the reward info, the rank-up, the
	// stage clear), then the scene's own lines
	static string[] Reward(string logic, params string[] own)
	{
		// '%' stands for the logic's name throughout. "%=%" comes first, so the logic's root
		// exists before the dialogs below are wired under it.
		string[] shared = { "%=%",
			"%/m_kDialogGetItemList=TweenScale>%/m_kDialogGetItemList.OnFinishedAni#0.3",
			"%/m_kDialogGetItemList/Img_NotIcon=TweenScale>%/m_kDialogGetItemList.OnFinishNotItem#0.3",
			"%/m_kDialogGetItemList/Base=TweenPosition>%/m_kDialogGetItemList.OnFinishedMoveAni#0.3",
			"%/m_kDialogGetItemList/AImg_BoundsBox0=TweenScale>%/m_kDialogGetItemList.OnFinishedShowBonusAni#0.3",
			"%/m_kDialogGetItemList/AImg_BoundsItemIcon0=TweenPosition>%/m_kDialogGetItemList.OnFinishedMoveBonusItemAni#0.3",
			"%/m_kDialogGetItemList/AImg_BoundsBox0=TweenPosition>%/m_kDialogGetItemList.OnFinishedMoveBonusBoxAni#0.3",
			"%/m_kDialogGetItemList/AImg_BoundsBox0=AfUIButtonMessage_Index>%/m_kDialogGetItemList.OnBonusBoxBtn#0",
			"%/m_kDialogGetItemList/AImg_BoundsBox1=AfUIButtonMessage_Index>%/m_kDialogGetItemList.OnBonusBoxBtn#1",
			"%/m_kDialogGetItemList/AImg_BoundsBox2=AfUIButtonMessage_Index>%/m_kDialogGetItemList.OnBonusBoxBtn#2",
			"%/m_kDialogGetItemList/ABtnLabel_Ok=UIButtonMessage>%/m_kDialogGetItemList.OnEndBtn",
			"%/m_kDialogBase=TweenScale>%/m_kDialogBase.Finished#0.3",
			"%/m_kDialogRewardInfo/Img_BG=TweenAlpha>%/m_kDialogRewardInfo.PlayGetCoinAni#0.3",
			"%/m_kDialogRewardInfo/Label_NextUp=TweenAlpha>%/m_kDialogRewardInfo.FinishRewardInfo#0.3",
			"%/m_kDialogRankUp/Img_BG=TweenScale>%/m_kDialogRankUp.FinishedBGAni#0.3",
			"%/m_kDialogRankUp/Label_Desc1=TweenAlpha>%/m_kDialogRankUp.FinishedDesc1Ani#0.3",
			"%/m_kDialogRankUp/Label_Desc2=TweenAlpha>%/m_kDialogRankUp.FinishedDesc2Ani#0.3",
			"%/m_kDialogStageClear/Img_BG=TweenAlpha>%/m_kDialogStageClear.FinishedBgAni#0.3",
			"%/m_kDialogStageClear/AImg_ItemIcon=TweenScale>%/m_kDialogStageClear.FinishedIconAni#0.3",
			"%/m_kDialogStageClear/Label_Desc=TweenAlpha>%/m_kDialogStageClear.FinishedDescAni#0.3" };
		// Every '%' is replaced, so no other text in these lines may contain one.
		// "%/m_kDialogBase=TweenScale>%/m_kDialogBase.Finished#0.3" becomes
		// "AfMultiRewardLogic/m_kDialogBase=TweenScale>AfMultiRewardLogic/m_kDialogBase.Finished#0.3".
		// The scene's own lines come last and may build further roots, such as MultiReward's
		// 3D_PetObject.
		return shared.Select(line => line.Replace("%", logic)).Concat(own).ToArray();
	}

	// A battle scene (Battle, MultiplayBattle, TutorialBattle): the scene's own lines, then the buttons
	// of the battle's UI (the player status' side steps and pet skills, the pause button, the pause
	// menu and the battle's option dialog)
	static string[] Battle(params string[] own)
	{
		// Every battle scene gets the same pause, option and status buttons, and only the roots
		// and their settings differ.
		string[] shared = {
			"Battle_UI/playerStatus/ABtn_LeftMove=UIButtonMessage>Battle_UI/playerStatus.OnLeftMoveBtn",
			"Battle_UI/playerStatus/ABtn_RightMove=UIButtonMessage>Battle_UI/playerStatus.OnRightMoveBtn",
			"Battle_UI/playerStatus/ABtn_Skill1=AfUIButtonMessage_Index>Battle_UI/playerStatus.OnSkillBtn#0",
			"Battle_UI/playerStatus/ABtn_Skill2=AfUIButtonMessage_Index>Battle_UI/playerStatus.OnSkillBtn#1",
			"Battle_UI/playerStatus/ABtn_Skill3=AfUIButtonMessage_Index>Battle_UI/playerStatus.OnSkillBtn#2",
			"Battle_UI/monsterStatus/AtlasBtn_Pause=UIButtonMessage>Battle_UI/monsterStatus.OnPauseBtn",
			"Battle_UI/pauseMenu/ABtnLabel_Continue=UIButtonMessage>Battle_UI/pauseMenu.OnContinueBtn",
			"Battle_UI/pauseMenu/ABtnLabel_GiveUp=UIButtonMessage>Battle_UI/pauseMenu.OnGiveUpBtn",
			"Battle_UI/pauseMenu/ABtnLabel_Option=UIButtonMessage>Battle_UI/pauseMenu.OnOptionBtn",
			"Battle_UI/optionMenu=TweenScale>Battle_UI/optionMenu.OnFinishedHideAni#0.3",
			"Battle_UI/optionMenu/ABtnLabel_Ok=UIButtonMessage>Battle_UI/optionMenu.OnOkBtn",
			"Battle_UI/optionMenu/ABtn_BGMOn=UIButtonMessage>Battle_UI/optionMenu.OnBGMClick",
			"Battle_UI/optionMenu/ABtn_BGMOff=UIButtonMessage>Battle_UI/optionMenu.OnBGMClick",
			"Battle_UI/optionMenu/ABtn_FXOn=UIButtonMessage>Battle_UI/optionMenu.OnFxClick",
			"Battle_UI/optionMenu/ABtn_FXOff=UIButtonMessage>Battle_UI/optionMenu.OnFxClick",
			"Battle_UI/optionMenu/ABtn_PushOn=UIButtonMessage>Battle_UI/optionMenu.OnPushClick",
			"Battle_UI/optionMenu/ABtn_PushOff=UIButtonMessage>Battle_UI/optionMenu.OnPushClick",
			"Battle_UI/optionMenu/ABtn_ElementOn=UIButtonMessage>Battle_UI/optionMenu.OnElementClick",
			"Battle_UI/optionMenu/ABtn_ElementOff=UIButtonMessage>Battle_UI/optionMenu.OnElementClick" };
		// The scene's own lines come first because they build Battle_UI and the managers. The
		// shared lines wire under Battle_UI and would find no root if they ran before it.
		return own.Concat(shared).ToArray();
	}

	// The battle preparation's five equipment pages (AfDialogBattleEquip's DragItem_0..4, each an
	// AfBattleEquipPageControl): the icons of each are buttons of the dialog
	static IEnumerable<string> EquipPages(string dialog)
	{
		// Each entry is "child.Function" with exactly one dot, split below into the icon's name
		// and the dialog function it sends.
		string[] icons = { "AImg_WeponIcon.OnPageWeaponBtn", "AImg_HeadIcon.OnPageHeadBtn", "AImg_BodyIcon.OnPageBodyBtn", "AImg_PantsIcon.OnPagePantsBtn",
			"AImg_PetIcon_1.OnPagePet_1Btn", "AImg_PetIcon_2.OnPagePet_2Btn", "AImg_HelperPetIcon.OnPageHelperPetBtn" };
		// The result is 5 pages times 7 icons, 35 lines. For page 2, "AImg_HeadIcon.OnPageHeadBtn"
		// becomes "<dialog>/DragItem_2/AImg_HeadIcon=UIButtonMessage><dialog>.OnPageHeadBtn".
		// Every icon targets the dialog, not its page. The lines are appended after DungeonList's
		// own lines, so the dialog's root is built before they are wired.
		return Enumerable.Range(0, 5).SelectMany(i => icons.Select(icon => dialog + "/DragItem_" + i + "/" + icon.Split('.')[0] + "=UIButtonMessage>" + dialog + "." + icon.Split('.')[1]));
	}

	// the prefab whose template is being wired, else null (the scene's objects)
	static GameObject s_kPrefab;

	/// <summary>
	/// The return value is 2 for an unknown option and 0 once the run has ended.
	/// </summary>
	static int Main(string[] args)
	{
		// int.MaxValue keeps "frames - Time.frameCount" positive for any realistic run, so the
		// player loop stops only when the game quits.
		int frames = int.MaxValue;
		// Without --data, everything the game saves goes to the same directory under the temp path
		// on every run.
		string data = Path.Combine(Path.GetTempPath(), "game-data");
		// --scene starts from another registered scene instead of DataDownLoad.
		string first = "DataDownLoad";
		var taps = new List<string>();
		// Options are read in pairs. A last option without a value is left out of the loop, so it
		// neither takes effect nor prints the usage.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			// A repeated --frames, --data or --scene keeps the last value, while taps, presses and
			// typings add up in order.
			switch (args[i])
			{
				// A value that is not a whole number throws here, before anything has been created
				// or loaded.
				case "--frames": frames = int.Parse(args[i + 1]); break;
				case "--data": data = args[i + 1]; break;
				case "--scene": first = args[i + 1]; break;
				case "--tap": taps.Add(args[i + 1]); break;
				// The kind of each step is kept as a first character in the single list, so --tap,
				// --press and --type steps stay in the order given. For the same reason a --tap
				// path that begins with '!' or '=' would be read as a press or a typing.
				case "--press": taps.Add("!" + args[i + 1]); break;
				case "--type": taps.Add("=" + args[i + 1]); break;
				// An unknown option prints the usage and ends with 2 before any scene is loaded.
				default: Console.Error.WriteLine("usage: host [--frames N] [--data DIR] [--scene NAME] [--tap PATH | --press PATH | --type PATH=TEXT]..."); return 2;
			}
		}
		// The data directory is created if absent, and an existing one with its contents is used
		// as it stands.
		Directory.CreateDirectory(data);
		// The full path fixes a relative --data against the working directory at start.
		Player.DataPath = Path.GetFullPath(data);

		foreach (var scene in Scenes)
		{
			string[] roots = scene.Value;
			string name = scene.Key;
			// Each callback keeps its own scene's name and lines, and the scene is built each time
			// it is loaded.
			Player.RegisterScene(name, () => { Console.WriteLine("host: scene " + name); Build(roots); });
		}
		Player.PrefabBuilt = (path, template) =>
		{
			// Only prefabs listed in Prefabs are wired, and any other template is left as
			// Player.PrefabBuilt gives it.
			if (!Prefabs.TryGetValue(path, out string[] lines)) return;
			// While s_kPrefab is set, Held resolves every path, receiver and value against the
			// template instead of the scene. It is cleared straight after so that scene lines look
			// up the scene again.
			s_kPrefab = template;
			// Prefab lines all go to Wire, even those without a slash, so in a prefab "Name="
			// would hide the template's root.
			foreach (string line in lines) { string[] parts = line.Split('='); Wire(parts[0], parts[1]); }
			s_kPrefab = null;
		};

		// The first scene is loaded only after every scene and the prefab callback are registered,
		// so its build and any prefab it loads are wired too.
		Application.LoadLevel(first);
		Player.Realtime = true;
		// Steps run one after another, and each waits for its own object before the next one is
		// considered.
		foreach (string tap in taps)
		{
			bool held = tap.StartsWith('!');
			// "=DownProgress/EditBox=abc" has its second '=' at index 21, so the path is
			// Substring(1, 20), "DownProgress/EditBox", and the text starts at 20 + 2 = 22, "abc".
			// Only the first '=' after the marker splits, so the text itself may contain '='. A
			// --type value without '=' gives IndexOf -1 and throws. For a press, TrimStart removes
			// every leading '!'.
			string path = tap.StartsWith('=') ? tap.Substring(1, tap.IndexOf('=', 1) - 1) : tap.TrimStart('!');
			// the finger comes down on a shown object, a second after it appears (a dialog's animation has ended by then)
			int shown = 0;
			// The short-circuit counts only frames in which the object is shown. The count is not
			// reset when it hides again, so the tap comes on the 61st shown frame, not necessarily
			// 61 frames in a row. The budget is the frames still left of --frames. When RunUntil
			// returns false, this tap and every later one are given up.
			if (!Player.RunUntil(() => Shown(path) && ++shown > 60, frames - Time.frameCount)) break;
			if (tap.StartsWith('='))
			{
				// the keyboard's text goes into the input (its label, where the code reads it)
				string text = tap.Substring(path.Length + 2);
				Console.WriteLine("host: type " + path + ": " + text);
				// Find sees only shown objects, and the wait above has just confirmed that this
				// one is shown.
				GameObject field = GameObject.Find(path);
				// Every UIInput below the field gets the text, but only the first UILabel found
				// does. Typing never sends OnClick or OnPress.
				foreach (UIInput input in field.GetComponentsInChildren<UIInput>()) input.text = text;
				field.GetComponentInChildren<UILabel>().text = text;
				// The --type entry is consumed here and never falls through to the tap code.
				continue;
			}
			Console.WriteLine("host: " + (held ? "press " : "tap ") + path);
			// the finger goes down (a frame sees the button down), then lifts: NGUI's OnClick
			GameObject tapped = GameObject.Find(path);
			Player.Press();
			// A plain tap runs exactly one frame between the finger going down and OnClick.
			Player.Step();
			if (held)
			{
				// held down a little over a second (a long press), then lifted: NGUI tells only a shown object
				tapped.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				// The 66 frames come on top of the single step above.
				Player.Run(66);
				// After the hold the object may have been destroyed or hidden by the game. Then it
				// gets neither OnPress false nor OnClick, and the next tap follows.
				if (tapped == null || !tapped.activeInHierarchy) continue;
				tapped.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			}
			// SendMessage reaches every component on the tapped object. An object without an
			// OnClick receiver is not an error.
			tapped.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		// After the last step, or after the steps are given up, the frames still left are run,
		// which with no --frames means until the game quits.
		Player.Run(frames - Time.frameCount);
		// This reports the frame reached and the scene then loaded, before the texts of the
		// labels.
		Console.WriteLine("host: " + Time.frameCount + " frames, scene " + Application.loadedLevelName);
		// what the screen shows at the end: the texts of the shown labels
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
			if (label.text.Length > 0) Console.WriteLine("host: shown " + label.name + ": " + label.text.Replace("\n", " "));
		// The exit code is 0 whether or not every step was given.
		return 0;
	}

	/// <summary>
	/// GameObject.Find also takes a path, but returns only an object that is active.
	/// </summary>
	static bool Shown(string path)
	{
		GameObject go = GameObject.Find(path);
		// activeInHierarchy also requires every parent to be shown, and a destroyed object
		// compares equal to null.
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// This builds one scene from its lines, in the order the lines are given.
	/// </summary>
	static void Build(string[] roots)
	{
		// MonoSingleton<> only serves to find the assembly that holds the game's code.
		var game = typeof(MonoSingleton<>).Assembly;
		foreach (string root in roots)
		{
			// Only the text up to a second '=' is kept as the value, so the lines must not hold
			// another '='.
			string[] parts = root.Split('=');
			// A line whose key has a slash or a colon wires something already built, and every
			// other line builds a root. "AfInventoryLogic:m_kPetCamera=3D_PetCamera" has no slash
			// but is still a wiring line. Lines run in array order, so a root must come before any
			// line that wires under it or names it as a receiver or value.
			if (parts[0].Contains('/') || parts[0].Contains(':')) { Wire(parts[0], parts[1]); continue; }
			var types = new List<Type>();
			// RemoveEmptyEntries turns "UI_Lobby=" into a root with no components at all. Several
			// components are written "Name=A,B" and are given to Player.Build together.
			foreach (string name in parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				// Names are looked up in the game's own assembly and must be full names with their
				// namespace, as in MultiplayBattle.AfBattleManager.
				Type t = game.GetType(name);
				// An unknown type is logged and left out, and the root is still built with the
				// rest, so the scene loads without that component rather than stopping.
				if (t == null) Debug.LogError("host: " + name + " is not in the build");
				else types.Add(t);
			}
			// Player.Build is called even with no types, which gives a bare named object.
			Player.Build(parts[0], types.ToArray());
		}
	}

	// An object the scene (or the prefab being wired) holds, shown or hidden (its Awake may have hidden
	// it): the root by name, then the path below it, as the scene file names it
	static GameObject Held(string path)
	{
		// The first segment names the root and the rest is a path below it, as in
		// "AfHome/m_kDialogHomeMain/ABtn_Notice".
		int slash = path.IndexOf('/');
		string name = slash < 0 ? path : path.Substring(0, slash);
		// GameObject.Find sees only active objects, so in a scene the root itself must be shown,
		// while objects below it are reached by transform.Find whether they are shown or not.
		// While a prefab is wired, only a first segment equal to the template's name resolves, and
		// the scene is never consulted. Any other first segment gives null.
		GameObject root = s_kPrefab == null ? GameObject.Find(name) : s_kPrefab.name == name ? s_kPrefab : null;
		// A path without a slash is the root itself. A missing root or a missing child gives null,
		// and Wire then fails on the first use of that object.
		return slash < 0 || root == null ? root : root.transform.Find(path.Substring(slash + 1))?.gameObject;
	}

	// What the scene sets on an object it holds: "path=Tween>receiver.Function[#seconds]" an idle
	// tween (of that duration) that tells the receiver its end, "path=UIButtonMessage>target.Function[#Trigger]" a button
	// (sending on a click, or on that trigger),
	// "path=AfUIButtonMessage_Index>target.Function#N" a button sending its index N,
	// "path=UIButtonMessage_Index>target.Function" a button sending the index the code gives it,
	// "path=AfUIProgressBarAniContorl>receiver.Function" an idle bar's (AfUINumberAniContorl: a number's)
	// animation that tells the receiver its end,
	// "path=UnityEngine.Animation>path.Function[#seconds]" an animation whose default clip sends the function at
	// that time (one line an event; the clip ends at its last),
	// "path:field=asset" a field holding an asset (Resources path), an object the scene holds, a
	// value (a number, true/false) or N objects (an array or list: children field/0 .. field/N-1, or the
	// objects below path that a comma-separated list names),
	// "path=" an object the scene holds hidden, "path=UnityEngine.Transform" one it holds shown (or
	// "path=Component" one holding that component, which wakes with the object)
	static void Wire(string path, string value)
	{
		// "obj:field" splits into the object's path and the field name. Only a line with exactly
		// one colon is read as a field line.
		string[] field = path.Split(':');
		// The object is resolved before the value is looked at, and every branch below uses it.
		GameObject go = Held(field[0]);
		// An empty value hides the object and sets nothing else. Only lines whose path has a slash
		// or colon reach this point from Build, so "3D_PetObject=" builds a shown root with no
		// components, while "AfMessengerLogic/m_kDialogWriteNote=" hides an object. Hiding first
		// does not stop later lines from wiring the same object, because Held also finds hidden
		// children.
		if (value.Length == 0) { go.SetActive(false); return; }
		if (field.Length == 2)
		{
			// Every MonoBehaviour on the object is tried, NGUI's included (UIGrid's cellWidth),
			// and each one that has a public field of that name gets the value. If none has it,
			// the line does nothing and no error is raised.
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			{
				System.Reflection.FieldInfo f = b.GetType().GetField(field[1]);
				if (f == null) continue;
				// Only primitive fields take the text as a value: "_startTutorialStep=12" gives
				// the int 12, "isMultiplay=true" gives the bool true, and "cellWidth=510" gives
				// 510f. A string field is not primitive and goes on to the scene lookup and then
				// Resources.Load.
				if (f.FieldType.IsPrimitive) f.SetValue(b, Convert.ChangeType(value, f.FieldType));
				else if (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
				{
					// the children themselves, or the component of the element type on each
					Type kType = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
					// The count form and the list form are both parsed, and bCount decides which
					// one is used.
					string[] kPaths = value.Split(',');
					// A value that parses as a whole number is a count, and anything else is a
					// comma-separated list of paths. With the count form,
					// "m_kDialogMultiRoom:m_kUserList=3" fills the field from
					// m_kDialogMultiRoom/m_kUserList/0, /1 and /2. With the list form,
					// "m_kDialogNormalZoneList:m_kZonePageList=AniGroup2/Page_1,AniGroup2/Page_2"
					// reads m_kDialogNormalZoneList/AniGroup2/Page_1 and then Page_2. A single
					// path that happens to be a number would be read as a count.
					bool bCount = int.TryParse(value, out int iCount);
					// "=0" gives an empty array or list.
					Array kHeld = Array.CreateInstance(kType, bCount ? iCount : kPaths.Length);
					for (int i = 0; i < kHeld.Length; ++i)
					{
						GameObject kChild = Held(field[0] + "/" + (bCount ? f.Name + "/" + i : kPaths[i]));
						// A GameObject element takes the child itself, and any other element type
						// takes that type's component on the child. The child must exist, since a
						// null child has no GetComponent to call.
						kHeld.SetValue(kType == typeof(GameObject) ? kChild : kChild.GetComponent(kType), i);
					}
					// The array built above is a real T[], so it serves as the IEnumerable<T> that
					// the List<T> constructor copies from. The same values thus go into an array
					// field or a list field.
					f.SetValue(b, f.FieldType.IsArray ? kHeld : Activator.CreateInstance(f.FieldType, kHeld));
				}
				else if (Held(value) is GameObject held)
				{
					// the scene's object stands there, not a child filled in for the field
					GameObject filled = f.GetValue(b) is Component kFilled ? kFilled.gameObject : f.GetValue(b) as GameObject;
					// The field may already hold an object filled in for it and named after it,
					// such as a child called m_kDialogEvolutionStoneDesc. It is destroyed so only
					// the named scene object is left in that role. An object with another name, or
					// the very object being set, is kept.
					if (filled != null && filled != held && filled.name == f.Name) UnityEngine.Object.DestroyImmediate(filled);
					f.SetValue(b, f.FieldType == typeof(GameObject) ? held : held.GetComponent(f.FieldType));
				}
				else f.SetValue(b, Resources.Load(value, f.FieldType));
			}
			// Field lines end here and never reach the component wiring below.
			return;
		}
		// Both marks are split at once.
		// "TweenScale>AfHome/m_kDialogHomeMain.OnFinishedDialogAni#0.3" gives the type, then
		// "AfHome/m_kDialogHomeMain.OnFinishedDialogAni", then "0.3". Because '#' is cut off
		// first, the dot in 0.3 never reaches the LastIndexOf('.') below.
		string[] message = value.Split('>', '#');
		// The type is looked up first in NGUI's assembly and then in the game's. GetComponent only
		// fetches a component the object already holds. Two lines of the same type on one object
		// wire the same component, and the later line's values win. Different types on one object
		// (AImg_BoundsBox0's TweenScale, TweenPosition and AfUIButtonMessage_Index) each get their
		// own line. When the object holds no such component, c is null and no branch below runs.
		Component c = go.GetComponent(typeof(UITweener).Assembly.GetType(message[0]) ?? typeof(MonoSingleton<>).Assembly.GetType(message[0]));
		// The receiver path is everything before the last dot, so a path may contain dots but a
		// function name may not. It is looked up while the line is wired, so its object must
		// already be built by an earlier root or line. A line without '>' leaves both receiver and
		// function null.
		GameObject receiver = message.Length >= 2 ? Held(message[1].Substring(0, message[1].LastIndexOf('.'))) : null;
		string function = message.Length >= 2 ? message[1].Substring(message[1].LastIndexOf('.') + 1) : null;
		// GetComponent returns the first UIButtonMessage on the object, and a line with "#Trigger"
		// adds a further one and wires that instead. The three cellPrefab/Btn lines therefore
		// leave one button sending OnBtnClickIndex on a click and two more for OnPress and
		// OnRelease. A trigger line only reaches this branch when the object already holds a
		// UIButtonMessage, because c comes from GetComponent and is never created here.
		if (c is UIButtonMessage button)
		{
			// "#Trigger": another message of the button, sent on that event (OnPress, OnRelease)
			if (message.Length > 2) { button = go.AddComponent<UIButtonMessage>(); button.trigger = Enum.Parse<UIButtonMessage.Trigger>(message[2]); }
			// Target and function are set on the button just added for a trigger line, or on the
			// first one otherwise.
			button.target = receiver; button.functionName = function;
		}
		else if (c is AfUIButtonMessage_Index indexed) { indexed.target = receiver; indexed.functionName = function; indexed.m_iIndex = int.Parse(message[2]); }
		else if (c is UIButtonMessage_Index indexButton) { indexButton.target = receiver; indexButton.functionName = function; }
		else if (c is AfUIProgressBarAniContorl bar) { bar.enabled = false; bar.eventReceiver = receiver; bar.callWhenFinished = function; }
		else if (c is AfUINumberAniContorl number) { number.enabled = false; number.eventReceiver = receiver; number.callWhenFinished = function; }
		else if (c is Animation animation)
		{
			// Invariant culture makes "0.3" read the same under any system locale. Without '#',
			// the event falls at time 0.
			float time = message.Length > 2 ? float.Parse(message[2], System.Globalization.CultureInfo.InvariantCulture) : 0f;
			// A clip is created only when the animation has none, so several lines on one object
			// add their events to the same clip.
			animation.clip ??= new AnimationClip();
			// Each line adds one event, and a line naming the same function again adds a second
			// event.
			animation.clip.AddEvent(new AnimationEvent { functionName = function, time = time });
			// The clip's length only grows, to the latest event. Gacha_BG_3D's events at 2 and 4
			// make it 4 long, and ENFORCE's single event at 1.5 makes it 1.5.
			animation.clip.length = Math.Max(animation.clip.length, time);
		}
		else if (c is UITweener tween) { tween.enabled = false; tween.eventReceiver = receiver; tween.callWhenFinished = function; if (message.Length > 2) tween.duration = float.Parse(message[2], System.Globalization.CultureInfo.InvariantCulture); }
	}
}
