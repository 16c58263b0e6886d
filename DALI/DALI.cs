/*
 * Every plugin call after Execute is forwarded to the single frmDALI form that Execute creates and
 * shows. Execute must run first, because Update, Shutdown, the two event handlers, GetIO and
 * CanUpdate all dereference fio, which stays null until then or if the form's constructor throws.
 */
using System;
using System.Windows.Forms;

namespace LANNOTRA
{
    public class DALI : IPlugin
    {
        private frmDALI fio = null;

        public void Execute(CIO io, bool ifOffline)
        {
            try
            {
                fio = new frmDALI(io, ifOffline);
                fio.Show();
            }
            catch (Exception ex)
            {
                // A failure to construct or show the form is reported through EventCenter, with
                // the module ID prefixed to the title, instead of propagating out of Execute.
                EventCenter.Raise(ex.Message, io.module.ID + "Load Form Failed");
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
            return fio.updateFinished;
        }
    }
}
