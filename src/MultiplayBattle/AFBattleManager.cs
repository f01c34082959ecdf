/*
 * Builds and tears down a battle scene. Start creates three child containers under this object,
 * and the Setup coroutine then releases lobby logic, creates the global UI and data when they are
 * missing, resets battle flags, prunes sounds, and adds data, resources, controllers, motion
 * tables and characters in order before starting the first battle. Other code reaches the
 * containers through GetController, GetAction and GetData. In multiplay, a server disconnect shows
 * a message box whose callback exits the scene, and LoadScene waits, runs AllCleanup and then
 * loads the next level.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
	public class AfBattleManager : MonoSingleton<AfBattleManager> {
		#region VARIABLES
		/// <summary>
		/// Containers created in Start, each holding components of one kind; they stay null if
		/// Start returns early, which OnApplicationPause and DisconnectedFromMultiplay check for.
		/// </summary>
		private GameObject controllers;
		private GameObject actions;
		private GameObject data;
		
		//BattleTest모드인가 구별하기 위한 변수 추가
		public bool isBattleTestMode = false;
		
		//튜토리얼 모드인가 구별하기 위한 변수 추가
		public bool isTutorialMode = false;
		
		public bool isMultiplay = false;
		
		/// <summary>
		/// Set by the first LoadScene call so that later calls return at once; only Start resets
		/// it.
		/// </summary>
		private bool _exitingScene;
		#endregion
		
		#region INITIALIZATION
		void Start() 
		{
			// Without an object named "_Battle_Manager_" in the scene, nothing is created and
			// Setup never runs.
			if(GameObject.Find("_Battle_Manager_") == null)
				return;

			controllers = new GameObject("Controllers");
			controllers.transform.parent = transform;
			
			actions = new GameObject("Actions");
			actions.transform.parent = transform;
			
			data = new GameObject("Data");
			data.transform.parent = transform;
			
			_exitingScene = false;
			
			StartCoroutine(Setup());
		}
		
		IEnumerator Setup()
		{
			// Lobby logic left over from the previous scene is released before battle setup
			// begins.
			GameObject temp = GameObject.Find("LobbyLogic");
			if (temp)
			{
				AfLobbyLogic kLobbyLogic = temp.GetComponent<AfLobbyLogic>();
				if (kLobbyLogic != null)
				{
					kLobbyLogic.Release();
				}
				
			}
			

			//GlobalUI가 없을경우 생성
			GameObject globalUI = GameObject.Find("Global_UI");
			
			// When Global_UI is missing, the UI prefab is loaded and placed at y -1000,
			// AfGlobalData is created if absent, test mode is set, and tables are loaded.
			if (globalUI == null)
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType = 1;
				
				ResourceRequest request = Resources.LoadAsync("Prefabs/Global_UI");
				yield return request;
				
				globalUI = Instantiate(request.asset, new Vector3(0.0f, -1000.0f, 0.0f), Quaternion.identity) as GameObject;
				globalUI.name = "Global_UI";
				globalUI.SetActive(true);
				
				if(!GameObject.Find("AfGlobalData"))
				{
					request = Resources.LoadAsync("Prefabs/AfGlobalData", typeof(GameObject));
					yield return request;
					
					GameObject globalData = Instantiate(request.asset) as GameObject;
					globalData.name = "AfGlobalData";	
				}
				
				isBattleTestMode = true;
				
				MonoSingletonPersistent<AfGlobalData>.Instance.LoadTable();
			}
			
			//튜토리얼 모드는 배틀 테스트도 아니고 멀티도 아님
			if(isTutorialMode)
			{
				// Tutorial mode takes precedence and also clears a test mode set just above.
				isBattleTestMode = false;
				isMultiplay = false;
			}
			
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bBattleGiveUp = false;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bBattleClear = false;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bMultiBattleClear = false;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bEventPopup = false;
			
			// Keeps the sounds listed for scene type 8 or 0 and releases the rest.
			MonoSingletonPersistent<AfSoundManager>.Instance.InitSoundManager(8);
			MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Clear();
						
			System.GC.Collect();
			
			MonoSingleton<AfBattleUIManager>.Instance.AllHideDialog();
			
			//멀티플레이 배틀일경우 지연 처리에 대한 대비 관련 Socket 로직 초기화
			if(isMultiplay)
			{		
				//멀티플레이어들과 접속 해제 처리				
				MonoSingletonPersistent<ClientSocketProcess>.Instance.onDisconnectedFromServer = OnDisconnectedFromMultiplay;
				// Both callbacks are hooked only in multiplay, and AllCleanup clears them under
				// the same flag.
				MonoSingletonPersistent<ClientSocketProcess>.Instance.onResponseEventLeftUser = MonoSingleton<AfBattleCharacterManager>.Instance.LeftUserFromMultiplay;	
			}
			
			yield return null;
			
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowImgRunLoadingUI();
			MonoSingletonPersistent<AfGlobalUI>.Instance.SetImgRunLoadingProgressBar(0.0f);
			
			AfSceneStateManager.SetSceneState(eSceneState.eSS_Loading);	
			
		    //배틀데이터 설정
			AfBattleMainData mainData = data.AddComponent<AfBattleMainData>();
			// Main data is set up before resources load; components go on the data container so
			// that GetData can find them.
			mainData.Setup();
			
			//리소스 로드
			AfBattleResourceData resourceData = data.AddComponent<AfBattleResourceData>();
			yield return StartCoroutine(resourceData.Load());
			
			data.AddComponent<AfBattleComboData>();
			data.AddComponent<AfBattleFeverData>();

			MonoSingletonPersistent<AfGlobalUI>.Instance.AddImgRunLoadingProgressBarRatio(0.1f);
			
		    //배틀 컨트롤러 추가
			controllers.AddComponent<AfBattleBgmController>();
			controllers.AddComponent<AfBattleInputController>();
			controllers.AddComponent<AfBattleTimeController>();
			controllers.AddComponent<AfBattleCutInController>();
			controllers.AddComponent<AfBattleFeverController>();
			controllers.AddComponent<AfBattleComboController>();
			controllers.AddComponent<AfBattleDropController>();
			controllers.AddComponent<AfBattleOptionMenuController>();
			controllers.AddComponent<AfBattleNetworkController>();

			// Motion tables load before character setup, and their GameObject is destroyed right
			// after, so character setup is the last step here that can read them.
			yield return StartCoroutine(MonoSingleton<AfBattleMotionTable>.Instance.LoadAllTable());

			//캐릭터 설정
			yield return StartCoroutine(MonoSingleton<AfBattleCharacterManager>.Instance.Setup());
			
			Destroy(MonoSingleton<AfBattleMotionTable>.Instance.gameObject);

			yield return null;

			//배틀 메인 로직에서 최종 셋업
			AfBattleMainController main = controllers.AddComponent<AfBattleMainController>();
			// The main controller is added only after the characters exist, and StartFirstBattle
			// runs after the loading UI is hidden.
			main.Setup();

			yield return null;

			controllers.AddComponent<AfBattleDebugController>();
				
			MonoSingletonPersistent<AfGlobalUI>.Instance.SetImgRunLoadingProgressBar(0.0f);
			
			//데이타 종료
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideImgRunLoadingUI();
			
			//배틀2 이벤트시작 : 배틀 시작
			//전투 준비가 완료된 시점에 AFBattleManager를 통해 배틀의 시작을 요청 
			main.StartFirstBattle();
		}
		
		public IEnumerator AllCleanup()
		{
			//멀티플레이 지연 처리에 대한 대비 관련 Socket 로직 초기화			
			if(isMultiplay)
			{
				MonoSingletonPersistent<ClientSocketProcess>.Instance.onDisconnectedFromServer = null;
				MonoSingletonPersistent<ClientSocketProcess>.Instance.onResponseEventLeftUser = null;
			}
			
			// Destroying the containers removes every controller, action and data component; Unity
			// finishes the destruction at the end of the frame, and the final yield waits past it.
			Destroy(actions);
			Destroy(controllers);
			Destroy(data);

			MonoSingleton<AfBattleCharacterManager>.Instance.AllCleanup();
			
			MonoSingletonPersistent<AfAssetBundleLoader>.Instance.Clear();
			MonoSingletonPersistent<AfEffectManager>.Instance.AllCleanup();
			MonoSingleton<AfCameraManager>.Instance.ResetCamera();
			
			MonoSingleton<AfCameraManager>.Instance.AllCleanup();
			
			// The socket singleton's GameObject is destroyed on every cleanup, not only in
			// multiplay.
			Destroy(MonoSingletonPersistent<ClientSocketProcess>.Instance.gameObject);
			
			System.GC.Collect();
			
			yield return null;
		}
		#endregion

		#region GETTER
		public T GetController<T>() where T : Component
		{
			// Returns null when the controller was never added.
			return controllers.GetComponent<T>();
		}

		public T GetAction<T>() where T : Component
		{
			// Unlike the other two getters, actions are created on first request.
			T component = actions.GetComponent<T>();
			if (component == null)
				component = actions.AddComponent<T>();

			return component;
		}

		public T GetData<T>() where T : Component
		{
			return data.GetComponent<T>();
		}

		#endregion

		#region PAUSE
		void OnApplicationPause(bool pause) {
		
			// The pause menu is shown only when all containers, the main controller, the main data
			// and a tutorial action component exist.
			if(controllers == null || data == null || actions == null)
				return;

			AfBattleMainController main = GetController<AfBattleMainController>();
			if(main == null)
				return;

			AfBattleMainData mainData = GetData<AfBattleMainData>();
			if(mainData == null)
				return;

			AfBattleTutorialAction tutorialAction = actions.GetComponent<AfBattleTutorialAction>();
			if(tutorialAction == null)
				return;

			MonoSingletonPersistent<AFServerLog>.Instance.EventLog( string.Format("Battle - OnApplicationPause({0})", pause ) );
			
			if( pause && mainData.isStartBattle // 전투가 시작된 후
				&& tutorialAction.isDoneTutorialTalk // 튜토리얼 대화 창이 없어졌을 때
				&& !isMultiplay ) // 멀티가 아닐 때
			{
				// 전투 때문에 막은 화면 풀어주기.
				if( mainData.doingSkillEvent )
					MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);

				// pause menu 출력
				main.ShowPauseMenu();
			}
		}
		#endregion
		
		#region ON DISCONNECTED FROM SERVER
		void OnDisconnectedFromMultiplay()
		{
			// Runs as the socket disconnect callback: it closes dialogs and message boxes,
			// unblocks input, and shows output string 10295 with DisconnectedFromMultiplay as the
			// callback.
			MonoSingletonPersistent<AFServerLog>.Instance.EventLog(string.Format("OnDisconnectedFromMultiplay"));
				
			MonoSingleton<AfBattleUIManager>.Instance.AllHideDialog();
				
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideAllMsgBox();
				
			MonoSingletonPersistent<AfBuyJewel>.Instance.HideAllDialog();
				
			MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput(false);
				
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10295), DisconnectedFromMultiplay);
		}
		
		void DisconnectedFromMultiplay()
		{
			// If the containers do not exist yet, the exit is retried one frame later through
			// WaitAndDisconnect, and this repeats until they exist.
			if (controllers == null || data == null || actions == null)
			{
				StartCoroutine(WaitAndDisconnect());
				return;
			}
			
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideImgRunLoadingUI();
			
			AfBattleMainController main = GetController<AfBattleMainController>();
			if (main != null)
			{
				// With a main controller the exit is left to it; otherwise this method does the
				// cleanup itself and loads the lobby after 1 second.
				main.ExitScene(eSceneState.eSS_BackToLobby);
			}
			else
			{
				MonoSingleton<AfBattleUIManager>.Instance.AllHideDialog();
				
				MonoSingletonPersistent<AfGlobalUI>.Instance.HideAllMsgBox();
				
				MonoSingletonPersistent<AfBuyJewel>.Instance.HideAllDialog();
				
				// WaitAndLoad waits with WaitForSeconds, which counts scaled time, so a time scale
				// of 0 would stall it.
				Time.timeScale = 1.0f;
				AfBattleBgmController bgm = GetController<AfBattleBgmController>();
				if (bgm != null)
				{
					bgm.StopAll();
				}
				else
				{
					// With no BGM controller, every loaded sound is stopped without a fade.
					MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll(0.0f);
				}
				
				AfSaveBattleState.Reset();
				
				//배틀중간에 빠져나감
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bBattleGiveUp = true;
				LoadScene(1.0f, "Lobby");
			}
		}
		
		IEnumerator WaitAndDisconnect()
		{
			yield return null;
			DisconnectedFromMultiplay();
		}
		#endregion

		#region SCENE LOADING
		public void LoadScene(float delay, string scene) 
		{
			// Once an exit is under way, later calls are ignored, so cleanup and level loading run
			// only once.
			if (_exitingScene)
				return;
			_exitingScene = true;
			StartCoroutine(WaitAndLoad(delay, scene));
		}
			
		IEnumerator WaitAndLoad(float delay, string scene) 
		{
			//AfGlobalUI ShowBlackLoading 처리
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
			
			// The delay runs with the black loading screen shown, and cleanup finishes before the
			// next level starts loading.
			yield return new WaitForSeconds(delay);
				
			yield return StartCoroutine(AllCleanup());
				
			StartCoroutine(LoadLevelAsync(scene));
		}

		IEnumerator LoadLevelAsync(string scene)
		{
			// Resets the time scale so the new scene starts at normal speed.
			Time.timeScale = 1.0f;
			
			AsyncOperation loadState = Application.LoadLevelAsync(scene);
			yield return loadState;
		}
		#endregion
	}
}
