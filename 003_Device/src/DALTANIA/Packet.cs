/*
 * Builds one outgoing command frame for a DALTANIA device. Every setter of Type, ValueInt and
 * ValueFloat stores its value and then calls SetData, which rebuilds the whole byte list. As a
 * result, Data and Lenght always reflect the latest settings, and callers may set them in any
 * order. A frame is the byte 1, a three-character ASCII command, an optional ASCII number, a
 * decimal checksum and the byte 23.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Device.DALTANIA
{
    public class Packet
    {
        /// <summary>
        /// Holds the complete framed packet; each SetData call clears it and fills it again.
        /// </summary>
        private List<byte> data = new List<byte>();
        private PacketType tp = PacketType.RpmReq;
        private int valInt;
        private float valfloat;

        /// <summary>
        /// valInt and valfloat are still zero here, so a set-type packet built by the constructor
        /// carries a zero value until ValueInt or ValueFloat is assigned.
        /// </summary>
        public Packet(PacketType type)
        {
            tp = type;
            SetData();
       }

        public int ValueInt
        {
            set { valInt = value; SetData(); }
            get { return valInt; }
        }

        public float ValueFloat
        {
            set { valfloat = value; SetData(); }
            get { return valfloat; }
        }

        public PacketType Type
        {
            set { tp = value; SetData(); }
            get { return tp; }
        }

        /// <summary>
        /// A type the switch does not handle gets no command bytes and becomes just 1, '0', 23,
        /// because the checksum of no bytes is 0.
        /// </summary>
        private void SetData()
        {
            data.Clear();
            switch (tp)
            {
                case PacketType.WatReq:
                    {
                        data.Add((byte)'S');
                        data.Add((byte)'2');
                        data.Add((byte)'3');
                        break;
                    }
                case PacketType.WatSet:
                    {
                        data.Add((byte)'S');
                        data.Add((byte)'2');
                        data.Add((byte)'3');
                        // ValueInt 150 gives the ASCII bytes of "150.00"; the fractional part is
                        // always the literal ".00".
                        byte[] v = System.Text.Encoding.ASCII.GetBytes(valInt.ToString() + ".00");
                        data.AddRange(v);
                        break;
                    }
                case PacketType.RpmReq:
                    {
                        data.Add((byte)'S');
                        data.Add((byte)'2');
                        data.Add((byte)'1');
                        break;
                    }
                case PacketType.TepReq:
                    {
                        data.Add((byte)'P');
                        data.Add((byte)'0');
                        data.Add((byte)'1');
                        break;
                    }
                case PacketType.PrevodReq:
                    {
                        data.Add((byte)'M');
                        data.Add((byte)'7');
                        data.Add((byte)'1');
                        break;
                    }
                case PacketType.PrevodSet:
                    {
                        data.Add((byte)'M');
                        data.Add((byte)'7');
                        data.Add((byte)'1');
                        byte[] v1 = System.Text.Encoding.ASCII.GetBytes(valInt.ToString() + ".00");
                        data.AddRange(v1);

                        break;
                    }
                case PacketType.DataGet:
                    {
                        data.Add((byte)'X');
                        data.Add((byte)'7');
                        data.Add((byte)'0');
                        break;
                    }
                case PacketType.TypeGet:
                    {
                        data.Add((byte)'Y');
                        data.Add((byte)'0');
                        data.Add((byte)'0');
                        break;
                    }
                case PacketType.NaklonSet:
                    {
                        data.Add((byte)'E');
                        data.Add((byte)'0');
                        data.Add((byte)'3');
                        // Rounds to one decimal and formats with a dot regardless of culture, so
                        // 2.46 becomes "2.5" and 3 becomes "3.0".
                        string s = ((float)(Math.Round(ValueFloat, 1))).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                        // Appends ".0" whenever the formatted text holds no decimal point.
                        if (s.Contains(".") == false) s += ".0";
                        byte[] v1 = System.Text.Encoding.ASCII.GetBytes(s);
                        data.AddRange(v1);
                        break;
                    }
            }

            // The checksum is computed before the framing bytes are added, so it covers only the
            // command and its value.
            data.AddRange(GetPacketChechSum(data.ToArray(), 0, data.Count));
            // The leading byte 1 and trailing byte 23 enclose every frame, checksum included.
            data.Insert(0, (byte)(1));
            data.Add((byte)(23));
        }

        public int Lenght
        {
            get { return data.Count; }
        }
        /// <summary>
        /// Returns a new array on each call, so changing it does not alter the packet.
        /// </summary>
        public byte[] Data
        {
            get { return data.ToArray(); }
        }

        /// <summary>
        /// Sums the bytes as unsigned values and keeps the last two decimal digits as ASCII text.
        /// For "S23" the sum is 83+50+51=184, which gives "84". Results below 10 are a single
        /// digit, so the checksum takes one or two bytes.
        /// </summary>
        private byte[] GetPacketChechSum(byte[] data, int startByte, int len)
        {
            int sum = 0;
            for (int i = 0; i < len; i++)
            {
                sum += data[startByte + i];
            }

            sum = sum % 100;
            byte[] v = System.Text.Encoding.ASCII.GetBytes(sum.ToString());
            return v;

        }


    }

}
