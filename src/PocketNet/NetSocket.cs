using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using UnityEngine;

namespace PocketNet
{
    /// <summary>
    /// What a NetSocket tells its owner. Each fires on the main thread, from the socket's Update.
    /// </summary>
    public class NetSocketEvents
    {
        public delegate void ConnectionEvent(NetConnection a_kConnection);
        public delegate void RoomCmdEvent(ushort a_iCmd, short a_iSlotIndex, NetConnection a_kConnection);

        /// <summary>
        /// The server accepted the connection (ByteCmd.ConnectRes).
        /// </summary>
        public ConnectionEvent OnConnectedToServer;
        /// <summary>
        /// The connection failed, was refused (ByteCmd.RefuseConnection), closed by the server
        /// (ByteCmd.Disconnect) or dropped.
        /// </summary>
        public ConnectionEvent OnDisconnectedFromServer;
        /// <summary>
        /// A RoomCmd from the server with its slot index.
        /// </summary>
        public RoomCmdEvent OnRoomCmdReponse;
    }

    /// <summary>
    /// The client side of PocketNet: TCP connections to game servers, packets framed as NetPacket
    /// says, room requests, and calls by name both ways. An incoming call runs the [PocketRPC]
    /// method of its name on the registered listeners, or, when it names a NetView, on the
    /// components of that view's object.
    /// </summary>
    public class NetSocket : MonoBehaviour
    {
        public NetSocketEvents Events = new NetSocketEvents();

        /// <summary>
        /// Said to the server (Cmd.SetUserId) right after ConnectReq on each connection.
        /// </summary>
        public long UserId { get; set; }

        readonly List<object> m_kRpcListeners = new List<object>();
        readonly List<NetConnection> m_kConnections = new List<NetConnection>();
        readonly ConcurrentQueue<KeyValuePair<NetConnection, byte[]>> m_kIncoming = new ConcurrentQueue<KeyValuePair<NetConnection, byte[]>>();

        /// <summary>
        /// Starts afresh: connections left from an earlier start are closed without events.
        /// </summary>
        public void StartSocket()
        {
            CloseAll();
        }

        /// <summary>
        /// Connects to "ip:port". The outcome arrives as OnConnectedToServer or
        /// OnDisconnectedFromServer.
        /// </summary>
        public void Connect(string a_kAddress)
        {
            NetConnection kConnection = new NetConnection(IPEndPoint.Parse(a_kAddress));
            m_kConnections.Add(kConnection);
            kConnection.Open(UserId, m_kIncoming);
        }

        public void RegisterRpcListener(object a_kListener)
        {
            if (!m_kRpcListeners.Contains(a_kListener))
                m_kRpcListeners.Add(a_kListener);
        }

        /// <summary>
        /// Calls the [PocketRPC] method a_kName on the server's side with the given arguments.
        /// </summary>
        public void Send(string a_kName, NetConnection a_kConnection, params object[] a_kArgs)
        {
            SendRpc(NetPacket.NO_VIEW, a_kName, a_kConnection, a_kArgs);
        }

        internal static void SendRpc(int a_iViewId, string a_kName, NetConnection a_kConnection, object[] a_kArgs)
        {
            if (a_kConnection == null)
            {
                Debug.LogWarning("PocketNet: " + a_kName + " not sent, no connection");
                return;
            }
            a_kConnection.SendRpc(a_iViewId, a_kName, a_kArgs);
        }

        public void SendRequestCreateRoom(NetConnection a_kConnection, int a_iRoomId)
        {
            a_kConnection.SendCommand((ushort)RoomCmd.RequestCreateRoom, a_iRoomId);
        }

        public void SendRequestEnterRoom(NetConnection a_kConnection, int a_iRoomId)
        {
            a_kConnection.SendCommand((ushort)RoomCmd.RequestEnterRoom, a_iRoomId);
        }

        void Update()
        {
            KeyValuePair<NetConnection, byte[]> kItem;
            while (m_kIncoming.TryDequeue(out kItem))
            {
                NetConnection kConnection = kItem.Key;
                // packets of connections closed by StartSocket or OnDestroy are dropped
                if (!m_kConnections.Contains(kConnection))
                    continue;
                if (kItem.Value == null)
                    Drop(kConnection);
                else
                    Handle(kConnection, kItem.Value);
            }
        }

        void OnDestroy()
        {
            CloseAll();
        }

        void CloseAll()
        {
            foreach (NetConnection kConnection in m_kConnections)
                kConnection.Close();
            m_kConnections.Clear();
            KeyValuePair<NetConnection, byte[]> kItem;
            while (m_kIncoming.TryDequeue(out kItem)) { }
        }

        void Drop(NetConnection a_kConnection)
        {
            a_kConnection.Close();
            m_kConnections.Remove(a_kConnection);
            if (Events.OnDisconnectedFromServer != null) { Events.OnDisconnectedFromServer(a_kConnection); }
        }

        void Handle(NetConnection a_kConnection, byte[] a_kBody)
        {
            if (NetPacket.IsByteCmd(a_kBody))
            {
                switch ((ByteCmd)a_kBody[0])
                {
                case ByteCmd.ConnectRes:
                    a_kConnection.m_bConnected = true;
                    if (Events.OnConnectedToServer != null) { Events.OnConnectedToServer(a_kConnection); }
                    break;
                case ByteCmd.RefuseConnection:
                case ByteCmd.Disconnect:
                    Drop(a_kConnection);
                    break;
                }
                return;
            }

            NetPacket kPacket = new NetPacket(a_kBody);
            ushort iCmd = kPacket.ReadUShort();
            if (iCmd == (ushort)Cmd.AssignmentResponse || iCmd == (ushort)Cmd.RemoteAssignment)
            {
                ushort iNumber = kPacket.ReadUShort();
                a_kConnection.Assign(iNumber, (string)kPacket.Read(typeof(string)));
            }
            else if (iCmd >= (ushort)RoomCmd.LeftUser && iCmd <= (ushort)RoomCmd.RequestCreateRoom)
            {
                short iSlot = (short)kPacket.Read(typeof(short));
                if (Events.OnRoomCmdReponse != null) { Events.OnRoomCmdReponse(iCmd, iSlot, a_kConnection); }
            }
            else if (iCmd < CommonConst.COMMAND_RANGE_START)
            {
                string kName = a_kConnection.RpcName(iCmd);
                if (kName == null)
                {
                    Debug.LogWarning("PocketNet: call " + iCmd + " has no name assigned");
                    return;
                }
                Dispatch(a_kConnection, kPacket.ReadInt(), kName, kPacket);
            }
        }

        /// <summary>
        /// The arguments are read once, by the parameters of the first method found, and handed to
        /// every receiver that has the method.
        /// </summary>
        void Dispatch(NetConnection a_kConnection, int a_iViewId, string a_kName, NetPacket a_kPacket)
        {
            List<object> kReceivers = new List<object>();
            if (a_iViewId == NetPacket.NO_VIEW)
            {
                kReceivers.AddRange(m_kRpcListeners);
            }
            else
            {
                NetView kView = NetViewManager.Find(a_iViewId);
                if (kView != null)
                {
                    kView.m_kConnection = a_kConnection;
                    kReceivers.AddRange(kView.GetComponents<MonoBehaviour>());
                }
            }

            object[] kArgs = null;
            foreach (object kReceiver in kReceivers)
            {
                MethodInfo kMethod = FindRpc(kReceiver.GetType(), a_kName);
                if (kMethod == null)
                    continue;
                if (kArgs == null)
                {
                    ParameterInfo[] kParams = kMethod.GetParameters();
                    kArgs = new object[kParams.Length];
                    for (int i = 0; i < kParams.Length; ++i)
                        kArgs[i] = a_kPacket.Read(kParams[i].ParameterType);
                }
                kMethod.Invoke(kReceiver, kArgs);
            }
            if (kArgs == null)
                Debug.LogWarning("PocketNet: no [PocketRPC] " + a_kName + (a_iViewId == NetPacket.NO_VIEW ? string.Empty : " on view " + a_iViewId));
        }

        static MethodInfo FindRpc(Type a_kType, string a_kName)
        {
            for (Type t = a_kType; t != null; t = t.BaseType)
            {
                foreach (MethodInfo kMethod in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (kMethod.Name == a_kName && kMethod.IsDefined(typeof(PocketRPCAttribute), false))
                        return kMethod;
                }
            }
            return null;
        }
    }
}
