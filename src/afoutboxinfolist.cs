using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds the sent-box entries in order; index matches the draggable panel cell index.
/// </summary>
public class AfOutBoxInfoList
{
    List<AfOutBoxInfo> m_kOutBoxInfoList = new List<AfOutBoxInfo>();

    //---------------------------------------------------------------------------------
    // 概　要  リストにItemInfoを追加
    // 引　数  #0  AfOutBoxInfo   リストに追加したい情報        
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void AddOutBoxInfo(AfOutBoxInfo a_kInfo)
    {
        // Null entries are ignored, so GetCount counts only real entries.
        if (a_kInfo == null)
        {
            return;
        }

        m_kOutBoxInfoList.Add(a_kInfo);
    }

    //---------------------------------------------------------------------------------
    // 概　要  リストのItemInfoを空にする
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void RemoveAll()
    {
        m_kOutBoxInfoList.Clear();
    }

    //---------------------------------------------------------------------------------
    // 概　要  リストの要素数を返す
    // 引　数  なし
    // 戻り値  int  要素数
    //---------------------------------------------------------------------------------
    public int GetCount()
    {
        return m_kOutBoxInfoList.Count;
    }

    //---------------------------------------------------------------------------------
    // 概　要  リストからItemInfoを取得
    // 引　数  int  a_iIndex   指定したIndex
    // 戻り値  AfOutBoxInfo  範囲外ならnull
    //---------------------------------------------------------------------------------
    public AfOutBoxInfo GetOutBoxInfo(int a_iIndex)
    {
        // Indexes past the end return null; a negative index still throws.
        if (m_kOutBoxInfoList.Count <= a_iIndex)
        {
            return null;
        }

        return m_kOutBoxInfoList[a_iIndex];
    }
}
