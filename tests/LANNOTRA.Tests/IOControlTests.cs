/*
 * Tests the shared I/O user controls against simulated modules. Each test opens a CIO link with
 * StandIn.Open and takes the matching SimModule. It then builds a control, drives it with clicks,
 * property changes or its Update methods, and checks both the SimModule fields and the control's
 * labels. Because xUnit shares the one StandIn across the whole collection, every test undoes the
 * module fields it changed and closes the link in its finally block, so later tests start from the
 * same state. The last test builds each control with true as the second argument on an unopened
 * CIO and expects defaults and no reported exception.
 */
using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using ModuleSim;
using Xunit;
using static LANNOTRA.Tests.WindowDriver;

namespace LANNOTRA.Tests
{
    /// <summary>
    /// The shared I/O controls of the AI and thermocouple windows, driven as a user would, against the stand-in.
    /// </summary>
    [Collection("stand-in")]
    public class IOControlTests
    {
        readonly StandIn standIn;

        public IOControlTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>Shows the control on a form, so its buttons take clicks.</summary>
        static Form Host(Control c)
        {
            // The caller disposes the returned form with using, which also disposes the hosted
            // control.
            Form f = new Form();
            f.Controls.Add(c);
            f.Show();
            return f;
        }

        [Fact]
        public void DIAndDOLampsFollowTheModule()
        {
            CIO io = standIn.Open("7002");
            SimModule m = standIn.Sim.Module("7002");
            m.Live = false;
            try
            {
                // DI0 on, DI1 off and DO1 on give a first pass with one input of each state.
                m.DI[0] = true; m.DI[1] = false; m.DO[1] = true;
                DICtrl di = new DICtrl(io, false);
                short newDI = 0, hiDI = 0, lowDI = 0;
                di.UpdateAlarmDIO(ref newDI, ref hiDI, ref lowDI);
                // Masking with 3 keeps the two channels under test, so 1 means bit 0 (DI0) alone
                // is on.
                Assert.Equal(1, newDI & 3);
                Assert.Equal(new[] { "ON", "OFF", "ON" }, new[] { Find<Label>(di, "DI0").Text, Find<Label>(di, "DI1").Text, Find<Label>(di, "DO1").Text });
                m.DI[0] = false; m.DI[1] = true;
                di.UpdateAlarmDIO(ref newDI, ref hiDI, ref lowDI);
                // After DI0 falls and DI1 rises, newDI is 2 (bit 1). The test expects hiDI to
                // carry the channel that rose (2) and lowDI the one that fell (1).
                Assert.Equal(new[] { 2, 2, 1 }, new[] { newDI & 3, hiDI & 3, lowDI & 3 });
            }
            finally { m.Live = true; m.DO[1] = false; io.CloseTCP(); }
        }

        [Fact]
        public void ClearLatchClearsTheModuleLatches()
        {
            CIO io = standIn.Open("7002");
            SimModule m = standIn.Sim.Module("7002");
            m.Live = false;
            try
            {
                // High latch on channel 2 and low latch on channel 3 test two labels on separate
                // channels.
                m.HighLatch[2] = true; m.LowLatch[3] = true;
                DILatchCtrl latch = new DILatchCtrl(io, false);
                using (Host(latch))
                {
                    latch.UpdateDILatch();
                    Assert.Equal(Color.Red, Find<Label>(latch, "LH2").BackColor);
                    Assert.Equal("1", Find<Label>(latch, "LL3").Text);
                    // The click must both clear the module's latches and refresh the labels, which
                    // the next two asserts check.
                    Find<Button>(latch, "btnClearLatch").PerformClick();
                    Assert.False(m.HighLatch[2] || m.LowLatch[3]);
                    Assert.Equal("0", Find<Label>(latch, "LH2").Text);
                }
            }
            finally { m.Live = true; io.CloseTCP(); }
        }

        [Fact]
        public void CounterClearZeroesOnlyItsChannel()
        {
            CIO io = standIn.Open("7002");
            SimModule m = standIn.Sim.Module("7002");
            m.Live = false;
            try
            {
                // Channel 2 gets a different count so the clear on channel 1 can be shown to leave
                // it at 7.
                m.Counter[1] = 5; m.Counter[2] = 7;
                DICntCtrl cnt = new DICntCtrl(io, false, false);
                using (Host(cnt))
                {
                    cnt.UpdateCnt();
                    Assert.Equal("5", Find<Label>(cnt, "Cnt1").Text);
                    Find<Button>(cnt, "Clr1").PerformClick();
                    Assert.Equal(new uint[] { 0, 7 }, new[] { m.Counter[1], m.Counter[2] });
                    Assert.Equal("0", Find<Label>(cnt, "Cnt1").Text);
                }
            }
            finally { m.Live = true; io.CloseTCP(); }
        }

        [Fact]
        public void AlarmModeAndLimitsAreSetAndReadBack()
        {
            CIO io = standIn.Open("7002");
            SimModule m = standIn.Sim.Module("7002");
            try
            {
                // One range byte per channel, all type 8.
                aiAlarmCtrl alarm = new aiAlarmCtrl(io, false, new byte[] { 8, 8, 8, 8 });
                using (Host(alarm))
                {
                    Find<TextBox>(alarm, "High1").Text = "5.5";
                    Find<TextBox>(alarm, "Low1").Text = "-2.25";
                    Find<Button>(alarm, "Set1").PerformClick();
                    // Selecting a mode writes it at once with no button; the module is checked
                    // only after the form is disposed.
                    Find<ComboBox>(alarm, "Mode1").SelectedIndex = 2;
                }
                // Values are boxed as object, so the float and byte types must match as well as
                // the numbers.
                Assert.Equal(new object[] { 5.5f, -2.25f, (byte)2 }, new object[] { m.HighLimit[1], m.LowLimit[1], m.AlarmMode[1] });
                // A fresh control reads the limits and mode back from the module when it is built.
                // The Range3 text is expected to be Var.gsRangeCode at type code 8.
                aiAlarmCtrl again = new aiAlarmCtrl(io, false, new byte[] { 8 });
                Assert.Equal(new object[] { "5.5", "-2.25", 2, Var.gsRangeCode[8] }, new object[] { Find<TextBox>(again, "High1").Text,
                    Find<TextBox>(again, "Low1").Text, Find<ComboBox>(again, "Mode1").SelectedIndex, Find<Label>(again, "Range3").Text });
            }
            finally { m.AlarmMode[1] = 0; m.HighLimit[1] = m.LowLimit[1] = 0; io.CloseTCP(); }
        }

        [Fact]
        public void LatchedAlarmLightsItsLampDrivesDOAndClears()
        {
            CIO io = standIn.Open("7002");
            SimModule m = standIn.Sim.Module("7002");
            m.Live = false;
            try
            {
                // AlarmMode 2 with limits of 5 and -5; AI0 is set to 8 × Scale(0) raw, which the
                // test expects to trip the high alarm.
                m.AlarmMode[0] = 2; m.HighLimit[0] = 5; m.LowLimit[0] = -5;
                m.AI[0] = (short)(8 * m.Scale(0));
                aiAlarmCtrl alarm = new aiAlarmCtrl(io, false, new byte[] { 8 });
                using (Host(alarm))
                {
                    // One DO bit comes back per output; only DO0 is driven by channel 0's high
                    // alarm.
                    short[] outBit = alarm.UpdateUseTypeCode(new byte[] { 8 });
                    Assert.Equal(new short[] { 1, 0, 0 }, outBit);
                    Assert.Equal(Color.Red, Find<Label>(alarm, "AH0").BackColor);
                    // AI is brought back in range before clicking Clr0, so only the clear can
                    // explain HighAlarm going false.
                    m.AI[0] = 0;
                    Find<Button>(alarm, "Clr0").PerformClick();
                    Assert.False(m.HighAlarm[0]);
                    // After the clear every DO bit is 0 and AH0 is no longer red.
                    Assert.Equal(new short[3], alarm.UpdateUseTypeCode(new byte[] { 8 }));
                    Assert.NotEqual(Color.Red, Find<Label>(alarm, "AH0").BackColor);
                }
            }
            finally { m.Live = true; m.AlarmMode[0] = 0; m.HighLimit[0] = m.LowLimit[0] = 0; m.DO[0] = false; io.CloseTCP(); }
        }

        [Fact]
        public void DOOutputIsWrittenAndReadWhenNoAlarmGivesIt()
        {
            CIO io = standIn.Open("7002");
            SimModule m = standIn.Sim.Module("7002");
            // no alarm in use, so the stand-in does not drive DO0 itself
            System.Array.Clear(m.AlarmMode, 0, m.AlarmMode.Length);
            // DO0 starts off so its later OFF label comes from the module and not from an earlier
            // test.
            m.DO[0] = false;
            try
            {
                // Three DO channels, matching the DO0–DO2 labels read below.
                DOAlarmCtrl dout = new DOAlarmCtrl(io, false, 3);
                using (Host(dout))
                {
                    // Checking the box writes DO1 to the module straight away.
                    Find<CheckBox>(dout, "ckDO1").Checked = true;
                    Assert.True(m.DO[1]);
                    m.DO[2] = true;
                    // With all-zero alarm bits the labels show the module's DO state: DO0 off, DO1
                    // set by the checkbox, DO2 set directly.
                    dout.UpdateAlarmDO(new short[3]);
                    Assert.Equal(new[] { "OFF", "ON", "ON" }, new[] { Find<Label>(dout, "DO0").Text, Find<Label>(dout, "DO1").Text, Find<Label>(dout, "DO2").Text });
                    // bits from the alarm control are shown as given
                    dout.UpdateAlarmDO(new short[] { 1, 0, 0 });
                    Assert.Equal(new[] { "ON", "OFF" }, new[] { Find<Label>(dout, "DO0").Text, Find<Label>(dout, "DO2").Text });
                    // DO0 shows ON yet the module output stays false, so UpdateAlarmDO only
                    // changes the display.
                    Assert.False(m.DO[0]);
                }
            }
            finally { m.DO[1] = m.DO[2] = false; io.CloseTCP(); }
        }

        [Fact]
        public void LEDSettingIsWrittenAndReadBack()
        {
            CIO io = standIn.Open("7011");
            SimModule m = standIn.Sim.Module("7011");
            try
            {
                LEDCtrl led = new LEDCtrl(io, false);
                using (Host(led))
                {
                    // Index 1 of cboSource is expected to store LEDSource 1.
                    Find<ComboBox>(led, "cboSource").SelectedIndex = 1;
                    Find<TextBox>(led, "txtHostValue").Text = "12.5";
                    Find<Button>(led, "btnSet").PerformClick();
                }
                Assert.Equal(new object[] { (ushort)1, 12.5f }, new object[] { m.LEDSource, m.LEDValue });
                // A new control loads the saved source and value in its constructor.
                LEDCtrl again = new LEDCtrl(io, false);
                Assert.Equal(new object[] { 1, "12.5" }, new object[] { Find<ComboBox>(again, "cboSource").SelectedIndex, Find<TextBox>(again, "txtHostValue").Text });
            }
            finally { m.LEDSource = 0; m.LEDValue = 0; io.CloseTCP(); }
        }

        [Fact]
        public void DipSwitchStateGivesHardwareConfiguration()
        {
            CIO io = standIn.Open("7018");
            SimModule m = standIn.Sim.Module("7018");
            try
            {
                dipSwCtrl dip = new dipSwCtrl(io, false, 357, 12, Color.Red);
                byte[] bits = new byte[16];
                int addr = 0, format = 0, type = 0;
                bool hardware = false, changed = false;
                // 3 | 1<<5 | 0x0F<<6 = 995: bits 0 and 1 give address 3, bit 5 turns SW5 on and
                // hardware to true, and bits 6–9 give type 0x0F.
                m.DipSwitch = 3 | 1 << 5 | 0x0F << 6;
                dip.UpdateDipSwich(bits, ref addr, ref hardware, ref format, ref type, ref changed);
                Assert.Equal(new object[] { (byte)1, (byte)1, (byte)0, 3, true, 2, 0x0F, true },
                    new object[] { bits[0], bits[1], bits[2], addr, hardware, format & 3, type, changed });
                Assert.Equal("ON", Find<Label>(dip, "SW5").Text);
                // A second read of the same switch value reports no change.
                dip.UpdateDipSwich(bits, ref addr, ref hardware, ref format, ref type, ref changed);
                Assert.False(changed);
                m.DipSwitch = 0;
                // Clearing the switch turns hardware off and counts as a change.
                dip.UpdateDipSwich(bits, ref addr, ref hardware, ref format, ref type, ref changed);
                Assert.Equal(new object[] { false, true }, new object[] { hardware, changed });
            }
            finally { m.DipSwitch = 0; io.CloseTCP(); }
        }

        [Fact]
        public void CJCOffsetStepsOnEveryChannelAndTemperatureShows()
        {
            CIO io = standIn.Open("7018");
            SimModule m = standIn.Sim.Module("7018");
            try
            {
                mCJCCtrl cjc = new mCJCCtrl(io, false);
                using (Host(cjc))
                {
                    // Two ups and one down net one step, and the step is applied to every channel,
                    // checked here at 0 and 7.
                    Find<Button>(cjc, "btnUp").PerformClick();
                    Find<Button>(cjc, "btnUp").PerformClick();
                    Find<Button>(cjc, "btnDown").PerformClick();
                    Assert.Equal(new short[] { 1, 1 }, new[] { m.CJCOffset[0], m.CJCOffset[7] });
                    // One step shows as 0.10 in the offset box.
                    Assert.Equal("0.10", Find<TextBox>(cjc, "txtOffset").Text);
                    m.Live = false;
                    // CJCTemp is in hundredths of a degree: 2345 shows as 23.45 °C.
                    m.CJCTemp = 2345;
                    cjc.UpdateCJCTemper(true);
                    Assert.Equal("23.45 °C", Find<Label>(cjc, "lbCJCTemper").Text);
                    // Passing false shows N/A and disables the offset buttons.
                    cjc.UpdateCJCTemper(false);
                    Assert.Equal("N/A", Find<Label>(cjc, "lbCJCTemper").Text);
                    Assert.False(Find<Button>(cjc, "btnUp").Enabled);
                }
            }
            finally { m.Live = true; Array.Clear(m.CJCOffset, 0, m.CJCOffset.Length); io.CloseTCP(); }
        }

        [Fact]
        public void TemperatureOffsetStepsOneChannelOnlyForThermocoupleTypes()
        {
            CIO io = standIn.Open("7018");
            SimModule m = standIn.Sim.Module("7018");
            try
            {
                TemperOffsetCtrl temper = new TemperOffsetCtrl(io, false);
                using (Host(temper))
                {
                    // Two clicks of TN2 give -2 on channel 2 only, shown as -0.20, while channel 1
                    // stays 0.
                    Find<Button>(temper, "TN2").PerformClick();
                    Find<Button>(temper, "TN2").PerformClick();
                    Assert.Equal(new short[] { 0, -2 }, new[] { m.TempOffsetCh[1], m.TempOffsetCh[2] });
                    Assert.Equal("-0.20", Find<TextBox>(temper, "TF2").Text);
                    // Channel 2 gets type 0x08 and the others 0x0F; only the 0x0F channel keeps
                    // its buttons enabled.
                    temper.UpdateCHTemperEnable(true, new byte[] { 0x0F, 0x0F, 0x08, 0x0F, 0x0F, 0x0F, 0x0F, 0x0F });
                    Assert.Equal(new[] { true, false }, new[] { Find<Button>(temper, "TP1").Enabled, Find<Button>(temper, "TP2").Enabled });
                    // Passing false disables the buttons whatever the types.
                    temper.UpdateCHTemperEnable(false, new byte[] { 0x08 });
                    Assert.False(Find<Button>(temper, "TP1").Enabled);
                }
            }
            finally { Array.Clear(m.TempOffsetCh, 0, m.TempOffsetCh.Length); io.CloseTCP(); }
        }

        [Fact]
        public void AIChannelsKeepTheirReadingsTypeChangesAndNames()
        {
            CIO io = standIn.Open("7002");
            SimModule m = standIn.Sim.Module("7002");
            // Port 0 lets the OS pick a free port for a listener that will drop the link.
            TcpListener lost = new TcpListener(IPAddress.Loopback, 0);
            m.Live = false;
            try
            {
                m.AI[1] = 1234;
                // Channel types 0x08 and 0x0D fill the type combo boxes.
                AICtrl ai = new AICtrl(io, false, true, new byte[] { 0x08, 0x0D }, new byte[io.module.aiCh]);
                using (Host(ai))
                {
                    // GetAIStatus gives what the last pass read
                    ai.UpdateAI();
                    float[] f = new float[io.module.aiCh];
                    short format = 0;
                    ai.GetAIStatus(f, new short[io.module.aiCh], new byte[io.module.aiCh], ref format);
                    Assert.Equal(1234f, f[1]);
                    // a type code read cut off by a lost link does not leave later type changes unsent
                    int port = io.tcpPort;
                    lost.Start();
                    io.CloseTCP();
                    io.tcpPort = ((IPEndPoint)lost.LocalEndpoint).Port;
                    io.OpenTCP();
                    Socket peer = lost.AcceptSocket();
                    peer.LingerState = new LingerOption(true, 0);
                    peer.Close();
                    System.Threading.Thread.Sleep(100);
                    ai.GetChTypeCode(0);
                    // The link is moved back to the simulated module's port before the type change
                    // is made.
                    io.CloseTCP();
                    io.tcpPort = port;
                    io.OpenTCP();
                    // Index 1 stands for type 0x0D, the second entry of the types passed in, and
                    // it must reach the module after the failed read.
                    Find<ComboBox>(ai, "TY1").SelectedIndex = 1;
                    Assert.Equal(0x0D, m.AIType[1]);
                }
                // the two channel buttons of a 7016 name their own channels
                io.module.ID = "7016";
                io.module.aiCh = 2;
                AICtrl ai16 = new AICtrl(io, false, false, new byte[] { 0x08 }, new byte[2]);
                Assert.Equal(new[] { "CH:00", "CH:01" }, new[] { Find<RadioButton>(ai16, "RDO_0").Text, Find<RadioButton>(ai16, "RDO_1").Text });
            }
            finally { m.Live = true; m.AIType[1] = 0x08; lost.Stop(); io.CloseTCP(); }
        }

        [Fact]
        public void AOControlOfAnI8KModuleLaysOutUpdatesAndSetsTypesAsCH0()
        {
            CIO io = standIn.Open("7024");
            // Counts exceptions reported through EventCenter; the handler is removed in finally,
            // since the event is static and would keep counting in later tests.
            int errors = 0;
            EventCenter.ExceptionHandler onError = (source, msg) => errors++;
            EventCenter.ExceptionEvent += onError;
            try
            {
                // a module in an I-8K slot: no slew rate, AO value or range columns; the 8028U has battery backup
                io.module.moduleType = 1;
                // Both IDs run the same layout, update and as-CH0 click, and none may report an
                // exception.
                foreach (string id in new[] { "8024", "8028U" })
                {
                    io.module.ID = id;
                    AOCtrl ao = new AOCtrl(io, false, true, new byte[] { 0, 1, 2, 3, 4, 5 });
                    using (Host(ao))
                    {
                        // the readback shows beside the output box
                        Assert.True(Find<Label>(ao, "AOVal0").Right < Find<TextBox>(ao, "txtAO0").Left);
                        ao.UpdateAO();
                        Find<Button>(ao, "btnAsCh0").PerformClick();
                    }
                }
                Assert.Equal(0, errors);
            }
            finally { EventCenter.ExceptionEvent -= onError; io.CloseTCP(); }
        }

        [Fact]
        public void OfflineControlsSendNothingAndShowDefaults()
        {
            // This CIO is never opened, and each control is built with true as the second
            // argument.
            CIO io = new CIO();
            io.module.ID = "7011";
            io.module.aiCh = 1; io.module.diCh = 1; io.module.doCh = 1;
            int errors = 0;
            EventCenter.ExceptionHandler onError = (source, msg) => errors++;
            EventCenter.ExceptionEvent += onError;
            try
            {
                short a = 0, b = 0, c = 0;
                int addr = 0, format = 0, type = 0;
                // hardware and changed start true so the assert below shows the update cleared
                // them.
                bool hardware = true, changed = true;
                new DICtrl(io, true).UpdateAlarmDIO(ref a, ref b, ref c);
                new DILatchCtrl(io, true).UpdateDILatch();
                new DICntCtrl(io, true, false).UpdateCnt();
                // One channel gives a single zero bit when offline.
                Assert.Equal(new short[1], new aiAlarmCtrl(io, true, new byte[] { 0x0F }).UpdateUseTypeCode(new byte[] { 0x0F }));
                DOAlarmCtrl dout = new DOAlarmCtrl(io, true, 1);
                dout.UpdateAlarmDO(new short[1]);
                Assert.Equal("OFF", Find<Label>(dout, "DO0").Text);
                new dipSwCtrl(io, true, 357, 12, Color.Red).UpdateDipSwich(new byte[16], ref addr, ref hardware, ref format, ref type, ref changed);
                Assert.False(hardware || changed);
                mCJCCtrl cjc = new mCJCCtrl(io, true);
                cjc.UpdateCJCTemper(true);
                Assert.Equal("N/A", Find<Label>(cjc, "lbCJCTemper").Text);
                // The LED Set button is disabled offline.
                Assert.False(Find<Button>(new LEDCtrl(io, true), "btnSet").Enabled);
                Assert.Equal(0, errors);
            }
            finally { EventCenter.ExceptionEvent -= onError; }
        }
    }
}
