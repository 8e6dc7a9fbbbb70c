using System;
using System.Text;
using LZ4.Services;
using Xunit;

public class LZ4ServiceTests
{
    [Fact]
    public void BothServicesRoundTripPlainAndHighCompressionAndRefuseBrokenInput()
    {
        byte[] input = Encoding.UTF8.GetBytes(string.Concat(System.Linq.Enumerable.Repeat("solitaire deal 0123456789 ", 40)));
        foreach (ILZ4Service service in new ILZ4Service[] { new Safe32LZ4Service(), new Safe64LZ4Service() })
        {
            foreach (bool hc in new[] { false, true })
            {
                byte[] encoded = new byte[input.Length + 64];
                int length = hc ? service.EncodeHC(input, 0, input.Length, encoded, 0, encoded.Length)
                    : service.Encode(input, 0, input.Length, encoded, 0, encoded.Length);
                Assert.InRange(length, 1, input.Length - 1);

                byte[] decoded = new byte[input.Length];
                Assert.Equal(input.Length, service.Decode(encoded, 0, length, decoded, 0, decoded.Length, true));
                Assert.Equal(input, decoded);

                Assert.Throws<ArgumentException>(() => service.Decode(encoded, 0, length, new byte[input.Length + 1], 0, input.Length + 1, true));
                Assert.Throws<ArgumentException>(() => service.Decode(encoded, 0, length / 2, decoded, 0, decoded.Length, false));
            }
        }
    }
}
