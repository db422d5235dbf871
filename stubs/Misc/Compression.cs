// Stands in for the rest of Unity.IO.Compression (Unity's port of System.IO.Compression) that CopyEncoder writes through: the deflater's input window and its bit-level output buffer.
using System;

namespace Unity.IO.Compression
{
    /// <summary>The bytes still to deflate: Count bytes of Buffer from StartIndex.</summary>
    public class DeflateInput
    {
        public byte[] Buffer { get; set; }
        public int StartIndex { get; set; }
        public int Count { get; set; }

        public void ConsumeBytes(int n) { StartIndex += n; Count -= n; }
    }

    /// <summary>A byte array that deflate's bits fill from the lowest bit up, and whole bytes after a flush.</summary>
    public class OutputBuffer
    {
        readonly byte[] buffer;
        int position, bitCount;
        uint bits;

        public OutputBuffer(byte[] output) { buffer = output; }

        public int FreeBytes { get { return buffer.Length - position; } }
        /// <summary>The bytes the pending bits take once flushed, plus one.</summary>
        public int BitsInBuffer { get { return bitCount / 8 + 1; } }

        public void WriteBits(int n, uint value)
        {
            bits |= value << bitCount;
            for (bitCount += n; bitCount >= 8; bitCount -= 8, bits >>= 8) buffer[position++] = (byte)bits;
        }

        public void FlushBits()
        {
            if (bitCount > 0) buffer[position++] = (byte)bits;
            bits = 0;
            bitCount = 0;
        }

        public void WriteUInt16(ushort value) { buffer[position++] = (byte)value; buffer[position++] = (byte)(value >> 8); }
        public void WriteBytes(byte[] source, int offset, int count) { Array.Copy(source, offset, buffer, position, count); position += count; }
    }
}
