// Stand-in for a DALTANIA Premium ergometer on TCP port 51955 (part of the TrainerPeer stand-in). Frames
// are 0x01, a three-letter code, an ASCII value, an ASCII checksum (sum of code and value modulo 100)
// and 0x17; the device code acknowledges frames with a single 0x06. It answers Y00 (type: 2, a bike),
// S23 (set watts), M71 (set gear), S21 (rpm), P01 (pulse), E03 (slope) and X70 (data, fields split by
// 0x1D: program, pulse, watts, km/h, km, rpm, four zeros, gear).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace TrainerPeer
{
    public class DaltaniaPeer : TcpPeer
    {
        public DaltaniaPeer(IPAddress address, int port) : base(address, port) { }

        protected override void Serve(TcpClient client)
        {
            var rider = new Rider();
            Rider = rider;
            var stream = client.GetStream();
            var frame = new List<byte>();
            bool inFrame = false;
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                if (b == 0x01)
                {
                    frame.Clear();
                    inFrame = true;
                }
                else if (b == 0x17 && inFrame)
                {
                    inFrame = false;
                    string reply = Answer(Encoding.ASCII.GetString(frame.ToArray()), rider);
                    if (reply != null)
                    {
                        byte[] r = Frame(reply);
                        stream.Write(r, 0, r.Length);
                    }
                }
                else if (inFrame)
                    frame.Add((byte)b);
            }
        }

        string Answer(string body, Rider rider)
        {
            if (body.Length < 4)
                return null;
            string code = body.Substring(0, 3).ToUpperInvariant();
            string value = StripChecksum(body.Substring(0, 3), body.Substring(3));
            if (value == null)
                return null;
            Log(code + value);
            double v;
            bool hasValue = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
            switch (code)
            {
                case "Y00":
                    return "Y002";
                case "S23":
                    if (hasValue)
                        rider.SetWatts(v);
                    return "S23" + rider.TargetWatts.ToString("0.00", CultureInfo.InvariantCulture);
                case "M71":
                    if (hasValue && v >= 1)
                        rider.Gear = (int)v;
                    return "M71" + rider.Gear.ToString(CultureInfo.InvariantCulture);
                case "E03":
                    if (hasValue)
                        rider.SetSlope(v);
                    return "E03" + rider.SlopePercent.ToString("0.0", CultureInfo.InvariantCulture);
                case "S21":
                    return "S21" + rider.Cadence.ToString("0.0", CultureInfo.InvariantCulture);
                case "P01":
                    return "P01" + rider.HeartRate.ToString("0", CultureInfo.InvariantCulture);
                case "X70":
                    char sep = (char)0x1D;
                    return "X70" + string.Join(sep.ToString(), new[] {
                        "0",
                        rider.HeartRate.ToString("0", CultureInfo.InvariantCulture),
                        rider.Power.ToString("0", CultureInfo.InvariantCulture),
                        (rider.Speed * 3.6).ToString("0.0", CultureInfo.InvariantCulture),
                        rider.Distance.ToString("0.00", CultureInfo.InvariantCulture),
                        rider.Cadence.ToString("0.0", CultureInfo.InvariantCulture),
                        "0", "0", "0", "0",
                        rider.Gear.ToString(CultureInfo.InvariantCulture) });
            }
            return null;
        }

        /// <summary>The checksum is one or two digits; the value is what makes the sum match.</summary>
        static string StripChecksum(string code, string rest)
        {
            for (int len = 2; len >= 1; len--)
            {
                if (rest.Length < len)
                    continue;
                string value = rest.Substring(0, rest.Length - len);
                int given;
                if (int.TryParse(rest.Substring(rest.Length - len), out given) && Sum(code + value) == given)
                    return value;
            }
            return null;
        }

        static int Sum(string s)
        {
            int sum = 0;
            foreach (byte c in Encoding.ASCII.GetBytes(s))
                sum += c;
            return sum % 100;
        }

        static byte[] Frame(string body)
        {
            var r = new List<byte> { 0x01 };
            r.AddRange(Encoding.ASCII.GetBytes(body));
            r.AddRange(Encoding.ASCII.GetBytes(Sum(body).ToString("00")));
            r.Add(0x17);
            return r.ToArray();
        }
    }
}
