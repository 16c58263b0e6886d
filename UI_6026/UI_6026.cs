/*
 * Adapts the frmUI6026 form to the IPlugin contract: Execute creates and shows the form, and every
 * other member forwards to that form instance. Execute must succeed before any other member is
 * called, because each of them dereferences fio.
 */
using System;
using LANNOTRA;
namespace LANNOTRA
{
	/// <summary>
	/// UI_6026 實作
	/// </summary>
	public class UI_6026 :  IPlugin
	{
		private frmUI6026 fio;

		public void Execute(CIO io,bool ifOffline)
		{

			try
			{
                fio = new frmUI6026(io, ifOffline);
				fio.Show();
			}
			catch(Exception ex)
			{	
				EventCenter.Raise(io.module.ID + "Load Form Failed", ex.Message);
			}

		}

		public void Update()
		{
			fio.RunMonitor();
		}

		public void Shutdown()
		{
			fio.Dispose();
		}

		public void OnExceptionMessage(string exceptionSource, string msg)
		{
			fio.OnExceptionMessage(exceptionSource, msg);
		}

		public void OnConfigEvent(int grade, string title, string message)
		{
			fio.OnConfigEvent(grade, title, message);
        }

        public CIO GetIO()
        {
            return fio.gIO;
        }

        public bool CanUpdate()
        {
            return fio.gIO.updateFinished;
        } 
	}
}
