using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LANNOTRA.Tests
{
    [Collection("stand-in")]
    public class SearchTests
    {
        readonly StandIn standIn;

        public SearchTests(StandIn standIn)
        {
            this.standIn = standIn;
            Utility.udpClient = new UDPInterface("lo", "00-00-00-00-00-00", "127.0.0.1");
        }

        static List<CIO> Search()
        {
            List<CIO> found = new List<CIO>();
            // The results rely on UDPSearch raising FindIOEvent for each module before it returns.
            // Removing the handler in finally stops this list from collecting later tests'
            // results.
            EventCenter.IOFoundEventHandler onFound = io => found.Add(io);
            EventCenter.FindIOEvent += onFound;
            try { Utility.UDPSearch(); }
            finally { EventCenter.FindIOEvent -= onFound; }
            return found;
        }

        [Fact]
        public void SearchFindsEveryModuleWithItsColumns()
        {
            List<CIO> found = Search();
            Assert.Equal(standIn.Sim.Modules.Count, found.Count);
            CIO io = found.Single(f => f.module.ID == "DL-302-WF");
            ModuleSim.SimModule m = standIn.Sim.Module("DL-302-WF");
            Assert.Equal(new object[] { m.Mac, "127.0.0.1", "255.0.0.0", "0.0.0.0", m.Firmware, (short)m.Unit, m.Port, (short)0 },
                new object[] { io.MAC, io.IP, io.Mask, io.Gateway, io.module.Firmware, io.netAddress, io.tcpPort, io.DHCP });
            Assert.False(string.IsNullOrEmpty(io.module.Aliases));
            Assert.Equal((short)Var.PROTOCOL.MTCP, io.useProtocol);
            Assert.Equal("WiFiLogger", io.module.moduleDLL);
            Assert.Equal(6, io.module.aiCh);
        }

        [Fact]
        public void SearchWithoutAdapterReportsAndFindsNothing()
        {
            Utility.udpClient = null;
            List<string> errors = new List<string>();
            EventCenter.ExceptionHandler onError = (source, msg) => errors.Add(source);
            EventCenter.ExceptionEvent += onError;
            try { Assert.Empty(Search()); }
            finally { EventCenter.ExceptionEvent -= onError; }
            Assert.Contains("No network adapter selected", errors);
        }

        [Fact]
        public void StopEndsTheSearchEarly()
        {
            int steps = 0;
            // Stops on the fifth progress event. The count of exactly 5 shows no further progress
            // event is raised after StopUDPSearch.
            EventCenter.SearchingUDPHandler onStep = i => { if (++steps == 5) Utility.StopUDPSearch(); };
            EventCenter.UDPSearchEvent += onStep;
            try { Utility.UDPSearch(); }
            finally { EventCenter.UDPSearchEvent -= onStep; }
            Assert.Equal(5, steps);
        }

        [Fact]
        public void SecondSearchInWindowListsOnlyItsOwnModules()
        {
            using (Form form = new WiFi_Utility.Form1())
            {
                MethodInfo start = form.GetType().GetMethod("StartSearch", BindingFlags.NonPublic | BindingFlags.Instance);
                // The adapter dialog is closed without OK, so the search keeps the loopback adapter.
                Timer closeDialog = new Timer { Interval = 200 };
                closeDialog.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f is WiFi_Utility.NetInterfaceForm) f.Close(); };
                closeDialog.Start();
                start.Invoke(form, null);
                start.Invoke(form, null);
                closeDialog.Stop();
                ListView rows = form.Controls.OfType<ListView>().Single();
                IList ioList = (IList)form.GetType().GetField("IOList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // After two searches the window holds one row per module, not two, and the rows
                // stay in the same order as the private IOList.
                Assert.Equal(standIn.Sim.Modules.Count, rows.Items.Count);
                Assert.Equal(rows.Items.Count, ioList.Count);
                for (int i = 0; i < rows.Items.Count; i++)
                    Assert.Equal(rows.Items[i].Text, ((CIO)ioList[i]).module.ID);
            }
        }

        [Fact]
        public void LoadIOReportsMissingLibraryAndClass()
        {
            List<string> errors = new List<string>();
            EventCenter.ExceptionHandler onError = (source, msg) => errors.Add(source);
            EventCenter.ExceptionEvent += onError;
            try
            {
                CIO io = new CIO();
                io.module.moduleNameSpace = "LANNOTRA";
                io.module.moduleClass = "NoSuchPlugin";
                // A missing DLL and a missing class in an existing assembly each raise one
                // exception event. errors[1] is the class failure from the second call.
                Assert.False(Utility.LoadIO(Platform.GetAppPath() + @"\system\ioLib\NoSuchLib.dll", io, false));
                Assert.False(Utility.LoadIO(typeof(Utility).Assembly.Location, io, false));
            }
            finally { EventCenter.ExceptionEvent -= onError; }
            Assert.Equal(2, errors.Count);
            Assert.StartsWith("Can not find LANNOTRA.NoSuchPlugin", errors[1]);
        }
    }
}
