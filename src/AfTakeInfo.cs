using UnityEngine;

/// <summary>
/// Holds an index and whether it is new; new entries start with m_bNew set to true.
/// </summary>
public class AfTakeInfo {

	public int 									m_iIndex 		= 0;
    public bool                                 m_bNew          = true;
}
