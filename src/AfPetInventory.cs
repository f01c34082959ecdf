/*
 * Constructing it keeps nothing from the logic argument, and ShowUI performs no work.
 */
using UnityEngine;

public class AfPetInventory
{
	public AfPetInventory(AfInventoryLogic a_kLogic)
    {
	}
	
	public void ShowUI()
	{
	}
}
