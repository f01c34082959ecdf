/*
 * Serializable pair of random and sync effect managers under a name.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BasicEffectData
{
	public EffectManager	m_effect_random;
	public EffectManager	m_effect_sync;
	public string			m_name;
};
