/*
 * Static vector and level helpers: flattened directions, yaw angles and distances on the XZ plane,
 * plus linear scaling of values and exp progress by level. The exp methods read level thresholds
 * from AfGlobalData.Instance.m_kItemExpData, so that data must be loaded first.
 */
using UnityEngine;
using System;
using Jboy;
using P31RestKit;

public class AfMathmatics
{

    /// <summary>
    /// Removes the forward vector's part along the normal, then flattens and normalizes the rest:
    /// forward (1,0,-1) with normal (0,0,1) gives dot -1 and result (1,0,0). A forward parallel to
    /// the normal leaves a vector too short to normalize, and Vector3.Normalize returns zero.
    /// </summary>
    static public Vector3 GetSlidingVector(Vector3 a_kVec3Forward, Vector3 a_kVec3Normal)
    {

        float fRSult = Vector3.Dot(a_kVec3Forward, a_kVec3Normal);
        Vector3 kCal = a_kVec3Forward - (a_kVec3Normal * fRSult);
        kCal.y = 0f;
        kCal = Vector3.Normalize(kCal);

        return kCal;

    }

    static public Vector3 GetReflectVector(Vector3 a_kVec3Forward, Vector3 a_kVec3Normal)
    {

        Vector3 kCal = Vector3.Reflect(a_kVec3Forward, a_kVec3Normal);
        kCal.y = 0f;
        kCal = Vector3.Normalize(kCal);
        return kCal;
    }

    static public float GetFloatRotationBetweenTwoObjects(Vector3 a_vec3Root, Vector3 a_vec3Target)
    {
        // Atan2(dx, dz) measures yaw from +z toward +x in degrees, from -180 to 180; a target one
        // unit along +x gives 90.
        float fRot = Mathf.Atan2((a_vec3Target.x - a_vec3Root.x), (a_vec3Target.z - a_vec3Root.z)) * Mathf.Rad2Deg;
        return fRot;
    }

    static public Quaternion GetRotationBetweenTwoObjects(Vector3 a_vec3Root, Vector3 a_vec3Target)
    {
        float fRot = Mathf.Atan2((a_vec3Target.x - a_vec3Root.x), (a_vec3Target.z - a_vec3Root.z)) * Mathf.Rad2Deg;
        return Quaternion.Euler(new Vector3(0, fRot, 0));
    }

    static public Vector3 RotateAroundPoint(Vector3 a_vec3Point, Vector3 a_vec3Pivot, Quaternion a_quatAngle)
    {
        return a_quatAngle * (a_vec3Point - a_vec3Pivot) + a_vec3Pivot;
    }

    /// <summary>
    /// The result points from a_kVec3Root to a_kVec3Target, even though the target comes first in
    /// the argument list.
    /// </summary>
    static public Vector3 GetDirectionOnGround(Vector3 a_kVec3Target, Vector3 a_kVec3Root)
    {
        a_kVec3Root.y = 0f;
        a_kVec3Target.y = 0f;
        return Vector3.Normalize(a_kVec3Target - a_kVec3Root);

    }

    static public float GetDistance(Vector3 a_kVec3Root, Vector3 a_kVec3Target)
    {
        a_kVec3Root.y = 0f;
        a_kVec3Target.y = 0f;
        return Vector3.Distance(a_kVec3Root, a_kVec3Target);
    }

    static public int GetValueByLevel(MinMaxValue a_kValue, int a_iMaxLv, int a_iCurrLv)
    {
        if (a_iCurrLv >= a_iMaxLv)
            return (int)a_kValue.m_iMax;

        // Integer steps: with base 10, max 20, max level 5 and level 3, the step is 10/4 = 2, so
        // the result is 2*2+10 = 14. The step divides by a_iMaxLv - 1, so a_iMaxLv must be above 1
        // for lower levels.
        return (((int)a_kValue.m_iMax - (int)a_kValue.m_iBase) / (a_iMaxLv - 1)) * (a_iCurrLv - 1) + (int)a_kValue.m_iBase;
    }

    static public float GetAnimationSpeedByLevel(MinMaxValue a_kValue, int a_iMaxLv, int a_iCurrLv)
    {

        float fMaxFactor = (int)a_kValue.m_iMax / (float)((int)a_kValue.m_iBase);

        if (a_iCurrLv >= a_iMaxLv)
            return fMaxFactor;

        // Scales from 1 at level 1 up to m_iMax/m_iBase: base 100, max 150, max level 6 and level
        // 3 give 0.5/5*2+1 = 1.2.
        return ((fMaxFactor - 1f) / (a_iMaxLv - 1f)) * (a_iCurrLv - 1f) + 1f;
    }

    static public float GetExpRatioByLevel(int a_iExpType, int a_iCurrExp, int a_iCurrLv)
    {

        int iBaseExp = 0;

        if (a_iCurrLv > 1)
        {
            iBaseExp = AfGlobalData.Instance.m_kItemExpData.GetLvMaxExp(a_iExpType, a_iCurrLv - 1);
        }

        int iMaxExp = AfGlobalData.Instance.m_kItemExpData.GetLvMaxExp(a_iExpType, a_iCurrLv);
        // Progress within the current level: with thresholds 100 at level 2 and 250 at level 3,
        // 175 exp at level 3 gives 75/150 = 0.5.
        float fRatio = ((float)(a_iCurrExp - iBaseExp) / (float)(iMaxExp - iBaseExp));
        return fRatio;
    }

    static public int GetNextLvUpExp(int a_iExpType, int a_iCurrExp, int a_iCurrLv)
    {

        int iMaxExp = AfGlobalData.Instance.m_kItemExpData.GetLvMaxExp(a_iExpType, a_iCurrLv);
        int iResult = iMaxExp - a_iCurrExp;
        return iResult;
    }


}
