/*
 * A plain class, not a singleton, that reads ShopJewelInfoTable.tsv into nine integer fields
 * describing jewel costs and counts. LoadTable must be called before the fields hold anything but
 * zero.
 */
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;

using CodeStage.AntiCheat.ObscuredTypes;

public class AfShopJewelInfoTable
{
	public int m_iStaminaJewel;
	public int m_iInventoryJewel;
	public int m_iInventorycount;
	public int m_iFriendJewel;
	public int m_iFriendCount;
	public int m_iBonusRewardJewel;
	public int m_iPremiumJewel;
	public int m_iFriendPoint;
	public int m_iBattleContinueJewel;

	public AfShopJewelInfoTable()
	{

	}

	public void LoadTable()
	{
		string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "ShopJewelInfoTable.tsv";
		FileInfo fileInfo = new FileInfo(path);
		if( false == fileInfo.Exists )
			return;
		StreamReader sr = new StreamReader(path, Encoding.UTF8);
		string tableData = sr.ReadToEnd();
		tableData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(tableData, Encoding.UTF8, true);

		//---------------------------------
		string[] lineData = Regex.Split(tableData, "\n");
		// There is no blank-line skip here, so every line, including any final one, must have nine
		// numeric columns. Each line overwrites all fields, so the last line's values are the ones
		// kept.
		for( int i=0; i<lineData.Length; ++i )
		{
			string[] data = Regex.Split(lineData[i], "\t");

			m_iStaminaJewel = int.Parse(data[0]);
			m_iInventoryJewel = int.Parse(data[1]);
			m_iInventorycount = int.Parse(data[2]);
			m_iFriendJewel = int.Parse(data[3]);
			m_iFriendCount = int.Parse(data[4]);
			m_iBonusRewardJewel = int.Parse(data[5]);
			m_iPremiumJewel = int.Parse(data[6]);
			m_iFriendPoint = int.Parse(data[7]);
			m_iBattleContinueJewel = int.Parse(data[8]);
		}

		sr.Close();
	}
}
