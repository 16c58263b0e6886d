using LANNOTRA;

namespace udpNet
{
    /// <summary>
    /// Form1's socket layer for the module search; the search itself runs in Utility.UDPSearch.
    /// </summary>
    public static class UdpSearch
    {
        /// <summary>
        /// Sockets need no start-up on this platform.
        /// </summary>
        public static int InitWinsock()
        {
            return 0;
        }

        /// <summary>
        /// Ends a running search, so no search runs while a module is contacted over TCP.
        /// </summary>
        public static void CloseUDPSocket(int handle)
        {
            Utility.StopUDPSearch();
        }
    }
}
