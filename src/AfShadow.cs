using UnityEngine;

/// <summary>
/// AfShadow CS
/// </summary>
public class AfShadow : MonoBehaviour {
}
