/*
 * Lobby main dialog holding two image references; Init and LoadImg do nothing.
 */
using UnityEngine;

public class AfDialogMain : AfDialog
{	
	// ---------------------------------------
	// RES
	// ---------------------------------------
	public GameObject UI_Img_1;
	public GameObject UI_Img_2;

	protected override void Init() 
	{

	}

	public void LoadImg()
	{
	}
}
