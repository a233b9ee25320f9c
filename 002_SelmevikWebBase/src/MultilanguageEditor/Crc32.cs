using System.Security.Cryptography;

namespace Selmevik.Web.Base.MultilanguageEditor
{
    /// <summary>
    /// The standard CRC-32 (reflected polynomial 0xEDB88320, as in zip and PNG). The hash is the
    /// 4-byte checksum, most significant byte first, so its hex form reads like the usual CRC-32
    /// value (e.g. "cbf43926" for "123456789").
    /// </summary>
    public class Crc32 : HashAlgorithm
    {
        private static readonly uint[] Table = CreateTable();

        private uint crc;

        public Crc32()
        {
            this.HashSizeValue = 32;
            this.Initialize();
        }

        public override void Initialize()
        {
            this.crc = 0xFFFFFFFF;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            for (int i = ibStart; i < ibStart + cbSize; i++)
            {
                this.crc = (this.crc >> 8) ^ Table[(this.crc ^ array[i]) & 0xFF];
            }
        }

        protected override byte[] HashFinal()
        {
            uint value = ~this.crc;
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static uint[] CreateTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint entry = i;
                for (int bit = 0; bit < 8; bit++)
                {
                    entry = (entry & 1) != 0 ? (entry >> 1) ^ 0xEDB88320 : entry >> 1;
                }

                table[i] = entry;
            }

            return table;
        }
    }
}
