/*
 * Opens the UI_Thermo window from Thermo.dll on simulated 7018, 7011 and 7019 modules and drives
 * its controls step by step. The constructor puts those three modules back to type 0x0F with zero
 * offsets, limits and alarms before every test, because the collection fixture is shared. Run
 * builds and shows the window, then runs the steps from a WinForms timer while pumping messages. A
 * step starts only when the window's runFlag is set and at least 500 ms have passed since the
 * previous step; after the last step, Exit is pressed. A stray message box, a step exception or 60
 * seconds ends the run, and the failure is thrown after the window is closed.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ModuleSim;
using Xunit;
using static LANNOTRA.Tests.WindowDriver;

namespace LANNOTRA.Tests
{
    /// <summary>
    /// The thermocouple window (UI_Thermo from the Thermo library) on each shipped module ID, driven
    /// through its controls against the stand-in.
    /// </summary>
    [Collection("stand-in")]
    public class ThermoWindowTests
    {
        readonly StandIn standIn;
        // what a test changes in the module as the search reports it, before its window is built
        Action<CIO> reported = io => { };

        public ThermoWindowTests(StandIn standIn)
        {
            this.standIn = standIn;
            foreach (string id in new[] { "7018", "7011", "7019" })
            {
                SimModule m = standIn.Sim.Module(id);
                m.Live = true;
                m.TT = 0x0F;
                m.FF = 0;
                for (int ch = 0; ch < SimModule.MaxCh; ch++)
                {
                    m.AIType[ch] = 0x0F;
                    m.CJCOffset[ch] = m.TempOffsetCh[ch] = 0;
                    m.AlarmMode[ch] = 0;
                    m.HighLimit[ch] = m.LowLimit[ch] = 0;
                    m.HighAlarm[ch] = m.LowAlarm[ch] = m.DO[ch] = false;
                }
            }
        }

        /// <summary>
        /// Builds the window from the module's library, shows it and activates it (Xvfb has no
        /// window manager to), then runs one step per tick of a test timer once the window's monitor
        /// loop has made a pass (and again between steps), and presses Exit after the last.
        /// </summary>
        void Run(string id, params Action<Form>[] steps)
        {
            CIO io = standIn.Open(id);
            reported(io);
            // The window type is loaded by name from the plugin DLL and built with the CIO and
            // false, so it gets the connection exactly as the search would report it.
            Type type = Assembly.LoadFrom(Platform.GetAppPath() + @"\system\ioLib\Thermo.dll").GetType("LANNOTRA.UI_Thermo");
            Form w = (Form)Activator.CreateInstance(type, io, false);
            Exception failure = null;
            int next = 0;
            bool inStep = false;
            long stepEnd = 0;
            Stopwatch clock = Stopwatch.StartNew();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                // a message box the steps do not expect fails the test instead of waiting for a click
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != w && f.GetType().Assembly == typeof(Form).Assembly).ToList())
                {
                    failure = failure ?? new Exception("Unexpected message: " + string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)));
                    f.Close();
                }
                if (clock.Elapsed.TotalSeconds > 60)
                {
                    failure = failure ?? new TimeoutException(id + " window still open");
                    w.Close();
                }
                // the loop makes passes between steps (a tick due during a step fires right after it)
                if (inStep || w.IsDisposed || !Field<bool>(w, "runFlag") || clock.ElapsedMilliseconds - stepEnd < 500)
                    return;
                inStep = true;
                try
                {
                    if (next < steps.Length) steps[next](w);
                    else Find<Button>(w, "btnExit").PerformClick();
                    next++;
                }
                catch (Exception ex) { failure = ex; next = steps.Length; }
                inStep = false;
                stepEnd = clock.ElapsedMilliseconds;
            };
            try
            {
                w.Show();
                // Show does not activate the window here, so OnActivated is called through
                // reflection to run the window's activation handling.
                typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(w, new object[] { EventArgs.Empty });
                timer.Start();
                // Pumps messages until the window is disposed. The 70 s cap lies beyond the tick's
                // 60 s timeout, so that timeout normally closes the window first.
                while (!w.IsDisposed && clock.Elapsed.TotalSeconds < 70)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }
            finally
            {
                timer.Dispose();
                if (!w.IsDisposed) w.Close();
                io.CloseTCP();
            }
            if (failure != null) throw failure;
            // next ends at steps.Length + 1 only when every step ran and Exit was pressed.
            Assert.Equal(steps.Length + 1, next);
        }

        /// <summary>Presses the button through the message queue: Set runs the monitor loop again and returns only at Exit.</summary>
        static void Press(Form w, string button)
        {
            Button b = Find<Button>(w, button);
            // BeginInvoke queues the click, so the step returns and a later tick checks the
            // result.
            w.BeginInvoke(new Action(b.PerformClick));
        }

        [Theory]
        [InlineData("7018")]
        [InlineData("7011")]
        [InlineData("7019")]
        public void WindowOpensAndShowsTheTemperatures(string id)
        {
            SimModule m = standIn.Sim.Module(id);
            m.Live = false;
            // AI[0] is the raw count for 234.5 degrees. The expected label text "02345" is that
            // count padded to five digits, which corresponds to a scale of 10.
            m.AI[0] = (short)(234.5 * m.Scale(0));
            Run(id, w =>
            {
                Assert.Equal(id + " Firmware[B401]", w.Text);
                Control ai = Field<Control>(w, "ai");
                Label reading = Find<Label>(ai, "AI0");
                Assert.StartsWith("02345 [+234.5", reading.Text);
                // the alarm panel beside the channels does not cover the reading
                if (id == "7011") Assert.True(ai.Left + reading.Right <= Field<Control>(w, "aiAlarm").Left);
                Assert.EndsWith("°C", Find<Label>(w, "lbCJCTemper").Text);
                // Only the 7011 gets the WDT tab.
                Assert.Equal(id == "7011", Find<TabControl>(w, "tabAIThermo").TabPages.ContainsKey("tbWDT"));
            });
        }

        [Fact]
        public void TypeCodeIsSetWithSetModuleConfigurations()
        {
            SimModule m = standIn.Sim.Module("7018");
            Run("7018", w =>
            {
                ComboBox types = Find<ComboBox>(w, "cboTypeCode");
                Assert.StartsWith("[0F]", types.Text);
                types.SelectedIndex = types.FindString("[0E]");
                Press(w, "btnSetting");
            }, w =>
            {
                Assert.Equal(0x0E, m.TT);
                Assert.StartsWith("[0E]", Find<ComboBox>(w, "cboTypeCode").Text);
            });
        }

        [Fact]
        public void The7018RFromB405OffersTheMixedTypeCode()
        {
            reported = io => { io.module.ID = "7018R"; io.module.Firmware = "B405"; };
            Run("7018", w =>
            {
                ComboBox types = Find<ComboBox>(w, "cboTypeCode");
                Assert.StartsWith("[0F]", types.Text);
                Assert.Contains(types.Items.Cast<string>(), t => t.StartsWith("[FF]"));
            });
        }

        [Fact]
        public void FormatListFollowsTheWantedProtocol()
        {
            CIO module = null;
            reported = io => module = io;
            Run("7018", w =>
            {
                // a remote module's configuration: the protocol chosen is DCON (ASCII), whose three formats are listed
                module.isRemote = true;
                Find<ComboBox>(Field<Control>(w, "ioConfig"), "cboProtocol").SelectedIndex = 0;
                module.isRemote = false;
                Assert.Equal(3, Find<ComboBox>(w, "cboDataFormat").Items.Count);
            });
        }

        [Fact]
        public void CJCOffsetStepsOneChannelOrTheModule()
        {
            SimModule m = standIn.Sim.Module("7018");
            Run("7018", w =>
            {
                Control ai = ShowTab(w, "tbAI");
                Find<Button>(Field<Control>(w, "ai"), "CP2").PerformClick();
                // CP2 touches only channel 2, and its text shows 0.1 for one offset step. After
                // btnDown, all of the first eight channels read -1, including channel 2, which was
                // at 1.
                Assert.Equal(new short[] { 0, 1 }, new[] { m.CJCOffset[1], m.CJCOffset[2] });
                Assert.Equal(0.1f, Utility.Str2Float(Find<TextBox>(ai, "CJC2").Text));
                Find<Button>(ai, "btnDown").PerformClick();
                Assert.All(m.CJCOffset.Take(8), v => Assert.Equal(-1, v));
            });
        }

        [Fact]
        public void TemperatureOffsetStepsItsChannel()
        {
            SimModule m = standIn.Sim.Module("7019");
            Run("7019", w =>
            {
                Control ai = ShowTab(w, "tbAI");
                Find<Button>(ai, "TP1").PerformClick();
                Assert.Equal(new short[] { 0, 1 }, new[] { m.TempOffsetCh[0], m.TempOffsetCh[1] });
                Assert.Equal("0.10", Find<TextBox>(ai, "TF1").Text);
            });
        }

        [Fact]
        public void AlarmModeAndLimitsReachTheModuleAndItsAlarmShows()
        {
            SimModule m = standIn.Sim.Module("7011");
            m.Live = false;
            m.AI[0] = (short)(250 * m.Scale(0));
            Run("7011", w =>
            {
                Control ai = ShowTab(w, "tbAI");
                Find<TextBox>(ai, "High0").Text = "300";
                Find<TextBox>(ai, "Low0").Text = "-100";
                Find<Button>(ai, "Set0").PerformClick();
                // The mode index is what reaches AlarmMode, so index 2 is stored as 2.
                Find<ComboBox>(ai, "Mode0").SelectedIndex = 2;
                Assert.Equal(new object[] { 300f, -100f, (byte)2 }, new object[] { m.HighLimit[0], m.LowLimit[0], m.AlarmMode[0] });
                // 350 lies above the 300 high limit. The next step runs after at least one monitor
                // pass, which turns AH0 red and switches DO0 on.
                m.AI[0] = (short)(350 * m.Scale(0));
            }, w =>
            {
                Assert.Equal(Color.Red, Find<Label>(w, "AH0").BackColor);
                Assert.Equal("ON", Find<Label>(Field<Control>(w, "doAlarm"), "DO0").Text);
            });
        }
    }
}
