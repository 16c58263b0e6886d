/*
 * Reads and sets the frequency gate time and the AO battery-backup channel mask through
 * Protocol.GetValue/SetValue. Each call gives both an ASCII key and a holding register and uses
 * channel -1 for a module-wide setting. Results are copied to the ref argument only when the
 * status is 0.
 */
using System;

namespace LANNOTRA
{
    /// <summary>
    /// 計數/頻率模組與 AO 電池備援的命令
    /// </summary>
    public static class CFProtocol
    {
        #region 命令與暫存器位址
        const string K_GATE = "GT", K_BATTERY = "BB";
        /// <summary>
        /// Holding registers that are read with function code 0x03.
        /// </summary>
        const int H_GATE = 0x116, H_BATTERY = 0x117;
        #endregion

        /// <summary>
        /// 頻率量測的閘門時間 (FF bit 2, 7080)
        /// </summary>
        public static short GetFreqGateTime_CF(CIO io, ref CmdDebug p, ref short g)
        {
            uint v = 0;
            short status = Protocol.GetValue(io, p, K_GATE, -1, 0x03, H_GATE, ref v);
            // The register value is truncated to short.
            if (status == 0) g = (short)v;
            return status;
        }

        public static short SetFreqGateTime_CF(CIO io, ref CmdDebug p, byte g)
        {
            return Protocol.SetValue(io, p, K_GATE, -1, 2, H_GATE, g);
        }

        /// <summary>
        /// bit ch = 通道 ch 的 AO 使用電池備援
        /// </summary>
        public static short EnableBatteryBackup_CF(CIO io, ref CmdDebug p, short mask)
        {
            // A negative mask reaches the module as its 16-bit pattern, e.g. -1 -> 0xFFFF, which
            // enables every channel bit.
            return Protocol.SetValue(io, p, K_BATTERY, -1, 4, H_BATTERY, (ushort)mask);
        }

        public static short GetBatteryBackup_CF(CIO io, ref CmdDebug p, ref int mask)
        {
            uint v = 0;
            short status = Protocol.GetValue(io, p, K_BATTERY, -1, 0x03, H_BATTERY, ref v);
            if (status == 0) mask = (int)v;
            return status;
        }
    }
}
