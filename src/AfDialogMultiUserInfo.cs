/*
 * Drives one player's panel in a multi-user battle view: name, out and disabled markers, a pet
 * skill icon with a cooldown fill, and a two-layer HP bar. On an HP change one bar jumps to the
 * new value while the other slides toward it, and which bar slides depends on whether HP fell or
 * rose.
 */
using UnityEngine;

public class AfDialogMultiUserInfo : AfDialog
{
	public AfUIProgressBarAniContorl m_kHpBar;
	public AfUIProgressBarAniContorl m_kHpBarBack;
	
	public GameObject AImg_OUT;
	public GameObject AImg_Disabled;
	
	public UILabel m_kUserName;
	public UILabel m_kUserOut;
	
	public GameObject Skill;
	public GameObject Img_Skill_Icon;
	public GameObject Img_Skill_Disabled;
	
	public int m_iIndex;
	
	public void Show()
	{
		SetActive(true);
	}
	
	public void Hide()
	{
		SetActive(false);
	}
	
	public void SetBattleDisabled( bool a_bDisabled )
	{
		AImg_Disabled.SetActive(a_bDisabled);
		
		// The out label shows only while disabled, and its text is loaded only then, so hiding it
		// keeps the last text.
		m_kUserOut.gameObject.SetActive(a_bDisabled);
		if(a_bDisabled == true)
		{
			string sStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(294);	
			m_kUserOut.text = sStr;
		}
	}
	
	public void SetBattleOut( bool a_bOut )
	{
		AImg_OUT.SetActive(a_bOut);
	}
	
	public void SetName(string a_kName)
	{
		// With m_iIndex 2 and the name Ace, this shows 2.Ace.
		string str = string.Format("{0}.{1}", m_iIndex, a_kName);
		
		m_kUserName.text = str;
	}
	
	public void InitHp(int a_iCurrHp, int a_iMaxHp)
	{
		float ratio = (float)a_iCurrHp/(float)a_iMaxHp;
		if(ratio < 0.0f)
		{
			ratio = 0.0f;
		}
		if(ratio > 1.0f)
		{
			ratio = 1.0f;
		}
				
		if(m_kHpBar != null)
		{
			// From is set equal to To, so playing places the bar at the clamped ratio without
			// visible motion.
			m_kHpBar.Duration = 0.5f;
			m_kHpBar.SetTo(ratio);
			m_kHpBar.SetFrom(ratio);
			m_kHpBar.Play();
		}
		
		if(m_kHpBarBack != null)
		{
			m_kHpBarBack.Duration = 0.5f;
			m_kHpBarBack.SetTo(ratio);
			m_kHpBarBack.SetFrom(ratio);
			m_kHpBarBack.Play();
		}
	}
	
	public void SetHp(int a_iCurrHp, int a_iMaxHp)
	{
		if(m_kHpBar == null || m_kHpBarBack == null)
		{
			return;
		}
		
		float ratio = (float)a_iCurrHp/(float)a_iMaxHp;
		
		if(ratio < 0.0f)
		{
			ratio = 0.0f;
		}		
		
		if(ratio > 1.0f)
		{
			ratio = 1.0f;
		}
		
		// The front bar's target counts as the shown HP; an unchanged ratio matches neither
		// branch, so nothing moves.
		float currRatio = m_kHpBar.GetTo();
		
		// HP fell, e.g. from 0.8 to 0.5: the front bar snaps to 0.5 and the back bar slides from
		// 0.8 to 0.5. If the front bar is still rising from a heal, only its target is cut and the
		// back bar snaps.
		if(currRatio > ratio)
		{
			if(m_kHpBar.enabled == true && m_kHpBar.GetTo() > m_kHpBar.GetFrom())
			{
				m_kHpBar.SetTo(ratio);
				
				m_kHpBarBack.SetFrom(ratio);
				m_kHpBarBack.SetTo(ratio);
				m_kHpBarBack.Play();
			}
			else
			{
				m_kHpBar.SetTo(ratio);	
				m_kHpBar.SetFrom(ratio);
				m_kHpBar.Play();
				
				m_kHpBarBack.SetFrom(m_kHpBarBack.GetTo());
				m_kHpBarBack.SetTo(ratio);
				m_kHpBarBack.Play();
			}			
		}
		else if(currRatio < ratio)
		{
			// HP rose: the front bar slides up from its old target and the back bar snaps, unless
			// the back bar is still falling, in which case only its target changes.
			if(m_kHpBarBack.enabled == true && m_kHpBarBack.GetTo() < m_kHpBarBack.GetFrom())
			{
				m_kHpBarBack.SetTo(ratio);
				
				m_kHpBar.SetFrom(ratio);
				m_kHpBar.SetTo(ratio);
				m_kHpBar.Play();
			}
			else
			{
				m_kHpBar.SetFrom(m_kHpBar.GetTo());
				m_kHpBar.SetTo(ratio);
				m_kHpBar.Play();
			
				m_kHpBarBack.SetTo(ratio);	
				m_kHpBarBack.SetFrom(ratio);
				m_kHpBarBack.Play();
			}			
		}
	}
	
	public void SetPetIcon(string a_kIconName)
	{
		Img_Skill_Icon.GetComponent<UISlicedSprite>().spriteName = a_kIconName;
		var cutOut = Img_Skill_Icon.GetComponent<AfCutOutSprite>();
		
		cutOut.CutOut(a_kIconName);
	}
	
	public void SetupSkillCoolTime( int a_iIndex )
	{
		UIFilledSprite cooltime = Img_Skill_Disabled.GetComponent<UIFilledSprite>();
		if(cooltime == null)
		{
			return;
		}
		
		cooltime.fillAmount = 1.0f;
	}
	
	public void SetCurrentSkillCoolTime( int a_iIndex, float a_fRatio )
	{
		UIFilledSprite cooltime = Img_Skill_Disabled.GetComponent<UIFilledSprite>();
		if(cooltime == null)
		{
			return;
		}
		
		// Clamps the fill amount into the range 0 to 1.
		if(a_fRatio <= 0.0f)
		{
			a_fRatio = 0.0f;
		}
		else if(a_fRatio > 1.0f)
		{
			a_fRatio = 1.0f;
		}
		
		cooltime.fillAmount = a_fRatio;
		
	}

}
