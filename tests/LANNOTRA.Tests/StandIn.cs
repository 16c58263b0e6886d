using System;
using ModuleSim;
using Xunit;

namespace LANNOTRA.Tests
{
    /// <summary>
    /// One device stand-in for the tests that need it: every default module on 127.0.0.1.
    /// </summary>
    public class StandIn : IDisposable
    {
        public readonly Simulator Sim;

        // TCP ports of this test run's own, so that runs side by side do not answer each other
        public StandIn() : this(Simulator.DefaultIDs, Simulator.SearchPort, 20000 + System.Diagnostics.Process.GetCurrentProcess().Id % 2000 * 20)
        {
        }

        protected StandIn(string[] ids, int udpPort, int tcpBasePort)
        {
            Sim = new Simulator(ids, "127.0.0.1", udpPort, tcpBasePort);
            Sim.Start();
        }

        /// <summary>
        /// A module as the search reports it, connected over Modbus TCP.
        /// </summary>
        public CIO Open(string id)
        {
            SimModule m = Sim.Module(id);
            CIO io = new CIO();
            io.module.ID = id;
            io.module.Firmware = m.Firmware;
            io.IP = "127.0.0.1";
            io.tcpPort = m.Port;
            io.netAddress = (short)m.Unit;
            io.useInterface = (short)Var.INTERFACE.INTERNET_TCP;
            io.useProtocol = (short)Var.PROTOCOL.MTCP;
            io.supportedProtocol = (short)Var.PROTOCOL.ASCII;
            io.useBaudrate = (int)Var.SPEED.Bd115200;
            io.useStopBit = 1;
            io.slotLocate = -1;
            io.useTimeout = 500;
            io.retry = 1;
            Document.LoadModuleINI(id, ref io);
            io.OpenTCP();
            return io;
        }

        public void Dispose()
        {
            Sim.Dispose();
        }
    }

    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandIn>
    {
    }
}
