namespace LZ4.Services
{
    /// <summary>
    /// An LZ4 block codec: each call returns the number of bytes written to output.
    /// </summary>
    internal interface ILZ4Service
    {
        string CodecName { get; }

        int Encode(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength);

        int Decode(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength, bool knownOutputLength);

        int EncodeHC(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength);
    }
}
