using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using ModuleSim;
using Xunit;

namespace LANNOTRA.Tests
{
    /// <summary>
    /// The modules these tests change, on ports of their own (UDP 57344, TCP from 5340).
    /// </summary>
    public class ProtocolStandIn : StandIn
    {
        /// <summary>
        /// Its own UDP port and TCP base port keep this fixture's modules apart from the shared
        /// StandIn collection fixture, which uses Simulator.SearchPort and a per-process TCP range.
        /// </summary>
        public ProtocolStandIn() : base(new[] { "DL-302-WF", "7017", "7002", "7024" }, 57344, 5340)
        {
        }
    }

    /// <summary>
    /// The module commands over the real IOAPI Modbus TCP path against the stand-in.
    /// </summary>
    public class ProtocolTests : IClassFixture<ProtocolStandIn>
    {
        readonly ProtocolStandIn standIn;

        /// <summary>
        /// xUnit builds one ProtocolStandIn for the whole class and passes that same instance to
        /// every test.
        /// </summary>
        public ProtocolTests(ProtocolStandIn standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// A fresh CmdDebug per call, so p.cmd and p.rec hold only what the test's own calls sent
        /// and received.
        /// </summary>
        static CmdDebug Dbg()
        {
            return new CmdDebug("test");
        }

        #region Protocol
        [Fact]
        public void TypeCodeAndChannelEnableReadBack()
        {
            CIO io = standIn.Open("7017");
            CmdDebug p = Dbg();
            byte tt = 0;
            uint mask = 0;
            Assert.Equal(0, Protocol.SetChTypeCode(io, ref p, 1, 0x09));
            Assert.Equal(0, Protocol.GetChTypeCode(io, ref p, 1, ref tt));
            Assert.Equal(0x09, tt);
            Assert.Equal(0, Protocol.SetChannelStatus(io, ref p, 0x55));
            Assert.Equal(0, Protocol.GetChannelStatus(io, ref p, ref mask));
            Assert.Equal(0x55u, mask);
            // Puts the mask back to 0xFF, because later tests in this class read the same
            // simulated 7017.
            Assert.Equal(0, Protocol.SetChannelStatus(io, ref p, 0xFF));
            io.CloseTCP();
        }

        [Fact]
        public void CommunicationSettingsConfigCtrlWrites()
        {
            CIO io = standIn.Open("7017");
            SimModule m = standIn.Sim.Module("7017");
            CmdDebug p = Dbg();
            byte fast = 0, filter = 0, format = 1, tt = 0, baud = 0, ff = 0, addr = 0, unit = m.Unit;
            short delay = 0;
            Assert.Equal(0, Protocol.SetModuleTypeCode(io, ref p, 0x0A));
            Assert.Equal(0, Protocol.SetModuleFF(io, ref p, 0xA0));
            Assert.Equal(0, Protocol.SetModbusDataFormat(io, ref p, 0x00));
            Assert.Equal(0, Protocol.SetResponseDelayTime(io, ref p, 12));
            Assert.Equal(0, Protocol.SetCommunicationPara(io, ref p, 7, 2, 1));
            Assert.Equal(0, Protocol.GetModuleFF(io, ref p, ref fast, ref filter));
            Assert.Equal(0, Protocol.GetModbusDataFormat(io, ref p, ref format));
            Assert.Equal(0, Protocol.GetResponseDelayTime(io, ref p, ref delay));
            Assert.Equal(0, Protocol.GetModuleConfig(io, ref p, ref tt, ref baud, ref ff));
            // Comparing as object arrays reports every mismatch in one failure. The baud byte is 7
            // | 2 << 6: the shift binds first, so 2 << 6 = 128 and 128 | 7 = 135 (0x87). FF reads
            // back as 0xA2 even though 0xA0 was written.
            Assert.Equal(new object[] { (byte)1, (byte)1, (byte)0, (short)12, (byte)0x0A, (byte)(7 | 2 << 6), (byte)0xA2 },
                new object[] { fast, filter, format, delay, tt, baud, ff });
            Assert.Equal(0, Protocol.SetModbusAddress(io, ref p, 0x21));
            Assert.Equal(0x21, m.Unit);
            io.netAddress = 0x21;
            Assert.Equal(0, Protocol.GetModbusAddress(io, ref p, ref addr));
            Assert.Equal(0x21, addr);
            m.Unit = unit;
            io.CloseTCP();
            // ConfigCtrl on a ZT module: RF power left as read is not written again, so no reset is asked
            CIO zt = standIn.Open("7017");
            // With a ZT ID and no AI channels, ConfigCtrl is built for a ZT module on top of a
            // 7017 connection.
            zt.module.ID = "ZT-2060";
            zt.module.aiCh = 0;
            Assert.Equal(0, new ConfigCtrl(zt, false, false, false, false, false).UpdateModuleConfig((byte)zt.TT));
            zt.CloseTCP();
            // on a remote module the delay box may be emptied while a new delay is typed
            CIO remote = standIn.Open("7017");
            remote.isRemote = true;
            // Controls.Find with true searches nested controls as well. Each Text assignment below
            // raises the box's text-changed handling, so an empty box is passed through before the
            // 7 reaches the module's DelayTime.
            Control delayBox = new ConfigCtrl(remote, false, false, true, false, false).Controls.Find("txtDelayTime", true)[0];
            delayBox.Text = "";
            delayBox.Text = "7";
            Assert.Equal(7, m.DelayTime);
            remote.CloseTCP();
        }

        [Fact]
        public void ExceptionReplyIsAnError()
        {
            CIO io = standIn.Open("7017");
            CmdDebug p = Dbg();
            byte tt = 0;
            // aiCh, used as a channel number, is one past the last channel. The module answers
            // with a Modbus exception, function 0x03 with its high bit set (0x83) and exception
            // code 02, which comes back as ERR_ErrorResponse.
            Assert.Equal((short)Var.ERR_CODE.ERR_ErrorResponse, Protocol.GetChTypeCode(io, ref p, io.module.aiCh, ref tt));
            Assert.Contains(" 83 02", p.rec);
            io.CloseTCP();
        }

        [Fact]
        public void NoReplyIsATimeout()
        {
            // Port 0 lets the OS pick a free port. The listener accepts the connection but never
            // replies, so a request waits out the 300 ms timeout.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            CIO io = new CIO();
            io.module.ID = "7017";
            io.IP = "127.0.0.1";
            io.tcpPort = ((IPEndPoint)silent.LocalEndpoint).Port;
            io.netAddress = 1;
            io.useInterface = (short)Var.INTERFACE.INTERNET_TCP;
            io.useProtocol = (short)Var.PROTOCOL.MTCP;
            io.useTimeout = 300;
            io.retry = 1;
            Assert.True(io.OpenTCP());
            CmdDebug p = Dbg();
            byte tt = 0;
            Assert.Equal((short)Var.ERR_CODE.ERR_ResponseTimeout, Protocol.GetModuleTypeCode(io, ref p, ref tt));
            // the transport itself reports the failure; a protocol it cannot send fails at once
            short readCnt = 0, wT = 0;
            byte[] req = { 1, 0x03, 0x01, 0x04, 0, 1 };
            io.retry = 1;
            // Calling doModbusCmd directly shows that the timeout comes from the transport itself,
            // not from the Protocol wrapper.
            Assert.Equal((short)Var.ERR_CODE.ERR_ResponseTimeout, IOAPI.doModbusCmd(io, p, (short)req.Length, req, ref readCnt, new byte[260], ref wT));
            io.useProtocol = (short)Var.PROTOCOL.RTU;
            // RTU framing on a TCP interface runs in a task with a 5 s wait, so a call that hangs
            // fails the test instead of blocking the run.
            Task<short> rtu = Task.Run(() => IOAPI.doModbusCmd(io, p, (short)req.Length, req, ref readCnt, new byte[260], ref wT));
            Assert.True(rtu.Wait(5000));
            Assert.NotEqual(0, rtu.Result);
            io.CloseTCP();
            silent.Stop();
        }

        [Fact]
        public void AsciiCommandTextWithoutPort()
        {
            CIO io = new CIO();
            io.module.ID = "7017";
            io.netAddress = 1;
            io.usePort = 99;
            CmdDebug p = Dbg();
            float f = 0;
            short h = 0;
            // usePort 99 was never opened, so each call returns -2 but leaves the command it built
            // in p.cmd. Traced: "%" + address 01 + new address 02 + type 08 + baud 0x86 (6 | 128)
            // + FF 42 gives "%0102088642".
            Assert.Equal(-2, Protocol.SetModuleConfig(io, ref p, 2, 0x08, 6 | 2 << 6, 0x42));
            Assert.Equal("%0102088642", p.cmd);
            // The limit 30.5 is written as a signed value with four integer and three fractional
            // digits: "+0030.500".
            Assert.Equal(-2, AIProtocol.SetDL30xAlarmLimit(io, ref p, 2, 1, 30.5f));
            Assert.Equal("$01AH02=+0030.500", p.cmd);
            Assert.Equal(-2, AIProtocol.ReadAI(io, ref p, -1, 0, 8, ref f, ref h));
            Assert.Equal("#01", p.cmd);
            // In hex format, 0x1F4 (500) is written as four hex digits after channel 01.
            Assert.Equal(-2, AOProtocol.Write_AO(io, ref p, 1, (short)DataFormat.Hex, 0, 0x1F4));
            Assert.Equal("$01AO01=01F4", p.cmd);
        }
        #endregion

        #region AIProtocol
        [Fact]
        public void ReadAIOnLoggerAnd7017WithRangeCodes()
        {
            SimModule dl = standIn.Sim.Module("DL-302-WF"), ai = standIn.Sim.Module("7017");
            CIO dlIO = standIn.Open("DL-302-WF"), io = standIn.Open("7017");
            CmdDebug p = Dbg();
            float f = 0;
            short h = 0;
            // Live is switched off so the fixed AI values set below are the ones read back. It is
            // switched on again at the end because the modules are shared.
            dl.Live = ai.Live = false;
            dl.AI[1] = 4567;
            ai.AI[0] = -1234;
            Assert.Equal(0, AIProtocol.ReadAI(dlIO, ref p, 1, 0, 14, ref f, ref h));
            Assert.Equal(4567f, f);
            Assert.Equal(0, AIProtocol.ReadAI(io, ref p, 0, 0, 0x08, ref f, ref h));
            Assert.Equal(-1234f, f);
            // In hex format, h holds the raw count and f the scaled value for range 0x08: -1234 /
            // 1000 = -1.234.
            Assert.Equal(0, AIProtocol.ReadAI(io, ref p, 0, (short)DataFormat.Hex, 0x08, ref f, ref h));
            Assert.Equal(new object[] { (short)-1234, -1.234f }, new object[] { h, f });
            ai.AI[0] = short.MaxValue;
            // The raw extremes short.MaxValue and short.MinValue are reported as over-range and
            // under-range errors, not as readings.
            Assert.Equal((short)ErrorCode.ExceedInputRange, AIProtocol.ReadAI(io, ref p, 0, 0, 0x08, ref f, ref h));
            ai.AI[0] = short.MinValue;
            Assert.Equal((short)ErrorCode.UnderInputRange, AIProtocol.ReadAI(io, ref p, 0, 0, 0x08, ref f, ref h));
            dl.Live = ai.Live = true;
            dlIO.CloseTCP();
            io.CloseTCP();
        }

        [Fact]
        public void AlarmLimitModeAndLatchClear()
        {
            SimModule m = standIn.Sim.Module("DL-302-WF");
            CIO io = standIn.Open("DL-302-WF");
            CmdDebug p = Dbg();
            float limit = 0;
            short mode = 0, a = 0, b = 0;
            byte[] hi = new byte[7], lo = new byte[7];
            m.Live = false;
            m.AI[1] = 2000;
            Assert.Equal(0, AIProtocol.SetDL30xAlarmLimit(io, ref p, 1, 1, 30.5f));
            Assert.Equal(0, AIProtocol.GetSimpleAI_AlarmLimit(io, ref p, 1, 1, ref limit));
            Assert.Equal(30.5f, limit);
            // Mode "L" reads back as 2.
            Assert.Equal(0, AIProtocol.EnableAI_ChAlarmMode(io, ref p, 1, "L"));
            Assert.Equal(0, AIProtocol.GetAI_ChAlarmMode(io, ref p, 1, ref mode));
            Assert.Equal(2, mode);
            m.AI[1] = 4000;
            // Channel -1 reads every channel's alarm flags. Raising AI[1] to 4000 and then
            // dropping it back to 2000 still leaves hi[1] at 1, so the high alarm stays latched
            // until ClearAI_AlarmLatch.
            Assert.Equal(0, AIProtocol.GetAIAlarmON_HiLo(io, ref p, -1, ref a, ref b, hi, lo));
            m.AI[1] = 2000;
            Assert.Equal(0, AIProtocol.GetAIAlarmON_HiLo(io, ref p, -1, ref a, ref b, hi, lo));
            Assert.Equal(1, hi[1]);
            Assert.Equal(0, AIProtocol.ClearAI_AlarmLatch(io, ref p, 1, 1));
            Assert.Equal(0, AIProtocol.GetAIAlarmON_HiLo(io, ref p, -1, ref a, ref b, hi, lo));
            Assert.Equal(0, hi[1]);
            Assert.Equal(0, AIProtocol.DisableAI_ChAlarm(io, ref p, 1));
            m.Live = true;
            io.CloseTCP();
        }

        [Fact]
        public void DOWriteAndPowerOnSafeMasks()
        {
            SimModule m = standIn.Sim.Module("7002");
            CIO io = standIn.Open("7002");
            CmdDebug p = Dbg();
            short a = 0, b = 0, c = 0;
            ushort pon = 0, safe = 0;
            // Channel -1 writes the whole mask 0x04 (DO2 on). Channel 0 then sets only DO0 and
            // keeps DO2, so DO reads true, false, true and b is the mask 0b101 = 5.
            Assert.Equal(0, AIProtocol.SetAI_DOOutput(io, ref p, -1, 0x04));
            Assert.Equal(0, AIProtocol.SetAI_DOOutput(io, ref p, 0, 1));
            Assert.Equal(new[] { true, false, true }, new[] { m.DO[0], m.DO[1], m.DO[2] });
            Assert.Equal(0, AIProtocol.GetSimpleAI_AlarmStatus_DIO(io, ref p, ref a, ref b, ref c));
            Assert.Equal(5, b);
            Assert.Equal(0, AIProtocol.SetPower_Safe_AI(io, ref p, 3, 4));
            Assert.Equal(0, AIProtocol.GetPower_Safe_AI(io, ref p, ref pon, ref safe));
            Assert.Equal(new ushort[] { 3, 4 }, new[] { pon, safe });
            io.CloseTCP();
        }
        #endregion

        #region AOProtocol and CFProtocol
        [Fact]
        public void AOWriteReadbackPowerOnAndTypeSlew()
        {
            CIO io = standIn.Open("7024");
            CmdDebug p = Dbg();
            float f = 0;
            int h = 0, battery = 0;
            byte tt = 0, slew = 0;
            Assert.Equal(0, AOProtocol.Write_AO(io, ref p, 2, 0, 5000f, 0));
            Assert.Equal(0, AOProtocol.Read_AO(io, ref p, 2, 0, ref f, ref h));
            Assert.Equal(5000f, f);
            // In hex format the raw value 0x1234 is passed in the last argument, and Read_LastAO
            // returns it in h.
            Assert.Equal(0, AOProtocol.Write_AO(io, ref p, 2, (short)DataFormat.Hex, 0, 0x1234));
            Assert.Equal(0, AOProtocol.Read_LastAO(io, ref p, 2, (short)DataFormat.Hex, ref f, ref h));
            Assert.Equal(0x1234, h);
            Assert.Equal(0, AOProtocol.SetPowerOn_AO(io, ref p, 0, 2, 0, 1500f));
            Assert.Equal(0, AOProtocol.GetPowerOn_AO(io, ref p, 0, 2, ref f, ref h));
            Assert.Equal(1500f, f);
            Assert.Equal(0, AOProtocol.SetAOTypeSlew(io, ref p, 1, 0x32, 3));
            Assert.Equal(0, AOProtocol.GetAOTypeSlew(io, ref p, 1, ref tt, ref slew));
            Assert.Equal(new byte[] { 0x32, 3 }, new[] { tt, slew });
            Assert.Equal(0, CFProtocol.EnableBatteryBackup_CF(io, ref p, 5));
            Assert.Equal(0, CFProtocol.GetBatteryBackup_CF(io, ref p, ref battery));
            Assert.Equal(5, battery);
            io.CloseTCP();
        }

        [Fact]
        public void ValueOutsideItsFieldIsNotSent()
        {
            SimModule ao = standIn.Sim.Module("7024"), logger = standIn.Sim.Module("DL-302-WF");
            CIO io = standIn.Open("7024");
            CmdDebug p = Dbg();
            ao.AO[3] = 100;
            // 99999 does not fit the AO field, so the call returns ERR_PassingParameter before
            // sending, and AO[3] keeps its 100. The buzzer value 300 below is refused the same
            // way.
            Assert.Equal((short)Var.ERR_CODE.ERR_PassingParameter, AOProtocol.Write_AO(io, ref p, 3, 0, 99999f, 0));
            Assert.Equal(100, ao.AO[3]);
            io.CloseTCP();
            io = standIn.Open("DL-302-WF");
            logger.BuzzerSec = 10;
            Assert.Equal((short)Var.ERR_CODE.ERR_PassingParameter, AIProtocol.SetDL30xBuzzer(io, ref p, 300));
            Assert.Equal(10, logger.BuzzerSec);
            io.CloseTCP();
        }
        #endregion

        #region DIOProtocol
        [Fact]
        public void DILatchAndCounterClear()
        {
            SimModule m = standIn.Sim.Module("7002");
            CIO io = standIn.Open("7002");
            CmdDebug p = Dbg();
            uint mask = 0, count = 0;
            byte[] bits = new byte[io.module.diCh];
            // With Live off, DI[0] changes only when the test sets it. After both clears, the
            // single false-to-true change gives latch 1 and count 1, and clearing again brings
            // both back to 0.
            m.Live = false;
            m.DI[0] = false;
            Assert.Equal(0, DIOProtocol.ClearDILatch(io, ref p));
            Assert.Equal(0, DIOProtocol.ClearDICnt(io, ref p, 0));
            m.DI[0] = true;
            Assert.Equal(0, DIOProtocol.ReadDI(io, ref p, ref mask, bits));
            Assert.Equal(1, bits[0]);
            Assert.Equal(0, DIOProtocol.ReadDILatch(io, ref p, 1, ref mask, bits));
            Assert.Equal(1, bits[0]);
            Assert.Equal(0, DIOProtocol.ReadDICnt(io, ref p, 0, ref count));
            Assert.Equal(1u, count);
            Assert.Equal(0, DIOProtocol.ClearDILatch(io, ref p));
            Assert.Equal(0, DIOProtocol.ClearDICnt(io, ref p, 0));
            Assert.Equal(0, DIOProtocol.ReadDILatch(io, ref p, 1, ref mask, bits));
            Assert.Equal(0, DIOProtocol.ReadDICnt(io, ref p, 0, ref count));
            Assert.Equal(new object[] { (byte)0, 0u }, new object[] { bits[0], count });
            m.Live = true;
            io.CloseTCP();
        }
        #endregion

        #region OffLineIO
        [Fact]
        public void OfflineConfigCommandsEditTheAutoConfigStore()
        {
            CIO io = new CIO();
            io.module.ID = "7017";
            io.netAddress = 3;
            io.slotLocate = 2;
            int index = -1;
            // configArr is static, one entry per slot, and is set back to null at the end so that
            // other tests do not see these commands.
            Document.configArr = new AutoConfigStruct[Platform.GetSlotCount()];
            OffLineIO.ChangeSingle_DifferentConfigCmd(io, true);
            OffLineIO.SetCmd(io, io.netAddress, io.slotLocate, ref index, "25", "MODULE_CONFIG", "03080600");
            string cmd = OffLineIO.GetCmd(io.slotLocate, "MODULE_CONFIG", ref index);
            // GetCmd leaves index on the existing MODULE_CONFIG entry, so this SetCmd replaces
            // that entry rather than adding one. Substring(2, 6) drops the stored "25" prefix,
            // keeps "030806" and appends the new "42". The store itself adds "21S" to each
            // command.
            OffLineIO.SetCmd(io, io.netAddress, io.slotLocate, ref index, "25", "MODULE_CONFIG", cmd.Substring(2, 6) + "42");
            Assert.Equal(new[] { "24SE=0121S", "250308064221S" }, Document.configArr[2].ConfigCmd.ToArray());
            // Slot 5 holds no MODULE_CONFIG command, so GetCmd leaves index at -1.
            Assert.Equal(-1, GetIndex(5));
            Document.configArr = null;
        }

        static int GetIndex(short slot)
        {
            int index = 0;
            OffLineIO.GetCmd(slot, "MODULE_CONFIG", ref index);
            return index;
        }
        #endregion
    }
}
