/*
 * Dialog that lists the machine's usable IPv4 adapters and hands the chosen one to
 * Utility.udpClient for the UDP search. On load, GetEthInterface walks every network interface and
 * keeps each non-loopback IPv4 unicast address on adapters whose description contains none of
 * "Microsoft Wi-Fi Direct", "Bluetooth Device" or "Virtual". It adds one entry per kept address to
 * the combo box, the list box and udpList, in the same order. That shared order is what lets
 * btOK_Click pick from udpList by the combo box's selected index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Net.NetworkInformation;
using LANNOTRA;

namespace WiFi_Utility
{
    public partial class NetInterfaceForm : Form
    {
        private NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
		private List<UDPInterface> udpList = new List<UDPInterface>();
        private string ip_temp;

        public NetInterfaceForm()
        {
            InitializeComponent();
        }
        private static void NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            if (e.IsAvailable)
                Console.WriteLine("Network Available");
            else
                Console.WriteLine("Network Unavailable");
        }

        /// <summary>
        /// Filled by index j, one slot per kept address rather than per adapter; slots past the
        /// kept count stay zeroed with empty strings.
        /// </summary>
        private IPAddressInfo[] EthCard;
        private void GetEthInterface()
        {           
            // All three lists are cleared together because their positions must stay matched.
            NetcomboBox.Items.Clear();
            lst.Items.Clear();
            udpList.Clear();
            // Takes its own fresh snapshot instead of using the nics field.
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            EthCard = new IPAddressInfo[nics.Length];
            for (int i = 0; i < nics.Length; i++)
            {
                EthCard[i].ipaddr = new byte[4];
                Array.Clear(EthCard[i].ipaddr, 0, 4);
                EthCard[i].macaddr = new byte[6];
                Array.Clear(EthCard[i].macaddr, 0, 6);
                EthCard[i].name = "";
                EthCard[i].ipaddrStr = "";
                EthCard[i].macaddrStr = "";
                EthCard[i].ConnectionName = nics[i].Name;
            }
            // j counts kept addresses, so an adapter with two IPv4 addresses gives two entries
            // that share one MAC.
            int j = 0;
            foreach (NetworkInterface adapter in nics)
            {
                byte[] phyaddr = adapter.GetPhysicalAddress().GetAddressBytes();
                string Desc = adapter.Description;
                foreach (IPAddressInformation address in adapter.GetIPProperties().UnicastAddresses)
                {
                    if (!IPAddress.IsLoopback(address.Address))  // 不是 loopback 的地址就是
                    {
                        if (address.Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6)  // IP6 才不要
                        {
                            // The description tests are case-sensitive substring matches.
                            if (Desc.IndexOf("Microsoft Wi-Fi Direct") < 0 && Desc.IndexOf("Bluetooth Device") < 0 && Desc.IndexOf("Virtual") < 0) //Virtual machine網路卡就忽略 Virtual
                            {
                                byte[] ip = address.Address.GetAddressBytes();
                                // An adapter with several addresses can give more entries than adapters.
                                if (j == EthCard.Length)
                                {
                                    Array.Resize(ref EthCard, j + 1);
                                    EthCard[j].ipaddr = new byte[4];
                                    EthCard[j].macaddr = new byte[6];
                                }
                                // An IPv4 address is 4 bytes; the MAC copy below takes up to 6, a VPN
                                // or dial-up adapter has a shorter or empty one and keeps zeros.
                                Array.Copy(ip, EthCard[j].ipaddr, 4);
                                Array.Copy(phyaddr, EthCard[j].macaddr, Math.Min(phyaddr.Length, 6));
                                EthCard[j].name = Desc;
                                NetcomboBox.Items.Add(Desc);
                                EthCard[j].ipaddrStr = EthCard[j].ipaddr[0] + "." + EthCard[j].ipaddr[1] + "." + EthCard[j].ipaddr[2] + "." + EthCard[j].ipaddr[3];
                                EthCard[j].macaddrStr = EthCard[j].macaddr[0].ToString("X2") + "-" + EthCard[j].macaddr[1].ToString("X2") + "-" + EthCard[j].macaddr[2].ToString("X2") + "-" + EthCard[j].macaddr[3].ToString("X2") + "-" + EthCard[j].macaddr[4].ToString("X2") + "-" + EthCard[j].macaddr[5].ToString("X2");
								UDPInterface eth = new UDPInterface(EthCard[j].name, EthCard[j].macaddrStr, EthCard[j].ipaddrStr);
								udpList.Add(eth);
								string updatestr = Desc + "   IP:" + ip[0].ToString() + "." + ip[1].ToString() + "." + ip[2].ToString() + "." + ip[3].ToString();
                                lst.Items.Add(updatestr);
                                j = j + 1;
                            }
                        }
                    }
                }
            }
        
        }
        private void NetInterfaceForm_Load(object sender, EventArgs e)
        {
            GetEthInterface();
            // Selects the first adapter, so OK has a valid index whenever any adapter was found.
            if (NetcomboBox.Items.Count > 0)
                NetcomboBox.SelectedIndex = 0;
        }
        public void ClearARP()
        {
            // Runs the arp command with -d, which deletes ARP cache entries.
            LANNOTRA.ShellConsole.ExecuteCommandLine("arp", "-d");          
        }
        private void btOK_Click(object sender, EventArgs e)
        {
            // With no adapters listed nothing is stored, and Utility.udpClient keeps its previous
            // value; the form closes either way.
            if (udpList.Count > 0)
            {
                Utility.udpClient = udpList[NetcomboBox.SelectedIndex];
            }
            this.Close();
        }
       
    }
}
