/*
 * Plugin entry point that shows the analog output window modally for the given module, disposes it
 * afterwards, and reports load failures through EventCenter.
 */
using System;
using System.Windows.Forms;

namespace LANNOTRA
{
	public class AO : IPlugin
	{
		private UI_AO fio;

		public void Execute(CIO io, bool ifOffline)
		{
			try
			{
				fio = new UI_AO(io, ifOffline);
				if (fio.ShowDialog() == DialogResult.OK)
				{
					fio.Text = io.module.ID + "====[" + io.module.Firmware + "]";
				}
				fio.Dispose();
			}
			catch (Exception ex)
			{
				EventCenter.Raise(io.module.ID + " Load Form Failed", ex.Message);
			}
		}
	}
}
