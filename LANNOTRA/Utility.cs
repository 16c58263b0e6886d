/*
 * Holds shared helpers for number formatting, firmware-string conversion, broadcast UDP discovery
 * of modules and loading a module's settings library. UDPSearch sends one "SEARCH" datagram to the
 * subnet broadcast address of the adapter in udpClient. It then polls for replies for about three
 * seconds, turns each new reply into a CIO through ParseSearchReply, completes it from the module
 * INI and passes it to EventCenter. StopUDPSearch ends a running search through the shared
 * searchGeneration counter that the poll loop checks. LoadIO builds a plugin from a DLL by
 * reflection and, if the plugin opened a window, keeps driving its update methods until that
 * window closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// 共用函式: 數字格式、UDP 搜尋模組、載入模組的設定程式庫
    /// </summary>
    public static class Utility
    {
        public static bool Debug = false;
        public static bool USB = false;
        public static bool LogProtocol = false;
        public static string Language = "English";
        public static int OSPlatform = (int)OSPlatformType.PC;
        public static SearchComportOption sOption = new SearchComportOption();
        /// <summary>
        /// NetInterfaceForm 選取的網路卡
        /// </summary>
        public static UDPInterface udpClient;

        /// <summary>
        /// Both values are copied from IOModule once, when this class is first initialised.
        /// </summary>
        public static string assemName = IOModule.assemName;
        public static string assemVer = IOModule.assemVer;

        /// <summary>
        /// UDP 搜尋使用的埠號
        /// </summary>
        public const int SearchPort = 57321;
        /// <summary>
        /// Each UDPSearch call takes a new value of this counter, and StopUDPSearch or a later
        /// search also increments it. A running poll loop whose captured value no longer matches
        /// therefore stops after its current step.
        /// </summary>
        static int searchGeneration = 0;

        public static string UseLanguage
        {
            get { return Language; }
            set { Language = value; }
        }

        public static string GetVersion()
        {
            return assemVer;
        }

        /// <summary>
        /// Formats in fixed point with `decimals` places and a dot separator under any culture, for
        /// example 3.14159f with 2 gives "3.14".
        /// </summary>
        public static string Float2Str(float value, int intDigits, int decimals)
        {
            return value.ToString("F" + decimals, CultureInfo.InvariantCulture);
        }

        public static string Double2Str(double value, int intDigits, int decimals)
        {
            return value.ToString("F" + decimals, CultureInfo.InvariantCulture);
        }

        public static float Str2Float(string s)
        {
            float value;
            // Commas are turned into dots, so "1,5" parses as 1.5. Text that cannot be parsed
            // returns 0, so a failed parse looks the same as a real zero. `s` must not be null,
            // because Trim is called on it.
            if (float.TryParse(s.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return 0;
        }

        public static string Hex(int value, int width)
        {
            // Produces uppercase hex padded with zeros to `width`, for example 255 with width 4
            // gives "00FF".
            return value.ToString("X" + width);
        }

        /// <summary>
        /// 韌體版本字串 (十六進位, 例如 "A201" 或 "B4.02") 轉數值, 無法轉換時傳回 0
        /// </summary>
        public static int ToFirmware(string firmware)
        {
            StringBuilder hex = new StringBuilder();
            // Only hex digits are kept, so "B4.02" becomes "B402", which is 46082, and "A201" is
            // 41473.
            foreach (char c in firmware ?? string.Empty)
                if (Uri.IsHexDigit(c)) hex.Append(c);
            int value;
            // A string with no hex digits, or with more than 8 of them, which is too many for an
            // int, returns 0.
            if (hex.Length == 0 || hex.Length > 8 || !int.TryParse(hex.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                return 0;
            return value;
        }

        /// <summary>
        /// 在選取的網路卡上以廣播搜尋模組, 約三秒, 每個回覆的模組產生一個 CIO
        /// </summary>
        public static void UDPSearch()
        {
            int generation = ++searchGeneration;
            if (udpClient == null)
            {
                // Progress value 99 is the final step reported by the loop below, so a caller
                // waiting for the last step also ends here.
                EventCenter.Raise("No network adapter selected", "UDP search");
                EventCenter.UDPSearchProgess(99);
                return;
            }
            IPAddress local = IPAddress.Parse(udpClient.IP);
            byte[] ip = local.GetAddressBytes();
            byte[] mask = GetMask(local).GetAddressBytes();
            for (int i = 0; i < 4; i++) ip[i] = (byte)(ip[i] | ~mask[i]);
            List<string> macList = new List<string>();
            using (Socket skt = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                try
                {
                    skt.EnableBroadcast = true;
                    // Binding to the selected adapter's address makes the broadcast leave through
                    // that adapter, and port 0 lets the OS choose a local port for the replies.
                    skt.Bind(new IPEndPoint(local, 0));
                    skt.SendTo(Encoding.ASCII.GetBytes("SEARCH\n"), new IPEndPoint(new IPAddress(ip), SearchPort));
                }
                catch (SocketException ex)
                {
                    EventCenter.Raise(ex.Message, "UDP search");
                    EventCenter.UDPSearchProgess(99);
                    return;
                }
                byte[] buf = new byte[1024];
                // 100 steps with a 30 ms sleep each give roughly three seconds of listening.
                for (int step = 0; step < 100 && generation == searchGeneration; step++)
                {
                    // Reads only while data is waiting, so ReceiveFrom never blocks and the step
                    // timing holds.
                    while (skt.Available > 0)
                    {
                        EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        int len = skt.ReceiveFrom(buf, ref from);
                        CIO io = ParseSearchReply(Encoding.ASCII.GetString(buf, 0, len));
                        // Repeated replies from the same MAC are dropped, so a module that answers
                        // twice is reported once.
                        if (io == null || macList.Contains(io.MAC)) continue;
                        macList.Add(io.MAC);
                        // The INI loader receives `io` by reference and may replace it before it
                        // is raised.
                        Document.LoadModuleINI(io.module.ID, ref io);
                        EventCenter.FindIO(io);
                    }
                    EventCenter.UDPSearchProgess(step);
                    Thread.Sleep(30);
                }
            }
        }

        /// <summary>
        /// 停止搜尋, 未搜尋時無作用
        /// </summary>
        public static void StopUDPSearch()
        {
            searchGeneration++;
        }

        static IPAddress GetMask(IPAddress local)
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                foreach (UnicastIPAddressInformation addr in nic.GetIPProperties().UnicastAddresses)
                    if (addr.Address.Equals(local) && addr.IPv4Mask != null)
                        return addr.IPv4Mask;
            return IPAddress.Parse(IPAddress.IsLoopback(local) ? "255.0.0.0" : "255.255.255.0");
        }

        /// <summary>
        /// 解析搜尋回覆: "FOUND" 後接 KEY=value 各行
        /// </summary>
        static CIO ParseSearchReply(string reply)
        {
            string[] lines = reply.Replace("\r", "").Split('\n');
            // After carriage returns are removed, the first line must be exactly "FOUND". Lines
            // without '=' are skipped and unknown keys are ignored. Each line is split at its
            // first '=', so a value may itself contain '='.
            if (lines[0] != "FOUND") return null;
            CIO io = new CIO();
            foreach (string line in lines)
            {
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                string value = line.Substring(eq + 1);
                switch (line.Substring(0, eq))
                {
                    case "ID": io.module.ID = value; break;
                    case "ALIAS": io.module.Aliases = value; break;
                    case "DHCP": io.DHCP = Convert.ToInt16(value); break;
                    case "IP": io.IP = value; break;
                    case "MASK": io.Mask = value; break;
                    case "GW": io.Gateway = value; break;
                    case "MAC": io.MAC = value; break;
                    case "FW": io.module.Firmware = value; break;
                    case "NETID": io.netAddress = Convert.ToInt16(value); break;
                    case "TCPPORT": io.tcpPort = Convert.ToInt32(value); break;
                }
            }
            // ID and MAC are both required, because the MAC is the key for removing duplicates and
            // the ID selects the module INI.
            if (io.module.ID == null || io.MAC == null) return null;
            io.useInterface = (short)Var.INTERFACE.INTERNET_TCP;
            io.useProtocol = (short)Var.PROTOCOL.MTCP;
            // 搜尋回覆不含序列埠設定: 顯示用的預設值
            io.supportedProtocol = (short)Var.PROTOCOL.ASCII;
            io.useBaudrate = (int)Var.SPEED.Bd115200;
            io.useStopBit = 1;
            io.slotLocate = -1;
            io.module.moduleType = (short)ModuleType.normalIO;
            io.useTimeout = 1000;
            io.retry = 2;
            return io;
        }

        /// <summary>
        /// 載入模組的設定程式庫並執行; 以 Show() 開啟視窗的程式庫, 在視窗關閉前持續更新
        /// </summary>
        public static bool LoadIO(string dllPath, CIO io, bool ifOffline)
        {
            IPlugin plugin;
            try
            {
                // The type must be named moduleNameSpace.moduleClass and implement IPlugin. Any
                // load or construction failure is reported and returns false.
                Assembly assem = Assembly.LoadFrom(dllPath);
                Type type = assem.GetType(io.module.moduleNameSpace + "." + io.module.moduleClass, false);
                if (type == null || !typeof(IPlugin).IsAssignableFrom(type))
                {
                    EventCenter.Raise("Can not find " + io.module.moduleNameSpace + "." + io.module.moduleClass + " in " + dllPath, io.module.ID);
                    return false;
                }
                plugin = (IPlugin)Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, io.module.ID + " is not supported");
                return false;
            }
            // Open forms are recorded before Execute so that a form opened by the plugin can be
            // found afterwards. If there are several new forms, the last one found is used.
            List<Form> before = new List<Form>();
            foreach (Form f in Application.OpenForms) before.Add(f);
            plugin.Execute(io, ifOffline);
            Form window = null;
            foreach (Form f in Application.OpenForms) if (!before.Contains(f)) window = f;
            Type pType = plugin.GetType();
            // These methods are looked up by name, outside the IPlugin contract. OnConfigEvent and
            // OnExceptionMessage are optional.
            MethodInfo update = pType.GetMethod("Update"), canUpdate = pType.GetMethod("CanUpdate"),
                shutdown = pType.GetMethod("Shutdown"), onConfig = pType.GetMethod("OnConfigEvent"),
                onException = pType.GetMethod("OnExceptionMessage");
            // Returns true at once when no new window stayed open (for example, after a dialog has
            // already closed) or when any of Update, CanUpdate or Shutdown is missing.
            if (window == null || update == null || canUpdate == null || shutdown == null)
                return true;
            EventCenter.ConfigEventHandler config = delegate (int grade, string title, string message)
            {
                if (onConfig != null) onConfig.Invoke(plugin, new object[] { grade, title, message });
            };
            EventCenter.ExceptionHandler exception = delegate (string source, string message)
            {
                if (onException != null) onException.Invoke(plugin, new object[] { source, message });
            };
            EventCenter.doConfigEvent += config;
            EventCenter.ExceptionEvent += exception;
            try
            {
                // Pumps window messages every 20 ms and calls Update only when CanUpdate returns
                // true. Shutdown runs once the window is hidden or disposed.
                while (!window.IsDisposed && window.Visible)
                {
                    if ((bool)canUpdate.Invoke(plugin, null)) update.Invoke(plugin, null);
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                shutdown.Invoke(plugin, null);
            }
            catch (Exception ex)
            {
                // Reflection wraps exceptions from the plugin, so the inner message is the one
                // reported.
                EventCenter.Raise((ex.InnerException ?? ex).Message, io.module.ID);
            }
            // The handlers are removed whether or not the loop threw, because the catch above
            // swallows the error.
            EventCenter.doConfigEvent -= config;
            EventCenter.ExceptionEvent -= exception;
            return true;
        }
    }
}
