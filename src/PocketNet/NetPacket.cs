using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;
using UnityEngine;

namespace PocketNet
{
    /// <summary>
    /// One packet of the wire, all numbers big-endian: a ushort length of the whole packet (these
    /// two bytes included, at most CommonConst.MAX_PACKET_BUFFER), then the body. The body is
    /// either one ByteCmd byte, or a ushort command and its arguments. Commands are at most
    /// COMMAND_RANGE_PRESERVED_MAX (2047), so a command's first byte is never one of the ByteCmd
    /// values. Cmd and RoomCmd lie in the preserved range from COMMAND_RANGE_START; below it are the
    /// numbers the server assigns to RPC names (Cmd.AssignmentResponse, Cmd.RemoteAssignment).
    /// An RPC body is its number, the int id of the NetView it is addressed to (NO_VIEW for the
    /// socket's listeners) and its arguments, each written as its type says (see Write).
    /// </summary>
    internal class NetPacket
    {
        public const int HEADER_SIZE = 2;
        public const int NO_VIEW = -1;

        readonly MemoryStream m_kStream = new MemoryStream();
        readonly byte[] m_kBody;
        int m_iPos;

        /// <summary>
        /// A packet to write; the length is filled in by ToArray.
        /// </summary>
        public NetPacket()
        {
            m_kStream.Write(new byte[HEADER_SIZE], 0, HEADER_SIZE);
        }

        /// <summary>
        /// A received body to read.
        /// </summary>
        public NetPacket(byte[] a_kBody)
        {
            m_kBody = a_kBody;
        }

        public static NetPacket Command(ushort a_iCmd)
        {
            NetPacket kPacket = new NetPacket();
            kPacket.WriteUShort(a_iCmd);
            return kPacket;
        }

        public static bool IsByteCmd(byte[] a_kBody)
        {
            return a_kBody.Length == 1 && a_kBody[0] > (CommonConst.COMMAND_RANGE_PRESERVED_MAX >> 8);
        }

        public byte[] ToArray()
        {
            byte[] kBytes = m_kStream.ToArray();
            if (kBytes.Length > CommonConst.MAX_PACKET_BUFFER)
                throw new InvalidOperationException("PocketNet: packet of " + kBytes.Length + " bytes exceeds " + CommonConst.MAX_PACKET_BUFFER);
            BinaryPrimitives.WriteUInt16BigEndian(kBytes, (ushort)kBytes.Length);
            return kBytes;
        }

        /// <summary>
        /// What was written, without the length.
        /// </summary>
        public byte[] Body()
        {
            byte[] kBytes = m_kStream.ToArray();
            return kBytes.AsSpan(HEADER_SIZE).ToArray();
        }

        public void WriteByte(byte a_iValue) { m_kStream.WriteByte(a_iValue); }
        public void WriteUShort(ushort a_iValue) { byte[] k = new byte[2]; BinaryPrimitives.WriteUInt16BigEndian(k, a_iValue); m_kStream.Write(k, 0, 2); }
        public void WriteInt(int a_iValue) { byte[] k = new byte[4]; BinaryPrimitives.WriteInt32BigEndian(k, a_iValue); m_kStream.Write(k, 0, 4); }
        public void WriteBytes(byte[] a_kBytes) { m_kStream.Write(a_kBytes, 0, a_kBytes.Length); }

        /// <summary>
        /// bool and byte as one byte, short and ushort as two, int and float as four, long as eight,
        /// a string as its ushort UTF-8 length and bytes, a Vector3 as three floats, an array as its
        /// ushort count and its elements.
        /// </summary>
        public void Write(object a_kValue)
        {
            byte[] k;
            switch (a_kValue)
            {
                case bool b: WriteByte((byte)(b ? 1 : 0)); return;
                case byte v: WriteByte(v); return;
                case short v: k = new byte[2]; BinaryPrimitives.WriteInt16BigEndian(k, v); break;
                case ushort v: WriteUShort(v); return;
                case int v: WriteInt(v); return;
                case long v: k = new byte[8]; BinaryPrimitives.WriteInt64BigEndian(k, v); break;
                case float v: k = new byte[4]; BinaryPrimitives.WriteSingleBigEndian(k, v); break;
                case string s: k = Encoding.UTF8.GetBytes(s); WriteUShort((ushort)k.Length); break;
                case Vector3 v: Write(v.x); Write(v.y); Write(v.z); return;
                case Array a:
                    WriteUShort((ushort)a.Length);
                    foreach (object o in a) Write(o);
                    return;
                default:
                    throw new ArgumentException("PocketNet: cannot send a " + (a_kValue == null ? "null" : a_kValue.GetType().Name));
            }
            m_kStream.Write(k, 0, k.Length);
        }

        public byte ReadByte() { return m_kBody[m_iPos++]; }
        public ushort ReadUShort() { return BinaryPrimitives.ReadUInt16BigEndian(Take(2)); }
        public int ReadInt() { return BinaryPrimitives.ReadInt32BigEndian(Take(4)); }

        /// <summary>
        /// A value of the given type, as Write wrote it.
        /// </summary>
        public object Read(Type a_kType)
        {
            if (a_kType == typeof(bool)) return ReadByte() != 0;
            if (a_kType == typeof(byte)) return ReadByte();
            if (a_kType == typeof(short)) return BinaryPrimitives.ReadInt16BigEndian(Take(2));
            if (a_kType == typeof(ushort)) return ReadUShort();
            if (a_kType == typeof(int)) return ReadInt();
            if (a_kType == typeof(long)) return BinaryPrimitives.ReadInt64BigEndian(Take(8));
            if (a_kType == typeof(float)) return BinaryPrimitives.ReadSingleBigEndian(Take(4));
            if (a_kType == typeof(string)) { int iLen = ReadUShort(); return Encoding.UTF8.GetString(Take(iLen)); }
            if (a_kType == typeof(Vector3)) return new Vector3((float)Read(typeof(float)), (float)Read(typeof(float)), (float)Read(typeof(float)));
            if (a_kType.IsArray)
            {
                Array kArray = Array.CreateInstance(a_kType.GetElementType(), ReadUShort());
                for (int i = 0; i < kArray.Length; ++i)
                    kArray.SetValue(Read(a_kType.GetElementType()), i);
                return kArray;
            }
            throw new ArgumentException("PocketNet: cannot read a " + a_kType.Name);
        }

        ReadOnlySpan<byte> Take(int a_iCount)
        {
            if (m_iPos + a_iCount > m_kBody.Length)
                throw new InvalidDataException("PocketNet: packet shorter than its arguments");
            ReadOnlySpan<byte> kSpan = new ReadOnlySpan<byte>(m_kBody, m_iPos, a_iCount);
            m_iPos += a_iCount;
            return kSpan;
        }
    }
}
