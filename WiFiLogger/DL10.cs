/*
 * Plugin entry point that shows the frmDL10 settings dialog modally for the given module, then
 * disposes it once the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// DL10 的設定程式庫 (frmDL10)
    /// </summary>
    public class DL10 : IPlugin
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
                frmDL10 f = new frmDL10(io, ifOffline);
                f.ShowDialog();
                f.Dispose();
            }
            catch (Exception e)
            {
                // A failure while building or showing the form is reported through EventCenter,
                // with the module ID in the title.
                EventCenter.Raise(io.module.ID + " Load Form Failed", e.Message);
            }
        }
    }
}
