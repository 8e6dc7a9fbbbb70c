// Stand-in for the LZ4 codec library that the LZ4 services call: its 32 and 64 bit entry points
// hand on to the K4os.Compression.LZ4 package.
using System;
using K4os.Compression.LZ4;
using K4osCodec = K4os.Compression.LZ4.LZ4Codec;

namespace LZ4s
{
    public static class LZ4Codec
    {
        public static int Encode32(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
        {
            return K4osCodec.Encode(input, inputOffset, inputLength, output, outputOffset, outputLength, LZ4Level.L00_FAST);
        }

        public static int Encode64(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
        {
            return Encode32(input, inputOffset, inputLength, output, outputOffset, outputLength);
        }

        public static int Encode32HC(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
        {
            return K4osCodec.Encode(input, inputOffset, inputLength, output, outputOffset, outputLength, LZ4Level.L09_HC);
        }

        public static int Encode64HC(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
        {
            return Encode32HC(input, inputOffset, inputLength, output, outputOffset, outputLength);
        }

        /// <summary>
        /// Returns the decoded length; throws on broken input, or where knownOutputLength is true and
        /// the decoded length is not outputLength.
        /// </summary>
        public static int Decode32(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength, bool knownOutputLength)
        {
            int length = K4osCodec.Decode(input, inputOffset, inputLength, output, outputOffset, outputLength);
            if (length < 0 || (knownOutputLength && length != outputLength))
            {
                throw new ArgumentException("LZ4 block is corrupted, or invalid length has been given.");
            }
            return length;
        }

        public static int Decode64(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength, bool knownOutputLength)
        {
            return Decode32(input, inputOffset, inputLength, output, outputOffset, outputLength, knownOutputLength);
        }
    }
}
