/*
 * Drives a battle HUD panel for a monster: its name, element icon, a two-layer HP bar, a battle
 * clock and a pause action. Show stores the pause callback, points the global Android back
 * delegate at OnPauseBtn and, unless the clock starts above 3600 seconds, subscribes SetBattleTime
 * and HideBattleTimeCountDown to the battle time controller's events; Hide removes those
 * subscriptions. HP is drawn by a front bar and a trailing back bar, both looked up in Init, so
 * Init must run before InitHp or SetHp. SetHp compares each new ratio with the front bar's last
 * target to choose which bar animates and which one snaps.
 */
using System;
using UnityEngine;

public class AfDialogMonsterInfo : AfDialog
{
	public GameObject AImg_BattleTimeTime;

	public GameObject AImg_BG;

	public GameObject AImgLabel_Name;

	public GameObject AImg_Element;

	public GameObject AtlasBtn_Pause;

	public GameObject Label_BattleTime;

	public GameObject Label_BattleTime_Big;

	public GameObject AImg_InfiniteTime;

	public GameObject ProgressBar_Hp;

	public GameObject ProgressBar_HpAni;

	private Action m_kPauseBtn;

	/// <summary>
	/// Front HP bar; its To value is the last displayed ratio that SetHp compares new values
	/// against.
	/// </summary>
	private AfUIProgressBarAniContorl m_kHPProgressBar;

	/// <summary>
	/// Trailing HP bar that slides down to the front bar on damage and is overtaken by it on
	/// healing.
	/// </summary>
	private AfUIProgressBarAniContorl m_kHPProgressBarBack;

	/// <summary>
	/// Holds seconds within the current minute (num2 in SetBattleTime), not total seconds.
	/// </summary>
	private int _lastBattleSecond;

	protected override void Init()
	{
		this.m_ObjUIList.Add(this.AImg_BG);
		this.m_ObjUIList.Add(this.AImgLabel_Name);
		this.m_ObjUIList.Add(this.AtlasBtn_Pause);
		this.m_ObjUIList.Add(this.ProgressBar_Hp);
		if (this.Label_BattleTime != null)
		{
			this.m_ObjUIList.Add(this.Label_BattleTime);
		}
		if (this.Label_BattleTime_Big != null)
		{
			this.m_ObjUIList.Add(this.Label_BattleTime_Big);
		}
		this.m_ObjUIList.Add(this.AImg_BattleTimeTime);
		this.m_ObjUIList.Add(this.AImg_InfiniteTime);
		this.m_kHPProgressBar = this.ProgressBar_Hp.GetComponentInChildren<AfUIProgressBarAniContorl>();
		this.m_kHPProgressBarBack = this.ProgressBar_HpAni.GetComponentInChildren<AfUIProgressBarAniContorl>();
	}

	public void SetAndroidBackBtnDelegate()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc(this.OnPauseBtn);
	}

	public void Show(Action a_kPauseBtnDelegate)
	{
		this.SetActive(true);
		this.m_kPauseBtn = a_kPauseBtnDelegate;
		this.SetAndroidBackBtnDelegate();
		MultiplayBattle.AfBattleTimeController controller = MonoSingleton<MultiplayBattle.AfBattleManager>.Instance.GetController<MultiplayBattle.AfBattleTimeController>();
		// Above an hour the clock shows as infinite and no time events are subscribed, so the
		// controller never feeds SetBattleTime.
		if (controller.current > 3600f)
		{
			this.AImg_InfiniteTime.SetActive(true);
			this.Label_BattleTime.SetActive(false);
			this.Label_BattleTime_Big.SetActive(false);
		}
		else
		{
			controller.onUpdateTime += new Action<float>(this.SetBattleTime);
			controller.onStopTime += new Action(this.HideBattleTimeCountDown);
			this.AImg_InfiniteTime.SetActive(false);
			this.Label_BattleTime.SetActive(true);
			this.Label_BattleTime_Big.SetActive(true);
		}
	}

	public void Hide()
	{
		this.SetActive(false);
		MultiplayBattle.AfBattleTimeController controller = MonoSingleton<MultiplayBattle.AfBattleManager>.Instance.GetController<MultiplayBattle.AfBattleTimeController>();
		// A new delegate over the same instance and method compares equal to the one added in
		// Show, so this matches that subscription.
		controller.onUpdateTime -= new Action<float>(this.SetBattleTime);
		controller.onStopTime -= new Action(this.HideBattleTimeCountDown);
	}

	public void SetName(string a_kName, int a_iLv)
	{
		if (this.AImgLabel_Name == null)
		{
			return;
		}
		UILabel componentInChildren = this.AImgLabel_Name.GetComponentInChildren<UILabel>();
		if (componentInChildren == null)
		{
			return;
		}
		componentInChildren.text = a_kName;
	}

	public void SetElement(int a_iElement)
	{
		if (this.AImg_Element == null)
		{
			return;
		}
		UISlicedSprite componentInChildren = this.AImg_Element.GetComponentInChildren<UISlicedSprite>();
		if (componentInChildren == null)
		{
			return;
		}
		componentInChildren.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iElement);
	}

	public void InitHp(float a_fRatio)
	{
		if (a_fRatio < 0f)
		{
			a_fRatio = 0f;
		}
		if (a_fRatio > 1f)
		{
			a_fRatio = 1f;
		}
		// Each bar gets the same clamped ratio as both From and To, so the front and trailing bars
		// start aligned with no gap between them.
		if (this.m_kHPProgressBar != null)
		{
			this.m_kHPProgressBar.Duration = 0.5f;
			this.m_kHPProgressBar.SetTo(a_fRatio);
			this.m_kHPProgressBar.SetFrom(a_fRatio);
			this.m_kHPProgressBar.Play();
		}
		if (this.m_kHPProgressBarBack != null)
		{
			this.m_kHPProgressBarBack.Duration = 0.5f;
			this.m_kHPProgressBarBack.SetTo(a_fRatio);
			this.m_kHPProgressBarBack.SetFrom(a_fRatio);
			this.m_kHPProgressBarBack.Play();
		}
	}

	public void SetHp(int current, int max)
	{
		// Float division: 0 over 0 gives NaN, which fails every comparison below and leaves both
		// bars as they were; a positive current over max 0 gives infinity, which is clamped to 1.
		float num = (float)current / (float)max;
		if (num < 0f)
		{
			num = 0f;
		}
		if (num > 1f)
		{
			num = 1f;
		}
		float to = this.m_kHPProgressBar.GetTo();
		// Falling HP. Example in the else path: front To is 0.8 and the new ratio is 0.5, so the
		// front snaps to 0.5 and the back bar animates from its old To down to 0.5, showing the
		// lost chunk.
		if (to > num)
		{
			// If the front bar is still rising from an earlier heal, only its target is lowered,
			// and the back bar snaps to the new ratio.
			if (this.m_kHPProgressBar.enabled && this.m_kHPProgressBar.GetTo() > this.m_kHPProgressBar.GetFrom())
			{
				this.m_kHPProgressBar.SetTo(num);
				this.m_kHPProgressBarBack.SetFrom(num);
				this.m_kHPProgressBarBack.SetTo(num);
				this.m_kHPProgressBarBack.Play();
			}
			else
			{
				this.m_kHPProgressBar.SetTo(num);
				this.m_kHPProgressBar.SetFrom(num);
				this.m_kHPProgressBar.Play();
				this.m_kHPProgressBarBack.SetFrom(this.m_kHPProgressBarBack.GetTo());
				this.m_kHPProgressBarBack.SetTo(num);
				this.m_kHPProgressBarBack.Play();
			}
			this.PlayShakeDialog();
		}
		else if (to < num)
		{
			// Rising HP mirrors the falling case. If the back bar is still sliding down from
			// earlier damage, its target is raised and the front snaps. Otherwise the front
			// animates up from its old To while the back snaps. Equal ratios change nothing.
			if (this.m_kHPProgressBarBack.enabled && this.m_kHPProgressBarBack.GetTo() < this.m_kHPProgressBarBack.GetFrom())
			{
				this.m_kHPProgressBarBack.SetTo(num);
				this.m_kHPProgressBar.SetFrom(num);
				this.m_kHPProgressBar.SetTo(num);
				this.m_kHPProgressBar.Play();
			}
			else
			{
				this.m_kHPProgressBar.SetFrom(this.m_kHPProgressBar.GetTo());
				this.m_kHPProgressBar.SetTo(num);
				this.m_kHPProgressBar.Play();
				this.m_kHPProgressBarBack.SetTo(num);
				this.m_kHPProgressBarBack.SetFrom(num);
				this.m_kHPProgressBarBack.Play();
			}
		}
	}

	private void PlayShakeDialog()
	{
		if (!this.gameObject.activeSelf)
		{
			return;
		}
		// Resetting to zero first means repeated hits each shake from the same position rather
		// than from an offset one.
		this.gameObject.transform.localPosition = Vector3.zero;
		iTweenEvent @event = iTweenEvent.GetEvent(this.gameObject, "MonsterHitShake");
		if (@event != null)
		{
			@event.Play();
		}
	}

	private void OnFinishedShakeDialog()
	{
		// Returns the dialog to the zero origin that PlayShakeDialog starts from.
		this.gameObject.transform.localPosition = Vector3.zero;
	}

	private void ShowBattleTimeCountDown()
	{
		if (this.Label_BattleTime_Big != null && this.Label_BattleTime_Big.activeSelf)
		{
			iTweenEvent.GetEvent(this.Label_BattleTime_Big, "BattleEndCountDown").Play();
		}
	}

	public void HideBattleTimeCountDown()
	{
		if (this.Label_BattleTime_Big != null && this.Label_BattleTime_Big.activeSelf)
		{
			iTweenEvent.GetEvent(this.Label_BattleTime_Big, "BattleEndCountDown").Stop();
			// Restores unit scale on the label once the tween is stopped.
			this.Label_BattleTime_Big.transform.localScale = Vector3.one;
		}
	}

	public void SetBattleTime(float a_fTime)
	{
		if (this.Label_BattleTime == null || this.Label_BattleTime_Big == null)
		{
			return;
		}
		if (!this.Label_BattleTime.activeSelf || !this.Label_BattleTime_Big.activeSelf)
		{
			return;
		}
		UILabel componentInChildren = this.Label_BattleTime.GetComponentInChildren<UILabel>();
		UILabel componentInChildren2 = this.Label_BattleTime_Big.GetComponentInChildren<UILabel>();
		if (componentInChildren == null || componentInChildren2 == null)
		{
			return;
		}
		// Example: a_fTime 125.7 gives num 2 minutes and num2 5 seconds, shown as 02:05.
		int num = (int)(a_fTime / 60f);
		int num2 = (int)(a_fTime - (float)num * 60f);
		// Under one minute (int)a_fTime equals the stored seconds-in-minute, so each whole second
		// is processed once.
		if (this._lastBattleSecond != (int)a_fTime)
		{
			// In the last five seconds, 3.4 makes the big label show 3 and the small one the fixed
			// text 00:0, plays the countdown tween and fires a tick sound. At 0 the big label is
			// hidden and 00:00 is shown.
			if (num == 0 && num2 <= 5)
			{
				if (num2 == 0)
				{
					this.HideBattleTimeCountDown();
					componentInChildren2.enabled = false;
					componentInChildren.text = string.Format("00:00", new object[0]);
				}
				else
				{
					this.ShowBattleTimeCountDown();
					componentInChildren2.enabled = true;
					componentInChildren2.text = string.Format("{0}", num2);
					componentInChildren.text = string.Format("00:0", new object[0]);
					MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Battle_TimeCount, false, 0f, 0f);
				}
			}
			else
			{
				this.HideBattleTimeCountDown();
				componentInChildren2.enabled = false;
				componentInChildren.text = string.Format("{0:D2}:{1:D2}", num, num2);
			}
			this._lastBattleSecond = num2;
		}
	}

	private void OnPauseBtn()
	{
		// Before Show has stored a callback, pause and back presses do nothing, not even the
		// sound.
		if (this.m_kPauseBtn == null)
		{
			return;
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BattleStopBtn, false, 0f, 0f);
		this.m_kPauseBtn();
	}
}
