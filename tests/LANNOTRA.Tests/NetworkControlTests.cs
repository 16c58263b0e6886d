/*
 * Tests the module-setting controls: watchdog, logger, Wi-Fi configuration, Bluetooth and
 * configuration comment. Each test opens a CIO on a simulated module through StandIn, sets named
 * child controls through Child, and clicks buttons or calls update methods. It then compares
 * SimModule fields, and for Wi-Fi also the CIO that a UDP search reports through
 * EventCenter.FindIOEvent. The comment test works without a link and reads autoConfig.ini back
 * from disk.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ModuleSim;
using Xunit;

namespace LANNOTRA.Tests
{
    /// <summary>
    /// The module-setting controls (watchdog, logger, Wi-Fi, Bluetooth, configuration comment) through the stand-in.
    /// </summary>
    [Collection("stand-in")]
    public class NetworkControlTests
    {
        readonly StandIn standIn;

        public NetworkControlTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Looks up direct children only; a nested control or a wrong name gives null, and the cast
        /// then passes null on.
        /// </summary>
        static T Child<T>(Control c, string name) where T : Control
        {
            return (T)c.Controls[name];
        }

        [Fact]
        public void WatchdogTimesOutWithoutHostAndClears()
        {
            CIO io = standIn.Open("DL-302-WF");
            SimModule m = standIn.Sim.Module("DL-302-WF");
            WDTCtrl wdt = new WDTCtrl(io, false);
            Child<CheckBox>(wdt, "ckEnable").Checked = true;
            // 0.2 s is stored on the module as 2, in tenths of a second.
            Child<NumericUpDown>(wdt, "txtTimeout").Value = 0.2m;
            Child<Button>(wdt, "btnSet").PerformClick();
            Assert.Equal(new[] { 1, 2 }, new int[] { m.HostWDT, m.HostWDTTimeout });

            // Waiting 500 ms with no host traffic exceeds the 0.2 s timeout.
            Thread.Sleep(500);
            wdt.UpdateWDT();
            Assert.True(io.wdtTimeout);
            Assert.Equal("Timeout", Child<Label>(wdt, "lbWDTStatus").Text);

            // The watchdog is disabled before Clear so the timeout does not come back; both the
            // flag and the module's enable and status end at 0.
            Child<CheckBox>(wdt, "ckEnable").Checked = false;
            Child<Button>(wdt, "btnSet").PerformClick();
            Child<Button>(wdt, "btnClear").PerformClick();
            Assert.False(io.wdtTimeout);
            Assert.Equal(0, m.HostWDT + m.HostWDTStatus);
            io.CloseTCP();
        }

        [Fact]
        public void LoggerCountsRecordsAndClears()
        {
            CIO io = standIn.Open("DL-301-WF");
            SimModule m = standIn.Sim.Module("DL-301-WF");
            logCtrl log = new logCtrl(io, false);
            Child<CheckBox>(log, "ckLogging").Checked = true;
            Child<NumericUpDown>(log, "txtInterval").Value = 1;
            Child<Button>(log, "btnSet").PerformClick();
            Assert.Equal("Logging", Child<Label>(log, "lbLogStatus").Text);

            // At a 1 s interval, 2.3 s allows at least two records; >= allows for timing slack.
            Thread.Sleep(2300);
            log.UpdateLogStatus();
            Assert.True(int.Parse(Child<Label>(log, "txtRecords").Text) >= 2);
            Child<Button>(log, "btnClear").PerformClick();
            Assert.Equal("0", Child<Label>(log, "txtRecords").Text);
            // Logging is switched off so it does not keep running in later tests.
            m.LogEnable = 0;
            io.CloseTCP();
        }

        [Fact]
        public void WiFiSettingsRoundTripAndShowInSearch()
        {
            CIO io = standIn.Open("CL-202-WF");
            SimModule m = standIn.Sim.Module("CL-202-WF");
            wifiConfig wifi = new wifiConfig(io, false);
            wifi.LoadConfig();
            Assert.Equal(m.Alias, Child<TextBox>(wifi, "txtAlias").Text);
            Assert.Equal(m.Unit, (int)Child<NumericUpDown>(wifi, "txtNetID").Value);
            Assert.Equal(m.Port, (int)Child<NumericUpDown>(wifi, "txtTCPPort").Value);

            Child<TextBox>(wifi, "txtAlias").Text = "Line 4";
            Child<ComboBox>(wifi, "cboDHCP").SelectedIndex = 1;
            Child<TextBox>(wifi, "txtIP").Text = "127.0.0.40";
            Child<TextBox>(wifi, "txtMask").Text = "255.255.0.0";
            Child<NumericUpDown>(wifi, "txtNetID").Value = 40;
            Child<NumericUpDown>(wifi, "txtTCPPort").Value = 6040;
            Child<TextBox>(wifi, "txtSSID").Text = "plant-floor";
            Child<ComboBox>(wifi, "cboSecurity").SelectedIndex = 2;
            // a bad address writes nothing
            string alias = m.Alias, mask = m.Mask;
            // Octet 999 is invalid, so UpdateWiFiConfig returns -1 and writes none of the edited
            // fields, as the unchanged alias and mask show.
            Child<TextBox>(wifi, "txtGateway").Text = "10.0.0.999";
            Assert.Equal(-1, wifi.UpdateWiFiConfig());
            Assert.Equal(new[] { alias, mask }, new[] { m.Alias, m.Mask });
            Child<TextBox>(wifi, "txtGateway").Text = "127.0.0.254";
            Assert.Equal(0, wifi.UpdateWiFiConfig());
            // A successful write also sets io.netAddress to the new unit, 40.
            Assert.Equal(new object[] { "Line 4", 1, "127.0.0.40", "255.255.0.0", "127.0.0.254", 40, 6040, "plant-floor", 2, (short)40 },
                new object[] { m.Alias, (int)m.Dhcp, m.IP, m.Mask, m.Gateway, (int)m.Unit, (int)m.TcpPort, m.SSID, (int)m.Security, io.netAddress });

            // the search reports the new settings; IP and port wait for a restart
            List<CIO> found = new List<CIO>();
            EventCenter.IOFoundEventHandler onFound = f => found.Add(f);
            // Replaces the shared UDP client with one bound to loopback.
            Utility.udpClient = new UDPInterface("lo", "00-00-00-00-00-00", "127.0.0.1");
            EventCenter.FindIOEvent += onFound;
            try { Utility.UDPSearch(); }
            finally { EventCenter.FindIOEvent -= onFound; }
            // Single requires exactly one reply from this module.
            CIO seen = found.Single(f => f.module.ID == "CL-202-WF");
            Assert.Equal(new object[] { "Line 4", (short)1, "255.255.0.0", "127.0.0.254", (short)40, "127.0.0.1", m.Port },
                new object[] { seen.module.Aliases, seen.DHCP, seen.Mask, seen.Gateway, seen.netAddress, seen.IP, seen.tcpPort });
            io.CloseTCP();
        }

        [Fact]
        public void BluetoothApplyWritesNameAndSwitch()
        {
            CIO io = standIn.Open("DL-303-WF");
            SimModule m = standIn.Sim.Module("DL-303-WF");
            bleCtrl ble = new bleCtrl(io, false);
            Assert.Equal(m.BLEName, Child<TextBox>(ble, "txtName").Text);
            Child<TextBox>(ble, "txtName").Text = "Lab-303";
            Child<CheckBox>(ble, "ckEnable").Checked = true;
            Child<Button>(ble, "btnApply").PerformClick();
            Assert.Equal("Lab-303", m.BLEName);
            Assert.Equal(1, m.BLEEnable);
            io.CloseTCP();
        }

        [Fact]
        public void CommentIsSavedWithTheSlotCommands()
        {
            // Path of the saved slot configuration that ToRemote writes.
            string file = Document.autoConfigPath + "autoConfig.ini";
            CIO io = new CIO();
            io.module.ID = "7017";
            io.slotLocate = 2;
            int index = -1;
            // Puts one MODULE_CONFIG command for the slot into the configuration before the
            // comment is saved.
            OffLineIO.SetCmd(io, 1, 2, ref index, "25", "MODULE_CONFIG", "01080600");
            iniComment comment = new iniComment(io);
            Child<TextBox>(comment, "txtComment").Text = "Boiler room";
            comment.ToRemote();
            // The saved file must hold the slot command line.
            Assert.Contains("C00=250108060021S", File.ReadAllText(file));
            // A new control loads the saved comment.
            Assert.Equal("Boiler room", Child<TextBox>(new iniComment(io), "txtComment").Text);
            // Clears the in-memory configuration and deletes the file so later tests start without
            // it.
            Document.configArr = null;
            File.Delete(file);
        }
    }
}
