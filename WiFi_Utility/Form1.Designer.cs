namespace WiFi_Utility
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.tlNetwork = new System.Windows.Forms.ToolBarButton();
            this.tlStartSearch = new System.Windows.Forms.ToolBarButton();
            this.searchBar = new System.Windows.Forms.ToolBar();
            this.tlStopSearch = new System.Windows.Forms.ToolBarButton();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.clmMAC = new System.Windows.Forms.ColumnHeader();
            this.clmGateway = new System.Windows.Forms.ColumnHeader();
            this.btnFAQ = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.clmMask = new System.Windows.Forms.ColumnHeader();
            this.clmName = new System.Windows.Forms.ColumnHeader();
            this.clmAlias = new System.Windows.Forms.ColumnHeader();
            this.clmIP = new System.Windows.Forms.ColumnHeader();
            this.pBar = new System.Windows.Forms.ProgressBar();
            this.lstV = new System.Windows.Forms.ListView();
            this.clmDHCP = new System.Windows.Forms.ColumnHeader();
            this.clmVersion = new System.Windows.Forms.ColumnHeader();
            this.clmNetID = new System.Windows.Forms.ColumnHeader();
            this.clmTcpPort = new System.Windows.Forms.ColumnHeader();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // tlNetwork
            // 
            this.tlNetwork.ImageIndex = 0;
            this.tlNetwork.Name = "tlNetwork";
            this.tlNetwork.Tag = "network";
            this.tlNetwork.ToolTipText = "Network Interface";
            // 
            // tlStartSearch
            // 
            this.tlStartSearch.ImageIndex = 1;
            this.tlStartSearch.Name = "tlStartSearch";
            this.tlStartSearch.Tag = "startsearch";
            this.tlStartSearch.ToolTipText = "Start Search";
            // 
            // searchBar
            // 
            this.searchBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tlNetwork,
            this.tlStartSearch,
            this.tlStopSearch});
            this.searchBar.DropDownArrows = true;
            this.searchBar.ImageList = this.imgList;
            this.searchBar.Location = new System.Drawing.Point(0, 0);
            this.searchBar.Name = "searchBar";
            this.searchBar.ShowToolTips = true;
            this.searchBar.Size = new System.Drawing.Size(961, 60);
            this.searchBar.TabIndex = 86;
            this.searchBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.searchBar_ButtonClick);
            // 
            // tlStopSearch
            // 
            this.tlStopSearch.ImageIndex = 2;
            this.tlStopSearch.Name = "tlStopSearch";
            this.tlStopSearch.Tag = "stopsearch";
            this.tlStopSearch.ToolTipText = "Stop Search";
            // 
            // imgList
            // 
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgList.Images.SetKeyName(0, "port.ico");
            this.imgList.Images.SetKeyName(1, "start.ico");
            this.imgList.Images.SetKeyName(2, "stop.ico");
            this.imgList.Images.SetKeyName(3, "tool.ico");
            this.imgList.Images.SetKeyName(4, "7k_Icons.ico");
            this.imgList.Images.SetKeyName(5, "Import.ico");
            this.imgList.Images.SetKeyName(6, "87k_Icons-1.ico");
            this.imgList.Images.SetKeyName(7, "datalogger.ico");
            this.imgList.Images.SetKeyName(8, "about.ico");
            // 
            // statusBar
            // 
            this.statusBar.Font = new System.Drawing.Font("Tahoma", 12F);
            this.statusBar.Location = new System.Drawing.Point(0, 386);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(961, 27);
            this.statusBar.TabIndex = 85;
            // 
            // clmMAC
            // 
            this.clmMAC.Text = "MAC";
            this.clmMAC.Width = 150;
            // 
            // clmGateway
            // 
            this.clmGateway.Text = "Gateway";
            this.clmGateway.Width = 62;
            // 
            // btnFAQ
            // 
            this.btnFAQ.Location = new System.Drawing.Point(518, 8);
            this.btnFAQ.Name = "btnFAQ";
            this.btnFAQ.Size = new System.Drawing.Size(47, 41);
            this.btnFAQ.TabIndex = 87;
            this.btnFAQ.Text = "FAQ";
            this.btnFAQ.UseVisualStyleBackColor = true;
            this.btnFAQ.Visible = false;
            // 
            // clmMask
            // 
            this.clmMask.Text = "Mask";
            this.clmMask.Width = 83;
            // 
            // clmName
            // 
            this.clmName.Text = "Name";
            this.clmName.Width = 100;
            // 
            // clmAlias
            // 
            this.clmAlias.Text = "Alias";
            this.clmAlias.Width = 100;
            // 
            // clmIP
            // 
            this.clmIP.Text = "IP";
            this.clmIP.Width = 85;
            // 
            // pBar
            // 
            this.pBar.Location = new System.Drawing.Point(1, 376);
            this.pBar.Name = "pBar";
            this.pBar.Size = new System.Drawing.Size(960, 13);
            this.pBar.TabIndex = 84;
            // 
            // lstV
            // 
            this.lstV.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmName,
            this.clmAlias,
            this.clmDHCP,
            this.clmIP,
            this.clmMask,
            this.clmGateway,
            this.clmMAC,
            this.clmVersion,
            this.clmNetID,
            this.clmTcpPort});
            this.lstV.FullRowSelect = true;
            this.lstV.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstV.Location = new System.Drawing.Point(1, 66);
            this.lstV.MultiSelect = false;
            this.lstV.Name = "lstV";
            this.lstV.Size = new System.Drawing.Size(960, 300);
            this.lstV.TabIndex = 79;
            this.lstV.UseCompatibleStateImageBehavior = false;
            this.lstV.View = System.Windows.Forms.View.Details;
            this.lstV.SelectedIndexChanged += new System.EventHandler(this.lstV_SelectedIndexChanged);
            // 
            // clmDHCP
            // 
            this.clmDHCP.Text = "DHCP";
            // 
            // clmVersion
            // 
            this.clmVersion.Text = "Version";
            // 
            // clmNetID
            // 
            this.clmNetID.Text = "Net ID";
            // 
            // clmTcpPort
            // 
            this.clmTcpPort.Text = "Modbus TCP Port";
            this.clmTcpPort.Width = 120;
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new System.Drawing.Point(1, 218);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(960, 148);
            this.listBox1.TabIndex = 89;
            this.listBox1.Visible = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(961, 413);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.searchBar);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.btnFAQ);
            this.Controls.Add(this.pBar);
            this.Controls.Add(this.lstV);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "Wi-Fi IIOT Utility V1.0.0.1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Activated += new System.EventHandler(this.Form1_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolBarButton tlNetwork;
        private System.Windows.Forms.ToolBarButton tlStartSearch;
        private System.Windows.Forms.ToolBar searchBar;
        private System.Windows.Forms.ToolBarButton tlStopSearch;
        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.ColumnHeader clmMAC;
        private System.Windows.Forms.ColumnHeader clmGateway;
        private System.Windows.Forms.Button btnFAQ;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ColumnHeader clmMask;
        private System.Windows.Forms.ColumnHeader clmName;
        private System.Windows.Forms.ColumnHeader clmAlias;
        private System.Windows.Forms.ColumnHeader clmIP;
        private System.Windows.Forms.ProgressBar pBar;
        private System.Windows.Forms.ListView lstV;
        private System.Windows.Forms.ColumnHeader clmDHCP;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.ColumnHeader clmVersion;
        private System.Windows.Forms.ColumnHeader clmNetID;
        private System.Windows.Forms.ColumnHeader clmTcpPort;
    }
}
