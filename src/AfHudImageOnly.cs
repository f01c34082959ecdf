/*
 * Image-only HUD object whose two SetValue overloads ignore every value.
 */
using UnityEngine;

public class AfHudImageOnly : AfHudObject{
	public override void SetValue(int value){
		
	}
	
	public override void SetValue(int mainValue, int subValue){
		
	}
}
