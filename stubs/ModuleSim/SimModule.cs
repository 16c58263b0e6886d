// Device stand-in (not part of the product): the state and Modbus register map of one simulated module.
using System;
using System.Diagnostics;
using System.Net;

namespace ModuleSim
{
    /// <summary>
    /// One simulated module: identity, state (public for tests) and the register map of
    /// notes/protocol.md section 2. Written values read back; readings change over time.
    /// </summary>
    public class SimModule
    {
        public const int MaxCh = 32;

        #region Register map (0-based PDU addresses; H holding, I input, D discrete input, C coil)
        public const int H_ADDR = 0x100, H_BAUD = 0x101, H_PARITY = 0x102, H_PROTOCOL = 0x103, H_TT = 0x104,
            H_FFV = 0x105, H_MDF = 0x106, H_SLEW = 0x107, H_DT = 0x108, H_WD = 0x109, H_RP = 0x10A,
            H_RN_CH = 0x10B, H_RN_PAN = 0x10C, H_CE_LO = 0x10D, H_CE_HI = 0x10E, H_CS = 0x10F,
            H_TD = 0x110, H_SR = 0x111, H_SE = 0x112, H_FW = 0x113, H_RV = 0x114, H_CW = 0x115, H_GT = 0x116,
            H_BB = 0x117, H_BI = 0x118, H_BL = 0x119, H_AB = 0x11A, H_BE = 0x11B,
            H_HO = 0x11C, H_TO = 0x11E, H_FO = 0x120, H_VO = 0x122, H_PS_PON = 0x124, H_PS_SAFE = 0x125,
            H_HWDT_EN = 0x130, H_HWDT_TO = 0x131, H_LOG_EN = 0x138, H_LOG_INT = 0x139, H_DHCP = 0x150, H_TCPPORT = 0x157,
            H_SECU = 0x170, H_BLE_EN = 0x190, H_LED_SRC = 0x198, H_LED_VAL = 0x199;
        // text: 16 registers of two ASCII chars (high byte first, NUL padded); IPv4: 2 registers of two bytes
        public const int H_ALIAS = 0x140, H_SSID = 0x160, H_BLE_NAME = 0x180, H_IP = 0x151, H_MASK = 0x153, H_GW = 0x155;
        // per channel: + ch (AH/AL: + 2 ch, float32 high word first)
        public const int H_TC = 0x200, H_SLEWCH = 0x220, H_AO = 0x240, H_PO = 0x260, H_SV = 0x280,
            H_CJ = 0x2A0, H_TF = 0x2C0, H_AM = 0x2E0, H_AH = 0x300, H_AL = 0x340, H_AOTYPE = 0x380;
        public const int I_AI = 0x000, I_RB = 0x020, I_CN = 0x040, I_DS = 0x080, I_WS = 0x081, I_NAME = 0x0A0, I_HWDT = 0x082, I_LOG_CNT = 0x084, I_DIP = 0x088, I_CJC = 0x089;
        public const int D_DI = 0x000, D_LH = 0x020, D_LL = 0x040, D_AS_HI = 0x060, D_AS_LO = 0x080;
        public const int C_DO = 0x000, C_CZ = 0x020, C_LC = 0x040, C_XH = 0x060, C_XL = 0x080, C_HWDT_CLR = 0x0A0, C_LOG_CLR = 0x0A1;
        #endregion

        // type code, minimum, maximum, Modbus counts per engineering unit (as the shared library's range table)
        static readonly float[,] Ranges = {
            { 0x00, -15, 15, 1000 }, { 0x01, -50, 50, 1000 }, { 0x02, -100, 100, 100 }, { 0x03, -500, 500, 10 },
            { 0x04, -1, 1, 10000 }, { 0x05, -2.5f, 2.5f, 10000 }, { 0x06, -20, 20, 1000 }, { 0x07, 4, 20, 1000 },
            { 0x08, -10, 10, 1000 }, { 0x09, -5, 5, 10000 }, { 0x0A, -1, 1, 10000 }, { 0x0B, -500, 500, 10 },
            { 0x0C, -150, 150, 100 }, { 0x0D, -20, 20, 1000 }, { 0x0E, -210, 760, 10 }, { 0x0F, -270, 1372, 10 },
            { 0x10, -270, 400, 10 }, { 0x11, -270, 1000, 10 }, { 0x12, 0, 1768, 10 }, { 0x13, 0, 1768, 10 },
            { 0x14, 0, 1820, 10 }, { 0x15, -270, 1300, 10 }, { 0x16, 0, 2320, 10 }, { 0x17, -200, 800, 10 },
            { 0x18, -200, 100, 10 }, { 0x19, -200, 900, 10 }, { 0x1A, 0, 20, 1000 }, { 0x1B, -150, 150, 100 },
            { 0x1C, -50, 50, 100 }, { 0x1D, 0, 2.5f, 10000 }, { 0x2A, -200, 600, 10 } };

        public string ID, Alias, Mac, Firmware;
        public int Port, AICh, AOCh, DICh, DOCh;
        /// <summary>Channel kinds of a Wi-Fi/CL logger (CO, CO2, HCHO, TVOC, RH, TC, TF, DC, DF); null for other modules.</summary>
        public string[] Kinds;
        /// <summary>False: AI and DI are not regenerated, so a test can set them; latches, counters and alarms still follow.</summary>
        public bool Live = true;

        public byte Unit, FF;
        public ushort TT, Baud = 6, Parity, Protocol = 1, DelayTime, RFPower = 10, RFChannel = 1, PanID = 0x0100,
            Select7016, TCDetect, SampleRate, SingleEnded, FilterWidth = 10, ReverseDO, DI32Bit, BatteryMask,
            BuzzerSec = 10, Backlight = 128, AutoBaseline, BuzzerMask, PowerOnDO, SafeDO, DSub, WiringMask;
        public uint EnableMask;
        public float HumidOffset, TempOffset, HCHOOffset, TVOCOffset;
        public byte[] AIType = new byte[MaxCh], AOType = new byte[MaxCh], AOSlew = new byte[MaxCh], AlarmMode = new byte[MaxCh];
        public short[] AI = new short[MaxCh], CJCOffset = new short[MaxCh], TempOffsetCh = new short[MaxCh];
        public ushort[] AO = new ushort[MaxCh], PowerOnAO = new ushort[MaxCh], SafeAO = new ushort[MaxCh];
        public float[] HighLimit = new float[MaxCh], LowLimit = new float[MaxCh];
        public bool[] DI = new bool[MaxCh], HighLatch = new bool[MaxCh], LowLatch = new bool[MaxCh], DO = new bool[MaxCh],
            HighAlarm = new bool[MaxCh], LowAlarm = new bool[MaxCh];
        public uint[] Counter = new uint[MaxCh];
        /// <summary>Host watchdog (timeout in 0.1 s; status 1 = no request for the timeout), data logger (interval in s),
        /// Wi-Fi settings (IP and TCP port wait for a restart; the search reply reports the rest), Bluetooth, LED display, DIP switch, CJC (degC x 100).</summary>
        public ushort HostWDT, HostWDTTimeout = 100, HostWDTStatus, LogEnable, LogInterval = 60, Dhcp, TcpPort, Security = 3,
            BLEEnable, LEDSource, DipSwitch;
        public uint LogCount;
        public string IP, Mask, Gateway, SSID = "", BLEName;
        public float LEDValue;
        public short CJCTemp = 2500;

        bool[] lastDI = new bool[MaxCh];
        Stopwatch clock = Stopwatch.StartNew();
        double lastRequest, lastLog;

        public SimModule(string id, int index, int port, int[] counts)
        {
            ID = id;
            Alias = "Sim" + (index + 1);
            Mac = "02-00-00-00-77-" + (index + 1).ToString("X2");
            Firmware = id == "7017" ? "C104" : char.IsDigit(id[0]) ? "B401" : "A201";
            Unit = (byte)(index + 1);
            Port = port;
            TcpPort = (ushort)port;
            BLEName = id;
            AICh = Math.Min(counts[0], MaxCh); AOCh = Math.Min(counts[1], MaxCh);
            DICh = Math.Min(counts[2], MaxCh); DOCh = Math.Min(counts[3], MaxCh);
            Kinds = LoggerKinds(id);
            bool thermo = id.Contains("18") || id.Contains("19") || id.Contains("7011");
            for (int ch = 0; ch < MaxCh; ch++)
            {
                AIType[ch] = (byte)(thermo ? 0x0F : 0x08);
                // universal I/O: the upper half of the AO/DI channels starts as DI (type 0F)
                AOType[ch] = (byte)(AICh > 0 && AOCh > 8 && ch >= AOCh / 2 ? 0x0F : 0x02);
            }
            TT = (ushort)(AICh > 0 ? AIType[0] : AOCh > 0 ? 0x32 : 0);
            EnableMask = AICh >= 32 ? uint.MaxValue : (1u << AICh) - 1;
            Update();
        }

        static string[] LoggerKinds(string id)
        {
            string n = id.Replace("-", "");
            string gas = n.Contains("DL301") || n.Contains("CL201") ? "CO," : n.Contains("DL302") || n.Contains("CL202") ? "CO2,"
                : n.Contains("DL303") || n.Contains("CL203") ? "CO,CO2," : n.Contains("CL204") ? "HCHO,TVOC,"
                : n.Contains("CL207") ? "HCHO," : n.Contains("CL208") ? "TVOC," : n.Contains("DL10") ? "" : null;
            if (gas == null) return null;
            return (gas + (n.Contains("DL10") ? "RH,TC,TF" : "RH,TC,TF,DC,DF")).Split(',');
        }

        /// <summary>Counts per engineering unit of channel ch (loggers: x100, gases x1).</summary>
        public float Scale(int ch)
        {
            if (Kinds != null) return ch < Kinds.Length && (Kinds[ch] == "CO" || Kinds[ch] == "CO2" || Kinds[ch] == "HCHO" || Kinds[ch] == "TVOC") ? 1 : 100;
            for (int i = 0; i < Ranges.GetLength(0); i++)
                if (Ranges[i, 0] == AIType[ch]) return Ranges[i, 3];
            return 1000;
        }

        double Reading(int ch, double t)
        {
            double s = Math.Sin(2 * Math.PI * t / (20 + 3 * ch) + ch);
            if (Kinds == null)
            {
                float min = -10, max = 10;
                for (int i = 0; i < Ranges.GetLength(0); i++)
                    if (Ranges[i, 0] == AIType[ch]) { min = Ranges[i, 1]; max = Ranges[i, 2]; }
                return (EnableMask >> ch & 1) == 0 ? 0 : min + (max - min) * (0.5 + 0.35 * s);
            }
            double rh = 50 + 15 * Math.Sin(2 * Math.PI * t / 30) + HumidOffset;
            double tc = 24 + 4 * Math.Sin(2 * Math.PI * t / 40) + TempOffset;
            double g = Math.Log(Math.Max(rh, 1) / 100) + 17.62 * tc / (243.12 + tc), dew = 243.12 * g / (17.62 - g);
            switch (ch < Kinds.Length ? Kinds[ch] : "")
            {
                case "CO": return 5 + 4 * s;
                case "CO2": return 800 + 400 * s;
                case "HCHO": return 60 + 40 * s + HCHOOffset;
                case "TVOC": return 300 + 200 * s + TVOCOffset;
                case "RH": return rh;
                case "TC": return tc;
                case "TF": return tc * 1.8 + 32;
                case "DC": return dew;
                case "DF": return dew * 1.8 + 32;
            }
            return 0;
        }

        /// <summary>Brings readings, DI latches and counters, alarms and the alarm-driven DO up to now.</summary>
        public void Update()
        {
            double t = clock.Elapsed.TotalSeconds;
            bool anyMode = false, anyAlarm = false;
            for (int ch = 0; ch < AICh; ch++)
            {
                if (Live) AI[ch] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(Reading(ch, t) * Scale(ch))));
                float eng = AI[ch] / Scale(ch);
                // momentary (1) follows the value, latch (2) holds until cleared, disabled (0) is off
                HighAlarm[ch] = AlarmMode[ch] != 0 && (eng > HighLimit[ch] || AlarmMode[ch] == 2 && HighAlarm[ch]);
                LowAlarm[ch] = AlarmMode[ch] != 0 && (eng < LowLimit[ch] || AlarmMode[ch] == 2 && LowAlarm[ch]);
                anyMode |= AlarmMode[ch] != 0;
                anyAlarm |= HighAlarm[ch] || LowAlarm[ch];
            }
            if (HostWDT != 0 && t - lastRequest > HostWDTTimeout / 10.0) HostWDTStatus = 1;
            for (; LogEnable != 0 && LogInterval > 0 && t - lastLog >= LogInterval; lastLog += LogInterval) LogCount++;
            if (Live) CJCTemp = (short)Math.Round(2500 + 50 * Math.Sin(2 * Math.PI * t / 60));
            // an alarm in use owns DO0
            if (anyMode && DOCh > 0) DO[0] = anyAlarm;
            for (int ch = 0; ch < DICh; ch++)
            {
                if (Live) DI[ch] = ((long)(t / (2 + 0.5 * ch)) & 1) == 1;
                if (DI[ch] && !lastDI[ch])
                {
                    HighLatch[ch] = true;
                    Counter[ch] = DI32Bit != 0 ? Counter[ch] + 1 : (Counter[ch] + 1) & 0xFFFF;
                }
                if (!DI[ch] && lastDI[ch]) LowLatch[ch] = true;
                lastDI[ch] = DI[ch];
            }
        }

        #region Register access
        static bool In(int a, int start, int n, out int ch) { ch = a - start; return ch >= 0 && ch < n; }
        static void Rw(ref byte f, ref ushort v, bool w) { if (w) f = (byte)v; else v = f; }
        static void Rw(ref ushort f, ref ushort v, bool w) { if (w) f = v; else v = f; }
        static void Rw(ref short f, ref ushort v, bool w) { if (w) f = (short)v; else v = (ushort)f; }
        static void Half(ref uint f, int shift, ref ushort v, bool w)
        {
            if (w) f = f & ~(0xFFFFu << shift) | (uint)v << shift; else v = (ushort)(f >> shift);
        }
        static void RwFloat(ref float f, int half, ref ushort v, bool w)
        {
            uint bits = BitConverter.ToUInt32(BitConverter.GetBytes(f), 0);
            Half(ref bits, half == 0 ? 16 : 0, ref v, w);
            if (w) f = BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
        }
        /// <summary>Register i of a 32-char text: two chars, high byte first, NUL padded.</summary>
        static void RwText(ref string f, int i, ref ushort v, bool w)
        {
            char[] c = (f ?? "").PadRight(32, '\0').ToCharArray(0, 32);
            if (w)
            {
                c[2 * i] = (char)(v >> 8); c[2 * i + 1] = (char)(v & 0xFF);
                f = new string(c).TrimEnd('\0');
            }
            else v = (ushort)((c[2 * i] & 0xFF) << 8 | c[2 * i + 1] & 0xFF);
        }
        /// <summary>Register i (0, 1) of an IPv4 address: bytes 2i, 2i+1.</summary>
        static void RwIP(ref string f, int i, ref ushort v, bool w)
        {
            byte[] b = IPAddress.Parse(f ?? "0.0.0.0").GetAddressBytes();
            if (w)
            {
                b[2 * i] = (byte)(v >> 8); b[2 * i + 1] = (byte)v;
                f = new IPAddress(b).ToString();
            }
            else v = (ushort)(b[2 * i] << 8 | b[2 * i + 1]);
        }
        void FFBits(int mask, int shift, ref ushort v, bool w)
        {
            if (w) FF = (byte)(FF & ~mask | v << shift & mask); else v = (ushort)((FF & mask) >> shift);
        }
        /// <summary>Reads a clear coil as 0; true when a write of 1 asks for the clear.</summary>
        static bool Pulse(ref bool v, bool w) { bool on = w && v; if (!w) v = false; return on; }

        /// <summary>Reads (w false) or writes one holding register; false for an address the map does not hold.</summary>
        bool Holding(int a, ref ushort v, bool w)
        {
            int ch;
            switch (a)
            {
                case H_ADDR: Rw(ref Unit, ref v, w); return true;
                case H_BAUD: Rw(ref Baud, ref v, w); return true;
                case H_PARITY: Rw(ref Parity, ref v, w); return true;
                case H_PROTOCOL: Rw(ref Protocol, ref v, w); return true;
                case H_TT:
                    Rw(ref TT, ref v, w);
                    // one type for every AI channel, but on the modules whose windows set a type per channel
                    if (w && ID != "7019" && ID != "6026")
                        for (ch = 0; ch < AICh; ch++) AIType[ch] = (byte)TT;
                    return true;
                case H_FFV: FFBits(0xA0, 0, ref v, w); return true;
                case H_MDF:
                    if (w) FF = (byte)(FF & ~3 | (v == 0 ? 2 : 0)); else v = (ushort)((FF & 3) == 2 ? 0 : 1);
                    return true;
                case H_SLEW: FFBits(0x3C, 2, ref v, w); return true;
                case H_DT: Rw(ref DelayTime, ref v, w); return true;
                case H_WD: FFBits(0x10, 4, ref v, w); return true;
                case H_RP: Rw(ref RFPower, ref v, w); return true;
                case H_RN_CH: Rw(ref RFChannel, ref v, w); return true;
                case H_RN_PAN: Rw(ref PanID, ref v, w); return true;
                case H_CE_LO: Half(ref EnableMask, 0, ref v, w); return true;
                case H_CE_HI: Half(ref EnableMask, 16, ref v, w); return true;
                case H_CS: Rw(ref Select7016, ref v, w); return true;
                case H_TD: Rw(ref TCDetect, ref v, w); return true;
                case H_SR: Rw(ref SampleRate, ref v, w); return true;
                case H_SE: Rw(ref SingleEnded, ref v, w); return true;
                case H_FW: Rw(ref FilterWidth, ref v, w); return true;
                case H_RV: Rw(ref ReverseDO, ref v, w); return true;
                case H_CW: Rw(ref DI32Bit, ref v, w); return true;
                case H_GT: FFBits(0x04, 2, ref v, w); return true;
                case H_BB: Rw(ref BatteryMask, ref v, w); return true;
                case H_BI: Rw(ref BuzzerSec, ref v, w); return true;
                case H_BL: Rw(ref Backlight, ref v, w); return true;
                case H_AB: Rw(ref AutoBaseline, ref v, w); return true;
                case H_BE: Rw(ref BuzzerMask, ref v, w); return true;
                case H_HO: case H_HO + 1: RwFloat(ref HumidOffset, a - H_HO, ref v, w); return true;
                case H_TO: case H_TO + 1: RwFloat(ref TempOffset, a - H_TO, ref v, w); return true;
                case H_FO: case H_FO + 1: RwFloat(ref HCHOOffset, a - H_FO, ref v, w); return true;
                case H_VO: case H_VO + 1: RwFloat(ref TVOCOffset, a - H_VO, ref v, w); return true;
                case H_PS_PON: Rw(ref PowerOnDO, ref v, w); return true;
                case H_PS_SAFE: Rw(ref SafeDO, ref v, w); return true;
                case H_HWDT_EN: Rw(ref HostWDT, ref v, w); return true;
                case H_HWDT_TO: Rw(ref HostWDTTimeout, ref v, w); return true;
                case H_LOG_EN:
                    if (w && LogEnable == 0 && v != 0) lastLog = clock.Elapsed.TotalSeconds;
                    Rw(ref LogEnable, ref v, w); return true;
                case H_LOG_INT: Rw(ref LogInterval, ref v, w); return true;
                case H_DHCP: Rw(ref Dhcp, ref v, w); return true;
                case H_TCPPORT: Rw(ref TcpPort, ref v, w); return true;
                case H_SECU: Rw(ref Security, ref v, w); return true;
                case H_BLE_EN: Rw(ref BLEEnable, ref v, w); return true;
                case H_LED_SRC: Rw(ref LEDSource, ref v, w); return true;
                case H_LED_VAL: case H_LED_VAL + 1: RwFloat(ref LEDValue, a - H_LED_VAL, ref v, w); return true;
            }
            // TC is the AI type; on a module without AI it is the AO type (the same as H_AOTYPE)
            if (In(a, H_TC, AICh > 0 ? AICh : AOCh, out ch)) Rw(ref (AICh > 0 ? AIType : AOType)[ch], ref v, w);
            else if (In(a, H_AOTYPE, AOCh, out ch)) Rw(ref AOType[ch], ref v, w);
            else if (In(a, H_SLEWCH, AOCh, out ch)) Rw(ref AOSlew[ch], ref v, w);
            else if (In(a, H_AO, AOCh, out ch)) Rw(ref AO[ch], ref v, w);
            else if (In(a, H_PO, AOCh, out ch)) Rw(ref PowerOnAO[ch], ref v, w);
            else if (In(a, H_SV, AOCh, out ch)) Rw(ref SafeAO[ch], ref v, w);
            else if (In(a, H_CJ, AICh, out ch)) Rw(ref CJCOffset[ch], ref v, w);
            else if (In(a, H_TF, AICh, out ch)) Rw(ref TempOffsetCh[ch], ref v, w);
            else if (In(a, H_AM, AICh, out ch)) Rw(ref AlarmMode[ch], ref v, w);
            else if (In(a, H_AH, 2 * AICh, out ch)) RwFloat(ref HighLimit[ch / 2], ch % 2, ref v, w);
            else if (In(a, H_AL, 2 * AICh, out ch)) RwFloat(ref LowLimit[ch / 2], ch % 2, ref v, w);
            else if (In(a, H_ALIAS, 16, out ch)) RwText(ref Alias, ch, ref v, w);
            else if (In(a, H_SSID, 16, out ch)) RwText(ref SSID, ch, ref v, w);
            else if (In(a, H_BLE_NAME, 16, out ch)) RwText(ref BLEName, ch, ref v, w);
            else if (In(a, H_IP, 2, out ch)) RwIP(ref IP, ch, ref v, w);
            else if (In(a, H_MASK, 2, out ch)) RwIP(ref Mask, ch, ref v, w);
            else if (In(a, H_GW, 2, out ch)) RwIP(ref Gateway, ch, ref v, w);
            else return false;
            return true;
        }

        bool Input(int a, out ushort v)
        {
            int ch;
            v = 0;
            if (In(a, I_AI, AICh, out ch)) v = (ushort)AI[ch];
            else if (In(a, I_RB, AOCh, out ch)) v = AO[ch];
            else if (In(a, I_CN, 2 * DICh, out ch)) v = (ushort)(Counter[ch / 2] >> (ch % 2 == 0 ? 16 : 0));
            else if (a == I_DS) v = DSub;
            else if (a == I_WS) v = WiringMask;
            else if (a == I_HWDT) v = HostWDTStatus;
            else if (In(a, I_LOG_CNT, 2, out ch)) v = (ushort)(LogCount >> (ch == 0 ? 16 : 0));
            else if (a == I_DIP) v = DipSwitch;
            else if (a == I_CJC) v = (ushort)CJCTemp;
            else if (In(a, I_NAME, 8, out ch)) v = (ushort)(NameChar(2 * ch) << 8 | NameChar(2 * ch + 1));
            else return false;
            return true;
        }

        /// <summary>The module name, 16 ASCII characters NUL padded, two to a register.</summary>
        int NameChar(int i)
        {
            return i < ID.Length ? ID[i] : 0;
        }

        bool Discrete(int a, out bool v)
        {
            int ch;
            v = false;
            if (In(a, D_DI, DICh, out ch)) v = DI[ch];
            else if (In(a, D_LH, DICh, out ch)) v = HighLatch[ch];
            else if (In(a, D_LL, DICh, out ch)) v = LowLatch[ch];
            else if (In(a, D_AS_HI, MaxCh, out ch)) v = HighAlarm[ch];
            else if (In(a, D_AS_LO, MaxCh, out ch)) v = LowAlarm[ch];
            else return false;
            return true;
        }

        bool Coil(int a, ref bool v, bool w)
        {
            int ch;
            if (In(a, C_DO, DOCh, out ch)) { if (w) DO[ch] = v; else v = DO[ch]; }
            else if (In(a, C_CZ, DICh, out ch)) { if (Pulse(ref v, w)) Counter[ch] = 0; }
            else if (a == C_LC) { if (Pulse(ref v, w)) { Array.Clear(HighLatch, 0, MaxCh); Array.Clear(LowLatch, 0, MaxCh); } }
            else if (In(a, C_XH, AICh, out ch)) { if (Pulse(ref v, w)) HighAlarm[ch] = false; }
            else if (In(a, C_XL, AICh, out ch)) { if (Pulse(ref v, w)) LowAlarm[ch] = false; }
            else if (a == C_HWDT_CLR) { if (Pulse(ref v, w)) HostWDTStatus = 0; }
            else if (a == C_LOG_CLR) { if (Pulse(ref v, w)) LogCount = 0; }
            else return false;
            return true;
        }
        #endregion

        static byte[] Error(int fc, int code) { return new byte[] { (byte)(fc | 0x80), (byte)code }; }

        /// <summary>Answers one Modbus PDU (function code first, no unit id) with the reply PDU.</summary>
        public byte[] Request(byte[] q)
        {
            lock (this)
            {
                // In this stub, a PDU shorter than five bytes gets exception 3 whatever its
                // function code. The Modbus application protocol instead checks the function code
                // first and answers exception 1 for a code the server does not support. So a
                // one-byte request such as function 0x07 gets exception 3 here.
                if (q.Length < 5) return Error(q.Length > 0 ? q[0] : 0, 3);
                int fc = q[0], a = q[1] << 8 | q[2], n = q[3] << 8 | q[4];
                bool b;
                ushort v;
                byte[] r;
                Update();
                lastRequest = clock.Elapsed.TotalSeconds;
                switch (fc)
                {
                    case 0x01:
                    case 0x02:
                        if (n < 1 || n > 2000) return Error(fc, 3);
                        r = new byte[2 + (n + 7) / 8];
                        r[0] = (byte)fc; r[1] = (byte)(r.Length - 2);
                        for (int i = 0; i < n; i++)
                        {
                            b = false;
                            if (!(fc == 1 ? Coil(a + i, ref b, false) : Discrete(a + i, out b))) return Error(fc, 2);
                            if (b) r[2 + i / 8] |= (byte)(1 << i % 8);
                        }
                        return r;
                    case 0x03:
                    case 0x04:
                        if (n < 1 || n > 125) return Error(fc, 3);
                        r = new byte[2 + 2 * n];
                        r[0] = (byte)fc; r[1] = (byte)(2 * n);
                        for (int i = 0; i < n; i++)
                        {
                            v = 0;
                            if (!(fc == 3 ? Holding(a + i, ref v, false) : Input(a + i, out v))) return Error(fc, 2);
                            r[2 + 2 * i] = (byte)(v >> 8); r[3 + 2 * i] = (byte)v;
                        }
                        return r;
                    case 0x05:
                        if (n != 0xFF00 && n != 0) return Error(fc, 3);
                        b = n != 0;
                        if (!Coil(a, ref b, true)) return Error(fc, 2);
                        break;
                    case 0x06:
                        v = (ushort)n;
                        if (!Holding(a, ref v, true)) return Error(fc, 2);
                        break;
                    case 0x0F:
                    case 0x10:
                        int size = fc == 0x0F ? (n + 7) / 8 : 2 * n;
                        if (n < 1 || n > (fc == 0x0F ? 1968 : 123) || q.Length < 6 + size || q[5] != size) return Error(fc, 3);
                        for (int i = 0; i < n; i++)
                        {
                            b = false; v = 0;
                            if (!(fc == 0x0F ? Coil(a + i, ref b, false) : Holding(a + i, ref v, false))) return Error(fc, 2);
                        }
                        for (int i = 0; i < n; i++)
                        {
                            b = (q[6 + i / 8] >> i % 8 & 1) == 1;
                            v = (ushort)(fc == 0x0F ? 0 : q[6 + 2 * i] << 8 | q[7 + 2 * i]);
                            if (fc == 0x0F) Coil(a + i, ref b, true); else Holding(a + i, ref v, true);
                        }
                        break;
                    default:
                        return Error(fc, 1);
                }
                Update();
                r = new byte[5];
                Array.Copy(q, r, 5);
                return r;
            }
        }
    }
}
