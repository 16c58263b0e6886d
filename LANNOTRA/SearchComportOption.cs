/*
 * Holds the choices for scanning a COM port for modules: the address range, timeout, baud codes,
 * and which protocols, checksum modes, parity formats and RTS handling to try. Every flag starts
 * true except the two RTS ones.
 */
using System.Collections.Generic;

namespace LANNOTRA
{
    /// <summary>
    /// 搜尋 COM 埠模組的選項 (config.ini)
    /// </summary>
    public class SearchComportOption
    {
        public short portNumber = 1;
        public short startAddress = 1;
        public short endAddress = 1;
        public short useTimeout = 300;
        /// <summary>
        /// These are baud codes, not rates: Var.BaudRateSelection maps 3 to 1200 and 0x0A to
        /// 115200.
        /// </summary>
        public List<int> baudrate = new List<int>() { 3, 4, 5, 6, 7, 8, 9, 0x0A };
        public bool noChecksum = true;
        public bool needChecksum = true;
        public bool useDCON = true;
        public bool useRTU = true;
        public bool useASCII = true;
        public bool useN81 = true;
        public bool useN82 = true;
        public bool useEven = true;
        public bool useOdd = true;
        public bool needRTSToggle = false;
        public bool needSetRTS = false;
    }
}
