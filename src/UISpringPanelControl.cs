/*
 * Each frame, looks for a SpringPanel on this object and, if one is present, zeroes the components
 * of its target whose m_bUseOrg flag is false while keeping the rest. The checks in SetTarget
 * cover all eight combinations of the three flags.
 */
using UnityEngine;

public class UISpringPanelControl : MonoBehaviour
{
    SpringPanel m_SpringPanel;

    public bool m_bUseOrgX;
    public bool m_bUseOrgY;
    public bool m_bUseOrgZ;


	void Start()
    {
	}
	
	// Update is called once per frame
	void Update()
    {
        // Fetched every frame, so a SpringPanel added after Start is picked up on the next Update.
        m_SpringPanel = gameObject.GetComponent<SpringPanel>();
        if (m_SpringPanel)
        {
            SetTarget();
        }
	}

    /// <summary>
    /// Example: X kept, Y off, Z kept with target (10, 20, 5) gives (10, 0, 5); all three off
    /// resets the target to the origin.
    /// </summary>
    void SetTarget()
    {
        // With all three kept, the target stays as it is. X and Y kept with Z off zeroes
        // only the Z component.
        if (m_bUseOrgX == true && m_bUseOrgY == true && m_bUseOrgZ == true)
		{
            m_SpringPanel.target = new Vector3(m_SpringPanel.target.x, m_SpringPanel.target.y, m_SpringPanel.target.z);
		}
        else if (m_bUseOrgX == true && m_bUseOrgY == true && m_bUseOrgZ == false)
        {
            m_SpringPanel.target = new Vector3(m_SpringPanel.target.x, m_SpringPanel.target.y, 0.0f);
        }
        else if (m_bUseOrgX == true && m_bUseOrgY == false && m_bUseOrgZ == true)
        {
            m_SpringPanel.target = new Vector3(m_SpringPanel.target.x, 0.0f, m_SpringPanel.target.z);
        }
        else if (m_bUseOrgX == true && m_bUseOrgY == false && m_bUseOrgZ == false)
        {
            m_SpringPanel.target = new Vector3(m_SpringPanel.target.x, 0.0f, 0.0f);
        }
        else if (m_bUseOrgX == false && m_bUseOrgY == true && m_bUseOrgZ == false)
        {
            m_SpringPanel.target = new Vector3(0.0f, m_SpringPanel.target.y, 0.0f);
        }
        else if (m_bUseOrgX == false && m_bUseOrgY == true && m_bUseOrgZ == true)
        {
            m_SpringPanel.target = new Vector3(0.0f, m_SpringPanel.target.y, m_SpringPanel.target.z);
        }
        else if (m_bUseOrgX == false && m_bUseOrgY == false && m_bUseOrgZ == true)
        {
            m_SpringPanel.target = new Vector3(0.0f, 0.0f, m_SpringPanel.target.z);
        }
        else if (m_bUseOrgX == false && m_bUseOrgY == false && m_bUseOrgZ == false)
        {
            m_SpringPanel.target = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }
}
