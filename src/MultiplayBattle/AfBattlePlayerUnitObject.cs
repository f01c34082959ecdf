/*
 * Groups one player's battle GameObjects under this transform. AddPlayer and AddPet create empty
 * child objects and keep references to them, with pets named by their index as added.
 * GetFirstTypePet returns the first pet whose status says Player_1st, or null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MultiplayBattle
{
	public class AfBattlePlayerUnitObject : MonoBehaviour
	{
		public long playerUID;
		public short slot;
		public GameObject player;
		public List<GameObject> pets = new List<GameObject>();
		
		public GameObject AddPlayer()
		{
			player = new GameObject("Player");
			player.transform.parent = transform;
			return player;
		}
		
		public GameObject AddPet()
		{
			var pet = new GameObject(pets.Count.ToString());
			pet.transform.parent = transform;
			pets.Add(pet);
			return pet;
		}
		
		public GameObject GetFirstTypePet()
		{
			for (int i = 0; i < pets.Count; i++)
			{
				// Each pet checked must already carry AfBattleCharacterData.
				if (pets[i].GetComponent<AfBattleCharacterData>().status.petOnly.petType == PetType.Player_1st)
				{
					return pets[i];
				}
			}
			
			return null;
		}
	}
}
