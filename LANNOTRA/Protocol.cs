/*
 * Sends a module's common configuration commands over one of two transports, chosen by
 * io.useProtocol. Protocol 0 builds ASCII strings with Cmd and sends them through SendDCON; any
 * other value builds Modbus request frames and sends them through SendModbus. The public Get/Set
 * methods only pick keys and register addresses. They delegate to shared helpers such as GetValue,
 * SetValue, GetPair, GetText, GetIP and GetFloat, which pick the transport and parse replies with
 * ParseHex or ParseFloat. Every method returns a short status where 0 means success. Multi-step
 * methods stop at the first nonzero status, and each output is written only after its own step
 * succeeds.
 */
using System;
using System.Globalization;
using System.Net;

namespace LANNOTRA
{
    /// <summary>
    /// 模組的共用命令 (名稱、組態、通訊設定、通道型態)
    /// io.useProtocol == 0: ASCII 命令 "$AA<命令>[cc][=值]" 經 IOAPI.doDCONCmd;
    /// 其他協定: Modbus 請求經 IOAPI.doModbusCmd (命令與暫存器見 notes/protocol.md 第 2 節)
    /// </summary>
    public static class Protocol
    {
        #region 命令與暫存器位址
        /// <summary>
        /// These are the two-letter keys that Cmd places after the address in ASCII commands. The
        /// H_ constants below are the holding-register addresses used for the same settings on the
        /// Modbus path.
        /// </summary>
        const string K_NAME = "NM", K_CONFIG = "CF", K_PROTOCOL = "PR", K_DELAY = "DT", K_RFPOWER = "RP",
            K_RFNET = "RN", K_ENABLE = "CE", K_CHTYPE = "TC", K_DSUB = "DS";
        /// <summary>
        /// ReadConfig reads 0x100 through 0x107 in one request, so entry i of that read is register
        /// 0x100 + i. 0x102 (parity) has no constant; it sits between H_BAUD and H_PROTOCOL.
        /// </summary>
        const int H_ADDRESS = 0x100, H_BAUD = 0x101, H_PROTOCOL = 0x103, H_TYPE = 0x104, H_FF = 0x105,
            H_FORMAT = 0x106, H_SLEW = 0x107, H_DELAY = 0x108, H_RFPOWER = 0x10A, H_RFNET = 0x10B, H_ENABLE = 0x10D;
        /// <summary>
        /// 通道型態 (AI 與 AO 共用, AOProtocol 的型態/斜率也用)
        /// </summary>
        const int H_CHTYPE = 0x200;
        /// <summary>
        /// 模組名稱: 8 個輸入暫存器, 每個兩個 ASCII 字元 (高位元組在前)
        /// </summary>
        const int I_NAME = 0x0A0, NAME_REGS = 8;
        /// <summary>
        /// An input register, read with function code 0x04.
        /// </summary>
        const int I_DSUB = 0x080;
        /// <summary>
        /// 主機看門狗、資料記錄器、Wi-Fi (網路位址 = H_ADDRESS)、藍牙、LED 顯示; 文字為 TEXT_REGS 個暫存器
        /// </summary>
        const string K_HOSTWDT = "HW", K_HOSTWDTSTATUS = "HS", K_HOSTWDTCLEAR = "HC", K_LOG = "LG", K_LOGCOUNT = "LR",
            K_LOGCLEAR = "LX", K_ALIAS = "WA", K_DHCP = "WH", K_IP = "WI", K_MASK = "WM", K_GATEWAY = "WG", K_TCPPORT = "WP",
            K_SSID = "WN", K_SECURITY = "WY", K_BLENAME = "BN", K_BLE = "BT", K_LED = "LD";
        /// <summary>
        /// I_ values are input registers, read with function code 0x04. C_ values are coil
        /// addresses, written with WriteCoil. TEXT_REGS registers carry 32 characters.
        /// </summary>
        const int H_HOSTWDT = 0x130, H_LOG = 0x138, H_ALIAS = 0x140, H_DHCP = 0x150, H_IP = 0x151, H_MASK = 0x153,
            H_GATEWAY = 0x155, H_TCPPORT = 0x157, H_SSID = 0x160, H_SECURITY = 0x170, H_BLENAME = 0x180, H_BLE = 0x190,
            H_LED = 0x198, I_HOSTWDTSTATUS = 0x082, I_LOGCOUNT = 0x084, C_HOSTWDTCLEAR = 0x0A0, C_LOGCLEAR = 0x0A1, TEXT_REGS = 16;
        #endregion

        /// <summary>
        /// Copied from IOModule's static fields when this class is initialized.
        /// </summary>
        public static string assemName = IOModule.assemName;
        public static string assemVer = IOModule.assemVer;

        public static string GetVersion()
        {
            return assemVer;
        }

        /// <summary>
        /// bits[i] = v 的第 i 個位元 (i &lt; n)
        /// </summary>
        public static void toBinary(uint v, int n, byte[] bits)
        {
            // Stops at n or at the array's length, whichever comes first. Positions 32 and above
            // store 0, because a uint shift in C# uses only the low 5 bits of the count and would
            // otherwise repeat the low bits. For example, v=5, n=4 gives 1,0,1,0.
            for (int i = 0; i < n && i < bits.Length; i++)
                bits[i] = (byte)(i < 32 ? (v >> i) & 1 : 0);
        }

        /// <summary>
        /// 讀取插槽模組的名稱 ($AANM), 存入 io.module.ID
        /// </summary>
        public static short GetModuleName(short slot, ref CIO io)
        {
            string name = string.Empty;
            // Only a successful read replaces io.module.ID, so a failed read keeps the earlier
            // name.
            short status = GetModuleName(io, ref name);
            if (status == 0)
                io.module.ID = name;
            return status;
        }

        /// <summary>
        /// 讀取模組名稱
        /// </summary>
        public static short GetModuleName(CIO io, ref string name)
        {
            CmdDebug p = new CmdDebug("ModuleName");
            short status;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                status = SendDCON(io, p, Var.CMD.GET, Cmd(io, K_NAME, -1, null), ref rec);
                // Substring(3) drops the "!" and the two address characters of the reply.
                if (status == 0)
                    name = rec.Substring(3);
                return status;
            }
            ushort[] r = new ushort[NAME_REGS];
            status = ReadRegs(io, p, Var.CMD.GET, 0x04, I_NAME, r);
            if (status == 0)
            {
                char[] c = new char[2 * NAME_REGS];
                for (int i = 0; i < NAME_REGS; i++)
                {
                    // Each register holds two characters, high byte first. For example, 0x4142
                    // gives 'A','B'.
                    c[2 * i] = (char)(r[i] >> 8);
                    c[2 * i + 1] = (char)(r[i] & 0xFF);
                }
                // Removes the NUL padding after a name shorter than 16 characters.
                name = new string(c).TrimEnd('\0');
            }
            return status;
        }

        #region 組態 (位址、型態、鮑率/同位、FF)
        /// <summary>
        /// 讀取組態: ASCII "$AACF" 回覆 "!AATTCCFF"; Modbus 讀 H 0x100..0x107 組成相同的值
        /// </summary>
        static short ReadConfig(CIO io, CmdDebug p, ref byte addr, ref byte tt, ref byte cc, ref byte ff)
        {
            short status;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                uint v = 0;
                status = SendDCON(io, p, Var.CMD.GET, Cmd(io, K_CONFIG, -1, null), ref rec);
                if (status == 0)
                    status = ParseHex(rec, 1, 8, ref v);
                if (status == 0)
                {
                    addr = (byte)(v >> 24);
                    tt = (byte)(v >> 16);
                    cc = (byte)(v >> 8);
                    ff = (byte)v;
                }
                return status;
            }
            // 位址, 鮑率, 同位, 協定, 型態, FF(bit 5,7), 資料格式, 斜率(FF bit 2-5)
            ushort[] r = new ushort[8];
            status = ReadRegs(io, p, Var.CMD.GET, 0x03, H_ADDRESS, r);
            if (status == 0)
            {
                addr = (byte)r[0];
                // cc packs the baud code in bits 0-5 and the parity code in bits 6-7. For example,
                // baud 6 and parity 2 give 6 | 128 = 0x86.
                cc = (byte)(r[1] | r[2] << 6);
                tt = (byte)r[4];
                // Rebuilds the ASCII FF byte: bits 7 and 5 from 0x105, the slew nibble moved into
                // bits 2-5, and bits 1-0 set to 10b when the format register is 0. For example,
                // r[5]=0x80, r[7]=3 and r[6]=0 give 0x80|0x0C|2 = 0x8E.
                ff = (byte)((r[5] & 0xA0) | (r[7] & 0x0F) << 2 | (r[6] == 0 ? 2 : 0));
            }
            return status;
        }

        /// <summary>
        /// 寫入組態: ASCII "%AANNTTCCFF" 回覆 "!NN"; Modbus 先寫型態與 FF (H 0x104..0x107), 最後寫位址與鮑率/同位 (H 0x100..0x102)
        /// </summary>
        static short WriteConfig(CIO io, CmdDebug p, byte addr, byte tt, byte cc, byte ff)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
                return SendDCON(io, p, Var.CMD.SET, "%" + Utility.Hex(io.netAddress, 2) + Utility.Hex(addr, 2) + Utility.Hex(tt, 2)
                    + Utility.Hex(cc, 2) + Utility.Hex(ff, 2), ref rec);
            // This is the inverse of ReadConfig's unpacking. It writes 0x104 through 0x107: type,
            // FF bits 7 and 5, format (0 when FF bits 1-0 are 10b, otherwise 1), and slew from FF
            // bits 2-5.
            short status = WriteRegs(io, p, Var.CMD.SET, H_TYPE, tt, (ushort)(ff & 0xA0), (ushort)((ff & 3) == 2 ? 0 : 1), (ushort)((ff >> 2) & 0x0F));
            if (status == 0)
                status = WriteRegs(io, p, Var.CMD.SET, H_ADDRESS, addr, (ushort)(cc & 0x3F), (ushort)(cc >> 6));
            return status;
        }

        /// <summary>
        /// ASCII: 讀組態後改掉指定的部分 (addr/tt/cc 小於 0 表示不改; FF 只改 ffMask 的位元) 再寫回
        /// </summary>
        static short ChangeConfig(CIO io, CmdDebug p, int addr, int tt, int cc, byte ffMask, byte ffBits)
        {
            byte a = 0, t = 0, c = 0, f = 0;
            // Read-modify-write: if the read fails, its status is returned and nothing is written.
            short status = ReadConfig(io, p, ref a, ref t, ref c, ref f);
            if (status != 0)
                return status;
            if (addr >= 0) a = (byte)addr;
            if (tt >= 0) t = (byte)tt;
            if (cc >= 0) c = (byte)cc;
            // Only the bits in ffMask take values from ffBits. For example, f=0x8E with mask 0x03
            // and bits 0 gives 0x8C. With mask 0, FF is kept.
            f = (byte)((f & ~ffMask) | (ffBits & ffMask));
            return WriteConfig(io, p, a, t, c, f);
        }

        public static short GetModuleConfig(CIO io, ref CmdDebug p, ref byte tt, ref byte baud, ref byte ff)
        {
            byte addr = 0;
            // The address is read but dropped. The baud output receives the whole cc byte, parity
            // bits included.
            return ReadConfig(io, p, ref addr, ref tt, ref baud, ref ff);
        }

        /// <summary>
        /// baudPar = 鮑率代碼 + (同位代碼 &lt;&lt; 6); 位址立即改為 newAddr
        /// </summary>
        public static short SetModuleConfig(CIO io, ref CmdDebug p, byte newAddr, byte tt, byte baudPar, byte ff)
        {
            return WriteConfig(io, p, newAddr, tt, baudPar, ff);
        }

        public static short GetModbusAddress(CIO io, ref CmdDebug p, ref byte a)
        {
            if (io.useProtocol == 0)
            {
                byte tt = 0, cc = 0, ff = 0;
                return ReadConfig(io, p, ref a, ref tt, ref cc, ref ff);
            }
            uint v = 0;
            // The key is null here because this call is reached only on the Modbus path.
            short status = GetValue(io, p, null, -1, 0x03, H_ADDRESS, ref v);
            if (status == 0) a = (byte)v;
            return status;
        }

        /// <summary>
        /// 回覆來自原位址, 之後模組改用新位址
        /// </summary>
        public static short SetModbusAddress(CIO io, ref CmdDebug p, byte a)
        {
            if (io.useProtocol == 0)
                return ChangeConfig(io, p, a, -1, -1, 0, 0);
            return WriteRegs(io, p, Var.CMD.SET, H_ADDRESS, a);
        }

        public static short GetModuleTypeCode(CIO io, ref CmdDebug p, ref byte tt)
        {
            if (io.useProtocol == 0)
            {
                byte a = 0, cc = 0, ff = 0;
                return ReadConfig(io, p, ref a, ref tt, ref cc, ref ff);
            }
            uint v = 0;
            short status = GetValue(io, p, null, -1, 0x03, H_TYPE, ref v);
            if (status == 0) tt = (byte)v;
            return status;
        }

        public static short SetModuleTypeCode(CIO io, ref CmdDebug p, byte tt)
        {
            if (io.useProtocol == 0)
                return ChangeConfig(io, p, -1, tt, -1, 0, 0);
            return WriteRegs(io, p, Var.CMD.SET, H_TYPE, tt);
        }

        /// <summary>
        /// FF bit 7 = 快速模式, bit 5 = 濾波
        /// </summary>
        public static short GetModuleFF(CIO io, ref CmdDebug p, ref byte fast, ref byte filter)
        {
            byte ff = 0;
            // Mask 0xFF and shift 0 give the whole FF byte on ASCII, while Modbus returns register
            // 0x105. Both are then decoded at bits 7 and 5.
            short status = GetFFPart(io, p, H_FF, 0xFF, 0, ref ff);
            if (status == 0)
            {
                fast = (byte)((ff >> 7) & 1);
                filter = (byte)((ff >> 5) & 1);
            }
            return status;
        }

        /// <summary>
        /// bits = fast &lt;&lt; 7 | filter &lt;&lt; 5
        /// </summary>
        public static short SetModuleFF(CIO io, ref CmdDebug p, byte bits)
        {
            if (io.useProtocol == 0)
                return ChangeConfig(io, p, -1, -1, -1, 0xA0, bits);
            return WriteRegs(io, p, Var.CMD.SET, H_FF, (ushort)(bits & 0xA0));
        }

        /// <summary>
        /// 0: 十六進位 (FF bit 1..0 = 10b), 1: 工程單位 (00b)
        /// </summary>
        public static short GetModbusDataFormat(CIO io, ref CmdDebug p, ref byte f)
        {
            byte ff = 0;
            short status = GetFFPart(io, p, H_FORMAT, 0x03, 0, ref ff);
            if (status == 0)
                f = (byte)(io.useProtocol == 0 ? (ff == 2 ? 0 : 1) : ff);
            return status;
        }

        public static short SetModbusDataFormat(CIO io, ref CmdDebug p, byte f)
        {
            if (io.useProtocol == 0)
                return ChangeConfig(io, p, -1, -1, -1, 0x03, (byte)(f == 0 ? 2 : 0));
            return WriteRegs(io, p, Var.CMD.SET, H_FORMAT, f);
        }

        /// <summary>
        /// 斜率 = FF bit 2..5
        /// </summary>
        public static short GetModuleSlewRate(CIO io, ref CmdDebug p, ref byte s)
        {
            // On ASCII this returns (ff & 0x3C) >> 2. For example, ff=0x8E gives 3.
            return GetFFPart(io, p, H_SLEW, 0x3C, 2, ref s);
        }

        public static short SetModuleSlewRate(CIO io, ref CmdDebug p, byte s)
        {
            if (io.useProtocol == 0)
                return ChangeConfig(io, p, -1, -1, -1, 0x3C, (byte)(s << 2));
            return WriteRegs(io, p, Var.CMD.SET, H_SLEW, (ushort)(s & 0x0F));
        }

        /// <summary>
        /// ASCII: 組態中 FF 的 (ff &amp; mask) &gt;&gt; shift; Modbus: 暫存器 addr 的值
        /// </summary>
        static short GetFFPart(CIO io, CmdDebug p, int addr, byte mask, int shift, ref byte v)
        {
            uint r = 0;
            short status;
            if (io.useProtocol == 0)
            {
                byte a = 0, tt = 0, cc = 0, ff = 0;
                status = ReadConfig(io, p, ref a, ref tt, ref cc, ref ff);
                r = (uint)((ff & mask) >> shift);
            }
            else
                status = GetValue(io, p, null, -1, 0x03, addr, ref r);
            if (status == 0) v = (byte)r;
            return status;
        }

        /// <summary>
        /// 協定 0 (ASCII), 1 (RTU) 或 3 (Modbus ASCII), 重置後生效
        /// </summary>
        public static short SetModuleProtocol(CIO io, ref CmdDebug p, byte proto)
        {
            // Two hex digits, so SetValue rejects values above 0xFF before sending.
            return SetValue(io, p, K_PROTOCOL, -1, 2, H_PROTOCOL, proto);
        }

        /// <summary>
        /// 鮑率代碼、同位代碼、協定, 重置後生效 (ASCII: 組態命令加 PR)
        /// </summary>
        public static short SetCommunicationPara(CIO io, ref CmdDebug p, byte baudCode, byte parityCode, byte proto)
        {
            if (io.useProtocol == 0)
            {
                // The baud code is kept to 6 bits and parity is moved to bits 6-7. The protocol is
                // sent only after the configuration write succeeds.
                short status = ChangeConfig(io, p, -1, -1, (baudCode & 0x3F) | (parityCode << 6), 0, 0);
                if (status == 0)
                    status = SetModuleProtocol(io, ref p, proto);
                return status;
            }
            // Fills the three consecutive registers 0x101 to 0x103 in one function code 0x10
            // request.
            return WriteRegs(io, p, Var.CMD.SET, H_BAUD, baudCode, parityCode, proto);
        }
        #endregion

        #region 單一值的設定
        public static short GetResponseDelayTime(CIO io, ref CmdDebug p, ref short ms)
        {
            uint v = 0;
            short status = GetValue(io, p, K_DELAY, -1, 0x03, H_DELAY, ref v);
            if (status == 0) ms = (short)v;
            return status;
        }

        public static short SetResponseDelayTime(CIO io, ref CmdDebug p, short ms)
        {
            // Four hex digits, so the value must fit in 0..0xFFFF.
            return SetValue(io, p, K_DELAY, -1, 4, H_DELAY, (ushort)ms);
        }

        public static short GetRFPower(CIO io, ref CmdDebug p, ref short pwr)
        {
            uint v = 0;
            short status = GetValue(io, p, K_RFPOWER, -1, 0x03, H_RFPOWER, ref v);
            if (status == 0) pwr = (short)v;
            return status;
        }

        public static short SetRFPower(CIO io, ref CmdDebug p, short pwr)
        {
            // Negative values and values above 0xFF are rejected by SetValue without sending.
            return SetValue(io, p, K_RFPOWER, -1, 2, H_RFPOWER, pwr);
        }

        /// <summary>
        /// RF 通道與 PAN ID: ASCII "!AAccpppp"; Modbus H 0x10B, 0x10C
        /// </summary>
        public static short GetRFNetWork(CIO io, ref CmdDebug p, ref short ch, ref short pan)
        {
            short status;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                uint v = 0;
                status = SendDCON(io, p, Var.CMD.GET, Cmd(io, K_RFNET, -1, null), ref rec);
                if (status == 0)
                    status = ParseHex(rec, 3, 6, ref v);
                if (status == 0)
                {
                    ch = (short)(v >> 16);
                    pan = (short)(v & 0xFFFF);
                }
                return status;
            }
            ushort[] r = new ushort[2];
            status = ReadRegs(io, p, Var.CMD.GET, 0x03, H_RFNET, r);
            if (status == 0)
            {
                ch = (short)r[0];
                pan = (short)r[1];
            }
            return status;
        }

        public static short SetRFNetWork(CIO io, ref CmdDebug p, short ch, short pan)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
                return SendDCON(io, p, Var.CMD.SET, Cmd(io, K_RFNET, -1, Utility.Hex(ch & 0xFF, 2) + Utility.Hex(pan & 0xFFFF, 4)), ref rec);
            return WriteRegs(io, p, Var.CMD.SET, H_RFNET, (ushort)ch, (ushort)pan);
        }

        public static short GetChTypeCode(CIO io, ref CmdDebug p, short ch, ref byte tt)
        {
            uint v = 0;
            // Each channel has its own register at 0x200 + ch. The ASCII form puts the channel
            // after the key.
            short status = GetValue(io, p, K_CHTYPE, ch, 0x03, H_CHTYPE + ch, ref v);
            if (status == 0) tt = (byte)v;
            return status;
        }

        public static short SetChTypeCode(CIO io, ref CmdDebug p, short ch, byte tt)
        {
            return SetValue(io, p, K_CHTYPE, ch, 2, H_CHTYPE + ch, tt);
        }

        /// <summary>
        /// AI 通道啟用遮罩 (bit i = 通道 i): ASCII 8 位十六進位; Modbus H 0x10D (bit 0-15), 0x10E (bit 16-31)
        /// </summary>
        public static short GetChannelStatus(CIO io, ref CmdDebug p, ref uint mask)
        {
            short status;
            if (io.useProtocol == 0)
                return GetValue(io, p, K_ENABLE, -1, 0x03, H_ENABLE, ref mask);
            ushort[] r = new ushort[2];
            status = ReadRegs(io, p, Var.CMD.GET, 0x03, H_ENABLE, r);
            if (status == 0)
                mask = (uint)(r[0] | r[1] << 16);
            return status;
        }

        public static short SetChannelStatus(CIO io, ref CmdDebug p, uint mask)
        {
            if (io.useProtocol == 0)
                return SetValue(io, p, K_ENABLE, -1, 8, H_ENABLE, mask);
            // Splits the mask into the low word at 0x10D and the high word at 0x10E.
            return WriteRegs(io, p, Var.CMD.SET, H_ENABLE, (ushort)(mask & 0xFFFF), (ushort)(mask >> 16));
        }

        /// <summary>
        /// D-Sub 接頭: 1 = 未連接
        /// </summary>
        public static short GetDSubConnector(CIO io, ref CmdDebug p, ref byte sts)
        {
            uint v = 0;
            // An input register, read with function code 0x04.
            short status = GetValue(io, p, K_DSUB, -1, 0x04, I_DSUB, ref v);
            if (status == 0) sts = (byte)v;
            return status;
        }
        #endregion

        #region 主機看門狗、資料記錄器、Wi-Fi、藍牙、LED 顯示
        /// <summary>
        /// 主機看門狗 (Host WDT): 啟用 0/1, 逾時 (0.1 秒, 1..2550)
        /// ASCII "!AAeehhhh"; Modbus H 0x130, 0x131
        /// </summary>
        public static short GetHostWDT(CIO io, ref CmdDebug p, ref short enable, ref short timeout)
        {
            return GetPair(io, p, K_HOSTWDT, H_HOSTWDT, ref enable, ref timeout);
        }

        public static short SetHostWDT(CIO io, ref CmdDebug p, short enable, short timeout)
        {
            return SetPair(io, p, K_HOSTWDT, H_HOSTWDT, enable, timeout);
        }

        /// <summary>
        /// 主機看門狗狀態: 1 = 逾時 (每次監控迴圈讀取)
        /// </summary>
        public static short GetHostWDTStatus(CIO io, ref CmdDebug p, ref short status)
        {
            uint v = 0;
            // Reads as a READ command from one input register.
            short ret = GetStatus(io, p, K_HOSTWDTSTATUS, I_HOSTWDTSTATUS, 1, ref v);
            if (ret == 0) status = (short)v;
            return ret;
        }

        public static short ClearHostWDTStatus(CIO io, ref CmdDebug p)
        {
            return Clear(io, p, K_HOSTWDTCLEAR, C_HOSTWDTCLEAR);
        }

        /// <summary>
        /// 資料記錄器: 記錄 0/1, 間隔 (秒, 1..3600); ASCII "!AAeehhhh"; Modbus H 0x138, 0x139
        /// </summary>
        public static short GetLogConfig(CIO io, ref CmdDebug p, ref short enable, ref short interval)
        {
            return GetPair(io, p, K_LOG, H_LOG, ref enable, ref interval);
        }

        public static short SetLogConfig(CIO io, ref CmdDebug p, short enable, short interval)
        {
            return SetPair(io, p, K_LOG, H_LOG, enable, interval);
        }

        /// <summary>
        /// 已存記錄筆數: ASCII 8 位十六進位; Modbus I 0x084..0x085 (高字組在前)
        /// </summary>
        public static short GetLogRecordCount(CIO io, ref CmdDebug p, ref uint count)
        {
            // n = 2 reads two input registers and joins them high word first.
            return GetStatus(io, p, K_LOGCOUNT, I_LOGCOUNT, 2, ref count);
        }

        public static short ClearLog(CIO io, ref CmdDebug p)
        {
            return Clear(io, p, K_LOGCLEAR, C_LOGCLEAR);
        }

        /// <summary>
        /// Wi-Fi 網路設定 (搜尋所列的值及 SSID, 加密 0 開放, 1 WEP, 2 WPA, 3 WPA2); 網路位址為模組位址 (H 0x100)
        /// </summary>
        public static short GetWiFiConfig(CIO io, ref CmdDebug p, ref string alias, ref short dhcp, ref string ip, ref string mask,
            ref string gateway, ref short netId, ref int tcpPort, ref string ssid, ref short security)
        {
            uint v = 0;
            byte addr = 0;
            // Each later read runs only while status is 0. The net ID comes from the module
            // address and is read last.
            short status = GetText(io, p, K_ALIAS, H_ALIAS, ref alias);
            if (status == 0) status = GetValue(io, p, K_DHCP, -1, 0x03, H_DHCP, ref v);
            if (status == 0)
            {
                dhcp = (short)v;
                status = GetIP(io, p, K_IP, H_IP, ref ip);
            }
            if (status == 0) status = GetIP(io, p, K_MASK, H_MASK, ref mask);
            if (status == 0) status = GetIP(io, p, K_GATEWAY, H_GATEWAY, ref gateway);
            if (status == 0) status = GetValue(io, p, K_TCPPORT, -1, 0x03, H_TCPPORT, ref v);
            if (status == 0)
            {
                tcpPort = (int)v;
                status = GetText(io, p, K_SSID, H_SSID, ref ssid);
            }
            if (status == 0) status = GetValue(io, p, K_SECURITY, -1, 0x03, H_SECURITY, ref v);
            if (status == 0)
            {
                security = (short)v;
                status = GetModbusAddress(io, ref p, ref addr);
            }
            if (status == 0) netId = addr;
            return status;
        }

        /// <summary>
        /// 寫入 Wi-Fi 網路設定, 三個 IP 位址先解析 (有錯時不寫任何值), 位址最後寫 (之後模組改用新位址); IP 與 TCP 埠於模組重新啟動後生效
        /// </summary>
        public static short SetWiFiConfig(CIO io, ref CmdDebug p, string alias, short dhcp, string ip, string mask,
            string gateway, short netId, int tcpPort, string ssid, short security)
        {
            // IPAddress.Parse throws on malformed text before anything is sent. A bad address
            // therefore leaves every setting unchanged.
            IPAddress ipAddr = IPAddress.Parse(ip), maskAddr = IPAddress.Parse(mask), gatewayAddr = IPAddress.Parse(gateway);
            short status = SetText(io, p, K_ALIAS, H_ALIAS, alias);
            if (status == 0) status = SetValue(io, p, K_DHCP, -1, 2, H_DHCP, (uint)dhcp);
            if (status == 0) status = SetIP(io, p, K_IP, H_IP, ipAddr);
            if (status == 0) status = SetIP(io, p, K_MASK, H_MASK, maskAddr);
            if (status == 0) status = SetIP(io, p, K_GATEWAY, H_GATEWAY, gatewayAddr);
            if (status == 0) status = SetValue(io, p, K_TCPPORT, -1, 4, H_TCPPORT, (uint)tcpPort);
            if (status == 0) status = SetText(io, p, K_SSID, H_SSID, ssid);
            if (status == 0) status = SetValue(io, p, K_SECURITY, -1, 2, H_SECURITY, (uint)security);
            // Written last because the module uses the new address afterwards.
            if (status == 0) status = SetModbusAddress(io, ref p, (byte)netId);
            return status;
        }

        /// <summary>
        /// 藍牙名稱及啟用 0/1
        /// </summary>
        public static short GetBLEConfig(CIO io, ref CmdDebug p, ref string name, ref short enable)
        {
            uint v = 0;
            short status = GetText(io, p, K_BLENAME, H_BLENAME, ref name);
            if (status == 0) status = GetValue(io, p, K_BLE, -1, 0x03, H_BLE, ref v);
            if (status == 0) enable = (short)v;
            return status;
        }

        public static short SetBLEConfig(CIO io, ref CmdDebug p, string name, short enable)
        {
            short status = SetText(io, p, K_BLENAME, H_BLENAME, name);
            if (status == 0) status = SetValue(io, p, K_BLE, -1, 2, H_BLE, (uint)enable);
            return status;
        }

        /// <summary>
        /// "D" 型號的 LED 顯示: 來源 0 = AI 通道 0, 1 = 主機值; ASCII "!AAss+0012.345"; Modbus H 0x198, 0x199..0x19A (float32)
        /// </summary>
        public static short GetLEDConfig(CIO io, ref CmdDebug p, ref short source, ref float hostValue)
        {
            short status;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                uint v = 0;
                status = SendDCON(io, p, Var.CMD.GET, Cmd(io, K_LED, -1, null), ref rec);
                // "ss" is two hex digits at index 3, and the signed value starts at index 5.
                if (status == 0) status = ParseHex(rec, 3, 2, ref v);
                if (status == 0) status = ParseFloat(rec, 5, ref hostValue);
                if (status == 0) source = (short)v;
                return status;
            }
            ushort[] r = new ushort[3];
            status = ReadRegs(io, p, Var.CMD.GET, 0x03, H_LED, r);
            if (status == 0)
            {
                source = (short)r[0];
                // Joins the two words high word first and keeps the bit pattern as a float. For
                // example, 0x4148 and 0x0000 give 12.5.
                hostValue = BitConverter.ToSingle(BitConverter.GetBytes((uint)(r[1] << 16 | r[2])), 0);
            }
            return status;
        }

        public static short SetLEDConfig(CIO io, ref CmdDebug p, short source, float hostValue)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
                return SendDCON(io, p, Var.CMD.SET, Cmd(io, K_LED, -1, Utility.Hex(source, 2) + FloatText(hostValue, "0000.000")), ref rec);
            // Takes the float's IEEE bits unchanged, so that GetLEDConfig can rebuild the same
            // value.
            uint bits = BitConverter.ToUInt32(BitConverter.GetBytes(hostValue), 0);
            return WriteRegs(io, p, Var.CMD.SET, H_LED, (ushort)source, (ushort)(bits >> 16), (ushort)bits);
        }

        /// <summary>
        /// 兩個值: ASCII "!AAeehhhh" (2 與 4 位十六進位); Modbus 兩個相鄰的保持暫存器
        /// </summary>
        static short GetPair(CIO io, CmdDebug p, string key, int addr, ref short a, ref short b)
        {
            short status;
            uint v = 0;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                status = SendDCON(io, p, Var.CMD.GET, Cmd(io, key, -1, null), ref rec);
                // The same layout as the RF network reply: two hex digits for the first value and
                // four for the second.
                if (status == 0) status = ParseHex(rec, 3, 6, ref v);
                if (status == 0)
                {
                    a = (short)(v >> 16);
                    b = (short)(v & 0xFFFF);
                }
                return status;
            }
            ushort[] r = new ushort[2];
            status = ReadRegs(io, p, Var.CMD.GET, 0x03, addr, r);
            if (status == 0)
            {
                a = (short)r[0];
                b = (short)r[1];
            }
            return status;
        }

        static short SetPair(CIO io, CmdDebug p, string key, int addr, short a, short b)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
                return SendDCON(io, p, Var.CMD.SET, Cmd(io, key, -1, Utility.Hex(a & 0xFF, 2) + Utility.Hex(b & 0xFFFF, 4)), ref rec);
            return WriteRegs(io, p, Var.CMD.SET, addr, (ushort)a, (ushort)b);
        }

        /// <summary>
        /// 清除: ASCII "$AA<key>" 回覆 "!AA"; Modbus 寫線圈 FF00
        /// </summary>
        static short Clear(CIO io, CmdDebug p, string key, int addr)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
                return SendDCON(io, p, Var.CMD.SETCLEAR, Cmd(io, key, -1, null), ref rec);
            return WriteCoil(io, p, Var.CMD.SETCLEAR, addr, true);
        }

        /// <summary>
        /// 文字 (最多 32 字元): ASCII "!AA<文字>"; Modbus 16 個保持暫存器, 每個兩個字元 (高位元組在前, 不足補 NUL)
        /// </summary>
        static short GetText(CIO io, CmdDebug p, string key, int addr, ref string text)
        {
            short status;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                status = SendDCON(io, p, Var.CMD.GET, Cmd(io, key, -1, null), ref rec);
                // Returns everything after "!AA".
                if (status == 0) text = rec.Substring(3);
                return status;
            }
            ushort[] r = new ushort[TEXT_REGS];
            status = ReadRegs(io, p, Var.CMD.GET, 0x03, addr, r);
            if (status == 0)
            {
                char[] c = new char[2 * TEXT_REGS];
                for (int i = 0; i < TEXT_REGS; i++)
                {
                    c[2 * i] = (char)(r[i] >> 8);
                    c[2 * i + 1] = (char)(r[i] & 0xFF);
                }
                text = new string(c).TrimEnd('\0');
            }
            return status;
        }

        static short SetText(CIO io, CmdDebug p, string key, int addr, string text)
        {
            string rec = string.Empty;
            // Text longer than 32 characters is cut before either path.
            if (text.Length > 2 * TEXT_REGS) text = text.Substring(0, 2 * TEXT_REGS);
            if (io.useProtocol == 0)
                return SendDCON(io, p, Var.CMD.SET, Cmd(io, key, -1, text), ref rec);
            ushort[] r = new ushort[TEXT_REGS];
            for (int i = 0; i < text.Length; i++)
                r[i / 2] |= (ushort)((text[i] & 0xFF) << (i % 2 == 0 ? 8 : 0));
            // All 16 registers are always written in one function code 0x10 request, so a shorter
            // text also clears the old tail.
            return WriteRegs(io, p, Var.CMD.SET, addr, r);
        }

        /// <summary>
        /// IPv4 位址: ASCII "!AA192.168.0.1"; Modbus 兩個保持暫存器 (4 個位元組, 高位元組在前)
        /// </summary>
        static short GetIP(CIO io, CmdDebug p, string key, int addr, ref string ip)
        {
            if (io.useProtocol == 0)
                return GetText(io, p, key, addr, ref ip);
            ushort[] r = new ushort[2];
            short status = ReadRegs(io, p, Var.CMD.GET, 0x03, addr, r);
            if (status == 0)
                ip = (r[0] >> 8) + "." + (r[0] & 0xFF) + "." + (r[1] >> 8) + "." + (r[1] & 0xFF);
            return status;
        }

        static short SetIP(CIO io, CmdDebug p, string key, int addr, IPAddress ip)
        {
            byte[] b = ip.GetAddressBytes();
            if (io.useProtocol == 0)
                return SetText(io, p, key, addr, ip.ToString());
            // The four address bytes are packed high byte first into two registers.
            return WriteRegs(io, p, Var.CMD.SET, addr, (ushort)(b[0] << 8 | b[1]), (ushort)(b[2] << 8 | b[3]));
        }
        #endregion

        #region 傳送與解析 (各協定類別共用)
        /// <summary>
        /// ASCII 命令 "$AA<key>[cc][=value]" (ch &lt; 0 時無通道)
        /// </summary>
        internal static string Cmd(CIO io, string key, short ch, string value)
        {
            // A negative channel omits the channel digits. A null value omits the "=" part, but an
            // empty string still adds "=".
            return "$" + Utility.Hex(io.netAddress, 2) + key + (ch >= 0 ? Utility.Hex(ch, 2) : "") + (value == null ? "" : "=" + value);
        }

        /// <summary>
        /// 有號小數 "+0012.345" (digits 為格式, 例如 "0000.000")
        /// </summary>
        internal static string FloatText(double v, string digits)
        {
            // The invariant culture keeps '.' as the separator. The format rounds, so -12.3456
            // with "0000.000" gives "-0012.346".
            return (v < 0 ? "-" : "+") + Math.Abs(v).ToString(digits, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 送出 ASCII 命令 (p.cmdType 為 0 時這次用 type); rec 為去掉檢查碼的回覆, p.rec 為原始回覆
        /// </summary>
        internal static short SendDCON(CIO io, CmdDebug p, Var.CMD type, string cmd, ref string rec)
        {
            short readCnt = 0, wT = 0;
            // Saves the caller's type and restores it after the call. A type already set on p wins
            // over the type argument, and p is left as it was given.
            short cmdType = p.cmdType;
            if (cmdType == 0) p.cmdType = (short)type;
            p.cmd = cmd;
            short status = IOAPI.doDCONCmd(io, p, ref readCnt, cmd, ref rec, ref wT);
            p.cmdType = cmdType;
            return status;
        }

        /// <summary>
        /// 送出 Modbus 請求 (p.cmdType 為 0 時這次用 type); 回覆的功能碼不符時視為逾時, 例外回覆為錯誤回應
        /// </summary>
        internal static short SendModbus(CIO io, CmdDebug p, Var.CMD type, byte[] req, byte[] rec)
        {
            short readCnt = 0, wT = 0;
            short cmdType = p.cmdType;
            if (cmdType == 0) p.cmdType = (short)type;
            short status = IOAPI.doModbusCmd(io, p, (short)req.Length, req, ref readCnt, rec, ref wT);
            p.cmdType = cmdType;
            if (status != 0)
                return status;
            // rec[1] is the reply's function code. An equal code means success, and the same code
            // with 0x80 set means a Modbus exception reply. Any other code counts as a timeout.
            // For example, a request with 0x03 and a reply with 0x83 gives an error response.
            if (rec[1] == req[1])
                return 0;
            if (rec[1] == (req[1] | 0x80))
                return (short)Var.ERR_CODE.ERR_ErrorResponse;
            return (short)Var.ERR_CODE.ERR_ResponseTimeout;
        }

        /// <summary>
        /// 讀暫存器 (fc 03 保持 / 04 輸入), 個數 = v.Length
        /// </summary>
        internal static short ReadRegs(CIO io, CmdDebug p, Var.CMD type, byte fc, int addr, ushort[] v)
        {
            byte[] rec = new byte[260];
            // Frame: address, function code, start address high and low, then the count with its
            // high byte 0. Reply data starts at rec[3], after the address, function code and byte
            // count.
            short status = SendModbus(io, p, type, new byte[] { (byte)io.netAddress, fc, (byte)(addr >> 8), (byte)addr, 0, (byte)v.Length }, rec);
            if (status == 0)
                for (int i = 0; i < v.Length; i++)
                    v[i] = (ushort)(rec[3 + 2 * i] << 8 | rec[4 + 2 * i]);
            return status;
        }

        /// <summary>
        /// 寫保持暫存器: 一個用 fc 06, 多個用 fc 10
        /// </summary>
        internal static short WriteRegs(CIO io, CmdDebug p, Var.CMD type, int addr, params ushort[] v)
        {
            byte[] req;
            if (v.Length == 1)
                req = new byte[] { (byte)io.netAddress, 0x06, (byte)(addr >> 8), (byte)addr, (byte)(v[0] >> 8), (byte)v[0] };
            else
            {
                req = new byte[7 + 2 * v.Length];
                req[0] = (byte)io.netAddress;
                req[1] = 0x10;
                req[2] = (byte)(addr >> 8);
                req[3] = (byte)addr;
                // req[4], the count's high byte, stays 0. Next come the byte count and the values,
                // high byte first.
                req[5] = (byte)v.Length;
                req[6] = (byte)(2 * v.Length);
                for (int i = 0; i < v.Length; i++)
                {
                    req[7 + 2 * i] = (byte)(v[i] >> 8);
                    req[8 + 2 * i] = (byte)v[i];
                }
            }
            return SendModbus(io, p, type, req, new byte[260]);
        }

        /// <summary>
        /// 讀 n 個位元 (fc 01 線圈 / 02 離散輸入), bit i = 第 i 個
        /// </summary>
        internal static short ReadBits(CIO io, CmdDebug p, Var.CMD type, byte fc, int addr, int n, ref ulong mask)
        {
            byte[] rec = new byte[260];
            short status = SendModbus(io, p, type, new byte[] { (byte)io.netAddress, fc, (byte)(addr >> 8), (byte)addr, (byte)(n >> 8), (byte)n }, rec);
            if (status == 0)
            {
                mask = 0;
                for (int i = 0; i < n; i++)
                    mask |= (ulong)((rec[3 + i / 8] >> (i % 8)) & 1) << i;
            }
            return status;
        }

        /// <summary>
        /// 寫一個線圈 (fc 05, FF00 = ON)
        /// </summary>
        internal static short WriteCoil(CIO io, CmdDebug p, Var.CMD type, int addr, bool on)
        {
            // Function code 0x05 takes FF00 for ON and 0000 for OFF.
            return SendModbus(io, p, type, new byte[] { (byte)io.netAddress, 0x05, (byte)(addr >> 8), (byte)addr, (byte)(on ? 0xFF : 0), 0 }, new byte[260]);
        }

        /// <summary>
        /// 寫 n 個線圈 (fc 0F), bit i = 第 i 個
        /// </summary>
        internal static short WriteCoils(CIO io, CmdDebug p, Var.CMD type, int addr, int n, uint mask)
        {
            // Rounds up to whole bytes. For example, n=10 needs 2 bytes, and the mask's low byte
            // goes first.
            int bytes = (n + 7) / 8;
            byte[] req = new byte[7 + bytes];
            req[0] = (byte)io.netAddress;
            req[1] = 0x0F;
            req[2] = (byte)(addr >> 8);
            req[3] = (byte)addr;
            req[4] = (byte)(n >> 8);
            req[5] = (byte)n;
            req[6] = (byte)bytes;
            for (int i = 0; i < bytes; i++)
                req[7 + i] = (byte)(mask >> (8 * i));
            return SendModbus(io, p, type, req, new byte[260]);
        }

        /// <summary>
        /// 讀一個值: ASCII "$AA<key>[cc]" 回覆 "!AA<十六進位>"; Modbus 讀一個暫存器 (fc 03 或 04)
        /// </summary>
        internal static short GetValue(CIO io, CmdDebug p, string key, short ch, byte fc, int addr, ref uint v)
        {
            short status;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                status = SendDCON(io, p, Var.CMD.GET, Cmd(io, key, ch, null), ref rec);
                if (status == 0)
                    status = ParseHex(rec, 3, -1, ref v);
                return status;
            }
            ushort[] r = new ushort[1];
            status = ReadRegs(io, p, Var.CMD.GET, fc, addr, r);
            if (status == 0) v = r[0];
            return status;
        }

        /// <summary>
        /// 監控迴圈讀的狀態 (READ): ASCII 十六進位; Modbus n (1 或 2, 高字組在前) 個輸入暫存器
        /// </summary>
        internal static short GetStatus(CIO io, CmdDebug p, string key, int addr, int n, ref uint v)
        {
            short status;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                status = SendDCON(io, p, Var.CMD.READ, Cmd(io, key, -1, null), ref rec);
                if (status == 0) status = ParseHex(rec, 3, -1, ref v);
                return status;
            }
            ushort[] r = new ushort[n];
            status = ReadRegs(io, p, Var.CMD.READ, 0x04, addr, r);
            // With two registers, the first is the high word.
            if (status == 0) v = (n == 2) ? (uint)(r[0] << 16 | r[1]) : r[0];
            return status;
        }

        /// <summary>
        /// 設定一個值: ASCII "$AA<key>[cc]=<digits 位十六進位>" 回覆 "!AA"; Modbus 寫一個保持暫存器; 放不進 digits 位的值不送
        /// </summary>
        internal static short SetValue(CIO io, CmdDebug p, string key, short ch, int digits, int addr, long v)
        {
            string rec = string.Empty;
            // The value must fit in the given number of hex digits on both paths. For example,
            // with 2 digits, 256 >> 8 is 1, so 256 is rejected without sending anything.
            if (v < 0 || v >> (4 * digits) != 0)
                return (short)Var.ERR_CODE.ERR_PassingParameter;
            if (io.useProtocol == 0)
                return SendDCON(io, p, Var.CMD.SET, Cmd(io, key, ch, Utility.Hex((int)v, digits)), ref rec);
            return WriteRegs(io, p, Var.CMD.SET, addr, (ushort)v);
        }

        /// <summary>
        /// 讀小數: ASCII 回覆 "!AA+0012.345"; Modbus 兩個暫存器的 float32 (高字組在前)
        /// </summary>
        internal static short GetFloat(CIO io, CmdDebug p, string key, short ch, int addr, ref float v)
        {
            short status;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                status = SendDCON(io, p, Var.CMD.GET, Cmd(io, key, ch, null), ref rec);
                if (status == 0)
                    status = ParseFloat(rec, 3, ref v);
                return status;
            }
            ushort[] r = new ushort[2];
            status = ReadRegs(io, p, Var.CMD.GET, 0x03, addr, r);
            if (status == 0)
                v = BitConverter.ToSingle(BitConverter.GetBytes((uint)(r[0] << 16 | r[1])), 0);
            return status;
        }

        internal static short SetFloat(CIO io, CmdDebug p, string key, short ch, int addr, float v)
        {
            string rec = string.Empty;
            if (io.useProtocol == 0)
                return SendDCON(io, p, Var.CMD.SET, Cmd(io, key, ch, FloatText(v, "0000.000")), ref rec);
            uint bits = BitConverter.ToUInt32(BitConverter.GetBytes(v), 0);
            // The high word goes first, matching GetFloat.
            return WriteRegs(io, p, Var.CMD.SET, addr, (ushort)(bits >> 16), (ushort)bits);
        }

        /// <summary>
        /// 回覆中由 start 起 len 個 (len &lt; 0: 到結尾) 十六進位字元
        /// </summary>
        internal static short ParseHex(string rec, int start, int len, ref uint v)
        {
            uint value;
            // Needs at least start + len characters, or start + 1 when the length is negative.
            // Non-hex characters, signs, or more than 8 digits fail the parse. For example, "!01"
            // with start 3 gives ERR_ResponseFormat.
            if (rec.Length < start + Math.Max(len, 1)
                || !uint.TryParse(len < 0 ? rec.Substring(start) : rec.Substring(start, len), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                return (short)Var.ERR_CODE.ERR_ResponseFormat;
            v = value;
            return 0;
        }

        /// <summary>
        /// 回覆中由 start 起的有號小數
        /// </summary>
        internal static short ParseFloat(string rec, int start, ref float v)
        {
            float value;
            // At least one character must follow start. NumberStyles.Float accepts the leading
            // sign and the decimal point, so "+0012.345" gives 12.345.
            if (rec.Length <= start
                || !float.TryParse(rec.Substring(start), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return (short)Var.ERR_CODE.ERR_ResponseFormat;
            v = value;
            return 0;
        }
        #endregion
    }
}
