using System;

namespace LANNOTRA
{
    /// <summary>
    /// 模組的共用命令 (名稱、組態、通訊設定、通道型態)
    /// </summary>
    public static class Protocol
    {
        /// <summary>
        /// 讀取插槽模組的名稱 ($AANM), 存入 io.module.ID
        /// </summary>
        public static short GetModuleName(short slot, ref CIO io)
        {
            CmdDebug p = new CmdDebug("ModuleName");
            p.cmdType = (short)Var.CMD.GET;
            string rec = string.Empty;
            short readCnt = 0, wT = 0;
            p.cmd = "$" + Utility.Hex(io.netAddress, 2) + "NM";
            short status = IOAPI.doDCONCmd(io, p, ref readCnt, p.cmd, ref rec, ref wT);
            if (status == 0)
                io.module.ID = rec.Substring(3);
            return status;
        }
    }
}
