// Stands in for the game's server: the game script. One handler per "cmd" number of the client's
// Protocall.SEND_NET_CMD; each answers "ret" and the fields the client's handler for that command
// reads, built from the request and from the account this server keeps. Ids, prices and starting
// values come from the tables it serves (data/Tables); its rules are those the client shows (the
// coins of an enhance or evolution, the exp and levels an enhance gives, experience and ranks,
// missions done by the plays their texts name). An unknown cmd answers ret 0.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class GameScript
	{
		/// <summary>
		/// The fields of one post and the account its "uid" names.
		/// </summary>
		public class Req
		{
			public Dictionary<string, string> Form;
			public Account Me;

			public string S(string a_kKey)
			{
				string kValue;
				return Form.TryGetValue(a_kKey, out kValue) ? kValue : string.Empty;
			}

			public long L(string a_kKey)
			{
				long lValue;
				return long.TryParse(S(a_kKey), out lValue) ? lValue : 0;
			}

			public int I(string a_kKey)
			{
				return (int)L(a_kKey);
			}
		}

		// What the tables say about one id.
		class Entry
		{
			public int Id;
			public string Name = string.Empty;
			public int Grade;
			public int Price;
			public int MaxLevel = 1;
			// what an enhance reads: the equip type, first attribute, food exp (a pet's reward exp)
			// and exp type
			public int EquipType;
			public int Attribute;
			public float FoodExp;
			public int ExpType;
		}

		// Error codes of Protocall.RES_ERRORMSG.
		const int ERR_TICKET = 100002;
		const int ERR_DEVICE_ID = 100010;
		const int ERR_NICKNAME = 100011;
		const int ERR_USER_ID = 100012;
		const int ERR_ITEM_ID = 100014;
		const int ERR_COIN_NOT_ENOUGH = 100017;
		const int ERR_JEWEL_NOT_ENOUGH = 100018;
		const int ERR_STAMINA_NOT_ENOUGH = 100019;
		const int ERR_FRIEND_UID = 100024;
		const int ERR_STAGE_ID = 100028;
		const int ERR_FRIEND_POINT_NOT_ENOUGH = 100032;
		const int ERR_INVITE_FULL = 150200;
		const int ERR_INVITE_DUPLICATE = 150201;
		const int ERR_PRODUCT_DATA = 170501;
		const int ERR_DEVICE_ID_NOT_FOUND = 100100;
		const int ERR_ACCOUNT_EXIST = 100200;
		const int ERR_NAME_EXIST = 100201;

		// The region the server answers to SEND_COUNTRY_CODE: eCountryType.eCT_Usa, whose column the
		// shipped tables fill.
		const int COUNTRY_CODE = 2;
		const int EQUIP_PAGES = 5;
		const int INVENTORY_START = 50;
		// AfGlobalVar.m_fTypeBoundsExp: a material of the base's kind gives half as much again
		const float TYPE_BOUNDS_EXP = 1.5f;

		static readonly string[] s_kSteps = { "NONE", "INTRO", "BATTLE", "GACHA", "INHANCE", "NICKNAME", "END" };

		readonly GameData m_kData;
		readonly Accounts m_kAccounts;
		public readonly string SocketAddress;
		// --event-popup: SEND_REQ_TODAY_EVENT_POPUP answers the popup of EventPopupTable.tsv
		public bool EventPopupOn;
		readonly Dictionary<int, Func<Req, JsonObject>> m_kHandlers;
		readonly Dictionary<int, Entry> m_kItems = new Dictionary<int, Entry>();
		readonly Dictionary<int, Entry> m_kPets = new Dictionary<int, Entry>();
		readonly Dictionary<int, Entry> m_kMaterials = new Dictionary<int, Entry>();
		readonly Dictionary<int, Entry> m_kStones = new Dictionary<int, Entry>();
		// raid and multiplay rooms live only while the server runs
		readonly Dictionary<int, RaidRoomData> m_kRaidRooms = new Dictionary<int, RaidRoomData>();
		readonly Dictionary<int, List<long>> m_kMultiRooms = new Dictionary<int, List<long>>();
		readonly Dictionary<int, int> m_kMultiStages = new Dictionary<int, int>();
		// the players of each room whose game has begun, and those of them who took its reward
		readonly Dictionary<int, List<long>> m_kMultiPlayers = new Dictionary<int, List<long>>();
		readonly Dictionary<int, HashSet<long>> m_kMultiCleared = new Dictionary<int, HashSet<long>>();
		readonly List<JsonObject> m_kGachaLog = new List<JsonObject>();
		int m_iNextRoom = 1;

		public GameScript(GameData a_kData, Accounts a_kAccounts, string a_kSocketAddress)
		{
			m_kData = a_kData;
			m_kAccounts = a_kAccounts;
			SocketAddress = a_kSocketAddress;

			// Column numbers are those the client's loaders read (see the '#' header of each table).
			AddEntries(m_kItems, "WeaponItemTable.tsv", 1, 4, 30, 17);
			AddEntries(m_kItems, "ArmorItemTable.tsv", 1, 4, 20, 12);
			AddEntries(m_kPets, "PetTable.tsv", 1, 5, 42, 20);
			AddEntries(m_kMaterials, "EnhanceMaterialsTable.tsv", 1, -1, 8, -1);
			AddEntries(m_kStones, "EvolutionStoneTable.tsv", 1, 3, -1, -1);
			AddExp(m_kItems, "WeaponItemTable.tsv", 5, 18, 29, 36);
			AddExp(m_kItems, "ArmorItemTable.tsv", 5, -1, 19, 26);
			AddExp(m_kPets, "PetTable.tsv", -1, 21, 41, 48);

			m_kHandlers = new Dictionary<int, Func<Req, JsonObject>>
			{
				// account and start
				[1000] = r => Ok().With("code", COUNTRY_CODE),
				[1008] = r => Ok().With("did", Guid.NewGuid().ToString("N")),
				[1001] = DeviceId,
				[1002] = CreateAccount,
				[1006] = CreateAccount,
				[1007] = ChangeNickName,
				[1003] = Login,
				[1010] = UserData,
				[1011] = UserData,
				[1020] = r => Ok().With("stamina_data", StaminaData(r.Me)),
				[6002] = r => Ok().With("step", r.Me.Step),
				[6001] = UpdateTutorial,
				[6006] = r => { r.Me.BattleDone = true; return Ok(); },
				[6007] = r => { r.Me.MultiplayDone = true; return Ok(); },
				[6004] = r => Ok(),
				[6008] = r => Ok().With("raid_done", r.Me.RaidDone).With("battle_done", r.Me.BattleDone).With("multiplay_done", r.Me.MultiplayDone),
				[1005] = r => Ok().With("down_data", new JsonObject { ["banner_count"] = 0, ["banner_image"] = new JsonArray(), ["event_count"] = 0, ["event_image"] = new JsonArray(), ["gacha_count"] = 0, ["gacha_image"] = new JsonArray() }),
				[7000] = AddLinkAccount,
				[7001] = LinkAccount,
				[7004] = r => Ok(),

				// inventory
				[1100] = r => Ok().With("count", r.Me.Items.Count).With("item_data", Array(r.Me.Items, t => ItemJson(t, true))),
				[1101] = r => Ok().With("count", r.Me.ItemBook.Count).With("item_book", Array(r.Me.ItemBook, b => new JsonObject { ["item_id"] = b.Key, ["is_new"] = b.Value })),
				[1103] = r => Remove(r, r.Me.Items, r.L("item_guid")) ? Ok() : Fail(ERR_ITEM_ID),
				[1104] = r => Sell(r, r.Me.Items, m_kItems, "item_guid"),
				[1105] = r => Flag(r, r.Me.Items, "item_guid", t => t.New = false),
				[1106] = r => Flag(r, r.Me.Items, "item_guid", t => t.Favor = r.S("set") == "1"),
				[1107] = r => Enhance(r, r.Me.Items, "base_item_guid", "src_item_guid", true),
				// the tutorial's enhance is free: its account holds no coins yet
				[6010] = r => Step(r, Enhance(r, r.Me.Items, "base_item_guid", "src_item_guid", false), "NICKNAME"),
				[1108] = EvolutionItem,
				[1109] = r => { r.Me.ItemBook[r.I("item_id")] = false; return Ok(); },
				[1110] = r => { foreach (Thing t in r.Me.Items.Where(t => Kind(t.Id) == r.I("kind"))) t.New = false; return Ok(); },
				[1111] = r => { foreach (int i in r.Me.ItemBook.Keys.Where(i => Kind(i) == r.I("kind")).ToList()) r.Me.ItemBook[i] = false; return Ok(); },
				[1200] = r => Ok().With("count", r.Me.Pets.Count).With("pet_data", Array(r.Me.Pets, t => PetJson(t, true))),
				[1201] = r => Ok().With("count", r.Me.PetBook.Count).With("pet_book", Array(r.Me.PetBook, b => new JsonObject { ["pet_id"] = b.Key, ["is_new"] = b.Value })),
				[1203] = r => Remove(r, r.Me.Pets, r.L("pet_guid")) ? Ok() : Fail(ERR_ITEM_ID),
				[1204] = r => Sell(r, r.Me.Pets, m_kPets, "pet_guid"),
				[1205] = r => Flag(r, r.Me.Pets, "pet_guid", t => t.New = false),
				[1206] = r => Flag(r, r.Me.Pets, "pet_guid", t => t.Favor = r.S("set") == "1"),
				[1207] = r => Enhance(r, r.Me.Pets, "base_pet_guid", "src_guid", true),
				[1208] = EvolutionPet,
				[1209] = r => { r.Me.PetBook[r.I("pet_id")] = false; return Ok(); },
				[1213] = r => { foreach (Thing t in r.Me.Pets) t.New = false; return Ok(); },
				[1214] = r => { foreach (int i in r.Me.PetBook.Keys.ToList()) r.Me.PetBook[i] = false; return Ok(); },
				// every stone of the table, none held counting 0: AfUtility.GetEvolutionType looks up each evolution's stones
				[1210] = r => Ok().With("count", m_kStones.Count).With("stone_data", Array(m_kStones.Keys, i => StoneJson(i, r.Me.Stones.TryGetValue(i, out int[] c) ? c : new int[2], true))),
				[1212] = r => { foreach (int[] s in r.Me.Stones.Values) s[1] = 0; return Ok(); },
				[2200] = r => Ok().With("count", r.Me.Materials.Count).With("material_data", Array(r.Me.Materials, MaterialJson)),
				[2201] = r => Remove(r, r.Me.Materials, r.L("material_guid")) ? Ok() : Fail(ERR_ITEM_ID),
				[2202] = r => Sell(r, r.Me.Materials, m_kMaterials, "material_guid"),
				[2204] = r => { foreach (Thing t in r.Me.Materials) t.New = false; return Ok(); },
				[2100] = r => Ok().With("count", 0).With("friendly_master_data", new JsonArray()),

				// equipment
				[1300] = r => Ok().With("equip_data", Array(r.Me.Equip, EquipJson)),
				[1301] = r => SetPage(r.Me, r.I("page")) ? Ok().With("page", r.Me.EquipPage) : Fail(100022),
				[1302] = ChangeEquip,
				[1303] = FriendEquip,

				// stages
				[1400] = r => Ok().With("count", r.Me.Clears.Count).With("clear_data", Array(r.Me.Clears, c => ClearJson(c.Key, c.Value))),
				[1401] = r => Ok().With("count", 0).With("event_data", new JsonArray()),
				// the zones of the asked world (event, multiplay) are open: this server keeps no schedule, so until the day's end
				[1402] = r => Ok().With("count", m_kData.Rows("ZoneTable.tsv").Count(x => x[1] == r.S("world_id")))
					.With("zone_list", Array(m_kData.Rows("ZoneTable.tsv").Where(x => x[1] == r.S("world_id")), x => new JsonObject { ["zone_id"] = int.Parse(x[0]), ["end_time"] = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss") })),
				[1403] = HelperList,
				[1404] = EntranceStage,
				[1408] = EntranceStage,
				[1405] = ClearStage,
				[1406] = r => { r.Me.PlayingStage = 0; return Ok(); },
				[1407] = r => Pay(r, JewelPrice(8)) ? Ok().With("jewel", r.Me.Jewel) : Fail(ERR_JEWEL_NOT_ENOUGH),
				[1409] = SelectBonus,
				[1410] = r => Pay(r, JewelPrice(5)) ? Ok().With("jewel", r.Me.Jewel) : Fail(ERR_JEWEL_NOT_ENOUGH),

				// friends and mail
				[1500] = r => Ok().With("count", r.Me.Friends.Count).With("friend_data", Array(r.Me.Friends, f => UserJson(f.Key).With("help_date", f.Value[1]).With("is_new", f.Value[0] != 0))),
				[1501] = r => Ok().With("count", r.Me.Invites.Count).With("invite_data", Array(r.Me.Invites, f => UserJson(f.Key).With("receive_date", f.Value[1]).With("is_new", f.Value[0] != 0))),
				[1502] = InviteFriend,
				[1503] = r => Answer(r, true),
				[1504] = r => Answer(r, false),
				[1505] = DeleteFriend,
				[1516] = r => m_kAccounts.ByUid(r.L("friend_uid")) != null ? Ok().With("friend_data", UserJson(r.L("friend_uid"))) : Fail(ERR_FRIEND_UID),
				[1517] = r => { foreach (long[] f in r.Me.Friends.Values) f[0] = 0; return Ok(); },
				[1518] = r => { foreach (long[] f in r.Me.Invites.Values) f[0] = 0; return Ok(); },
				[1507] = r => Ok().With("count", r.Me.Mails.Count).With("mail_data", Array(r.Me.Mails, UserMailJson)),
				[1508] = SendMail,
				[1509] = r => MailOp(r, m => m.New = false),
				[1511] = r => MailOp(r, m => r.Me.Mails.Remove(m)),
				[1512] = r => Ok().With("count", r.Me.GmMails.Count).With("mail_data", Array(r.Me.GmMails, GmMailJson)),
				[1510] = ReceiveAttachment,
				[1513] = r => { foreach (Mail m in r.S("type") == "GM" ? r.Me.GmMails : r.Me.Mails) m.New = false; return Ok(); },

				// gacha
				[1600] = r => NewBoard(r, 1, false),
				[1605] = r => NewBoard(r, Math.Max(1, r.I("level")), r.S("islucky") == "1" || r.S("islucky") == "True"),
				[1602] = r => NewBoard(r, 1, false),
				// the tutorial's board holds eggs: its prize goes to the first pet slot (AfTutorialGacha)
				[6003] = r => NewBoard(r, 1, false, true),
				[1601] = r => SelectGacha(r, JewelPrice(6)),
				[6009] = r => Step(r, SelectGacha(r, 0), "INHANCE"),
				[1603] = r => { r.Me.GachaBoard.Clear(); return Ok(); },
				[1604] = FriendGacha,
				[1607] = r => Ok().With("count", m_kGachaLog.Count).With("gacha_list", Array(m_kGachaLog, g => (JsonObject)g.DeepClone())),

				// shop: money purchases are never paid here (the billing stand-in answers unpaid)
				[1700] = r => Ok(0).With("jewel", r.Me.Jewel).With("reason", "not paid"),
				[1704] = r => Ok(0).With("reason", "not paid"),
				[1705] = r => Ok(0).With("reason", "not paid"),
				[1706] = r => Ok(0).With("reason", "not paid"),
				[1707] = r => Ok(),
				[1708] = r => Ok(0).With("reason", "not paid"),
				[1709] = r => Ok(0).With("reason", "not paid"),
				[1710] = r => Fail(0),
				[1711] = r => Ok(0).With("reason", "not paid"),
				[1701] = BuyStamina,
				// slots: a refused purchase answers the product error, as AfBuyFriend and AfBuyInventory read it
				[1702] = r => Pay(r, JewelPrice(3)) ? Ok().With("jewel", r.Me.Jewel).With("friend", r.Me.MaxFriend += JewelPrice(4)) : Fail(ERR_PRODUCT_DATA),
				[1703] = r => Pay(r, JewelPrice(1)) ? Ok().With("jewel", r.Me.Jewel).With("inventory", r.Me.MaxInventory += JewelPrice(2)) : Fail(ERR_PRODUCT_DATA),

				// notices (NoticeTable.tsv), the home's banners (BannerTable.tsv) and the event popup of the day (EventPopupTable.tsv, with --event-popup)
				[1800] = r => Notices(0, int.MaxValue),
				[1801] = r => Notices(0, int.MaxValue),
				[1802] = NoticeData,
				[1803] = r => Ok().With("count", m_kData.Rows("NoticeTable.tsv").Count),
				[1804] = r => Notices(r.I("startIndex"), r.I("count")),
				[1805] = Banners,
				[1806] = BannerData,
				[1807] = EventPopup,

				// push
				[1903] = r => Ok(),
				[1910] = r => Ok(),
				[1911] = r => Ok(),

				// raid
				[2000] = r => Ok().With("count", m_kData.Column("RaidTable.tsv", 0).Count).With("raid_list", new JsonArray(m_kData.Column("RaidTable.tsv", 0).Select(i => (JsonNode)i).ToArray())),
				[2001] = r => Ok().With("count", RoomsOf(r.Me).Count).With("raidroom_list", new JsonArray(RoomsOf(r.Me).Select(x => RaidListJson(x, r.Me)).ToArray())),
				[2002] = CreateRaid,
				[2003] = JoinRaid,
				[2004] = RaidRoom,
				[2007] = RaidReward,
				[2008] = UseRaidJewel,
				[2013] = TutorialRaidReward,

				// missions and pet book
				[3000] = r => Ok().With("count", Missions(r.Me.OneDayMissions, "OneDayMissionTable.tsv").Count).With("mission_data", Array(r.Me.OneDayMissions, m => new JsonObject { ["mission_guid"] = m.Key, ["mission_id"] = m.Value[0], ["is_success"] = m.Value[1] != 0, ["is_reward"] = m.Value[2] != 0, ["expire_day"] = 1 })),
				[4000] = r => Ok().With("count", Missions(r.Me.AccumMissions, "AccumMissionAchieveTable.tsv").Count).With("mission_data", Array(r.Me.AccumMissions, m => new JsonObject { ["mission_guid"] = m.Key, ["achieve_id"] = m.Value[0], ["curr_count"] = m.Value[3], ["is_success"] = m.Value[1] != 0, ["is_reward"] = m.Value[2] != 0 })),
				[3001] = MissionReward,
				[4001] = AccumMissionReward,
				[5000] = PetCommunityReward,
				[5001] = r => Ok().With("is_reward", r.Me.PetCommunityRewarded),

				// recommendation
				[7200] = AddRecommend,
				[7201] = r => Ok().With("count", r.Me.RecommendCount),

				// multiplay rooms (the battle itself goes over the socket side)
				[7300] = CreateMultiRoomId,
				[7301] = r => Room(r) != null ? Ok() : Fail(730100),
				[7302] = r => Ok().With("count", m_kMultiRooms.Count),
				[7303] = r => Room(r) != null ? Ok().With("count", Room(r).Count) : Fail(730300),
				[7313] = JoinMultiRoom,
				[7305] = r => { if (Room(r) != null) Room(r).Remove(r.Me.Uid); return Ok(); },
				[7308] = r => { m_kMultiRooms.Remove(r.I("room_id")); return Ok(); },
				[7309] = r => Room(r) != null ? Ok() : Fail(730201),
				[7399] = r => Room(r) != null ? Ok() : Fail(730201),
				[7310] = ClearMulti,
			};
		}

		/// <summary>
		/// Answers one post of the game script.
		/// </summary>
		public JsonObject Run(Dictionary<string, string> a_kForm)
		{
			Req r = new Req { Form = a_kForm };
			int iCmd;
			Func<Req, JsonObject> kHandler;
			if (!int.TryParse(r.S("cmd"), out iCmd) || !m_kHandlers.TryGetValue(iCmd, out kHandler))
				return Ok(0);

			if (a_kForm.ContainsKey("uid"))
			{
				r.Me = m_kAccounts.ByUid(r.L("uid"));
				if (r.Me == null)
					return Fail(ERR_USER_ID);
				// A ticket from another login is refused the way Protocall.CheckTicket expects.
				if (a_kForm.ContainsKey("ticket") && r.S("ticket") != r.Me.Ticket)
					return Fail(ERR_TICKET).With("ticket", ERR_TICKET);
			}
			else if (NeedsAccount(iCmd))
			{
				return Fail(ERR_USER_ID);
			}

			JsonObject kReply = kHandler(r);
			m_kAccounts.Save();
			return kReply;
		}

		// Commands posted without "uid" (they name a device, a room or nothing).
		static bool NeedsAccount(int a_iCmd)
		{
			int[] kWithoutUid = { 1000, 1001, 1002, 1005, 1006, 1008, 1303, 1401, 1800, 1801, 1802, 1803, 1804, 1805, 1806, 1807, 1910, 1911, 2004, 7001, 7303, 7399 };
			return !kWithoutUid.Contains(a_iCmd);
		}

		#region Account and start

		JsonObject DeviceId(Req r)
		{
			Account kAccount = m_kAccounts.ByDid(r.S("did"));
			if (kAccount == null)
				return Fail(ERR_DEVICE_ID_NOT_FOUND);
			kAccount.Ticket = Guid.NewGuid().ToString("N");
			return Ok().With("uid", kAccount.Uid.ToString()).With("ticket", kAccount.Ticket);
		}

		JsonObject CreateAccount(Req r)
		{
			string kDid = r.S("did");
			if (kDid.Length == 0)
				return Fail(ERR_DEVICE_ID);
			if (m_kAccounts.ByDid(kDid) != null)
				return Fail(ERR_ACCOUNT_EXIST);

			Account a = m_kAccounts.Create(kDid);
			a.Platform = r.S("platform");
			// Starting values: the rank 1 row of UserRankTable (stamina, friends, jewel, cost).
			string[] kRank = RankRow(1);
			if (kRank != null)
				Reach(a, kRank);
			a.MaxInventory = INVENTORY_START;

			// The default equipment of UserBaseTable, worn on every page.
			long[] kPage = new long[6];
			string[] kBase = m_kData.Rows("UserBaseTable.tsv").LastOrDefault();
			for (int i = 0; kBase != null && i < 4; ++i)
			{
				Thing t = Give(a, int.Parse(kBase[1 + i]));
				if (t != null)
				{
					t.New = false;
					kPage[i] = t.Guid;
				}
			}
			for (int i = 0; i < EQUIP_PAGES; ++i)
				a.Equip.Add((long[])kPage.Clone());
			// an account that starts past the tutorial (--tutorial-done) holds what its battle gave
			if (a.Step == "END")
				GiveTutorialBattleRewards(a);
			return Ok().With("uid", a.Uid.ToString()).With("ticket", a.Ticket);
		}

		JsonObject ChangeNickName(Req r)
		{
			string kName = r.S("nickname").Trim();
			if (kName.Length == 0)
				return Fail(ERR_NICKNAME);
			if (m_kAccounts.List.Any(a => a != r.Me && a.Nickname == kName))
				return Fail(ERR_NAME_EXIST);
			r.Me.Nickname = kName;
			return Ok();
		}

		JsonObject Login(Req r)
		{
			Account a = r.Me;
			DateTime kNow = DateTime.Now;
			string kToday = kNow.ToString("yyyy-MM-dd");
			bool bNewDay = a.LastLoginDay != kToday;
			if (bNewDay)
			{
				// the streak runs through the days of its table (the dialog's seven), then starts again
				int iStreakDays = Math.Max(1, m_kData.Rows("LoginBonusContTable.tsv").Count());
				a.ContinueDays = a.LastLoginDay == kNow.AddDays(-1).ToString("yyyy-MM-dd") ? a.ContinueDays % iStreakDays + 1 : 1;
				a.AccumDays += 1;
				a.LastLoginDay = kToday;
				// the one-day missions start again
				a.OneDayMissions.Clear();
				// the rewards the home's login dialogs show for these days arrive in the reward box
				LoginReward(a, "LoginBonusContTable.tsv", a.ContinueDays);
				LoginReward(a, "LoginBonusAccumTable.tsv", a.AccumDays);
			}
			a.LastLogin = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			return Ok().With("login_date", new JsonObject { ["new_day"] = bNewDay, ["continue_days"] = a.ContinueDays, ["accum_days"] = a.AccumDays });
		}

		/// <summary>
		/// A GM mail carrying the RewardTable row that the bonus table names for the day, if any.
		/// </summary>
		void LoginReward(Account a, string a_kTable, int a_iDay)
		{
			string[] kDay = m_kData.Rows(a_kTable).FirstOrDefault(x => x[0] == a_iDay.ToString());
			if (kDay != null)
				RewardMail(a, kDay[1], "Login reward", "Day " + a_iDay);
		}

		/// <summary>
		/// A GM mail carrying a RewardTable row, if there is one of that id.
		/// </summary>
		void RewardMail(Account a, string a_kReward, string a_kSubject, string a_kContents)
		{
			Mail m = new Mail { Id = m_kAccounts.NextMailId++, Type = "GM", Subject = a_kSubject, Contents = a_kContents, SendDate = Now() };
			if (!Reward(a_kReward, out m.AttachKind, out m.AttachValue))
				return;
			a.GmMails.Add(m);
		}

		/// <summary>
		/// What a RewardTable row gives, as a mail attachment's kind (see Grant) and value; false when
		/// there is no row of that id.
		/// </summary>
		bool Reward(string a_kReward, out string a_kKind, out int a_iValue)
		{
			string[] kReward = m_kData.Rows("RewardTable.tsv").FirstOrDefault(x => x[0] == a_kReward);
			a_kKind = null;
			a_iValue = 0;
			if (kReward == null)
				return false;
			int iId = IdByName(m_kItems, kReward[4]) + IdByName(m_kPets, kReward[4]);
			if (int.Parse(kReward[1]) > 0) { a_kKind = "coin"; a_iValue = int.Parse(kReward[1]); }
			else if (int.Parse(kReward[2]) > 0) { a_kKind = "friend_point"; a_iValue = int.Parse(kReward[2]); }
			else if (int.Parse(kReward[3]) > 0) { a_kKind = "jewel"; a_iValue = int.Parse(kReward[3]); }
			else if (iId > 0) { a_kKind = "item_pet"; a_iValue = iId; }
			else if (IdByName(m_kStones, kReward[4]) > 0) { a_kKind = "stone_id"; a_iValue = IdByName(m_kStones, kReward[4]); }
			else if (IdByName(m_kMaterials, kReward[4]) > 0) { a_kKind = "material_id"; a_iValue = IdByName(m_kMaterials, kReward[4]); }
			return true;
		}

		JsonObject UserData(Req r)
		{
			Account a = r.Me;
			return Ok()
				.With("user_data", new JsonObject
				{
					["nickname"] = a.Nickname,
					["rank"] = a.Rank,
					["exp"] = a.Exp,
					["remain_exp"] = RemainExp(a),
					["coin"] = a.Coin,
					["jewel"] = a.Jewel,
					["max_cost"] = a.MaxCost,
					["max_friend"] = a.MaxFriend,
					["max_inventory"] = a.MaxInventory,
					["friend_point"] = a.FriendPoint,
					["equip_page"] = a.EquipPage,
				})
				.With("helper_data", new JsonObject { ["help_count"] = a.HelpCount, ["recv_friend_point"] = 0 });
		}

		JsonObject UpdateTutorial(Req r)
		{
			string kStep = r.S("step");
			if (!s_kSteps.Contains(kStep))
				return Fail(600001);
			// Entering the battle step hands out what the tutorial battle rewards (UserBaseTable:
			// the base item, two materials and the bonus pet, which leads where no pet does).
			if (kStep == "BATTLE" && r.Me.Step != "BATTLE")
				GiveTutorialBattleRewards(r.Me);
			r.Me.Step = kStep;
			// the battle step's reply carries the tutorial battle's wave: one monster, introduced without a
			// battle count (AfBattleIntroAction.TutorialMonster)
			return kStep == "BATTLE" ? Ok().With("battle_data", BattleData(m_kData.Column("MonsterTable.tsv", 0).Take(1).ToArray())) : Ok();
		}

		void GiveTutorialBattleRewards(Account a)
		{
			string[] kBase = m_kData.Rows("UserBaseTable.tsv").LastOrDefault();
			for (int i = 5; kBase != null && i <= 8; ++i)
			{
				Thing t = Give(a, int.Parse(kBase[i]));
				foreach (long[] kPage in a.Equip.Where(p => t != null && a.Pets.Contains(t) && p[4] == 0))
					kPage[4] = t.Guid;
			}
		}

		// The tutorial's draw and enhance, once done, move the account on to the step the client
		// goes on to (AfTutorialGacha, AfTutorialEnhance).
		static JsonObject Step(Req r, JsonObject a_kReply, string a_kStep)
		{
			if ((int)a_kReply["ret"] == 1)
				r.Me.Step = a_kStep;
			return a_kReply;
		}

		JsonObject AddLinkAccount(Req r)
		{
			string kId = r.S("ag_id");
			if (kId.Length == 0 || r.S("password").Length == 0)
				return Fail(700000);
			if (m_kAccounts.List.Any(a => a != r.Me && a.LinkId == kId))
				return Fail(700004);
			r.Me.LinkId = kId;
			r.Me.LinkPassword = r.S("password");
			return Ok();
		}

		JsonObject LinkAccount(Req r)
		{
			Account a = m_kAccounts.List.FirstOrDefault(x => x.LinkId != null && x.LinkId == r.S("ag_id"));
			if (a == null)
				return Fail(700001);
			if (a.LinkPassword != r.S("password"))
				return Fail(700005);
			if (a.Did == r.S("did"))
				return Fail(700103);
			if (r.S("did").Length == 0)
				return Fail(ERR_DEVICE_ID);
			// The account moves to the posting device; the old device is no longer known.
			foreach (Account kOld in m_kAccounts.List.Where(x => x.Did == r.S("did")))
				kOld.Did = string.Empty;
			a.Did = r.S("did");
			return Ok();
		}

		#endregion

		#region Inventory

		JsonObject Sell(Req r, List<Thing> a_kList, Dictionary<int, Entry> a_kTable, string a_kField)
		{
			Thing t = a_kList.FirstOrDefault(x => x.Guid == r.L(a_kField));
			if (t == null || IsEquipped(r.Me, t.Guid))
				return Fail(t == null ? ERR_ITEM_ID : 100016);
			Entry e;
			// a pet sells for its table price per level (AfPetDataTable.SetPetLv)
			r.Me.Coin += a_kTable.TryGetValue(t.Id, out e) ? e.Price * (a_kList == r.Me.Pets ? t.Level : 1) : 0;
			a_kList.Remove(t);
			return Ok().With(a_kField, t.Guid.ToString()).With("coin", r.Me.Coin);
		}

		JsonObject Flag(Req r, List<Thing> a_kList, string a_kField, Action<Thing> a_kSet)
		{
			Thing t = a_kList.FirstOrDefault(x => x.Guid == r.L(a_kField));
			if (t == null)
				return Fail(ERR_ITEM_ID);
			a_kSet(t);
			return Ok().With(a_kField, t.Guid.ToString());
		}

		/// <summary>
		/// The materials (of the base's kind, or enhance materials) go; the base gains the experience
		/// the synthesis dialog shows for them (MaterialExp) through ItemPetExpTable (GainExp). A paid
		/// enhance takes its coins (EnhanceCost).
		/// </summary>
		JsonObject Enhance(Req r, List<Thing> a_kList, string a_kBaseField, string a_kSrcField, bool a_bPaid)
		{
			Thing kBase = a_kList.FirstOrDefault(x => x.Guid == r.L(a_kBaseField));
			List<Thing> kSrc = Numbered(r, a_kSrcField).Select(g => a_kList.Concat(r.Me.Materials).FirstOrDefault(x => x.Guid == g)).ToList();
			if (kBase == null || kSrc.Count == 0 || kSrc.Any(x => x == null || x == kBase || IsEquipped(r.Me, x.Guid)))
				return Fail(ERR_ITEM_ID);
			if (a_bPaid && !PayCoin(r.Me, EnhanceCost(kBase, kSrc, a_kList == r.Me.Pets)))
				return Fail(ERR_COIN_NOT_ENOUGH);
			Track(r.Me, "Enhance");

			foreach (Thing t in kSrc)
			{
				a_kList.Remove(t);
				r.Me.Materials.Remove(t);
			}
			bool bPet = a_kList == r.Me.Pets;
			int iExp = MaterialExp(kBase, kSrc, bPet);
			GainExp(kBase, iExp);

			JsonObject kData = new JsonObject
			{
				["guid"] = kBase.Guid.ToString(),
				["level"] = kBase.Level,
				["exp"] = kBase.Exp,
				["remain_exp"] = RemainExp(kBase),
				["reward_exp"] = iExp,
				["attack_plus"] = 0,
				[bPet ? "hp_boost_plus" : "hp_plus"] = 0,
				["critical_plus"] = 0,
				["skill"] = Skills(true),
			};
			if (bPet)
				kData["friendly"] = kBase.Friendly;
			return Ok().With("coin", r.Me.Coin).With("reward_type", 1).With("base_data", kData)
				.With("delete_guid", new JsonArray(kSrc.Select(t => (JsonNode)t.Guid.ToString()).ToArray()));
		}

		/// <summary>
		/// The experience the synthesis dialog shows for the materials (SetSynthesisMateria of
		/// AfItemSynthesis and AfPetSynthesis): an item gives its food exp times its level, half as
		/// much again to an item base of its kind (a weapon of the base weapon's attribute, an armour
		/// of its equip type), each rounded down; a pet gives its reward exp times its level, half as
		/// much again for the base's attribute, the sum rounded down. Enhance materials give none.
		/// </summary>
		int MaterialExp(Thing a_kBase, List<Thing> a_kSrc, bool a_bPet)
		{
			Entry b = (a_bPet ? m_kPets : m_kItems)[a_kBase.Id];
			float fExp = 0f;
			Entry e;
			foreach (Thing t in a_kSrc)
			{
				if (m_kPets.TryGetValue(t.Id, out e))
				{
					fExp += t.Level * e.FoodExp * (e.Attribute == b.Attribute ? TYPE_BOUNDS_EXP : 1f);
				}
				else if (m_kItems.TryGetValue(t.Id, out e))
				{
					float fFood = e.FoodExp * t.Level;
					bool bKind = b.EquipType == 0 && e.EquipType == 0 ? e.Attribute == b.Attribute : e.EquipType == b.EquipType;
					fExp += a_bPet ? fFood : (int)(bKind ? fFood * TYPE_BOUNDS_EXP : fFood);
				}
			}
			return (int)fExp;
		}

		/// <summary>
		/// The thing's exp within its level grows by a_iExp; each time it reaches its level's exp it
		/// goes up a level, up to its max level, where it keeps none.
		/// </summary>
		void GainExp(Thing t, int a_iExp)
		{
			t.Exp += a_iExp;
			int iLevelExp;
			while (t.Level < t.MaxLevel && (iLevelExp = LevelExp(t)) > 0 && t.Exp >= iLevelExp)
			{
				t.Exp -= iLevelExp;
				++t.Level;
			}
			if (t.Level >= t.MaxLevel)
				t.Exp = 0;
		}

		// the exp of the thing's level: its row of ItemPetExpTable less the row below, as
		// AfMathmatics.GetExpRatioByLevel spans it
		int LevelExp(Thing t)
		{
			Entry e;
			int iType = m_kItems.TryGetValue(t.Id, out e) || m_kPets.TryGetValue(t.Id, out e) ? e.ExpType : 0;
			return m_kData.LvExp(iType, t.Level) - m_kData.LvExp(iType, t.Level - 1);
		}

		// the exp still wanting to the next level; none at the max level
		int RemainExp(Thing t)
		{
			return t.Level >= t.MaxLevel ? 0 : LevelExp(t) - t.Exp;
		}

		/// <summary>
		/// An enhance's coins as the materials' list shows them (AfUtility.GetEnhanceNeedCoin and the
		/// plus steps of AfItemSynthesis/AfPetSynthesis): base coin times the base's level, its grade
		/// factor, the pet or item factor and the material count; each enhance material's coin; and
		/// the plus coin for each plus step the materials add (a copy of the base, a gift whose stars
		/// hold the base's grade). Things here carry no plus of their own.
		/// </summary>
		int EnhanceCost(Thing a_kBase, List<Thing> a_kSrc, bool a_bPet)
		{
			string[] c = m_kData.Rows("EnhanceCoinTable.tsv").First();
			int iGrade = (a_bPet ? m_kPets : m_kItems)[a_kBase.Id].Grade;
			float fGrade = float.Parse(c[1], CultureInfo.InvariantCulture);
			float fCoin = (float)a_kBase.Level * int.Parse(c[0]);
			fCoin *= fGrade > 1 ? iGrade * fGrade : iGrade * fGrade + 1;
			fCoin *= float.Parse(c[a_bPet ? 2 : 3], CultureInfo.InvariantCulture);
			fCoin *= a_kSrc.Count;
			int iCoin = (int)fCoin;
			int iPlus = 0;
			// the gift materials: 70100s for pets, 70200s for items (eMaterialsType.Gift)
			int iGift = a_bPet ? 70100 : 70200;
			foreach (Thing t in a_kSrc)
			{
				string[] m = Row("EnhanceMaterialsTable.tsv", t.Id);
				if (m == null)
				{
					iPlus += t.Id == a_kBase.Id ? 1 : 0;
					continue;
				}
				iCoin += int.Parse(m[7]);
				if (iGift <= t.Id && t.Id < iGift + 100 && m[3] == "0" && m[5].Split(',').Contains(iGrade.ToString()))
					++iPlus;
			}
			return iPlus > 0 ? iCoin + iPlus * int.Parse(c[4]) : iCoin;
		}

		bool PayCoin(Account a, int a_iCoin)
		{
			if (a.Coin < a_iCoin)
				return false;
			a.Coin -= a_iCoin;
			return true;
		}

		/// <summary>
		/// ItemEvolutionTable names the base, the result and up to five materials; the base and the
		/// posted materials become the result item.
		/// </summary>
		JsonObject EvolutionItem(Req r)
		{
			Thing kBase = r.Me.Items.FirstOrDefault(x => x.Guid == r.L("base_item_guid"));
			string[] kRow = kBase == null ? null : m_kData.Rows("ItemEvolutionTable.tsv").FirstOrDefault(x => IdByName(m_kItems, x[0]) == kBase.Id);
			if (kRow == null)
				return Fail(110801);
			List<Thing> kSrc = Numbered(r, "src_item_guid").Select(g => r.Me.Items.FirstOrDefault(x => x.Guid == g)).ToList();
			if (kSrc.Any(x => x == null || x == kBase))
				return Fail(110802);
			// the coins AfItemEvolution shows: max level times 100 times the row's materials (up to the first unknown name)
			if (!PayCoin(r.Me, kBase.MaxLevel * 100 * kRow.Skip(2).Take(5).TakeWhile(n => IdByName(m_kItems, n) > 0).Count()))
				return Fail(ERR_COIN_NOT_ENOUGH);

			JsonArray kDeleted = new JsonArray();
			foreach (Thing t in kSrc.Prepend(kBase))
			{
				r.Me.Items.Remove(t);
				kDeleted.Add(t.Guid.ToString());
			}
			Thing kNew = Give(r.Me, IdByName(m_kItems, kRow[1]));
			if (kNew == null)
				return Fail(ERR_ITEM_ID);
			ReplaceEquipped(r.Me, kBase.Guid, kNew.Guid);
			return Ok().With("item_data", ItemJson(kNew, false)).With("delete_guid", kDeleted);
		}

		/// <summary>
		/// PetEvolutionTable names the base, the result and up to five stone/count pairs; the stones
		/// are spent and the base becomes the result pet.
		/// </summary>
		JsonObject EvolutionPet(Req r)
		{
			Thing kBase = r.Me.Pets.FirstOrDefault(x => x.Guid == r.L("base_pet_guid"));
			string[] kRow = kBase == null ? null : m_kData.Rows("PetEvolutionTable.tsv").FirstOrDefault(x => IdByName(m_kPets, x[0]) == kBase.Id);
			if (kRow == null)
				return Fail(120801);

			Dictionary<int, int> kCost = new Dictionary<int, int>();
			for (int j = 0; j < 5 && 3 + j * 2 < kRow.Length; ++j)
			{
				if (kRow[2 + j * 2].Length > 0)
					kCost[IdByName(m_kStones, kRow[2 + j * 2])] = int.Parse(kRow[3 + j * 2]);
			}
			int[] kHave;
			if (kCost.Any(c => !r.Me.Stones.TryGetValue(c.Key, out kHave) || kHave[0] < c.Value))
				return Fail(120807);
			// the coins AfPetEvolution shows: max level times 100 times the row's stones
			if (!PayCoin(r.Me, kBase.MaxLevel * 100 * Enumerable.Range(0, 5).Count(j => 2 + j * 2 < kRow.Length && kRow[2 + j * 2].Length > 0)))
				return Fail(ERR_COIN_NOT_ENOUGH);
			foreach (KeyValuePair<int, int> c in kCost)
				r.Me.Stones[c.Key][0] -= c.Value;

			r.Me.Pets.Remove(kBase);
			Thing kNew = Give(r.Me, IdByName(m_kPets, kRow[1]));
			if (kNew == null)
				return Fail(ERR_ITEM_ID);
			ReplaceEquipped(r.Me, kBase.Guid, kNew.Guid);
			return Ok().With("pet_data", PetJson(kNew, false))
				.With("stone_count", kCost.Count)
				.With("stone_data", new JsonArray(kCost.Keys.Select(k => (JsonNode)StoneJson(k, r.Me.Stones[k], true)).ToArray()))
				.With("delete_guid", kBase.Guid.ToString());
		}

		bool Remove(Req r, List<Thing> a_kList, long a_lGuid)
		{
			Thing t = a_kList.FirstOrDefault(x => x.Guid == a_lGuid);
			if (t == null || IsEquipped(r.Me, a_lGuid))
				return false;
			a_kList.Remove(t);
			return true;
		}

		#endregion

		#region Equipment

		static bool SetPage(Account a, int a_iPage)
		{
			if (a_iPage < 0 || a_iPage >= EQUIP_PAGES)
				return false;
			a.EquipPage = a_iPage;
			return true;
		}

		JsonObject ChangeEquip(Req r)
		{
			string[] kFields = { "weapon_guid", "head_guid", "body_guid", "pant_guid", "pet_guid1", "pet_guid2" };
			long[] kPage = kFields.Select(r.L).ToArray();
			if (kPage.Any(g => g != 0 && r.Me.Find(g) == null))
				return Fail(100023);
			if (!SetPage(r.Me, r.I("page")))
				return Fail(100022);
			r.Me.Equip[r.Me.EquipPage] = kPage;
			return Ok().With("page", r.Me.EquipPage);
		}

		JsonObject FriendEquip(Req r)
		{
			Account f = m_kAccounts.ByUid(r.L("friend_uid"));
			if (f == null)
				return Fail(ERR_FRIEND_UID);
			long[] kPage = f.Equip.Count > f.EquipPage ? f.Equip[f.EquipPage] : new long[6];
			List<Thing> kItems = kPage.Take(4).Select(g => f.Items.FirstOrDefault(t => t.Guid == g)).Where(t => t != null).ToList();
			List<Thing> kPets = kPage.Skip(4).Select(g => f.Pets.FirstOrDefault(t => t.Guid == g)).Where(t => t != null).ToList();
			return Ok().With("item_count", kItems.Count).With("item_data", Array(kItems, t => ItemJson(t, true)))
				.With("pet_count", kPets.Count).With("pet_data", Array(kPets, t => PetJson(t, true)))
				.With("max_cost", f.MaxCost);
		}

		#endregion

		#region Stages

		JsonObject HelperList(Req r)
		{
			List<Account> kFriends = r.Me.Friends.Keys.Select(m_kAccounts.ByUid).Where(a => a != null).ToList();
			List<Account> kOthers = m_kAccounts.List.Where(a => a != r.Me && !r.Me.Friends.ContainsKey(a.Uid) && a.Nickname.Length > 0).ToList();
			return Ok()
				.With("friend_count", kFriends.Count).With("friend_data", Array(kFriends, a => UserJson(a.Uid)))
				.With("candidate_count", kOthers.Count).With("candidate_data", Array(kOthers, a => UserJson(a.Uid).With("invited", a.Invites.ContainsKey(r.Me.Uid))));
		}

		JsonObject EntranceStage(Req r)
		{
			int iStage = r.I("stage_id");
			string[] kStage = m_kData.Rows("StageTable.tsv").FirstOrDefault(x => x[0] == iStage.ToString());
			if (kStage == null)
				return Fail(ERR_STAGE_ID);
			int iStamina = int.Parse(kStage[5]);
			Recover(r.Me);
			if (r.Me.Stamina < iStamina)
				return Fail(ERR_STAMINA_NOT_ENOUGH);
			// a stage whose previous stage is not cleared yet is closed (ERR_SEND_ENTRANCE_STAGE_CLOSE)
			bool[] kPrev;
			if (kStage[2] != "0" && !(r.Me.Clears.TryGetValue(int.Parse(kStage[2]), out kPrev) && kPrev[0]))
				return Fail(140400);
			if (!SetPage(r.Me, r.I("equip_page")))
				return Fail(100022);
			r.Me.Stamina -= iStamina;
			r.Me.PlayingStage = iStage;

			Account kHelper = m_kAccounts.ByUid(r.L("helper_uid"));
			if (kHelper != null && kHelper != r.Me)
				kHelper.HelpCount += 1;
			// a friend taken along: the helper helped a friend
			if (kHelper != null && kHelper.Friends.ContainsKey(r.Me.Uid))
				Track(kHelper, "Help");

			bool[] kClear;
			r.Me.Clears.TryGetValue(iStage, out kClear);
			return Ok()
				.With("stamina_data", new JsonObject { ["curr_stamina"] = r.Me.Stamina })
				.With("battle_data", BattleData(Waves(iStage)))
				.With("clear_data", ClearJson(iStage, kClear ?? new bool[2]));
		}

		// StageTable.tsv: the stage's own monster, fought in each of its waves (a column the client's
		// loader does not read; a stage without it fights the monsters of MonsterTable in turn)
		const int STAGE_MONSTER = 10;

		/// <summary>
		/// A stage's monsters, one a wave (its battle count): its own monster, else the monsters of
		/// MonsterTable in turn.
		/// </summary>
		int[] Waves(int a_iStage)
		{
			string[] kStage = Row("StageTable.tsv", a_iStage);
			List<int> kMonsters = kStage.Length > STAGE_MONSTER ? new List<int> { int.Parse(kStage[STAGE_MONSTER]) } : m_kData.Column("MonsterTable.tsv", 0);
			return Enumerable.Range(0, int.Parse(kStage[7])).Select(i => kMonsters[i % kMonsters.Count]).ToArray();
		}

		/// <summary>
		/// A battle's waves: the monsters given, three minutes each.
		/// </summary>
		JsonObject BattleData(int[] a_kMonsters)
		{
			JsonArray kList = new JsonArray();
			foreach (int iMonster in a_kMonsters)
				kList.Add(new JsonObject { ["type"] = 0, ["id"] = iMonster, ["level"] = 1, ["skill1"] = 0, ["skill2"] = 0, ["time"] = 180, ["drop_type"] = 0 });
			return new JsonObject { ["count"] = kList.Count, ["monster"] = kList, ["has_awake"] = false };
		}

		JsonObject ClearStage(Req r)
		{
			int iStage = r.I("stage_id");
			if (r.Me.PlayingStage == 0 || r.Me.PlayingStage != iStage)
				return Fail(140501);
			JsonObject kReply = StageReward(r.Me, iStage);
			r.Me.PlayingStage = 0;
			return kReply;
		}

		// StageTable.tsv: the experience a clear gives (a column the client's loader does not read)
		const int STAGE_EXP = 9;

		/// <summary>
		/// What a cleared stage answers: the account with the stage's experience (GainExp), the
		/// first-clear flag, no drops, and three bonus boxes (a coin amount each) for
		/// SEND_SELECT_BONUS_REWARD.
		/// </summary>
		JsonObject StageReward(Account a, int a_iStage)
		{
			bool[] kClear;
			bool bFirst = !a.Clears.TryGetValue(a_iStage, out kClear) || !kClear[0];
			a.Clears[a_iStage] = new[] { true, bFirst };
			int iExp = int.Parse(Row("StageTable.tsv", a_iStage)[STAGE_EXP]);
			GainExp(a, iExp);
			Track(a, "stage");

			a.BonusReward.Clear();
			JsonArray kBonus = new JsonArray();
			for (int i = 1; i <= 3; ++i)
			{
				a.BonusReward.Add(new[] { i, i * 100, 0 });
				kBonus.Add(new JsonObject { ["level"] = i, ["coin"] = i * 100 });
			}
			long[] kPage = a.Equip[a.EquipPage];
			Thing kPet1 = a.Find(kPage[4]);
			Thing kPet2 = a.Find(kPage[5]);
			return Ok()
				.With("rank", a.Rank).With("coin", a.Coin).With("jewel", a.Jewel).With("exp", a.Exp).With("remain_exp", RemainExp(a))
				.With("max_cost", a.MaxCost).With("max_friend", a.MaxFriend).With("reward_exp", iExp).With("first_stage_clear", bFirst)
				.With("friend_point", a.FriendPoint)
				.With("item_count", 0).With("item_data", new JsonArray())
				.With("pet_count", 0).With("pet_data", new JsonArray())
				.With("stone_count", 0).With("stone_data", new JsonArray())
				.With("material_count", 0).With("material_data", new JsonArray())
				.With("rank_bonus_data", null)
				.With("clear_data", ClearJson(a_iStage, a.Clears[a_iStage]))
				.With("bonus_reward", kBonus)
				.With("friendly_data", new JsonObject
				{
					["pet_guid1"] = kPage[4].ToString(),
					["pet_friendly1"] = kPet1 == null ? 0 : kPet1.Friendly,
					["pet_guid2"] = kPage[5].ToString(),
					["pet_friendly2"] = kPet2 == null ? 0 : kPet2.Friendly,
				});
		}

		JsonObject SelectBonus(Req r)
		{
			// A box can be opened once; SEND_SELECT_BONUS_REWARD_AGAIN pays for opening another.
			// The client counts its picks from 1 (AfBattleRewardLogic, AfMultiRewardLogic.OnBonusBoxBtn).
			int iIndex = r.I("selected_count") - 1;
			if (iIndex < 0 || iIndex >= r.Me.BonusReward.Count || r.Me.BonusReward[iIndex][2] != 0)
				return Fail(140900);
			int iCoin = r.Me.BonusReward[iIndex][1];
			r.Me.BonusReward[iIndex][2] = 1;
			r.Me.Coin += iCoin;
			return Ok().With("coin", r.Me.Coin).With("reward_coin", iCoin);
		}

		#endregion

		#region Friends and mail

		JsonObject InviteFriend(Req r)
		{
			// The reasons AfMessengerProtocol.RetInviteFriend tells apart: no such player, the asker
			// can't (already friends, own list full), the other can't (already asked, list full).
			Account f = m_kAccounts.ByUid(r.L("friend_uid"));
			if (f == null || f == r.Me)
				return Fail(ERR_FRIEND_UID);
			if (r.Me.Friends.ContainsKey(f.Uid) || r.Me.Friends.Count >= r.Me.MaxFriend)
				return Fail(ERR_INVITE_FULL);
			if (f.Invites.ContainsKey(r.Me.Uid) || f.Friends.Count >= f.MaxFriend)
				return Fail(ERR_INVITE_DUPLICATE);
			f.Invites[r.Me.Uid] = new long[] { 1, Now() };
			return Ok();
		}

		JsonObject Answer(Req r, bool a_bAccept)
		{
			Account f = m_kAccounts.ByUid(r.L("friend_uid"));
			if (f == null || !r.Me.Invites.Remove(f.Uid))
				return Fail(ERR_FRIEND_UID);
			if (a_bAccept)
			{
				if (r.Me.Friends.Count >= r.Me.MaxFriend)
					return Fail(ERR_INVITE_FULL);
				r.Me.Friends[f.Uid] = new long[] { 1, 0 };
				f.Friends[r.Me.Uid] = new long[] { 1, 0 };
			}
			return Ok().With("friend_uid", f.Uid.ToString());
		}

		JsonObject DeleteFriend(Req r)
		{
			Account f = m_kAccounts.ByUid(r.L("friend_uid"));
			if (f == null || !r.Me.Friends.Remove(f.Uid))
				return Fail(ERR_FRIEND_UID);
			f.Friends.Remove(r.Me.Uid);
			return Ok().With("friend_uid", f.Uid.ToString());
		}

		JsonObject SendMail(Req r)
		{
			Account f = m_kAccounts.ByUid(r.L("friend_uid"));
			if (f == null)
				return Fail(ERR_FRIEND_UID);
			if (r.S("contents").Length == 0)
				return Fail(150800);
			f.Mails.Add(new Mail { Id = m_kAccounts.NextMailId++, SenderUid = r.Me.Uid, Type = "USER", Subject = r.Me.Nickname, Contents = r.S("contents"), SendDate = Now() });
			return Ok();
		}

		JsonObject MailOp(Req r, Action<Mail> a_kOp)
		{
			Mail m = r.Me.Mails.FirstOrDefault(x => x.Id == r.L("mail_id"));
			if (m == null)
				return Fail(150900);
			a_kOp(m);
			return Ok().With("mail_id", m.Id);
		}

		JsonObject ReceiveAttachment(Req r)
		{
			Mail m = r.Me.GmMails.FirstOrDefault(x => x.Id == r.L("mail_id"));
			if (m == null)
				return Fail(151000);
			if (m.Received)
				return Fail(151001);
			JsonObject kResult = Grant(r.Me, m.AttachKind, m.AttachValue);
			if (kResult == null)
				return Fail(ERR_ITEM_ID);
			m.Received = true;
			m.New = false;
			return Ok().With("attach_result", kResult);
		}

		/// <summary>
		/// Touching the pet of the day (AfHome's pet community) pays once a row of
		/// PetCommunityRewardTable (kind, amount or id), answered as AfHomeProtocol reads it.
		/// </summary>
		JsonObject PetCommunityReward(Req r)
		{
			if (r.Me.PetCommunityRewarded)
				return Fail(500003);
			List<string[]> kRows = m_kData.Rows("PetCommunityRewardTable.tsv");
			if (kRows.Count == 0)
				return Fail(500000);
			string[] kRow = kRows[Random.Shared.Next(kRows.Count)];
			JsonObject kResult = Grant(r.Me, kRow[0], int.Parse(kRow[1]));
			if (kResult == null)
				return Fail(ERR_ITEM_ID);
			r.Me.PetCommunityRewarded = true;
			return Ok().With("reward_result", kResult);
		}

		/// <summary>
		/// Gives a reward of a mail attachment's kinds to the account: the new total (coin, jewel,
		/// friend_point) or what was given; null when the id is in no table.
		/// </summary>
		JsonObject Grant(Account a, string a_kKind, int a_iValue)
		{
			JsonObject kResult = new JsonObject();
			switch (a_kKind)
			{
				case "coin": kResult["coin"] = a.Coin += a_iValue; break;
				case "jewel": kResult["jewel"] = a.Jewel += a_iValue; break;
				case "friend_point": kResult["friend_point"] = a.FriendPoint += a_iValue; break;
				case "stone_id": kResult["stone_data"] = StoneJson(a_iValue, AddStone(a, a_iValue, 1), false); break;
				case "material_id":
				case "item_pet":
					Thing t = Give(a, a_iValue);
					if (t == null)
						return null;
					if (a.Materials.Contains(t)) kResult["material_data"] = MaterialJson(t);
					else if (a.Pets.Contains(t)) kResult["pet_data"] = PetJson(t, false);
					else kResult["item_data"] = ItemJson(t, false);
					break;
			}
			return kResult;
		}

		#endregion

		#region Gacha

		/// <summary>
		/// A fresh board: each slot a box (1, an item) or an egg (2, a pet) from the tables.
		/// </summary>
		JsonObject NewBoard(Req r, int a_iLevel, bool a_bLucky, bool a_bEggs = false)
		{
			List<int[]> kPrizes = m_kItems.Keys.Where(i => !a_bEggs).Select(i => new[] { 1, i }).Concat(m_kPets.Keys.Select(i => new[] { 2, i })).OrderBy(x => Random.Shared.Next()).Take(9).ToList();
			if (kPrizes.Count == 0)
				return Fail(ERR_ITEM_ID);
			r.Me.GachaBoard = kPrizes;
			return Ok().With("hyper", false).With("lucky", a_bLucky).With("level", a_iLevel)
				.With("count", kPrizes.Count).With("list", new JsonArray(kPrizes.Select(p => (JsonNode)p[0]).ToArray()));
		}

		JsonObject SelectGacha(Req r, int a_iPrice)
		{
			// the client counts the boxes from 1 (AFNetWork.SendSelectGacha)
			int iBox = r.I("box_index") - 1;
			if (iBox < 0 || iBox >= r.Me.GachaBoard.Count)
				return Fail(100029);
			if (!Pay(r, a_iPrice))
				return Fail(ERR_JEWEL_NOT_ENOUGH);
			Thing t = Give(r.Me, r.Me.GachaBoard[iBox][1]);
			LogGacha(r.Me, t, "PREMIUM");
			JsonObject kReply = Ok().With("jewel", r.Me.Jewel);
			return r.Me.Pets.Contains(t) ? kReply.With("pet_data", PetJson(t, false)) : kReply.With("item_data", ItemJson(t, false));
		}

		JsonObject FriendGacha(Req r)
		{
			int iPrice = JewelPrice(7);
			if (r.Me.FriendPoint < iPrice)
				return Fail(ERR_FRIEND_POINT_NOT_ENOUGH);
			List<int> kIds = m_kItems.Keys.Concat(m_kPets.Keys).ToList();
			if (kIds.Count == 0)
				return Fail(ERR_ITEM_ID);
			r.Me.FriendPoint -= iPrice;
			Thing t = Give(r.Me, kIds[Random.Shared.Next(kIds.Count)]);
			LogGacha(r.Me, t, "FRIEND");
			Track(r.Me, "friend gacha");
			JsonObject kOne = r.Me.Pets.Contains(t) ? new JsonObject { ["pet_data"] = PetJson(t, false) } : new JsonObject { ["item_data"] = ItemJson(t, false) };
			return Ok().With("friend_point", r.Me.FriendPoint).With("count", 1).With("data", new JsonArray(kOne));
		}

		void LogGacha(Account a, Thing t, string a_kPos)
		{
			bool bPet = a.Pets.Contains(t);
			Entry e = (bPet ? m_kPets : m_kItems)[t.Id];
			m_kGachaLog.Add(new JsonObject
			{
				["gid"] = t.Guid,
				["nickname"] = a.Nickname,
				["gacha_name"] = e.Name,
				["gacha_rare"] = e.Grade,
				["gacha_type"] = bPet ? "PET" : t.Id < 10000 ? "WEAPON" : "ARMOR",
				["gacha_pos"] = a_kPos,
			});
		}

		#endregion

		#region Shop

		JsonObject BuyStamina(Req r)
		{
			if (!Pay(r, JewelPrice(0)))
				return Fail(ERR_JEWEL_NOT_ENOUGH);
			r.Me.Stamina = Math.Max(r.Me.Stamina, r.Me.MaxStamina);
			return Ok().With("jewel", r.Me.Jewel).With("stamina_data", StaminaData(r.Me));
		}

		/// <summary>
		/// A column of ShopJewelInfoTable: stamina, inventory, inventory count, friend, friend count,
		/// bonus reward, premium, friend point, battle continue.
		/// </summary>
		int JewelPrice(int a_iColumn)
		{
			string[] kRow = m_kData.Rows("ShopJewelInfoTable.tsv").LastOrDefault();
			return kRow == null ? 0 : int.Parse(kRow[a_iColumn]);
		}

		bool Pay(Req r, int a_iJewel)
		{
			if (r.Me.Jewel < a_iJewel)
				return false;
			r.Me.Jewel -= a_iJewel;
			return true;
		}

		#endregion

		#region Raid

		// A raid room while the server runs. Its times come from the raid's table row (RaidRow): it
		// takes members until the join time ends, then plays until the play time ends or jewels end
		// it. It is fought only with the row's least members, else it ends cancelled; a fought raid
		// is won (its battle is not simulated here).
		class RaidRoomData
		{
			public int Id;
			public int RaidId;
			public long Master;
			public long InDate;
			public long FinishDate;
			public List<long> Users = new List<long>();
			public List<long> Pets = new List<long>();
			public List<bool> Jewel = new List<bool>();
			public HashSet<long> Rewarded = new HashSet<long>();
		}

		// RaidTable.tsv columns
		const int RAID_LV_LIMITS = 10, RAID_MIN_USER = 11, RAID_MAX_USER = 12, RAID_JOIN_TIME = 13, RAID_PLAY_TIME = 14, RAID_USE_JEWEL = 15;

		string[] RaidRow(int a_iRaid)
		{
			return m_kData.Rows("RaidTable.tsv").FirstOrDefault(x => x[0] == a_iRaid.ToString());
		}

		long JoinEnd(RaidRoomData a_kRoom)
		{
			return a_kRoom.InDate + (long)TimeSpan.Parse(RaidRow(a_kRoom.RaidId)[RAID_JOIN_TIME]).TotalSeconds;
		}

		long PlayEnd(RaidRoomData a_kRoom)
		{
			return a_kRoom.FinishDate > 0 ? a_kRoom.FinishDate : JoinEnd(a_kRoom) + (long)TimeSpan.Parse(RaidRow(a_kRoom.RaidId)[RAID_PLAY_TIME]).TotalSeconds;
		}

		bool Fought(RaidRoomData a_kRoom)
		{
			return a_kRoom.Users.Count >= int.Parse(RaidRow(a_kRoom.RaidId)[RAID_MIN_USER]);
		}

		string RaidStatus(RaidRoomData a_kRoom)
		{
			long lNow = Now();
			return lNow < JoinEnd(a_kRoom) ? "READY" : lNow < PlayEnd(a_kRoom) && Fought(a_kRoom) ? "PLAY" : "FINISH";
		}

		/// <summary>
		/// The rooms the account is in or its friends made, but those whose reward it took.
		/// </summary>
		List<RaidRoomData> RoomsOf(Account a)
		{
			return m_kRaidRooms.Values.Where(x => (x.Users.Contains(a.Uid) || a.Friends.ContainsKey(x.Master)) && !x.Rewarded.Contains(a.Uid)).ToList();
		}

		JsonObject RaidListJson(RaidRoomData a_kRoom, Account a)
		{
			return new JsonObject
			{
				["status"] = RaidStatus(a_kRoom),
				["room_id"] = a_kRoom.Id,
				["raid_id"] = a_kRoom.RaidId,
				["nickname"] = m_kAccounts.ByUid(a_kRoom.Master).Nickname,
				["is_join"] = a_kRoom.Users.Contains(a.Uid),
				["is_master"] = a_kRoom.Master == a.Uid,
				["is_reward"] = a_kRoom.Rewarded.Contains(a.Uid),
				["in_date"] = a_kRoom.InDate,
			};
		}

		JsonObject CreateRaid(Req r)
		{
			int iRaid = r.I("raid_id");
			string[] kRaid = RaidRow(iRaid);
			if (kRaid == null)
				return Fail(200000);
			if (r.Me.Rank < int.Parse(kRaid[RAID_LV_LIMITS]))
				return Fail(200014);
			if (m_kRaidRooms.Values.Any(x => x.Master == r.Me.Uid && RaidStatus(x) != "FINISH"))
				return Fail(200300);
			if (r.Me.Pets.All(t => t.Guid != r.L("pet_guid")))
				return Fail(200010);
			RaidRoomData kRoom = new RaidRoomData { Id = m_iNextRoom++, RaidId = iRaid, Master = r.Me.Uid, InDate = Now() };
			kRoom.Users.Add(r.Me.Uid);
			kRoom.Pets.Add(r.L("pet_guid"));
			kRoom.Jewel.Add(false);
			m_kRaidRooms[kRoom.Id] = kRoom;
			return Ok().With("status", RaidStatus(kRoom)).With("room_id", kRoom.Id).With("raid_id", iRaid).With("is_join", true).With("is_master", true);
		}

		JsonObject JoinRaid(Req r)
		{
			RaidRoomData kRoom;
			if (!m_kRaidRooms.TryGetValue(r.I("room_id"), out kRoom))
				return Fail(200016);
			string[] kRaid = RaidRow(kRoom.RaidId);
			if (kRoom.Users.Contains(r.Me.Uid))
				return Fail(200006);
			if (RaidStatus(kRoom) == "FINISH")
				return Fail(200201);
			if (RaidStatus(kRoom) == "PLAY")
				return Fail(200007);
			if (kRoom.Users.Count >= int.Parse(kRaid[RAID_MAX_USER]))
				return Fail(200100);
			if (r.Me.Rank < int.Parse(kRaid[RAID_LV_LIMITS]))
				return Fail(200014);
			if (r.Me.Pets.All(t => t.Guid != r.L("pet_guid")))
				return Fail(200010);
			kRoom.Users.Add(r.Me.Uid);
			kRoom.Pets.Add(r.L("pet_guid"));
			kRoom.Jewel.Add(false);
			return Ok().With("room_id", kRoom.Id).With("remain_readytime", JoinEnd(kRoom) - Now()).With("remain_playtime", PlayEnd(kRoom) - Now());
		}

		JsonObject RaidRoom(Req r)
		{
			RaidRoomData kRoom;
			if (!m_kRaidRooms.TryGetValue(r.I("room_id"), out kRoom))
				return Fail(200016);
			JsonArray kUsers = new JsonArray();
			for (int i = 0; i < kRoom.Users.Count; ++i)
			{
				Account a = m_kAccounts.ByUid(kRoom.Users[i]);
				Thing kPet = a.Find(kRoom.Pets[i]);
				kUsers.Add(new JsonObject
				{
					["uid"] = a.Uid.ToString(),
					["nickname"] = a.Nickname,
					["is_master"] = a.Uid == kRoom.Master,
					["is_jewel"] = kRoom.Jewel[i],
					["pet_data"] = kPet == null ? new JsonObject { ["pet_id"] = 0 } : PetJson(kPet, false),
				});
			}
			string kStatus = RaidStatus(kRoom);
			long lRemain = kStatus == "READY" ? JoinEnd(kRoom) - Now() : kStatus == "PLAY" ? PlayEnd(kRoom) - Now() : 0;
			string kResult = kStatus != "FINISH" ? "NONE" : Fought(kRoom) ? "SUCCESS" : "FAILED";
			return Ok().With("room_id", kRoom.Id).With("raid_id", kRoom.RaidId).With("is_jewel", kRoom.Jewel.Contains(true))
				.With("remain_time", lRemain).With("result", kResult).With("user_count", kUsers.Count).With("user_data", kUsers);
		}

		/// <summary>
		/// A finished raid's rewards (RaidRewardTable.tsv) come as GM mails: the base one, and for a
		/// won raid the success one and, to its master, the master one.
		/// </summary>
		JsonObject RaidReward(Req r)
		{
			RaidRoomData kRoom;
			if (!m_kRaidRooms.TryGetValue(r.I("room_id"), out kRoom))
				return Fail(200016);
			if (!kRoom.Users.Contains(r.Me.Uid))
				return Fail(200015);
			if (RaidStatus(kRoom) != "FINISH")
				return Fail(200701);
			if (!kRoom.Rewarded.Add(r.Me.Uid))
				return Fail(200702);
			return Ok().With("mail_count", RaidRewardMails(r.Me, kRoom.RaidId, Fought(kRoom), kRoom.Master == r.Me.Uid));
		}

		// the mails of a raid's rewards (RaidRewardTable.tsv), their count
		int RaidRewardMails(Account a, int a_iRaid, bool a_bWon, bool a_bMaster)
		{
			string[] kRewards = m_kData.Rows("RaidRewardTable.tsv").First(x => x[0] == a_iRaid.ToString());
			int iMails = a.GmMails.Count;
			RewardMail(a, kRewards[1], "Raid reward", string.Empty);
			if (a_bWon)
			{
				RewardMail(a, kRewards[2], "Raid clear reward", string.Empty);
				if (a_bMaster)
					RewardMail(a, kRewards[3], "Raid master reward", string.Empty);
			}
			return a.GmMails.Count - iMails;
		}

		/// <summary>
		/// The raid tutorial's raid (AfTutorialRaidLogic: RaidRewardTable's row 1), won with the
		/// account as its master, gives its rewards as RaidReward does, once.
		/// </summary>
		JsonObject TutorialRaidReward(Req r)
		{
			if (r.Me.RaidDone)
				return Fail(200702);
			r.Me.RaidDone = true;
			return Ok().With("mail_count", RaidRewardMails(r.Me, 1, true, true));
		}

		/// <summary>
		/// Jewels end a playing raid at once.
		/// </summary>
		JsonObject UseRaidJewel(Req r)
		{
			RaidRoomData kRoom;
			if (!m_kRaidRooms.TryGetValue(r.I("room_id"), out kRoom))
				return Fail(200016);
			int iUser = kRoom.Users.IndexOf(r.Me.Uid);
			if (iUser < 0)
				return Fail(200015);
			if (RaidStatus(kRoom) == "READY")
				return Fail(200017);
			if (RaidStatus(kRoom) == "FINISH")
				return Fail(200501);
			if (!Pay(r, int.Parse(RaidRow(kRoom.RaidId)[RAID_USE_JEWEL])))
				return Fail(ERR_JEWEL_NOT_ENOUGH);
			kRoom.Jewel[iUser] = true;
			kRoom.FinishDate = Now();
			return Ok().With("jewel", r.Me.Jewel).With("room_id", kRoom.Id);
		}

		#endregion

		#region Notices and event popup

		// NoticeTable.tsv rows from a_iStart, at most a_iCount
		JsonObject Notices(int a_iStart, int a_iCount)
		{
			List<string[]> kRows = m_kData.Rows("NoticeTable.tsv").Skip(a_iStart).Take(a_iCount).ToList();
			return Ok().With("count", kRows.Count).With("notice_list", Array(kRows, n => new JsonObject
			{
				["notice_id"] = int.Parse(n[0]), ["type"] = "NORMAL", ["subject"] = n[2], ["date"] = n[1],
			}));
		}

		JsonObject NoticeData(Req r)
		{
			string[] n = m_kData.Rows("NoticeTable.tsv").FirstOrDefault(x => x[0] == r.S("notice_id"));
			return n == null ? Fail(100030) : Ok().With("subject", n[2]).With("contents", n[3]);
		}

		JsonObject Banners(Req r)
		{
			List<string[]> kRows = m_kData.Rows("BannerTable.tsv");
			return Ok().With("count", kRows.Count).With("banner_list", Array(kRows, b => new JsonObject { ["id"] = int.Parse(b[0]), ["image"] = b[1] }));
		}

		// where a banner leads, as AfHomeProtocol.RetBannerData reads it: a web page (its memo UID:
		// the client adds the uid), else the world and zone; an unknown banner is "not in the DB"
		JsonObject BannerData(Req r)
		{
			string[] b = m_kData.Rows("BannerTable.tsv").FirstOrDefault(x => x[0] == r.S("banner_id"));
			if (b == null)
				return Fail(100030);
			return Ok().With("world_index", b[2]).With("zone_index", b[3]).With("url", b.ElementAtOrDefault(4) ?? string.Empty).With("memo", b.ElementAtOrDefault(5) ?? string.Empty);
		}

		// the first row of EventPopupTable.tsv, when the server was started with --event-popup
		JsonObject EventPopup(Req r)
		{
			string[] e = EventPopupOn ? m_kData.Rows("EventPopupTable.tsv").FirstOrDefault() : null;
			if (e == null)
				return Fail(180700);
			return Ok().With("event_popup_id", int.Parse(e[0])).With("type", int.Parse(e[1])).With("shop_group_id", int.Parse(e[2]))
				.With("title", e[3]).With("subject", e[4]).With("gacha_level", int.Parse(e[5])).With("gacha_lucky", e[6] == "1").With("image", e[7]);
		}

		#endregion

		#region Missions and recommendation

		/// <summary>
		/// The account's missions: one per row of the table (Track marks them done).
		/// </summary>
		Dictionary<int, int[]> Missions(Dictionary<int, int[]> a_kMissions, string a_kTable)
		{
			// an accumulated mission is a series of steps (ids of one hundred): the account holds its first step
			bool bSeries = a_kTable == "AccumMissionAchieveTable.tsv";
			foreach (IGrouping<int, int> kMission in m_kData.Column(a_kTable, 0).GroupBy(i => bSeries ? i / 100 : i))
			{
				if (a_kMissions.Values.All(m => (bSeries ? m[0] / 100 : m[0]) != kMission.Key))
					a_kMissions[a_kMissions.Count + 1] = new[] { kMission.Min(), 0, 0, 0 };
			}
			return a_kMissions;
		}

		/// <summary>
		/// A play done, as a word of the missions' texts (the tables' US column) names it: "stage",
		/// "Enhance", "Help" (a friend), "friend gacha". The one-day missions it names are done; the
		/// accumulated ones count it, done once the count reaches their step's target.
		/// </summary>
		void Track(Account a, string a_kPlay)
		{
			foreach (int[] m in Missions(a.OneDayMissions, "OneDayMissionTable.tsv").Values.Where(m => Names(Row("OneDayMissionTable.tsv", m[0]), 4, a_kPlay)))
				m[1] = 1;
			foreach (int[] m in Missions(a.AccumMissions, "AccumMissionAchieveTable.tsv").Values.Where(m => Names(Row("AccumMissionTable.tsv", m[0] / 100 * 100), 3, a_kPlay)))
			{
				m[3] += 1;
				if (m[2] == 0)
					m[1] = Reached(m) ? 1 : 0;
			}
		}

		// an accumulated mission's count reaches its step's target
		bool Reached(int[] m)
		{
			return m[3] >= int.Parse(Row("AccumMissionAchieveTable.tsv", m[0])[1]);
		}

		static bool Names(string[] a_kRow, int a_iText, string a_kPlay)
		{
			return a_kRow != null && a_kRow[a_iText].Contains(a_kPlay, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// A done one-day mission pays its RewardTable reward once, answered as AfHomeProtocol reads it.
		/// </summary>
		JsonObject MissionReward(Req r)
		{
			int[] m;
			if (!Missions(r.Me.OneDayMissions, "OneDayMissionTable.tsv").TryGetValue(r.I("mission_guid"), out m))
				return Fail(300006);
			if (m[2] != 0)
				return Fail(300101);
			if (m[1] == 0)
				return Fail(300102);
			JsonObject kResult = GrantReward(r.Me, Row("OneDayMissionTable.tsv", m[0])[1]);
			if (kResult == null)
				return Fail(300007);
			m[2] = 1;
			return Ok().With("reward_result", kResult);
		}

		/// <summary>
		/// A done step of an accumulated mission pays its reward once; the mission goes on to the
		/// series' next step (next_id, 0 after the last), done if its count already reaches it.
		/// </summary>
		JsonObject AccumMissionReward(Req r)
		{
			int[] m;
			if (!Missions(r.Me.AccumMissions, "AccumMissionAchieveTable.tsv").TryGetValue(r.I("mission_guid"), out m))
				return Fail(400002);
			if (m[2] != 0)
				return Fail(400008);
			if (m[1] == 0)
				return Fail(400003);
			JsonObject kResult = GrantReward(r.Me, Row("AccumMissionAchieveTable.tsv", m[0])[2]);
			if (kResult == null)
				return Fail(400003);
			int iNext = m_kData.Column("AccumMissionAchieveTable.tsv", 0).Where(i => i / 100 == m[0] / 100 && i > m[0]).DefaultIfEmpty(0).Min();
			if (iNext > 0)
			{
				m[0] = iNext;
				m[1] = Reached(m) ? 1 : 0;
			}
			else
			{
				m[2] = 1;
			}
			return Ok().With("reward_result", kResult.With("next_id", iNext));
		}

		JsonObject GrantReward(Account a, string a_kReward)
		{
			string kKind;
			int iValue;
			return Reward(a_kReward, out kKind, out iValue) ? Grant(a, kKind, iValue) : null;
		}

		JsonObject AddRecommend(Req r)
		{
			Account f = m_kAccounts.ByUid(r.L("recv_uid"));
			if (f == null || f == r.Me)
				return Fail(720003);
			if (r.Me.Recommended.Contains(f.Uid))
				return Fail(720001);
			r.Me.Recommended.Add(f.Uid);
			f.RecommendCount += 1;
			return Ok().With("count", f.RecommendCount);
		}

		#endregion

		#region Multiplay

		List<long> Room(Req r)
		{
			List<long> kRoom;
			return m_kMultiRooms.TryGetValue(r.I("room_id"), out kRoom) ? kRoom : null;
		}

		JsonObject CreateMultiRoomId(Req r)
		{
			int iStage = r.I("stage_id");
			if (m_kData.Rows("StageTable.tsv").All(x => x[0] != iStage.ToString()))
				return Fail(ERR_STAGE_ID);
			int iRoom = m_iNextRoom++;
			m_kMultiRooms[iRoom] = new List<long> { r.Me.Uid };
			m_kMultiStages[iRoom] = iStage;
			return Ok().With("room_id", iRoom).With("stage_id", iStage).With("server", SocketAddress);
		}

		JsonObject JoinMultiRoom(Req r)
		{
			List<long> kRoom = Room(r);
			if (kRoom == null)
				return Fail(730201);
			if (m_kMultiPlayers.ContainsKey(r.I("room_id")))
				return Fail(730011);
			if (!kRoom.Contains(r.Me.Uid))
				kRoom.Add(r.Me.Uid);
			return Ok().With("stage_id", m_kMultiStages[r.I("room_id")]).With("server", SocketAddress);
		}

		/// <summary>
		/// The socket side's game start (ReqStartGame by the room's master): the master pays the
		/// stage's stamina, as EntranceStage does, and the room takes no one new. 0, or the reason
		/// it can't start.
		/// </summary>
		public int StartMulti(Account a, int a_iRoom, List<long> a_kPlayers)
		{
			int iStage;
			if (!m_kMultiStages.TryGetValue(a_iRoom, out iStage) || m_kMultiPlayers.ContainsKey(a_iRoom))
				return 730305;
			int iStamina = int.Parse(m_kData.Rows("StageTable.tsv").First(x => x[0] == iStage.ToString())[5]);
			Recover(a);
			if (a.Stamina < iStamina)
				return ERR_STAMINA_NOT_ENOUGH;
			a.Stamina -= iStamina;
			m_kMultiPlayers[a_iRoom] = a_kPlayers;
			m_kMultiCleared[a_iRoom] = new HashSet<long>();
			m_kAccounts.Save();
			return 0;
		}

		/// <summary>
		/// The socket side's waves of a started room: its stage's, as EntranceStage gives them.
		/// </summary>
		public int[] MultiWaves(int a_iRoom)
		{
			return Waves(m_kMultiStages[a_iRoom]);
		}

		/// <summary>
		/// The socket side's room left by its master, or by all, before its game began: no one
		/// joins it any more.
		/// </summary>
		public void CloseMulti(int a_iRoom)
		{
			if (!m_kMultiPlayers.ContainsKey(a_iRoom))
				m_kMultiRooms.Remove(a_iRoom);
		}

		/// <summary>
		/// The socket side's rebirth in a multiplay battle, paid as the battle continue (1407).
		/// </summary>
		public JsonObject Continue(Account a)
		{
			JsonObject kReply = m_kHandlers[1407](new Req { Form = new Dictionary<string, string>(), Me = a });
			m_kAccounts.Save();
			return kReply;
		}

		JsonObject ClearMulti(Req r)
		{
			// once each, by those who played the room's game
			List<long> kPlayers;
			if (!m_kMultiPlayers.TryGetValue(r.I("room_id"), out kPlayers) || !kPlayers.Contains(r.Me.Uid) || m_kMultiCleared[r.I("room_id")].Contains(r.Me.Uid))
				return Fail(730016);
			m_kMultiCleared[r.I("room_id")].Add(r.Me.Uid);
			JsonObject kReply = StageReward(r.Me, m_kMultiStages[r.I("room_id")]);
			List<long> kStrangers = kPlayers.Where(u => u != r.Me.Uid && !r.Me.Friends.ContainsKey(u)).ToList();
			return kReply.With("master_bonus_data", null)
				.With("invite", new JsonObject { ["count"] = kStrangers.Count, ["uid"] = new JsonArray(kStrangers.Select(u => (JsonNode)u.ToString()).ToArray()) });
		}

		#endregion

		#region Replies

		static JsonObject Ok(int a_iRet = 1)
		{
			return new JsonObject { ["ret"] = a_iRet };
		}

		static JsonObject Fail(int a_iReason)
		{
			return Ok(0).With("reason", a_iReason);
		}

		static JsonArray Array<T>(IEnumerable<T> a_kList, Func<T, JsonObject> a_kMake)
		{
			return new JsonArray(a_kList.Select(x => (JsonNode)a_kMake(x)).ToArray());
		}

		// Five skill slots, as objects (inventory replies) or as levels (reward replies); the client
		// reads as many as the item's table lists.
		static JsonArray Skills(bool a_bObjects)
		{
			JsonArray kList = new JsonArray();
			for (int i = 0; i < 5; ++i)
				kList.Add(a_bObjects ? new JsonObject { ["level"] = 1, ["exp"] = 0, ["remain_exp"] = 0 } : (JsonNode)1);
			return kList;
		}

		JsonObject ItemJson(Thing t, bool a_bSkillObjects)
		{
			return new JsonObject
			{
				["item_id"] = t.Id, ["guid"] = t.Guid.ToString(), ["level"] = t.Level, ["max_level"] = t.MaxLevel,
				["exp"] = t.Exp, ["remain_exp"] = RemainExp(t), ["attack_plus"] = 0, ["hp_plus"] = 0, ["critical_plus"] = 0,
				["skill"] = Skills(a_bSkillObjects), ["is_new"] = t.New, ["is_favor"] = t.Favor,
			};
		}

		JsonObject PetJson(Thing t, bool a_bSkillObjects)
		{
			return new JsonObject
			{
				["pet_id"] = t.Id, ["guid"] = t.Guid.ToString(), ["level"] = t.Level, ["max_level"] = t.MaxLevel,
				["exp"] = t.Exp, ["remain_exp"] = RemainExp(t), ["attack_plus"] = 0, ["hp_boost_plus"] = 0, ["critical_plus"] = 0,
				["friendly"] = t.Friendly, ["skill"] = Skills(a_bSkillObjects), ["is_new"] = t.New, ["is_favor"] = t.Favor,
			};
		}

		static JsonObject MaterialJson(Thing t)
		{
			return new JsonObject { ["material_id"] = t.Id, ["guid"] = t.Guid.ToString(), ["is_new"] = t.New };
		}

		static JsonObject StoneJson(int a_iId, int[] a_kCount, bool a_bNewCount)
		{
			JsonObject kStone = new JsonObject { ["stone_id"] = a_iId, ["curr_count"] = a_kCount[0] };
			if (a_bNewCount)
				kStone["new_count"] = a_kCount[1];
			return kStone;
		}

		static JsonObject ClearJson(int a_iStage, bool[] a_kClear)
		{
			return new JsonObject { ["stage_id"] = a_iStage, ["is_clear"] = a_kClear[0], ["is_new"] = a_kClear[1] };
		}

		static JsonObject EquipJson(long[] a_kPage)
		{
			return new JsonObject
			{
				["weapon_guid"] = a_kPage[0].ToString(), ["head_guid"] = a_kPage[1].ToString(), ["body_guid"] = a_kPage[2].ToString(),
				["pant_guid"] = a_kPage[3].ToString(), ["pet_guid1"] = a_kPage[4].ToString(), ["pet_guid2"] = a_kPage[5].ToString(),
			};
		}

		static JsonObject StaminaData(Account a)
		{
			long lPassed = Recover(a);
			return new JsonObject { ["max_stamina"] = a.MaxStamina, ["curr_stamina"] = a.Stamina, ["remain_time"] = a.Stamina < a.MaxStamina ? (a.MaxStamina - a.Stamina) * STAMINA_SECONDS - lPassed : 0 };
		}

		// A stamina point comes back every ten minutes below the maximum, as the lobby counts them down
		// (AfLobbyLogic); the seconds passed towards the next one are returned.
		const int STAMINA_SECONDS = 600;

		static long Recover(Account a)
		{
			long lNow = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			if (a.Stamina >= a.MaxStamina)
				a.StaminaSince = lNow;
			long lPoints = (lNow - a.StaminaSince) / STAMINA_SECONDS;
			a.Stamina = (int)Math.Min(a.MaxStamina, a.Stamina + lPoints);
			a.StaminaSince += lPoints * STAMINA_SECONDS;
			return a.Stamina < a.MaxStamina ? lNow - a.StaminaSince : 0;
		}

		/// <summary>
		/// Another player as friend lists show him: name, rank, last login and the leader pet of his
		/// equipment page (pet_id 0 when none).
		/// </summary>
		JsonObject UserJson(long a_lUid)
		{
			Account a = m_kAccounts.ByUid(a_lUid);
			Thing kPet = a == null || a.Equip.Count == 0 ? null : a.Find(a.Equip[a.EquipPage][4]);
			return new JsonObject
			{
				["uid"] = a_lUid.ToString(),
				["nickname"] = a == null ? string.Empty : a.Nickname,
				["rank"] = a == null ? 1 : a.Rank,
				["last_login_date"] = a == null ? 0 : a.LastLogin,
				["pet_data"] = kPet == null ? new JsonObject { ["pet_id"] = 0 } : PetJson(kPet, false),
			};
		}

		static JsonObject UserMailJson(Mail m)
		{
			return new JsonObject
			{
				["id"] = m.Id, ["sender_uid"] = m.SenderUid.ToString(), ["type"] = m.Type, ["subject"] = m.Subject,
				["contents"] = m.Contents, ["send_date"] = m.SendDate, ["is_new"] = m.New,
			};
		}

		static JsonObject GmMailJson(Mail m)
		{
			JsonObject kMail = new JsonObject { ["id"] = m.Id, ["is_new"] = m.New, ["is_recv"] = m.Received, ["subject"] = m.Subject, ["contents"] = m.Contents };
			if (m.AttachKind != null)
				kMail[m.AttachKind] = m.AttachValue;
			return kMail;
		}

		#endregion

		#region Helpers

		void AddEntries(Dictionary<int, Entry> a_kTable, string a_kFile, int a_iName, int a_iGrade, int a_iPrice, int a_iMax)
		{
			foreach (string[] kRow in m_kData.Rows(a_kFile))
			{
				Entry e = new Entry { Id = int.Parse(kRow[0]), Name = kRow[a_iName] };
				if (a_iGrade >= 0) e.Grade = int.Parse(kRow[a_iGrade]);
				if (a_iPrice >= 0) e.Price = int.Parse(kRow[a_iPrice]);
				if (a_iMax >= 0) e.MaxLevel = int.Parse(kRow[a_iMax]);
				a_kTable[e.Id] = e;
			}
		}

		// the columns of the equip type, first attribute, food exp and exp type (-1: none)
		void AddExp(Dictionary<int, Entry> a_kTable, string a_kFile, int a_iEquip, int a_iAttribute, int a_iFood, int a_iExpType)
		{
			foreach (string[] kRow in m_kData.Rows(a_kFile))
			{
				Entry e = a_kTable[int.Parse(kRow[0])];
				if (a_iEquip >= 0) e.EquipType = int.Parse(kRow[a_iEquip]);
				if (a_iAttribute >= 0) e.Attribute = int.Parse(kRow[a_iAttribute]);
				e.FoodExp = float.Parse(kRow[a_iFood], CultureInfo.InvariantCulture);
				e.ExpType = int.Parse(kRow[a_iExpType]);
			}
		}

		static int IdByName(Dictionary<int, Entry> a_kTable, string a_kName)
		{
			Entry e = a_kTable.Values.FirstOrDefault(x => x.Name == a_kName);
			return e == null ? 0 : e.Id;
		}

		// 1 for weapons, 2 for armour (AfUtility.eIdentifyAllType), as the item index ranges say.
		static int Kind(int a_iItemId)
		{
			return a_iItemId < 10000 ? 1 : 2;
		}

		/// <summary>
		/// Hands out one item, pet, material or stone by its table id and notes it in the book.
		/// </summary>
		Thing Give(Account a, int a_iId)
		{
			Entry e;
			if (m_kStones.ContainsKey(a_iId))
			{
				AddStone(a, a_iId, 1);
				return null;
			}
			Thing t = new Thing { Guid = a.Uid * 1000000 + a.NextGuid++, Id = a_iId };
			if (m_kItems.TryGetValue(a_iId, out e))
			{
				a.Items.Add(t);
				a.ItemBook.TryAdd(a_iId, true);
			}
			else if (m_kPets.TryGetValue(a_iId, out e))
			{
				a.Pets.Add(t);
				a.PetBook.TryAdd(a_iId, true);
			}
			else if (m_kMaterials.TryGetValue(a_iId, out e))
			{
				a.Materials.Add(t);
			}
			else
			{
				return null;
			}
			t.MaxLevel = e.MaxLevel;
			return t;
		}

		static int[] AddStone(Account a, int a_iId, int a_iCount)
		{
			int[] kStone;
			if (!a.Stones.TryGetValue(a_iId, out kStone))
				a.Stones[a_iId] = kStone = new int[2];
			kStone[0] += a_iCount;
			kStone[1] += a_iCount;
			return kStone;
		}

		static bool IsEquipped(Account a, long a_lGuid)
		{
			return a.Equip.Any(p => p.Contains(a_lGuid));
		}

		static void ReplaceEquipped(Account a, long a_lOld, long a_lNew)
		{
			foreach (long[] kPage in a.Equip)
			{
				for (int i = 0; i < kPage.Length; ++i)
				{
					if (kPage[i] == a_lOld)
						kPage[i] = a_lNew;
				}
			}
		}

		/// <summary>
		/// The guids posted as name1, name2, ... (the client numbers its material fields from 1).
		/// </summary>
		static List<long> Numbered(Req r, string a_kName)
		{
			List<long> kList = new List<long>();
			for (int i = 1; r.Form.ContainsKey(a_kName + i); ++i)
				kList.Add(r.L(a_kName + i));
			return kList;
		}

		/// <summary>
		/// The experience still missing to the next rank, by UserRankTable.
		/// </summary>
		int RemainExp(Account a)
		{
			string[] kRow = RankRow(a.Rank);
			return kRow == null ? 0 : Math.Max(0, RankExp(kRow) - a.Exp);
		}

		string[] RankRow(int a_iRank)
		{
			return Row("UserRankTable.tsv", a_iRank);
		}

		// the row of a table whose first column is that id, null when none
		string[] Row(string a_kTable, int a_iId)
		{
			return m_kData.Rows(a_kTable).FirstOrDefault(x => x[0] == a_iId.ToString());
		}

		// the experience from a rank to the next
		static int RankExp(string[] a_kRow)
		{
			return int.Parse(a_kRow[4].Replace(",", string.Empty));
		}

		/// <summary>
		/// Experience gained: while it reaches the rank's EXP and there is a next rank, the account
		/// goes up (the rest counting on), as AfBattleRewardLogic shows it.
		/// </summary>
		void GainExp(Account a, int a_iExp)
		{
			a.Exp += a_iExp;
			string[] kRow;
			while ((kRow = RankRow(a.Rank)) != null && RankRow(a.Rank + 1) != null && a.Exp >= RankExp(kRow))
			{
				a.Exp -= RankExp(kRow);
				a.Rank += 1;
				Reach(a, RankRow(a.Rank));
			}
		}

		/// <summary>
		/// A rank reached: its row's gains, as the client adds them (AfCharExpData's m_iAdd…):
		/// stamina (filled up), friend slots, jewels and cost.
		/// </summary>
		static void Reach(Account a, string[] a_kRow)
		{
			a.MaxStamina += int.Parse(a_kRow[1]);
			a.Stamina = Math.Max(a.Stamina, a.MaxStamina);
			a.MaxFriend += int.Parse(a_kRow[2]);
			a.Jewel += int.Parse(a_kRow[3]);
			a.MaxCost += int.Parse(a_kRow[5]);
		}

		static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		#endregion
	}

	static class JsonObjectExtensions
	{
		/// <summary>
		/// Adds a field and returns the object, so a reply reads as one chain.
		/// </summary>
		public static JsonObject With(this JsonObject a_kObject, string a_kKey, JsonNode a_kValue)
		{
			a_kObject[a_kKey] = a_kValue;
			return a_kObject;
		}
	}
}
