/*
 * Runs a scripted inventory tutorial as a chain of steps, each cloning a real UI element onto the
 * lobby's black overlay dialog. TutorialStart shows the overlay and step 2. ShowTutorialTalk plays
 * a dialogue whose callback opens step 3, and each later tap removes its step's clone and opens
 * the next: pet icons, equipment icons, auto setting, then a second dialogue and the dungeon
 * button. Every step hides the original, gives the clone a fixed name so the hiding pass can find
 * it, and redirects its button message to a handler here. The shared m_bClick flag drops repeated
 * taps: a handler sets it, and showing the next step clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AfTutorialStartInventoryLogic : MonoBehaviour
{
	/// <summary>
	/// Supplies the menu and equip dialogs that the steps clone from, and receives the forwarded
	/// inventory selection. It is dereferenced without a null check, so SetLogic has to run before
	/// TutorialStart.
	/// </summary>
	private AfInventoryLogic m_kMainLogic;

	/// <summary>
	/// Tap guard: a handler sets it as soon as it accepts a tap, so repeat taps in the same step
	/// return early; showing the next step clears it.
	/// </summary>
	private bool m_bClick;

	public AfDialogTutorialGuide m_kDialogTutorialGuide;

	public void SetLogic(AfInventoryLogic a_kLogic)
	{
		this.m_kMainLogic = a_kLogic;
	}

	public void TutorialStart()
	{
		// Clears the guard so the first equip tap is accepted.
		this.m_bClick = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtnTutorial(true);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		this.ShowStartTutorialGuide_2(true);
	}

	private void ShowStartTutorialGuide_2(bool a_bShow)
	{
		AfDialogInventoryMenu menu = this.m_kMainLogic.m_kDialogMenu;
		// If the menu dialog or the lobby component is missing, the whole step is skipped,
		// including its tutorial guide call.
		if (menu == null)
		{
			return;
		}
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component == null)
		{
			return;
		}
		GameObject gameObject = menu.transform.FindChild("AniGroup2/ABtnLabel_Equip").gameObject;
		// Hides the real button while the step shows and reactivates it on the hide pass, since
		// a_bShow is false then.
		gameObject.SetActive(!a_bShow);
		if (a_bShow)
		{
			// The clone is placed under the overlay, and NGUITools.SetLayer puts it and all its
			// children on layer 29. Its name is reset because Instantiate appends a suffix, and
			// the hide branch finds the clone by this exact name.
			GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject) as GameObject;
			NGUITools.SetLayer(gameObject2, 29);
			gameObject2.SetActive(true);
			gameObject2.layer = 29;
			gameObject2.name = "ABtnLabel_Equip";
			gameObject2.transform.parent = component.m_kDialogBlack.transform;
			gameObject2.transform.localPosition = new Vector3(0f, 250f, -10f);
			gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
			// Reuses the copied AfUIButtonMessage_Index but points it at this object, so a tap
			// reaches OnEquipBtn with the button's index.
			gameObject2.GetComponent<AfUIButtonMessage_Index>().target = base.gameObject;
			gameObject2.GetComponent<AfUIButtonMessage_Index>().functionName = "OnEquipBtn";
		}
		else
		{
			GameObject gameObject3 = component.m_kDialogBlack.transform.FindChild("ABtnLabel_Equip").gameObject;
			if (gameObject3 != null)
			{
				UnityEngine.Object.Destroy(gameObject3);
			}
		}
		// Each step ends by starting or stopping the matching guide step on the guide dialog, here
		// e02, to match a_bShow.
		this.m_kDialogTutorialGuide.StartTutorialGuid(AfDialogTutorialGuide.eStartTutorialStep.e02, a_bShow);
	}

	private void OnEquipBtn(int a_iIndex)
	{
		if (this.m_bClick)
		{
			return;
		}
		// Removes the clone and restores the real button before passing the index to the inventory
		// logic, then locks further taps until a later step clears the guard.
		this.ShowStartTutorialGuide_2(false);
		this.m_kMainLogic.OnSelectInventory(a_iIndex);
		this.m_bClick = true;
	}

	public void ShowTutorialTalk()
	{
		// The callback runs when the Dungeon_2 dialogue ends and continues the chain with step 3.
		Dialoguer.StartDialogue(DialoguerDialogues.Dungeon_2, new DialoguerCallback(this.OnFinishedStartTutorialTalk_2));
	}

	private void OnFinishedStartTutorialTalk_2()
	{
		this.m_bClick = false;
		this.ShowStartTutorialGuide_3(true);
	}

	private void ShowStartTutorialGuide_3(bool a_bShow)
	{
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component == null)
		{
			return;
		}
		AfDialogEquip equip = this.m_kMainLogic.m_kDialogEquip;
		if (equip == null)
		{
			return;
		}
		GameObject gameObject = equip.transform.FindChild("AniGroup2/Equip/Item_0/AImg_PetIcon_1").gameObject;
		gameObject.SetActive(!a_bShow);
		if (a_bShow)
		{
			this.m_bClick = false;
			GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject) as GameObject;
			NGUITools.SetLayer(gameObject2, 29);
			gameObject2.SetActive(true);
			gameObject2.layer = 29;
			gameObject2.name = "AImg_PetIcon_1";
			gameObject2.transform.parent = component.m_kDialogBlack.transform;
			gameObject2.transform.localPosition = new Vector3(-195f, 94f, -10f);
			gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
			// Adds a panel and an index button to the clone and stretches its collider to the
			// screen size, so a tap anywhere counts. It then disables every UIButtonMessage copied
			// from the original, so only the new button reaches this object.
			gameObject2.AddComponent<UIPanel>();
			gameObject2.AddComponent<AfUIButtonMessage_Index>();
			gameObject2.GetComponent<BoxCollider>().size = new Vector3((float)Screen.width, (float)Screen.height);
			gameObject2.GetComponent<AfUIButtonMessage_Index>().target = base.gameObject;
			gameObject2.GetComponent<AfUIButtonMessage_Index>().functionName = "OnPetIcon_1Btn";
			// Index 0 is sent to OnPetIcon_1Btn, which ignores it.
			gameObject2.GetComponent<AfUIButtonMessage_Index>().SetIndex(0);
			foreach (UIButtonMessage current in gameObject2.GetComponentsInChildren<UIButtonMessage>())
			{
				current.enabled = false;
			}
		}
		else
		{
			GameObject gameObject3 = component.m_kDialogBlack.transform.FindChild("AImg_PetIcon_1").gameObject;
			if (gameObject3 != null)
			{
				UnityEngine.Object.Destroy(gameObject3);
			}
		}
		this.m_kDialogTutorialGuide.StartTutorialGuid(AfDialogTutorialGuide.eStartTutorialStep.e03, a_bShow);
	}

	private void OnPetIcon_1Btn(int a_iIndex)
	{
		if (this.m_bClick)
		{
			return;
		}
		// Locks the guard first, then swaps step 3 for step 4; showing step 4 clears the guard
		// again.
		this.m_bClick = true;
		this.ShowStartTutorialGuide_3(false);
		this.ShowStartTutorialGuide_4(true);
	}

	private void ShowStartTutorialGuide_4(bool a_bShow)
	{
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component == null)
		{
			return;
		}
		AfDialogEquip equip = this.m_kMainLogic.m_kDialogEquip;
		if (equip == null)
		{
			return;
		}
		GameObject gameObject = equip.transform.FindChild("AniGroup2/Equip/Item_0/AImg_PetIcon_2").gameObject;
		gameObject.SetActive(!a_bShow);
		if (a_bShow)
		{
			this.m_bClick = false;
			GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject) as GameObject;
			NGUITools.SetLayer(gameObject2, 29);
			gameObject2.SetActive(true);
			gameObject2.layer = 29;
			gameObject2.name = "AImg_PetIcon_2";
			gameObject2.transform.parent = component.m_kDialogBlack.transform;
			// Same setup as step 3, but the clone sits 136 units lower (y -42 instead of 94).
			gameObject2.transform.localPosition = new Vector3(-195f, -42f, -10f);
			gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject2.AddComponent<UIPanel>();
			gameObject2.AddComponent<AfUIButtonMessage_Index>();
			gameObject2.GetComponent<BoxCollider>().size = new Vector3((float)Screen.width, (float)Screen.height);
			gameObject2.GetComponent<AfUIButtonMessage_Index>().target = base.gameObject;
			gameObject2.GetComponent<AfUIButtonMessage_Index>().functionName = "OnPetIcon_2Btn";
			gameObject2.GetComponent<AfUIButtonMessage_Index>().SetIndex(0);
			foreach (UIButtonMessage current in gameObject2.GetComponentsInChildren<UIButtonMessage>())
			{
				current.enabled = false;
			}
		}
		else
		{
			GameObject gameObject3 = component.m_kDialogBlack.transform.FindChild("AImg_PetIcon_2").gameObject;
			if (gameObject3 != null)
			{
				UnityEngine.Object.Destroy(gameObject3);
			}
		}
		this.m_kDialogTutorialGuide.StartTutorialGuid(AfDialogTutorialGuide.eStartTutorialStep.e04, a_bShow);
	}

	private void OnPetIcon_2Btn(int a_iIndex)
	{
		if (this.m_bClick)
		{
			return;
		}
		this.m_bClick = true;
		this.ShowStartTutorialGuide_4(false);
		this.ShowStartTutorialGuide_5(true);
	}

	private void ShowStartTutorialGuide_5(bool a_bShow)
	{
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component == null)
		{
			return;
		}
		AfDialogEquip equip = this.m_kMainLogic.m_kDialogEquip;
		if (equip == null)
		{
			return;
		}
		// Cleared on both the show and hide passes, so the guard is already false after
		// OnEquipItemBtn's hide, before step 6 opens.
		this.m_bClick = false;
		// The three lists are parallel by index: source icon, clone name and base y. Weapon, head,
		// body and pants have base y 200, 64, -72 and -208.
		List<GameObject> list = new List<GameObject>();
		List<float> list2 = new List<float>();
		List<string> list3 = new List<string>();
		list.Add(equip.transform.FindChild("AniGroup2/Equip/Item_0/AImg_WeponIcon").gameObject);
		list.Add(equip.transform.FindChild("AniGroup2/Equip/Item_0/AImg_HeadIcon").gameObject);
		list.Add(equip.transform.FindChild("AniGroup2/Equip/Item_0/AImg_BodyIcon").gameObject);
		list.Add(equip.transform.FindChild("AniGroup2/Equip/Item_0/AImg_PantsIcon").gameObject);
		list3.Add("AImg_WeponIcon");
		list3.Add("AImg_HeadIcon");
		list3.Add("AImg_BodyIcon");
		list3.Add("AImg_PantsIcon");
		list2.Add(200f);
		list2.Add(64f);
		list2.Add(-72f);
		list2.Add(-208f);
		// All four originals are toggled first; clones are then made or destroyed one by one.
		for (int i = 0; i < list.Count; i++)
		{
			list[i].SetActive(!a_bShow);
		}
		for (int j = 0; j < list.Count; j++)
		{
			if (a_bShow)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(list[j]) as GameObject;
				NGUITools.SetLayer(gameObject, 29);
				gameObject.SetActive(true);
				gameObject.layer = 29;
				gameObject.name = list3[j];
				gameObject.transform.parent = component.m_kDialogBlack.transform;
				// Clones stack in one column at x 195, each raised 30 from its base; for example,
				// the head sits at 64 + 30 = 94.
				gameObject.transform.localPosition = new Vector3(195f, list2[j] + 30f, -10f);
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				UIButtonMessage[] componentsInChildren = gameObject.GetComponentsInChildren<UIButtonMessage>();
				for (int k = 0; k < componentsInChildren.Length; k++)
				{
					UIButtonMessage uIButtonMessage = componentsInChildren[k];
					uIButtonMessage.enabled = false;
				}
				// Only the weapon clone gets a screen-sized collider. The other three keep their
				// size, but their collider centre z is multiplied by j + 1; for example, pants (j
				// = 3) end up at four times their original z.
				if (j == 0)
				{
					gameObject.GetComponent<BoxCollider>().size = new Vector3((float)Screen.width, (float)Screen.height);
				}
				else
				{
					Vector3 center = gameObject.GetComponent<BoxCollider>().center;
					center.z *= (float)(j + 1);
					gameObject.GetComponent<BoxCollider>().center = center;
				}
				gameObject.AddComponent<UIPanel>();
				gameObject.AddComponent<AfUIButtonMessage_Index>();
				gameObject.GetComponent<AfUIButtonMessage_Index>().target = base.gameObject;
				gameObject.GetComponent<AfUIButtonMessage_Index>().functionName = "OnEquipItemBtn";
				// All four clones call OnEquipItemBtn with index 0, so tapping any of them moves
				// on to step 6.
				gameObject.GetComponent<AfUIButtonMessage_Index>().SetIndex(0);
			}
			else
			{
				GameObject gameObject2 = component.m_kDialogBlack.transform.FindChild(list3[j]).gameObject;
				if (gameObject2 != null)
				{
					UnityEngine.Object.Destroy(gameObject2);
				}
			}
		}
		this.m_kDialogTutorialGuide.StartTutorialGuid(AfDialogTutorialGuide.eStartTutorialStep.e05, a_bShow);
	}

	private void OnEquipItemBtn(int a_iIndex)
	{
		if (this.m_bClick)
		{
			return;
		}
		this.m_bClick = true;
		this.ShowStartTutorialGuide_5(false);
		this.ShowStartTutorialGuide_6(true);
	}

	private void ShowStartTutorialGuide_6(bool a_bShow)
	{
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component == null)
		{
			return;
		}
		AfDialogEquip equip = this.m_kMainLogic.m_kDialogEquip;
		if (equip == null)
		{
			return;
		}
		GameObject gameObject = equip.transform.FindChild("AniGroup2/Btn/ABtnLabel_AutoSetting").gameObject;
		gameObject.SetActive(!a_bShow);
		if (a_bShow)
		{
			this.m_bClick = false;
			GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject) as GameObject;
			NGUITools.SetLayer(gameObject2, 29);
			gameObject2.SetActive(true);
			gameObject2.layer = 29;
			gameObject2.name = "ABtnLabel_AutoSetting";
			gameObject2.transform.parent = component.m_kDialogBlack.transform;
			gameObject2.transform.localPosition = new Vector3(200f, 355f, -10f);
			gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
			// This clone keeps its plain UIButtonMessage, retargeted to OnAutoSettingBtn, which
			// takes no index.
			gameObject2.GetComponent<BoxCollider>().size = new Vector3((float)Screen.width, (float)Screen.height);
			gameObject2.GetComponent<UIButtonMessage>().target = base.gameObject;
			gameObject2.GetComponent<UIButtonMessage>().functionName = "OnAutoSettingBtn";
		}
		else
		{
			GameObject gameObject3 = component.m_kDialogBlack.transform.FindChild("ABtnLabel_AutoSetting").gameObject;
			if (gameObject3 != null)
			{
				UnityEngine.Object.Destroy(gameObject3);
			}
		}
		this.m_kDialogTutorialGuide.StartTutorialGuid(AfDialogTutorialGuide.eStartTutorialStep.e06, a_bShow);
	}

	private void OnAutoSettingBtn()
	{
		if (this.m_bClick)
		{
			return;
		}
		this.m_bClick = true;
		this.ShowStartTutorialGuide_6(false);
		// Step 6 is removed before the Dungeon_3 dialogue plays; that dialogue's callback opens
		// step 7.
		Dialoguer.StartDialogue(DialoguerDialogues.Dungeon_3, new DialoguerCallback(this.OnFinishedStartTutorialTalk_3));
	}

	private void OnFinishedStartTutorialTalk_3()
	{
		// Shows step 7, then starts a coroutine on the global network object. The request is built
		// from the character's UID and fixed category and command values.
		this.ShowStartTutorialGuide_7(true);
		long uID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		int a_iCategory = 10;
		int a_iCommand = 1;
		base.StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendGarrezaHeliumSystem(uID, a_iCategory, a_iCommand, null));
	}

	private void ShowStartTutorialGuide_7(bool a_bShow)
	{
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component == null)
		{
			return;
		}
		// Unlike the earlier steps, this one checks the overlay itself and takes its originals
		// from the lobby menu rather than from m_kMainLogic.
		if (component.m_kDialogBlack == null)
		{
			return;
		}
		GameObject gameObject = component.m_kDialogLobbyMenu.transform.Find("Btn/ABtn_Dungeon").gameObject;
		GameObject gameObject2 = component.m_kDialogLobbyMenu.transform.Find("Img/AImg_Label_Dungeon").gameObject;
		gameObject.SetActive(!a_bShow);
		gameObject2.SetActive(!a_bShow);
		if (a_bShow)
		{
			this.m_bClick = false;
			// The button and label are cloned separately. The label sits 42 units below the
			// button, at z -20 against the button's -10.
			GameObject gameObject3 = UnityEngine.Object.Instantiate(gameObject) as GameObject;
			GameObject gameObject4 = UnityEngine.Object.Instantiate(gameObject2) as GameObject;
			NGUITools.SetLayer(gameObject3, 29);
			NGUITools.SetLayer(gameObject4, 29);
			gameObject3.SetActive(true);
			gameObject3.name = "ABtn_Dungeon";
			gameObject3.transform.parent = component.m_kDialogBlack.transform;
			gameObject3.transform.localPosition = new Vector3(-156f, -508f, -10f);
			gameObject3.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject4.SetActive(true);
			gameObject4.name = "AImg_Label_Dungeon";
			gameObject4.transform.parent = component.m_kDialogBlack.transform;
			gameObject4.transform.localPosition = new Vector3(-156f, -550f, -20f);
			gameObject4.transform.localScale = new Vector3(1f, 1f, 1f);
			// The index button is looked up among the clone's children and pointed at
			// OnDungeonBtn.
			gameObject3.GetComponentInChildren<AfUIButtonMessage_Index>().target = base.gameObject;
			gameObject3.GetComponentInChildren<AfUIButtonMessage_Index>().functionName = "OnDungeonBtn";
		}
		else
		{
			// Both clones are found by their fixed names and destroyed on the hide pass.
			GameObject gameObject5 = component.m_kDialogBlack.transform.FindChild("ABtn_Dungeon").gameObject;
			if (gameObject5 != null)
			{
				UnityEngine.Object.Destroy(gameObject5);
			}
			GameObject gameObject6 = component.m_kDialogBlack.transform.FindChild("AImg_Label_Dungeon").gameObject;
			if (gameObject6 != null)
			{
				UnityEngine.Object.Destroy(gameObject6);
			}
		}
		this.m_kDialogTutorialGuide.StartTutorialGuid(AfDialogTutorialGuide.eStartTutorialStep.e07, a_bShow);
	}

	private void OnDungeonBtn(int a_iIndex)
	{
		// The lobby lookup runs before the guard, so a missing lobby leaves the guard and step 7
		// untouched.
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component == null)
		{
			return;
		}
		if (this.m_bClick)
		{
			return;
		}
		this.m_bClick = true;
		this.ShowStartTutorialGuide_7(false);
		// Restores the real dungeon button, then forwards the clone's index to the lobby's menu
		// handler.
		component.OnMenuBtn(a_iIndex);
	}
}
