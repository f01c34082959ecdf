using UnityEngine;

/// <summary>
/// Material 의 Color 변경 애니메이션
/// </summary>
[RequireComponent ( typeof ( MeshRenderer ) )]
public class AfUIColorAnimation : MonoBehaviour
{
	// change color
	public Color color;
	
	private Material _mat;

	#region MonoBehaviour functions
	// Use this for initialization
	void Start()
	{
		// .material gives this renderer its own material instance, so the colour change does not
		// spread to other users of the shared material.
		_mat = GetComponent<MeshRenderer>().material;
	}
	
	// Update is called once per frame
	void Update()
	{
		_mat.SetColor("_Color", color);
	}
	#endregion
}
