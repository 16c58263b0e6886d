/*
 * Declares a plugin entry point that takes a CIO and an offline flag, plus a struct of baud and
 * protocol lists with flags.
 */
using System.Windows.Forms;

namespace LANNOTRA
{
    public interface IPlugin
    {
        void Execute(CIO io, bool ifOffline);  
    }

    public struct SearchTrace
    {
        public short[] baud;
        public short[] protocol;
        public bool checksmDisable;
        public bool checkEnable;
        public bool n81;
        public bool e81;
        public bool o81;
        public bool n82;
    }
}
