using UnityEngine;

/// <summary>
/// Drives a Dialoguer conversation on screen in one of two modes: the single talk window, or the
/// stage talk dialog with left and right portraits. Only one mode's handlers are registered at a
/// time.
/// </summary>
public class AfDialoguerGui : MonoBehaviour 
{
	private bool _dialogue;
		
	private GameObject _dialogTalk;
	private UILabel _textLabel;
	private UILabel _nametextLabel;
	
	// The current string that should end up in the window.
	private string _windowTargetText = string.Empty;
	
	// Counter for wheter a new character should be displayed in the window
	private int _textFrames = int.MaxValue;
	
	private AfTalkDataTable _talkTable;

	public AfDialogStageTalk m_kDialogStageTalk;
	private bool m_bStageTalk = false;
	private bool m_bStart = false;
	private int m_iStageIndex = 0;
	private int m_iLength = 0;

	private float m_fWaitStartTime = 0.0f;
	private float m_fWaitTime = 2.0f;

	#region Unity Implementation API	
	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		Dialoguer.Initialize();
	}
	
	// Start is called just before any of the Update methods is called the first time.
	void Start () 
	{
		addDialoguerEvents();
	
		_dialogTalk = transform.FindChild("Tutorail_Camera/Anchor_Center/AfDialogTalk").gameObject;
		_textLabel = _dialogTalk.transform.FindChild("3 Talk").gameObject.GetComponent<UILabel>();
		_nametextLabel = _dialogTalk.transform.FindChild("Potrait/3 Name").gameObject.GetComponent<UILabel>();
		
		_talkTable = this.gameObject.GetComponent<AfTalkDataTable>();
		_talkTable.LoadTable();
	}
	
	// Update is called once per frame.
	void Update() 
	{			
		if (_dialogue == false)
		{
			return;
		}
		
		calculateText();

		// User clicked mouse button
		if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
		{
			string strText = string.Empty;
			if (m_bStageTalk == true)
			{
				strText = m_kDialogStageTalk.GetTalk();
			}
			else
			{
				strText = _textLabel.text;
			}
			// User has already got all the text so we open next phase.
			if(strText == _windowTargetText)
			{
				// Advancing is blocked until m_fWaitTime seconds after the last "index:5" phase;
				// with the default 2.0, a tap at 1.5 seconds after it does nothing.
				if (m_fWaitStartTime + m_fWaitTime < Time.time)
				{
					Dialoguer.ContinueDialogue(0);
				}
			}
			// If the window still has text animating we will set it to the end of the string immidiatly.
			else
			{
				if (m_bStageTalk == true)
				{
					m_kDialogStageTalk.SetTalk(_windowTargetText);
				}
				else
				{
					_textLabel.text = _windowTargetText;
				}
				// Keeps the reveal counter at the end so calculateText adds no more characters
				// after the jump.
				m_iLength = _windowTargetText.Length;
			}
		}		
	}
	#endregion Unity Implementation API
	
	#region Dialoguer Handling
	// Add event handlers to Dialoguer.
	// Remember to always do a ClearAll first, so you will not get double event handlers.
	public void addDialoguerEvents()
	{
		m_bStageTalk = false;

		// Clears all event handlers.
		Dialoguer.events.ClearAll();
		// Called everytime a dialoge begins.
		Dialoguer.events.onStarted += new DialoguerEvents.StartedHandler(onDialogueStartedHandler);		
		// Called everytime a dialoge is completed.
		Dialoguer.events.onEnded += new DialoguerEvents.EndedHandler(onDialogueEndedHandler);
		// Called everytime a new textphase is started.
		Dialoguer.events.onTextPhase += new DialoguerEvents.TextPhaseHandler(onDialogueTextPhaseHandler);
	}
	
	private void onDialogueStartedHandler()
	{				
		_dialogue = true;
		_dialogTalk.SetActive(true);
	}
	
	private void onDialogueEndedHandler()
	{			
		_dialogue = false;
		_dialogTalk.SetActive(false);
	}
	
	private void onDialogueInstantlyEndedHandler()
	{		
		_dialogue = false;
	}
	
	void onDialogueTextPhaseHandler(DialoguerTextData data)
	{
		m_iLength = 0;
		// Only this phase restarts the wait timer; every other phase keeps the previous start
		// time, which is 0 until index 5 is reached.
		if("index:5" == data.text)
		{
			m_fWaitStartTime = Time.time;
		}

		//text = 파라메타 필요로 인해 줄바꿈문자 / 내용index값으로 받아줄 데이터
		string strRemoveString = "index:";                  //제거할 문자열
		// Dialoguer text has the form "index:N"; after stripping the prefix the rest must be a
		// plain integer or Convert.ToInt32 throws.
		string strResult = data.text.Replace(strRemoveString,string.Empty); //주석(출력데이터)에서 index:문자열 삭제

		_textLabel.text = string.Empty;
		_nametextLabel.text = _talkTable.GetName( System.Convert.ToInt32( strResult ) );
		string strTalkText = _talkTable.GetText( System.Convert.ToInt32( strResult ) );

		_windowTargetText = string.Empty;
		float scaleX = Mathf.Abs( _textLabel.transform.localScale.x );
		// Wrapping is done up front so the letter-by-letter reveal already contains the final line
		// breaks and text does not reflow while typing. Width and height are divided by the label
		// scale because NGUI wraps in unscaled font units.
		_textLabel.font.WrapText( strTalkText, out _windowTargetText, _textLabel.lineWidth/scaleX, _textLabel.lineHeight/scaleX, _textLabel.maxLineCount, _textLabel.supportEncoding , _textLabel.symbolStyle );
	}
	#endregion Dialoguer Handling



	/// <summary>
	/// Switches to stage talk mode for the start or end talk of one stage. This must be called
	/// before the dialogue starts, since ClearAll drops the single window handlers.
	/// </summary>
	public void MultiTalkDialoguerEvents( bool a_bStart, int a_iStageIndex )
	{
		m_bStageTalk = true;
		m_bStart = a_bStart;
		m_iStageIndex = a_iStageIndex;

		// Clears all event handlers.
		Dialoguer.events.ClearAll();
		// Called everytime a dialoge begins.
		Dialoguer.events.onStarted += new DialoguerEvents.StartedHandler(onMultiTalkDialogueStartedHandler);		
		// Called everytime a dialoge is completed.
		Dialoguer.events.onEnded += new DialoguerEvents.EndedHandler(onMultiTalkDialogueEndedHandler);
		// Called everytime a new textphase is started.
		Dialoguer.events.onTextPhase += new DialoguerEvents.TextPhaseHandler(onMultiTalkDialogueTextPhaseHandler);
	}

	private void onMultiTalkDialogueStartedHandler()
	{
		_dialogue = true;
		m_kDialogStageTalk.SetActive( true );
	}
	
	private void onMultiTalkDialogueEndedHandler()
	{			
		_dialogue = false;
		m_kDialogStageTalk.SetActive( false );
	}
	
	private void onMultiTalkDialogueInstantlyEndedHandler()
	{		
		_dialogue = false;
	}
	
	void onMultiTalkDialogueTextPhaseHandler(DialoguerTextData data)
	{
		m_iLength = 0;
		
		//text = 파라메타 필요로 인해 줄바꿈문자 / 내용index값으로 받아줄 데이터
		string strRemoveString = "index:";                  //제거할 문자열
		string strResult = data.text.Replace( strRemoveString, string.Empty); //주석(출력데이터)에서 index:문자열 삭제
		int iIndex = int.Parse( strResult );

		AfStageTalkData kData = null;
		if( m_bStart == true )
		{
			kData = _talkTable.GetStartStageTalkData( m_iStageIndex, iIndex );
		}
		else
		{
			kData = _talkTable.GetEndStageTalkData( m_iStageIndex, iIndex );
		}

		// When no row exists for this index, the text from the previous phase stays as the target
		// and is wrapped again.
		if( kData != null )
		{
			if( kData._left == true )
			{
				m_kDialogStageTalk.ShowLeft( kData._image, kData._name );
			}
			else
			{
				m_kDialogStageTalk.ShowRight( kData._image, kData._name );
			}

			// For a country type other than KR, JP or EN the target text is left unchanged.
			if( MonoSingletonPersistent< AfGlobalData >.Instance.m_kGlobalVar.m_iCountryType == (int)eCountryType.eCT_Korea )
			{
				_windowTargetText = kData._KR;
			}
			else if( MonoSingletonPersistent< AfGlobalData >.Instance.m_kGlobalVar.m_iCountryType == (int)eCountryType.eCT_Japan )
			{
				_windowTargetText = kData._JP;
			}
			else if( MonoSingletonPersistent< AfGlobalData >.Instance.m_kGlobalVar.m_iCountryType == (int)eCountryType.eCT_Usa )
			{
				_windowTargetText = kData._EN;
			}

			m_kDialogStageTalk.SetTalk( string.Empty );
		}

		UILabel kLabel = m_kDialogStageTalk.Label_Talk.GetComponentInChildren< UILabel >();
		string strTalk = _windowTargetText;
		_windowTargetText = string.Empty;
		float scaleX = Mathf.Abs( kLabel.transform.localScale.x );
		kLabel.font.WrapText( strTalk, out _windowTargetText, kLabel.lineWidth/scaleX, kLabel.lineHeight/scaleX, kLabel.maxLineCount, kLabel.supportEncoding , kLabel.symbolStyle );
	}
		



	private void calculateText()
	{
		// We only calculate if we have some text who is not equal to the _windowTargetText.
		if(_windowTargetText == string.Empty || _textLabel.text == _windowTargetText)
		{
			return;
		}
		
		// One character is added every third frame: the counter counts 0, 1, 2, then resets.
		int nextCharacterFrames = 2;
			
		// Time to add new character
		if(_textFrames >= nextCharacterFrames)			
		{
			_textFrames = 0;
			
			// Avoid adding more character then the targetString contains.
			if(_windowTargetText.Length > m_iLength)
			{
				m_iLength++;
				string str = _windowTargetText.Substring( 0, m_iLength );
				if (m_bStageTalk == true)
				{
					m_kDialogStageTalk.SetTalk( str );
				}
				else
				{
					_textLabel.text = str;
				}
			}
		}
		// Just update frame counter.
		else
		{
			_textFrames += 1;
		}
		
	}
}
