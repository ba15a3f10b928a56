namespace SystemResources
{
    /// <summary>
    /// The CRC-32 of the offline units' data blocks: the common CRC-32 (polynomial 0x04C11DB7, reflected). The offline
    /// reader's own algorithm is not in the tree; this is taken to be it.
    /// </summary>
    public static class Crc32
    {
        private static readonly uint[] Table = CreateTable();

        public static uint CalculateCrc(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var value in data)
            {
                crc = Table[(crc ^ value) & 0xFF] ^ (crc >> 8);
            }
            return ~crc;
        }

        private static uint[] CreateTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                var entry = i;
                for (var bit = 0; bit < 8; bit++)
                {
                    entry = (entry & 1) != 0 ? 0xEDB88320 ^ (entry >> 1) : entry >> 1;
                }
                table[i] = entry;
            }
            return table;
        }
    }
}
