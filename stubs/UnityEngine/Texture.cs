// Stand-in for Unity's UnityEngine: Texture2D (blank pixels, PNG encoding), RenderTexture, TextureFormat
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;

        /// <summary>
        /// The size and depth are ignored and nothing is pooled, unlike Unity, which hands out a
        /// texture of that size.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture();
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public class Texture2D : Object
    {
        int mWidth;
        int mHeight;

        /// <summary>
        /// The format and mipmap arguments are ignored, and EncodeToPNG always writes 8-bit RGB.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            mWidth = width;
            mHeight = height;
        }

        public int width { get { return mWidth; } }

        public int height { get { return mHeight; } }

        /// <summary>
        /// Copies nothing, so the pixels stay zero, unlike Unity, which reads them from the active
        /// render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            byte[] header = new byte[13];
            WriteInt(header, 0, (uint)mWidth);
            WriteInt(header, 4, (uint)mHeight);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);

            byte[] raw = new byte[(mWidth * 3 + 1) * mHeight];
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
            uint crc = 0xFFFFFFFFu;
            for (int i = 4; i < data.Length + 8; ++i)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; ++k)
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(chunk, data.Length + 8, ~crc);
            stream.Write(chunk, 0, chunk.Length);
        }
    }
}
