using UnityEngine;

public class AfLookAt : MonoBehaviour
{
	public Transform m_kTarget;
	#region MonoBehaviour functions
	// Use this for initialization
	void Start ()
	{
		if(null == m_kTarget)
		{
			Destroy(this);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// No null check here; Start removes this component when no target is set.
		transform.LookAt(m_kTarget.position);
	}
	#endregion
}
