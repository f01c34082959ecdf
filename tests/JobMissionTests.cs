using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class JobMissionTests
{
	// The mission tables, the rewards they name, the words of the list; missions of the server's
	// replies: daily 1 (not done), daily 2 (done, not claimed), accumulated 7 at step 1201 with 12
	// counted.
	static AfHome NewMissions(AfGlobalData kData)
	{
		kData.m_kGlobalVar.m_iCountryType = (int)eCountryType.eCT_Usa;
		TestSupport.WriteTable(kData, "RewardTable.tsv", "1\t0\t0\t5\t-\t1", "4\t100\t0\t0\t-\t1", "5\t0\t10\t0\t-\t1");
		TestSupport.WriteTable(kData, "OneDayMissionTable.tsv", "101\t4\tk\tj\tClear a stage.", "102\t5\tk\tj\tHelp a friend.");
		TestSupport.WriteTable(kData, "AccumMissionTable.tsv", "1200\tk\tj\tClear 1% stages.");
		TestSupport.WriteTable(kData, "AccumMissionAchieveTable.tsv", "1201\t10\t4", "1202\t30\t1");
		JobHomeSetup.Strings(kData, "10011\tToo many points", "10104\tGot 1% coins", "10105\tGot 1% jewels", "10106\tGot 1% points", "10152\tDone, 1% days", "10162\tReceived");
		JobHomeSetup.Words(kData, "163\t1% coins", "164\t1% jewels", "165\t1% points", "191\tGet");
		JobHomeSetup.NewGlobalUI();
		AfHome kHome = JobHomeSetup.NewHome();
		kHome.m_kHomeProtocol.SendMessage("RetOneDayMission", "{\"ret\":1,\"count\":2,\"mission_data\":["
			+ "{\"mission_guid\":1,\"mission_id\":101,\"is_success\":false,\"is_reward\":false,\"expire_day\":1},"
			+ "{\"mission_guid\":2,\"mission_id\":102,\"is_success\":true,\"is_reward\":false,\"expire_day\":3}]}");
		kHome.m_kHomeProtocol.SendMessage("RetAccumMission", "{\"ret\":1,\"count\":1,\"mission_data\":["
			+ "{\"mission_guid\":7,\"achieve_id\":1201,\"curr_count\":12,\"is_success\":true,\"is_reward\":false}]}");
		kHome.m_kMission.ShowUI();
		return kHome;
	}

	// The mission screen from the server's lists: each row's reward and text from the tables, a
	// done daily mission claimable with its days, an accumulated one against its step's target.
	[Fact]
	public void MissionListShowsEachMissionsRewardTextAndState()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		AfHome kHome = NewMissions(kData);
		AfDialogMissionList kUI = kHome.m_kDialogMissionList;

		Assert.Equal(AfHome.eHomoType.eMission, kHome.m_eType);
		Assert.Equal(1, kData.m_kHomeData.GetOnDayMissionNotSuccessCount());
		AfOneDayMissionControlInfo kOpen = kUI.GetOneDayMissionControlInfo(1);
		Assert.Equal("100 coins", kOpen.m_kGetItemLabel);
		Assert.Equal("Clear a stage.", kOpen.m_kDesc);
		Assert.False(kOpen.m_bGetItem);
		AfOneDayMissionControlInfo kDone = kUI.GetOneDayMissionControlInfo(2);
		Assert.Equal("10 points", kDone.m_kGetItemLabel);
		Assert.Equal("Done, 3 days", kDone.m_kTitle);
		Assert.True(kDone.m_bGetItem);
		AfAccumulateMissionControlInfo kStep = kUI.GetAccumlateMissionControlInfo(7);
		Assert.Equal("Clear 10 stages.", kStep.m_kDesc);
		Assert.Equal(12, kStep.m_iCount);
		Assert.Equal(10, kStep.m_iMaxCount);
		Assert.True(kStep.m_bGetItem);
	}

	// A daily claim over the friend point limit is refused before it is sent; a claim's reply
	// takes the new total and marks the mission claimed. An accumulated claim moves the mission to
	// its next step (claimable only once its count reaches the new target); the last step's claim
	// ends the series.
	[Fact]
	public void ClaimsRespectTheFriendPointLimitAndMoveAccumulatedMissionsStepByStep()
	{
		AfGlobalData kData = TestSupport.NewGlobalData();
		AfHome kHome = NewMissions(kData);
		AfGlobalUI kUI = MonoSingletonPersistent<AfGlobalUI>.Instance;
		kData.m_kCharInfo.m_iMaxFriendPoint = 100;
		kData.m_kCharInfo.m_iFriendPoint = 95;

		kHome.m_kMission.SendMessage("OnOneDayMissionListBtn", 2);
		Assert.Equal("Too many points", JobServer.Message());
		kUI.m_kDialogMsgBox.SetActive(false);

		kData.m_kCharInfo.m_iFriendPoint = 40;
		kHome.m_kMission.SendMessage("OnOneDayMissionListBtn", 2);
		kHome.m_kHomeProtocol.SendMessage("RetMissionReward", "{\"ret\":1,\"reward_result\":{\"friend_point\":50}}");
		Assert.Equal(50, kData.m_kCharInfo.m_iFriendPoint);
		Assert.True(kData.m_kHomeData.GetOneDayMission(2).bReward);
		Assert.Equal(0, kData.m_kHomeData.GetOnDayMissionRewardCount());
		Assert.Equal("Received", kHome.m_kDialogMissionList.GetOneDayMissionControlInfo(2).m_kTitle);

		AfAccumulateMissionInfo kMission = kData.m_kHomeData.GetAccumMission(7);
		kHome.m_kMission.SendMessage("OnAccumulateMissionListBtn", 7);
		kHome.m_kHomeProtocol.SendMessage("RetAccumulateMissionReward", "{\"ret\":1,\"reward_result\":{\"coin\":100,\"next_id\":1202}}");
		Assert.Equal(100, kData.m_kCharInfo.m_iCoin);
		Assert.Equal(1202, kMission.iIndex);
		Assert.False(kMission.bSuccess);
		AfAccumulateMissionControlInfo kStep = kHome.m_kDialogMissionList.GetAccumlateMissionControlInfo(7);
		Assert.Equal("Clear 30 stages.", kStep.m_kDesc);
		Assert.False(kStep.m_bGetItem);

		kMission.iAccumulateCount = 31;
		kMission.bSuccess = true;
		kHome.m_kMission.SendMessage("OnAccumulateMissionListBtn", 7);
		kHome.m_kHomeProtocol.SendMessage("RetAccumulateMissionReward", "{\"ret\":1,\"reward_result\":{\"jewel\":5,\"next_id\":0}}");
		Assert.True(kMission.bReward);
		Assert.Equal(30, kStep.m_iCount);
		Assert.True(kStep.m_bAllHideBtn);
		Assert.Equal(0, kData.m_kHomeData.GetAccumMissionRewardCount());
	}

	// On the server, stage clears do the stage missions: "Clear one stage." is done and pays its
	// 100 coins once; the tenth clear does step 1201 of "Clear 1% stages.", whose claim pays and
	// moves the series to 1202 (30 clears), not done yet.
	[Fact]
	public void StageClearsDoTheStageMissionsWhichPayOnce()
	{
		using (JobServer s = new JobServer())
		{
			long lUid = s.NewUser("Clearer");
			for (int i = 0; i < 10; ++i)
			{
				s.Post(lUid, "cmd", "1404", "stage_id", "100101", "equip_page", "0");
				Assert.Equal(1, (int)s.Post(lUid, "cmd", "1405", "stage_id", "100101")["ret"]);
			}

			JsonNode kDaily = s.Post(lUid, "cmd", "3000")["mission_data"].AsArray().Single(m => (int)m["mission_id"] == 101);
			Assert.True((bool)kDaily["is_success"]);
			string kGuid = kDaily["mission_guid"].ToString();
			Assert.Equal(100, (int)s.Post(lUid, "cmd", "3001", "mission_guid", kGuid)["reward_result"]["coin"]);
			Assert.Equal(300101, (int)s.Post(lUid, "cmd", "3001", "mission_guid", kGuid)["reason"]);

			JsonNode kSeries = s.Post(lUid, "cmd", "4000")["mission_data"].AsArray().Single(m => (int)m["achieve_id"] / 100 == 12);
			Assert.Equal(10, (int)kSeries["curr_count"]);
			Assert.True((bool)kSeries["is_success"]);
			kGuid = kSeries["mission_guid"].ToString();
			JsonObject kPaid = s.Post(lUid, "cmd", "4001", "mission_guid", kGuid);
			Assert.Equal(200, (int)kPaid["reward_result"]["coin"]);
			Assert.Equal(1202, (int)kPaid["reward_result"]["next_id"]);
			Assert.Equal(400003, (int)s.Post(lUid, "cmd", "4001", "mission_guid", kGuid)["reason"]);
		}
	}
}
