/*
 * Caches background textures in a map keyed by the integer value of eBGType, loading them through
 * the shared utility on AfGlobalData and returning them by type.
 */
using System.Collections.Generic;
using UnityEngine;

public class AfGlobalResources
{
	/// <summary>
	/// Keys are eBGType values cast to int; LoadResources fills keys 1, 2, 4, 5 and 6.
	/// </summary>
	private Dictionary<int, Texture2D> m_kBgTextureMap = new Dictionary<int, Texture2D>();

	public AfGlobalResources()
	{
	}

	/// <summary>
	/// Each texture is loaded only if its key is absent, so calling this again loads only the
	/// missing ones; it needs AfGlobalData's Awake to have created m_kUtility.
	/// </summary>
	public void LoadResources()
	{
		if (!this.m_kBgTextureMap.ContainsKey(1))
		{
			Texture2D value = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture("BG_1", 640f, 1136f);
			this.m_kBgTextureMap.Add(1, value);
		}
		if (!this.m_kBgTextureMap.ContainsKey(2))
		{
			Texture2D value2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture("BG_3", 640f, 1136f);
			this.m_kBgTextureMap.Add(2, value2);
		}
		if (!this.m_kBgTextureMap.ContainsKey(4))
		{
			Texture2D value3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture("zone_01", 640f, 1136f);
			this.m_kBgTextureMap.Add(4, value3);
		}
		if (!this.m_kBgTextureMap.ContainsKey(5))
		{
			Texture2D value4 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture("zone_02", 640f, 1136f);
			this.m_kBgTextureMap.Add(5, value4);
		}
		if (!this.m_kBgTextureMap.ContainsKey(6))
		{
			Texture2D value5 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture("zone_03", 640f, 1136f);
			this.m_kBgTextureMap.Add(6, value5);
		}
	}

	/// <summary>
	/// Returns null for any type whose key has not been loaded, including key 3 and any call made
	/// before LoadResources.
	/// </summary>
	public Texture2D GetBgTexture(eBGType eType)
	{
		Texture2D result = null;
		if (this.m_kBgTextureMap.ContainsKey((int)eType))
		{
			result = this.m_kBgTextureMap[(int)eType];
		}
		return result;
	}
}
