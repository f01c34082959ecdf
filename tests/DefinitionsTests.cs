using UnityEngine;
using Xunit;

public class DefinitionsTests
{
	[Fact]
	public void WeaponTableColumnsReachTheirFields()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		string[] kRow = {
			"1001", "검", "설명", "0", "3", "0", "w_icon", "w_bg", "w_obj", "w_event", "w_ctrl", "10", "20",
			"2", "255,0,0", "trail", "5", "30", "1", "", "100", "300", "7", "0.5", "1.5", "4", "6", "2",
			"1.25", "50", "10", "5001", "", "5002", "", "", "100", "1" };
		TestSupport.WriteTable(kData, "WeaponItemTable.tsv", string.Join("\t", kRow));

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
		AfGlobalData kData = TestSupport.NewGlobalData();
		TestSupport.WriteTable(kData, "OneDayMissionTable.tsv", "7\t70\tkr\tjp\ten");

		kData.m_kGlobalVar.m_iCountryType = (int)eCountryType.eCT_Japan;
		AfOneDayMissionData kMission = MonoSingletonPersistent<AfMissionDataTable>.Instance.GetOneDayMissionData(7);

		Assert.Equal(70, kMission.iRewardIndex);
		Assert.Equal("jp", kMission.kDesc);
	}

	// PlusTable: equip type, grade, attack, critical, HP. A body's row is read back for a body, a pet's for a pet.
	[Fact]
	public void PlusValuesAreReadFromTheMapTheirRowLoadsInto()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		TestSupport.WriteTable(kData, "PlusTable.tsv", "2\t1\t1.5\t0\t0", "4\t1\t2\t0\t0");

		Assert.Equal(3f, MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.eBody, 1, ePlusType.eAttack, 2));
		Assert.Equal(4f, MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)eEquipType.ePet, 1, ePlusType.eAttack, 2));
	}

	// A skill's cool time by level: a level at or below 0 counts as 1, so a skill of one level gives its max.
	[Fact]
	public void ALevelOfZeroOnAOneLevelSkillGivesTheMax()
	{
		Assert.Equal(8f, new MinMax(5f, 8f).GetValueByLevel(0, 1));
	}
}
