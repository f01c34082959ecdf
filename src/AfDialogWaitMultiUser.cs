/*
 * Shows or hides a waiting notice; its text is reloaded from the global string table on every
 * Show, before the dialog is activated.
 */
using UnityEngine;

public class AfDialogWaitMultiUser : AfDialog
{
	public UILabel AImgLabel_Desc;
	
	protected override void Init()
	{
	}
	
	// 보이기
	public void Show()
	{
		SetDesc();
		SetActive(true);
	}
	
	// 숨기기
	public void Hide()
	{
		SetActive( false );
	}

	private void SetDesc()
	{
		string kBeforeText = null;
		kBeforeText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10286 ); // 파티원을 기다리고 있습니다.
		AImgLabel_Desc.text = kBeforeText;
	}
}
