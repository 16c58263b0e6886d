/*
 * Opens a modal frmAI_VC dialog for the given io and offline flag, and reports any exception
 * through EventCenter, tagged with the module ID.
 */
using System.Windows.Forms;

namespace LANNOTRA
{
	public class AI_VC : LANNOTRA.IPlugin
	{
        public void Execute(CIO io,bool ifOffline)
        {            
            try
            {
                frmAI_VC dlg = new frmAI_VC(io, ifOffline);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    dlg.Text = io.module.ID + "====[" + io.module.Firmware + "]";
                }
                // A form shown with ShowDialog is not disposed when it closes, so it is released
                // here.
                dlg.Dispose();
            }
            catch (System.Exception e)
            {
                EventCenter.Raise(e.Message, io.module.ID + "Load Form Failed");
            }

        }
    }
}
