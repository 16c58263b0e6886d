/*
 * Builds the commands for analog input modules and DL/CL loggers: reading values, channel
 * settings, alarms, DO, power-on and safe masks, and compensation offsets. Each public method
 * checks io.useProtocol. At 0 it sends an ASCII command through Protocol.SendDCON and parses the
 * reply text. Otherwise it reads or writes Modbus registers, coils or discrete inputs at the
 * addresses declared below. Simple settings go through the shared Protocol.SetValue, GetValue,
 * SetFloat and GetFloat helpers, which receive both the ASCII key and the register address. Every
 * method returns 0 on success or the status code from the failing step, and leaves its ref outputs
 * unchanged when an earlier step fails.
 */
using System;

namespace LANNOTRA
{
    /// <summary>
    /// 類比輸入模組與 DL/CL 記錄器的命令 (讀值、通道設定、警報、DO、補償值)
    /// </summary>
    public static class AIProtocol
    {
        #region 命令與暫存器位址
        /// <summary>
        /// Two-letter ASCII command keys. Protocol.Cmd or the helpers combine each key with the
        /// module address, an optional channel and an optional value.
        /// </summary>
        const string K_CHSELECT = "CS", K_TCDETECT = "TD", K_SAMPLE = "SR", K_WDT = "WD", K_CJC = "CJ",
            K_TEMPOFFSET = "TF", K_ALARMMODE = "AM", K_HIGHLIMIT = "AH", K_LOWLIMIT = "AL", K_CLEARHIGH = "XH", K_CLEARLOW = "XL",
            K_ALARMSTATUS = "AS", K_DIO = "IO", K_DO = "DO", K_DOBIT = "OB", K_POWERSAFE = "PS", K_BUZZERMASK = "BE",
            K_BUZZER = "BI", K_BACKLIGHT = "BL", K_BASELINE = "AB", K_HUMIDOFFSET = "HO", K_DEGREEOFFSET = "TO",
            K_HCHOOFFSET = "FO", K_TVOCOFFSET = "VO", K_CJCTEMP = "CT";
        const int I_AI = 0x000, H_WDT = 0x109, H_CHSELECT = 0x10F, H_TCDETECT = 0x110, H_SAMPLE = 0x111, H_SINGLE = 0x112,
            H_BUZZER = 0x118, H_BACKLIGHT = 0x119, H_BASELINE = 0x11A, H_BUZZERMASK = 0x11B, H_HUMIDOFFSET = 0x11C,
            H_DEGREEOFFSET = 0x11E, H_HCHOOFFSET = 0x120, H_TVOCOFFSET = 0x122, H_POWERSAFE = 0x124,
            H_CJC = 0x2A0, H_TEMPOFFSET = 0x2C0, H_ALARMMODE = 0x2E0, H_HIGHLIMIT = 0x300, H_LOWLIMIT = 0x340,
            D_ALARMSTATUS = 0x060, C_CLEARHIGH = 0x060, C_CLEARLOW = 0x080, I_CJCTEMP = 0x089;
        /// <summary>
        /// 單端/差動 (OffLineIO 的離線命令也用)
        /// </summary>
        internal const string K_SINGLE = "SE";
        /// <summary>
        /// 警報模式 0 = 停用 (D), 1 = 瞬時 (M), 2 = 閂鎖 (L)
        /// </summary>
        const string ALARM_MODES = "DML";
        #endregion

        /// <summary>
        /// 讀取 AI: ASCII "#AAcc" (ch = -1: "#AA" 讀 7016 選取的通道) 回覆 "&gt;值", 值依 fmt
        /// (0 工程單位, 1 百分比, 2 十六進位: h 與 f = h / gMEnginSize[tt]);
        /// Modbus 讀輸入暫存器: h = 原始值, f = 原始值 (fmt 2 時為工程單位).
        /// 低於範圍傳回 19, 超出範圍傳回 20
        /// </summary>
        public static short ReadAI(CIO io, ref CmdDebug p, short ch, short fmt, short tt, ref float f, ref short h)
        {
            short status;
            short raw = 0;
            // Only the low byte of tt indexes the engineering-size table. The size is used only
            // when the result is scaled from a raw hex value.
            float size = Var.gMEnginSize[tt & 0xFF];
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                // The request has the "#AAcc" form, with the address and channel as two hex digits
                // each. Channel -1 drops the channel part, leaving "#AA".
                status = Protocol.SendDCON(io, p, Var.CMD.READ, "#" + Utility.Hex(io.netAddress, 2) + (ch >= 0 ? Utility.Hex(ch, 2) : ""), ref rec);
                if (status != 0)
                    return status;
                // Engineering and percent formats return from this block. The float is parsed from
                // the text after the leading '>', and h is never written. A reply of 9999 or more,
                // or -9999 or less, is a range sentinel.
                if (fmt != (short)DataFormat.Hex)
                {
                    status = Protocol.ParseFloat(rec, 1, ref f);
                    if (status == 0 && f >= 9999f)
                        return (short)ErrorCode.ExceedInputRange;
                    if (status == 0 && f <= -9999f)
                        return (short)ErrorCode.UnderInputRange;
                    return status;
                }
                // Hex format reads four hex digits after the '>' and narrows them to a signed
                // 16-bit value. For example, "FFFF" parses to 65535 and becomes -1.
                uint v = 0;
                status = Protocol.ParseHex(rec, 1, 4, ref v);
                raw = (short)v;
            }
            else
            {
                ushort[] r = new ushort[1];
                // Reads one input register at the channel's offset. A negative channel is clamped
                // to 0, so ch = -1 reads channel 0's register.
                status = Protocol.ReadRegs(io, p, Var.CMD.READ, 0x04, I_AI + Math.Max(ch, (short)0), r);
                raw = (short)r[0];
            }
            if (status != 0)
                return status;
            h = raw;
            // Scaling happens for ASCII, which only reaches here in hex format, and for Modbus in
            // hex format. Otherwise f receives the raw register value unchanged.
            f = (io.useProtocol == 0 || fmt == (short)DataFormat.Hex) ? raw / size : raw;
            // h and f are already written when a range code is returned, so the caller still sees
            // the raw value. 32767 and -32768 are the full-scale sentinels.
            if (raw == short.MaxValue)
                return (short)ErrorCode.ExceedInputRange;
            if (raw == short.MinValue)
                return (short)ErrorCode.UnderInputRange;
            return 0;
        }

        /// <summary>
        /// 模組冷接點溫度 (°C): ASCII "!AA+0025.00"; Modbus I 0x089 (int16, °C x 100)
        /// </summary>
        public static short GetCJCTemperature(CIO io, ref CmdDebug p, ref float degC)
        {
            short status;
            uint v = 0;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                // The reply is parsed from index 3, skipping the "!AA" prefix.
                status = Protocol.SendDCON(io, p, Var.CMD.READ, Protocol.Cmd(io, K_CJCTEMP, -1, null), ref rec);
                if (status == 0)
                    status = Protocol.ParseFloat(rec, 3, ref degC);
                return status;
            }
            // The value is a signed 16-bit count of hundredths of a degree. For example, 0xFF38
            // narrows to -200, which gives -2.00 °C, and 2500 gives 25.00 °C.
            status = Protocol.GetStatus(io, p, K_CJCTEMP, I_CJCTEMP, 1, ref v);
            if (status == 0)
                degC = (short)v / 100f;
            return status;
        }

        #region 通道選擇、熱電偶偵測、取樣率、單端/差動、軟體看門狗
        /// <summary>
        /// 7016 通道選擇: 0 = 通道 0, 1 = 通道 1, 2 = 兩個通道
        /// </summary>
        public static short Set7016ChannelSelect(CIO io, ref CmdDebug p, short ch)
        {
            // Channel -1 sends the key without a channel. The same setting is written to holding
            // register H_CHSELECT.
            return Protocol.SetValue(io, p, K_CHSELECT, -1, 2, H_CHSELECT, ch);
        }

        public static short Set7016DualChannel(CIO io, ref CmdDebug p)
        {
            // Equivalent to Set7016ChannelSelect with value 2, selecting both channels.
            return Protocol.SetValue(io, p, K_CHSELECT, -1, 2, H_CHSELECT, 2);
        }

        public static short Get7016ChannelSelect(CIO io, ref CmdDebug p, ref short m)
        {
            uint v = 0;
            // Reads the holding register (function 0x03) or the ASCII equivalent. m is assigned
            // only on success. The other Get methods in this region follow the same pattern.
            short status = Protocol.GetValue(io, p, K_CHSELECT, -1, 0x03, H_CHSELECT, ref v);
            if (status == 0) m = (short)v;
            return status;
        }

        public static short Set_Thermocouple_EnDetection(CIO io, ref CmdDebug p, byte en)
        {
            // The byte is passed through unchanged as the enable value for thermocouple detection.
            return Protocol.SetValue(io, p, K_TCDETECT, -1, 2, H_TCDETECT, en);
        }

        public static short Get_Thermocouple_EnDetection(CIO io, ref CmdDebug p, ref short en)
        {
            uint v = 0;
            short status = Protocol.GetValue(io, p, K_TCDETECT, -1, 0x03, H_TCDETECT, ref v);
            if (status == 0) en = (short)v;
            return status;
        }

        /// <summary>
        /// 取樣率: 0 = 2 Hz, 1 = 10 Hz
        /// </summary>
        public static short SetSampleConfig_AI(CIO io, ref CmdDebug p, byte i)
        {
            return Protocol.SetValue(io, p, K_SAMPLE, -1, 2, H_SAMPLE, i);
        }

        public static short GetSampleConfig_AI(CIO io, ref CmdDebug p, ref byte i)
        {
            uint v = 0;
            short status = Protocol.GetValue(io, p, K_SAMPLE, -1, 0x03, H_SAMPLE, ref v);
            // Narrowed to a byte, so only the low eight bits of the reply value are kept.
            if (status == 0) i = (byte)v;
            return status;
        }

        /// <summary>
        /// 0 = 差動, 1 = 單端
        /// </summary>
        public static short Set17ZSingleEnded(CIO io, ref CmdDebug p, byte m)
        {
            // This is the same K_SINGLE key that offline commands elsewhere use.
            return Protocol.SetValue(io, p, K_SINGLE, -1, 2, H_SINGLE, m);
        }

        public static short Get17ZSingleEnded(CIO io, ref CmdDebug p, ref byte m)
        {
            uint v = 0;
            short status = Protocol.GetValue(io, p, K_SINGLE, -1, 0x03, H_SINGLE, ref v);
            if (status == 0) m = (byte)v;
            return status;
        }

        /// <summary>
        /// 軟體看門狗 (FF bit 4)
        /// </summary>
        public static short SetSoftWDT(CIO io, ref CmdDebug p, short en)
        {
            // Writes the watchdog setting through the same SetValue path as the other single-value
            // settings.
            return Protocol.SetValue(io, p, K_WDT, -1, 2, H_WDT, en);
        }

        public static short GetSoftWDT(CIO io, ref CmdDebug p, ref short en)
        {
            uint v = 0;
            short status = Protocol.GetValue(io, p, K_WDT, -1, 0x03, H_WDT, ref v);
            if (status == 0) en = (short)v;
            return status;
        }
        #endregion

        #region 補償值 (CJC、通道溫度)
        /// <summary>
        /// raw: ID 含 "18" 為 °C x 10, 含 "19" 為 °C x 100
        /// </summary>
        public static short SetCJCOffset(CIO io, ref CmdDebug p, short ch, short raw)
        {
            // Each channel has its own register at H_CJC + ch. In ASCII the raw value is formatted
            // with the four-digit pattern "0000".
            return SetSigned(io, p, K_CJC, ch, "0000", H_CJC + ch, raw);
        }

        public static short GetCJCOffset(CIO io, ref CmdDebug p, short ch, ref float degC)
        {
            short raw = 0;
            // A null module ID is treated as empty, which selects the divide-by-10 scale.
            string id = io.module.ID ?? string.Empty;
            short status = GetSigned(io, p, K_CJC, ch, H_CJC + ch, ref raw);
            if (status == 0)
                degC = raw / (id.IndexOf("18") < 0 && id.IndexOf("19") >= 0 ? 100f : 10f);
            return status;
        }

        /// <summary>
        /// raw 以 0.1 度為單位
        /// </summary>
        public static short SetTemperatureOffset(CIO io, ref CmdDebug p, short ch, short raw)
        {
            // The ASCII value uses the three-digit pattern "000". In Modbus, each channel's
            // register is H_TEMPOFFSET + ch.
            return SetSigned(io, p, K_TEMPOFFSET, ch, "000", H_TEMPOFFSET + ch, raw);
        }

        public static short GetTemperatureOffset(CIO io, ref CmdDebug p, short ch, ref float deg)
        {
            short raw = 0;
            short status = GetSigned(io, p, K_TEMPOFFSET, ch, H_TEMPOFFSET + ch, ref raw);
            if (status == 0)
                deg = raw / 10f;
            return status;
        }

        /// <summary>
        /// 有號整數: ASCII "=+0012", Modbus 一個暫存器
        /// </summary>
        static short SetSigned(CIO io, CmdDebug p, string key, short ch, string digits, int addr, short raw)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
                return Protocol.SendDCON(io, p, Var.CMD.SET, Protocol.Cmd(io, key, ch, Protocol.FloatText(raw, digits)), ref rec);
            // Modbus writes the two's-complement form in one register. For example, -15 is written
            // as 0xFFF1.
            return Protocol.WriteRegs(io, p, Var.CMD.SET, addr, (ushort)raw);
        }

        static short GetSigned(CIO io, CmdDebug p, string key, short ch, int addr, ref short raw)
        {
            short status;
            if (io.useProtocol == 0)
            {
                float f = 0;
                status = Protocol.GetFloat(io, p, key, ch, addr, ref f);
                // The ASCII reply is parsed as a float and the cast to short truncates it toward
                // zero.
                if (status == 0) raw = (short)f;
                return status;
            }
            uint v = 0;
            status = Protocol.GetValue(io, p, key, ch, 0x03, addr, ref v);
            // The Modbus register is reinterpreted as signed, so 0xFFF1 returns -15.
            if (status == 0) raw = (short)v;
            return status;
        }
        #endregion

        #region 警報
        public static short DisableAI_ChAlarm(CIO io, ref CmdDebug p, short ch)
        {
            // Mode 0 is sent as 'D' in ASCII and as register value 0 in Modbus.
            return SetAlarmMode(io, p, ch, 0);
        }

        /// <summary>
        /// m: "M" 瞬時, "L" 閂鎖
        /// </summary>
        public static short EnableAI_ChAlarmMode(CIO io, ref CmdDebug p, short ch, string m)
        {
            // Only the exact string "L" selects latched mode (2). Anything else, including "M",
            // lowercase letters or null, selects momentary mode (1).
            return SetAlarmMode(io, p, ch, m == "L" ? 2 : 1);
        }

        static short SetAlarmMode(CIO io, CmdDebug p, short ch, int mode)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
                return Protocol.SendDCON(io, p, Var.CMD.SET, Protocol.Cmd(io, K_ALARMMODE, ch, ALARM_MODES.Substring(mode, 1)), ref rec);
            return Protocol.WriteRegs(io, p, Var.CMD.SET, H_ALARMMODE + ch, (ushort)mode);
        }

        /// <summary>
        /// m: 0 停用, 1 瞬時, 2 閂鎖 (ASCII 回覆 "!AAD|M|L")
        /// </summary>
        public static short GetAI_ChAlarmMode(CIO io, ref CmdDebug p, short ch, ref short m)
        {
            short status;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                status = Protocol.SendDCON(io, p, Var.CMD.GET, Protocol.Cmd(io, K_ALARMMODE, ch, null), ref rec);
                if (status == 0)
                {
                    // The mode letter is the fourth character of the reply, after "!AA". A letter
                    // outside "DML" makes the method return ERR_ResponseFormat, and m is left
                    // unchanged.
                    int mode = ALARM_MODES.IndexOf(rec.Substring(3, 1));
                    if (mode < 0)
                        return (short)Var.ERR_CODE.ERR_ResponseFormat;
                    m = (short)mode;
                }
                return status;
            }
            uint v = 0;
            status = Protocol.GetValue(io, p, K_ALARMMODE, ch, 0x03, H_ALARMMODE + ch, ref v);
            if (status == 0) m = (short)v;
            return status;
        }

        /// <summary>
        /// hiLo: 1 上限, 0 下限; v 為工程單位
        /// </summary>
        public static short SetDL30xAlarmLimit(CIO io, ref CmdDebug p, short ch, short hiLo, float v)
        {
            // Each limit is a float stored in two registers, so channels are spaced two registers
            // apart. For example, channel 3 uses 0x306 for its high limit and 0x346 for its low
            // limit. Any hiLo other than 1 means the low limit.
            if (hiLo == 1)
                return Protocol.SetFloat(io, p, K_HIGHLIMIT, ch, H_HIGHLIMIT + 2 * ch, v);
            return Protocol.SetFloat(io, p, K_LOWLIMIT, ch, H_LOWLIMIT + 2 * ch, v);
        }

        public static short GetSimpleAI_AlarmLimit(CIO io, ref CmdDebug p, short ch, short hiLo, ref float v)
        {
            if (hiLo == 1)
                return Protocol.GetFloat(io, p, K_HIGHLIMIT, ch, H_HIGHLIMIT + 2 * ch, ref v);
            return Protocol.GetFloat(io, p, K_LOWLIMIT, ch, H_LOWLIMIT + 2 * ch, ref v);
        }

        /// <summary>
        /// 清除閂鎖的警報 (注意參數順序 hiLo, ch)
        /// </summary>
        public static short ClearAI_AlarmLatch(CIO io, ref CmdDebug p, short hiLo, short ch)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
                return Protocol.SendDCON(io, p, Var.CMD.SETCLEAR, Protocol.Cmd(io, hiLo == 1 ? K_CLEARHIGH : K_CLEARLOW, ch, null), ref rec);
            // Modbus clears a latch by writing true to the coil at C_CLEARHIGH + ch or C_CLEARLOW
            // + ch.
            return Protocol.WriteCoil(io, p, Var.CMD.SETCLEAR, (hiLo == 1 ? C_CLEARHIGH : C_CLEARLOW) + ch, true);
        }

        /// <summary>
        /// 警報狀態: hi[i]/lo[i] = 1 表示通道 i 上限/下限警報中; a/b = 上限/下限遮罩 (ch &gt;= 0 時為該通道的狀態)
        /// </summary>
        public static short GetAIAlarmON_HiLo(CIO io, ref CmdDebug p, short ch, ref short a, ref short b, byte[] hi, byte[] lo)
        {
            short status;
            uint hiMask = 0, loMask = 0;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                status = Protocol.SendDCON(io, p, Var.CMD.GET, Protocol.Cmd(io, K_ALARMSTATUS, -1, null), ref rec);
                if (status == 0)
                    status = Protocol.ParseHex(rec, 3, 8, ref hiMask);
                if (status == 0)
                    status = Protocol.ParseHex(rec, 11, 8, ref loMask);
            }
            else
            {
                ulong mask = 0;
                // Reads 64 consecutive discrete inputs. The lower 32 bits are the high-alarm mask
                // and the upper 32 bits are the low-alarm mask.
                status = Protocol.ReadBits(io, p, Var.CMD.GET, 0x02, D_ALARMSTATUS, 64, ref mask);
                hiMask = (uint)mask;
                loMask = (uint)(mask >> 32);
            }
            if (status != 0)
                return status;
            // toBinary fills as many bits as each array holds, so the array lengths decide how
            // many channels are reported.
            Protocol.toBinary(hiMask, hi.Length, hi);
            Protocol.toBinary(loMask, lo.Length, lo);
            // With a channel, a and b are that channel's bit. With ch < 0 they are the low 16 bits
            // of each mask. For example, hiMask 0x05 gives a = 1 for ch = 2 and a = 5 for ch = -1.
            a = (short)(ch >= 0 ? (hiMask >> ch) & 1 : hiMask & 0xFFFF);
            b = (short)(ch >= 0 ? (loMask >> ch) & 1 : loMask & 0xFFFF);
            return 0;
        }
        #endregion

        #region DO (警報輸出)
        /// <summary>
        /// a = DI 遮罩, b = DO 遮罩 (c 不使用)
        /// </summary>
        public static short GetSimpleAI_AlarmStatus_DIO(CIO io, ref CmdDebug p, ref short a, ref short b, ref short c)
        {
            short status = 0;
            uint di = 0, dout = 0;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                status = Protocol.SendDCON(io, p, Var.CMD.GET, Protocol.Cmd(io, K_DIO, -1, null), ref rec);
                if (status == 0)
                    status = Protocol.ParseHex(rec, 3, 8, ref di);
                if (status == 0)
                    status = Protocol.ParseHex(rec, 11, 8, ref dout);
            }
            else
            {
                ulong mask = 0;
                // A module with no DI or no DO channels skips that read, and the matching mask
                // stays 0.
                if (io.module.diCh > 0)
                {
                    status = Protocol.ReadBits(io, p, Var.CMD.GET, 0x02, DIOProtocol.D_DI, io.module.diCh, ref mask);
                    di = (uint)mask;
                }
                if (status == 0 && io.module.doCh > 0)
                {
                    status = Protocol.ReadBits(io, p, Var.CMD.GET, 0x01, DIOProtocol.C_DO, io.module.doCh, ref mask);
                    dout = (uint)mask;
                }
            }
            if (status == 0)
            {
                // Only the low 16 bits of each mask survive the cast to short.
                a = (short)di;
                b = (short)dout;
            }
            return status;
        }

        /// <summary>
        /// bit &gt;= 0: 設定一個 DO (v = 0/1); bit = -1: v 為整個 DO 遮罩
        /// </summary>
        public static short SetAI_DOOutput(CIO io, ref CmdDebug p, short bit, short v)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
            {
                if (bit >= 0)
                    return Protocol.SendDCON(io, p, Var.CMD.OUTPUT, Protocol.Cmd(io, K_DOBIT, bit, Utility.Hex(v != 0 ? 1 : 0, 2)), ref rec);
                // Whole-mask form: v is sent as eight hex digits of its unsigned 16-bit value. For
                // example, -1 is sent as 0000FFFF.
                return Protocol.SendDCON(io, p, Var.CMD.OUTPUT, Protocol.Cmd(io, K_DO, -1, Utility.Hex((ushort)v, 8)), ref rec);
            }
            if (bit >= 0)
                return Protocol.WriteCoil(io, p, Var.CMD.OUTPUT, DIOProtocol.C_DO + bit, v != 0);
            // Modbus writes doCh coils starting at C_DO, taking their states from the mask.
            return Protocol.WriteCoils(io, p, Var.CMD.OUTPUT, DIOProtocol.C_DO, io.module.doCh, (ushort)v);
        }

        /// <summary>
        /// DO 的開機值與安全值遮罩
        /// </summary>
        public static short SetPower_Safe_AI(CIO io, ref CmdDebug p, ushort pon, ushort safe)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
                return Protocol.SendDCON(io, p, Var.CMD.SET, Protocol.Cmd(io, K_POWERSAFE, -1, Utility.Hex(pon, 4) + Utility.Hex(safe, 4)), ref rec);
            // Modbus writes the two values to consecutive registers, the power-on mask first.
            return Protocol.WriteRegs(io, p, Var.CMD.SET, H_POWERSAFE, pon, safe);
        }

        public static short GetPower_Safe_AI(CIO io, ref CmdDebug p, ref ushort pon, ref ushort safe)
        {
            uint v = 0;
            short status;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                status = Protocol.SendDCON(io, p, Var.CMD.GET, Protocol.Cmd(io, K_POWERSAFE, -1, null), ref rec);
                if (status == 0)
                    status = Protocol.ParseHex(rec, 3, 8, ref v);
            }
            else
            {
                ushort[] r = new ushort[2];
                status = Protocol.ReadRegs(io, p, Var.CMD.GET, 0x03, H_POWERSAFE, r);
                // The two registers are joined with the first register as the high word. This
                // gives both protocols the same 32-bit layout to split below.
                v = (uint)(r[0] << 16 | r[1]);
            }
            if (status == 0)
            {
                // For example, a combined value of 0x00030001 gives a power-on mask of 3 and a
                // safe mask of 1.
                pon = (ushort)(v >> 16);
                safe = (ushort)v;
            }
            return status;
        }
        #endregion

        #region 記錄器的系統設定 (蜂鳴器、背光、自動基線)
        /// <summary>
        /// bit j = 通道 j 警報時蜂鳴器響
        /// </summary>
        public static short SetDLBuzzerEnStatus(CIO io, ref CmdDebug p, short mask)
        {
            // The mask is reinterpreted as unsigned, so -1 enables all 16 bits.
            return Protocol.SetValue(io, p, K_BUZZERMASK, -1, 4, H_BUZZERMASK, (ushort)mask);
        }

        public static short GetDLBuzzerEnStatus(CIO io, ref CmdDebug p, ref short mask, byte[] bits)
        {
            uint v = 0;
            short status = Protocol.GetValue(io, p, K_BUZZERMASK, -1, 0x03, H_BUZZERMASK, ref v);
            if (status == 0)
            {
                mask = (short)v;
                // The mask is also expanded into bits, with as many entries as the array holds.
                Protocol.toBinary(v, bits.Length, bits);
            }
            return status;
        }

        /// <summary>
        /// 蜂鳴秒數 0..250, 251 = 持續
        /// </summary>
        public static short SetDL30xBuzzer(CIO io, ref CmdDebug p, short s)
        {
            // s is sent unchanged, and the range check is left to the device.
            return Protocol.SetValue(io, p, K_BUZZER, -1, 2, H_BUZZER, s);
        }

        public static short GetDL30xBuzzer(CIO io, ref CmdDebug p, ref short s)
        {
            uint v = 0;
            short status = Protocol.GetValue(io, p, K_BUZZER, -1, 0x03, H_BUZZER, ref v);
            if (status == 0) s = (short)v;
            return status;
        }

        public static short SetDL30xBackLight(CIO io, ref CmdDebug p, short v)
        {
            return Protocol.SetValue(io, p, K_BACKLIGHT, -1, 2, H_BACKLIGHT, v);
        }

        public static short GetDL30xBackLight(CIO io, ref CmdDebug p, ref short v)
        {
            uint r = 0;
            short status = Protocol.GetValue(io, p, K_BACKLIGHT, -1, 0x03, H_BACKLIGHT, ref r);
            if (status == 0) v = (short)r;
            return status;
        }

        public static short SetDL30xAutoBaseline(CIO io, ref CmdDebug p, short en)
        {
            return Protocol.SetValue(io, p, K_BASELINE, -1, 2, H_BASELINE, en);
        }

        public static short GetDL30xAutoBaseline(CIO io, ref CmdDebug p, ref short en)
        {
            uint v = 0;
            short status = Protocol.GetValue(io, p, K_BASELINE, -1, 0x03, H_BASELINE, ref v);
            if (status == 0) en = (short)v;
            return status;
        }
        #endregion

        #region 記錄器的補償值 (濕度、溫度、HCHO、TVOC; 工程單位)
        public static short SetDL30xHumidityOffset(CIO io, ref CmdDebug p, double v)
        {
            // Each offset is a two-register float at its own address, and the double value is
            // narrowed to float before it is written.
            return Protocol.SetFloat(io, p, K_HUMIDOFFSET, -1, H_HUMIDOFFSET, (float)v);
        }

        public static short GetDL30xHumidityOffset(CIO io, ref CmdDebug p, ref double v)
        {
            return GetOffset(io, p, K_HUMIDOFFSET, H_HUMIDOFFSET, ref v);
        }

        public static short SetDL30xTemperatureOffset(CIO io, ref CmdDebug p, double v)
        {
            return Protocol.SetFloat(io, p, K_DEGREEOFFSET, -1, H_DEGREEOFFSET, (float)v);
        }

        public static short GetDL30xTemperatureOffset(CIO io, ref CmdDebug p, ref double v)
        {
            return GetOffset(io, p, K_DEGREEOFFSET, H_DEGREEOFFSET, ref v);
        }

        public static short SetHCHO_Offset(CIO io, ref CmdDebug p, double v)
        {
            return Protocol.SetFloat(io, p, K_HCHOOFFSET, -1, H_HCHOOFFSET, (float)v);
        }

        public static short GetHCHO_Offset(CIO io, ref CmdDebug p, ref double v)
        {
            return GetOffset(io, p, K_HCHOOFFSET, H_HCHOOFFSET, ref v);
        }

        public static short SetTVOC_Offset(CIO io, ref CmdDebug p, double v)
        {
            return Protocol.SetFloat(io, p, K_TVOCOFFSET, -1, H_TVOCOFFSET, (float)v);
        }

        public static short GetTVOC_Offset(CIO io, ref CmdDebug p, ref double v)
        {
            return GetOffset(io, p, K_TVOCOFFSET, H_TVOCOFFSET, ref v);
        }

        /// <summary>
        /// Shared getter for the logger offsets: it reads the float through GetFloat, widens it to
        /// double and assigns it only on success.
        /// </summary>
        static short GetOffset(CIO io, CmdDebug p, string key, int addr, ref double v)
        {
            float f = 0;
            short status = Protocol.GetFloat(io, p, key, -1, addr, ref f);
            if (status == 0) v = f;
            return status;
        }
        #endregion
    }
}
