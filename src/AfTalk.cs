/*
 * Controls a click-through talk dialog shown by an AfDialogTalk component inside the UI_Talk
 * object. Initialize has to run before any call that reaches _dialogTalk, including the click
 * handling in Update. Start(int) switches talk on and opens the first entry, Next advances
 * _talkNum within the loaded list, and End turns talk off and clears the list and counter. When
 * talk finishes by click, the delegate set through SetTalkOffDelegate is called.
 */
using UnityEngine;
using System.Collections;

public class AfTalk : MonoBehaviour {	

	//==========================================================
	// types
	//========================================================== 
	public enum eTalkType
	{
		eBattle = 1,
		eReward,
		eEnhance
	}
	
	private AfDialogTalk _dialogTalk;
	private AfTalkDataTable _talkTable;
	private int _talkNum;
	private ArrayList _currTalkList;
	private int _totalSpeak;
	private int _curSpeak;
	public bool _talkOn = false;
	private TalkOffFunc _talkOffFunc;

	//==========================================================
	void Start () 
	{
		
	}
	
	//==========================================================
	void Update () 
	{	
		// Clicks count only while talk is on and only after the dialog reports its text effect
		// finished, so a click during the effect is ignored.
		if(Input.GetMouseButtonDown(0) && _talkOn == true)
		{
			if(true == _dialogTalk.IsTextEffectEnd())
			{
				/// 말하기가 다 끝나지 않았으면 
				if(_curSpeak < _totalSpeak)
				{
					/// 다음 대사를 보여준다.
					AfTalkData data = GetTalkData(_talkNum);
					if(data != null)
					{
						SetTalkDialog(data);
					}
				}
				else
				{
					/// 그게 아니면 Talk을 끝낸다.
					_talkOn = false;
					// TalkOff runs before the delegate, so the callback sees _talkOn already false
					// and the dialog's TalkOff already called.
					TalkOff();
					if(_talkOffFunc != null)
					{
						_talkOffFunc();
					}
				}
			}
		}
	}

	public delegate void TalkOffFunc();
	
	public void SetTalkOffDelegate(TalkOffFunc func)
	{
		_talkOffFunc = func;
	}

	public void Initialize()
	{
		// Reuses a UI_Talk object already in the scene, or else instantiates the prefab from
		// Resources. The dialog must sit at the child path below; otherwise FindChild returns null
		// and this line throws.
		GameObject prefab = GameObject.Find("UI_Talk");
		if(prefab == null)
			prefab = Instantiate(Resources.Load("Prefabs/UI_Talk")) as GameObject;

		_dialogTalk = prefab.transform.FindChild("2D_Camera/Anchor_Center/AfDialogTalk").gameObject.GetComponent<AfDialogTalk>();
	}

	public void LoadTable()
	{	
		_talkTable = gameObject.GetComponent<AfTalkDataTable>();
		_talkTable.LoadTable();
	}

	public AfTalkData GetDirectTalkData(int talkIndex, int talkNum)
	{
		AfTalkData tdata = null;
		
		return tdata;
	}

	public ArrayList GetTalkList(int talkIndex)
	{
		ArrayList list = null;
		
		return list;
	}

	public AfTalkData GetTalkData(int num)
	{
		AfTalkData tdata = null;
		
		return tdata;
	}

	/// <summary>
	/// An overload of Unity's Start, not the parameterless message Unity calls by itself; it runs
	/// only when called explicitly.
	/// </summary>
	public void Start(int talkIndex)
	{	
		_talkOn = true;
		
		_currTalkList = GetTalkList(talkIndex);

		AfTalkData dirTalkData = GetDirectTalkData(talkIndex, _talkNum);
		AfDialogTalk.eTalkOption talkOption = GetTalkOption(dirTalkData);
		_dialogTalk.TalkStart(talkOption);
		SetTalkDialog(dirTalkData);
	}

	public void Next(int talkIndex)
	{
		_talkOn = true;
		_curSpeak = 0;
		// Without a loaded list, Next only resets _curSpeak and sets _talkOn. End clears the list,
		// so Next after End needs a new Start first.
		if(_currTalkList != null)
		{
			_talkNum ++;
			AfTalkData dirTalkData = GetDirectTalkData(talkIndex, _talkNum);
			AfDialogTalk.eTalkOption talkOption = GetTalkOption(dirTalkData);
			_dialogTalk.TalkStart(talkOption);
			SetTalkDialog(dirTalkData);
		}
	}

	private void SetTalkDialog(AfTalkData data)
	{

	}

	private AfDialogTalk.eTalkOption GetTalkOption(AfTalkData data)
	{
		AfDialogTalk.eTalkOption talkOpt = AfDialogTalk.eTalkOption.eTopLeft;

		return talkOpt;
	}

	public void TalkOn()
	{
		_dialogTalk.TalkOn();
	}

	public void TalkOff()
	{
		_dialogTalk.TalkOff();
	}

	public void End()
	{
		_dialogTalk.TalkEnd();
		_talkOn = false;
		_talkNum = 0;
		_currTalkList = null;
	}

	public void ShadowOnOff(bool on)
	{
		_dialogTalk.ShadowOnOff(on);
	}

	public void TweenAlpha()
	{
		_dialogTalk.SetTalkTweenAlpha();
	}

	public bool IsSpeakEnd()
	{
		return _dialogTalk.IsTextEffectEnd();
	}

	public void TalkEffectOff()
	{
		_dialogTalk.TalkEffectOff();
	}
}
