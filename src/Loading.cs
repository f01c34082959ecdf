/*
 * Spins a loading indicator by turning it 45° about Z each time more than 0.03 seconds of fixed
 * time passes.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

    float m_elapsedTime;

	void Awake () 
    {
        m_elapsedTime = 0.0f;
	}

    void FixedUpdate()
    {
        m_elapsedTime += Time.fixedDeltaTime;
        if (m_elapsedTime > 0.03f)
        {
            m_elapsedTime = 0.0f;
            transform.localEulerAngles -= new Vector3(0.0f, 0.0f, 45.0f);
        }
    }
}
