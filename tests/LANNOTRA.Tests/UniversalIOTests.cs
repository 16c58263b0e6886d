/*
 * Drives the UI_6026 plug-in window against the SimModule with ID "6026". The constructor loads
 * the plug-in DLL by reflection, runs Execute and finds the form it opened by name. Each test then
 * either sets module values and runs one CanUpdate/Update pass through Pass before reading label
 * text, or changes controls and checks what reached the module. Host calls plug-in members by name
 * through reflection, so CanUpdate, Update, GetIO and Shutdown are reached without a compile-time
 * type. Dispose closes the form, calls Shutdown, closes TCP and sets Live back on, so each test
 * gets a fresh window over the shared StandIn fixture.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ModuleSim;
using Xunit;

namespace LANNOTRA.Tests
{
    /// <summary>
    /// The universal I/O window (UI_6026 from system/ioLib) on the stand-in's module 6026, served as
    /// Utility.LoadIO serves it: Execute, then Update whenever CanUpdate.
    /// </summary>
    [Collection("stand-in")]
    public class UniversalIOTests : IDisposable
    {
        /// <summary>
        /// Built with a backslash join onto Platform.GetAppPath. The LoadIO test loads the same DLL
        /// through this path a second time.
        /// </summary>
        static readonly string PluginPath = Platform.GetAppPath() + @"\system\ioLib\UI_6026.dll";
        readonly SimModule m;
        readonly CIO io;
        readonly IPlugin plugin;
        readonly Form form;

        public UniversalIOTests(StandIn standIn)
        {
            m = standIn.Sim.Module("6026");
            io = standIn.Open("6026");
            // Assembly.GetType returns null for an unknown class name, and CreateInstance then
            // throws before any window exists. The class needs a public parameterless constructor.
            plugin = (IPlugin)Activator.CreateInstance(Assembly.LoadFrom(PluginPath).GetType("LANNOTRA.UI_6026"));
            // The form must already be open when Execute returns, because the next line looks it
            // up. Single fails if no form named frmUI6026 is open, or if one left over from
            // another test is still open.
            plugin.Execute(io, false);
            form = Application.OpenForms.Cast<Form>().Single(f => f.Name == "frmUI6026");
        }

        public void Dispose()
        {
            // Shutdown runs after the form is closed. Turning Live back on comes last, so tests
            // that switch it off to hold fixed values leave the module updating itself for the
            // next test.
            form.Close();
            Host("Shutdown");
            io.CloseTCP();
            m.Live = true;
        }

        /// <summary>
        /// Looks up a public method by name on the plug-in's runtime type and invokes it with no
        /// arguments. It returns that method's result, or null for a void method such as Update.
        /// </summary>
        object Host(string member)
        {
            return plugin.GetType().GetMethod(member).Invoke(plugin, null);
        }

        /// <summary>One monitor pass, as the host makes it.</summary>
        void Pass()
        {
            // Asserting CanUpdate first means a pass attempted while the plug-in reports it cannot
            // update fails the test instead of being skipped.
            Assert.True((bool)Host("CanUpdate"));
            Host("Update");
        }

        T C<T>(string name) where T : Control
        {
            // Controls.Find with true searches every nested container. Single turns a missing or
            // duplicated name into a failure, and the cast fails if the control is of another
            // type.
            return (T)form.Controls.Find(name, true).Single();
        }

        void Tab(string page)
        {
            C<TabControl>("tabAO").SelectedTab = C<TabPage>(page);
        }

        /// <summary>A user's click: the check box toggles, then Click runs.</summary>
        static void Click(Control c)
        {
            // Calls the protected OnClick through reflection. This works on any control, including
            // the CheckBox channel enables, which have no PerformClick.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        static int Item(ComboBox box, string prefix)
        {
            // Returns the index of the first item whose text starts with prefix, or -1 when none
            // does. Assigning -1 to SelectedIndex clears the selection rather than throwing, so a
            // missing item shows up only in the later asserts.
            return box.Items.Cast<object>().ToList().FindIndex(i => i.ToString().StartsWith(prefix));
        }

        [Fact]
        public void MonitorPassReadsAIReadbackDILatchesAndCounters()
        {
            // Live is switched off before fixed values are written. Dispose switches it back on.
            m.Live = false;
            m.AI[0] = 1234;
            m.AO[1] = 4321;
            // DI9 goes from false to true across two Update calls. This gives the rising edge that
            // the high-latch label lbDIH9 is expected to show as "1".
            m.DI[9] = false;
            m.Update();
            m.DI[9] = true;
            m.Update();
            m.Counter[10] = 7;
            Pass();
            Assert.Same(io, Host("GetIO"));
            Assert.True(io.updateFinished);
            // The count 1234 appears zero-padded to five digits, followed by +1.2340 in brackets.
            Assert.Equal("01234 [+1.2340]", C<Label>("txtAI0").Text);
            Assert.Equal("4321", C<Label>("lbRAO1").Text);
            Assert.Equal("4321", C<Label>("lbLAO1").Text);
            // DI1 is never touched and reads "Disable". DI9 reads "ON", its high latch "1", and
            // counter 10 "7".
            Assert.Equal(new[] { "Disable", "ON", "1", "7" },
                new[] { C<Label>("lbDI1").Text, C<Label>("lbDI9").Text, C<Label>("lbDIH9").Text, C<Label>("lbCnt10").Text });
        }

        [Fact]
        public void InputRangeAndChannelEnableChangeTheModule()
        {
            Tab("tbAI");
            ComboBox range = C<ComboBox>("cboAIT3");
            // The "[07]" item must write 0x07 to AIType[3] as soon as it is selected, with no pass
            // in between.
            range.SelectedIndex = Item(range, "[07]");
            Assert.Equal(0x07, m.AIType[3]);
            // Clicking ck5 clears bit 5 of EnableMask. After a pass the disabled channel's reading
            // is blank, and a second click sets the bit again.
            Click(C<CheckBox>("ck5"));
            Assert.Equal(0u, m.EnableMask >> 5 & 1);
            Pass();
            Assert.Equal("", C<Label>("txtAI5").Text);
            Click(C<CheckBox>("ck5"));
            Assert.Equal(1u, m.EnableMask >> 5 & 1);
        }

        [Fact]
        public void TemperatureOffsetStepsByATenth()
        {
            Tab("tbAI");
            ComboBox range = C<ComboBox>("cboAIT2");
            range.SelectedIndex = Item(range, "[2A]");
            m.TempOffsetCh[2] = 0;
            // Each bup2 or bdown2 click moves TempOffsetCh[2] by one unit, and the box shows the
            // offset in tenths. Up, down, down gives 0 → 1 → 0 → -1, which is shown as "-0.10".
            // The last step selects the "[08]" range item again.
            C<Button>("bup2").PerformClick();
            Assert.Equal(1, m.TempOffsetCh[2]);
            C<Button>("bdown2").PerformClick();
            C<Button>("bdown2").PerformClick();
            Assert.Equal(-1, m.TempOffsetCh[2]);
            Assert.Equal("-0.10", C<TextBox>("txtOff2").Text);
            range.SelectedIndex = Item(range, "[08]");
        }

        [Fact]
        public void OutputTypeSlewAndValueChangeTheModule()
        {
            Tab("tbAODI");
            // Index 1 of the type list and index 3 of the slew list must arrive as AOType 0x01 and
            // AOSlew 3 on channel 4.
            C<ComboBox>("cboAOT4").SelectedIndex = 1;
            C<ComboBox>("cboSlew4").SelectedIndex = 3;
            Assert.Equal(new byte[] { 0x01, 3 }, new[] { m.AOType[4], m.AOSlew[4] });
            C<ComboBox>("cboAOT12").SelectedIndex = 0;
            Assert.Equal(0x00, m.AOType[12]);
            Assert.True(C<Button>("bAO12").Enabled);
            // Index 3 writes 0x0F at once. bAO12's Enabled state is checked only after the
            // following pass.
            C<ComboBox>("cboAOT12").SelectedIndex = 3;
            Assert.Equal(0x0F, m.AOType[12]);
            Pass();
            Assert.False(C<Button>("bAO12").Enabled);
            C<TextBox>("txtAO4").Text = "12000";
            // The written value reaches m.AO[4] immediately. The readback label lbRAO4 shows it
            // only after the next pass.
            C<Button>("bAO4").PerformClick();
            Assert.Equal(12000, m.AO[4]);
            Pass();
            Assert.Equal("12000", C<Label>("lbRAO4").Text);
            // With ckAsEngineer checked, a pass must make the last-written label lbLAO4 match the
            // readback label lbRAO4.
            C<CheckBox>("ckAsEngineer").Checked = true;
            Pass();
            Assert.Equal(C<Label>("lbRAO4").Text, C<Label>("lbLAO4").Text);
            C<CheckBox>("ckAsEngineer").Checked = false;
            // With io.FF at 2 after a pass, the two box entries follow. The final assert checks
            // only that the module ends up holding 12001 after "2EE1" is sent.
            io.FF = 2;
            Pass();
            C<TextBox>("txtAO4").Text = "12X";
            C<Button>("bAO4").PerformClick();
            C<TextBox>("txtAO4").Text = "2EE1";
            C<Button>("bAO4").PerformClick();
            Assert.Equal(12001, m.AO[4]);
        }

        [Fact]
        public void PowerOnAndSafeValuesAreSetAndRead()
        {
            Tab("tbAODI");
            C<TextBox>("txtAO0").Text = "3000";
            C<Button>("bAO0").PerformClick();
            // Each save button stores the output as it stands. 3000 is saved as the power-on
            // value, then 4000 as the safe value, giving PowerOnAO[0] = 3000 and SafeAO[0] = 4000.
            C<Button>("btnSetPowerOn").PerformClick();
            C<TextBox>("txtAO0").Text = "4000";
            C<Button>("bAO0").PerformClick();
            C<Button>("btnSetSafeValue").PerformClick();
            Assert.Equal(new ushort[] { 3000, 4000 }, new[] { m.PowerOnAO[0], m.SafeAO[0] });
            // The rdoPO and rdoSA radio buttons switch lbRAO0 between the two stored values on the
            // next pass.
            C<RadioButton>("rdoPO").Checked = true;
            Pass();
            Assert.Equal("3000", C<Label>("lbRAO0").Text);
            C<RadioButton>("rdoSA").Checked = true;
            Pass();
            Assert.Equal("4000", C<Label>("lbRAO0").Text);
        }

        [Fact]
        public void LatchAndCounterClear()
        {
            Tab("tbAODI");
            m.Live = false;
            // This sets a high latch on DI8, a low latch on DI9 and counter 8 to 5. btnClearLatch
            // must clear both latches, and bClr8 must zero counter 8. After a pass, all three
            // labels read "0".
            m.HighLatch[8] = m.LowLatch[9] = true;
            m.Counter[8] = 5;
            C<Button>("btnClearLatch").PerformClick();
            C<Button>("bClr8").PerformClick();
            Assert.False(m.HighLatch[8] || m.LowLatch[9]);
            Assert.Equal(0u, m.Counter[8]);
            Pass();
            Assert.Equal(new[] { "0", "0", "0" }, new[] { C<Label>("lbDIH8").Text, C<Label>("lbDIL9").Text, C<Label>("lbCnt8").Text });
        }

        [Fact]
        public void LoadIOServesTheWindowUntilItCloses()
        {
            // Closes the constructor's form so that the window LoadIO opens is the only one found
            // by name. Dispose closes the already-closed form again.
            form.Close();
            m.Live = false;
            m.AI[0] = 0;
            string shown = null;
            // LoadIO blocks until its window closes, so the user's actions run from a WinForms
            // Timer ticking inside that message loop every 300 ms. The first tick sets AI0 to
            // 2222. A later tick reads txtAI0 and closes the window, which lets LoadIO return
            // true.
            Timer user = new Timer { Interval = 300 };
            user.Tick += (s, e) =>
            {
                Form w = Application.OpenForms.Cast<Form>().Single(f => f.Name == "frmUI6026");
                if (m.AI[0] == 0)
                    m.AI[0] = 2222;
                else
                {
                    // The text is captured before Close, while the control still exists.
                    shown = w.Controls.Find("txtAI0", true)[0].Text;
                    w.Close();
                }
            };
            user.Start();
            Assert.True(Utility.LoadIO(PluginPath, io, false));
            user.Stop();
            Assert.Equal("02222 [+2.2220]", shown);
        }
    }
}
