// Stands in for the game's multiplay server: the socket side of the server stand-in, a plain TCP
// listener on 127.0.0.1 at the HTTP port + 1 (the "multi" address Maintenance.php reports). It
// speaks the client's PocketNet framing (src/PocketNet/NetPacket.cs: a big-endian ushort length
// of the whole packet, then one ByteCmd byte or a ushort command and its arguments, with the
// numbers of src/PocketNet/MoaAcPlayerConnection.cs), accepts the users its accounts know, keeps
// the rooms ClientSocketProcess creates and enters, answers its requests, and relays every other
// call to the other members of the room. It keeps no battle rules.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public class MultiplaySocket
	{
		// CommonConst, ByteCmd, Cmd and RoomCmd of src/PocketNet
		const int MAX_PACKET_BUFFER = 1400;
		const ushort COMMAND_RANGE_START = 1800;
		const byte DISCONNECT = 240, REFUSE_CONNECTION = 243, CONNECT_REQ = 245, CONNECT_RES = 246;
		const ushort REMOTE_ASSIGNMENT = 2047, ASSIGNMENT_REQUEST = 2046, ASSIGNMENT_RESPONSE = 2045, SET_USER_ID = 2041;
		const ushort REQUEST_CREATE_ROOM = 1999, RESPONSE_CREATE_ROOM = 1998, REQUEST_ENTER_ROOM = 1997, RESPONSE_ENTER_ROOM = 1996;
		const ushort ENTERED_USER = 1994, LEFT_USER = 1993;
		// the view id of a call to the socket's listeners (NetPacket.NO_VIEW)
		const int NO_VIEW = -1;

		class Peer
		{
			public TcpClient Client;
			public bool Requested;
			public Account Me;
			public Room Room;
			public short Slot = -1;
			public bool Loaded;
		}

		class Room
		{
			public int Id;
			public SortedDictionary<short, Peer> Members = new SortedDictionary<short, Peer>();
		}

		readonly GameData m_kData;
		readonly Accounts m_kAccounts;
		readonly GameScript m_kScript;
		readonly List<Peer> m_kPeers = new List<Peer>();
		readonly Dictionary<int, Room> m_kRooms = new Dictionary<int, Room>();
		// the numbers given to call names: the index is the number
		readonly List<string> m_kNames = new List<string>();

		/// <summary>
		/// Every packet is handled under a_kScript's lock, the one the HTTP side holds, so both see
		/// the accounts alike.
		/// </summary>
		public MultiplaySocket(GameData a_kData, Accounts a_kAccounts, GameScript a_kScript)
		{
			m_kData = a_kData;
			m_kAccounts = a_kAccounts;
			m_kScript = a_kScript;
		}

		public void Start(int a_iPort)
		{
			TcpListener kListener = new TcpListener(IPAddress.Loopback, a_iPort);
			kListener.Start();
			Console.WriteLine("GameServer multiplay socket on 127.0.0.1:" + a_iPort);
			new Thread(() =>
			{
				while (true)
				{
					Peer kPeer = new Peer { Client = kListener.AcceptTcpClient() };
					new Thread(() => Serve(kPeer)) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
		}

		void Serve(Peer a_kPeer)
		{
			lock (m_kScript) m_kPeers.Add(a_kPeer);
			try
			{
				NetworkStream kStream = a_kPeer.Client.GetStream();
				byte[] kBody;
				while ((kBody = ReadBody(kStream)) != null)
				{
					lock (m_kScript) Handle(a_kPeer, kBody);
				}
			}
			catch (Exception e)
			{
				if (!(e is IOException || e is ObjectDisposedException))
					Console.Error.WriteLine(e);
			}
			lock (m_kScript)
			{
				Leave(a_kPeer);
				m_kPeers.Remove(a_kPeer);
				a_kPeer.Client.Close();
			}
			Console.WriteLine("socket: " + (a_kPeer.Me == null ? "unknown user" : "uid " + a_kPeer.Me.Uid) + " gone");
		}

		void Handle(Peer p, byte[] a_kBody)
		{
			if (a_kBody.Length == 1 && a_kBody[0] > (COMMAND_RANGE_START >> 8))
			{
				if (a_kBody[0] == CONNECT_REQ)
					p.Requested = true;
				else if (a_kBody[0] == DISCONNECT)
					p.Client.Close();
				return;
			}

			Reader r = new Reader(a_kBody);
			ushort iCmd = r.UShort();
			if (iCmd == SET_USER_ID)
			{
				long lUid = r.Long();
				Account a = p.Requested ? m_kAccounts.ByUid(lUid) : null;
				Console.WriteLine("socket: uid " + lUid + (a == null ? " refused" : " connected"));
				if (a == null)
				{
					Send(p, new byte[] { 0, 3, REFUSE_CONNECTION });
					p.Client.Close();
					return;
				}
				p.Me = a;
				for (int i = 0; i < m_kNames.Count; ++i)
					Send(p, Packet(REMOTE_ASSIGNMENT, (ushort)i, m_kNames[i]));
				Send(p, new byte[] { 0, 3, CONNECT_RES });
				return;
			}
			// nothing is answered before the user is accepted
			if (p.Me == null)
				return;

			if (iCmd == ASSIGNMENT_REQUEST)
			{
				string kName = r.String();
				Send(p, Packet(ASSIGNMENT_RESPONSE, Number(kName, p), kName));
			}
			else if (iCmd == REQUEST_CREATE_ROOM)
			{
				int iRoom = r.Int();
				bool bFree = p.Room == null && !m_kRooms.ContainsKey(iRoom);
				if (bFree)
				{
					m_kRooms[iRoom] = new Room { Id = iRoom };
					Seat(p, m_kRooms[iRoom], 0);
				}
				Console.WriteLine("socket: uid " + p.Me.Uid + " creates room " + iRoom + (bFree ? string.Empty : ": refused"));
				Send(p, Packet(RESPONSE_CREATE_ROOM, bFree ? (short)0 : (short)-1));
			}
			else if (iCmd == REQUEST_ENTER_ROOM)
			{
				int iRoom = r.Int();
				Room kRoom;
				if (p.Room != null || !m_kRooms.TryGetValue(iRoom, out kRoom))
				{
					Console.WriteLine("socket: uid " + p.Me.Uid + " enters room " + iRoom + ": refused");
					Send(p, Packet(RESPONSE_ENTER_ROOM, (short)-1));
					return;
				}
				short iSlot = 0;
				while (kRoom.Members.ContainsKey(iSlot))
					++iSlot;
				Seat(p, kRoom, iSlot);
				Console.WriteLine("socket: uid " + p.Me.Uid + " enters room " + iRoom + " at slot " + iSlot);
				Send(p, Packet(RESPONSE_ENTER_ROOM, iSlot));
				foreach (Peer o in Others(p))
				{
					Send(o, Packet(ENTERED_USER, iSlot));
					SendUserInfo(o, p);
					SendUserInfo(p, o);
				}
			}
			else if (iCmd < m_kNames.Count)
			{
				Rpc(p, m_kNames[iCmd], r.Int(), r, a_kBody);
			}
		}

		void Rpc(Peer p, string a_kName, int a_iView, Reader r, byte[] a_kBody)
		{
			Console.WriteLine("socket: uid " + p.Me.Uid + " calls " + a_kName + (a_iView == NO_VIEW ? string.Empty : " on view " + a_iView));
			switch (a_kName)
			{
			case "ReqExitRoom":
				Leave(p);
				break;
			case "ReqStartGame":
				// Only the master starts the game, paying its stamina (GameScript.StartMulti).
				if (p.Room == null)
					break;
				int iReason = p.Slot == 0 ? m_kScript.StartMulti(p.Me, p.Room.Id, p.Room.Members.Values.Select(o => o.Me.Uid).ToList()) : 730304;
				if (iReason != 0)
				{
					Call(p, "FailToStartGame", NO_VIEW, iReason);
					break;
				}
				// The stage's waves, as EntranceStage gives them, three minutes each.
				int[] kMonsters = m_kScript.MultiWaves(p.Room.Id);
				int n = kMonsters.Length;
				foreach (Peer o in p.Room.Members.Values)
					Call(o, "StartLoading", NO_VIEW, (short)n, false, new int[n], kMonsters, Enumerable.Repeat((short)1, n).ToArray(), new short[n], new short[n], Enumerable.Repeat((short)180, n).ToArray(), new short[n]);
				break;
			case "FinishLoading":
			case "SendBattleReady":
				// The battle, and each next one, starts once every member has loaded or is ready.
				p.Loaded = true;
				if (p.Room != null && p.Room.Members.Values.All(o => o.Loaded))
				{
					foreach (Peer o in p.Room.Members.Values)
					{
						o.Loaded = false;
						Call(o, "StartBattle", NO_VIEW);
					}
				}
				break;
			case "ReqCharacterRebirth":
				// Paid as the battle continue of the HTTP side; the others see the character rise.
				int iView = r.Int();
				JsonObject kReply = m_kScript.Continue(p.Me);
				int iRet = (int)kReply["ret"];
				Call(p, "ResCharacterRebirth", NO_VIEW, iRet, kReply["reason"] == null ? 0 : (int)kReply["reason"], p.Me.Jewel);
				if (iRet == 1)
				{
					foreach (Peer o in Others(p))
						Call(o, "CharacterRebirth", iView);
				}
				break;
			case "ReqCharacterGiveUp":
				Call(p, "ResCharacterGiveUp", NO_VIEW, 1, 0);
				break;
			case "StartSkillSync":
			case "FinishSkillSync":
				// A pet's skill runs on every member at once, its owner's too, when the server sends it back.
				foreach (Peer o in p.Room == null ? Enumerable.Empty<Peer>() : p.Room.Members.Values.ToList())
					Send(o, Frame(a_kBody));
				break;
			default:
				foreach (Peer o in Others(p))
					Send(o, Frame(a_kBody));
				break;
			}
		}

		void Seat(Peer p, Room a_kRoom, short a_iSlot)
		{
			a_kRoom.Members[a_iSlot] = p;
			p.Room = a_kRoom;
			p.Slot = a_iSlot;
			p.Loaded = false;
		}

		/// <summary>
		/// Every member (the leaver too) hears LeftUser; when the master (slot 0) leaves, the rest
		/// hear RoomMasterIsOut. An empty room is gone. Either way no one joins it any more.
		/// </summary>
		void Leave(Peer p)
		{
			Room kRoom = p.Room;
			if (kRoom == null)
				return;
			foreach (Peer o in kRoom.Members.Values)
				Send(o, Packet(LEFT_USER, p.Slot));
			kRoom.Members.Remove(p.Slot);
			if (kRoom.Members.Count == 0 || p.Slot == 0)
				m_kScript.CloseMulti(kRoom.Id);
			if (kRoom.Members.Count == 0)
				m_kRooms.Remove(kRoom.Id);
			else if (p.Slot == 0)
			{
				foreach (Peer o in kRoom.Members.Values)
					Call(o, "RoomMasterIsOut", NO_VIEW);
			}
			Console.WriteLine("socket: uid " + p.Me.Uid + " leaves room " + kRoom.Id);
			p.Room = null;
			p.Slot = -1;
		}

		IEnumerable<Peer> Others(Peer p)
		{
			return p.Room == null ? Enumerable.Empty<Peer>() : p.Room.Members.Values.Where(o => o != p).ToList();
		}

		/// <summary>
		/// What a_kAbout brings to the room, from its account: its header, the pets and items of its
		/// equip page, each with the first two skills its table lists (at level 1, as every skill
		/// of this server), and the end mark.
		/// </summary>
		void SendUserInfo(Peer a_kTo, Peer a_kAbout)
		{
			Account a = a_kAbout.Me;
			long[] kPage = a.Equip.Count > a.EquipPage ? a.Equip[a.EquipPage] : new long[6];
			// [weapon, head, body, pant, pet 1, pet 2]: the index is the client's eEquipType
			List<int> kItems = Enumerable.Range(0, 4).Where(i => a.Find(kPage[i]) != null).ToList();
			List<int> kPets = Enumerable.Range(4, 2).Where(i => a.Find(kPage[i]) != null).ToList();
			short iSlot = a_kAbout.Slot;
			Call(a_kTo, "RoomUserInfo", NO_VIEW, iSlot, a.Uid, a.Nickname, a.Rank, a.MaxCost, kPets.Count, kItems.Count);
			foreach (int i in kPets)
			{
				Thing t = a.Find(kPage[i]);
				Call(a_kTo, "AddRoomUserPetInfo", NO_VIEW, iSlot, t.Guid, t.Id, (short)i, (short)t.Friendly, (short)t.Level, (short)0, (short)0, (short)0);
				foreach (short iSkill in SkillIds(t.Id))
					Call(a_kTo, "AddRoomUesrPetSKillInfo", NO_VIEW, t.Guid, iSkill, (short)1);
			}
			foreach (int i in kItems)
			{
				Thing t = a.Find(kPage[i]);
				Call(a_kTo, "AddRoomUserItemInfo", NO_VIEW, iSlot, t.Guid, t.Id, (short)t.Level, (short)0, (short)0, (short)0);
				foreach (short iSkill in SkillIds(t.Id))
					Call(a_kTo, "AddRoomUesrItemSKillInfo", NO_VIEW, t.Guid, iSkill, (short)1);
			}
			Call(a_kTo, "DoneSendingNewUserInfo", NO_VIEW, iSlot);
		}

		/// <summary>
		/// The first two skill columns of the thing's table row (pets 50000s, weapons below 10000,
		/// armour between), an empty cell as 0.
		/// </summary>
		short[] SkillIds(int a_iId)
		{
			string kTable = a_iId >= 50000 ? "PetTable.tsv" : a_iId < 10000 ? "WeaponItemTable.tsv" : "ArmorItemTable.tsv";
			int iColumn = a_iId >= 50000 ? 43 : a_iId < 10000 ? 31 : 21;
			string[] kRow = m_kData.Rows(kTable).FirstOrDefault(x => x[0] == a_iId.ToString());
			return new[] { 0, 1 }.Select(i => kRow == null || kRow[iColumn + i].Length == 0 ? (short)0 : short.Parse(kRow[iColumn + i])).ToArray();
		}

		/// <summary>
		/// Calls a_kName on the peer (on its listeners, or on the view a_iView).
		/// </summary>
		void Call(Peer p, string a_kName, int a_iView, params object[] a_kArgs)
		{
			Writer w = new Writer();
			w.Write(Number(a_kName, null));
			w.Write(a_iView);
			foreach (object o in a_kArgs)
				w.Write(o);
			Send(p, Frame(w.ToArray()));
		}

		/// <summary>
		/// The number of a call name; a new one is told to every accepted peer but a_kAsker.
		/// </summary>
		ushort Number(string a_kName, Peer a_kAsker)
		{
			int i = m_kNames.IndexOf(a_kName);
			if (i >= 0)
				return (ushort)i;
			if (m_kNames.Count >= COMMAND_RANGE_START)
				throw new InvalidOperationException("no call numbers left");
			m_kNames.Add(a_kName);
			ushort iNumber = (ushort)(m_kNames.Count - 1);
			foreach (Peer o in m_kPeers.Where(o => o.Me != null && o != a_kAsker))
				Send(o, Packet(REMOTE_ASSIGNMENT, iNumber, a_kName));
			return iNumber;
		}

		static byte[] Packet(ushort a_iCmd, params object[] a_kArgs)
		{
			Writer w = new Writer();
			w.Write(a_iCmd);
			foreach (object o in a_kArgs)
				w.Write(o);
			return Frame(w.ToArray());
		}

		static byte[] Frame(byte[] a_kBody)
		{
			if (a_kBody.Length + 2 > MAX_PACKET_BUFFER)
				throw new InvalidOperationException("packet of " + (a_kBody.Length + 2) + " bytes");
			byte[] kPacket = new byte[a_kBody.Length + 2];
			BinaryPrimitives.WriteUInt16BigEndian(kPacket, (ushort)kPacket.Length);
			a_kBody.CopyTo(kPacket, 2);
			return kPacket;
		}

		static void Send(Peer p, byte[] a_kPacket)
		{
			try
			{
				p.Client.GetStream().Write(a_kPacket, 0, a_kPacket.Length);
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				// the peer's own thread sees the drop
			}
		}

		static byte[] ReadBody(Stream a_kStream)
		{
			byte[] kHeader = ReadExactly(a_kStream, 2);
			if (kHeader == null)
				return null;
			int iLength = BinaryPrimitives.ReadUInt16BigEndian(kHeader);
			if (iLength <= 2 || iLength > MAX_PACKET_BUFFER)
				throw new IOException("bad packet length " + iLength);
			return ReadExactly(a_kStream, iLength - 2);
		}

		static byte[] ReadExactly(Stream a_kStream, int a_iCount)
		{
			byte[] kBytes = new byte[a_iCount];
			for (int iRead = 0; iRead < a_iCount; )
			{
				int n = a_kStream.Read(kBytes, iRead, a_iCount - iRead);
				if (n == 0)
					return null;
				iRead += n;
			}
			return kBytes;
		}

		// The values as NetPacket writes them: big-endian numbers, bool as a byte, a string as its
		// ushort UTF-8 length and bytes, an array as its ushort count and elements.
		class Writer
		{
			readonly MemoryStream m_kStream = new MemoryStream();

			public void Write(object a_kValue)
			{
				byte[] k;
				switch (a_kValue)
				{
					case bool b: k = new[] { (byte)(b ? 1 : 0) }; break;
					case short v: k = new byte[2]; BinaryPrimitives.WriteInt16BigEndian(k, v); break;
					case ushort v: k = new byte[2]; BinaryPrimitives.WriteUInt16BigEndian(k, v); break;
					case int v: k = new byte[4]; BinaryPrimitives.WriteInt32BigEndian(k, v); break;
					case long v: k = new byte[8]; BinaryPrimitives.WriteInt64BigEndian(k, v); break;
					case string s: k = Encoding.UTF8.GetBytes(s); Write((ushort)k.Length); break;
					case Array a:
						Write((ushort)a.Length);
						foreach (object o in a) Write(o);
						return;
					default: throw new ArgumentException("cannot send a " + a_kValue.GetType().Name);
				}
				m_kStream.Write(k, 0, k.Length);
			}

			public byte[] ToArray() { return m_kStream.ToArray(); }
		}

		class Reader
		{
			readonly byte[] m_kBody;
			int m_iPos;

			public Reader(byte[] a_kBody) { m_kBody = a_kBody; }

			public ushort UShort() { return BinaryPrimitives.ReadUInt16BigEndian(Take(2)); }
			public int Int() { return BinaryPrimitives.ReadInt32BigEndian(Take(4)); }
			public long Long() { return BinaryPrimitives.ReadInt64BigEndian(Take(8)); }
			public string String() { int n = UShort(); return Encoding.UTF8.GetString(Take(n)); }

			ReadOnlySpan<byte> Take(int a_iCount)
			{
				if (m_iPos + a_iCount > m_kBody.Length)
					throw new IOException("packet shorter than its arguments");
				m_iPos += a_iCount;
				return new ReadOnlySpan<byte>(m_kBody, m_iPos - a_iCount, a_iCount);
			}
		}
	}
}
