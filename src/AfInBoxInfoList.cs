using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds the received-box entries in order; the index a cell is given is the index here.
/// </summary>
public class AfInBoxInfoList
{
    List<AfInBoxInfo> m_kInBoxInfoList = new List<AfInBoxInfo>();

    //---------------------------------------------------------------------------------
    // 概　要  リストにItemInfoを追加
    // 引　数  #0  AfInBoxInfo   リストに追加したい情報        
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void AddInBoxInfo(AfInBoxInfo a_kInfo)
    {
        // Null entries are ignored, so GetCount counts only real entries.
        if (a_kInfo == null)
        {
            return;
        }

        m_kInBoxInfoList.Add(a_kInfo);
    }

    //---------------------------------------------------------------------------------
    // 概　要  リストのItemInfoを置き換える
    // 引　数  #0  int         置き換えたいItemInfoのIndex
    // 引　数  #1  AfInBoxInfo 置き換えたいItemInfo
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void ChangeInBoxInfo(int a_iIndex, AfInBoxInfo a_kInfo)
    {
        if (a_kInfo == null)
        {
            return;
        }

        // The index must already exist, or List throws ArgumentOutOfRangeException; a null a_kInfo
        // leaves the old entry as is.
        m_kInBoxInfoList[a_iIndex] = a_kInfo;
    }
        
    //---------------------------------------------------------------------------------
    // 概　要  リストのItemInfoを空にする
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void RemoveAll()
    {
        m_kInBoxInfoList.Clear();
    }

    //---------------------------------------------------------------------------------
    // 概　要  リストの要素数を返す
    // 引　数  なし
    // 戻り値  int  要素数
    //---------------------------------------------------------------------------------
    public int GetCount()
    {
        return m_kInBoxInfoList.Count;
    }

    //---------------------------------------------------------------------------------
    // 概　要  リストからItemInfoを取得
    // 引　数  int  a_iIndex   指定したIndex
    // 戻り値  AfInBoxInfo  範囲外ならnull
    //---------------------------------------------------------------------------------
    public AfInBoxInfo GetInBoxInfo(int a_iIndex)
    {
        // Only the upper bound is checked, so a negative index still throws.
        if (m_kInBoxInfoList.Count <= a_iIndex)
        {
            return null;
        }

        return m_kInBoxInfoList[a_iIndex];
    }
}
