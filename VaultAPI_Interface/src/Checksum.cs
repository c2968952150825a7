namespace VaultAPI_Interface
{
    /// <summary>CRC-32 (IEEE 802.3, as in zip) of a file, the number the vault keeps per file version.</summary>
    public class Checksum
    {
        public int CalcCRC32(string path)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.IO.File.ReadAllBytes(path))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return unchecked((int)~crc);
        }
    }
}
