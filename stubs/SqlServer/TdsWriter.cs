// Stand-in for Microsoft SQL Server, there to run this library where no SQL Server can run.
// Builds one TDS response (little-endian values and the tokens the listener sends) and sends it in packets.
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Collects the tokens of one TDS response, then sends them split at the packet size.</summary>
    internal sealed class TdsWriter
    {
        public const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
        public const byte TokenDone = 0xFD, TokenDoneProc = 0xFE, TokenDoneInProc = 0xFF;
        public const string ServerName = "SQLSTANDIN";
        // Chinese_PRC_CI_AS: LCID 0x0804, flags 0xD0, sort id 0 (code page 936), as the company's databases use
        public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };

        private readonly MemoryStream ms = new MemoryStream();

        public int Length
        {
            get { return (int)ms.Length; }
        }

        public void Clear()
        {
            ms.SetLength(0);
        }

        public void U8(int v)
        {
            ms.WriteByte((byte)v);
        }

        public void U16(int v)
        {
            U8(v);
            U8(v >> 8);
        }

        public void I32(int v)
        {
            U16(v);
            U16(v >> 16);
        }

        public void I64(long v)
        {
            I32((int)v);
            I32((int)(v >> 32));
        }

        public void Bytes(byte[] b)
        {
            ms.Write(b, 0, b.Length);
        }

        public void BVarchar(string s)
        {
            U8(s.Length);
            Bytes(Encoding.Unicode.GetBytes(s));
        }

        public void UsVarchar(string s)
        {
            U16(s.Length);
            Bytes(Encoding.Unicode.GetBytes(s));
        }

        /// <summary>DONE, DONEPROC or DONEINPROC; returns the offset of its status, for ClearMore.</summary>
        public int Done(byte token, int status, int curCmd, long count)
        {
            U8(token);
            int at = Length;
            U16(status);
            U16(curCmd);
            I64(count);
            return at;
        }

        public void ClearMore(int statusAt)
        {
            ms.GetBuffer()[statusAt] &= unchecked((byte)~DoneMore);
        }

        /// <summary>ERROR (0xAA) or INFO (0xAB).</summary>
        public void Message(byte token, int number, byte state, byte cls, string text, string procedure)
        {
            if (text.Length > 4000)
                text = text.Substring(0, 4000);
            U8(token);
            U16(4 + 1 + 1 + 2 + 2 * text.Length + 1 + 2 * ServerName.Length + 1 + 2 * procedure.Length + 4);
            I32(number);
            U8(state);
            U8(cls);
            UsVarchar(text);
            BVarchar(ServerName);
            BVarchar(procedure);
            I32(1);
        }

        public void EnvChange(int type, string newValue, string oldValue)
        {
            U8(0xE3);
            U16(3 + 2 * (newValue.Length + oldValue.Length));
            U8(type);
            BVarchar(newValue);
            BVarchar(oldValue);
        }

        public void EnvChange(int type, byte[] newValue, byte[] oldValue)
        {
            U8(0xE3);
            U16(3 + newValue.Length + oldValue.Length);
            U8(type);
            U8(newValue.Length);
            Bytes(newValue);
            U8(oldValue.Length);
            Bytes(oldValue);
        }

        /// <summary>Sends what was collected as reply packets (type 0x04), the last one marked EOM.</summary>
        public void Send(Stream stream, int packetSize)
        {
            byte[] data = ms.GetBuffer();
            int total = Length, offset = 0, id = 1;
            var packet = new byte[packetSize];
            do
            {
                int n = Math.Min(packetSize - 8, total - offset);
                bool last = offset + n >= total;
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[4] = packet[5] = 0;
                packet[6] = (byte)id++;
                packet[7] = 0;
                Buffer.BlockCopy(data, offset, packet, 8, n);
                stream.Write(packet, 0, n + 8);
                offset += n;
            }
            while (offset < total);
            stream.Flush();
        }
    }
}
