/*
 * Drives the frmAI_VC window from AI_VC.dll against the SimModule objects in standIn.Sim, one test
 * per feature: tabs and readings, data format and type code, channel enable and type, alarm
 * limits, DI counter clear, AO write and event log save. Each test seeds or watches a module and
 * hands Run a list of steps. Run creates the window by reflection and waits until the window's own
 * monitor loop is running. It then runs one step per tick of a private timer and finally clicks
 * Exit. Most tests put back, in a finally block, the module fields they changed, because the
 * collection shares the module between tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ModuleSim;
using Xunit;
using static LANNOTRA.Tests.WindowDriver;

namespace LANNOTRA.Tests
{
    /// <summary>
    /// The AI window (AI_VC, frmAI_VC) for the shipped IDs, shown over the stand-in and driven
    /// through its controls while its monitor loop runs.
    /// </summary>
    [Collection("stand-in")]
    public class AIWindowTests
    {
        /// <summary>
        /// Fixture shared by the collection: Sim holds the simulated modules, and Open(id) returns
        /// the CIO that the window is built on.
        /// </summary>
        readonly StandIn standIn;

        /// <summary>
        /// xUnit supplies the collection's single StandIn instance here.
        /// </summary>
        public AIWindowTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Shows the window non-modally and activates it (Xvfb has no window manager to do it), so
        /// its timer starts the monitor loop. Inside that loop, once a pass is done, runs one step
        /// per timer tick, then presses Exit; returns when the loop has ended and the window is gone.
        /// </summary>
        void Run(string id, bool debug, params Action<Form>[] steps)
        {
            // Each call opens a fresh CIO for the ID; the CIO overload closes its TCP connection
            // at the end.
            Run(standIn.Open(id), debug, steps);
        }

        void Run(CIO io, bool debug, params Action<Form>[] steps)
        {
            // ifDebug is a short flag, so the bool becomes 1 or 0, and it is set before the window
            // is constructed from this CIO.
            io.ifDebug = (short)(debug ? 1 : 0);
            // The plug-in is loaded by path from the app's system\ioLib folder, and the window
            // type is taken by its full name.
            Type type = Assembly.LoadFrom(Platform.GetAppPath() + @"\system\ioLib\AI_VC.dll").GetType("LANNOTRA.frmAI_VC");
            // The window's constructor takes the CIO and a bool; the test always passes false.
            Form w = (Form)Activator.CreateInstance(type, io, false);
            // timer1 is the window's private timer, read by reflection; the test's own timer ticks
            // every 300 ms and does all the driving.
            Timer monitor = Field<Timer>(w, "timer1"), timer = new Timer { Interval = 300 };
            Exception failure = null;
            // next starts at -1, so the first tick that passes the gate only moves it to 0. With
            // one step, three ready ticks follow: a warm-up, the step, then a tick that sees next
            // past the end and clicks Exit. ticks counts only the ticks spent waiting at the gate.
            int next = -1, ticks = 0;
            // The dialog check runs on every tick, before the gate. The list is copied with ToList
            // because closing a form changes Application.OpenForms during the loop.
            timer.Tick += (s, e) =>
            {
                // A message box the steps do not expect fails the test instead of waiting for a click.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Assembly == typeof(Form).Assembly).ToList())
                {
                    // Only the first failure is kept; the dialog's title and control texts go into
                    // its message.
                    failure = failure ?? new Exception("Unexpected message: " + f.Text + " " + string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)));
                    f.Close();
                    // Setting next to steps.Length skips the remaining steps, so the next pass
                    // through the check below clicks Exit.
                    next = steps.Length;
                }
                // the loop runs once the Activated handler has started it and its timer has fired
                if ((!Field<bool>(w, "runFlag") || monitor.Enabled) && ++ticks < 50) return;
                try
                {
                    // Steps run from inside the window's monitor loop, between its passes, so the
                    // window sees their effect on its next pass.
                    if (next >= 0 && next < steps.Length) steps[next](w);
                }
                catch (Exception ex) { failure = ex; next = steps.Length; }
                // The window closes once every step has run and one more tick has passed, or after
                // 50 waiting ticks if the loop never started.
                if (++next > steps.Length || ticks >= 50)
                {
                    // Both timers stop before Exit, so no further tick of either one acts on the
                    // closing window.
                    timer.Stop();
                    monitor.Stop();
                    Find<Button>(w, "btnExit").PerformClick();
                }
            };
            timer.Start();
            try
            {
                w.Show();
                // OnActivated is protected and is called through reflection. It raises the
                // Activated handler, which starts the monitor loop.
                typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(w, new object[] { EventArgs.Empty });
                while (!w.IsDisposed) Application.DoEvents();
            }
            finally { timer.Dispose(); io.CloseTCP(); }
            // The failure is thrown only after the timer is disposed and the connection is closed,
            // so a failing test leaves nothing running.
            if (failure != null) throw failure;
            // runFlag back to false shows that Exit ended the monitor loop.
            Assert.False(Field<bool>(w, "runFlag"));
        }

        static void Select(ComboBox cbo, string prefix)
        {
            // Items are cast to string and the first item starting with the prefix is selected. If
            // none matches, FindIndex gives -1, which clears the selection.
            cbo.SelectedIndex = cbo.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith(prefix));
        }

        /// <summary>
        /// With AI0 = 1234 and AI3 = -2500, the expected labels show the raw value padded to five
        /// digits, then in brackets the same value divided by 1000: "+1.234" and "-2.5".
        /// </summary>
        [Theory]
        [InlineData("7017", "C104", "Configuration,AI,About")]
        [InlineData("7002", "B401", "Configuration,AI,DO/Alarm,DI,Host WDT,About")]
        [InlineData("XV310", "A201", "Configuration,AI,AO,DO,DI,About")]
        public void WindowOpensWithItsTabsAndReadsTheAIValues(string id, string firmware, string tabs)
        {
            SimModule m = standIn.Sim.Module(id);
            // Live is switched off before seeding, and the steps expect the seeded values back
            // unchanged; the finally switches it on again.
            m.Live = false;
            m.AI[0] = 1234; m.AI[3] = -2500;
            try
            {
                Run(id, false, w =>
                {
                    Assert.Equal(id + " Firmware[" + firmware + "]", w.Text);
                    Assert.Equal(tabs, string.Join(",", Find<TabControl>(w, "tabAI").TabPages.Cast<TabPage>().Select(t => t.Text)));
                    Control ai = ShowTab(w, "tbAI");
                    Assert.Equal("01234 [+1.234]", Find<Label>(ai, "AI0").Text);
                    Assert.Equal("-02500 [-2.5]", Find<Label>(ai, "AI3").Text);
                });
            }
            finally { m.Live = true; }
        }

        /// <summary>
        /// All eight channel type codes are set to 0x07, and only this CIO's module ID is renamed
        /// to 7017HL. The window must still show the About tab and offer exactly two data formats.
        /// </summary>
        [Fact]
        public void AnAIOnlyModuleKeepsItsAboutTabAndFormats()
        {
            SimModule m = standIn.Sim.Module("7017");
            // The type codes are cloned so the finally can copy the originals back over the array
            // in place.
            byte[] types = (byte[])m.AIType.Clone();
            for (int ch = 0; ch < 8; ch++) m.AIType[ch] = 0x07;
            CIO io = standIn.Open("7017");
            io.module.ID = "7017HL";
            try
            {
                Run(io, false, w =>
                {
                    Assert.Equal("Configuration,AI,About", string.Join(",", Find<TabControl>(w, "tabAI").TabPages.Cast<TabPage>().Select(t => t.Text)));
                    Assert.Equal(2, Find<ComboBox>(w, "cboDataFormat").Items.Count);
                });
            }
            finally { types.CopyTo(m.AIType, 0); }
        }

        /// <summary>
        /// After Apply, the low two bits of FF must be 2 and TT must be 0x0D. On the next pass AI0
        /// must start with "04D2 ", which is 1234 written in hex.
        /// </summary>
        [Fact]
        public void ApplyWritesTheDataFormatAndTypeCode()
        {
            SimModule m = standIn.Sim.Module("7017");
            m.Live = false;
            m.AI[0] = 1234;
            try
            {
                Run("7017", false, w =>
                {
                    Select(Find<ComboBox>(w, "cboDataFormat"), "2's");
                    Select(Find<ComboBox>(w, "cboTypeCode"), "[0D]");
                    Find<Button>(w, "btnSetting").PerformClick();
                    Assert.Equal(2, m.FF & 3);
                    Assert.Equal(0x0D, m.TT);
                },
                w => Assert.StartsWith("04D2 ", Find<Label>(ShowTab(w, "tbAI"), "AI0").Text));
            }
            finally { m.Live = true; m.FF = 0; m.TT = 0x08; }
        }

        /// <summary>
        /// Unchecking channel 3 clears bit 3 of the mask: 0xFF with 0x08 removed gives 0xF7. The
        /// second step checks that the box stays unchecked after a refresh.
        /// </summary>
        [Fact]
        public void ChannelEnableChangesTheModule()
        {
            SimModule m = standIn.Sim.Module("7017");
            try
            {
                Run("7017", false, w =>
                {
                    Find<CheckBox>(ShowTab(w, "tbAI"), "Sel_CH3").CheckState = CheckState.Unchecked;
                    Assert.Equal(0xF7u, m.EnableMask);
                },
                w => Assert.False(Find<CheckBox>(w, "Sel_CH3").Checked));
            }
            finally { m.EnableMask = 0xFF; }
        }

        [Fact]
        public void ChannelTypeCodeChangesTheModule()
        {
            SimModule m = standIn.Sim.Module("7002");
            try
            {
                Run("7002", false, w =>
                {
                    // The TY1 combo on the AI tab sets the type code of channel 1 only.
                    Select(Find<ComboBox>(ShowTab(w, "tbAI"), "TY1"), "[0D]");
                    Assert.Equal(0x0D, m.AIType[1]);
                },
                w => Assert.StartsWith("[0D]", Find<ComboBox>(w, "TY1").Text));
            }
            finally { m.AIType[1] = 0x08; }
        }

        /// <summary>
        /// The limit text boxes are parsed as floats: "5.5" and "-5" must arrive as 5.5f and -5f.
        /// </summary>
        [Fact]
        public void AlarmLimitsAreSetOnTheModule()
        {
            SimModule m = standIn.Sim.Module("7002");
            try
            {
                Run("7002", false, w =>
                {
                    Control alarm = ShowTab(w, "tabAlarm");
                    Find<TextBox>(alarm, "High0").Text = "5.5";
                    Find<TextBox>(alarm, "Low0").Text = "-5";
                    Find<Button>(alarm, "Set0").PerformClick();
                    Assert.Equal(new[] { 5.5f, -5f }, new[] { m.HighLimit[0], m.LowLimit[0] });
                });
            }
            finally { m.HighLimit[0] = m.LowLimit[0] = 0; }
        }

        /// <summary>
        /// The counter labels and buttons live in the control held by the diCnt field, so they are
        /// looked up there instead of on the form.
        /// </summary>
        [Fact]
        public void DICounterClearClearsTheModuleCounter()
        {
            SimModule m = standIn.Sim.Module("7002");
            m.Live = false;
            m.Counter[2] = 77;
            try
            {
                Run("7002", false, w =>
                {
                    Control cnt = Field<Control>(w, "diCnt");
                    ShowTab(w, "tbDI");
                    // Live is off, so the seeded count of 77 must be shown as is before Clr2
                    // resets it to 0.
                    Assert.Equal("77", Find<Label>(cnt, "Cnt2").Text);
                    Find<Button>(cnt, "Clr2").PerformClick();
                    Assert.Equal(0u, m.Counter[2]);
                },
                w => Assert.Equal("0", Find<Label>(Field<Control>(w, "diCnt"), "Cnt2").Text));
            }
            finally { m.Live = true; }
        }

        [Fact]
        public void AOWriteChangesTheModule()
        {
            SimModule m = standIn.Sim.Module("XV310");
            try
            {
                Run("XV310", false, w =>
                {
                    Control ao = ShowTab(w, "tbAO");
                    Find<TextBox>(ao, "txtAO1").Text = "5000";
                    Find<Button>(ao, "AO1").PerformClick();
                    Assert.Equal(5000, m.AO[1]);
                });
            }
            finally { m.AO[1] = 0; }
        }

        /// <summary>
        /// The log path is redirected to a new temp folder, so Single finds exactly one 7017_Log_
        /// file. Run is called with debug on. Unchecking channel 3 must produce an event, and the
        /// saved file must contain "SetChannelStatus".
        /// </summary>
        [Fact]
        public void EventLogIsSaved()
        {
            SimModule m = standIn.Sim.Module("7017");
            string saved = Document.logPath, dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "aivc" + Guid.NewGuid().ToString("N"))).FullName;
            Document.logPath = dir + "\\";
            try
            {
                Run("7017", true, w =>
                {
                    Find<CheckBox>(ShowTab(w, "tbEvent"), "ckLogOption").Checked = true;
                    Find<CheckBox>(w, "Sel_CH3").CheckState = CheckState.Unchecked;
                    Assert.NotEmpty(Find<ListBox>(w, "lstEvent").Items);
                    Find<Button>(w, "btnSaveEvent").PerformClick();
                    Assert.Contains("SetChannelStatus", File.ReadAllText(Directory.GetFiles(dir, "7017_Log_*").Single()));
                });
            }
            finally { m.EnableMask = 0xFF; Document.logPath = saved; Directory.Delete(dir, true); }
        }
    }
}
