using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps copies of one prefab for reuse: GetObject hands out a kept copy, or makes a new one when
/// none is left, and PoolObject takes a copy back, hidden under the pool.
/// </summary>
public class AfObjectPool : MonoBehaviour
{
	public delegate void CreateObjectFunc( GameObject a_kObj );

	/// <summary>
	/// Called for every copy the pool makes, before it is first handed out.
	/// </summary>
	public CreateObjectFunc onCreateObject;

	// 복사할 원본 (씬에서 지정하거나 PreloadObject 로 지정)
	public GameObject m_kPrefab;

	private Stack<GameObject> m_kPoolStack = new Stack<GameObject>();

	/// <summary>
	/// Sets the prefab and makes a_iCount copies ahead of use.
	/// </summary>
	public void PreloadObject( int a_iCount, GameObject a_kPrefab )
	{
		m_kPrefab = a_kPrefab;

		for( int i = 0; i < a_iCount; ++i )
		{
			PoolObject( CreateObject() );
		}
	}

	public GameObject GetObject()
	{
		GameObject kObj = ( m_kPoolStack.Count > 0 ) ? m_kPoolStack.Pop() : CreateObject();

		kObj.SetActive( true );
		return kObj;
	}

	public void PoolObject( GameObject a_kObj )
	{
		a_kObj.SetActive( false );
		a_kObj.transform.parent = transform;
		m_kPoolStack.Push( a_kObj );
	}

	private GameObject CreateObject()
	{
		GameObject kObj = Instantiate( m_kPrefab ) as GameObject;
		kObj.name = m_kPrefab.name;
		kObj.transform.parent = transform;

		if( onCreateObject != null )
		{
			onCreateObject( kObj );
		}

		return kObj;
	}
}
