using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class DefinitionsTests
{
	// The global data object as the game makes it, its table folder under a fresh data path.
	static AfGlobalData NewGlobalData()
	{
		Player.Reset();
		Player.DataPath = Path.Combine(Path.GetTempPath(), "defs-tests-" + Guid.NewGuid().ToString("N"));
		AfGlobalData kData = MonoSingletonPersistent<AfGlobalData>.Instance;
		Directory.CreateDirectory(kData.g_kTablePath);
		return kData;
	}

	// A table as the download step leaves it: tab-separated rows, each UTF-8 byte raised by 99,
	// then Base64.
	static void WriteTable(AfGlobalData a_kData, string a_kName, params string[][] a_kRows)
	{
		string[] kLines = Array.ConvertAll(a_kRows, r => string.Join("\t", r));
		byte[] kBytes = Encoding.UTF8.GetBytes(string.Join("\n", kLines));
		for (int i = 0; i < kBytes.Length; ++i)
			kBytes[i] = (byte)(kBytes[i] + 99);
		File.WriteAllText(a_kData.g_kTablePath + a_kName, Convert.ToBase64String(kBytes));
	}

	[Fact]
	public void WeaponTableColumnsReachTheirFields()
	{
		AfGlobalData kData = NewGlobalData();
		string[] kRow = {
			"1001", "검", "설명", "0", "3", "0", "w_icon", "w_bg", "w_obj", "w_event", "w_ctrl", "10", "20",
			"2", "255,0,0", "trail", "5", "30", "1", "", "100", "300", "7", "0.5", "1.5", "4", "6", "2",
			"1.25", "50", "10", "5001", "", "5002", "", "", "100", "1" };
		WriteTable(kData, "WeaponItemTable.tsv", kRow);

		kData.m_kItemManager.Init();
		AfItemData kItem = kData.m_kItemManager.GetItemData(1001);

		Assert.NotNull(kItem);
		Assert.Equal((int)eEquipType.eWeapon, kItem.m_iEquipType);
		Assert.Equal((int)eItemType.eItemType_Normal, kItem.m_iType);
		Assert.Equal((int)eItemGradeType.eGT_3, kItem.m_iGradeType);
		Assert.Equal("w_ctrl", kItem.m_kControllerName);
		Assert.Equal(20, kItem.m_iMaskHue);
		Assert.Equal(5, kItem.m_iCost);
		Assert.Equal(30, kItem.m_iMaxLv);
		Assert.Equal(new[] { (int)eElementType.eFire }, kItem.m_iAttributeTypeList);
		Assert.Equal(300, (int)kItem.m_svAttack.m_iMax);
		Assert.Equal(7, (int)kItem.m_iCritcal);
		Assert.Equal(10, kItem.m_iPercentSellCoin);
		Assert.Equal(new[] { 5001, 5002 }, kItem.m_kSkillList.ConvertAll(s => (int)s.iIndex));
		Assert.Equal(100, kItem.m_iExpType);
		Assert.Equal(WeaponHandType.TwoHand, kItem.m_weaponHandType);
	}

	// The server's country code picks the description column: Korea 2, Japan 3, USA 4.
	[Fact]
	public void MissionDescriptionFollowsTheCountry()
	{
		AfGlobalData kData = NewGlobalData();
		WriteTable(kData, "OneDayMissionTable.tsv", new[] { "7", "70", "kr", "jp", "en" });

		kData.m_kGlobalVar.m_iCountryType = (int)eCountryType.eCT_Japan;
		AfOneDayMissionData kMission = MonoSingletonPersistent<AfMissionDataTable>.Instance.GetOneDayMissionData(7);

		Assert.Equal(70, kMission.iRewardIndex);
		Assert.Equal("jp", kMission.kDesc);
	}
}
