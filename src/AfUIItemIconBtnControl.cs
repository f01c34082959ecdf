/*
 * Drives an item icon button built from NGUI widgets. Its setters fill the icon sprites, labels,
 * star row and badges. Its message handlers pass clicks and one-second long presses on to
 * configured objects through SendMessage. SetTarget and SetPressTarget rename the function called
 * by a UIButtonMessage under this object, so that it calls one of the OnBtnClick variants or
 * OnBtnPress defined here. After a long press fires, m_bSendBtnPress swallows the next click, and
 * while ShowReleaseBtn is in effect clicks go to ReleaseTarget instead of Target. Init must run
 * before Reset or ShowStar can touch any star.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AfUIItemIconBtnControl : MonoBehaviour
{
	/// <summary>
	/// Chooses what is sent with a message: eNomal sends this component, eIndex sends m_iIndex and
	/// eGameObject sends this game object. Release-mode clicks always send this component.
	/// </summary>
	public enum eButtonMsgType 
	{
		eNomal		= 0,
		eIndex		= 1,
		eGameObject	= 2,
	}
	
	public UILabel Equip;
	public UISlicedSprite Icon;
	public UISlicedSprite IconAttribute;
	public UISlicedSprite IconBG;
	public UISlicedSprite IconBG2;
	public UILabel Label0;
	public UILabel Label1;
	public UISlicedSprite Like;
	public UISlicedSprite New;
	public UISlicedSprite SkillUp;
	public UISlicedSprite PlusUp;
	public UISlicedSprite Number;	
	public UISlicedSprite Star0;	
	public UISlicedSprite Star1;	
	public UISlicedSprite Star2;	
	public UISlicedSprite Star3;	
	public UISlicedSprite Star4;	
	public UISlicedSprite Star5;
	public UILabel Release_Label;
	public UISlicedSprite Release_Img;
	
	/// <summary>
	/// Set by SetIcon and sent as the message argument in eIndex mode.
	/// </summary>
	public int m_iIndex;
	public string FunctionName = string.Empty;
	public GameObject Target;
	
	public string PressFunctionName = string.Empty;
	public GameObject PressTarget;
	
	public string ReleaseFunctionName = string.Empty;
	public GameObject ReleaseTarget;
	
	bool m_bInit;
	
	bool m_bBtnActive  = true;
	/// <summary>
	/// True from OnBtnPress until OnBtnRelease, or until OnBtnClickGameObject clears it; BtnPress
	/// fires only while it is still true.
	/// </summary>
	bool m_bBtnPress;
	/// <summary>
	/// Set once a long press has been sent, so that the click which follows is consumed instead of
	/// also being sent.
	/// </summary>
	bool m_bSendBtnPress;
	/// <summary>
	/// Set by OnDrag; a drag during the one-second wait stops the long press from firing.
	/// </summary>
	bool m_bDrag;
	
	/// <summary>
	/// While true, every click variant sends to ReleaseTarget instead of Target.
	/// </summary>
	bool m_bShowRelease;
	
	/// <summary>
	/// Stays empty until Init fills it in Star0..Star5 order, so before Init, Reset hides no stars
	/// and ShowStar returns early for any value above zero.
	/// </summary>
	List<UISlicedSprite> m_kStarList = new List<UISlicedSprite>();
	
	/// <summary>
	/// Chosen in SetPressTarget and read by BtnPress when the timer runs out.
	/// </summary>
	eButtonMsgType m_ePressMsgType;
	
	/// <summary>
	/// Safe to call more than once: the m_bInit guard stops the star list from filling twice, which
	/// would give it twelve entries.
	/// </summary>
	public void Init()
	{
		if(m_bInit)
			return;
		
		m_bInit = true;
		
		m_kStarList.Add(Star0);
		m_kStarList.Add(Star1);
		m_kStarList.Add(Star2);
		m_kStarList.Add(Star3);
		m_kStarList.Add(Star4);
		m_kStarList.Add(Star5);		
	}
	
	public void SetBtnActive(bool a_bActive)
	{
		m_bBtnActive = a_bActive;
	}
	
	public void SetReleaseTarget( GameObject a_GameObject, string a_kFunctionName )
	{
		ReleaseTarget = a_GameObject;
		ReleaseFunctionName = a_kFunctionName;
	}
	
	/// <summary>
	/// Only the first UIButtonMessage found (this object and its active children) whose trigger is
	/// OnClick is renamed. If none has that trigger, Target and FunctionName are still stored but
	/// nothing is rewired. eType is not stored; the handler name it selects fixes the argument
	/// type.
	/// </summary>
	public void SetTarget( GameObject a_GameObject, string a_kFunctionName,eButtonMsgType eType )
	{
		Target = a_GameObject;
		FunctionName = a_kFunctionName;
		
		UIButtonMessage[] kArray = GetComponentsInChildren<UIButtonMessage>();
		
		foreach( UIButtonMessage kScript in kArray )
		{
			if( kScript.trigger == UIButtonMessage.Trigger.OnClick )
			{
				switch(eType)
				{
					case eButtonMsgType.eNomal:
						kScript.functionName = "OnBtnClick";
						break;
						
					case eButtonMsgType.eIndex:
						kScript.functionName = "OnBtnClickIndex";
						break;
						
					case eButtonMsgType.eGameObject:
						kScript.functionName = "OnBtnClickGameObject";
						break;
				}				
				
				break;
			}
		}		
	}
	
	/// <summary>
	/// The press handler is always OnBtnPress; eType only decides which OnSendBtnPress variant
	/// BtnPress calls later. If no OnPress message is found, m_ePressMsgType keeps its old value.
	/// </summary>
	public void SetPressTarget( GameObject a_GameObject, string a_kFunctionName,eButtonMsgType eType )
	{
		PressTarget = a_GameObject;
		PressFunctionName = a_kFunctionName;
		
		UIButtonMessage[] kArray = GetComponentsInChildren<UIButtonMessage>();
		
		foreach( UIButtonMessage kScript in kArray )
		{
			if( kScript.trigger == UIButtonMessage.Trigger.OnPress )
			{
				kScript.functionName = "OnBtnPress";
				
				m_ePressMsgType = eType;
				break;
			}
		}		
	}
	
	/// <summary>
	/// Label0 and Label1 are used without a null check, so both must be assigned before this is
	/// called.
	/// </summary>
	public void ShowReleaseBtn()
	{
		m_bShowRelease = true;
		
		if(Release_Label != null)
		{
			Release_Label.gameObject.SetActive(true);
			
			// The caption is looked up by id in the global output word table.
			string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(119);
			
			Release_Label.text = kText;
		}
		
		Label0.gameObject.SetActive(false);
		Label1.gameObject.SetActive(false);
		
		if(Release_Img != null)
		{
			Release_Img.gameObject.SetActive(true);
		}
		
		if(Icon != null)
		{
			Icon.gameObject.SetActive(false);
		}
		
		if(IconAttribute != null)
		{
			IconAttribute.gameObject.SetActive(false);
		}
		
		if(IconBG != null)
		{
			IconBG.gameObject.SetActive(false);
		}
		
		if(IconBG2 != null)
		{
			IconBG2.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Label0 and Label1 are not shown again here; SetLabel0 and SetLabel1 turn them back on.
	/// </summary>
	public void HideReleaseBtn()
	{
		m_bShowRelease = false;
		
		if(Release_Label != null)
		{
			Release_Label.gameObject.SetActive(false);
		}
		
		if(Release_Img != null)
		{
			Release_Img.gameObject.SetActive(false);
		}
		
		if(Icon != null)
		{
			Icon.gameObject.SetActive(true);
		}
		
		if(IconAttribute != null)
		{
			IconAttribute.gameObject.SetActive(true);
		}
		
		if(IconBG != null)
		{
			IconBG.gameObject.SetActive(true);
		}
		
		if(IconBG2 != null)
		{
			IconBG2.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// GetComponentsInChildren without includeInactive skips inactive objects, so hidden badges or
	/// stars keep their old color.
	/// </summary>
	public void SetAllColor(Color a_kColor)
	{
		UIWidget[] kWidget = gameObject.GetComponentsInChildren<UIWidget>();
		
		foreach(UIWidget w in kWidget)
		{
			w.color = a_kColor;
		}
	}
	
	public void SetIconColor(Color a_kColor)
	{
		if(Icon != null)
		{
			Icon.color = a_kColor;
		}
		
		if(IconAttribute != null)
		{
			IconAttribute.color = a_kColor;
		}
		
		if(IconBG != null)
		{
			IconBG.color = a_kColor;
		}
		
		if(IconBG2 != null)
		{
			IconBG2.color = a_kColor;
		}
	}
	
	/// <summary>
	/// For example, iEquipType 5 loads PetIconAtlas and 3 falls through to ArmorIconAtlas. The
	/// attribute sprite is shown only for types 0, 4 and 5. IconBG comes from the utility lookup,
	/// and IconBG2 uses the caller's name as given.
	/// </summary>
	public void SetIcon(int a_iIndex, string a_kIconName, string a_kIconBgName, int iEquipType,int a_iGradeType,int a_iAttributeType)
	{
		m_iIndex	= a_iIndex;
		
		if(Icon != null)
		{
			if(iEquipType == 4 || iEquipType == 5)
				Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas", typeof(UIAtlas)) as UIAtlas;
			else if(iEquipType == 0)
				Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/WeaponIconAtlas", typeof(UIAtlas)) as UIAtlas;
			else if( iEquipType == 7 )
				Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
			else
				Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/ArmorIconAtlas", typeof(UIAtlas)) as UIAtlas;
			
			Icon.spriteName = a_kIconName;
		}
		
		if(IconBG != null)
		{
			IconBG.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBGName(iEquipType, a_iAttributeType);
		}
		
		if(IconBG2 != null)
		{
			IconBG2.spriteName = a_kIconBgName;			
		}
		
		if(IconAttribute != null)
		{
			IconAttribute.gameObject.SetActive(true);
			
			if(iEquipType == 0 || iEquipType == 4 || iEquipType == 5)
				IconAttribute.spriteName =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iAttributeType);
			else
				IconAttribute.gameObject.SetActive(false);
		}
	}
	
	public void SetIconBG(int iEquipType,int a_iGradeType,int a_iElement)
	{
		if(IconBG != null)
		{
			// a_iElement fills the same argument slot that SetIcon fills with its attribute type.
			IconBG.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBGName(iEquipType,a_iElement);
		}		
	}
	
	public void SetLabel0(string a_kText)
	{		
		if(Label0 == null)
			return;
		
		Label0.gameObject.SetActive(true);
		
		Label0.text = a_kText;		
	}
	
	public void SetLabel1(string a_kText)
	{		
		if(Label1 == null)
			return;
		
		Label1.gameObject.SetActive(true);
		
		Label1.text = a_kText;		
	}
	
	/// <summary>
	/// Stopping all coroutines cancels any pending badge tween and any pending long press.
	/// HideReleaseBtn then restores the icon sprites, though Label0 and Label1 stay as they were.
	/// </summary>
	public void Reset()
	{		
		if(Equip != null)
		{
			Equip.gameObject.SetActive(false);
		}
		
		if(Like != null)
		{
			Like.gameObject.SetActive(false);
		}
		
		if(New != null)
		{
			New.gameObject.SetActive(false);
		}
		
		if(PlusUp != null)
		{
			PlusUp.gameObject.SetActive(false);
		}
		

		if(SkillUp != null)
		{
			SkillUp.gameObject.SetActive(false);
		}
		
		if(Number != null)
		{
			Number.gameObject.SetActive(false);
		}
		
		
		for(int i =0; i<m_kStarList.Count;i++)
		{
			if(m_kStarList[i] != null)
			{
				m_kStarList[i].gameObject.SetActive(false);
			}
		}
		
		StopAllCoroutines();
		
		m_bShowRelease = false;
		HideReleaseBtn();
	}
	
	/// <summary>
	/// Types 0, 4 and 5 get the attribute box sprite; every other type gets the item box.
	/// </summary>
	public void SetSeleteIcon(int a_iEquipType)
	{
		if(IconBG == null)
			return;
		
		if(a_iEquipType == 0 || a_iEquipType == 4 || a_iEquipType == 5)
			IconBG.spriteName = "count_attribute_box";
		else
			IconBG.spriteName = "count_i-tem_box";
	}
	
	/// <summary>
	/// The badge appears at once, but its tweens start only after WaitPlayAni's one-second delay.
	/// </summary>
	public void ShowNew()
	{
		if(New == null)
			return;
		
		New.gameObject.SetActive(true);		
		StartCoroutine(WaitPlayAni(New.gameObject, true));
	}
	
	/// <summary>
	/// ShowEquip and ShowBase share the Equip label with different word ids, so whichever runs last
	/// sets the text.
	/// </summary>
	public void ShowEquip()
	{
		if(Equip == null)
			return;
		
		Equip.gameObject.SetActive(true);

		System.String kEquipText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(99);
		
		Equip.text = kEquipText;

		StartCoroutine(WaitPlayAni(Equip.gameObject, true));
	}

	public void ShowBase()
	{
		if (Equip == null)
			return;
		
		Equip.gameObject.SetActive(true);
		
		System.String kEquipText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(100);
		
		Equip.text = kEquipText;
		
		StartCoroutine(WaitPlayAni(Equip.gameObject, true));
	}
	
	public void ShowLike()
	{
		if(Like == null)
			return;
		
		Like.gameObject.SetActive(true);
		
		StartCoroutine(WaitPlayAni(Like.gameObject, true));
	}
	
	public void ShowPlusUp()
	{
		if(PlusUp == null)
			return;
		
		PlusUp.gameObject.SetActive(true);		
		StartCoroutine(WaitPlayAni(PlusUp.gameObject, true));
	}
	
	public void ShowSkillUp()
	{
		if(SkillUp == null)
			return;
		
		SkillUp.gameObject.SetActive(true);		
		StartCoroutine(WaitPlayAni(SkillUp.gameObject, true));
	}
	
	/// <summary>
	/// Label1 is used without a null check. The sprite name is built from the value: 3 gives
	/// "choice_count_3".
	/// </summary>
	public void ShowNumber(int a_iValus)
	{
		if(Number == null)
			return;
		
		Label1.gameObject.SetActive(false);
		Number.gameObject.SetActive(true);
		
		Number.spriteName = "choice_count_" + a_iValus.ToString();
	}
	
	public void HideNumber()
	{
		if(Number == null)
			return;
		
		Label1.gameObject.SetActive(true);
		Number.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// If the value is above the list size (6 after Init, 0 before), nothing changes. For 3, Label0
	/// is hidden and Star0 to Star2 are shown. Stars beyond the value are not hidden, so call Reset
	/// first to clear a higher count.
	/// </summary>
	public void ShowStar(int a_iValus)
	{
		if(m_kStarList.Count < a_iValus)
		{
			return;
		}
		
		if(Label0 != null)
		{
			Label0.gameObject.SetActive(false);
		}
		
		for(int i=0; i<a_iValus;i++)
		{
			if(m_kStarList[i]!= null)
			{
				m_kStarList[i].gameObject.SetActive(true);
			}
		}		
	}
	
	
	/// <summary>
	/// Started with an IEnumerator rather than by name, so only the StopAllCoroutines in Reset can
	/// cancel it.
	/// </summary>
	public IEnumerator WaitPlayAni(GameObject a_Obj, bool a_bStart)
	{
		yield return new WaitForSeconds(1.0f);
		PlayAni(a_Obj, a_bStart);
	}

	void PlayAni(GameObject a_Obj, bool a_bStart)
	{
		if(a_Obj == null)
			return;
		
		// Only tweeners on active objects are found, which is why callers activate the badge
		// before the delay.
		UITweener[] kArray = a_Obj.GetComponentsInChildren<UITweener>();
		
		
		foreach(UITweener kScript in kArray)
		{
			kScript.Play(a_bStart);		
		}
	}
	
	void ResetAni(GameObject a_Obj)
	{
		if(a_Obj == null)
			return;
		
		UITweener[] kArray = a_Obj.GetComponentsInChildren<UITweener>();
		
		foreach(UITweener kScript in kArray)
		{
			kScript.Reset();		
		}
	}
	
	/// <summary>
	/// The checks run in order: an inactive button ignores the click entirely, a click right after
	/// a long press only clears the flag, release mode goes to ReleaseTarget, and otherwise Target
	/// gets this component.
	/// </summary>
	void OnBtnClick()
	{
		if(!m_bBtnActive)
			return;
		
		if(m_bSendBtnPress)
		{
			m_bSendBtnPress = false;
			return;
		}
		
		if(m_bShowRelease)
		{
			if( ReleaseTarget != null && !string.IsNullOrEmpty( ReleaseFunctionName ) )
			{
				ReleaseTarget.SendMessage(ReleaseFunctionName, this, SendMessageOptions.DontRequireReceiver );
			}
		}
		else
		{
			if( Target != null && !string.IsNullOrEmpty( FunctionName ) )
			{
				Target.SendMessage(FunctionName, this, SendMessageOptions.DontRequireReceiver );
			}
		}
		m_bDrag = false;

	}
	
	void OnBtnClickIndex()
	{		
		if(!m_bBtnActive)
			return;
		
		if(m_bSendBtnPress)
		{
			m_bSendBtnPress = false;
			return;
		}
		
		if(m_bShowRelease)
		{
			if( ReleaseTarget != null && !string.IsNullOrEmpty( ReleaseFunctionName ) )
			{
				ReleaseTarget.SendMessage(ReleaseFunctionName, this, SendMessageOptions.DontRequireReceiver );
			}
		}
		else
		{
			if( Target != null && !string.IsNullOrEmpty( FunctionName ) )
			{
				// Uses the default SendMessage options, so Unity reports an error when Target has
				// no method of that name, unlike the eNomal variant.
				Target.SendMessage(FunctionName, m_iIndex);
			}
		}	
		m_bDrag = false;
	}
	
	void OnBtnClickGameObject()
	{		
		if(!m_bBtnActive)
			return;
		
		if(m_bSendBtnPress)
		{
			m_bSendBtnPress = false;
			return;
		}
		
		if(m_bShowRelease)
		{
			if( ReleaseTarget != null && !string.IsNullOrEmpty( ReleaseFunctionName ) )
			{
				ReleaseTarget.SendMessage(ReleaseFunctionName, this, SendMessageOptions.DontRequireReceiver );
			}
		}
		else
		{
			if( Target != null && !string.IsNullOrEmpty( FunctionName ) )
			{
				Target.SendMessage(FunctionName, this.gameObject);
			}
		}	
		m_bDrag = false;
		// Clearing m_bBtnPress here also stops a BtnPress still waiting from firing after this
		// click.
		m_bBtnPress = false;
		m_bSendBtnPress = false;
	}
	
	
	/// <summary>
	/// Restarting by name works because StopCoroutine with a string only stops coroutines started
	/// with the same string, so a second press resets the one-second timer.
	/// </summary>
	void OnBtnPress()
	{
		m_bBtnPress = true;
		m_bDrag = false;
		m_bSendBtnPress = false;
		StopCoroutine("BtnPress");
		StartCoroutine("BtnPress");
	}
	
	/// <summary>
	/// After one second, the press message is sent only if OnBtnRelease has not run and no OnDrag
	/// arrived in the meantime.
	/// </summary>
	public IEnumerator BtnPress()
	{
		yield return new WaitForSeconds(1.0f);
		
		if(m_bBtnPress && m_bDrag == false)
		{
			switch(m_ePressMsgType)
			{
				case eButtonMsgType.eNomal:
					OnSendBtnPress();
					break;
							
				case eButtonMsgType.eIndex:
					OnSendBtnPressIndex();
					break;
						
				case eButtonMsgType.eGameObject:
					OnSendBtnPressGameObject();
					break;
			}			
		}
	}
	
	void OnDrag()
	{		
		m_bDrag = true;
	}
	
	void OnBtnRelease()
	{
		m_bBtnPress = false;
	}
	
	void OnSendBtnPress()
	{
		if( PressTarget != null && !string.IsNullOrEmpty( PressFunctionName ) )
		{
			PressTarget.SendMessage( PressFunctionName, this, SendMessageOptions.DontRequireReceiver );
		}
		// The flag is set even when no PressTarget is configured, so the next click is still
		// swallowed.
		m_bSendBtnPress = true;
	}
	
	void OnSendBtnPressIndex()
	{
		if( PressTarget != null && !string.IsNullOrEmpty( PressFunctionName ) )
		{
			PressTarget.SendMessage( PressFunctionName, m_iIndex);
		}
		m_bSendBtnPress = true;
		
	}
	void OnSendBtnPressGameObject()
	{
		if( PressTarget != null && !string.IsNullOrEmpty( PressFunctionName ) )
		{
			PressTarget.SendMessage( PressFunctionName, this.gameObject);
		}
		m_bSendBtnPress = true;
	}
	
	Vector3 GetDraggablePanelPos()
	{
		// Returns the grandparent's local position; this object must be at least two levels deep
		// or the parent access fails.
		return gameObject.transform.parent.gameObject.transform.parent.transform.localPosition;			
	}
	
	
	
}
