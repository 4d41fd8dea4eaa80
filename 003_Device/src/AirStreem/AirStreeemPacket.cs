/*
 * Frames and parses a serial protocol whose messages are a 0x01 start byte, a three-character
 * ASCII command, an optional payload, two ASCII checksum digits and a 0x17 end byte. Single-byte 6
 * and 0x15 replies stand alone as acknowledgements. The byte-array constructor decodes one
 * received frame and returns the bytes it did not use through ReadPacketEnd, so a caller can pass
 * that remainder on to the next parse. The other two constructors build outgoing commands, and
 * GetData wraps them in a frame with a checksum.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Device.AirStreem
{
    public class AirStreeemPacket
    {
        AirStreeemPacketType pacType;
        /// <summary>
        /// Raw command bytes for outgoing packets. It is empty for parsed packets and for types the
        /// building constructors do not map, and GetData then frames an empty command as 0x01,
        /// "00", 0x17.
        /// </summary>
        byte[] command = new byte[0];
        string inputData;
        string inputData2;
        byte[] endData;
        /// <summary>
        /// Stays true unless a branch below recognises the input, so input without both marker
        /// bytes, or with an unknown command, still reports a broken packet.
        /// </summary>
        bool broken = true;

        /// <summary>
        /// Decodes a received buffer. A leading 6 or 0x15 makes an ACK or NACK, and every byte
        /// after it becomes leftover. Otherwise the first 0x01 and the first 0x17 at least four
        /// bytes after it bound the frame, and any bytes before the 0x01 are dropped.
        /// </summary>
        public AirStreeemPacket(byte[] inDataBytes)
        {            
            List<byte> data=new List<byte>();
            if (inDataBytes.Length > 0 && inDataBytes[0] == 6)
            {
                broken = false;
                pacType = AirStreeemPacketType.ACK;
                data.AddRange(inDataBytes);
                data.RemoveAt(0);
                endData = data.ToArray();
                return;
            }
            else if (inDataBytes.Length > 0 && inDataBytes[0] == 0x15)
            {
                broken = false;
                pacType = AirStreeemPacketType.NACK;
                data.AddRange(inDataBytes);
                data.RemoveAt(0);
                endData = data.ToArray();
                return;
            }
            data.AddRange(inDataBytes);
            // When the two marker bytes are not both present, the whole buffer becomes leftover
            // and the packet stays broken. An empty buffer also ends here, with an empty leftover.
            if (!(data.Contains((byte)0x01) && data.Contains((byte)0x17)))
            {
                endData = data.ToArray();
                return;
            }

            data.Clear();
            int start = 0;
            byte dataByte = inDataBytes[start];
            while (dataByte != 0x01)
            {
                start++;
                if (inDataBytes.Length <= start)
                {
                    endData = inDataBytes;
                    return;
                }
                dataByte = inDataBytes[start];
            }

            if (dataByte != 0x01)
            {
                endData = inDataBytes;
                return;
            }

            int end = start + 1;
            if (end < inDataBytes.Length)
                dataByte = inDataBytes[end];


            while (end < inDataBytes.Length)
            {
                dataByte= inDataBytes[end];
                if (dataByte == 0x17)
                {
                    // A 0x17 within three bytes of the start byte is treated as ordinary data and
                    // scanning continues, so a frame never ends before it can hold a command.
                    if (end - start < 4)
                    {
                        end++;
                        continue;
                    }

                    int hash = 0;
                    for (int x = start + 1; x < end - 2; x++)
                        hash += inDataBytes[x];

                    // The frame is kept with both markers, so the payload offsets below count the
                    // 0x01 as index 0.
                    for (int g = start; g <= end; g++)
                        data.Add(inDataBytes[g]);

                    break;
                }
                end++;
            }

            // When no closing 0x17 is found, end reaches the buffer length, data stays empty and
            // the bytes from the start byte on are kept in endData.
            if (end < inDataBytes.Length - 1)
            {
                // This branch runs when the 0x17 is found before the last byte, and everything
                // after it is leftover. If the 0x17 is the last byte, neither branch runs and
                // endData stays null.
                endData = new byte[inDataBytes.Length - end - 1];
                for (int c = end + 1; c < inDataBytes.Length; c++)
                    endData[c - end - 1] = inDataBytes[c];
            }
            else if (end >= inDataBytes.Length)
            {
                endData = new byte[inDataBytes.Length - start];
                Array.Copy(inDataBytes, start, endData, 0, endData.Length);
            }

            inDataBytes = data.ToArray();
            string strData = Encoding.ASCII.GetString(inDataBytes);
            
            // Guards the Substring below. When no frame was found, data is empty, and the packet
            // stays broken with only the leftover set.
            if (strData.Length < 4)
                return;


            // Skips the 0x01, so a frame starting 0x01 'G' '0' '2' yields "G02". A command not
            // listed leaves the packet broken.
            string dataCMD = strData.Substring(1, 3);   
            switch (dataCMD)
            {
                case "G09":
                    pacType = AirStreeemPacketType.ProgramType;
                    // Byte 5 is the first payload byte after index 4. ASCII '1' gives "True" and
                    // anything else gives "False".
                    inputData = (inDataBytes[5] == 0x31).ToString();
                    broken = false;
                    break;
                case "G02":
                    pacType = AirStreeemPacketType.GetRPM;
                    // The payload starts at index 5 and leaves off the last three bytes, which are
                    // the two checksum digits and the 0x17. For the eleven-byte frame 0x01 "G02"
                    // 0x20 "120" "xx" 0x17, it takes three bytes, "120".
                    inputData = Encoding.ASCII.GetString(inDataBytes, 5, inDataBytes.Length - 8);
                    broken = false;
                    break;
                case "G07":
                    pacType = AirStreeemPacketType.GetTime;
                    inputData = Encoding.ASCII.GetString(inDataBytes, 5, inDataBytes.Length - 8);
                    // Expects six digits and inserts colons, so "123456" becomes "12:34:56". A
                    // payload shorter than six characters makes Substring throw.
                    inputData = string.Format("{0}:{1}:{2}", inputData.Substring(0, 2), inputData.Substring(2, 2), inputData.Substring(4, 2));
                    broken = false;
                    break;
                case "G04":
                    pacType = AirStreeemPacketType.GetPulse;
                    inputData = Encoding.ASCII.GetString(inDataBytes, 5, inDataBytes.Length - 8);
                    broken = false;
                    break;
                case "G05":
                    pacType = AirStreeemPacketType.GetWat;
                    inputData = Encoding.ASCII.GetString(inDataBytes, 5, inDataBytes.Length - 8);
                    broken = false;
                    break;

            }

        }

        /// <summary>
        /// Unconsumed input to hand to the next parse. It is null when a frame's 0x17 was the
        /// buffer's last byte.
        /// </summary>
        public byte[] ReadPacketEnd
        {
            get
            {
                return endData;
            }
        }

        public bool BrokenPacket
        {
            get
            {
                return broken;
            }
        }

        public string InputData
        {
            get
            {
                return inputData;
            }
        }

        public string InputDataExtended
        {
            get
            {
                return inputData2;
            }
        }

        public AirStreeemPacketType PacketType
        {
            get
            {
                return pacType;
            }
        }


        /// <summary>
        /// Builds a set command. Only SetWat is mapped, as "S20", a space and the caller's text,
        /// and every other type gets an empty command.
        /// </summary>
        public AirStreeemPacket(AirStreeemPacketType tp, string cmdData)
        {
            broken = false;
            pacType = tp;
            List<byte> data = new List<byte>();
            switch (tp)
            {
                case AirStreeemPacketType.SetWat:
                    data.AddRange(Encoding.ASCII.GetBytes("S20"));
                    data.Add(0x20);
                    data.AddRange(Encoding.ASCII.GetBytes(cmdData));
                    break;
            }
            command = data.ToArray();
        }

        /// <summary>
        /// Builds a bare query or init command from its three-letter code. Unmapped types, ACK and
        /// NACK included, get an empty command, and GetData answers ACK and NACK without using it.
        /// </summary>
        public AirStreeemPacket(AirStreeemPacketType tp)
        {
            broken = false;
            pacType = tp;
            List<byte> data = new List<byte>();
           
            switch (tp)
            {
                case AirStreeemPacketType.InitCheck:
                    data.AddRange(Encoding.ASCII.GetBytes("D01"));
                    break;
                case AirStreeemPacketType.GetRPM:
                    data.AddRange(Encoding.ASCII.GetBytes("G02"));
                    break;
                case AirStreeemPacketType.GetPulse:
                    data.AddRange(Encoding.ASCII.GetBytes("G04"));
                    break;
                case AirStreeemPacketType.GetWat:
                    data.AddRange(Encoding.ASCII.GetBytes("G05"));
                    break;
                case AirStreeemPacketType.ProgramType:
                    data.AddRange(Encoding.ASCII.GetBytes("G09"));
                    break;
                case AirStreeemPacketType.GetTime:
                    data.AddRange(Encoding.ASCII.GetBytes("G07"));
                    break;
            }

            command = data.ToArray();
        }
        /// <summary>
        /// The checksum is the byte sum of the command modulo 100, written as two ASCII digits. For
        /// example, "G02" sums to 71+48+50 = 169, giving "69", so the frame is 0x01 'G' '0' '2' '6'
        /// '9' 0x17.
        /// </summary>
        public byte[] GetData()
        {
            if (pacType == AirStreeemPacketType.ACK)
                return new byte[]{6};
            if (pacType == AirStreeemPacketType.NACK)
                return new byte[] { 0x15 };
            
            int  hashCode = 0;
            foreach (byte b in command)
                hashCode += b;

            hashCode = hashCode % 100;

            byte[] hashData = Encoding.ASCII.GetBytes(hashCode.ToString("00"));

            List<byte> data = new List<byte>();
            data.Add(0x01);
            data.AddRange(command);
            data.AddRange(hashData);
            data.Add(0x17);
            return data.ToArray();
        }
    }
}
