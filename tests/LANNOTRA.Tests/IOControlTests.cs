using System;
using System.Drawing;
using System.Windows.Forms;
using ModuleSim;
using Xunit;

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

        static T Find<T>(Control c, string name) where T : Control
        {
            return (T)c.Controls.Find(name, true)[0];
        }

        /// <summary>Shows the control on a form, so its buttons take clicks.</summary>
        static Form Host(Control c)
        {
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
                m.DI[0] = true; m.DI[1] = false; m.DO[1] = true;
                DICtrl di = new DICtrl(io, false);
                short newDI = 0, hiDI = 0, lowDI = 0;
                di.UpdateAlarmDIO(ref newDI, ref hiDI, ref lowDI);
                Assert.Equal(1, newDI & 3);
                Assert.Equal(new[] { "ON", "OFF", "ON" }, new[] { Find<Label>(di, "DI0").Text, Find<Label>(di, "DI1").Text, Find<Label>(di, "DO1").Text });
                m.DI[0] = false; m.DI[1] = true;
                di.UpdateAlarmDIO(ref newDI, ref hiDI, ref lowDI);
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
                m.HighLatch[2] = true; m.LowLatch[3] = true;
                DILatchCtrl latch = new DILatchCtrl(io, false);
                using (Host(latch))
                {
                    latch.UpdateDILatch();
                    Assert.Equal(Color.Red, Find<Label>(latch, "LH2").BackColor);
                    Assert.Equal("1", Find<Label>(latch, "LL3").Text);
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
                aiAlarmCtrl alarm = new aiAlarmCtrl(io, false, new byte[] { 8, 8, 8, 8 });
                using (Host(alarm))
                {
                    Find<TextBox>(alarm, "High1").Text = "5.5";
                    Find<TextBox>(alarm, "Low1").Text = "-2.25";
                    Find<Button>(alarm, "Set1").PerformClick();
                    Find<ComboBox>(alarm, "Mode1").SelectedIndex = 2;
                }
                Assert.Equal(new object[] { 5.5f, -2.25f, (byte)2 }, new object[] { m.HighLimit[1], m.LowLimit[1], m.AlarmMode[1] });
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
                m.AlarmMode[0] = 2; m.HighLimit[0] = 5; m.LowLimit[0] = -5;
                m.AI[0] = (short)(8 * m.Scale(0));
                aiAlarmCtrl alarm = new aiAlarmCtrl(io, false, new byte[] { 8 });
                using (Host(alarm))
                {
                    short[] outBit = alarm.UpdateUseTypeCode(new byte[] { 8 });
                    Assert.Equal(new short[] { 1, 0, 0 }, outBit);
                    Assert.Equal(Color.Red, Find<Label>(alarm, "AH0").BackColor);
                    m.AI[0] = 0;
                    Find<Button>(alarm, "Clr0").PerformClick();
                    Assert.False(m.HighAlarm[0]);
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
            try
            {
                DOAlarmCtrl dout = new DOAlarmCtrl(io, false, 3);
                using (Host(dout))
                {
                    Find<CheckBox>(dout, "ckDO1").Checked = true;
                    Assert.True(m.DO[1]);
                    m.DO[2] = true;
                    dout.UpdateAlarmDO(new short[3]);
                    Assert.Equal(new[] { "OFF", "ON", "ON" }, new[] { Find<Label>(dout, "DO0").Text, Find<Label>(dout, "DO1").Text, Find<Label>(dout, "DO2").Text });
                    // bits from the alarm control are shown as given
                    dout.UpdateAlarmDO(new short[] { 1, 0, 0 });
                    Assert.Equal(new[] { "ON", "OFF" }, new[] { Find<Label>(dout, "DO0").Text, Find<Label>(dout, "DO2").Text });
                    Assert.False(m.DO[0]);
                }
            }
            finally { m.DO[1] = m.DO[2] = false; io.CloseTCP(); }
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
                    Find<Button>(temper, "TN2").PerformClick();
                    Find<Button>(temper, "TN2").PerformClick();
                    Assert.Equal(new short[] { 0, -2 }, new[] { m.TempOffsetCh[1], m.TempOffsetCh[2] });
                    Assert.Equal("-0.20", Find<TextBox>(temper, "TF2").Text);
                    temper.UpdateCHTemperEnable(true, new byte[] { 0x0F, 0x0F, 0x08, 0x0F, 0x0F, 0x0F, 0x0F, 0x0F });
                    Assert.Equal(new[] { true, false }, new[] { Find<Button>(temper, "TP1").Enabled, Find<Button>(temper, "TP2").Enabled });
                    temper.UpdateCHTemperEnable(false, new byte[] { 0x08 });
                    Assert.False(Find<Button>(temper, "TP1").Enabled);
                }
            }
            finally { Array.Clear(m.TempOffsetCh, 0, m.TempOffsetCh.Length); io.CloseTCP(); }
        }

    }
}
