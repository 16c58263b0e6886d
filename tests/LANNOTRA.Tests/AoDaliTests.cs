/*
 * Tests the 7024 AO window (UI_AO) and the DALI window (frmDALI), opened through Utility.LoadIO as
 * the program opens them. LoadIO returns only after the window has closed, so Open drives it with
 * two timers. One timer finds the window by Name, raises OnActivated on its first hit, runs one
 * step per later tick and presses Exit after the last step. The other timer closes unexpected
 * WinForms dialogs and records them as the failure. The constructor resets the shared 7024 module
 * before each test. AO tests check the module fields and, one tick later, the refreshed labels;
 * DALI tests check polling events and the saved CSV.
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
    /// The AO (7024) and DALI windows, opened through their plug-ins as the program does and
    /// driven through their controls against the stand-in.
    /// </summary>
    [Collection("stand-in")]
    public class AoDaliTests
    {
        readonly StandIn standIn;
        /// <summary>
        /// The simulated 7024 module, read or written by every AO test.
        /// </summary>
        readonly SimModule ao;

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test in the
        /// class.
        /// </summary>
        public AoDaliTests(StandIn standIn)
        {
            this.standIn = standIn;
            ao = standIn.Sim.Module("7024");
            // With TT at 0x32, the window's type combo is expected to show "[32] 0 ~ 10 V".
            ao.TT = 0x32;
            ao.FF = 0;
            // Output, power-on and safe values are all zeroed for channels 0 to 3.
            for (int ch = 0; ch < 4; ch++) ao.AO[ch] = ao.PowerOnAO[ch] = ao.SafeAO[ch] = 0;
        }

        /// <summary>
        /// Opens the module's library with Utility.LoadIO, activates its window (Xvfb has no window
        /// manager to do it) and runs one step per timer tick on it (the window keeps monitoring in
        /// between), then presses Exit.
        /// </summary>
        static void Open(CIO io, string window, params Action<Form>[] steps)
        {
            Exception failure = null;
            // next = -1 means the activation tick is still pending. waits counts ticks that did
            // not find the window, up to 20, which is about 10 s at 500 ms.
            int next = -1, waits = 0;
            Timer timer = new Timer { Interval = 500 }, guard = new Timer { Interval = 1000 };
            timer.Tick += (s, e) =>
            {
                // The timer is stopped at the start of each tick and restarted only if work
                // remains, so a step that pumps messages cannot be re-entered by the next tick.
                timer.Stop();
                Form w = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == window);
                // After 20 misses the timer is left stopped, and no step runs.
                if (w == null) { if (++waits < 20) timer.Start(); return; }
                try
                {
                    // The first tick that finds the window only activates it, standing in for a
                    // window manager; the steps start on later ticks.
                    if (next < 0) typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(w, new object[] { EventArgs.Empty });
                    else steps[next](w);
                    next++;
                }
                catch (Exception ex) { failure = ex; next = steps.Length; }
                // After a failure, next equals steps.Length, so Exit is pressed on the same tick.
                if (next < steps.Length) timer.Start(); else Find<Button>(w, "btnExit").PerformClick();
            };
            // A message box the steps do not expect fails the test instead of waiting for a click.
            guard.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Assembly == typeof(Form).Assembly).ToList())
                {
                    // Only the first unexpected dialog becomes the failure; every one found is
                    // closed.
                    failure = failure ?? new Exception("Unexpected message: " + f.Text + " " + string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)));
                    f.Close();
                }
            };
            // Both timers start before LoadIO, because LoadIO does not return until the window is
            // gone.
            timer.Start();
            guard.Start();
            try
            {
                // The DLL path is built from the module's moduleDLL name under system\ioLib.
                Assert.True(Utility.LoadIO(Platform.GetAppPath() + @"\system\ioLib\" + io.module.moduleDLL + ".dll", io, false));
            }
            finally { timer.Dispose(); guard.Dispose(); io.CloseTCP(); }
            if (failure != null) throw failure;
            // No form with the window's Name may remain open once LoadIO has returned.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Name == window);
        }

        /// <summary>
        /// The text box and button for a channel share a suffix: txtAO{ch} and AO{ch}.
        /// </summary>
        static void WriteAO(Control aoCtrl, int ch, string value)
        {
            Find<TextBox>(aoCtrl, "txtAO" + ch).Text = value;
            Find<Button>(aoCtrl, "AO" + ch).PerformClick();
        }

        [Fact]
        public void AOWindowShowsTheOutputsAndReadback()
        {
            // Set before opening, so the first refresh must show 1234 both as the output value and
            // as the readback.
            ao.AO[2] = 1234;
            Open(standIn.Open("7024"), "UI_AO", w =>
            {
                Control aoCtrl = Field<Control>(w, "ao");
                Assert.Equal("7024 Firmware[B401]", w.Text);
                Assert.Equal("1234", Field<Label[]>(aoCtrl, "lbAOVal")[2].Text);
                Assert.Equal("1234", Field<Label[]>(aoCtrl, "lbAOReadBack")[2].Text);
                Assert.Equal("[32] 0 ~ 10 V", Find<ComboBox>(w, "cboTypeCode").Text);
            });
        }

        [Fact]
        public void AOWriteChangesTheModuleAndTheReadbackFollows()
        {
            Open(standIn.Open("7024"), "UI_AO",
                w => { WriteAO(ShowTab(w, "tbAO"), 1, "5000"); Assert.Equal(5000, ao.AO[1]); },
                w => Assert.Equal("5000", Field<Label[]>(Field<Control>(w, "ao"), "lbAOReadBack")[1].Text));
        }

        [Fact]
        public void AOPowerOnAndSafeValuesAreSetAndReadBack()
        {
            Open(standIn.Open("7024"), "UI_AO",
                w =>
                {
                    Control aoCtrl = ShowTab(w, "tbAO");
                    // btnSetPowerOn and btnSetSafeValue store the output that is current when they
                    // are pressed. The sequence 2500, 700, 100 therefore leaves PowerOnAO 2500,
                    // SafeAO 700 and AO 100.
                    WriteAO(aoCtrl, 0, "2500");
                    Find<Button>(aoCtrl, "btnSetPowerOn").PerformClick();
                    WriteAO(aoCtrl, 0, "700");
                    Find<Button>(aoCtrl, "btnSetSafeValue").PerformClick();
                    WriteAO(aoCtrl, 0, "100");
                    Assert.Equal(new[] { 2500, 700, 100 }, new int[] { ao.PowerOnAO[0], ao.SafeAO[0], ao.AO[0] });
                    // The rdoPO and rdoSA radio buttons make lbAOVal show the power-on or safe
                    // values. Each one is checked on the tick after it is selected.
                    Find<RadioButton>(aoCtrl, "rdoPO").Checked = true;
                },
                w =>
                {
                    Assert.Equal("2500", Field<Label[]>(Field<Control>(w, "ao"), "lbAOVal")[0].Text);
                    Find<RadioButton>(w, "rdoSA").Checked = true;
                },
                w => Assert.Equal("700", Field<Label[]>(Field<Control>(w, "ao"), "lbAOVal")[0].Text));
        }

        [Fact]
        public void AOTypeAndSlewRateAreSetAndTheOutputsFollow()
        {
            CIO io = standIn.Open("7024");
            Open(io, "UI_AO",
                w =>
                {
                    Find<ComboBox>(w, "cboTypeCode").SelectedIndex = 0;
                    Find<ComboBox>(w, "cboSlewRate").SelectedIndex = 3;
                    Find<Button>(w, "btnSetting").PerformClick();
                    // Type index 0 must give TT 0x30. Slew index 3 must land in bits 2 to 5 of FF,
                    // read as FF >> 2 & 0x0F = 3.
                    Assert.Equal(new[] { 0x30, 3 }, new int[] { ao.TT, ao.FF >> 2 & 0x0F });
                    Assert.Equal("0.5 mA/s", Find<ComboBox>(w, "cboSlewRate").Text);
                },
                w => Assert.Equal("0~20000", Find<Label>(w, "Unit0").Text));
        }

        [Fact]
        public void DALIWindowIsServedByTheHostUntilExit()
        {
            // polls counts config events raised while the DALI window is open.
            int polls = 0;
            // The delegate is kept in a variable so that exactly this handler can be removed from
            // the static event in the finally.
            EventCenter.ConfigEventHandler count = (grade, title, message) => polls++;
            try
            {
                // Open returns only when the host loop has ended after Exit.
                Open(standIn.Open("DALI"), "frmDALI",
                    w => { EventCenter.doConfigEvent += count; },
                    w =>
                    {
                        Assert.True(polls > 1);
                        Assert.EndsWith("==>OK", Find<StatusBar>(w, "statusBar").Text);
                    });
            }
            finally { EventCenter.doConfigEvent -= count; }
        }

        [Fact]
        public void DALIConfigurationIsSavedAsCsvRows()
        {
            // The temp folder is not created by the test itself, which is why the finally checks
            // that it exists before deleting it.
            string saved = Document.logPath, dir = Path.Combine(Path.GetTempPath(), "dali" + Guid.NewGuid().ToString("N"));
            Document.logPath = dir + "\\";
            try
            {
                Open(standIn.Open("DALI"), "frmDALI", w => SaveDALI(w, "Hall", "Main hall"), w => SaveDALI(w, "Stairs", "Night, \"low\""));
                string[] rows = File.ReadAllLines(Path.Combine(dir, "DALI_Configurations.csv"));
                // One header row plus one row for each of the two saves.
                Assert.Equal(3, rows.Length);
                Assert.StartsWith("Name,Mode,Address Code,Group,Address,", rows[0]);
                // After name, mode and address code come the values set by SaveDALI in its own
                // order (3, 12, 200, 10, 180, 150, 4, 7). Then come the lamp option text, a 1, the
                // last three values (90, 5, 60) and the description.
                Assert.Equal("Hall,Group,1,3,12,200,10,180,150,4,7,Direct Level,1,90,5,60,Main hall", rows[1]);
                Assert.StartsWith("Stairs,", rows[2]);
                // a comma or quote typed in the description stays in its column
                Assert.EndsWith(",60,\"Night, \"\"low\"\"\"", rows[2]);
            }
            finally
            {
                Document.logPath = saved;
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        /// <summary>Fills the DALI tab, presses Save Configuration and answers frmDes.</summary>
        static void SaveDALI(Form w, string name, string description)
        {
            Control tb = ShowTab(w, "tbDALI");
            // Index 1 of the address and lamp option combos is what produces "Group" and "Direct
            // Level" in the saved row.
            Find<ComboBox>(tb, "cboAddressOption").SelectedIndex = 1;
            Find<ComboBox>(tb, "cboLampOption").SelectedIndex = 1;
            string[] names = { "numGroup", "numAddress", "numMaxLevel", "numMinLevel", "numPowerOnLevel", "numFailureLevel", "numFadeTime", "numFadeRate", "numLampLevel", "numScene", "numSceneLevel" };
            int[] values = { 3, 12, 200, 10, 180, 150, 4, 7, 90, 5, 60 };
            for (int i = 0; i < names.Length; i++) Find<NumericUpDown>(tb, names[i]).Value = values[i];
            // Save Configuration opens frmDes, and the click returns only after it closes. The
            // answer therefore comes from a timer started beforehand, which polls every 200 ms.
            Timer answer = new Timer { Interval = 200 };
            answer.Tick += (s, e) =>
            {
                Form des = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "frmDes");
                if (des == null) return;
                // The timer stops before filling frmDes, so it answers only once.
                answer.Stop();
                Find<TextBox>(des, "txtOperation").Text = name;
                Find<TextBox>(des, "txtDes").Text = description;
                Find<Button>(des, "btnOK").PerformClick();
            };
            answer.Start();
            Find<Button>(tb, "btnSaveConfig").PerformClick();
            answer.Dispose();
        }
    }
}
