/*
 * Loads the jewel shop product table into a map keyed by product index and exposes single lookups
 * and the whole map. Init must run before use; a missing file leaves the map empty. Each row gives
 * type, group, jewel amount, unit price, bonus count and a store product id string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using System.Text;
using System.Text.RegularExpressions;

/******************************************************************
 * table data class
 ******************************************************************/
public class AfJewelData  {
	public int 			index;
	public int 			jewel;// 상점 리스트에 보이 는 보석개수
	public int 			gold;
	public int 			type;
	public int 			group;
	public int 			addcount;
	public string 		productID  = string.Empty;
}

/***********************
	상점 데이터 테이블
 ***********************/
public class AfShopData {
	Dictionary<int, AfJewelData> _jewelMap = new Dictionary<int, AfJewelData>();

	public void Init()
	{
		LoadJewelTable();
	}

	void Start () {
	}

	void Update () {
	}
		
	void LoadJewelTable()
	{
		string filePath 			= MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "ShopJewelTable.tsv";
		
		//File string read
		FileInfo fileInfo			= new FileInfo(filePath); 
		if (!fileInfo.Exists) 
		{
			return;
		}
		StreamReader reader 		= new StreamReader(filePath, Encoding.UTF8); string text = (reader.ReadToEnd()); 

		text =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(text, Encoding.UTF8, true);

		// Split into rows.
		string[] rows = Regex.Split(text, "\n"); 
		
		// Read each row.
		const int TAp 			= 0;
		// Column positions are offsets from TAp, which is 0, so the index is column 0 and the
		// product id is column 6.
		for (int i = 0; i < rows.Length; ++i) 
		{ 
			// Split row into cells.
			string[] cells = Regex.Split(rows[i], "\t"); 

			AfJewelData jewelData = new AfJewelData();
			
			// 상품인덱스
			jewelData.index			= int.Parse(cells[TAp+0]);
			// 충전타입
			jewelData.type			= int.Parse(cells[TAp+1]);
			// 충전그룹
			jewelData.group			= int.Parse(cells[TAp+2]);
			// 조각 수량
			jewelData.jewel			= int.Parse(cells[TAp+3]);
			// 조각 개당 가격
			jewelData.gold			= int.Parse(cells[TAp+4]);
			// 구매 추가 수량
			jewelData.addcount		= int.Parse(cells[TAp+5]);
			jewelData.productID		= cells[TAp+6];
			
			// The product index is the key; a repeated index makes Add throw.
			_jewelMap.Add(jewelData.index, jewelData);
		}
		reader.Close(); 
	}
	
	/// <summary>
	/// Walks the entries until a key equals index; returns null when none matches.
	/// </summary>
	public AfJewelData GetJewelData(int index)
	{
		AfJewelData data = null;
		foreach (KeyValuePair<int, AfJewelData> pair in _jewelMap)
		{
			if(pair.Key == index)
			{
				data = pair.Value;
				break;
			}
		}

		return data;
	}

	/// <summary>
	/// Returns the table's own dictionary, not a copy, so changes made by the caller alter the
	/// table.
	/// </summary>
	public Dictionary<int, AfJewelData> GetJewelDataMap()
	{
		return _jewelMap;
	}
}
