/*
 * Main window that searches the network for modules and opens a module's configuration library
 * when its row is selected. The constructor starts Winsock and subscribes to static EventCenter
 * events, so search progress, found modules, errors and address updates all arrive through the On*
 * handlers. A search starts from the toolbar. StartSearch first shows NetInterfaceForm so an
 * adapter is chosen, then clears the list and sets searchFlag before calling Utility.UDPSearch.
 * OnSearchEvent adds a row and a CIO to IOList only while that flag is set. Every toolbar click
 * stops any running search first.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using LANNOTRA;
using udpNet;
using System.Xml.Serialization;
using System.Xml.XPath;
namespace WiFi_Utility
{
    public partial class Form1 : Form
    {
        public          string      NAME;
        public          string      ALIAS;
        public          string      LOCK;
        public          string      DHCP;
        public          string      IP;
        public          string      MASK;
        public          string      GATEWAY;
        public          string      MAC;
        public          string      MBID;
        
        /// <summary>
        /// Holds the CIO for each row that OnSearchEvent adds, in the order the rows were added;
        /// the selection handler reads it by the selected row's index.
        /// </summary>
        private ArrayList IOList = new ArrayList();
        private const   int         SEARCH_BUFFER_SIZE = 20;
        private static  int         configIndex = 0;
        private static  int         udpSkt = 0;
               
        private NetInterfaceForm    NetInterface;
        private LANNOTRA.CIO          io;

        byte[][] srhBuffer;
        bool searchFlag = false;

        public string [] tmpSSID = new string [SEARCH_BUFFER_SIZE];
        public string [] tmpRSSI = new string [SEARCH_BUFFER_SIZE];
        public string [] tmpSECU = new string [SEARCH_BUFFER_SIZE];
        int    SSIDNum = 0;

        bool activated = false;
       
        public Form1()
        {
            // Runs before the UI is built and before any handler is attached, so the socket layer
            // is ready before a search can be started.
            UdpSearch.InitWinsock(); 
      
            InitializeComponent();
            // EventCenter events are static, so these subscriptions stay in place for the life of
            // the process.
            LANNOTRA.EventCenter.ExceptionEvent       += new LANNOTRA.EventCenter.ExceptionHandler(OnExceptionMessage); 
            LANNOTRA.EventCenter.UDPSearchEvent       += new LANNOTRA.EventCenter.SearchingUDPHandler(OnSearchChangeEvent); 
            LANNOTRA.EventCenter.FindIOEvent          += new LANNOTRA.EventCenter.IOFoundEventHandler(OnSearchEvent);
            LANNOTRA.EventCenter.updateAddressEvent   += new LANNOTRA.EventCenter.ChangeAddressHandler(OnUpdateAddress);
                        
        }
        private void OnExceptionMessage(string exceptionSource, string msg)
        {
            // Error boxes are suppressed until the window has been activated once; MessageBox.Show
            // takes the text first, so exceptionSource is the message body and msg is the caption.
            if (activated)
                MessageBox.Show(exceptionSource, msg);
        }
        private void OnUpdateAddress(byte aa)
        {
            // Writes into sub-item 1 (the Alias column) of row configIndex as decimal followed by
            // two-digit hex, e.g. 10 becomes "10[0Ah]".
            lstV.Items[configIndex].SubItems[1].Text = aa.ToString() + String.Format("[{0:X2}h]", aa);
        }
        
        private void OnSearchChangeEvent(int cntIndex)
        {
            pBar.Value = cntIndex;
            // Once the counter reaches 99 the bar drops back to 0; DoEvents lets the bar repaint
            // while the caller keeps running.
            if (cntIndex >= (100 - 1))
                pBar.Value = 0;
            Application.DoEvents();
        }
        private void OnSearchEvent(LANNOTRA.CIO io)
        {
            // Results are ignored unless StartSearch has set the flag; StopSearch clears it, so
            // replies that arrive late add no rows.
            if (searchFlag)
            {
                // Read before Add, so r is the index of the row about to be appended.
                int r = lstV.Items.Count;
                ListViewItem r0 = new ListViewItem();
                r0.Text = io.module.ID;
                lstV.Items.Add(r0);

                // Sub-items are appended in the designer's column order: Alias, DHCP, IP, Mask,
                // Gateway, MAC, Version, Net ID, Modbus TCP Port. Reordering either side misaligns
                // the table.
                ListViewItem.ListViewSubItem sitem1 = new ListViewItem.ListViewSubItem();
                sitem1.Text = io.module.Aliases;
                lstV.Items[r].SubItems.Add(sitem1);

                sitem1 = new ListViewItem.ListViewSubItem();
                sitem1.Text = io.DHCP.ToString();
                lstV.Items[r].SubItems.Add(sitem1);

                sitem1 = new ListViewItem.ListViewSubItem();
                sitem1.Text = io.IP;
                lstV.Items[r].SubItems.Add(sitem1);

                sitem1 = new ListViewItem.ListViewSubItem();
                sitem1.Text = io.Mask;
                lstV.Items[r].SubItems.Add(sitem1);

                sitem1 = new ListViewItem.ListViewSubItem();
                sitem1.Text = io.Gateway;
                lstV.Items[r].SubItems.Add(sitem1);
                                
                sitem1 = new ListViewItem.ListViewSubItem();
                sitem1.Text = io.MAC;
                lstV.Items[r].SubItems.Add(sitem1);

                sitem1 = new ListViewItem.ListViewSubItem();
                sitem1.Text = io.module.Firmware;
                lstV.Items[r].SubItems.Add(sitem1);

                sitem1 = new ListViewItem.ListViewSubItem();
                sitem1.Text = io.netAddress.ToString();
                lstV.Items[r].SubItems.Add(sitem1);

                sitem1 = new ListViewItem.ListViewSubItem();
                sitem1.Text = io.tcpPort.ToString();
                lstV.Items[r].SubItems.Add(sitem1);

                // lstV_SelectedIndexChanged finds this CIO by the row's index, so it must be added
                // here, right after its row.
                IOList.Add(io);
                Application.DoEvents();
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            pBar.Value = 0;
        }

        private void searchBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            pBar.Value = 0;
            // Every button first stops a running search, so Start restarts a search instead of
            // running a second one alongside it.
            StopSearch();
            // Dispatches on the button's Tag string; an unmatched tag only leaves the search
            // stopped and the bar reset.
            switch (e.Button.Tag.ToString())
            {
                case "network":
                    showNetworkInterface();
                    break;
                case "startsearch":
                    StartSearch();
                    break;
                case "stopsearch":
                    StopSearch();
                    break;
                case "terminal":
                    break;
            }
        }
        private void StopSearch()
        {
            Utility.StopUDPSearch();
            searchFlag = false;
        }
        private void StartSearch()
        {
            // ShowDialog blocks until the adapter form closes. Its OK button stores the chosen
            // adapter in Utility.udpClient, so the search uses that adapter.
            NetInterface = new NetInterfaceForm();
            NetInterface.ShowDialog();

            lstV.Items.Clear();
            IOList.Clear();
            Thread.Sleep(500);
            // The flag is set only after the list has been cleared, so no result lands in a list
            // that is about to be emptied.
            searchFlag = true;
            Utility.UDPSearch();          
        }
        private void showNetworkInterface()
        {
            NetInterface = new NetInterfaceForm();
            NetInterface.ShowDialog();
            // Clears the ARP cache once the dialog has closed.
            NetInterface.ClearARP();
        }

        private void Form1_Activated(object sender, EventArgs e)
        {
            activated = true;
        }

        private void lstV_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView listV = (ListView) sender;
            ListView.SelectedIndexCollection idxSel = listV.SelectedIndices;
            // The event also fires when the selection is cleared; only a non-empty selection opens
            // a library, and only the first selected row is used.
            if (idxSel.Count != 0)
            {
                pBar.Value = 0;
                // Closes the UDP socket handle udpSkt before the module is contacted over TCP.
                UdpSearch.CloseUDPSocket(udpSkt);
                int idx = idxSel[0];
                LANNOTRA.CIO io = (LANNOTRA.CIO) IOList[idx];
                #region Load LIB
                // Maps the model name to the library ID, folding each IP65 variant onto the plain
                // model, e.g. "DL-303-WF-IP65" becomes "DL303WF". Names not listed keep their ID.
                // The mapped ID is stored back in the CIO, so selecting the same row again matches
                // no case and keeps the ID already mapped.
                switch (io.module.ID)
                {
                    case "DL-301-WF":
                    case "DL-301-WF-IP65":
                        io.module.ID = "DL301WF";
                        break;
                    case "DL-301-BLE":
                    case "DL-301-BLE-IP65":
                        io.module.ID = "DL301BLE";
                        break;
                    case "DL-302-WF":
                    case "DL-302-WF-IP65":
                        io.module.ID = "DL302WF";
                        break;
                    case "DL-302-BLE":
                    case "DL-302-BLE-IP65":
                        io.module.ID = "DL302BLE";
                        break;
                    case "DL-303-WF":
                    case "DL-303-WF-IP65":
                        io.module.ID = "DL303WF";
                        break;
                    case "DL-303-BLE":
                    case "DL-303-BLE-IP65":
                        io.module.ID = "DL303BLE";
                        break;
                    case "DL-307-WF":
                    case "DL-307-WF-IP65":
                        io.module.ID = "DL307WF";
                        break;
                    case "PIR-230-WF":
                        io.module.ID = "PIR230EWF";
                        break;
                    case "PIR-240-WF":
                        io.module.ID = "PIR240WF";
                        break;
                    case "CL-201-WF":
                        io.module.ID = "CL201WF";
                        break;
                    case "CL-202-WF":
                        io.module.ID = "CL202WF";
                        break;
                    case "CL-203-WF":
                        io.module.ID = "CL203WF";
                        break;
                    case "CL-211-WF":
                        io.module.ID = "CL211WF";
                        break;
                    case "CL-212-WF":
                        io.module.ID = "CL212WF";
                        break;
                    case "CL-213-WF":
                        io.module.ID = "CL213WF";
                        break;
                }
                #endregion
                // The alias is overwritten with the mapped ID.
                io.module.Aliases = io.module.ID;
                // The TCP connection stays open only while LoadIO runs and is closed as soon as it
                // returns; the library path is <app path>\system\ioLib\<moduleDLL>.dll.
                io.OpenTCP();
                Utility.LoadIO(Platform.GetAppPath() + @"\system\ioLib\" + 
                                       io.module.moduleDLL + ".dll", io, false);
                io.CloseTCP();
            }

        }

    }
}
