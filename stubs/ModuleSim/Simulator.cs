// Device stand-in (not part of the product): the search answer and the Modbus TCP servers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ModuleSim
{
    /// <summary>
    /// Simulates the named modules: answers the UDP search and serves Modbus TCP for each module on
    /// its own port, all bound to one address. It sends only replies, to the request's source.
    /// </summary>
    public class Simulator : IDisposable
    {
        public const int SearchPort = 57321;
        public static readonly string[] DefaultIDs = {
            "DL-301-WF", "DL-302-WF", "DL-303-WF", "CL-202-WF", "PIR-230-WF", "CL204", "CL207", "CL208", "DL10",
            "7017", "7002", "XV310", "6026", "7018", "7011", "7024", "DALI", "7019" };

        public readonly List<SimModule> Modules = new List<SimModule>();
        /// <summary>Reported in the search reply; ReplyIP null = the bind address (or, bound to Any, the local address toward the requester).</summary>
        public string ReplyIP, Mask, Gateway = "0.0.0.0";

        IPAddress bindAddress;
        int udpPort;
        volatile bool running;
        Socket udp, udpBroadcast;
        List<TcpListener> listeners = new List<TcpListener>();
        List<Socket> clients = new List<Socket>();

        public Simulator(IEnumerable<string> ids, string bind, int udpPort, int tcpBasePort, string modulesDir = null)
        {
            bindAddress = IPAddress.Parse(bind);
            this.udpPort = udpPort;
            Mask = bind.StartsWith("127.") ? "255.0.0.0" : "255.255.255.0";
            string dir = modulesDir ?? FindModulesDir();
            foreach (string id in ids)
                Modules.Add(new SimModule(id, Modules.Count, tcpBasePort + Modules.Count, ReadCounts(dir, id)));
        }

        public SimModule Module(string id)
        {
            return Modules.Find(m => m.ID == id);
        }

        /// <summary>The module INI folder: WiFi_Utility/system/module above the exe's folder or the current folder.</summary>
        public static string FindModulesDir()
        {
            foreach (string start in new[] { AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "WiFi_Utility", "system", "module");
                    if (Directory.Exists(p)) return p;
                }
            return null;
        }

        /// <summary>AI, AO, DI, DO channel counts from [id] in dir/id.ini, the keys Document.LoadModuleINI reads (0 when absent).</summary>
        static int[] ReadCounts(string dir, string id)
        {
            string[] keys = { "AI_CHANNEL_COUNT", "AO_CHANNEL_COUNT", "DI_CHANNEL_COUNT", "DO_CHANNEL_COUNT" };
            int[] counts = new int[4];
            string file = dir == null ? null : Path.Combine(dir, id + ".ini");
            if (file == null || !File.Exists(file))
            {
                Console.Error.WriteLine("ModuleSim: no " + id + ".ini in " + (dir ?? "(module folder not found)") + ", no channels");
                return counts;
            }
            string section = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.StartsWith("[")) section = line.Trim('[', ']').Replace(" ", "");
                int eq = line.IndexOf('=');
                if (section != id || eq < 0) continue;
                int k = Array.IndexOf(keys, line.Substring(0, eq).Trim());
                if (k >= 0) counts[k] = int.Parse(line.Substring(eq + 1).Trim());
            }
            return counts;
        }

        public void Start()
        {
            running = true;
            // the modules' network settings start as the stand-in's own
            foreach (SimModule m in Modules)
                if (m.IP == null) { m.IP = ReplyIP ?? bindAddress.ToString(); m.Mask = Mask; m.Gateway = Gateway; }
            udp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            udp.Bind(new IPEndPoint(bindAddress, udpPort));
            Background(() => Listen(udp));
            if (!bindAddress.Equals(IPAddress.Any))
            {
                // a socket bound to one address gets no broadcast: a second one takes the subnet's broadcast
                byte[] ip = bindAddress.GetAddressBytes(), mask = IPAddress.Parse(Mask).GetAddressBytes();
                for (int i = 0; i < 4; i++) ip[i] |= (byte)~mask[i];
                udpBroadcast = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                udpBroadcast.Bind(new IPEndPoint(new IPAddress(ip), udpPort));
                Background(() => Listen(udpBroadcast));
            }
            foreach (SimModule m in Modules)
            {
                TcpListener l = new TcpListener(bindAddress, m.Port);
                // a restart on the same ports must not wait for closed connections to time out
                l.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                l.Start();
                listeners.Add(l);
                Background(() => Accept(l, m));
            }
        }

        public void Stop()
        {
            running = false;
            if (udp != null) udp.Close();
            if (udpBroadcast != null) udpBroadcast.Close();
            foreach (TcpListener l in listeners) l.Stop();
            listeners.Clear();
            lock (clients)
            {
                foreach (Socket s in clients) s.Close();
                clients.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        static void Background(ThreadStart run)
        {
            new Thread(run) { IsBackground = true }.Start();
        }

        void Listen(Socket s)
        {
            byte[] buf = new byte[512];
            while (running)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n;
                try { n = s.ReceiveFrom(buf, ref from); }
                catch (Exception) { if (running) continue; return; }
                if (Encoding.ASCII.GetString(buf, 0, n).Trim() != "SEARCH") continue;
                string ip = ReplyIP ?? (bindAddress.Equals(IPAddress.Any) ? LocalAddressToward((IPEndPoint)from) : bindAddress.ToString());
                foreach (SimModule m in Modules)
                {
                    string reply = "FOUND\nID=" + m.ID + "\nALIAS=" + m.Alias + "\nDHCP=" + m.Dhcp + "\nIP=" + ip + "\nMASK=" + m.Mask + "\nGW=" + m.Gateway
                        + "\nMAC=" + m.Mac + "\nFW=" + m.Firmware + "\nNETID=" + m.Unit + "\nTCPPORT=" + m.Port + "\n";
                    try { udp.SendTo(Encoding.ASCII.GetBytes(reply), from); }
                    catch (SocketException) { }
                }
            }
        }

        /// <summary>The local address the system would use toward the requester (a UDP connect sends nothing).</summary>
        static string LocalAddressToward(IPEndPoint remote)
        {
            using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                s.Connect(remote);
                return ((IPEndPoint)s.LocalEndPoint).Address.ToString();
            }
        }

        void Accept(TcpListener l, SimModule m)
        {
            while (running)
            {
                Socket s;
                try { s = l.AcceptSocket(); }
                catch (Exception) { return; }
                s.NoDelay = true;
                lock (clients) clients.Add(s);
                Background(() => Serve(s, m));
            }
        }

        /// <summary>One Modbus TCP connection: MBAP header echoed, the reply sent in a single write.</summary>
        void Serve(Socket s, SimModule m)
        {
            byte[] head = new byte[7];
            try
            {
                while (running && ReadFull(s, head))
                {
                    int len = head[4] << 8 | head[5];
                    if (len < 2 || len > 254) break;
                    byte[] pdu = new byte[len - 1];
                    if (!ReadFull(s, pdu)) break;
                    byte[] r = m.Request(pdu);
                    byte[] frame = new byte[7 + r.Length];
                    Array.Copy(head, frame, 4);
                    frame[4] = (byte)((r.Length + 1) >> 8);
                    frame[5] = (byte)(r.Length + 1);
                    frame[6] = head[6];
                    Array.Copy(r, 0, frame, 7, r.Length);
                    s.Send(frame);
                }
            }
            catch (Exception) { }
            lock (clients) clients.Remove(s);
            s.Close();
        }

        static bool ReadFull(Socket s, byte[] buf)
        {
            for (int got = 0, n; got < buf.Length; got += n)
                if ((n = s.Receive(buf, got, buf.Length - got, SocketFlags.None)) <= 0) return false;
            return true;
        }
    }
}
