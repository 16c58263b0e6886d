/*
 * Modal window for one analog output module. The constructor subscribes to EventCenter and builds
 * a ConfigCtrl and an AOCtrl that share the same CIO. LoadConfig turns gIO.TT and gIO.FF into the
 * type-code and slew-rate selections. On first activation the form starts timer1, and its first
 * tick runs RunMonitor on the UI thread. RunMonitor polls the AOCtrl until runFlag is cleared by
 * Exit, a grade-2 config event, a failed setting, a monitor exception or closing. Closing
 * unsubscribes both handlers and may save the protocol log.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// Window of the analog output modules: communication settings, module type code and slew
    /// rate on the Configuration tab, the outputs (AOCtrl) on the AO tab.
    /// </summary>
    public class UI_AO : System.Windows.Forms.Form
    {
        #region Window Component
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.TabControl tabAO;
        private System.Windows.Forms.TabPage tbConfiguration;
        private System.Windows.Forms.Label lbTypeCode;
        private System.Windows.Forms.ComboBox cboTypeCode;
        private System.Windows.Forms.Label lbSlewRate;
        private System.Windows.Forms.ComboBox cboSlewRate;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.TabPage tbAO;
        private System.Windows.Forms.Button btnExit;
        /// <summary>
        /// Used only to start RunMonitor once the form has been shown.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Member Variable
        /// <summary>
        /// Shared with ioConfig and ao, so settings read or written by one are seen by the other.
        /// </summary>
        private CIO gIO;
        private ConfigCtrl ioConfig = null;
        private AOCtrl ao = null;
        #endregion

        #region define control var
        // AO type codes 0..5; the module type code is the code + 0x30 (0 ~ 20 mA .. -5 ~ +5 V)
        private byte[] supportAoChannelTypeCode = { 0, 1, 2, 3, 4, 5 };
        /// <summary>
        /// Set on the first tick so RunMonitor is entered at most once for the life of the form.
        /// </summary>
        private bool timerActived = false;
        /// <summary>
        /// Set on the first Activated event and cleared on Closing; both EventCenter handlers drop
        /// events while it is false.
        /// </summary>
        private bool frmActivated = false;
        /// <summary>
        /// Loop condition of RunMonitor; clearing it ends the loop at its next check.
        /// </summary>
        private bool runFlag = false;
        private bool OfflineFlag = false;
        #endregion

        #region Constructor Fuction
        public UI_AO(CIO io, bool ifOffline)
        {
            gIO = io;
            InitializeComponent();
            // Subscribed before ConfigID, but anything raised during construction is dropped
            // because frmActivated is still false. Both subscriptions are removed in
            // UI_AO_Closing.
            EventCenter.doConfigEvent += new EventCenter.ConfigEventHandler(OnConfigEvent);
            EventCenter.ExceptionEvent += new EventCenter.ExceptionHandler(OnExceptionMessage);
            try
            {
                OfflineFlag = ifOffline;
                ConfigID();
            }
            catch (Exception e)
            {
                EventCenter.Raise(e.Message, "Init UI failed ");
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.tabAO = new System.Windows.Forms.TabControl();
            this.tbConfiguration = new System.Windows.Forms.TabPage();
            this.lbTypeCode = new System.Windows.Forms.Label();
            this.cboTypeCode = new System.Windows.Forms.ComboBox();
            this.lbSlewRate = new System.Windows.Forms.Label();
            this.cboSlewRate = new System.Windows.Forms.ComboBox();
            this.btnSetting = new System.Windows.Forms.Button();
            this.tbAO = new System.Windows.Forms.TabPage();
            this.btnExit = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer();
            this.tabAO.SuspendLayout();
            this.tbConfiguration.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 431);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(798, 24);
            // 
            // tabAO
            // 
            this.tabAO.Controls.Add(this.tbConfiguration);
            this.tabAO.Controls.Add(this.tbAO);
            this.tabAO.Location = new System.Drawing.Point(1, 3);
            this.tabAO.Name = "tabAO";
            this.tabAO.SelectedIndex = 0;
            this.tabAO.Size = new System.Drawing.Size(794, 386);
            this.tabAO.TabIndex = 56;
            // 
            // tbConfiguration
            // 
            this.tbConfiguration.Controls.Add(this.lbTypeCode);
            this.tbConfiguration.Controls.Add(this.cboTypeCode);
            this.tbConfiguration.Controls.Add(this.lbSlewRate);
            this.tbConfiguration.Controls.Add(this.cboSlewRate);
            this.tbConfiguration.Controls.Add(this.btnSetting);
            this.tbConfiguration.Location = new System.Drawing.Point(4, 25);
            this.tbConfiguration.Name = "tbConfiguration";
            this.tbConfiguration.Size = new System.Drawing.Size(786, 357);
            this.tbConfiguration.Text = "Configuration";
            // 
            // lbTypeCode
            // 
            this.lbTypeCode.Location = new System.Drawing.Point(340, 15);
            this.lbTypeCode.Name = "lbTypeCode";
            this.lbTypeCode.Size = new System.Drawing.Size(90, 16);
            this.lbTypeCode.Text = "Type Code";
            // 
            // cboTypeCode
            // 
            this.cboTypeCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTypeCode.Location = new System.Drawing.Point(440, 10);
            this.cboTypeCode.Name = "cboTypeCode";
            this.cboTypeCode.Size = new System.Drawing.Size(160, 23);
            this.cboTypeCode.TabIndex = 69;
            this.cboTypeCode.SelectedIndexChanged += new System.EventHandler(this.cboTypeCode_SelectedIndexChanged);
            // 
            // lbSlewRate
            // 
            this.lbSlewRate.Location = new System.Drawing.Point(340, 44);
            this.lbSlewRate.Name = "lbSlewRate";
            this.lbSlewRate.Size = new System.Drawing.Size(90, 16);
            this.lbSlewRate.Text = "Slew Rate";
            // 
            // cboSlewRate
            // 
            this.cboSlewRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSlewRate.Location = new System.Drawing.Point(440, 39);
            this.cboSlewRate.Name = "cboSlewRate";
            this.cboSlewRate.Size = new System.Drawing.Size(160, 23);
            this.cboSlewRate.TabIndex = 70;
            this.cboSlewRate.SelectedIndexChanged += new System.EventHandler(this.cboSlewRate_SelectedIndexChanged);
            // 
            // btnSetting
            // 
            this.btnSetting.Location = new System.Drawing.Point(522, 300);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(234, 27);
            this.btnSetting.TabIndex = 106;
            this.btnSetting.Text = "Set Module Configurations";
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // tbAO
            // 
            this.tbAO.AutoScroll = true;
            this.tbAO.Location = new System.Drawing.Point(4, 25);
            this.tbAO.Name = "tbAO";
            this.tbAO.Size = new System.Drawing.Size(786, 357);
            this.tbAO.Text = "AO";
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(6, 395);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(74, 24);
            this.btnExit.TabIndex = 55;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // UI_AO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(798, 455);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.tabAO);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UI_AO";
            this.Text = "UI_AO";
            this.Activated += new System.EventHandler(this.UI_AO_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.UI_AO_Closing);
            this.tabAO.ResumeLayout(false);
            this.tbConfiguration.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Initial Form and Control
        private void ConfigID()
        {
            // The module holds one type code for all channels: ConfigCtrl reads it into gIO.TT
            // (and the 7024 slew rate into FF bits 2..5), which AOCtrl then uses.
            ioConfig = new ConfigCtrl(gIO, OfflineFlag, true, true, true, true);
            tbConfiguration.Controls.Add(ioConfig);
            for (int i = 0; i < supportAoChannelTypeCode.Length; i++)
            {
                // The code is offset by 48 (0x30): code 2 becomes 50, shown as "[32] " plus
                // Var.gsRangeCode[50]. LoadConfig and btnSetting_Click parse the two characters
                // after '[' back as hex.
                int tt = supportAoChannelTypeCode[i] + 48;
                cboTypeCode.Items.Add("[" + Utility.Hex(tt, 2) + "] " + Var.gsRangeCode[tt]);
            }
            // Only 7024 and 7024R show the slew-rate box. The other modules still run the same
            // LoadConfig path.
            if (ID != "7024" && ID != "7024R")
            {
                lbSlewRate.Visible = false;
                cboSlewRate.Visible = false;
            }
            // Must run after the items are added and ioConfig exists, and before AOCtrl is built.
            LoadConfig();
            ao = new AOCtrl(gIO, OfflineFlag, false, supportAoChannelTypeCode);
            tbAO.Controls.Add(ao);
            if (gIO.isOffline) this.Text = ID + " [Offline Configuration]";
            else this.Text = ID + " Firmware[" + Firmware.ToString("X4") + "]";
        }

        /// <summary>
        /// If no item matches gIO.TT, SelectedIndex keeps its old value (-1 on first load). Setting
        /// SelectedIndex fires cboTypeCode_SelectedIndexChanged, which already refills the
        /// slew-rate list.
        /// </summary>
        private void LoadConfig()
        {
            for (int i = 0; i < cboTypeCode.Items.Count; i++)
            {
                if (System.Convert.ToByte(((string)cboTypeCode.Items[i]).Substring(1, 2), 16) == gIO.TT)
                    cboTypeCode.SelectedIndex = i;
            }
            FillSlewRate();
            // Bits 2..5 of FF: FF = 0x14 gives (0x14 >> 2) & 0x0F = 5. Setting the index fires
            // cboSlewRate_SelectedIndexChanged, which writes the same bits back through ioConfig.
            cboSlewRate.SelectedIndex = (gIO.FF >> 2) & 0x0F;
        }

        // Slew rate steps in mA/s for current outputs (type 30h, 31h), in V/s for the others
        private void FillSlewRate()
        {
            // Saved before Clear and restored after it, so switching between current and voltage
            // units keeps the same step. An index of -1 is ignored by the slew-rate handler.
            int index = cboSlewRate.SelectedIndex;
            // This is the combo index, not the code. Indices 0 and 1 are codes 0x30 and 0x31
            // because items are added in array order.
            int tt = cboTypeCode.SelectedIndex;
            cboSlewRate.Items.Clear();
            // Sixteen entries, one for each value of the 4-bit field in FF.
            for (int i = 0; i < 16; i++)
            {
                if (tt >= 0 && tt < 2) cboSlewRate.Items.Add(Var.gsSlewRate_Current[i]);
                else cboSlewRate.Items.Add(Var.gsSlewRate_Voltage[i]);
            }
            cboSlewRate.SelectedIndex = index;
        }
        #endregion

        #region Property For Control Use
        public int Firmware
        {
            get
            {
                return Utility.ToFirmware(gIO.module.Firmware);
            }
        }
        public string ID
        {
            get
            {
                return gIO.module.ID;
            }
        }
        #endregion

        /// <summary>
        /// Runs inside timer1_Tick and does not return until runFlag is false. DoEvents lets
        /// clicks, closing and config events be handled from inside this loop, with a 5 ms pause
        /// between polls. Any exception shows a message and stops the loop for good, because
        /// timerActived prevents a restart.
        /// </summary>
        private void RunMonitor()
        {
            while (runFlag)
            {
                try
                {
                    ao.UpdateAO();
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(5);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "RunMonitor Exception");
                    runFlag = false;
                }
            }
        }

        #region 利用Event顯示訊息
        private void OnExceptionMessage(string exceptionSource, string msg)
        {
            if (frmActivated)
            {
                System.Windows.Forms.MessageBox.Show(exceptionSource, msg);
            }
        }

        /// <summary>
        /// Grades 0 and 4 go to the status bar; 1, 3 and 5 show message boxes. Grade 2 stops the
        /// monitor and closes the window. Any other grade is ignored.
        /// </summary>
        private void OnConfigEvent(int grade, string title, string message)
        {
            if (frmActivated)
            {
                switch (grade)
                {
                    case 0:		// status information
                    case 4:
                        statusBar.Text = title + "==>" + message;
                        break;
                    case 1:
                        MessageBox.Show(message, title);
                        break;
                    case 2:
                        MessageBox.Show(Var.communicationConfigInfo, message);
                        runFlag = false;
                        Close();
                        break;
                    case 3:
                        MessageBox.Show(Var.communicationConfigError, message);
                        break;
                    case 5:
                        MessageBox.Show(Var.possibleInitConfigInfo, title);
                        break;
                }
                Application.DoEvents();
            }
        }
        #endregion

        #region Event Procedure
        private void cboTypeCode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            FillSlewRate();
        }

        /// <summary>
        /// Spreads the 4-bit index over FF bits 2..5, lowest bit first. Index 6 (0110) sets bit 2 =
        /// 0, bit 3 = 1, bit 4 = 1 and bit 5 = 0.
        /// </summary>
        private void cboSlewRate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboSlewRate.SelectedIndex < 0) return;
            for (int i = 0; i < 4; i++)
                ioConfig.SetFFBit(2 + i, (byte)((cboSlewRate.SelectedIndex >> i) & 1));
        }

        private void btnSetting_Click(object sender, System.EventArgs e)
        {
            // Needs a selected type code, which is read back from the two hex digits inside the
            // item's brackets.
            byte newTT = System.Convert.ToByte(((string)cboTypeCode.Items[cboTypeCode.SelectedIndex]).Substring(1, 2), 16);
            // A nonzero result stops monitoring and closes the window. Zero reloads the combos
            // from gIO.TT and gIO.FF.
            if (ioConfig.UpdateModuleConfig(newTT) != 0)
            {
                runFlag = false;
                Close();
            }
            else
            {
                LoadConfig();
            }
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            runFlag = false;
            Close();
        }

        /// <summary>
        /// The timer is disabled before RunMonitor because the loop holds this tick until it ends.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            if (!timerActived)
            {
                timerActived = true;
                timer1.Enabled = false;
                RunMonitor();
            }
        }

        /// <summary>
        /// Only the first activation arms the timer, so returning focus to the window does not
        /// restart anything.
        /// </summary>
        private void UI_AO_Activated(object sender, System.EventArgs e)
        {
            if (!frmActivated)
            {
                frmActivated = true;
                runFlag = true;
                timer1.Enabled = true;
            }
        }

        /// <summary>
        /// Clearing runFlag lets a running RunMonitor exit. The log is saved only when
        /// Utility.LogProtocol is set and gIO.useProtocol is positive, as ID_ plus four hex
        /// firmware digits plus .csv.
        /// </summary>
        private void UI_AO_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            runFlag = false;
            frmActivated = false;
            EventCenter.doConfigEvent -= new EventCenter.ConfigEventHandler(OnConfigEvent);
            EventCenter.ExceptionEvent -= new EventCenter.ExceptionHandler(OnExceptionMessage);
            if (Utility.LogProtocol && gIO.useProtocol > 0)
            {
                gIO.SaveServiceCmd(Document.logPath, ID + "_" + Firmware.ToString("X4") + ".csv", ID);
                ModTable.UpdateModbusRegisterSupportModuleList();
            }
        }
        #endregion
    }
}
