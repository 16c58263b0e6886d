/*
 * Builds analog-output commands over one of two transports, chosen by io.useProtocol. When it is
 * 0, a DCON ASCII command is built from a two-letter key and the channel. Otherwise a Modbus
 * register at a base address plus the channel is read or written. The output, last-value,
 * readback, power-on and safe-value wrappers only pick a key, register base, command type and
 * function code, then hand off to the shared SetAO/GetAO helpers, which choose the value text by
 * fmt. Every method returns a short status where 0 means success.
 */
using System;

namespace LANNOTRA
{
    /// <summary>
    /// 類比輸出的命令 (輸出值、回讀、開機值、安全值、型態與斜率、配線狀態)
    /// ASCII 的值依 fmt: 0 "+0012.345" (mA 或 V), 1 "+012.34" (%), 2 "hhhh";
    /// Modbus 的值是暫存器的原始計數 (fmt 2 用 h, 其餘用 f)
    /// </summary>
    public static class AOProtocol
    {
        #region 命令與暫存器位址
        /// <summary>
        /// Two-letter DCON keys that Protocol.Cmd combines with the module address and channel.
        /// </summary>
        const string K_OUTPUT = "AO", K_LAST = "LA", K_READBACK = "RB", K_POWERON = "PO", K_SAFE = "SV",
            K_TYPESLEW = "TS", K_WIRING = "WS";
        /// <summary>
        /// H_ bases are read with function code 0x03 (holding registers) and I_ bases with 0x04
        /// (input registers); the channel number is added to the base.
        /// </summary>
        const int H_OUTPUT = 0x240, I_READBACK = 0x020, H_POWERON = 0x260, H_SAFE = 0x280, H_SLEW = 0x220, H_TYPE = 0x380, I_WIRING = 0x081;
        #endregion

        public static short Write_AO(CIO io, ref CmdDebug p, short ch, short fmt, float f, short h)
        {
            // Uses Var.CMD.OUTPUT as the command type, while power-on and safe values use
            // Var.CMD.SET.
            return SetAO(io, p, K_OUTPUT, ch, Var.CMD.OUTPUT, H_OUTPUT, fmt, f, h);
        }

        /// <summary>
        /// 最後一次命令的輸出值
        /// </summary>
        public static short Read_LastAO(CIO io, ref CmdDebug p, short ch, short fmt, ref float f, ref int h)
        {
            // On Modbus this reads back the same holding register that Write_AO writes, so it
            // returns the commanded value, not a measured one.
            return GetAO(io, p, K_LAST, ch, Var.CMD.READ, 0x03, H_OUTPUT, fmt, ref f, ref h);
        }

        /// <summary>
        /// 回讀值
        /// </summary>
        public static short Read_AO(CIO io, ref CmdDebug p, short ch, short fmt, ref float f, ref int h)
        {
            // Readback is the only per-channel read here that uses function code 0x04 and an
            // input-register base.
            return GetAO(io, p, K_READBACK, ch, Var.CMD.READ, 0x04, I_READBACK, fmt, ref f, ref h);
        }

        /// <summary>
        /// 開機值 (ch = -1: 單通道模組)
        /// </summary>
        public static short SetPowerOn_AO(CIO io, ref CmdDebug p, short fmt, short ch, short h, float f)
        {
            // Takes fmt before ch, the reverse of Write_AO, so callers must not swap them.
            return SetAO(io, p, K_POWERON, ch, Var.CMD.SET, H_POWERON, fmt, f, h);
        }

        public static short GetPowerOn_AO(CIO io, ref CmdDebug p, short fmt, short ch, ref float f, ref int h)
        {
            return GetAO(io, p, K_POWERON, ch, Var.CMD.GET, 0x03, H_POWERON, fmt, ref f, ref h);
        }

        /// <summary>
        /// 安全值 (ch = -1: 單通道模組)
        /// </summary>
        public static short SetSafeValue_AO(CIO io, ref CmdDebug p, short fmt, short ch, short h, float f)
        {
            return SetAO(io, p, K_SAFE, ch, Var.CMD.SET, H_SAFE, fmt, f, h);
        }

        public static short GetSafeValue_AO(CIO io, ref CmdDebug p, short fmt, short ch, ref float f, ref int h)
        {
            return GetAO(io, p, K_SAFE, ch, Var.CMD.GET, 0x03, H_SAFE, fmt, ref f, ref h);
        }

        /// <summary>
        /// ASCII "$AA<key>[cc]=值"; Modbus 寫暫存器 addr + ch, 放不進 16 位元的值不送
        /// </summary>
        static short SetAO(CIO io, CmdDebug p, string key, short ch, Var.CMD type, int addr, short fmt, float f, short h)
        {
            // SendDCON needs a receive buffer; a set command does nothing with the reply text.
            string rec = string.Empty;
            if (io.useProtocol == 0)
            {
                string v;
                // Masking to 16 bits lets a negative short go out as four hex digits, e.g. -1
                // becomes 0xFFFF.
                if (fmt == (short)DataFormat.Hex)
                    v = Utility.Hex(h & 0xFFFF, 4);
                else
                    v = Protocol.FloatText(f, fmt == (short)DataFormat.Percent ? "000.00" : "0000.000");
                return Protocol.SendDCON(io, p, type, Protocol.Cmd(io, key, ch, v), ref rec);
            }
            // Hex input reinterprets h as unsigned (-1 -> 65535). Other values are rounded with
            // Math.Round, which rounds halves to even (2.5 -> 2).
            double raw = fmt == (short)DataFormat.Hex ? (ushort)h : Math.Round(f);
            // Accepts -32768..65535 so both signed and unsigned counts pass; 70000 is rejected
            // here and nothing is sent.
            if (raw < short.MinValue || raw > ushort.MaxValue)
                return (short)Var.ERR_CODE.ERR_PassingParameter;
            // The int-to-ushort cast wraps negatives in two's complement (-100 -> 65436). Channel
            // -1 (single-channel module) is clamped to offset 0.
            return Protocol.WriteRegs(io, p, type, addr + Math.Max(ch, (short)0), (ushort)(int)raw);
        }

        /// <summary>
        /// ASCII 回覆 "!AA值" (fmt 2: h = 計數, f = h); Modbus: f = h = 暫存器的原始值 (無號)
        /// </summary>
        static short GetAO(CIO io, CmdDebug p, string key, short ch, Var.CMD type, byte fc, int addr, short fmt, ref float f, ref int h)
        {
            short status;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                uint v = 0;
                // A null value makes Protocol.Cmd build the read form of the command.
                status = Protocol.SendDCON(io, p, type, Protocol.Cmd(io, key, ch, null), ref rec);
                if (status != 0)
                    return status;
                if (fmt != (short)DataFormat.Hex)
                {
                    // Offset 3 skips the "!AA" prefix of the reply. In float formats h is zeroed
                    // on success, so callers must not read a count from it.
                    status = Protocol.ParseFloat(rec, 3, ref f);
                    if (status == 0) h = 0;
                    return status;
                }
                // Hex replies carry four hex digits after the prefix; f is given the same number
                // as h.
                status = Protocol.ParseHex(rec, 3, 4, ref v);
                if (status == 0)
                {
                    h = (int)v;
                    f = h;
                }
                return status;
            }
            ushort[] r = new ushort[1];
            // Reads one register; channel -1 is clamped to the base address as in SetAO.
            status = Protocol.ReadRegs(io, p, type, fc, addr + Math.Max(ch, (short)0), r);
            if (status == 0)
            {
                // The register is unsigned, so 0xFFFF arrives as 65535, not -1.
                h = r[0];
                f = r[0];
            }
            return status;
        }

        /// <summary>
        /// 型態與斜率: ASCII "$AATScc[=ttss]"; Modbus 型態 H 0x380+ch, 斜率 H 0x220+ch
        /// </summary>
        public static short SetAOTypeSlew(CIO io, ref CmdDebug p, short ch, byte tt, byte slew)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
                return Protocol.SendDCON(io, p, Var.CMD.SET, Protocol.Cmd(io, K_TYPESLEW, ch, Utility.Hex(tt, 2) + Utility.Hex(slew, 2)), ref rec);
            // Modbus needs two writes. Slew is written only if the type write succeeded, so a
            // failed slew write leaves the new type in place.
            short status = Protocol.WriteRegs(io, p, Var.CMD.SET, H_TYPE + ch, tt);
            if (status == 0)
                status = Protocol.WriteRegs(io, p, Var.CMD.SET, H_SLEW + ch, slew);
            return status;
        }

        public static short GetAOTypeSlew(CIO io, ref CmdDebug p, short ch, ref byte tt, ref byte slew)
        {
            short status;
            uint t = 0, s = 0;
            if (io.useProtocol == 0)
            {
                // The single ASCII value holds type in the high byte and slew in the low byte,
                // e.g. 0x3005 -> tt 0x30, slew 0x05.
                status = Protocol.GetValue(io, p, K_TYPESLEW, ch, 0x03, 0, ref t);
                s = t & 0xFF;
                t = t >> 8;
            }
            else
            {
                // With no key, GetValue is given the explicit register H_TYPE + ch.
                status = Protocol.GetValue(io, p, null, ch, 0x03, H_TYPE + ch, ref t);
                if (status == 0)
                    status = Protocol.GetValue(io, p, null, ch, 0x03, H_SLEW + ch, ref s);
            }
            if (status == 0)
            {
                // Outputs are assigned only when every read succeeded; higher bits are truncated
                // to a byte.
                tt = (byte)t;
                slew = (byte)s;
            }
            return status;
        }

        /// <summary>
        /// 配線異常遮罩: bits[ch] = 1 為斷線 (電流) 或短路 (電壓)
        /// </summary>
        public static short GetChWiringStatus(CIO io, ref CmdDebug p, ref uint mask, byte[] bits)
        {
            uint v = 0;
            // Channel -1 reads the module-wide mask from an input register (function code 0x04).
            short status = Protocol.GetValue(io, p, K_WIRING, -1, 0x04, I_WIRING, ref v);
            if (status == 0)
            {
                mask = v;
                // bits.Length is passed as the number of channel bits to expand from the mask.
                Protocol.toBinary(v, bits.Length, bits);
            }
            return status;
        }
    }
}
