using UnityEngine;

/// <summary>
/// An enumeration specifying the various coordinate spaces that
/// vectors/points can be considered to belong to.
/// </summary>

public enum TRANSFORM_SPACE {
	/// <summary>
	/// Specifies that the value is in local coordinate space.
	/// </summary>
	LOCAL,
	
	/// <summary>
	/// Specifies that the value is world coordinate space.
	/// </summary>
	WORLD
}
