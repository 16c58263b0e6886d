/*
 * Static helpers for a module's digital I/O commands. Each call picks between the ASCII form
 * (useProtocol 0) and Modbus. A method builds its request from a two-letter key or a register
 * address, hands sending and parsing to Protocol, and returns Protocol's short status. Results are
 * written to the ref parameters only when that status is 0. Bit-mask reads go through ReadMask,
 * which returns both the packed mask and a per-channel byte array. Numeric settings use
 * Protocol.GetValue and SetValue with a key and a register address.
 */
using System;

namespace LANNOTRA
{
    /// <summary>
    /// 數位輸入/輸出的命令 (DI 狀態、閂鎖、計數器、濾波寬度、DO 反相)
    /// </summary>
    public static class DIOProtocol
    {
        #region 命令與暫存器位址
        /// <summary>
        /// ASCII command keys, one per function; each pairs with an address constant below that
        /// serves the same function over Modbus.
        /// </summary>
        const string K_DI = "DI", K_HIGHLATCH = "LH", K_LOWLATCH = "LL", K_CLEARLATCH = "LC", K_COUNTER = "CN",
            K_CLEARCOUNTER = "CZ", K_FILTER = "FW", K_REVERSE = "RV", K_32BIT = "CW", K_DIPSWITCH = "DP";
        /// <summary>
        /// DI 離散輸入與 DO 線圈 (AIProtocol 的警報 DO 也用)
        /// </summary>
        internal const int D_DI = 0x000, C_DO = 0x000;
        /// <summary>
        /// Modbus addresses. Their prefixes match how each is used below: D_ with function 0x02, C_
        /// with coil writes, I_COUNTER with function 0x04, and H_ with function 0x03. Latches and
        /// the clear coils share the offsets 0x020 and 0x040, but in different address spaces.
        /// </summary>
        const int D_HIGHLATCH = 0x020, D_LOWLATCH = 0x040, C_CLEARCOUNTER = 0x020, C_CLEARLATCH = 0x040,
            I_COUNTER = 0x040, H_FILTER = 0x113, H_REVERSE = 0x114, H_32BIT = 0x115, I_DIPSWITCH = 0x088;
        #endregion

        /// <summary>
        /// DI 狀態: bits[i] = 1 為 ON
        /// </summary>
        public static short ReadDI(CIO io, ref CmdDebug p, ref uint mask, byte[] bits)
        {
            // Plain DI status is the same mask read as the latches, at discrete-input address 0.
            return ReadMask(io, p, K_DI, D_DI, ref mask, bits);
        }

        /// <summary>
        /// hiLo: 1 上緣閂鎖, 0 下緣閂鎖
        /// </summary>
        public static short ReadDILatch(CIO io, ref CmdDebug p, int hiLo, ref uint mask, byte[] bits)
        {
            // Any hiLo other than 1 reads the low (falling-edge) latch.
            if (hiLo == 1)
                return ReadMask(io, p, K_HIGHLATCH, D_HIGHLATCH, ref mask, bits);
            return ReadMask(io, p, K_LOWLATCH, D_LOWLATCH, ref mask, bits);
        }

        /// <summary>
        /// ASCII 回覆 "!AAhhhhhhhh"; Modbus 讀 diCh 個離散輸入
        /// </summary>
        static short ReadMask(CIO io, CmdDebug p, string key, int addr, ref uint mask, byte[] bits)
        {
            short status;
            uint v = 0;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                // The reply is parsed as 8 hex digits starting at index 3, after the "!AA" header.
                status = Protocol.SendDCON(io, p, Var.CMD.READ, Protocol.Cmd(io, key, -1, null), ref rec);
                if (status == 0)
                    status = Protocol.ParseHex(rec, 3, 8, ref v);
            }
            else
            {
                ulong m = 0;
                // Reads diCh discrete inputs with function 0x02 into a 64-bit value. The cast to
                // uint keeps only the first 32 channels.
                status = Protocol.ReadBits(io, p, Var.CMD.READ, 0x02, addr, io.module.diCh, ref m);
                v = (uint)m;
            }
            if (status == 0)
            {
                // On failure neither mask nor bits is touched. On success, bits is filled to its
                // own length whatever diCh is.
                mask = v;
                Protocol.toBinary(v, bits.Length, bits);
            }
            return status;
        }

        /// <summary>
        /// 指撥開關: bit i = 開關 i (bits[i] = 0/1); ASCII 十六進位; Modbus I 0x088
        /// </summary>
        public static short GetDipSwitch(CIO io, ref CmdDebug p, ref uint mask, byte[] bits)
        {
            uint v = 0;
            // Reads a single value through GetStatus; on success the same mask and byte expansion
            // as ReadMask follows.
            short status = Protocol.GetStatus(io, p, K_DIPSWITCH, I_DIPSWITCH, 1, ref v);
            if (status == 0)
            {
                mask = v;
                Protocol.toBinary(v, bits.Length, bits);
            }
            return status;
        }

        public static short ClearDILatch(CIO io, ref CmdDebug p)
        {
            string rec = string.Empty;
            // ASCII sends the LC command. Modbus writes true to coil 0x040, which clears the
            // latches of all channels at once.
            if (io.useProtocol == 0)
                return Protocol.SendDCON(io, p, Var.CMD.SETCLEAR, Protocol.Cmd(io, K_CLEARLATCH, -1, null), ref rec);
            return Protocol.WriteCoil(io, p, Var.CMD.SETCLEAR, C_CLEARLATCH, true);
        }

        /// <summary>
        /// DI 計數: ASCII "!AAhhhhhhhh"; Modbus 兩個輸入暫存器 (高字組在前)
        /// </summary>
        public static short ReadDICnt(CIO io, ref CmdDebug p, int ch, ref uint cnt)
        {
            short status;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                // The channel number goes into the command as a short. The 8-digit hex reply is
                // parsed the same way as the DI mask.
                status = Protocol.SendDCON(io, p, Var.CMD.READ, Protocol.Cmd(io, K_COUNTER, (short)ch, null), ref rec);
                if (status == 0)
                    status = Protocol.ParseHex(rec, 3, 8, ref cnt);
                return status;
            }
            ushort[] r = new ushort[2];
            // Each channel takes two input registers, so channel 3 starts at 0x040 + 6 = 0x046.
            status = Protocol.ReadRegs(io, p, Var.CMD.READ, 0x04, I_COUNTER + 2 * ch, r);
            if (status == 0)
                cnt = (uint)(r[0] << 16 | r[1]);
            return status;
        }

        public static short ClearDICnt(CIO io, ref CmdDebug p, int ch)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
                return Protocol.SendDCON(io, p, Var.CMD.SETCLEAR, Protocol.Cmd(io, K_CLEARCOUNTER, (short)ch, null), ref rec);
            // Each channel has its own clear coil at 0x020 + ch. For example, channel 2 is cleared
            // by writing true to coil 0x022.
            return Protocol.WriteCoil(io, p, Var.CMD.SETCLEAR, C_CLEARCOUNTER + ch, true);
        }

        /// <summary>
        /// DI 最小脈寬 (ms, 3..255)
        /// </summary>
        public static short GetDIFIlterTime(CIO io, ref CmdDebug p, ref short w)
        {
            uint v = 0;
            // -1 means the command takes no channel. The filter width is read from holding
            // register 0x113 and narrowed to short.
            short status = Protocol.GetValue(io, p, K_FILTER, -1, 0x03, H_FILTER, ref v);
            if (status == 0) w = (short)v;
            return status;
        }

        public static short SetDIFIlterTime(CIO io, ref CmdDebug p, short w)
        {
            // Writes the same key and register that the getter reads.
            return Protocol.SetValue(io, p, K_FILTER, -1, 2, H_FILTER, w);
        }

        public static short GetDOReverseFlag(CIO io, ref CmdDebug p, ref short f)
        {
            uint v = 0;
            // The reverse flag lives in holding register 0x114 and is returned as a short.
            short status = Protocol.GetValue(io, p, K_REVERSE, -1, 0x03, H_REVERSE, ref v);
            if (status == 0) f = (short)v;
            return status;
        }

        public static short SetDOReverseFlag(CIO io, ref CmdDebug p, short f)
        {
            return Protocol.SetValue(io, p, K_REVERSE, -1, 2, H_REVERSE, f);
        }

        /// <summary>
        /// 0 = 16 位元計數器, 1 = 32 位元
        /// </summary>
        public static short Get32BitEnVal(CIO io, ref CmdDebug p, ref short v)
        {
            uint r = 0;
            // Counter width selector from holding register 0x115; per the summary, 0 selects
            // 16-bit and 1 selects 32-bit.
            short status = Protocol.GetValue(io, p, K_32BIT, -1, 0x03, H_32BIT, ref r);
            if (status == 0) v = (short)r;
            return status;
        }

        public static short EnableDI32BitCnt(CIO io, ref CmdDebug p, short v)
        {
            return Protocol.SetValue(io, p, K_32BIT, -1, 2, H_32BIT, v);
        }
    }
}
