/*
 * Drives the evolution-stone inventory screen. After SetLogic stores the inventory logic, ShowUI
 * takes the stone dialog held by that logic, fills its element and normal stone icons from the
 * global inventory manager's lists, and plays its show animation. When that dialog finishes
 * hiding, control goes back to the inventory menu. The stone button handlers fill a separate
 * description dialog for one stone by index, and when that description hides, the stone dialog
 * sets its Android back button again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfEvolutionStone : MonoBehaviour
{
    private AfInventoryLogic 						m_kLogic;
	public AfDialogEvolutionStoneDesc 				m_kDialogEvolutionStoneDesc;

	/// <summary>
	/// Stores the logic only when both arguments are non-null; the protocol is checked but not
	/// kept, so a null in either leaves any earlier logic in place.
	/// </summary>
	public void SetLogic(AfInventoryLogic a_kLogic, AfInventoryProtocol a_kProtocol)
	{
		if(a_kLogic == null || a_kProtocol == null)
		{
			return;
		}
		m_kLogic = a_kLogic; 
    }

	/// <summary>
	/// Returns null when no logic is set or the logic has no stone dialog; otherwise it activates
	/// the dialog and calls SetUp first, so every caller gets a prepared dialog.
	/// </summary>
	AfDialogEvolutionStone GetDialogEvolutionStone()
	{

		AfDialogEvolutionStone kDialogEvolutionStone = null;

		if(m_kLogic == null)
		{
			return kDialogEvolutionStone;
		}

		if(m_kLogic.m_kDialogEvolutionStone != null)
		{
			kDialogEvolutionStone = m_kLogic.m_kDialogEvolutionStone;
			kDialogEvolutionStone.SetActive(true);
			kDialogEvolutionStone.SetUp();
		}

		return kDialogEvolutionStone;
	}

	public void ShowUI()
	{
		AfDialogEvolutionStone kDialogEvolutionStone = GetDialogEvolutionStone();

		if(kDialogEvolutionStone == null)
		{
			return;
		}

		kDialogEvolutionStone.SetActive(true);

		// Hiding this dialog will call OnFinishedHideAni, which reopens the inventory menu.
		kDialogEvolutionStone.HideAniDelegates(OnFinishedHideAni);
		
		List<AfEvolutionStoneData> kEvolutionElementStoneList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionElementStoneList();

		// Slot index matches list position, so the first element stone fills slot 0, the second
		// fills slot 1, and so on.
		for(int i=0; i<kEvolutionElementStoneList.Count; ++i)
		{
			AfEvolutionStoneData param = kEvolutionElementStoneList[i];

			kDialogEvolutionStone.SetElementIcon(i, 
				param.kIconName,
				param.kName,
				param.iCount,
                param.iNewCount);
		}

		List<AfEvolutionStoneData> kEvolutionNormalStoneList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionNormalStoneList();

		for(int i=0; i<kEvolutionNormalStoneList.Count; ++i)
		{
			AfEvolutionStoneData param = kEvolutionNormalStoneList[i];
			
			kDialogEvolutionStone.SetNormalIcon(i, 
			                                 param.kIconName,
			                                 param.kName,
			                                 param.iCount,
			                                 param.iNewCount);
		}
        
        kDialogEvolutionStone.ShowAni();
	}

    void OnFinishedHideAni()
    {
        m_kLogic.ShowInventoryMenu();
    }

    /// <summary>
    /// The index is a position in the normal stone list fetched here; an index at or past its Count
    /// throws. The click sound plays even when no description dialog is assigned.
    /// </summary>
    void OnNormalStoneBtn(int a_iIndex)
    {
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
		
		if(m_kDialogEvolutionStoneDesc == null)
			return;
		
		List<AfEvolutionStoneData> kEvolutionNormalStoneList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionNormalStoneList();

		m_kDialogEvolutionStoneDesc.SetActive(true);

		// When the description hides, OnFinishedEvolutionStoneDescHideAni restores the stone
		// dialog's back button.
		m_kDialogEvolutionStoneDesc.HideAniDelegates(OnFinishedEvolutionStoneDescHideAni);
		
		m_kDialogEvolutionStoneDesc.SetStoneName(kEvolutionNormalStoneList[a_iIndex].kName);
		
		m_kDialogEvolutionStoneDesc.SetStoneDesc(kEvolutionNormalStoneList[a_iIndex].kDesc);
		
		m_kDialogEvolutionStoneDesc.SetStoneCount(kEvolutionNormalStoneList[a_iIndex].iCount);
		
		m_kDialogEvolutionStoneDesc.SetIcon(kEvolutionNormalStoneList[a_iIndex].kIconName,
				kEvolutionNormalStoneList[a_iIndex].iType);
		
		m_kDialogEvolutionStoneDesc.ShowAni();
    }

    /// <summary>
    /// Same flow as OnNormalStoneBtn, but the index points into the element stone list.
    /// </summary>
    void OnElementStoneBtn(int a_iIndex)
    {
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);

		if(m_kDialogEvolutionStoneDesc == null)
			return;

		List<AfEvolutionStoneData> kEvolutionElementStoneList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionElementStoneList();
		
		m_kDialogEvolutionStoneDesc.SetActive(true);
		
		m_kDialogEvolutionStoneDesc.HideAniDelegates(OnFinishedEvolutionStoneDescHideAni);
		
		m_kDialogEvolutionStoneDesc.SetStoneName(kEvolutionElementStoneList[a_iIndex].kName);
		
		m_kDialogEvolutionStoneDesc.SetStoneDesc(kEvolutionElementStoneList[a_iIndex].kDesc);
		
		m_kDialogEvolutionStoneDesc.SetStoneCount(kEvolutionElementStoneList[a_iIndex].iCount);
		
		m_kDialogEvolutionStoneDesc.SetIcon(kEvolutionElementStoneList[a_iIndex].kIconName,
				kEvolutionElementStoneList[a_iIndex].iType);
		
		m_kDialogEvolutionStoneDesc.ShowAni();
    }

	void OnFinishedEvolutionStoneDescHideAni()
	{
		// Going through GetDialogEvolutionStone also reactivates the stone dialog and runs SetUp
		// again before its back button is set.
		AfDialogEvolutionStone kDialogEvolutionStone = GetDialogEvolutionStone();
		
		if(kDialogEvolutionStone == null)
		{
			return;
		}

		kDialogEvolutionStone.SetAndroidBackBtn();
    }
}
