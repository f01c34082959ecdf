/*
 * Controls the login screen. Show calls SetActive(true) and hides the OK button, start image and
 * loading indicator, and the caller then reveals pieces as login progresses. ShowOkBtn and
 * ShowStartImg each remember a target object and a method name. The matching private handlers
 * later call that method by name through SendMessage, passing the dialog. Only the background, OK
 * button, start image and description are added to m_ObjUIList; the second background, temp label
 * and loading object are not.
 */
using UnityEngine;

public class AfDialogLogin : AfDialog
{	
	// ---------------------------------------
	// RES
	// ---------------------------------------
	public GameObject Img_BG;
	public GameObject Img_BG1;
	public GameObject ABtnLabel_Ok;
	public GameObject AImg_Start;
	public GameObject AImgLabel_Desc;
	public GameObject Label_TempDynamic;

	public GameObject Loading;

	// ---------------------------------------
	// Property
	// ---------------------------------------
	private GameObject		OkBtnTarget = null; 
	private string			OkBtnFunctionName = string.Empty;

	private GameObject		StartBtnTarget = null; 
	private string			StartBtnFunctionName = string.Empty;

	protected override void Init() 
	{
		m_ObjUIList.Add ( Img_BG );
		m_ObjUIList.Add ( ABtnLabel_Ok );
		m_ObjUIList.Add ( AImg_Start );
		m_ObjUIList.Add ( AImgLabel_Desc );
	}

	public void Show()
	{
		SetActive ( true );
		// The description box is left as it was; only the OK button, start image and loading
		// indicator are reset.
		HideOkBtn();
		HideStartImg();
		HideLoading();
	}

	public void Hide()
	{
		SetActive ( false );
	}

	public void SetDesc(string a_kDesc)
	{
		if ( AImgLabel_Desc == null )
		{
			return;
		}

		UILabel kLabel = AImgLabel_Desc.GetComponentInChildren<UILabel>();
		if ( kLabel == null )
		{
			return;
		}

		kLabel.text = a_kDesc;
	}

	public void ShowOkBtn(GameObject a_kTarget, string a_kFunctionName)
	{
		if ( ABtnLabel_Ok == null )
		{
			return;
		}

		ABtnLabel_Ok.SetActive ( true );

		UILabel kLabel = ABtnLabel_Ok.GetComponentInChildren<UILabel>();
		if ( kLabel == null )
		{
			return;
		}

		// The button text comes from the shared word table, not from any argument.
		string kOk = MonoSingletonPersistent< AfGlobalData >.Instance.m_kOutputWordTable.GetOutputWords(256);
		kLabel.text = kOk;

		// The target is stored only after the label is found, so an early return keeps whatever
		// target OnOkBtn had before.
		OkBtnTarget = a_kTarget;
		OkBtnFunctionName = a_kFunctionName;
	}


	public void ShowDescBox()
	{
		if ( AImgLabel_Desc != null )
		{
			AImgLabel_Desc.SetActive ( true );
		}

		if ( ABtnLabel_Ok != null )
		{
			ABtnLabel_Ok.SetActive ( false );
		}
	}

	public void HideDescBox()
	{
		if ( AImgLabel_Desc != null )
		{
			AImgLabel_Desc.SetActive ( false );
		}

		if ( ABtnLabel_Ok != null )
		{
			ABtnLabel_Ok.SetActive ( false );
		}
	}

	public void HideOkBtn()
	{
		if ( ABtnLabel_Ok == null )
		{
			return;
		}

		ABtnLabel_Ok.SetActive ( false );
	}

	public void ShowStartImg(GameObject a_kTarget, string a_kFunctionName)
	{
		if ( AImg_Start == null )
		{
			return;
		}

		AImg_Start.SetActive ( true );

		UITweener kTweenSc = AImg_Start.GetComponentInChildren<UITweener>();
		if ( kTweenSc == null )
		{
			return;
		}

		// Without a UITweener the image still shows, but the new target is not recorded and any
		// earlier one stays.
		kTweenSc.Play(true);

		StartBtnTarget = a_kTarget;
		StartBtnFunctionName = a_kFunctionName;
	}

	public void HideStartImg()
	{
		if ( AImg_Start == null )
		{
			return;
		}

		AImg_Start.SetActive ( false );
	}

	public void ShowLoading()
	{
		if ( Loading == null )
		{
			return;
		}

		Loading.SetActive ( true );
	}

	public void HideLoading()
	{
		if ( Loading == null )
		{
			return;
		}

		Loading.SetActive ( false );
	}
	
	private void OnOkBtn()
	{
		if ( OkBtnTarget != null && !string.IsNullOrEmpty ( OkBtnFunctionName ) )
		{
			// DontRequireReceiver means a target lacking the named method raises no error; the
			// dialog itself is sent as the message argument.
			OkBtnTarget.SendMessage( OkBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnStartBtn()
	{
		if ( StartBtnTarget != null && !string.IsNullOrEmpty ( StartBtnFunctionName ) )
		{
			StartBtnTarget.SendMessage( StartBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	// -------------------------------------- 
	// Desc : TempLabel
	// --------------------------------------
	public void SetTempDynamicString(string a_kText)
	{
		if ( Label_TempDynamic == null )
		{
			return;
		}

		UILabel kLabel = Label_TempDynamic.GetComponentInChildren<UILabel>();
		if ( kLabel == null )
		{
			return;
		}

		kLabel.text = a_kText;
	}
}
