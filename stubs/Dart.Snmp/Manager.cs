// Stand-in for the Dart SNMP library's manager: sends SNMP v1/v2c GETNEXT requests over UDP, BER-encoded.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Dart.Snmp
{
    /// <summary>The version field of the message on the wire.</summary>
    public enum SnmpVersion
    {
        One = 0,
        Two = 1
    }

    public class Manager
    {
        private static int s_RequestId = new Random().Next(1, 1000000);
        private readonly UdpClient m_Udp;

        /// <summary>Opens a UDP socket connected to the agent, so an unreachable port is reported
        /// as a SocketException.</summary>
        public Manager(string address, int port = 161)
        {
            m_Udp = new UdpClient(AddressFamily.InterNetwork);
            m_Udp.Connect(address, port);
        }

        /// <summary>Milliseconds to wait for the agent's answer.</summary>
        public int Timeout { get; set; } = 5000;

        /// <summary>Asks the agent for the variable that follows oid. An agent that does not answer
        /// (an unknown community is ignored by the agent) raises a SocketException with TimedOut.
        /// An answer with an error status, or past the end of the MIB, gives an empty list.</summary>
        public VariableList GetNext(string community, SnmpVersion version, string oid)
        {
            int id = Interlocked.Increment(ref s_RequestId);
            byte[] request = Tlv(0x30, Integer((int)version), Tlv(0x04, Encoding.ASCII.GetBytes(community ?? "")),
                Tlv(0xA1, Integer(id), Integer(0), Integer(0),
                    Tlv(0x30, Tlv(0x30, Tlv(0x06, EncodeOid(oid)), new byte[] { 0x05, 0x00 }))));
            m_Udp.Client.ReceiveTimeout = Timeout;
            m_Udp.Send(request, request.Length);
            DateTime deadline = DateTime.Now.AddMilliseconds(Timeout);
            while (true)
            {
                IPEndPoint from = null;
                VariableList list = Parse(m_Udp.Receive(ref from), id);
                if (list != null)
                    return list;
                // An answer to an earlier request is skipped.
                if (DateTime.Now > deadline)
                    throw new SocketException((int)SocketError.TimedOut);
            }
        }

        public void Close()
        {
            m_Udp.Close();
        }

        private static VariableList Parse(byte[] b, int id)
        {
            int pos = 0, tag, start, len;
            Read(b, ref pos, out tag, out start, out len);          // message
            Read(b, ref pos, out tag, out start, out len);          // version
            pos = start + len;
            Read(b, ref pos, out tag, out start, out len);          // community
            pos = start + len;
            Read(b, ref pos, out tag, out start, out len);          // response PDU
            if (tag != 0xA2)
                return null;
            Read(b, ref pos, out tag, out start, out len);
            if (Number(b, start, len, true) != id)
                return null;
            pos = start + len;
            Read(b, ref pos, out tag, out start, out len);
            long error = Number(b, start, len, true);
            pos = start + len;
            Read(b, ref pos, out tag, out start, out len);          // error index
            pos = start + len;
            Read(b, ref pos, out tag, out start, out len);          // variable bindings
            int end = start + len;
            VariableList list = new VariableList();
            if (error != 0)
                return list;
            while (pos < end)
            {
                Read(b, ref pos, out tag, out start, out len);
                int next = start + len;
                Read(b, ref pos, out tag, out start, out len);
                string oid = DecodeOid(b, start, len);
                pos = start + len;
                Read(b, ref pos, out tag, out start, out len);
                // NULL and the v2c exceptions (noSuchObject, noSuchInstance, endOfMibView) carry no value.
                if (tag != 0x05 && (tag < 0x80 || tag > 0x82))
                    list.Values.Add(new Variable(oid, Decode(b, tag, start, len)));
                pos = next;
            }
            return list;
        }

        private static object Decode(byte[] b, int tag, int start, int len)
        {
            switch (tag)
            {
                case 0x02:
                    return Number(b, start, len, true);
                case 0x41:
                case 0x42:
                case 0x43:
                case 0x46:
                    return (ulong)Number(b, start, len, false);
                case 0x06:
                    return DecodeOid(b, start, len);
                case 0x40:
                    byte[] ip = new byte[len];
                    Array.Copy(b, start, ip, 0, len);
                    return new IPAddress(ip);
                default:
                    byte[] bytes = new byte[len];
                    Array.Copy(b, start, bytes, 0, len);
                    return new SimpleType.Opaque(bytes);
            }
        }

        /// <summary>Reads a tag and its length; pos is left at the start of the contents.</summary>
        private static void Read(byte[] b, ref int pos, out int tag, out int start, out int len)
        {
            tag = b[pos++];
            len = b[pos++];
            if ((len & 0x80) != 0)
            {
                int n = len & 0x7F;
                len = 0;
                for (int i = 0; i < n; i++)
                    len = (len << 8) | b[pos++];
            }
            start = pos;
        }

        private static long Number(byte[] b, int start, int len, bool signed)
        {
            long v = signed && len > 0 && (b[start] & 0x80) != 0 ? -1 : 0;
            for (int i = 0; i < len; i++)
                v = (v << 8) | b[start + i];
            return v;
        }

        private static string DecodeOid(byte[] b, int start, int len)
        {
            List<ulong> arcs = new List<ulong>();
            ulong v = 0;
            for (int i = start; i < start + len; i++)
            {
                v = (v << 7) | (ulong)(b[i] & 0x7F);
                if ((b[i] & 0x80) == 0)
                {
                    if (arcs.Count == 0)
                    {
                        ulong first = Math.Min(v / 40, 2);
                        arcs.Add(first);
                        arcs.Add(v - first * 40);
                    }
                    else
                        arcs.Add(v);
                    v = 0;
                }
            }
            return string.Join(".", arcs);
        }

        private static byte[] EncodeOid(string oid)
        {
            string[] parts = oid.Trim('.').Split('.');
            List<byte> bytes = new List<byte>();
            Base128(uint.Parse(parts[0]) * 40 + (parts.Length > 1 ? uint.Parse(parts[1]) : 0), bytes);
            for (int i = 2; i < parts.Length; i++)
                Base128(uint.Parse(parts[i]), bytes);
            return bytes.ToArray();
        }

        private static void Base128(uint v, List<byte> bytes)
        {
            Stack<byte> groups = new Stack<byte>();
            groups.Push((byte)(v & 0x7F));
            while ((v >>= 7) != 0)
                groups.Push((byte)(0x80 | (v & 0x7F)));
            bytes.AddRange(groups);
        }

        private static byte[] Integer(int v)
        {
            List<byte> bytes = new List<byte> { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
            // The shortest two's complement form: drop leading bytes that only repeat the sign.
            while (bytes.Count > 1 && ((bytes[0] == 0 && bytes[1] < 0x80) || (bytes[0] == 0xFF && bytes[1] >= 0x80)))
                bytes.RemoveAt(0);
            return Tlv(0x02, bytes.ToArray());
        }

        private static byte[] Tlv(int tag, params byte[][] parts)
        {
            List<byte> contents = new List<byte>();
            foreach (byte[] part in parts)
                contents.AddRange(part);
            List<byte> tlv = new List<byte> { (byte)tag };
            int len = contents.Count;
            if (len < 0x80)
                tlv.Add((byte)len);
            else if (len < 0x100)
                tlv.AddRange(new byte[] { 0x81, (byte)len });
            else
                tlv.AddRange(new byte[] { 0x82, (byte)(len >> 8), (byte)len });
            tlv.AddRange(contents);
            return tlv.ToArray();
        }
    }
}
