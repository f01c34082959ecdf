// Stands in for the game's server: the accounts it keeps, in a JSON file of its own (accounts.json
// under --data), so that a device is known again on the next run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameServer
{
	/// <summary>
	/// An item, pet or material the server handed out; Id is the table index.
	/// </summary>
	public class Thing
	{
		public long Guid;
		public int Id;
		public int Level = 1;
		public int MaxLevel = 1;
		public int Exp;
		public int Friendly;
		public bool New = true;
		public bool Favor;
	}

	public class Mail
	{
		public long Id;
		public long SenderUid;
		public string Type = string.Empty;
		public string Subject = string.Empty;
		public string Contents = string.Empty;
		public long SendDate;
		public bool New = true;
		// GM mails carry one attachment: coin, jewel, friend_point, item_pet (an id), stone_id or material_id.
		public string AttachKind;
		public int AttachValue;
		public bool Received;
	}

	public class Account
	{
		public long Uid;
		public string Did;
		public string Ticket;
		public string Platform = string.Empty;
		public string Nickname = string.Empty;
		public string Step = "NONE";
		public bool BattleDone;
		public bool MultiplayDone;
		public bool RaidDone;
		public bool PetCommunityRewarded;
		public int Rank = 1;
		public int Exp;
		public int Coin;
		public int Jewel;
		public int FriendPoint;
		public int MaxCost;
		public int MaxFriend;
		public int MaxInventory;
		public int Stamina;
		public int MaxStamina;
		// the time (Unix seconds) from which the next stamina point is counted
		public long StaminaSince;
		public int EquipPage;
		public string LastLoginDay = string.Empty;
		public long LastLogin;
		public int ContinueDays;
		public int AccumDays;
		public long NextGuid = 1;
		public List<Thing> Items = new List<Thing>();
		public List<Thing> Pets = new List<Thing>();
		public List<Thing> Materials = new List<Thing>();
		// stone id -> [count, new count]
		public Dictionary<int, int[]> Stones = new Dictionary<int, int[]>();
		// five pages of weapon, head, body, pant, pet 1, pet 2 guids (0 = none)
		public List<long[]> Equip = new List<long[]>();
		// book id -> is new
		public Dictionary<int, bool> ItemBook = new Dictionary<int, bool>();
		public Dictionary<int, bool> PetBook = new Dictionary<int, bool>();
		// stage id -> [is clear, is new]
		public Dictionary<int, bool[]> Clears = new Dictionary<int, bool[]>();
		public int PlayingStage;
		// the bonus boxes of the last cleared stage: [level, coin, opened]
		public List<int[]> BonusReward = new List<int[]>();
		// friend uid -> [is new, help date]
		public Dictionary<long, long[]> Friends = new Dictionary<long, long[]>();
		// inviting uid -> [is new, receive date]
		public Dictionary<long, long[]> Invites = new Dictionary<long, long[]>();
		public List<Mail> Mails = new List<Mail>();
		public List<Mail> GmMails = new List<Mail>();
		// slots of the gacha board: [1 box or 2 egg, table id]
		public List<int[]> GachaBoard = new List<int[]>();
		// mission guid -> [mission id, is success, is reward, count]
		public Dictionary<int, int[]> OneDayMissions = new Dictionary<int, int[]>();
		public Dictionary<int, int[]> AccumMissions = new Dictionary<int, int[]>();
		public List<long> Recommended = new List<long>();
		public int RecommendCount;
		public int HelpCount;
		// the outside account linked to this one (SEND_ADD_GARREZA_ACCOUNT), its password as posted (an MD5 hash)
		public string LinkId;
		public string LinkPassword;

		public Thing Find(long a_lGuid)
		{
			return Items.Concat(Pets).Concat(Materials).FirstOrDefault(t => t.Guid == a_lGuid);
		}
	}

	public class Accounts
	{
		[JsonIgnore]
		public readonly string Path;
		public List<Account> List = new List<Account>();
		public long NextMailId = 1;
		// --tutorial-done: new accounts start past the tutorial, with a nickname (a test switch)
		[JsonIgnore]
		public bool TutorialDone;

		static readonly JsonSerializerOptions s_kOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		public Accounts(string a_kPath)
		{
			Path = a_kPath;
			if (File.Exists(a_kPath))
			{
				Accounts kSaved = JsonSerializer.Deserialize<Accounts>(File.ReadAllText(a_kPath), s_kOptions);
				List = kSaved.List;
				NextMailId = kSaved.NextMailId;
			}
		}

		// For the deserializer.
		public Accounts()
		{
		}

		public void Save()
		{
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
			// written beside it and moved over it, so that a reader never sees it half written
			File.WriteAllText(Path + ".new", JsonSerializer.Serialize(this, s_kOptions));
			File.Move(Path + ".new", Path, true);
		}

		public Account ByUid(long a_lUid)
		{
			return List.FirstOrDefault(a => a.Uid == a_lUid);
		}

		public Account ByDid(string a_kDid)
		{
			return List.FirstOrDefault(a => a.Did == a_kDid);
		}

		public Account Create(string a_kDid)
		{
			Account kAccount = new Account();
			kAccount.Uid = 100001 + List.Count;
			kAccount.Did = a_kDid;
			kAccount.Ticket = Guid.NewGuid().ToString("N");
			if (TutorialDone)
			{
				kAccount.Step = "END";
				kAccount.Nickname = "User" + kAccount.Uid;
				kAccount.BattleDone = kAccount.MultiplayDone = kAccount.RaidDone = true;
			}
			List.Add(kAccount);
			return kAccount;
		}
	}
}
