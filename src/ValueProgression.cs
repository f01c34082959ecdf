/*
 * Four progression modes, with Constant (0) as the default.
 */
using UnityEngine;

public enum ValueProgression
{
	Constant, Random, Eased, EasedCustom
}
