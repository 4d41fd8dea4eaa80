/*
 * Get16 folds one byte into a running 16-bit checksum using a 16-entry table. Calc16 applies it
 * over a byte block.
 */
namespace Dynastream.Fit
{
/** 
 * CRC
 * File checksum helper
 */
public static class CRC
{
    public static ushort Get16(ushort crc, byte data)
    {
        ushort[] crcTable = { 0x0000, 0xCC01, 0xD801, 0x1400,
                              0xF001, 0x3C00, 0x2800, 0xE401,
                              0xA001, 0x6C00, 0x7800, 0xB401,
                              0x5000, 0x9C01, 0x8801, 0x4400 };
        ushort tmp;

        // The low nibble of data is processed first, then the high nibble, each in the same
        // shift-and-xor step.
        tmp = crcTable[crc & 0xF];
        crc = (ushort)((crc >> 4) & 0x0FFF);
        crc = (ushort)(crc ^ tmp ^ crcTable[data & 0xF]);

        tmp = crcTable[crc & 0xF];
        crc = (ushort)((crc >> 4) & 0x0FFF);
        crc = (ushort)(crc ^ tmp ^ crcTable[(data >> 4) & 0xF]);
        
        return crc;
    }
    
    public static ushort Calc16(byte[] dataBlock, int size)
    {
        // The checksum starts at 0, so size 0 returns 0. Size must not exceed dataBlock's length.
        ushort crc = 0;
        
        for(int i=0; i<size; i++)
        {
            crc = Get16(crc, dataBlock[i]);
        }

        return crc;
    }
}
} //namespace
