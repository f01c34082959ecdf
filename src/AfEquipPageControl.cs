using UnityEngine;

/// <summary>
/// One page of the equip dialog: the equipped icons as the battle-ready page shows them, plus the
/// character picture and the slide of the page when the player turns to the next or previous one.
/// </summary>
public class AfEquipPageControl : AfBattleEquipPageControl
{
	public delegate void BtnFunc();

	public GameObject AImg_Character;

	private BtnFunc m_kFinishedAniDelegate;

	// 페이지 폭 (640 x 1136 화면 기준)
	const float PAGE_WIDTH = 640.0f;
	const float PAGE_ANI_TIME = 0.5f;

	public void FinishedAniDelegate( BtnFunc a_kDelegate )
	{
		m_kFinishedAniDelegate = a_kDelegate;
	}

	public void ShowCharacterImg( bool a_bShow )
	{
		if( AImg_Character == null )
			return;

		AImg_Character.SetActive( a_bShow );
	}

	// 이전 페이지로 넘길 때: 현재 페이지는 오른쪽으로 나가고, 이전 페이지는 왼쪽에서 들어온다
	public void PlayLeftShowAni()
	{
		PlaySlideAni( -PAGE_WIDTH, 0.0f );
	}

	public void PlayLeftHideAni()
	{
		PlaySlideAni( 0.0f, PAGE_WIDTH );
	}

	// 다음 페이지로 넘길 때: 현재 페이지는 왼쪽으로 나가고, 다음 페이지는 오른쪽에서 들어온다
	public void PlayRightShowAni()
	{
		PlaySlideAni( PAGE_WIDTH, 0.0f );
	}

	public void PlayRightHideAni()
	{
		PlaySlideAni( 0.0f, -PAGE_WIDTH );
	}

	void PlaySlideAni( float a_fFromX, float a_fToX )
	{
		TweenPosition kTween = gameObject.GetComponent<TweenPosition>();
		if( kTween == null )
		{
			kTween = gameObject.AddComponent<TweenPosition>();
		}

		Vector3 vPos = transform.localPosition;
		kTween.Reset();
		kTween.duration = PAGE_ANI_TIME;
		kTween.from = new Vector3( a_fFromX, vPos.y, vPos.z );
		kTween.to = new Vector3( a_fToX, vPos.y, vPos.z );
		kTween.eventReceiver = gameObject;
		kTween.callWhenFinished = "OnFinishedAni";
		kTween.Play( true );
	}

	void OnFinishedAni()
	{
		if( m_kFinishedAniDelegate != null )
		{
			m_kFinishedAniDelegate();
		}
	}
}
