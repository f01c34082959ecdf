/*
 * Exposes an Inspector-assigned Camera reference; Start does nothing.
 */
using UnityEngine;

public class AfMonsterCamera : MonoBehaviour
{
	public Camera _camera;
	
	void Start ()
	{
	}
}
