// ModuleSim: a plain stand-in for the I/O modules (a device), used for runs and tests. It is not a
// rebuilt device: it answers the project's own UDP search (port 57321) and serves the Modbus TCP
// register map of notes/protocol.md section 2, one port per module, so what is written reads back.
//
//   mono ModuleSim.exe [--bind ADDR] [--ip ADDR] [--mask MASK] [--gw ADDR] [--udp PORT] [--port BASE]
//                      [--modules DIR] [ID ...]
//
// --bind  address to listen on (default 0.0.0.0); --ip  the IP the search reply reports;
// --port  first module's TCP port (default 5020, then +1 per module); --modules  module INI folder
// (default WiFi_Utility/system/module above the exe or the current folder). No IDs: the default set.
using System;
using System.Collections.Generic;
using System.Threading;

namespace ModuleSim
{
    class Program
    {
        static void Main(string[] args)
        {
            Dictionary<string, string> opt = new Dictionary<string, string>();
            List<string> ids = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("--") && i + 1 < args.Length) opt[args[i]] = args[++i];
                else ids.Add(args[i]);
            }
            string bind, ip, mask, gw, udp, port, dir;
            opt.TryGetValue("--ip", out ip);
            opt.TryGetValue("--mask", out mask);
            opt.TryGetValue("--gw", out gw);
            opt.TryGetValue("--modules", out dir);
            Simulator sim = new Simulator(ids.Count > 0 ? ids.ToArray() : Simulator.DefaultIDs,
                opt.TryGetValue("--bind", out bind) ? bind : "0.0.0.0",
                opt.TryGetValue("--udp", out udp) ? int.Parse(udp) : Simulator.SearchPort,
                opt.TryGetValue("--port", out port) ? int.Parse(port) : 5020, dir);
            sim.ReplyIP = ip;
            if (mask != null) sim.Mask = mask;
            if (gw != null) sim.Gateway = gw;
            sim.Start();
            foreach (SimModule m in sim.Modules)
                Console.WriteLine(m.ID + " unit " + m.Unit + " port " + m.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
