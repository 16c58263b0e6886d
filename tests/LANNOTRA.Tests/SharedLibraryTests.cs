using System.IO;
using LANNOTRA;
using Xunit;

namespace LANNOTRA.Tests
{
    public class SharedLibraryTests
    {
        [Fact]
        public void IniWritesAndReadsBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            INI ini = new INI(file);
            ini.WriteINI("SYSTEM", "language", "Deutsch");
            ini.Save(file);
            string value = string.Empty;
            new INI(file).ReadINI("SYSTEM", "language", "English", ref value);
            Assert.Equal("Deutsch", value);

            // Covers a key before any section (read with section ""), an empty value, a value that
            // itself contains '=' (split at the first '='), and a key added to an existing section
            // without losing the one already there.
            File.WriteAllText(file, "k=1\r\n[A]\r\ne=\r\nb=x=y\r\n[S]\r\nc=2\r\n");
            ini = new INI(file);
            ini.WriteINI("S", "d", "4");
            ini.Save(file);
            ini = new INI(file);
            string k = null, e = null, b = null, c = null, d = null;
            ini.ReadINI("", "k", "-", ref k);
            ini.ReadINI("A", "e", "-", ref e);
            ini.ReadINI("A", "b", "-", ref b);
            ini.ReadINI("S", "c", "-", ref c);
            ini.ReadINI("S", "d", "-", ref d);
            Assert.Equal(new[] { "1", "", "x=y", "2", "4" }, new[] { k, e, b, c, d });
            File.Delete(file);
        }

        [Fact]
        public void ModbusChecksumsOfKnownFrame()
        {
            byte[] frame = { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A };
            Assert.Equal(new byte[] { 0xC5, 0xCD }, Modbus.CalculateCrc(frame, frame.Length));
            // LRC is the two's complement of the byte sum: 1 + 3 + 10 = 14 (0x0E), and 256 - 14 =
            // 0xF2.
            Assert.Equal(0xF2, Modbus.CalculateLrc(frame));
        }

        [Fact]
        public void NumberFormatsTheWindowsRelyOn()
        {
            Assert.Equal("12.30", Utility.Float2Str(12.3f, 1, 2));
            Assert.Equal("-0.500", Utility.Float2Str(-0.5f, 3, 3));
            // Str2Float accepts a leading '+' and a comma as the decimal separator.
            Assert.Equal(5.5f, Utility.Str2Float("+5,5"));
            Assert.Equal("0A", Utility.Hex(10, 2));
            Assert.Equal(0xB402, Utility.ToFirmware("B4.02"));
            // Text that is not a firmware code gives 0.
            Assert.Equal(0, Utility.ToFirmware("--"));
        }

        [Fact]
        public void AsciiArrayRoundTripKeepsWholeText()
        {
            Assert.Equal("ABCDEFGH", IOAPI.AscArr2Str(IOAPI.Str2AscArr("ABCDEFGH")));
        }
    }
}
