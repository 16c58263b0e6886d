/*
 * Edits a Wi-Fi module's network settings and writes back only what the user changed. Snapshot
 * joins every field into one string. loadedConfig holds the snapshot taken after the constructor
 * sets defaults and again after each successful LoadConfig. UpdateWiFiConfig sends SetWiFiConfig
 * only when online and the current snapshot differs. After a successful write it copies net ID,
 * alias, DHCP, mask and gateway into gIO and reloads from the module, which also resets the
 * snapshot.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// Wi-Fi 模組網路設定: 別名, DHCP, IP, 遮罩, 閘道, 網路位址, TCP 埠, SSID, 加密方式
    /// (寫入由視窗的 Set 按鈕呼叫 UpdateWiFiConfig)
    /// </summary>
    public class wifiConfig : UserControl
    {
        CIO gIO;
        bool OffLineFlag = false;
        string loadedConfig = String.Empty;

        private Label lbAlias;
        private TextBox txtAlias;
        private Label lbDHCP;
        private ComboBox cboDHCP;
        private Label lbIP;
        private TextBox txtIP;
        private Label lbMask;
        private TextBox txtMask;
        private Label lbGateway;
        private TextBox txtGateway;
        private Label lbNetID;
        private NumericUpDown txtNetID;
        private Label lbTCPPort;
        private NumericUpDown txtTCPPort;
        private Label lbSSID;
        private TextBox txtSSID;
        private Label lbSecurity;
        private ComboBox cboSecurity;
        private Label lbRestartInfo;
        private IContainer components = null;

        public wifiConfig(CIO io, bool ifOffline)
        {
            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;
            // Selecting index 0 (Disable) raises SelectedIndexChanged, which enables the IP, mask
            // and gateway boxes; security starts at index 3, WPA2.
            cboDHCP.SelectedIndex = 0;
            cboSecurity.SelectedIndex = 3;
            // Taken after the defaults so that defaults left untouched are not written to the
            // module.
            loadedConfig = Snapshot();
        }  //wifiConfig

        /// <summary>
        /// 目前畫面上的設定 (用以判斷使用者是否變更)
        /// </summary>
        string Snapshot()
        {
            // Fields are joined with newlines and compared as a whole, so an edit that is later
            // undone counts as no change.
            return txtAlias.Text + "\n" + cboDHCP.SelectedIndex + "\n" + txtIP.Text + "\n" + txtMask.Text + "\n" + txtGateway.Text
                + "\n" + txtNetID.Value + "\n" + txtTCPPort.Value + "\n" + txtSSID.Text + "\n" + cboSecurity.SelectedIndex;
        }

        /// <summary>
        /// 由模組讀取網路設定
        /// </summary>
        public short LoadConfig()
        {
            short iErr = 0;
            string alias = String.Empty, ip = String.Empty, mask = String.Empty, gateway = String.Empty, ssid = String.Empty;
            short dhcp = 0, netId = 0, security = 0;
            int tcpPort = 0;
            if (OffLineFlag)
                return iErr;
            CmdDebug cmd = new CmdDebug("GetWiFiConfig");
            try
            {
                iErr = Protocol.GetWiFiConfig(gIO, ref cmd, ref alias, ref dhcp, ref ip, ref mask, ref gateway, ref netId, ref tcpPort, ref ssid, ref security);
                if (iErr == 0)
                {
                    txtAlias.Text = alias;
                    // Any DHCP value other than 1 is shown as Disable.
                    cboDHCP.SelectedIndex = (dhcp == 1) ? 1 : 0;
                    txtIP.Text = ip;
                    txtMask.Text = mask;
                    txtGateway.Text = gateway;
                    // Values outside the ranges the controls accept are skipped, so the control
                    // keeps its previous value instead of throwing.
                    if (netId >= 0 && netId <= 255)
                        txtNetID.Value = netId;
                    if (tcpPort >= 1 && tcpPort <= 65535)
                        txtTCPPort.Value = tcpPort;
                    txtSSID.Text = ssid;
                    if (security >= 0 && security <= 3)
                        cboSecurity.SelectedIndex = security;
                    // The snapshot is retaken only on a successful read, making the module's
                    // values the baseline for change detection.
                    loadedConfig = Snapshot();
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetWiFiConfig");
            }
            return iErr;
        }

        /// <summary>
        /// 將使用者變更的設定寫入模組; 0 = 成功 (或未變更)
        /// </summary>
        public short UpdateWiFiConfig()
        {
            short iErr = 0;
            // Returns 0 without sending a command when offline or when nothing changed since the
            // last load.
            if (OffLineFlag || Snapshot() == loadedConfig)
                return iErr;
            CmdDebug cmd = new CmdDebug("SetWiFiConfig");
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                try
                {
                    // The combo index is sent as the DHCP value, 0 Disable and 1 Enable, matching
                    // how LoadConfig maps the reply.
                    short dhcp = (short)cboDHCP.SelectedIndex;
                    short netId = (short)txtNetID.Value;
                    iErr = Protocol.SetWiFiConfig(gIO, ref cmd, txtAlias.Text, dhcp, txtIP.Text, txtMask.Text, txtGateway.Text,
                        netId, (int)txtTCPPort.Value, txtSSID.Text, (short)cboSecurity.SelectedIndex);
                    if (iErr == 0)
                    {
                        // 位址立即生效; IP 及 TCP 埠於模組重新啟動後生效
                        gIO.netAddress = netId;
                        gIO.module.Aliases = txtAlias.Text;
                        gIO.DHCP = dhcp;
                        gIO.Mask = txtMask.Text;
                        gIO.Gateway = txtGateway.Text;
                        // The reload puts the module's stored values on screen and becomes the new
                        // baseline, so pressing Set again without edits sends nothing.
                        LoadConfig();
                    }
                }
                catch (Exception ex)
                {
                    // A thrown exception is returned as -1 so the caller can tell it from success.
                    iErr = -1;
                    EventCenter.Raise(ex.Message, "Exception at SetWiFiConfig");
                }
            }
            Var.waitFlag = false;
            return iErr;
        }

        private void cboDHCP_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 means DHCP is off, so only then are the fixed address fields editable.
            bool fixedIP = (cboDHCP.SelectedIndex == 0);
            txtIP.Enabled = fixedIP;
            txtMask.Enabled = fixedIP;
            txtGateway.Enabled = fixedIP;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbAlias = new Label();
            this.txtAlias = new TextBox();
            this.lbDHCP = new Label();
            this.cboDHCP = new ComboBox();
            this.lbIP = new Label();
            this.txtIP = new TextBox();
            this.lbMask = new Label();
            this.txtMask = new TextBox();
            this.lbGateway = new Label();
            this.txtGateway = new TextBox();
            this.lbNetID = new Label();
            this.txtNetID = new NumericUpDown();
            this.lbTCPPort = new Label();
            this.txtTCPPort = new NumericUpDown();
            this.lbSSID = new Label();
            this.txtSSID = new TextBox();
            this.lbSecurity = new Label();
            this.cboSecurity = new ComboBox();
            this.lbRestartInfo = new Label();
            ((ISupportInitialize)(this.txtNetID)).BeginInit();
            ((ISupportInitialize)(this.txtTCPPort)).BeginInit();
            this.SuspendLayout();
            // 
            // lbAlias
            // 
            this.lbAlias.Location = new Point(20, 23);
            this.lbAlias.Name = "lbAlias";
            this.lbAlias.Size = new Size(120, 18);
            this.lbAlias.Text = "Alias";
            // 
            // txtAlias
            // 
            this.txtAlias.Location = new Point(150, 20);
            this.txtAlias.MaxLength = 32;
            this.txtAlias.Name = "txtAlias";
            this.txtAlias.Size = new Size(180, 23);
            this.txtAlias.TabIndex = 1;
            // 
            // lbDHCP
            // 
            this.lbDHCP.Location = new Point(20, 58);
            this.lbDHCP.Name = "lbDHCP";
            this.lbDHCP.Size = new Size(120, 18);
            this.lbDHCP.Text = "DHCP";
            // 
            // cboDHCP
            // 
            this.cboDHCP.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboDHCP.Items.Add("Disable");
            this.cboDHCP.Items.Add("Enable");
            this.cboDHCP.Location = new Point(150, 55);
            this.cboDHCP.Name = "cboDHCP";
            this.cboDHCP.Size = new Size(180, 23);
            this.cboDHCP.TabIndex = 2;
            this.cboDHCP.SelectedIndexChanged += new EventHandler(this.cboDHCP_SelectedIndexChanged);
            // 
            // lbIP
            // 
            this.lbIP.Location = new Point(20, 93);
            this.lbIP.Name = "lbIP";
            this.lbIP.Size = new Size(120, 18);
            this.lbIP.Text = "IP Address";
            // 
            // txtIP
            // 
            this.txtIP.Location = new Point(150, 90);
            this.txtIP.MaxLength = 15;
            this.txtIP.Name = "txtIP";
            this.txtIP.Size = new Size(180, 23);
            this.txtIP.TabIndex = 3;
            this.txtIP.Text = "192.168.255.1";
            // 
            // lbMask
            // 
            this.lbMask.Location = new Point(20, 128);
            this.lbMask.Name = "lbMask";
            this.lbMask.Size = new Size(120, 18);
            this.lbMask.Text = "Subnet Mask";
            // 
            // txtMask
            // 
            this.txtMask.Location = new Point(150, 125);
            this.txtMask.MaxLength = 15;
            this.txtMask.Name = "txtMask";
            this.txtMask.Size = new Size(180, 23);
            this.txtMask.TabIndex = 4;
            this.txtMask.Text = "255.255.0.0";
            // 
            // lbGateway
            // 
            this.lbGateway.Location = new Point(20, 163);
            this.lbGateway.Name = "lbGateway";
            this.lbGateway.Size = new Size(120, 18);
            this.lbGateway.Text = "Gateway";
            // 
            // txtGateway
            // 
            this.txtGateway.Location = new Point(150, 160);
            this.txtGateway.MaxLength = 15;
            this.txtGateway.Name = "txtGateway";
            this.txtGateway.Size = new Size(180, 23);
            this.txtGateway.TabIndex = 5;
            this.txtGateway.Text = "192.168.0.1";
            // 
            // lbNetID
            // 
            this.lbNetID.Location = new Point(400, 23);
            this.lbNetID.Name = "lbNetID";
            this.lbNetID.Size = new Size(120, 18);
            this.lbNetID.Text = "Net ID";
            // 
            // txtNetID
            // 
            this.txtNetID.Location = new Point(530, 20);
            this.txtNetID.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.txtNetID.Name = "txtNetID";
            this.txtNetID.Size = new Size(80, 24);
            this.txtNetID.TabIndex = 6;
            this.txtNetID.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lbTCPPort
            // 
            this.lbTCPPort.Location = new Point(400, 58);
            this.lbTCPPort.Name = "lbTCPPort";
            this.lbTCPPort.Size = new Size(120, 18);
            this.lbTCPPort.Text = "Modbus TCP Port";
            // 
            // txtTCPPort
            // 
            this.txtTCPPort.Location = new Point(530, 55);
            this.txtTCPPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.txtTCPPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtTCPPort.Name = "txtTCPPort";
            this.txtTCPPort.Size = new Size(80, 24);
            this.txtTCPPort.TabIndex = 7;
            this.txtTCPPort.Value = new decimal(new int[] {
            502,
            0,
            0,
            0});
            // 
            // lbSSID
            // 
            this.lbSSID.Location = new Point(400, 93);
            this.lbSSID.Name = "lbSSID";
            this.lbSSID.Size = new Size(120, 18);
            this.lbSSID.Text = "SSID";
            // 
            // txtSSID
            // 
            this.txtSSID.Location = new Point(530, 90);
            this.txtSSID.MaxLength = 32;
            this.txtSSID.Name = "txtSSID";
            this.txtSSID.Size = new Size(180, 23);
            this.txtSSID.TabIndex = 8;
            // 
            // lbSecurity
            // 
            this.lbSecurity.Location = new Point(400, 128);
            this.lbSecurity.Name = "lbSecurity";
            this.lbSecurity.Size = new Size(120, 18);
            this.lbSecurity.Text = "Security";
            // 
            // cboSecurity
            // 
            this.cboSecurity.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSecurity.Items.Add("Open");
            this.cboSecurity.Items.Add("WEP");
            this.cboSecurity.Items.Add("WPA");
            this.cboSecurity.Items.Add("WPA2");
            this.cboSecurity.Location = new Point(530, 125);
            this.cboSecurity.Name = "cboSecurity";
            this.cboSecurity.Size = new Size(180, 23);
            this.cboSecurity.TabIndex = 9;
            // 
            // lbRestartInfo
            // 
            this.lbRestartInfo.Location = new Point(20, 205);
            this.lbRestartInfo.Name = "lbRestartInfo";
            this.lbRestartInfo.Size = new Size(700, 18);
            this.lbRestartInfo.Text = "The IP address and the TCP port take effect after the module restarts.";
            // 
            // wifiConfig
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbAlias);
            this.Controls.Add(this.txtAlias);
            this.Controls.Add(this.lbDHCP);
            this.Controls.Add(this.cboDHCP);
            this.Controls.Add(this.lbIP);
            this.Controls.Add(this.txtIP);
            this.Controls.Add(this.lbMask);
            this.Controls.Add(this.txtMask);
            this.Controls.Add(this.lbGateway);
            this.Controls.Add(this.txtGateway);
            this.Controls.Add(this.lbNetID);
            this.Controls.Add(this.txtNetID);
            this.Controls.Add(this.lbTCPPort);
            this.Controls.Add(this.txtTCPPort);
            this.Controls.Add(this.lbSSID);
            this.Controls.Add(this.txtSSID);
            this.Controls.Add(this.lbSecurity);
            this.Controls.Add(this.cboSecurity);
            this.Controls.Add(this.lbRestartInfo);
            this.Name = "wifiConfig";
            this.Size = new Size(784, 339);
            ((ISupportInitialize)(this.txtNetID)).EndInit();
            ((ISupportInitialize)(this.txtTCPPort)).EndInit();
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
