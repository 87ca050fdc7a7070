// Stand-in for Microsoft SQL Server, there to run this library where no SQL Server can run.
// Reads TDS requests and turns values to and from the TDS types (TYPE_INFO) that System.Data.SqlClient uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Reads little-endian values from the payload of one request.</summary>
    internal sealed class TdsReader
    {
        private readonly byte[] b;
        public int Pos;

        public TdsReader(byte[] b)
        {
            this.b = b;
        }

        public int Remaining
        {
            get { return b.Length - Pos; }
        }

        public int Peek()
        {
            return b[Pos];
        }

        public int U8()
        {
            return b[Pos++];
        }

        public int U16()
        {
            Pos += 2;
            return b[Pos - 2] | b[Pos - 1] << 8;
        }

        public int I32()
        {
            Pos += 4;
            return BitConverter.ToInt32(b, Pos - 4);
        }

        public long I64()
        {
            Pos += 8;
            return BitConverter.ToInt64(b, Pos - 8);
        }

        public byte[] Bytes(int n)
        {
            var r = new byte[n];
            Buffer.BlockCopy(b, Pos, r, 0, n);
            Pos += n;
            return r;
        }

        public string UStr(int chars)
        {
            return Encoding.Unicode.GetString(Bytes(2 * chars));
        }

        public string BVarchar()
        {
            return UStr(U8());
        }

        /// <summary>ALL_HEADERS: a DWORD total length (itself included), then headers the stand-in does not need.</summary>
        public void SkipAllHeaders()
        {
            int start = Pos;
            Pos = start + I32();
        }

        /// <summary>A PLP value: 8-byte total length (all 0xFF = NULL), chunks of 4-byte length plus data, a 0 chunk.</summary>
        public byte[] Plp()
        {
            if (I64() == -1)
                return null;
            var ms = new MemoryStream();
            for (int n = I32(); n != 0; n = I32())
                ms.Write(Bytes(n), 0, n);
            return ms.ToArray();
        }
    }

    /// <summary>One TDS TYPE_INFO, with the decoding and encoding of its values.</summary>
    internal sealed class TdsType
    {
        private const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, MoneyN = 0x6E, DateTimN = 0x6F, Guid = 0x24, DecimalN = 0x6A,
            NumericN = 0x6C, DateN = 0x28, DateTime2N = 0x2A, NVarChar = 0xE7, NChar = 0xEF, BigVarChar = 0xA7, BigChar = 0xAF,
            BigVarBin = 0xA5, BigBinary = 0xAD;
        private static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly Encoding Ansi = GetAnsi();

        public byte Code;
        public int MaxLen;
        public byte Precision, Scale;
        public byte[] Collation;
        private byte[] raw;   // TYPE_INFO bytes as the client sent them, echoed in RETURNVALUE

        private bool IsUnicode
        {
            get { return Code == NVarChar || Code == NChar; }
        }

        private bool IsChar
        {
            get { return IsUnicode || Code == BigVarChar || Code == BigChar; }
        }

        private bool IsUShortLen
        {
            get { return Code == NVarChar || Code == NChar || Code == BigVarChar || Code == BigChar || Code == BigVarBin || Code == BigBinary; }
        }

        private bool IsPlp
        {
            get { return IsUShortLen && MaxLen == 0xFFFF; }
        }

        private static Encoding GetAnsi()
        {
            try
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                return Encoding.GetEncoding(936);
            }
            catch (Exception)
            {
                return Encoding.Latin1;
            }
        }

        public static TdsType Read(TdsReader r)
        {
            int start = r.Pos;
            var t = new TdsType { Code = (byte)r.U8() };
            switch (t.Code)
            {
                case IntN: case BitN: case FltN: case MoneyN: case DateTimN: case Guid:
                    t.MaxLen = r.U8();
                    break;
                case DecimalN: case NumericN:
                    t.MaxLen = r.U8();
                    t.Precision = (byte)r.U8();
                    t.Scale = (byte)r.U8();
                    break;
                case DateN:
                    break;
                case DateTime2N:
                    t.Scale = (byte)r.U8();
                    break;
                default:
                    // Parameters of any other TYPE_INFO, such as time, datetimeoffset or xml, are
                    // refused here with NotSupportedException, whereas SQL Server accepts them.
                    if (!t.IsUShortLen)
                        throw new NotSupportedException("The SQL Server stand-in does not take parameters of TDS type 0x" + t.Code.ToString("X2") + ".");
                    t.MaxLen = r.U16();
                    if (t.IsChar)
                        t.Collation = r.Bytes(5);
                    break;
            }
            int end = r.Pos;
            r.Pos = start;
            t.raw = r.Bytes(end - start);
            return t;
        }

        /// <summary>The type a result column goes out as, from the SQL Server type the engine names.</summary>
        public static TdsType ForColumn(ColumnInfo c, List<object[]> rows, int index)
        {
            string name = (c.TypeName ?? "").ToLowerInvariant();
            switch (name)
            {
                case "int": return new TdsType { Code = IntN, MaxLen = 4 };
                case "bigint": return new TdsType { Code = IntN, MaxLen = 8 };
                case "smallint": return new TdsType { Code = IntN, MaxLen = 2 };
                case "tinyint": return new TdsType { Code = IntN, MaxLen = 1 };
                case "bit": return new TdsType { Code = BitN, MaxLen = 1 };
                case "decimal": case "numeric":
                    return new TdsType { Code = DecimalN, MaxLen = 17, Precision = c.Precision == 0 ? (byte)18 : c.Precision, Scale = c.Scale };
                case "money": case "smallmoney": return new TdsType { Code = DecimalN, MaxLen = 17, Precision = 19, Scale = 4 };
                case "float": return new TdsType { Code = FltN, MaxLen = 8 };
                case "real": return new TdsType { Code = FltN, MaxLen = 4 };
                // These types all go out as 8-byte DATETIMN, so the client reads them as datetime
                // rounded to 1/300 s. SQL Server sends smalldatetime as a 4-byte datetime, date as
                // DATEN and datetime2 as DATETIME2N with its scale. Likewise, money goes out above
                // as decimal(19,4), where SQL Server sends MONEYN.
                case "datetime": case "smalldatetime": case "date": case "datetime2": return new TdsType { Code = DateTimN, MaxLen = 8 };
                case "uniqueidentifier": return new TdsType { Code = Guid, MaxLen = 16 };
            }
            // char types all go out as nvarchar, so that any text survives; too long a value makes it nvarchar(max)
            bool binary = name == "varbinary" || name == "binary" || name == "image";
            int max = binary ? (c.MaxLength > 0 && c.MaxLength <= 8000 ? c.MaxLength : 0xFFFF)
                : name == "text" || name == "ntext" || c.MaxLength < 0 || c.MaxLength > 4000 ? 0xFFFF : c.MaxLength == 0 ? 8000 : 2 * c.MaxLength;
            foreach (object[] row in rows)
            {
                object v = index < row.Length ? row[index] : null;
                int len = v is byte[] ? ((byte[])v).Length : v is string ? 2 * ((string)v).Length : 0;
                if (len > max)
                    max = 0xFFFF;
            }
            // Every text column carries the one collation in TdsWriter.Collation, whereas SQL
            // Server sends each column's own collation.
            return binary ? new TdsType { Code = BigVarBin, MaxLen = max } : new TdsType { Code = NVarChar, MaxLen = max, Collation = TdsWriter.Collation };
        }

        public void WriteInfo(TdsWriter w)
        {
            if (raw != null)
            {
                w.Bytes(raw);
                return;
            }
            w.U8(Code);
            if (IsUShortLen)
                w.U16(MaxLen);
            else
                w.U8(MaxLen);
            if (Code == DecimalN)
            {
                w.U8(Precision);
                w.U8(Scale);
            }
            if (Collation != null)
                w.Bytes(Collation);
        }

        public object ReadValue(TdsReader r)
        {
            byte[] d;
            if (IsPlp)
                d = r.Plp();
            else if (IsUShortLen)
            {
                int n = r.U16();
                d = n == 0xFFFF ? null : r.Bytes(n);
            }
            else
            {
                int n = r.U8();
                d = n == 0 ? null : r.Bytes(n);
            }
            return d == null ? null : Decode(d);
        }

        private object Decode(byte[] d)
        {
            switch (Code)
            {
                case IntN:
                    if (d.Length == 8)
                        return BitConverter.ToInt64(d, 0);
                    return d.Length == 4 ? BitConverter.ToInt32(d, 0) : d.Length == 2 ? BitConverter.ToInt16(d, 0) : d[0];
                case BitN:
                    return d[0] != 0;
                case FltN:
                    return d.Length == 4 ? BitConverter.ToSingle(d, 0) : BitConverter.ToDouble(d, 0);
                case MoneyN:
                    return (d.Length == 4 ? BitConverter.ToInt32(d, 0) : (long)BitConverter.ToInt32(d, 0) << 32 | BitConverter.ToUInt32(d, 4)) / 10000m;
                case DateTimN:
                    if (d.Length == 4)
                        return Base1900.AddDays(BitConverter.ToUInt16(d, 0)).AddMinutes(BitConverter.ToUInt16(d, 2));
                    return Base1900.AddDays(BitConverter.ToInt32(d, 0)).AddMilliseconds(Math.Round(BitConverter.ToInt32(d, 4) / 0.3));
                case Guid:
                    return new System.Guid(d);
                case DecimalN: case NumericN:
                    var m = new byte[16];
                    Buffer.BlockCopy(d, 1, m, 0, d.Length - 1);
                    // A numeric value wider than 96 bits throws here, because it must fit
                    // System.Decimal. SQL Server accepts numeric values of up to 38 digits.
                    if (BitConverter.ToInt32(m, 12) != 0)
                        throw new OverflowException("A decimal parameter is too large for System.Decimal.");
                    return new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), d[0] == 0, Scale);
                case DateN:
                    return DateTime.MinValue.AddDays(d[0] | d[1] << 8 | d[2] << 16);
                case DateTime2N:
                    long time = 0;
                    for (int i = d.Length - 4; i >= 0; i--)
                        time = time << 8 | d[i];
                    int n = d.Length - 3;
                    return DateTime.MinValue.AddDays(d[n] | d[n + 1] << 8 | d[n + 2] << 16).AddTicks(time * (long)Math.Pow(10, 7 - Scale));
            }
            // Varchar values are decoded with code page 936, or Latin1 if that cannot load,
            // whatever collation came with the parameter. SQL Server reads them in the code page
            // of the collation that was sent.
            return IsChar ? (IsUnicode ? Encoding.Unicode : Ansi).GetString(d) : (object)d;
        }

        public void WriteValue(TdsWriter w, object v)
        {
            if (v == null || v is DBNull)
            {
                if (IsPlp)
                    w.I64(-1);
                else if (IsUShortLen)
                    w.U16(0xFFFF);
                else
                    w.U8(0);
                return;
            }
            byte[] d = Encode(v);
            if (IsPlp)
            {
                w.I64(d.Length);
                if (d.Length > 0)
                {
                    w.I32(d.Length);
                    w.Bytes(d);
                }
                w.I32(0);
                return;
            }
            if (IsUShortLen)
                w.U16(d.Length);
            else
                w.U8(d.Length);
            w.Bytes(d);
        }

        private byte[] Encode(object v)
        {
            switch (Code)
            {
                case IntN:
                    if (v is bool)
                        v = (bool)v ? 1 : 0;
                    if (MaxLen == 8)
                        return BitConverter.GetBytes(Convert.ToInt64(v, Inv));
                    if (MaxLen == 2)
                        return BitConverter.GetBytes(Convert.ToInt16(v, Inv));
                    return MaxLen == 1 ? new[] { Convert.ToByte(v, Inv) } : BitConverter.GetBytes(Convert.ToInt32(v, Inv));
                case BitN:
                    string s = v as string;
                    return new[] { (byte)(s != null ? (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0) : Convert.ToDecimal(v, Inv) != 0 ? 1 : 0) };
                case FltN:
                    return MaxLen == 4 ? BitConverter.GetBytes(Convert.ToSingle(v, Inv)) : BitConverter.GetBytes(Convert.ToDouble(v, Inv));
                case MoneyN:
                    long money = (long)Math.Round(Convert.ToDecimal(v, Inv) * 10000m);
                    if (MaxLen == 4)
                        return BitConverter.GetBytes((int)money);
                    var mb = new byte[8];
                    BitConverter.GetBytes((int)(money >> 32)).CopyTo(mb, 0);
                    BitConverter.GetBytes((int)money).CopyTo(mb, 4);
                    return mb;
                case DateTimN:
                    return EncodeDateTime(ToDateTime(v));
                case Guid:
                    return (v is System.Guid ? (System.Guid)v : v is byte[] ? new System.Guid((byte[])v) : System.Guid.Parse(v.ToString())).ToByteArray();
                case DecimalN: case NumericN:
                    return EncodeDecimal(Convert.ToDecimal(v, Inv));
                case DateN:
                    return Days3(ToDateTime(v));
            }
            if (IsChar)
                return (IsUnicode ? Encoding.Unicode : Ansi).GetBytes(ToText(v));
            return v as byte[] ?? throw new InvalidCastException("A " + v.GetType().Name + " value cannot go out as TDS type 0x" + Code.ToString("X2") + ".");
        }

        private byte[] EncodeDateTime(DateTime dt)
        {
            int days = (int)Math.Floor((dt.Date - Base1900).TotalDays);
            int ticks = (int)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
            if (ticks >= 300 * 86400)
            {
                days++;
                ticks = 0;
            }
            var r = new byte[8];
            BitConverter.GetBytes(days).CopyTo(r, 0);
            BitConverter.GetBytes(ticks).CopyTo(r, 4);
            return r;
        }

        /// <summary>Sign byte (1 = positive) and the value scaled by 10^Scale as a 16-byte little-endian integer.</summary>
        private byte[] EncodeDecimal(decimal v)
        {
            decimal rounded = Math.Round(v, Math.Min((int)Scale, 28), MidpointRounding.AwayFromZero);
            int[] bits = decimal.GetBits(rounded);
            var m = (BigInteger)(uint)bits[2] << 64 | (BigInteger)(uint)bits[1] << 32 | (uint)bits[0];
            m *= BigInteger.Pow(10, Scale - ((bits[3] >> 16) & 0xFF));
            byte[] mag = m.ToByteArray(true, false);
            if (mag.Length > 16 || m >= BigInteger.Pow(10, Precision == 0 ? 38 : Precision))
                throw new OverflowException("Arithmetic overflow error converting " + v.ToString(Inv) + " to numeric(" + Precision + "," + Scale + ").");
            var r = new byte[17];
            r[0] = (byte)(rounded < 0 ? 0 : 1);
            mag.CopyTo(r, 1);
            return r;
        }

        private static byte[] Days3(DateTime dt)
        {
            int days = (int)(dt.Date - DateTime.MinValue).TotalDays;
            return new[] { (byte)days, (byte)(days >> 8), (byte)(days >> 16) };
        }

        private static DateTime ToDateTime(object v)
        {
            return v is string ? DateTime.Parse((string)v, Inv) : Convert.ToDateTime(v, Inv);
        }

        private static string ToText(object v)
        {
            if (v is bool)
                return (bool)v ? "1" : "0";
            if (v is DateTime)
                return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
            if (v is System.Guid)
                return v.ToString().ToUpperInvariant();
            return Convert.ToString(v, Inv);
        }
    }
}
