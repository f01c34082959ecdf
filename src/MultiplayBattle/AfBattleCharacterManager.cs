using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PocketNet;

namespace MultiplayBattle
{
	/// <summary>
	/// 캐릭터 매니저
	/// Builds and keeps the characters of the battle: one unit a party member of the battle inventory
	/// (its player and pets, in slot order, the helper pet joining the local player's unit in a
	/// single-player battle) and the monsters of the main data, which wait hidden until their turn.
	/// The controllers and actions look the characters up here.
	/// </summary>
	public class AfBattleCharacterManager : MonoSingleton<AfBattleCharacterManager>
	{
		private const int VIEW_ID_UNIT = 10;
		private const int VIEW_ID_MONSTER = 1000;

		private List<AfBattlePlayerUnitObject> _units = new List<AfBattlePlayerUnitObject>();
		private List<GameObject> _monsters = new List<GameObject>();
		private int _currentMonster = 0;

		#region SETUP
		public IEnumerator Setup()
		{
			AfBattleManager manager = MonoSingleton<AfBattleManager>.Instance;
			AfBattleMainData mainData = manager.GetData<AfBattleMainData>();
			List<AfBattleInventoryData.OwnerInfo> owners = MonoSingletonPersistent<AfBattleInventoryData>.Instance.GetOwners();

			// The units exist before any character, because the player move controller reads its
			// slot and the party size.
			for (int i = 0; i < owners.Count; ++i)
			{
				GameObject unitObject = new GameObject("PlayerUnit" + owners[i].slot);
				unitObject.transform.parent = transform;
				AfBattlePlayerUnitObject unit = unitObject.AddComponent<AfBattlePlayerUnitObject>();
				unit.playerUID = owners[i].uid;
				unit.slot = owners[i].slot;
				_units.Add(unit);
			}

			for (int i = 0; i < owners.Count; ++i)
			{
				AfBattleInventoryData.OwnerInfo owner = owners[i];
				AfBattlePlayerUnitObject unit = _units[i];

				GameObject player = unit.AddPlayer();
				AfBattleCharacterData playerData = player.AddComponent<AfBattleCharacterData>();
				playerData.isAiPlayer = owner.isAiPlayer;
				playerData.SetupPlayer(owner.uid, owner.name, owner.rank, owner.fever);
				bool isOwner = IsMyUID(owner.uid) || owner.isAiPlayer;
				yield return StartCoroutine(SetupCharacter(player, owner.slot * VIEW_ID_UNIT, isOwner ? NetView.Relation.OwnerPlayer : NetView.Relation.ProxyPlayer));

				for (int j = 0; j < owner.pets.Length; ++j)
				{
					if (owner.pets[j] != null)
						yield return StartCoroutine(SetupPet(unit, owner.uid, owner.pets[j], j == 0 ? PetType.Player_1st : PetType.Player_2nd, isOwner));
				}

				if (IsMyUID(owner.uid) && mainData.helperPetData != null && mainData.helperPetData.m_kPetData != null)
				{
					PetType petType = mainData.helperPetData.m_type == HelperPetType.Friend ? PetType.Friend : PetType.Traveler;
					yield return StartCoroutine(SetupPet(unit, owner.uid, mainData.helperPetData.m_kPetData, petType, isOwner));
				}

				player.GetComponent<AfBattlePlayerUnitSkillController>().Setup(owner.uid);
			}

			for (int i = 0; i < mainData.monsterInfos.Count; ++i)
			{
				GameObject monster = new GameObject("Monster" + i);
				monster.transform.parent = transform;
				monster.AddComponent<AfBattleCharacterData>().SetupMonster(mainData.monsterInfos[i]);
				// Every client resolves the hits on the monsters (its own players' hits).
				yield return StartCoroutine(SetupCharacter(monster, VIEW_ID_MONSTER + i, NetView.Relation.OwnerPet));
				// 출현 연출까지 숨김
				monster.SetActive(false);
				_monsters.Add(monster);
			}
			_currentMonster = 0;

			SetTargets();

			DoAction_AllPlayerUnit((go) => go.GetComponent<AfBattleCharacterMoveController>().Reset());

			if (manager.isMultiplay)
			{
				AfDialogMultiUserInfoController userStatus = MonoSingleton<AfBattleUIManager>.Instance.userStatus;
				userStatus.Setup();
				for (int i = 0; i < _units.Count; ++i)
				{
					_units[i].player.AddComponent<AfBattleCharacterUserInfoUIController>().Setup(_units[i], i);
				}
				DoAction_AllPlayerUnit((go) =>
				{
					AfBattleCharacterSocketNetController network = go.GetComponent<AfBattleCharacterSocketNetController>();
					if (network.isOwner)
						network.SendSetupSync();
				});
			}
		}

		private IEnumerator SetupPet(AfBattlePlayerUnitObject unit, long uid, AfPetData petData, PetType petType, bool isOwner)
		{
			GameObject pet = unit.AddPet();
			AfBattleCharacterData data = pet.AddComponent<AfBattleCharacterData>();
			data.SetupPet(uid, petData, petType);
			data.owner = unit.player;
			yield return StartCoroutine(SetupCharacter(pet, unit.slot * VIEW_ID_UNIT + unit.pets.Count, isOwner ? NetView.Relation.OwnerPet : NetView.Relation.ProxyPet));
		}

		/// <summary>
		/// Gives a character whose data is set up its model, animator and every controller and
		/// action, in the order their Awake reads each other. In multiplay the view id is the same on
		/// every client: the unit's slot times VIEW_ID_UNIT plus 0 for the player and 1.. for its
		/// pets, VIEW_ID_MONSTER plus the order for the monsters.
		/// </summary>
		private IEnumerator SetupCharacter(GameObject go, int viewID, NetView.Relation relation)
		{
			AfBattleManager manager = MonoSingleton<AfBattleManager>.Instance;
			AfBattleCharacterData data = go.GetComponent<AfBattleCharacterData>();
			CharacterType type = data.status.type;
			bool isPlayer = type == CharacterType.Player;
			bool isPet = type == CharacterType.Pet;
			bool isMonster = !isPlayer && !isPet;

			AfBattleCharacterMotionData motionData = go.AddComponent<AfBattleCharacterMotionData>();
			motionData.Setup(MonoSingleton<AfBattleMotionTable>.Instance.GetMotions(data.status.aniTableID), data.status.swordTrailColor);

			AfBattleCharacterModelController modelController = go.AddComponent<AfBattleCharacterModelController>();
			yield return StartCoroutine(modelController.SetupBase());
			if (isPlayer)
				yield return StartCoroutine(modelController.SetupPlayerEquipment());
			else
				yield return StartCoroutine(modelController.SetupShader());
			modelController.SetupRigidbody(data.status.mass);

			AfBattleCharacterAniController aniController = go.AddComponent<AfBattleCharacterAniController>();
			yield return StartCoroutine(aniController.Setup());

			go.AddComponent<AfBattleCharacterStageBoundController>();
			AfBattleCharacterMoveController moveController;
			if (isPlayer)
				moveController = go.AddComponent<AfBattlePlayerMoveController>();
			else if (isPet)
				moveController = go.AddComponent<AfBattlePetMoveController>();
			else
				moveController = go.AddComponent<AfBattleMonsterMoveController>();
			if (manager.GetData<AfBattleResourceData>().movingEffect != null)
				moveController.AttachMovingEffect();
			if (isPet)
				((AfBattlePetMoveController)moveController).Setup(data.owner.GetComponent<AfBattleCharacterMoveController>().moveTransform);

			go.AddComponent<AfBattleCharacterInvincibleController>();
			go.AddComponent<AfBattleCharacterDpsController>().Setup(data.status.dps);
			go.AddComponent<AfBattleCharacterSoundController>();
			go.AddComponent<AfBattleCharacterEffectController>();
			go.AddComponent<AfBattleCharacterHudController>();
			go.AddComponent<AfBattleCharacterTrailController>().Setup(motionData.infos, modelController.modelObject, aniController.animator);
			if (isMonster)
				go.AddComponent<AfBattleCharacterStressController>();
			go.AddComponent<AfBattleCharacterTargetController>();

			// 몬스터와 펫, AI 플레이어는 AI 로 움직인다
			if (isMonster && manager.isMultiplay)
				go.AddComponent<AfBattleMultiplayMonsterAIController>();
			else if (!isPlayer || data.isAiPlayer)
				go.AddComponent<AfBattleCharacterAIController>();

			go.AddComponent<AfBattleCharacterSkillHitController>();
			go.AddComponent<AfBattleCharacterAttackController>();
			go.AddComponent<AfBattleCharacterDamageController>();
			go.AddComponent<AfBattleCharacterDamageAction>();
			go.AddComponent<AfBattleCharacterHealAction>();
			go.AddComponent<AfBattleCharacterIdleAction>();
			go.AddComponent<AfBattleCharacterBattlePauseAction>();
			go.AddComponent<AfBattleCharacterBattleStartAction>();
			go.AddComponent<AfBattleCharacterBattleWinAction>();
			go.AddComponent<AfBattleCharacterBattleLoseAction>();
			go.AddComponent<AfBattleCharacterRevivalAction>();

			if (isPlayer)
			{
				go.AddComponent<AfBattlePlayerFeverAction>();
				go.AddComponent<AfBattlePlayerUnitSkillController>();
			}
			else if (isPet)
			{
				go.AddComponent<AfBattlePetFeverAction>();
				go.AddComponent<AfBattlePetSkillAction>();
			}
			else
			{
				go.AddComponent<AfBattleMonsterFeverAction>();
				go.AddComponent<AfBattleMonsterSkillController>();
				go.AddComponent<AfBattleMonsterSkillAction>();
			}

			// 애니메이션 이벤트는 모델에서 받는다
			modelController.modelObject.AddComponent<AfBattleCharacterMecanimEventHandler>();

			if (manager.isMultiplay)
			{
				NetView view = go.AddComponent<NetView>();
				view.Id = viewID;
				view.CurrentRelation = relation;
				go.AddComponent<AfBattleCharacterSocketNetController>();
			}
		}

		/// <summary>
		/// The party faces the current monster, the pets follow their owners, and the monster goes
		/// for the local player (in multiplay the server picks its target).
		/// </summary>
		private void SetTargets()
		{
			GameObject monster = GetCurrentMonster();
			DoAction_AllPlayerUnit((go) => go.GetComponent<AfBattleCharacterTargetController>().SetTarget(monster));

			if (monster == null)
				return;

			AfBattleCharacterTargetController monsterTarget = monster.GetComponent<AfBattleCharacterTargetController>();
			AfBattlePlayerUnitObject myUnit = GetMyPlayerUnit();
			if (myUnit != null)
				monsterTarget.SetTarget(myUnit.player);
			else if (_units.Count > 0)
				monsterTarget.SetTarget(_units[0].player);
		}
		#endregion

		#region MONSTER
		public GameObject GetCurrentMonster()
		{
			if (_currentMonster < _monsters.Count)
				return _monsters[_currentMonster];
			return null;
		}

		public bool HasNextMonster()
		{
			return _currentMonster + 1 < _monsters.Count;
		}

		/// <summary>
		/// Moves on to the next monster and turns the party to it.
		/// </summary>
		public GameObject NextMonster()
		{
			if (_currentMonster < _monsters.Count)
				++_currentMonster;
			SetTargets();
			return GetCurrentMonster();
		}
		#endregion

		#region PLAYER UNIT
		public bool IsMyUID(long uid)
		{
			return uid == MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		}

		/// <summary>
		/// Null when the local player is not in the battle.
		/// </summary>
		public AfBattlePlayerUnitObject GetMyPlayerUnit()
		{
			return GetPlayerUnit(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID);
		}

		public AfBattlePlayerUnitObject GetPlayerUnit(long uid)
		{
			for (int i = 0; i < _units.Count; ++i)
			{
				if (_units[i].playerUID == uid)
					return _units[i];
			}
			return null;
		}

		public int GetPlayerUnitCount()
		{
			return _units.Count;
		}

		public short GetPlayerUnitSlot(long uid)
		{
			AfBattlePlayerUnitObject unit = GetPlayerUnit(uid);
			return unit == null ? (short)-1 : unit.slot;
		}

		/// <summary>
		/// The seat of a slot: its place among the units present, in slot order.
		/// </summary>
		public int GetPlayerSlotPos(short slot)
		{
			int pos = 0;
			for (int i = 0; i < _units.Count; ++i)
			{
				if (_units[i].slot < slot)
					++pos;
			}
			return pos;
		}

		public GameObject GetCharacterFromViewID(int viewID)
		{
			GameObject found = null;
			DoAction_AllPlayerUnit((go) => { if (IsViewID(go, viewID)) found = go; });
			for (int i = 0; i < _monsters.Count && found == null; ++i)
			{
				if (IsViewID(_monsters[i], viewID))
					found = _monsters[i];
			}
			return found;
		}

		private bool IsViewID(GameObject go, int viewID)
		{
			AfBattleCharacterSocketNetController network = go.GetComponent<AfBattleCharacterSocketNetController>();
			return network != null && network.viewID == viewID;
		}

		/// <summary>
		/// A member who left the multiplay battle: its unit goes, and a monster aiming at it turns to
		/// another player.
		/// </summary>
		public void LeftUserFromMultiplay(short slot)
		{
			MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(false, "LeftUserFromMultiplay", slot);

			AfBattlePlayerUnitObject unit = null;
			for (int i = 0; i < _units.Count; ++i)
			{
				if (_units[i].slot == slot)
					unit = _units[i];
			}
			if (unit == null)
				return;

			AfBattleCharacterUserInfoUIController userInfo = unit.player.GetComponent<AfBattleCharacterUserInfoUIController>();
			if (userInfo != null)
				userInfo.BattleOut();

			_units.Remove(unit);
			Destroy(unit.gameObject);

			GameObject monster = GetCurrentMonster();
			if (monster != null && _units.Count > 0)
			{
				AfBattleCharacterData monsterData = monster.GetComponent<AfBattleCharacterData>();
				if (monsterData.target == null || monsterData.target == unit.player)
					monster.GetComponent<AfBattleCharacterTargetController>().SetTarget(_units[0].player);
			}
		}
		#endregion

		#region ACTIONS
		/// <summary>
		/// Every player and pet, and the current monster.
		/// </summary>
		public void DoAction_AllCharacter(System.Action<GameObject> action)
		{
			DoAction_AllPlayerUnit(action);
			GameObject monster = GetCurrentMonster();
			if (monster != null)
				action(monster);
		}

		/// <summary>
		/// Every player and pet of every unit.
		/// </summary>
		public void DoAction_AllPlayerUnit(System.Action<GameObject> action)
		{
			for (int i = 0; i < _units.Count; ++i)
			{
				action(_units[i].player);
				for (int j = 0; j < _units[i].pets.Count; ++j)
					action(_units[i].pets[j]);
			}
		}

		public void DoAction_AllPlayer(System.Action<GameObject> action)
		{
			for (int i = 0; i < _units.Count; ++i)
				action(_units[i].player);
		}

		public void DoAction_AllPet(System.Action<GameObject> action)
		{
			for (int i = 0; i < _units.Count; ++i)
			{
				for (int j = 0; j < _units[i].pets.Count; ++j)
					action(_units[i].pets[j]);
			}
		}

		public void DoAction_AllPetInMyPlayerUnit(System.Action<GameObject> action)
		{
			AfBattlePlayerUnitObject unit = GetMyPlayerUnit();
			if (unit == null)
				return;
			for (int i = 0; i < unit.pets.Count; ++i)
				action(unit.pets[i]);
		}

		/// <summary>
		/// Hides every character but the two given (a pet skill shows only the pet and its target).
		/// </summary>
		public void HideOthers(GameObject shown, GameObject shownToo)
		{
			DoAction_AllCharacter((go) =>
			{
				if (go != shown && go != shownToo)
					go.GetComponent<AfBattleCharacterModelController>().Hide();
			});
		}

		/// <summary>
		/// A fallen monster stays hidden.
		/// </summary>
		public void ShowAllCharacters()
		{
			DoAction_AllCharacter((go) =>
			{
				AfBattleCharacterData data = go.GetComponent<AfBattleCharacterData>();
				if (data.isAlive || data.status.type == CharacterType.Player)
					go.GetComponent<AfBattleCharacterModelController>().Show();
			});
		}
		#endregion

		public void AllCleanup()
		{
			for (int i = 0; i < _units.Count; ++i)
			{
				if (_units[i] != null)
					Destroy(_units[i].gameObject);
			}
			for (int i = 0; i < _monsters.Count; ++i)
			{
				if (_monsters[i] != null)
					Destroy(_monsters[i]);
			}
			_units.Clear();
			_monsters.Clear();
			_currentMonster = 0;
		}
	}
}
