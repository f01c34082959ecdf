using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace PocketNet
{
    /// <summary>
    /// One TCP connection of a NetSocket to a server. Its own thread connects, says ConnectReq and
    /// the user id (Cmd.SetUserId), then reads packets into the socket's queue; the socket handles
    /// them on the main thread. A dropped or failed connection queues a null body.
    /// </summary>
    public class NetConnection
    {
        public IPEndPoint Endpoint { get; private set; }

        /// <summary>
        /// True once the server answered ConnectRes.
        /// </summary>
        internal bool m_bConnected;
        internal bool m_bClosed;

        readonly TcpClient m_kClient = new TcpClient();
        NetworkStream m_kStream;

        // The numbers this server assigned to RPC names, both ways.
        readonly Dictionary<string, ushort> m_kRpcNumbers = new Dictionary<string, ushort>();
        readonly Dictionary<ushort, string> m_kRpcNames = new Dictionary<ushort, string>();
        // RPCs in the order they were sent, held while the head's name waits for its number.
        readonly Queue<KeyValuePair<string, byte[]>> m_kPending = new Queue<KeyValuePair<string, byte[]>>();
        readonly HashSet<string> m_kRequested = new HashSet<string>();

        internal NetConnection(IPEndPoint a_kEndpoint)
        {
            Endpoint = a_kEndpoint;
        }

        internal void Open(long a_lUserId, ConcurrentQueue<KeyValuePair<NetConnection, byte[]>> a_kIncoming)
        {
            Task.Run(() =>
            {
                try
                {
                    m_kClient.Connect(Endpoint);
                    lock (this) m_kStream = m_kClient.GetStream();
                    NetPacket kRequest = new NetPacket();
                    kRequest.WriteByte((byte)ByteCmd.ConnectReq);
                    Write(kRequest.ToArray());
                    NetPacket kUser = NetPacket.Command((ushort)Cmd.SetUserId);
                    kUser.Write(a_lUserId);
                    Write(kUser.ToArray());

                    byte[] kBody;
                    while ((kBody = ReadBody()) != null)
                        a_kIncoming.Enqueue(new KeyValuePair<NetConnection, byte[]>(this, kBody));
                }
                catch (Exception)
                {
                    // refused, reset or closed: reported below as the end of the connection
                }
                a_kIncoming.Enqueue(new KeyValuePair<NetConnection, byte[]>(this, null));
            });
        }

        internal void Close()
        {
            m_bClosed = true;
            m_bConnected = false;
            lock (this) m_kClient.Close();
        }

        /// <summary>
        /// Sends the RPC once the server has numbered its name; until then it waits, with every RPC
        /// after it, and the number is asked for once.
        /// </summary>
        internal void SendRpc(int a_iViewId, string a_kName, object[] a_kArgs)
        {
            NetPacket kArgs = new NetPacket();
            kArgs.WriteInt(a_iViewId);
            foreach (object kArg in a_kArgs)
                kArgs.Write(kArg);
            m_kPending.Enqueue(new KeyValuePair<string, byte[]>(a_kName, kArgs.Body()));
            Flush();
        }

        internal void SendCommand(ushort a_iCmd, int a_iArg)
        {
            NetPacket kPacket = NetPacket.Command(a_iCmd);
            kPacket.WriteInt(a_iArg);
            Write(kPacket.ToArray());
        }

        internal void Assign(ushort a_iNumber, string a_kName)
        {
            m_kRpcNumbers[a_kName] = a_iNumber;
            m_kRpcNames[a_iNumber] = a_kName;
            Flush();
        }

        internal string RpcName(ushort a_iNumber)
        {
            string kName;
            return m_kRpcNames.TryGetValue(a_iNumber, out kName) ? kName : null;
        }

        void Flush()
        {
            while (m_kPending.Count > 0)
            {
                KeyValuePair<string, byte[]> kHead = m_kPending.Peek();
                ushort iNumber;
                if (!m_kRpcNumbers.TryGetValue(kHead.Key, out iNumber))
                {
                    if (m_kRequested.Add(kHead.Key))
                    {
                        NetPacket kRequest = NetPacket.Command((ushort)Cmd.AssignmentRequest);
                        kRequest.Write(kHead.Key);
                        Write(kRequest.ToArray());
                    }
                    return;
                }
                m_kPending.Dequeue();
                NetPacket kPacket = NetPacket.Command(iNumber);
                kPacket.WriteBytes(kHead.Value);
                Write(kPacket.ToArray());
            }
        }

        /// <summary>
        /// A failed write closes the connection; its reading thread then reports the drop.
        /// </summary>
        void Write(byte[] a_kPacket)
        {
            lock (this)
            {
                if (m_kStream == null || m_bClosed)
                    return;
                try
                {
                    m_kStream.Write(a_kPacket, 0, a_kPacket.Length);
                }
                catch (IOException)
                {
                    m_kClient.Close();
                }
            }
        }

        byte[] ReadBody()
        {
            byte[] kHeader = ReadExactly(NetPacket.HEADER_SIZE);
            if (kHeader == null)
                return null;
            int iLength = (kHeader[0] << 8) | kHeader[1];
            if (iLength <= NetPacket.HEADER_SIZE || iLength > CommonConst.MAX_PACKET_BUFFER)
                throw new InvalidDataException("PocketNet: bad packet length " + iLength);
            return ReadExactly(iLength - NetPacket.HEADER_SIZE);
        }

        byte[] ReadExactly(int a_iCount)
        {
            byte[] kBytes = new byte[a_iCount];
            for (int iRead = 0; iRead < a_iCount; )
            {
                int n = m_kStream.Read(kBytes, iRead, a_iCount - iRead);
                if (n == 0)
                    return null;
                iRead += n;
            }
            return kBytes;
        }
    }
}
