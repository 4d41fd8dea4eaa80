/*
 * Scrambles and unscrambles 8-byte device frames with a channel number and a three-byte key; byte
 * 0 stays plain and seeds the rest. Each of bytes 1 to 7 is XORed with byte 0 and the channel's
 * low byte, plus either a key byte or the channel's high byte with a nibble swap, chosen by bit
 * 0x02 of the previous plain byte; DecryptData undoes EncryptData for the same channel.
 */
using System;

namespace Device
{
    public static class crypto
    {
        private static byte[] cryptKey = { 0x00, 0x00, 0x00 }; // placeholder key

        /// <summary>
        /// Works on a copy, so the input stays unchanged; it needs at least 8 bytes, and bytes past
        /// index 7 are copied as they are. For channelId 0x1234, chId1 is 0x34 and chId2 is 0x12.
        /// </summary>
        public static byte[] DecryptData(int channelId, byte[] data)
        {
            byte E = 0;
            byte chId1 = (byte)(channelId & 0xff);
            byte chId2 = (byte)((channelId >> 8) & 0xff);
            byte H = 0;
            byte[] decrData = new byte[data.Length];
            Array.Copy(data, decrData, data.Length);

            for (int i = 1; i < 8; i++)
            {
                H = decrData[i];
                // decrData[i-1] has already been decrypted, so this test sees the previous plain
                // byte, as encryption does.
                if ((byte)(decrData[i - 1] & 0x02) > 0)
                {
                    switch (i)
                    {
                        case 0x01: H ^= (byte)cryptKey[0]; break;
                        case 0x02: H ^= (byte)cryptKey[1]; break;
                        case 0x03: H ^= (byte)cryptKey[2]; break;
                        default: H ^= chId2; break;
                    }
                }
                else
                {
                    H ^= chId2;

                    // Swaps nibbles, for example 0xA5 becomes 0x5A, undoing the swap that
                    // encryption did before its XOR.
                    E = (byte)(H << 4);
                    H >>= 4;
                    H += E;
                }

                H ^= decrData[0];
                H ^= chId1;

                decrData[i] = H;
            }
            return decrData;
        }
        /// <summary>
        /// Changes data in place and returns the same array; V keeps the previous plain byte before
        /// it is overwritten.
        /// </summary>
        public static byte[] EncryptData(int channelId, byte[] data)
        {
            byte E = 0;
            byte F = 0;
            byte chId1 = (byte)(channelId & 0xff);
            byte chId2 = (byte)((channelId >> 8) & 0xff);
            byte G = 1;
            byte H = data[0];
            byte V = 0;
            for (; G < 8; G++)
            {
                V = H;
                H = data[G];

                E = data[G];
                E ^= chId1;
                E ^= data[0];

                if ((byte)(V & 0x02) > 0)
                {
                    switch (G)
                    {
                        case 1: E ^= (byte)cryptKey[0]; break;
                        case 2: E ^= (byte)cryptKey[1]; break;
                        case 3: E ^= (byte)cryptKey[2]; break;
                        default: E ^= chId2; break;
                    }
                }
                else
                {
                    // Swaps nibbles and then XORs the high byte; decryption does these two steps
                    // in reverse order.
                    F = (byte)(E << 4);
                    E >>= 4;
                    E += F;
                    E ^= chId2;
                }
                data[G] = E;
            }
            return data;
        }
    }
}
