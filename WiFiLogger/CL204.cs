/*
 * Opens the CL204 settings form as a modal dialog for the given communication object and offline
 * flag, then disposes it, reporting any failure through EventCenter instead of throwing.
 */
using System;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// CL204 的設定程式庫 (frmCL204)
    /// </summary>
    public class CL204 : IPlugin
    {
        /// <summary>
        /// 執行的進入函數
        /// </summary>
        /// <param name="io">通訊對象</param>
        /// <param name="ifOffline">是否離線測試</param>
        public void Execute(CIO io, bool ifOffline)
        {
            try
            {
                frmCL204 f = new frmCL204(io, ifOffline);
                f.ShowDialog();
                // A form shown with ShowDialog is not disposed on close, so it is released here.
                f.Dispose();
            }
            catch (Exception e)
            {
                // The module ID prefixes the event name.
                EventCenter.Raise(io.module.ID + " Load Form Failed", e.Message);
            }
        }
    }
}
