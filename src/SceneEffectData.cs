/*
 * Serializable record of a named sync effect manager with a Vector3 position offset.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SceneEffectData
{
	public EffectManager	m_effect_sync;
	public string			m_name;
	public Vector3			m_position_offset;
};
