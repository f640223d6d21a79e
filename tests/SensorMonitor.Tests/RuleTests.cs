/*
 * Checks the frame logic that needs no device: CommandAnswer validation and value decoding, the
 * enabled-functions bitmap round trip, the header of a parameter-block write, loading the shipped
 * function list, and the encryption round trip. Frame appends a CRC16 with
 * DataConvert.dataandCRC16, so only the bytes under test are written by hand.
 */
using System.Collections.Generic;
using System.Linq;
using xmlclass000;
using Xunit;
using 传感器监控软件;
using 传感器监控软件.加密;

namespace SensorMonitor.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Only length, signedness and scale vary between cases; the name, unit, address and
        /// shujuwei are fixed.
        /// </summary>
        static Gongneng Gn(string cmdlength, string youfuhao, string gongshi) =>
            new Gongneng { sName = "T", unit = "-", cmdaddress = "1", cmdlength = cmdlength, shujuwei = "3", youfuhao = youfuhao, gongshi = gongshi };

        static byte[] Frame(params byte[] data) => DataConvert.dataandCRC16(data, data.Length);

        [Fact]
        public void CommandAnswerRefusesBadFramesAndDecodesValues()
        {
            byte[] good = Frame(1, 3, 2, 0xFF, 0x38);
            Assert.True(new CommandAnswer(good, Gn("1", "1", "1")).Youxiao);
            byte[] badCrc = (byte[])good.Clone();
            // In the 7-byte frame, indices 0–4 are data and 5–6 the CRC, so flipping a bit at
            // index 5 must make the frame invalid. The next assertion keeps a correct CRC but
            // changes the function code from 3 to 4.
            badCrc[5] ^= 1;
            Assert.False(new CommandAnswer(badCrc, Gn("1", "1", "1")).Youxiao);
            Assert.False(new CommandAnswer(Frame(1, 4, 2, 0xFF, 0x38), Gn("1", "1", "1")).Youxiao);

            // 0xFF38 is 65336 unsigned, and 65336 − 65536 = −200 signed. The scale then sets the
            // decimals, for example 0.1 gives −20.0 and 0.001 gives −0.200.
            Assert.Equal("-200", new CommandAnswer(good, Gn("1", "1", "1")).StrValue);
            Assert.Equal("65336", new CommandAnswer(good, Gn("1", "0", "1")).StrValue);
            Assert.Equal("-20.0", new CommandAnswer(good, Gn("1", "1", "0.1")).StrValue);
            Assert.Equal("-2.00", new CommandAnswer(good, Gn("1", "1", "0.01")).StrValue);
            Assert.Equal("-0.200", new CommandAnswer(good, Gn("1", "1", "0.001")).StrValue);

            byte[] four = Frame(1, 3, 4, 0xFF, 0xFF, 0xFF, 0x38);
            // With length 2, the bytes FF FF FF 38 form 0xFFFFFF38, which is −200 signed and
            // 4294967096 unsigned.
            Assert.Equal("-200", new CommandAnswer(four, Gn("2", "1", "1")).StrValue);
            Assert.Equal("4294967096", new CommandAnswer(four, Gn("2", "0", "1")).StrValue);
        }

        [Fact]
        public void EnabledFunctionsBitmapReadsBackAsWritten()
        {
            var chosen = new List<Gongneng> { new Gongneng { cmdaddress = "1" }, new Gongneng { cmdaddress = "12" }, new Gongneng { cmdaddress = "79" } };
            byte[] set = new CommandGNSet(1).mingling(chosen);
            // Bytes 7–16 of the set frame are wrapped as a read reply with address 1, function 3
            // and count 10. This checks that set and get agree on the bitmap layout.
            byte[] reply = Frame(new byte[] { 1, 3, 10 }.Concat(set.Skip(7).Take(10)).ToArray());
            Assert.Equal(new List<int> { 1, 12, 79 }, new CommandGNGet(1).jiexi(reply));
        }

        [Fact]
        public void ParameterBlockIsWrittenToTheChosenBlock()
        {
            RLYProp read = new RLYProp { func = 1, watch_addr = 4 };
            byte[] frame = new CommandGNDetailsSet(1, 2, read).mingling();
            // The last two header bytes are 13 registers and 26 data bytes, which matches the
            // length check below: 7 header bytes, 26 data bytes and 2 CRC bytes.
            Assert.Equal(new byte[] { 1, 0x70, 0x02, 0x60, 0, 0x0D, 0x1A }, frame.Take(7).ToArray());
            Assert.Equal(7 + 26 + 2, frame.Length);
        }

        [Fact]
        public void ShippedFunctionListLoads()
        {
            INFO info = MainForm.LoadInfo();
            Assert.InRange(info.listGongneng.Count, 6, 9);
            Assert.Contains(info.listGongneng, g => g.sName == "Wind Direction" && g.unit == "-");
            // Each cmdaddress must be unique, because the enabled-functions commands identify
            // functions by cmdaddress.
            Assert.Equal(info.listGongneng.Count, info.listGongneng.Select(g => g.cmdaddress).Distinct().Count());
        }

        [Fact]
        public void EncryptionRoundTripsAndKeepsNonBase64Text()
        {
            string secret = JiaJieMI.Encrypt("传感器 sensor 1");
            Assert.NotEqual("传感器 sensor 1", secret);
            Assert.Equal("传感器 sensor 1", JiaJieMI.Decrypt(secret));
            // Text that is not valid Base64 comes back from Decrypt unchanged.
            Assert.Equal("not base64!", JiaJieMI.Decrypt("not base64!"));
        }
    }
}
