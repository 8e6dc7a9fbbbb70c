/*
 * Two ILZ4Service implementations that pass each call unchanged to LZ4Codec's 32-bit or 64-bit
 * entry points and report a fixed codec name. Callers choose between them by the variant they
 * want; offsets and lengths mark the used parts of the input and output arrays.
 */
using LZ4s;


namespace LZ4.Services
{
    internal class Safe32LZ4Service : ILZ4Service
    {
        #region ILZ4Service Members

        public string CodecName { get { return "Safe 32"; } }

        public int Encode(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
        {
            // Returns LZ4Codec's result as it is, with no checks of its own.
            return LZ4Codec.Encode32(input, inputOffset, inputLength, output, outputOffset, outputLength);
        }

        public int Decode(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength, bool knownOutputLength)
        {
            // knownOutputLength is passed straight through, so how the output length is treated is
            // up to the codec.
            return LZ4Codec.Decode32(input, inputOffset, inputLength, output, outputOffset, outputLength, knownOutputLength);
        }

        public int EncodeHC(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
        {
            // The high-compression variant of the 32-bit encoder.
            return LZ4Codec.Encode32HC(input, inputOffset, inputLength, output, outputOffset, outputLength);
        }
        #endregion
    }


    internal class Safe64LZ4Service : ILZ4Service
    {
        #region ILZ4Service Members

        public string CodecName { get { return "Safe 64"; } }

        public int Encode(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
        {
            return LZ4Codec.Encode64(input, inputOffset, inputLength, output, outputOffset, outputLength);
        }

        public int Decode(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength, bool knownOutputLength)
        {
            // The 64-bit counterpart of Decode32, with the same arguments in the same order.
            return LZ4Codec.Decode64(input, inputOffset, inputLength, output, outputOffset, outputLength, knownOutputLength);
        }

        public int EncodeHC(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
        {
            // The high-compression variant of the 64-bit encoder.
            return LZ4Codec.Encode64HC(input, inputOffset, inputLength, output, outputOffset, outputLength);
        }
        #endregion
    }
}
