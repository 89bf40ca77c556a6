// Stand-in for Unity's UnityEngine: Texture2D (blank pixels, PNG encoding), RenderTexture, TextureFormat
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public class Texture : Object
    {
        protected int mWidth;
        protected int mHeight;

        public int width
        {
            get { return mWidth; }
        }

        public int height
        {
            get { return mHeight; }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            mWidth = width;
            mHeight = height;
            this.depth = depth;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public class Texture2D : Texture
    {
        static uint[] sCrcTable;

        TextureFormat mFormat;
        byte[] mPixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            mWidth = width;
            mHeight = height;
            mFormat = format;
            mPixels = new byte[width * height * BytesPerPixel];
        }

        int BytesPerPixel
        {
            get { return mFormat == TextureFormat.RGB24 ? 3 : 4; }
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            int bpp = BytesPerPixel;
            for (int y = destY; y < mHeight && y < destY + (int)source.height; ++y)
            {
                for (int x = destX; x < mWidth && x < destX + (int)source.width; ++x)
                {
                    int i = (y * mWidth + x) * bpp;
                    mPixels[i] = mPixels[i + 1] = mPixels[i + 2] = 0;
                    if (bpp == 4)
                        mPixels[i + 3] = 255;
                }
            }
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            int bpp = BytesPerPixel;
            int stride = mWidth * bpp;
            byte[] raw = new byte[(stride + 1) * mHeight];
            for (int y = 0; y < mHeight; ++y)
            {
                Buffer.BlockCopy(mPixels, (mHeight - 1 - y) * stride, raw, y * (stride + 1) + 1, stride);
            }

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            byte[] header = new byte[13];
            WriteInt(header, 0, (uint)mWidth);
            WriteInt(header, 4, (uint)mHeight);
            header[8] = 8;
            header[9] = (byte)(bpp == 3 ? 2 : 6);
            WriteChunk(png, "IHDR", header);

            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteInt(chunk, 0, (uint)data.Length);
            for (int i = 0; i < 4; ++i)
                chunk[4 + i] = (byte)type[i];
            Buffer.BlockCopy(data, 0, chunk, 8, data.Length);
            WriteInt(chunk, data.Length + 8, Crc32(chunk, 4, data.Length + 4));
            stream.Write(chunk, 0, chunk.Length);
        }

        static uint Crc32(byte[] buffer, int offset, int count)
        {
            if (sCrcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; ++n)
                {
                    uint c = n;
                    for (int k = 0; k < 8; ++k)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                sCrcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; ++i)
                crc = sCrcTable[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
