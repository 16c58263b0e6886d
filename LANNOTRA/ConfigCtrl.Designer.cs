using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace LANNOTRA
{
    public partial class ConfigCtrl : UserControl
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtAddress = new System.Windows.Forms.NumericUpDown();
            this.lbHex = new System.Windows.Forms.Label();
            this.lbDelayTime = new System.Windows.Forms.Label();
            this.txtDelayTime = new System.Windows.Forms.TextBox();
            this.lbParity = new System.Windows.Forms.Label();
            this.lbChecksum = new System.Windows.Forms.Label();
            this.lbBaudrate = new System.Windows.Forms.Label();
            this.lbProtocol = new System.Windows.Forms.Label();
            this.lbAddress = new System.Windows.Forms.Label();
            this.cboChecksum = new System.Windows.Forms.ComboBox();
            this.cboParity = new System.Windows.Forms.ComboBox();
            this.cboProtocol = new System.Windows.Forms.ComboBox();
            this.cboBaudrate = new System.Windows.Forms.ComboBox();
            this.ckZTSoftware = new System.Windows.Forms.CheckBox();
            this.lbRFPower = new System.Windows.Forms.Label();
            this.txtRFPower = new System.Windows.Forms.NumericUpDown();
            this.lbms = new System.Windows.Forms.Label();
            this.cboEnable32BitDICnt = new System.Windows.Forms.ComboBox();
            this.cboPulseWidth = new System.Windows.Forms.ComboBox();
            this.lbHalfWidth = new System.Windows.Forms.Label();
            this.lbpulseMs = new System.Windows.Forms.Label();
            this.ckRevDO = new System.Windows.Forms.CheckBox();
            this.txtPANID = new System.Windows.Forms.NumericUpDown();
            this.lbRFPAN = new System.Windows.Forms.Label();
            this.txtRFCh = new System.Windows.Forms.NumericUpDown();
            this.lbRFCh = new System.Windows.Forms.Label();
            this.lbPanHex = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(128, 38);
            this.txtAddress.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(79, 24);
            this.txtAddress.TabIndex = 102;
            this.txtAddress.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtAddress.ValueChanged += new System.EventHandler(this.txtAddress_ValueChanged);
            // 
            // lbHex
            // 
            this.lbHex.Location = new System.Drawing.Point(213, 40);
            this.lbHex.Name = "lbHex";
            this.lbHex.Size = new System.Drawing.Size(50, 17);
            this.lbHex.Text = "01H";
            this.lbHex.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDelayTime
            // 
            this.lbDelayTime.Location = new System.Drawing.Point(5, 243);
            this.lbDelayTime.Name = "lbDelayTime";
            this.lbDelayTime.Size = new System.Drawing.Size(102, 20);
            this.lbDelayTime.Text = "Response Delay";
            // 
            // txtDelayTime
            // 
            this.txtDelayTime.Location = new System.Drawing.Point(135, 240);
            this.txtDelayTime.Name = "txtDelayTime";
            this.txtDelayTime.Size = new System.Drawing.Size(57, 23);
            this.txtDelayTime.TabIndex = 100;
            this.txtDelayTime.Text = "0";
            this.txtDelayTime.TextChanged += new System.EventHandler(this.txtDelayTime_TextChanged);
            // 
            // lbParity
            // 
            this.lbParity.Location = new System.Drawing.Point(7, 93);
            this.lbParity.Name = "lbParity";
            this.lbParity.Size = new System.Drawing.Size(102, 19);
            this.lbParity.Text = "Parity";
            // 
            // lbChecksum
            // 
            this.lbChecksum.Location = new System.Drawing.Point(5, 119);
            this.lbChecksum.Name = "lbChecksum";
            this.lbChecksum.Size = new System.Drawing.Size(112, 16);
            this.lbChecksum.Text = "Checksum";
            // 
            // lbBaudrate
            // 
            this.lbBaudrate.Location = new System.Drawing.Point(7, 67);
            this.lbBaudrate.Name = "lbBaudrate";
            this.lbBaudrate.Size = new System.Drawing.Size(118, 21);
            this.lbBaudrate.Text = "Baud Rate";
            // 
            // lbProtocol
            // 
            this.lbProtocol.Location = new System.Drawing.Point(7, 12);
            this.lbProtocol.Name = "lbProtocol";
            this.lbProtocol.Size = new System.Drawing.Size(118, 22);
            this.lbProtocol.Text = "Protocol";
            // 
            // lbAddress
            // 
            this.lbAddress.Location = new System.Drawing.Point(6, 39);
            this.lbAddress.Name = "lbAddress";
            this.lbAddress.Size = new System.Drawing.Size(65, 17);
            this.lbAddress.Text = "Address";
            // 
            // cboChecksum
            // 
            this.cboChecksum.Location = new System.Drawing.Point(128, 114);
            this.cboChecksum.Name = "cboChecksum";
            this.cboChecksum.Size = new System.Drawing.Size(124, 23);
            this.cboChecksum.TabIndex = 99;
            this.cboChecksum.SelectedIndexChanged += new System.EventHandler(this.cboChecksum_SelectedIndexChanged);
            // 
            // cboParity
            // 
            this.cboParity.Location = new System.Drawing.Point(128, 89);
            this.cboParity.Name = "cboParity";
            this.cboParity.Size = new System.Drawing.Size(124, 23);
            this.cboParity.TabIndex = 98;
            this.cboParity.SelectedIndexChanged += new System.EventHandler(this.cboParity_SelectedIndexChanged);
            // 
            // cboProtocol
            // 
            this.cboProtocol.Location = new System.Drawing.Point(128, 11);
            this.cboProtocol.Name = "cboProtocol";
            this.cboProtocol.Size = new System.Drawing.Size(124, 23);
            this.cboProtocol.TabIndex = 97;
            this.cboProtocol.SelectedIndexChanged += new System.EventHandler(this.cboProtocol_SelectedIndexChanged);
            // 
            // cboBaudrate
            // 
            this.cboBaudrate.Location = new System.Drawing.Point(128, 63);
            this.cboBaudrate.Name = "cboBaudrate";
            this.cboBaudrate.Size = new System.Drawing.Size(124, 23);
            this.cboBaudrate.TabIndex = 96;
            this.cboBaudrate.SelectedIndexChanged += new System.EventHandler(this.cboBaudrate_SelectedIndexChanged);
            // 
            // ckZTSoftware
            // 
            this.ckZTSoftware.Location = new System.Drawing.Point(3, 289);
            this.ckZTSoftware.Name = "ckZTSoftware";
            this.ckZTSoftware.Size = new System.Drawing.Size(244, 22);
            this.ckZTSoftware.TabIndex = 110;
            this.ckZTSoftware.Text = "Enable ZT Software Configuration";
            this.ckZTSoftware.Visible = false;
            // 
            // lbRFPower
            // 
            this.lbRFPower.Location = new System.Drawing.Point(5, 218);
            this.lbRFPower.Name = "lbRFPower";
            this.lbRFPower.Size = new System.Drawing.Size(66, 16);
            this.lbRFPower.Text = "RF Power";
            this.lbRFPower.Visible = false;
            // 
            // txtRFPower
            // 
            this.txtRFPower.Location = new System.Drawing.Point(128, 210);
            this.txtRFPower.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.txtRFPower.Minimum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.txtRFPower.Name = "txtRFPower";
            this.txtRFPower.Size = new System.Drawing.Size(84, 24);
            this.txtRFPower.TabIndex = 135;
            this.txtRFPower.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.txtRFPower.Visible = false;
            // 
            // lbms
            // 
            this.lbms.Location = new System.Drawing.Point(196, 243);
            this.lbms.Name = "lbms";
            this.lbms.Size = new System.Drawing.Size(23, 20);
            this.lbms.Text = "ms";
            // 
            // cboEnable32BitDICnt
            // 
            this.cboEnable32BitDICnt.Items.Add("16-bit DI Counter");
            this.cboEnable32BitDICnt.Items.Add("32-bit DI Counter");
            this.cboEnable32BitDICnt.Location = new System.Drawing.Point(134, 267);
            this.cboEnable32BitDICnt.Name = "cboEnable32BitDICnt";
            this.cboEnable32BitDICnt.Size = new System.Drawing.Size(121, 23);
            this.cboEnable32BitDICnt.TabIndex = 146;
            this.cboEnable32BitDICnt.Visible = false;
            // 
            // cboPulseWidth
            // 
            this.cboPulseWidth.Location = new System.Drawing.Point(135, 317);
            this.cboPulseWidth.Name = "cboPulseWidth";
            this.cboPulseWidth.Size = new System.Drawing.Size(117, 23);
            this.cboPulseWidth.TabIndex = 157;
            this.cboPulseWidth.Visible = false;
            // 
            // lbHalfWidth
            // 
            this.lbHalfWidth.Location = new System.Drawing.Point(7, 316);
            this.lbHalfWidth.Name = "lbHalfWidth";
            this.lbHalfWidth.Size = new System.Drawing.Size(142, 20);
            this.lbHalfWidth.Text = "Min. Half Pulse Width";
            this.lbHalfWidth.Visible = false;
            // 
            // lbpulseMs
            // 
            this.lbpulseMs.Location = new System.Drawing.Point(262, 320);
            this.lbpulseMs.Name = "lbpulseMs";
            this.lbpulseMs.Size = new System.Drawing.Size(23, 20);
            this.lbpulseMs.Text = "ms";
            this.lbpulseMs.Visible = false;
            // 
            // ckRevDO
            // 
            this.ckRevDO.Location = new System.Drawing.Point(3, 289);
            this.ckRevDO.Name = "ckRevDO";
            this.ckRevDO.Size = new System.Drawing.Size(146, 19);
            this.ckRevDO.TabIndex = 168;
            this.ckRevDO.Text = "Reverse DO State ";
            this.ckRevDO.Visible = false;
            this.ckRevDO.CheckStateChanged += new System.EventHandler(this.ckRevDO_CheckStateChanged);
            // 
            // txtPANID
            // 
            this.txtPANID.Location = new System.Drawing.Point(128, 182);
            this.txtPANID.Maximum = new decimal(new int[] {
            16383,
            0,
            0,
            0});
            this.txtPANID.Name = "txtPANID";
            this.txtPANID.Size = new System.Drawing.Size(84, 24);
            this.txtPANID.TabIndex = 181;
            this.txtPANID.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.txtPANID.Visible = false;
            this.txtPANID.ValueChanged += new System.EventHandler(this.txtPANID_ValueChanged);
            // 
            // lbRFPAN
            // 
            this.lbRFPAN.Location = new System.Drawing.Point(5, 190);
            this.lbRFPAN.Name = "lbRFPAN";
            this.lbRFPAN.Size = new System.Drawing.Size(84, 16);
            this.lbRFPAN.Text = "RF Pan ID";
            this.lbRFPAN.Visible = false;
            // 
            // txtRFCh
            // 
            this.txtRFCh.Location = new System.Drawing.Point(128, 155);
            this.txtRFCh.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.txtRFCh.Name = "txtRFCh";
            this.txtRFCh.Size = new System.Drawing.Size(84, 24);
            this.txtRFCh.TabIndex = 184;
            this.txtRFCh.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.txtRFCh.Visible = false;
            // 
            // lbRFCh
            // 
            this.lbRFCh.Location = new System.Drawing.Point(5, 163);
            this.lbRFCh.Name = "lbRFCh";
            this.lbRFCh.Size = new System.Drawing.Size(112, 16);
            this.lbRFCh.Text = "RF Channel";
            this.lbRFCh.Visible = false;
            // 
            // lbPanHex
            // 
            this.lbPanHex.Location = new System.Drawing.Point(218, 187);
            this.lbPanHex.Name = "lbPanHex";
            this.lbPanHex.Size = new System.Drawing.Size(45, 17);
            this.lbPanHex.Text = "01H";
            this.lbPanHex.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lbPanHex.Visible = false;
            // 
            // ConfigCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lbPanHex);
            this.Controls.Add(this.txtRFCh);
            this.Controls.Add(this.lbRFCh);
            this.Controls.Add(this.txtPANID);
            this.Controls.Add(this.lbRFPAN);
            this.Controls.Add(this.ckRevDO);
            this.Controls.Add(this.lbpulseMs);
            this.Controls.Add(this.cboPulseWidth);
            this.Controls.Add(this.lbHalfWidth);
            this.Controls.Add(this.cboEnable32BitDICnt);
            this.Controls.Add(this.lbms);
            this.Controls.Add(this.txtRFPower);
            this.Controls.Add(this.lbRFPower);
            this.Controls.Add(this.ckZTSoftware);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.lbHex);
            this.Controls.Add(this.lbDelayTime);
            this.Controls.Add(this.txtDelayTime);
            this.Controls.Add(this.lbParity);
            this.Controls.Add(this.lbChecksum);
            this.Controls.Add(this.lbBaudrate);
            this.Controls.Add(this.lbProtocol);
            this.Controls.Add(this.lbAddress);
            this.Controls.Add(this.cboChecksum);
            this.Controls.Add(this.cboParity);
            this.Controls.Add(this.cboProtocol);
            this.Controls.Add(this.cboBaudrate);
            this.Name = "ConfigCtrl";
            this.Size = new System.Drawing.Size(321, 351);
            this.Click += new System.EventHandler(this.ConfigCtrl_Click);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private NumericUpDown txtAddress;
        private Label lbHex;
        private Label lbDelayTime;
        private TextBox txtDelayTime;
        private Label lbParity;
        private Label lbChecksum;
        private Label lbBaudrate;
        private Label lbProtocol;
        private Label lbAddress;
        private ComboBox cboChecksum;
        private ComboBox cboParity;
        private ComboBox cboProtocol;
        private ComboBox cboBaudrate;
        private CheckBox ckZTSoftware;
        private Label lbRFPower;
        private NumericUpDown txtRFPower;
        private Label lbms;
        private ComboBox cboEnable32BitDICnt;
        private ComboBox cboPulseWidth;
        private Label lbHalfWidth;
        private Label lbpulseMs;
        private CheckBox ckRevDO;
        private NumericUpDown txtPANID;
        private Label lbRFPAN;
        private NumericUpDown txtRFCh;
        private Label lbRFCh;
        private Label lbPanHex;
    }
}
