/*
 * Checks UDPUtil's frame building, byte unescaping, command encoding and reply decoding against
 * fixed hex strings.
 */
using System.Globalization;
using Xunit;

namespace SELDELIA.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void Crc16MsgFramesACommandAsTheAntennaExpectsIt()
        {
            // The power-read command that initData sends as a literal.
            string frame = UDPUtil.getBufHexStr(UDPUtil.Crc16Msg(UDPUtil.getHexBytes("FFFFFFFF020002FF040000000000")));
            // The payload comes back between 7E bytes with two more bytes, 6FDF, before the
            // closing 7E: 36 hex digits, or 18 bytes.
            Assert.Equal("7EFFFFFFFF020002FF0400000000006FDF7E", frame);
        }

        [Fact]
        public void EscapedBytesAreRestoredOnlyOnByteBoundaries()
        {
            // On byte boundaries 5E 5D becomes 5E and 5E 7D becomes 7E; in the second array the
            // same digits straddle two bytes and are left alone.
            Assert.Equal("7E5E7E01", UDPUtil.getBufHexStr(new byte[] { 0x7E, 0x5E, 0x5D, 0x5E, 0x7D, 0x01 }));
            Assert.Equal("15E5D0A5E7D0", UDPUtil.getBufHexStr(new byte[] { 0x15, 0xE5, 0xD0, 0xA5, 0xE7, 0xD0 }));
        }

        [Fact]
        public void SetCommandsCarryTheirValueLowByteFirst()
        {
            // Traced low byte first: 25 gives FA, which is 250; 915.25 gives 32F70D00, which is
            // 0x0DF732 = 915250; 300 gives 2C01, which is 0x012C.
            Assert.StartsWith("7EFFFFFFFF020003FF0400FA000000", UDPUtil.retopower(25));
            Assert.StartsWith("7EFFFFFFFF020005FF040032F70D00", UDPUtil.refreq(915.25));
            Assert.StartsWith("7EFFFFFFFF04000AFF050005B5012C01", UDPUtil.QueryTime(300));
            Assert.Equal(36, UDPUtil.retopower(25).Length);
        }

        [Fact]
        public void RepliesAreDecoded()
        {
            Assert.Equal("35", UDPUtil.powerstosl("FA000000"));
            // The expected text uses the current culture's decimal separator.
            Assert.Equal(915.25.ToString(), UDPUtil.freqstosl("32F70D00"));
            // Bytes 1E, 0A and 10 are 30, 10 and 16, read as seconds, minutes and hours.
            Assert.Equal("16:10:30", UDPUtil.systemtime("1E0A10000000"));
            Assert.Equal("2019-09-25 19:53:11", UDPUtil.stringtodate("20190925195311"));
            // Leading zero bytes are dropped and 4142 is read as ASCII AB; the second argument 0
            // keeps the hex instead.
            Assert.Equal("AB", UDPUtil.del0("00004142"));
            Assert.Equal("4142", UDPUtil.del0("00004142", 0));
        }

        [Fact]
        public void TagInfoFieldRoundTrips()
        {
            string field = UDPUtil.date20sln("ANT", 0);
            Assert.Equal("06" + new string('0', 32) + "414E54", field);
            // Mode 1 reads the field back from behind 28 leading zeros.
            Assert.Equal("ANT", UDPUtil.date20sln(new string('0', 28) + field, 1));
        }

        [Theory]
        [InlineData(300)]
        [InlineData(261)]
        [InlineData(3584)]
        public void PollCycleReadsBackAsItWasSet(int cycle)
        {
            // pollCycleSet packs the value low byte first.
            byte[] nByte = UDPUtil.intToByteArray(cycle, 2);
            // 300, 261 and 3584 are 0x012C, 0x0105 and 0x0E00, so the last has a zero low byte.
            string reply = UDPUtil.getBufHexStr(new byte[] { nByte[1], nByte[0] });
            Assert.Equal(cycle.ToString(), UDPUtil.timestosl(reply));
        }

        [Fact]
        public void SerialNumberFillsTheRegisterAndReadsBack()
        {
            string value = UDPUtil.date20sln("SN0001", 3);
            Assert.Equal(40, value.Length);
            Assert.Equal("SN0001", UDPUtil.del0(value));
            // A 20-character serial also fills exactly 40 hex digits, or 20 bytes.
            Assert.Equal(40, UDPUtil.date20sln("SN0123456789ABCDEFGH", 3).Length);
        }

        [Fact]
        public void ExpressionIsEvaluatedOnlyForNumbers()
        {
            Assert.Equal("25", UDPUtil.expressionValue("val/10", "250"));
            Assert.Equal("250", UDPUtil.expressionValue("", "250"));
            // A value that is not a number comes back unchanged, as any value does with an empty
            // expression.
            Assert.Equal("abc", UDPUtil.expressionValue("val/10", "abc"));
        }
    }
}
