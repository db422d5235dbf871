/*
 * Writes a DEFLATE stored, or uncompressed, block: a 3-bit header, padding to a byte boundary, LEN
 * and its ones' complement NLEN, then the raw bytes. The copied length is limited by the input
 * count, by the free output space after padding and pending bits, and by the block size cap.
 */
using System; 

namespace Unity.IO.Compression {
    internal class CopyEncoder { 
        private const int PaddingSize = 5;
        private const int MaxUncompressedBlockSize = 65536;

        public CopyEncoder() { }

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal) { 
            int bytesToCopy = 0;
            if (input != null) { 
                bytesToCopy = Math.Min(input.Count, output.FreeBytes-PaddingSize-output.BitsInBuffer);
                // Caps a single block at 65536 − 5 = 65531 bytes.
                if (bytesToCopy > (MaxUncompressedBlockSize-PaddingSize)) { 
                    bytesToCopy = (MaxUncompressedBlockSize-PaddingSize); 
                }                 
            }

            // write block type
            if( isFinal) {
                // Three bits with value 1: BFINAL set, and type 00 for stored.
                output.WriteBits(3, 0x01);
            }
            else {                 
                output.WriteBits(3, 0x00);
            }                         
            output.FlushBits();  // Uncompressed block starts at byte boundary

            // With null input, bytesToCopy stays 0, so an empty stored block with LEN 0 is
            // written.
            WriteLenNLen((ushort)bytesToCopy, output); // len=bytesToCopy, nlen = ~bytesToCopy;

            // now physically copy the data
            if (input != null && bytesToCopy > 0) { 
                output.WriteBytes(input.Buffer, input.StartIndex, bytesToCopy);
                input.ConsumeBytes(bytesToCopy);
            }
        }

        private void WriteLenNLen(ushort len, OutputBuffer output) {            
            // write len first
            output.WriteUInt16(len); 
            // now write nlen after that            
            ushort notLen = (ushort) ~len;
            output.WriteUInt16(notLen); 
        }
    }
}
