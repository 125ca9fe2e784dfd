// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
    /// <summary>Writes small flat-coloured RGBA PNG images (placeholders for icons, screenshots and adverts).</summary>
    public static class Png
    {
        static readonly uint[] CrcTable = MakeCrcTable();

        /// <summary>A 64x64 image whose colour is derived from the text (so each path gets its own colour).</summary>
        public static byte[] ForPath(string path)
        {
            uint hash = 2166136261;
            foreach (char c in path ?? "")
                hash = (hash ^ c) * 16777619;
            return Flat(64, 64, (byte)(hash >> 16), (byte)(hash >> 8), (byte)hash, 255);
        }

        public static byte[] Flat(int width, int height, byte r, byte g, byte b, byte a)
        {
            byte[] raw = new byte[height * (width * 4 + 1)];
            for (int y = 0; y < height; y++)
            {
                int row = y * (width * 4 + 1);
                raw[row] = 0; // filter: none
                for (int x = 0; x < width; x++)
                {
                    int p = row + 1 + x * 4;
                    raw[p] = r;
                    raw[p + 1] = g;
                    raw[p + 2] = b;
                    raw[p + 3] = a;
                }
            }

            MemoryStream packed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
                zlib.Write(raw, 0, raw.Length);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            PutInt(header, 0, (uint)width);
            PutInt(header, 4, (uint)height);
            header[8] = 8;  // bit depth
            header[9] = 6;  // colour type RGBA
            header[10] = 0; // compression
            header[11] = 0; // filter
            header[12] = 0; // no interlace
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream output, string type, byte[] data)
        {
            byte[] head = new byte[8];
            PutInt(head, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            output.Write(head, 0, 8);
            output.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++)
                crc = CrcTable[(crc ^ head[i]) & 0xFF] ^ (crc >> 8);
            foreach (byte b in data)
                crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            byte[] tail = new byte[4];
            PutInt(tail, 0, crc ^ 0xFFFFFFFF);
            output.Write(tail, 0, 4);
        }

        static void PutInt(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static uint[] MakeCrcTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }
    }
}
