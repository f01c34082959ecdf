using UnityEngine;

/// <summary>
/// Added to the home when it opens. A stage battle left unfinished (see AfSaveBattleState) is taken
/// up once: its equip page and helper are selected again and the player is sent to the dungeon
/// list at its zone and stage. Without one the home goes on through showNormalState.
/// </summary>
public class AfContinueSavedBattle : MonoBehaviour
{
	public delegate void Func();

	public Func showNormalState;

	void Start()
	{
		AfStageData kStage = null;
		AfZoneData kZone = null;
		if( AfSaveBattleState.HasSavedBattle() )
		{
			kStage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageData( AfSaveBattleState.GetStageIndex() );
			if( kStage != null )
			{
				kZone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData( kStage.m_iZoneIndex );
			}
		}

		int iEquipPage = AfSaveBattleState.GetEquipPage();
		AfHelperPetData kHelperPetData = AfSaveBattleState.GetHelperPetData();

		// 한 번만 이어간다
		AfSaveBattleState.Reset();
		Destroy( this );

		if( kZone == null )
		{
			if( showNormalState != null )
			{
				showNormalState();
			}
			return;
		}

		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iStageIndex = kStage.m_iIndex;
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData = kHelperPetData;
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipPage( iEquipPage );

		AfHome kHome = gameObject.GetComponent<AfHome>();
		kHome.StartCoroutine( kHome.ChangeDungeonList( kZone.m_iWorlIndex, kZone.m_iIndex ) );
	}
}
