/*
 * Opens the WiFiLogger plug-in's windows for several module IDs against SimModules from the
 * StandIn fixture, then checks readings, alarm limits, DO, offsets and device settings. Reset
 * writes fixed readings chosen by channel kind, and Open connects a CIO and rewrites its module ID
 * to the mapped form. The window is then shown either through Utility.LoadIO or directly by
 * Window. Drive owns the control flow. A Timer activates the newest WiFiLogger form, waits for the
 * humidity box to fill or 10 s to pass, runs the test's job inside the form's own loop, keeps any
 * exception and clicks Exit. After open returns, Drive restores Live, closes leftover forms and
 * rethrows the job's failure.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using ModuleSim;
using Xunit;

namespace LANNOTRA.Tests
{
    /// <summary>
    /// The Wi-Fi logger windows of part 011 (frmDL302, frmCL204, frmDL10) against the stand-in.
    /// </summary>
    [Collection("stand-in")]
    public class WiFiLoggerTests
    {
        /// <summary>
        /// Resolved from the test's BaseDirectory. The plug-in test instead builds its path from
        /// Platform.GetAppPath and the module's moduleDLL.
        /// </summary>
        static readonly string LibPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "system", "ioLib", "WiFiLogger.dll");
        // fixed readings per channel kind (Modbus counts: gases x1, the rest x100)
        static readonly string[] Kinds = { "CO", "CO2", "HCHO", "TVOC", "RH", "TC", "TF", "DC", "DF" };
        /// <summary>
        /// Counts runs parallel to Kinds by index. Reset finds a channel's kind in Kinds and writes
        /// the count at the same index, so an "RH" channel gets 4567 and is expected to show
        /// "45.67". A kind missing from Kinds gives index -1, and Reset throws.
        /// </summary>
        static readonly short[] Counts = { 7, 812, 64, 310, 4567, 2345, 7421, 1100, 5180 };

        /// <summary>
        /// The shared fixture, used by Reset to reach the simulated modules and by Open to connect
        /// to them.
        /// </summary>
        readonly StandIn standIn;

        public WiFiLoggerTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>A click as a user makes it: on the control's tab page, brought to front first.</summary>
        static void Click(Form form, string name)
        {
            Control c = Find<Control>(form, name);
            // Walks every ancestor and selects each enclosing TabPage. With nested tab controls,
            // each one shows the page that holds the control before the click.
            for (Control p = c.Parent; p != null; p = p.Parent)
                if (p is TabPage)
                    ((TabControl)p.Parent).SelectedTab = (TabPage)p;
            // Calls the protected OnClick through reflection. This lets check boxes and radio
            // buttons be clicked as well as buttons.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>The stand-in module with fixed readings, no alarm, DO off and zero offsets.</summary>
        SimModule Reset(string id)
        {
            SimModule m = standIn.Sim.Module(id);
            // All values are written under a lock on the module object, so any code locking the
            // same object sees them as one change.
            lock (m)
            {
                m.Live = false;
                for (int ch = 0; ch < m.AICh; ch++)
                {
                    m.AI[ch] = Counts[Array.IndexOf(Kinds, m.Kinds[ch])];
                    m.AlarmMode[ch] = 0;
                    // Limits differ per channel: high is 1000 + ch and low is -ch. Channel 2
                    // therefore gets 1002 and -2, which the DL302 alarm test reads back.
                    m.HighLimit[ch] = 1000 + ch;
                    m.LowLimit[ch] = -ch;
                    m.HighAlarm[ch] = m.LowAlarm[ch] = false;
                }
                m.DO[0] = false;
                m.HumidOffset = m.TempOffset = m.HCHOOffset = m.TVOCOffset = 0;
            }
            return m;
        }

        /// <summary>The module as Form1 hands it to the plug-in: connected, its ID mapped as a row click maps it.</summary>
        CIO Open(SimModule m, string mappedId)
        {
            CIO io = standIn.Open(m.ID);
            // Overwritten after connecting, so the window sees, for example, "DL302WF" for module
            // "DL-302-WF". The moduleClass and moduleDLL used later are read from the same
            // io.module.
            io.module.ID = mappedId;
            return io;
        }

        /// <summary>
        /// Runs job inside the window's own monitor loop once a pass has shown the humidity, then
        /// clicks Exit, which ends the loop and closes the window. The window is the one open(...)
        /// shows, modal (the plug-in) or not.
        /// </summary>
        void Drive(SimModule m, Action open, Action<Form> job)
        {
            Exception failure = null;
            bool ran = false, activated = false;
            Stopwatch clock = Stopwatch.StartNew();
            // Ticks every 100 ms, and only while open() is pumping messages, either in a modal
            // loop or in Window's DoEvents loop.
            Timer step = new Timer { Interval = 100 };
            step.Tick += (s, e) =>
            {
                // Picks the most recently opened form whose type comes from the WiFiLogger
                // assembly, matched by assembly name rather than by type.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Assembly.GetName().Name == "WiFiLogger");
                // Xvfb has no window manager to activate the window (which starts its loop): do it as one would
                if (form != null && !activated)
                {
                    activated = true;
                    typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
                }
                // Since || binds looser than &&, the handler returns while there is no form, or
                // while txtAIHumid is still empty and under 10 s have passed. After 10 s the job
                // runs anyway and fails on its own asserts instead of hanging.
                if (form == null || Find<TextBox>(form, "txtAIHumid").Text == "" && clock.ElapsedMilliseconds < 10000)
                    return;
                // Stopping before the job keeps a later tick from running it a second time.
                step.Stop();
                ran = true;
                // An exception thrown in a Timer handler would not reach the test through open(),
                // so it is stored here and rethrown after cleanup.
                try { job(form); }
                catch (Exception ex) { failure = ex; }
                // Exit is clicked even after a failed job, so the window closes and open() can
                // return.
                Find<Button>(form, "btnExit").PerformClick();
            };
            try
            {
                step.Start();
                open();
            }
            finally
            {
                step.Dispose();
                m.Live = true;
                // OpenForms is copied with ToList first, because closing a form changes that
                // collection during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.GetType().Assembly.GetName().Name == "WiFiLogger")
                        f.Close();
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
            // ran stays false if no WiFiLogger form appeared before open() returned.
            Assert.True(ran);
        }

        /// <summary>The window itself, shown non-modally; pumps messages until it has closed.</summary>
        void Window(SimModule m, string mappedId, Action<Form> job)
        {
            CIO io = Open(m, mappedId);
            // The form type is "frm" plus moduleClass, built with (io, false) as constructor
            // arguments.
            Form window = (Form)Activator.CreateInstance(Assembly.LoadFrom(LibPath).GetType("LANNOTRA.frm" + io.module.moduleClass), io, false);
            Drive(m, () =>
            {
                Stopwatch clock = Stopwatch.StartNew();
                window.Show();
                // Pumps messages until the window is disposed, which happens when Drive clicks
                // Exit, or until 20 s have passed.
                while (!window.IsDisposed && clock.ElapsedMilliseconds < 20000)
                    Application.DoEvents();
            }, job);
            io.CloseTCP();
        }

        [Theory]
        [InlineData("DL-301-WF", "DL301WF")]
        [InlineData("DL-302-WF", "DL302WF")]
        [InlineData("DL-303-WF", "DL303WF")]
        [InlineData("CL-202-WF", "CL202WF")]
        [InlineData("CL204", "CL204")]
        [InlineData("CL207", "CL207")]
        [InlineData("CL208", "CL208")]
        [InlineData("DL10", "DL10")]
        public void PluginOpensItsWindowAndShowsReadings(string id, string mappedId)
        {
            SimModule m = Reset(id);
            CIO io = Open(m, mappedId);
            // Goes through Utility.LoadIO as the host does, so the job also asserts that the form
            // is modal.
            Drive(m, () => Utility.LoadIO(Platform.GetAppPath() + @"\system\ioLib\" + io.module.moduleDLL + ".dll", io, false), form =>
            {
                Assert.Equal("frm" + io.module.moduleClass, form.GetType().Name);
                Assert.True(form.Modal);
                Assert.StartsWith(mappedId + " Firmware[", form.Text);
                // Humidity and temperature counts are divided by 100, so 4567 becomes "45.67" and
                // 2345 becomes "23.45". The dew box follows the same rule, 1100 becoming "11.00",
                // and is not checked for DL10.
                Assert.Equal(new[] { "45.67", "23.45" }, new[] { Find<TextBox>(form, "txtAIHumid").Text, Find<TextBox>(form, "txtAITemp").Text });
                if (mappedId != "DL10")
                    Assert.Equal("11.00", Find<TextBox>(form, "txtAIDew").Text);
                string[] gases = { "txtAICO", "txtAICO2", "txtAIHCHO", "txtAITVOC" };
                // Gas boxes are checked only for kinds the module has, and they show the count
                // unscaled, so CO2 812 reads "812".
                for (int k = 0; k < gases.Length; k++)
                    if (m.Kinds.Contains(Kinds[k]))
                        Assert.Equal(Counts[k].ToString(), Find<TextBox>(form, gases[k]).Text);
            });
            io.CloseTCP();
        }

        [Fact]
        public void DL302AlarmShowsAndSetsTheCelsiusChannels()
        {
            SimModule m = Reset("DL-302-WF");
            // Channel 0 starts in mode 2 with its mode box cleared. The set must leave it at 2.
            m.AlarmMode[0] = 2;
            Window(m, "DL302WF", form =>
            {
                Assert.Equal(new[] { "1002", "-2" }, new[] { Find<TextBox>(form, "txtHLimitTemp").Text, Find<TextBox>(form, "txtLLimitTemp").Text });
                Find<ComboBox>(form, "cboModeTemp").SelectedIndex = 1;
                Find<TextBox>(form, "txtHLimitTemp").Text = "30";
                Find<TextBox>(form, "txtLLimitTemp").Text = "10.5";
                // a mode that could not be read (no choice shown) is left as the module has it
                Find<ComboBox>(form, "cboModeCO2").SelectedIndex = -1;
                Click(form, "btnSetAlarm");
                // Expected results: channel 2, the °C channel, takes mode 1 and limits 30 and
                // 10.5. Channel 3, the °F channel, keeps mode 0 and high limit 1003. Channel 0
                // keeps mode 2.
                Assert.Equal(new object[] { (byte)1, 30f, 10.5f, (byte)0, 1003f, (byte)2 }, new object[] { m.AlarmMode[2], m.HighLimit[2], m.LowLimit[2], m.AlarmMode[3], m.HighLimit[3], m.AlarmMode[0] });
                Assert.False(Find<Panel>(form, "panelDO").Enabled);
                // the °F view shows and sets the °F channel's limits
                Click(form, "rdoF");
                // After rdoF the boxes show channel 3's limit, 1003. Setting again writes channel
                // 3 and leaves channel 2's 30 in place.
                Assert.Equal("1003", Find<TextBox>(form, "txtHLimitTemp").Text);
                Click(form, "btnSetAlarm");
                Assert.Equal(new[] { 30f, 1003f }, new[] { m.HighLimit[2], m.HighLimit[3] });
            });
        }

        [Fact]
        public void DL302ClearsALatchedAlarm()
        {
            SimModule m = Reset("DL-302-WF");
            m.AlarmMode[1] = 2;
            m.HighAlarm[1] = true;
            Window(m, "DL302WF", form =>
            {
                // A latched high alarm on channel 1 must colour its label red before the clear is
                // clicked.
                Assert.Equal(System.Drawing.Color.Red, Find<Label>(form, "lbHAlarmHumid").BackColor);
                Click(form, "btnHClearHumid");
                Assert.False(m.HighAlarm[1]);
            });
        }

        /// <summary>Switches DO0 on and saves it as power-on value, then off as safe value; each save keeps the other.</summary>
        static void SwitchDOAndSave(Form form, SimModule m, string doBox)
        {
            // Starting from PowerOnDO 0 and SafeDO 1, switching on and saving gives (1, 1).
            // Switching off and saving as safe value gives (1, 0), so each button writes only its
            // own value.
            m.PowerOnDO = 0;
            m.SafeDO = 1;
            Click(form, doBox);
            Assert.True(m.DO[0]);
            Click(form, "btnPowerOn");
            Assert.Equal(new[] { 1, 1 }, new int[] { m.PowerOnDO, m.SafeDO });
            Click(form, doBox);
            Assert.False(m.DO[0]);
            Click(form, "btnSafeValue");
            Assert.Equal(new[] { 1, 0 }, new int[] { m.PowerOnDO, m.SafeDO });
        }

        [Fact]
        public void DL302SwitchesDOAndSavesPowerOnAndSafeValues()
        {
            SimModule m = Reset("DL-302-WF");
            Window(m, "DL302WF", form => SwitchDOAndSave(form, m, "cKDO0"));
        }

        [Fact]
        public void DL302StepsOffsetsWithoutChangingTheUnit()
        {
            SimModule m = Reset("DL-302-WF");
            Window(m, "DL302WF", form =>
            {
                // rdo1th picks a step of 0.1 and must leave the unit on °C. One step up gives 0.1,
                // shown as "0.10". rdo1 picks whole steps, so one step down on humidity gives -1.
                Click(form, "rdo1th");
                Assert.True(Find<RadioButton>(form, "rdoC").Checked);
                Click(form, "btnTemperatureUp");
                Assert.Equal(0.1f, m.TempOffset);
                Assert.Equal("0.10", Find<TextBox>(form, "txtTemperatureOffset").Text);
                Click(form, "rdo1");
                Click(form, "btnHumidityDown");
                Assert.Equal(-1f, m.HumidOffset);
                // an empty box (its read failed) steps from zero
                Find<TextBox>(form, "txtHumidityOffset").Text = "";
                Click(form, "btnHumidityUp");
                Assert.Equal(1f, m.HumidOffset);
            });
        }

        [Fact]
        public void DL302AppliesBacklightBuzzerAndBaseline()
        {
            SimModule m = Reset("DL-302-WF");
            Window(m, "DL302WF", form =>
            {
                // The first btnEdit click opens editing and the second applies it. Backlight 200,
                // buzzer 30 s and baseline on must reach the module as 200, 30 and 1.
                Click(form, "btnEdit");
                Find<TrackBar>(form, "trkBackLight").Value = 200;
                Find<TrackBar>(form, "trkBuzzer").Value = 30;
                Find<CheckBox>(form, "ckBaseLine").Checked = true;
                Click(form, "btnEdit");
                Assert.Equal(new[] { 200, 30, 1 }, new int[] { m.Backlight, m.BuzzerSec, m.AutoBaseline });
                Assert.Equal("30", Find<TextBox>(form, "txtBuzzer").Text);
            });
        }

        [Fact]
        public void DL303AppliesWiFiSettings()
        {
            SimModule m = Reset("DL-303-WF");
            Window(m, "DL303WF", form =>
            {
                Find<TextBox>(form, "txtSSID").Text = "plant-3";
                // The security choice reaches the module as its list index, 2.
                Find<ComboBox>(form, "cboSecurity").SelectedIndex = 2;
                Click(form, "btnSetting");
                Assert.Equal("plant-3", m.SSID);
                Assert.Equal(2, m.Security);
            });
        }

        [Fact]
        public void CL204SetsAlarmAndBuzzerEnable()
        {
            SimModule m = Reset("CL204");
            // BuzzerMask starts at 0. On CL204, checking ckHTVOC and setting must give a mask of
            // 2, while on CL208 the same steps give 1.
            m.BuzzerMask = 0;
            Window(m, "CL204", form =>
            {
                // On CL204 the °C temperature is channel 3 (1003) and the °F one is channel 4
                // (1004). HCHO's mode and high limit land on channel 0.
                Assert.Equal("1003", Find<TextBox>(form, "txtHLimitTemp").Text);
                Find<ComboBox>(form, "cboModeHCHO").SelectedIndex = 2;
                Find<TextBox>(form, "txtHLimitHCHO").Text = "100";
                Find<CheckBox>(form, "ckHTVOC").Checked = true;
                Click(form, "btnSetAlarm");
                Assert.Equal(new object[] { (byte)2, 100f, 2 }, new object[] { m.AlarmMode[0], m.HighLimit[0], (int)m.BuzzerMask });
                // the °F view shows and sets the °F channel's limits
                Click(form, "rdoF");
                Assert.Equal("1004", Find<TextBox>(form, "txtHLimitTemp").Text);
                Click(form, "btnSetAlarm");
                Assert.Equal(new[] { 1003f, 1004f }, new[] { m.HighLimit[3], m.HighLimit[4] });
            });
        }

        [Fact]
        public void CL208SetsTheTVOCBuzzerEnableOnItsChannel()
        {
            SimModule m = Reset("CL208");
            m.BuzzerMask = 0;
            Window(m, "CL208", form =>
            {
                Find<CheckBox>(form, "ckHTVOC").Checked = true;
                Click(form, "btnSetAlarm");
                Assert.Equal(1, (int)m.BuzzerMask);
                Assert.True(Find<CheckBox>(form, "ckHTVOC").Checked);
            });
        }

        [Fact]
        public void CL204ClearsTheTVOCLatch()
        {
            SimModule m = Reset("CL204");
            m.AlarmMode[1] = 2;
            m.HighAlarm[1] = true;
            Window(m, "CL204", form =>
            {
                Assert.Equal(System.Drawing.Color.Red, Find<Label>(form, "lbHAlarmTVOC").BackColor);
                Click(form, "btnHClearTVOC");
                Assert.False(m.HighAlarm[1]);
            });
        }

        [Fact]
        public void CL207SwitchesDOAndSavesPowerOnAndSafeValues()
        {
            SimModule m = Reset("CL207");
            Window(m, "CL207", form => SwitchDOAndSave(form, m, "cKDO"));
        }

        [Fact]
        public void CL204StepsTheHCHOOffsetByATenth()
        {
            SimModule m = Reset("CL204");
            Window(m, "CL204", form =>
            {
                Click(form, "rdo1th");
                Assert.True(Find<RadioButton>(form, "rdoC").Checked);
                Click(form, "btnHCHO_Up_Offset");
                Click(form, "btnHCHO_Up_Offset");
                // Two steps of 0.1 are compared to four decimal places, since the float sum is not
                // exact. This window shows one decimal, "0.2".
                Assert.Equal(0.2f, m.HCHOOffset, 4);
                Assert.Equal("0.2", Find<TextBox>(form, "txtHCHOOffset").Text);
            });
        }

        [Fact]
        public void CL208AppliesTheBuzzerTime()
        {
            SimModule m = Reset("CL208");
            Window(m, "CL208", form =>
            {
                Click(form, "btnEdit");
                // With buzzer choice 0, the typed 40 is stored. Choice 1 stores 251 without using
                // the box.
                Find<ComboBox>(form, "cboBuzzer").SelectedIndex = 0;
                Find<TextBox>(form, "txtBuzzer").Text = "40";
                Click(form, "btnEdit");
                Assert.Equal(40, m.BuzzerSec);
                Click(form, "btnEdit");
                Find<ComboBox>(form, "cboBuzzer").SelectedIndex = 1;
                Click(form, "btnEdit");
                Assert.Equal(251, m.BuzzerSec);
            });
        }

        [Fact]
        public void DL10StepsTheTemperatureOffset()
        {
            SimModule m = Reset("DL10");
            Window(m, "DL10", form =>
            {
                // A single step here moves the offset by 1, shown as "1.00". From an empty box,
                // stepping down gives 0 - 1 = -1.
                Click(form, "btnTemperatureUp");
                Assert.Equal(1f, m.TempOffset);
                Assert.Equal("1.00", Find<TextBox>(form, "txtTemperatureOffset").Text);
                // an empty box (its read failed) steps from zero
                Find<TextBox>(form, "txtTemperatureOffset").Text = "";
                Click(form, "btnTemperatureDown");
                Assert.Equal(-1f, m.TempOffset);
            });
        }
    }
}
