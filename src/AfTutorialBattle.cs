/*
 * Runs a battle tutorial as a small state machine. StartTutorial moves from talk to guide, and
 * each left click in Update then advances one guide step, tweening panels in or out and toggling
 * the black shadow. Once the step value reaches the length of the guide's step array, Battle hides
 * the last guide and marks the tutorial action's talk as done. FeverTalk shows the fever dialog
 * and disables this component until the dialogue callback hides it and sets the same flag.
 */
using UnityEngine;


public class AfTutorialBattle : MonoBehaviour
{
	public GameObject _blackShadow;
	public AfDialogTutorialGuide _dialogGuide;
	public GameObject _feverDialog;
	public AfDialogMonsterInfo _dialogMonsterInfo;
	public GameObject _charHP;
	public GameObject _charElement;
	public GameObject _charElement1;
	public GameObject _charElement2;
	
	public GameObject _left;
	public GameObject _right;
	
	public enum eStep
	{
		eNone,
		eTalk,
		eGuide,
		eFever,
		eBattle
	}
	public eStep _step = eStep.eNone;
	
	public AfDialogTutorialGuide.eBattleStep _curGuide = AfDialogTutorialGuide.eBattleStep.e01;
	public AfDialogTutorialGuide.eBattleStep _oldGuide = AfDialogTutorialGuide.eBattleStep.e01;
	/// <summary>
	/// Clicks are only handled in eGuide, and Update does not run while FeverTalk has the component
	/// disabled.
	/// </summary>
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(_step == eStep.eGuide)
			{
				Guide();
			}
		}
	}
	
	public void StartTutorial()
	{
		_step = eStep.eTalk;
		dialogerCallBack();
	}
	
	void ShowShadow(bool a_bShow)
	{
		_blackShadow.SetActive(a_bShow);
	}
	
	/// <summary>
	/// Serves both StartTutorial and the fever dialogue's callback, so _step picks the branch. It
	/// also turns the component back on.
	/// </summary>
	private void dialogerCallBack()
	{
		base.enabled = true;
		if(_step == eStep.eTalk)
		{
			_step = eStep.eGuide;
			Guide();
		}
		else if(_step == eStep.eFever)
		{
			ShowShadow(false);
			_feverDialog.SetActive(false);
			
			MultiplayBattle.AfBattleTutorialAction kAction = MonoSingleton<MultiplayBattle.AfBattleManager>.Instance.GetAction<MultiplayBattle.AfBattleTutorialAction>();
			kAction.isDoneTutorialTalk = true;
		}
	}
	
	public void FeverTalk()
	{
		_step = eStep.eFever;
		ShowShadow(true);
		Dialoguer.StartDialogue( DialoguerDialogues.Fever, new DialoguerCallback(dialogerCallBack) );
		_feverDialog.SetActive(true);
		
		// Keeps Update from taking clicks until dialogerCallBack re-enables the component.
		base.enabled = false;
	}
	
	private void Guide()
	{
		// The array length is cast to the enum, so the step's numeric value works as an index into
		// _battleStep.
		if(_curGuide >= (AfDialogTutorialGuide.eBattleStep)_dialogGuide._battleStep.Length)
		{
			_step = eStep.eBattle;
			Battle();
		}
		
		// Hides the previous guide, or keeps it shown when it equals the current one, as on the
		// first call when both are e01.
		_dialogGuide.BattleGuid(_oldGuide, _curGuide == _oldGuide);
		_dialogGuide.BattleGuid(_curGuide, true);
		switch (_curGuide)
		{
		case AfDialogTutorialGuide.eBattleStep.e01:
			ShowShadow(true);
			_dialogMonsterInfo.GetComponent<TweenPosition>().Play(true);
			break;
		case AfDialogTutorialGuide.eBattleStep.e02:
			_dialogMonsterInfo.GetComponent<TweenPosition>().Play(false);
			

			_charHP.GetComponent<TweenPosition>().Play(true);
			_charElement.GetComponent<TweenPosition>().Play(true);
			_charElement1.GetComponent<TweenPosition>().Play(true);
			_charElement2.GetComponent<TweenPosition>().Play(true);
			break;
		case AfDialogTutorialGuide.eBattleStep.e03:
			_charElement.GetComponent<TweenPosition>().Play(false);
			_charElement1.GetComponent<TweenPosition>().Play(false);
			_charElement2.GetComponent<TweenPosition>().Play(false);
			_charHP.GetComponent<TweenPosition>().Play(false);
			
			_left.GetComponent<TweenPosition>().Play(true);
			_right.GetComponent<TweenPosition>().Play(true);
			break;
		case AfDialogTutorialGuide.eBattleStep.e04:
			_left.GetComponent<TweenPosition>().Play(false);
			_right.GetComponent<TweenPosition>().Play(false);
			
			break;
		case AfDialogTutorialGuide.eBattleStep.e05:
			ShowShadow(false);
			break;
		}
		
		_oldGuide = _curGuide;
		// Enum arithmetic moves to the next numeric value.
		_curGuide = _curGuide + 1;
	}
	
	private void Battle()
	{
		_step = eStep.eBattle;
		// gui 삭제
		_dialogGuide.BattleGuid(_oldGuide, false);
		MultiplayBattle.AfBattleTutorialAction kAction = MonoSingleton<MultiplayBattle.AfBattleManager>.Instance.GetAction<MultiplayBattle.AfBattleTutorialAction>();
		kAction.isDoneTutorialTalk = true;
	}
}
