// Stand-in for NGUI (the interface kit): NGUITools, the helpers the game calls, done with the
// Unity stand-in's objects.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>Puts the object and everything under it on the layer.</summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
	}

	/// <summary>True when the object exists and is active in the hierarchy.</summary>
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>A copy of the prefab placed under the parent at its origin, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>The component on the object or the nearest of its parents that has one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// The children a grid or table places: inactive ones left out when hideInactive, sorted by name when asked.
	internal static List<Transform> Children(Transform parent, bool hideInactive, bool sorted)
	{
		var list = new List<Transform>();
		foreach (Transform t in parent)
			if (!hideInactive || GetActive(t.gameObject)) list.Add(t);
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	// The rectangle (min x, min y, max x, max y) that the widgets under the object cover, in its own space.
	internal static Vector4 WidgetBounds(Transform root)
	{
		bool any = false;
		Vector4 b = Vector4.zero;
		foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
		{
			Vector4 r = w.LocalRect();
			Transform wt = w.transform;
			Vector3 p0 = root.InverseTransformPoint(wt.TransformPoint(new Vector3(r.x, r.y, 0f)));
			Vector3 p1 = root.InverseTransformPoint(wt.TransformPoint(new Vector3(r.z, r.w, 0f)));
			float x0 = Mathf.Min(p0.x, p1.x), x1 = Mathf.Max(p0.x, p1.x);
			float y0 = Mathf.Min(p0.y, p1.y), y1 = Mathf.Max(p0.y, p1.y);
			if (!any) { b = new Vector4(x0, y0, x1, y1); any = true; }
			else b = new Vector4(Mathf.Min(b.x, x0), Mathf.Min(b.y, y0), Mathf.Max(b.z, x1), Mathf.Max(b.w, y1));
		}
		return b;
	}
}
