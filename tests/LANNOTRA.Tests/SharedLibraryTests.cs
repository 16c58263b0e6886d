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
            File.Delete(file);
        }

        [Fact]
        public void ModbusChecksumsOfKnownFrame()
        {
            byte[] frame = { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A };
            Assert.Equal(new byte[] { 0xC5, 0xCD }, Modbus.CalculateCrc(frame, frame.Length));
            Assert.Equal(0xF2, Modbus.CalculateLrc(frame));
        }

        [Fact]
        public void NumberFormatsTheWindowsRelyOn()
        {
            Assert.Equal("12.30", Utility.Float2Str(12.3f, 1, 2));
            Assert.Equal("-0.500", Utility.Float2Str(-0.5f, 3, 3));
            Assert.Equal(5.5f, Utility.Str2Float("+5,5"));
            Assert.Equal("0A", Utility.Hex(10, 2));
            Assert.Equal(0xB402, Utility.ToFirmware("B4.02"));
            Assert.Equal(0, Utility.ToFirmware("--"));
        }

        [Fact]
        public void AsciiArrayRoundTripKeepsWholeText()
        {
            Assert.Equal("ABCDEFGH", IOAPI.AscArr2Str(IOAPI.Str2AscArr("ABCDEFGH")));
        }
    }
}
