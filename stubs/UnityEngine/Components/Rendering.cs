// Stand-in for the Unity engine: renderers, Camera and LayerMask. They keep the values they
// are given and draw nothing; a camera's point conversions are computed from its transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SkinQuality
	{
		Auto = 0,
		Bone1 = 1,
		Bones2 = 2,
		Bones4 = 4,
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}

	public class Renderer : Component
	{
		Material[] m_kSharedMaterials = new Material[0];
		// the id of the renderer whose own copies these are (a copy made by Instantiate still holds its
		// source's id, so it makes its own copies when first asked, as in Unity)
		int m_iInstancedFor;

		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		// As in Unity, reading material(s) gives this renderer its own copies the first time.
		public Material material
		{
			get { Instance(); return m_kSharedMaterials.Length > 0 ? m_kSharedMaterials[0] : null; }
			set { materials = new Material[] { value }; }
		}

		public Material[] materials
		{
			get { Instance(); return (Material[])m_kSharedMaterials.Clone(); }
			set { m_kSharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; m_iInstancedFor = GetInstanceID(); }
		}

		void Instance()
		{
			if (m_iInstancedFor == GetInstanceID()) return;
			m_iInstancedFor = GetInstanceID();
			Material[] copies = new Material[m_kSharedMaterials.Length];
			for (int i = 0; i < copies.Length; i++)
			{
				Material source = m_kSharedMaterials[i];
				copies[i] = source == null ? null : new Material(source) { name = source.name + " (Instance)" };
			}
			m_kSharedMaterials = copies;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public SkinQuality quality { get; set; }
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
	}

	public struct LayerMask
	{
		// The engine's own layers; the project's layers (from its tag manager, which is not here) take
		// the free user slots from 8 on, each name one slot, in the order they are first named.
		static readonly List<string> s_kLayerNames = new List<string>
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null
		};

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int index = s_kLayerNames.IndexOf(layerName);
			if (index >= 0) return index;
			if (s_kLayerNames.Count >= 32) return -1;
			s_kLayerNames.Add(layerName);
			return s_kLayerNames.Count - 1;
		}
	}

	public sealed class Camera : Behaviour
	{
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object obj in FindObjectsOfType(typeof(Camera)))
				{
					Camera camera = (Camera)obj;
					if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera")) return camera;
				}
				return null;
			}
		}

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				Rect r = rect;
				return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
			}
		}

		public float aspect { get { Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } }

		// Renders nothing.
		public void Render() { }

		// Takes the other camera's settings, place and layer, as Unity does.
		public void CopyFrom(Camera other)
		{
			clearFlags = other.clearFlags;
			backgroundColor = other.backgroundColor;
			cullingMask = other.cullingMask;
			depth = other.depth;
			orthographic = other.orthographic;
			orthographicSize = other.orthographicSize;
			fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane;
			farClipPlane = other.farClipPlane;
			rect = other.rect;
			targetTexture = other.targetTexture;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			gameObject.layer = other.gameObject.layer;
		}

		// Viewport: (0,0) bottom left to (1,1) top right of the camera's rect; z is the distance in
		// front of the camera along its forward axis.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfExtents(p.z);
			return new Vector3(0.5f + 0.5f * p.x / half.x, 0.5f + 0.5f * p.y / half.y, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtents(position.z);
			Vector3 p = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
			return transform.position + transform.rotation * p;
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}

		// half width and height of the view at distance z
		Vector2 HalfExtents(float z)
		{
			float halfHeight = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (halfHeight == 0f) halfHeight = 1E-06f;
			return new Vector2(halfHeight * aspect, halfHeight);
		}
	}
}
