/*
 * Opens the UI_Thermo dialog modally for the given connection, sets its caption to the module ID
 * and firmware after an OK result, then disposes it. Any exception thrown while building or
 * showing the form is passed to EventCenter.Raise with the module ID.
 */
using System;
using System.Windows.Forms;


namespace LANNOTRA {
    /// <summary>
    /// 熱電偶
    /// </summary>
    public class Thermo : IPlugin
    {
        /// <summary>
        /// 執行的進入函數
        /// </summary>
        /// <param name="io">通訊對象</param>
        /// <param name="ifOffline">是否離線測試</param>
        public void Execute(CIO io, Boolean ifOffline)
        {
            try
            {
                UI_Thermo f = new UI_Thermo(io, ifOffline);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    f.Text = io.module.ID + "====[" + io.module.Firmware + "]";
                }
                f.Dispose();
            }
            catch (Exception e1)
            {
                EventCenter.Raise(io.module.ID + " Load Form Failed", e1.Message);
            }
        }
    }
}
