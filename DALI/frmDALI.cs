/*
 * Window for a DALI module with three tabs: a ConfigCtrl for communication settings, generated
 * DALI fields, and an event list. The DALI field values are collected into a DALIStruct and handed
 * to frmDes when Save Configuration is pressed. This class runs no polling loop: the public
 * RunMonitor does one config read per call and is not called inside the class. The public
 * OnConfigEvent and OnExceptionMessage do nothing until the form has been activated. They route
 * messages to the status bar, message boxes and the event list. Closing resets both flags and can
 * save the protocol log.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// Window of the DALI module: communication settings, a DALI configuration that is saved
    /// with a name and a description (frmDes) to log_report\DALI_Configurations.csv, and the
    /// event log. The host (DALI) calls RunMonitor while updateFinished is set.
    /// </summary>
    public class frmDALI : System.Windows.Forms.Form
    {
        #region Window Component
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.TabControl tabDALI;
        private System.Windows.Forms.TabPage tbConfiguration;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.TabPage tbDALI;
        private System.Windows.Forms.Button btnSaveConfig;
        private System.Windows.Forms.TabPage tbEvent;
        private System.Windows.Forms.ListBox lstEvent;
        private System.Windows.Forms.CheckBox ckLogOption;
        private System.Windows.Forms.Button btnSaveEvent;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnExit;
        private System.ComponentModel.IContainer components = null;
        // DALI tab, made by InitDALI
        private System.Windows.Forms.ComboBox cboAddressOption;
        private System.Windows.Forms.NumericUpDown numAddress;
        private System.Windows.Forms.NumericUpDown numGroup;
        private System.Windows.Forms.NumericUpDown numMaxLevel;
        private System.Windows.Forms.NumericUpDown numMinLevel;
        private System.Windows.Forms.NumericUpDown numPowerOnLevel;
        private System.Windows.Forms.NumericUpDown numFailureLevel;
        private System.Windows.Forms.NumericUpDown numFadeTime;
        private System.Windows.Forms.NumericUpDown numFadeRate;
        private System.Windows.Forms.ComboBox cboLampOption;
        private System.Windows.Forms.NumericUpDown numLampLevel;
        private System.Windows.Forms.NumericUpDown numScene;
        private System.Windows.Forms.NumericUpDown numSceneLevel;
        #endregion

        #region Member Variable
        /// <summary>
        /// Public, unlike in UI_AO; the ConfigCtrl reads into and writes from the same object.
        /// </summary>
        public CIO gIO;
        /// <summary>
        /// False only while RunMonitor's config read is in progress; Closing forces it back to
        /// true.
        /// </summary>
        public bool updateFinished = true;
        private ConfigCtrl ioConfig = null;
        /// <summary>
        /// Set on every Activated event and cleared on Closing; the public message handlers do
        /// nothing while it is false.
        /// </summary>
        private bool activated = false;
        private bool OfflineFlag = false;
        #endregion

        /// <summary>
        /// InitializeComponent runs outside the try, so its failures reach the caller. A failure in
        /// ConfigID is only raised through EventCenter, and the form is still returned.
        /// </summary>
        public frmDALI(CIO io, bool ifOffline)
        {
            InitializeComponent();
            try
            {
                gIO = io;
                OfflineFlag = ifOffline;
                ConfigID();
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Init UI failed ");
            }
        }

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
            this.tabDALI = new System.Windows.Forms.TabControl();
            this.tbConfiguration = new System.Windows.Forms.TabPage();
            this.btnSetting = new System.Windows.Forms.Button();
            this.tbDALI = new System.Windows.Forms.TabPage();
            this.btnSaveConfig = new System.Windows.Forms.Button();
            this.tbEvent = new System.Windows.Forms.TabPage();
            this.lstEvent = new System.Windows.Forms.ListBox();
            this.ckLogOption = new System.Windows.Forms.CheckBox();
            this.btnSaveEvent = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.tabDALI.SuspendLayout();
            this.tbConfiguration.SuspendLayout();
            this.tbDALI.SuspendLayout();
            this.tbEvent.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 431);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(798, 24);
            // 
            // tabDALI
            // 
            this.tabDALI.Controls.Add(this.tbConfiguration);
            this.tabDALI.Controls.Add(this.tbDALI);
            this.tabDALI.Controls.Add(this.tbEvent);
            this.tabDALI.Location = new System.Drawing.Point(1, 3);
            this.tabDALI.Name = "tabDALI";
            this.tabDALI.SelectedIndex = 0;
            this.tabDALI.Size = new System.Drawing.Size(794, 386);
            this.tabDALI.TabIndex = 56;
            // 
            // tbConfiguration
            // 
            this.tbConfiguration.Controls.Add(this.btnSetting);
            this.tbConfiguration.Location = new System.Drawing.Point(4, 25);
            this.tbConfiguration.Name = "tbConfiguration";
            this.tbConfiguration.Size = new System.Drawing.Size(786, 357);
            this.tbConfiguration.Text = "Configuration";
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
            // tbDALI
            // 
            this.tbDALI.Controls.Add(this.btnSaveConfig);
            this.tbDALI.Location = new System.Drawing.Point(4, 25);
            this.tbDALI.Name = "tbDALI";
            this.tbDALI.Size = new System.Drawing.Size(786, 357);
            this.tbDALI.Text = "DALI";
            // 
            // btnSaveConfig
            // 
            this.btnSaveConfig.Location = new System.Drawing.Point(522, 300);
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.Size = new System.Drawing.Size(234, 27);
            this.btnSaveConfig.TabIndex = 107;
            this.btnSaveConfig.Text = "Save Configuration";
            this.btnSaveConfig.Click += new System.EventHandler(this.btnSaveConfig_Click);
            // 
            // tbEvent
            // 
            this.tbEvent.Controls.Add(this.ckLogOption);
            this.tbEvent.Controls.Add(this.btnSaveEvent);
            this.tbEvent.Controls.Add(this.lstEvent);
            this.tbEvent.Controls.Add(this.btnClear);
            this.tbEvent.Location = new System.Drawing.Point(4, 25);
            this.tbEvent.Name = "tbEvent";
            this.tbEvent.Size = new System.Drawing.Size(786, 357);
            this.tbEvent.Text = "Event Log";
            // 
            // lstEvent
            // 
            this.lstEvent.Location = new System.Drawing.Point(3, 3);
            this.lstEvent.Name = "lstEvent";
            this.lstEvent.Size = new System.Drawing.Size(780, 300);
            this.lstEvent.TabIndex = 109;
            // 
            // ckLogOption
            // 
            this.ckLogOption.Location = new System.Drawing.Point(304, 322);
            this.ckLogOption.Name = "ckLogOption";
            this.ckLogOption.Size = new System.Drawing.Size(147, 15);
            this.ckLogOption.TabIndex = 114;
            this.ckLogOption.Text = "Log All Commands";
            // 
            // btnSaveEvent
            // 
            this.btnSaveEvent.Location = new System.Drawing.Point(3, 318);
            this.btnSaveEvent.Name = "btnSaveEvent";
            this.btnSaveEvent.Size = new System.Drawing.Size(177, 23);
            this.btnSaveEvent.TabIndex = 113;
            this.btnSaveEvent.Text = "Save to path\\log_report\\";
            this.btnSaveEvent.Click += new System.EventHandler(this.btnSaveEvent_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(186, 318);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(102, 23);
            this.btnClear.TabIndex = 107;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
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
            // frmDALI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(798, 455);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.tabDALI);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDALI";
            this.Text = "frmDALI";
            this.Activated += new System.EventHandler(this.frmDALI_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDALI_Closing);
            this.tabDALI.ResumeLayout(false);
            this.tbConfiguration.ResumeLayout(false);
            this.tbDALI.ResumeLayout(false);
            this.tbEvent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private void ConfigID()
        {
            // No response delay box: RunMonitor's GetConfig would overwrite what the user types there.
            ioConfig = new ConfigCtrl(gIO, OfflineFlag, true, false, false, false);
            tbConfiguration.Controls.Add(ioConfig);
            // Builds the DALI tab after the Configuration tab, and before the title is set.
            InitDALI();
            if (gIO.isOffline) this.Text = gIO.module.Aliases + " [Offline Configuration]";
            else this.Text = gIO.module.Aliases + " Firmware[" + String.Format("{0:X4}", Utility.ToFirmware(gIO.module.Firmware)) + "]";
        }

        #region DALI tab
        // Two columns of labelled fields; their values make up one DALIStruct.
        private void InitDALI()
        {
            cboAddressOption = (ComboBox)AddField(new ComboBox(), "cboAddressOption", "Address Mode", 0, 0);
            cboAddressOption.Items.AddRange(new object[] { "Short Address", "Group", "Broadcast" });
            cboAddressOption.SelectedIndex = 0;
            // NumericUpDown starts at Minimum 0, so ranges are 0..63 for address, 0..15 for group,
            // fade and scene, and 0..254 for levels.
            numAddress = AddLevel("numAddress", "Address", 0, 1, 63);
            numGroup = AddLevel("numGroup", "Group", 0, 2, 15);
            numMaxLevel = AddLevel("numMaxLevel", "Max. Level", 0, 3, 254);
            numMinLevel = AddLevel("numMinLevel", "Min. Level", 0, 4, 254);
            numPowerOnLevel = AddLevel("numPowerOnLevel", "Power On Level", 0, 5, 254);
            numFailureLevel = AddLevel("numFailureLevel", "Failure Level", 0, 6, 254);
            numFadeTime = AddLevel("numFadeTime", "Fade Time", 1, 0, 15);
            numFadeRate = AddLevel("numFadeRate", "Fade Rate", 1, 1, 15);
            cboLampOption = (ComboBox)AddField(new ComboBox(), "cboLampOption", "Lamp Operation", 1, 2);
            cboLampOption.Items.AddRange(new object[] { "Off", "Direct Level", "Max. Level", "Min. Level", "Go To Scene" });
            cboLampOption.SelectedIndex = 0;
            numLampLevel = AddLevel("numLampLevel", "Lamp Level", 1, 3, 254);
            numScene = AddLevel("numScene", "Scene", 1, 4, 15);
            numSceneLevel = AddLevel("numSceneLevel", "Scene Level", 1, 5, 254);
        }

        /// <summary>
        /// Maximum is set after the control is placed; the default value 0 stays inside every range
        /// used here.
        /// </summary>
        private NumericUpDown AddLevel(string name, string text, int col, int row, int max)
        {
            NumericUpDown num = (NumericUpDown)AddField(new NumericUpDown(), name, text, col, row);
            num.Maximum = max;
            return num;
        }

        /// <summary>
        /// Lays fields on a grid with columns 330 px apart and rows 34 px apart; each label sits 4
        /// px below its input. Column 1, row 3 puts the label at (350,124) and the input at
        /// (480,120).
        /// </summary>
        private Control AddField(Control input, string name, string text, int col, int row)
        {
            Label lb = new Label();
            lb.Text = text;
            lb.Location = new Point(20 + col * 330, 22 + row * 34);
            lb.Size = new Size(120, 18);
            tbDALI.Controls.Add(lb);
            // DropDownList keeps Text to one of the items, which GetDALIConfig stores next to the
            // index.
            if (input is ComboBox) ((ComboBox)input).DropDownStyle = ComboBoxStyle.DropDownList;
            input.Name = name;
            input.Location = new Point(150 + col * 330, 18 + row * 34);
            input.Size = new Size(150, 23);
            tbDALI.Controls.Add(input);
            return input;
        }

        /// <summary>
        /// Every field is kept as a string: combo boxes give both the visible text and the index,
        /// and numeric boxes give their Value as text.
        /// </summary>
        private DALIStruct GetDALIConfig()
        {
            DALIStruct conf = new DALIStruct();
            conf.addressOptionStr = cboAddressOption.Text;
            conf.addressOption = cboAddressOption.SelectedIndex.ToString();
            conf.address = numAddress.Value.ToString();
            conf.group = numGroup.Value.ToString();
            conf.maxLevel = numMaxLevel.Value.ToString();
            conf.minLevel = numMinLevel.Value.ToString();
            conf.powerOnLevel = numPowerOnLevel.Value.ToString();
            conf.failureLevel = numFailureLevel.Value.ToString();
            conf.fadeTime = numFadeTime.Value.ToString();
            conf.fadeRate = numFadeRate.Value.ToString();
            conf.lampOptionStr = cboLampOption.Text;
            conf.lampOption = cboLampOption.SelectedIndex.ToString();
            conf.lampLevel = numLampLevel.Value.ToString();
            conf.scene = numScene.Value.ToString();
            conf.sceneLevel = numSceneLevel.Value.ToString();
            return conf;
        }

        private void btnSaveConfig_Click(object sender, System.EventArgs e)
        {
            // Modal, with this form as owner; the dialog is disposed once it closes.
            frmDes dlg = new frmDes(GetDALIConfig());
            dlg.ShowDialog(this);
            dlg.Dispose();
        }
        #endregion

        /// <summary>
        /// One pass: reads the module's settings again through ConfigCtrl (address, type code and
        /// FF into gIO); each command's result shows in the status bar.
        /// </summary>
        public void RunMonitor()
        {
            // Receive the type code and FF from GetConfig but are not used afterwards.
            byte tt = 0;
            byte ff = 0;
            updateFinished = false;
            ioConfig.GetConfig(ref tt, ref ff);
            // Pumps queued messages, such as the status updates from GetConfig, before
            // updateFinished is set back.
            Application.DoEvents();
            updateFinished = true;
        }

        /// <summary>
        /// The list gets "source==&gt;msg". The message box shows exceptionSource as its text and
        /// msg as its caption.
        /// </summary>
        public void OnExceptionMessage(string exceptionSource, string msg)
        {
            if (activated)
            {
                lstEvent.Items.Add(exceptionSource + "==>" + msg);
                MessageBox.Show(exceptionSource, msg);
            }
        }

        public void OnConfigEvent(int grade, string title, string message)
        {
            if (activated)
            {
                switch (grade)
                {
                    case 0:		// status information
                    case 4:
                        // Grade 0 goes to the list only when Log All Commands is checked; grade 4
                        // never does. Both always update the status bar.
                        if (ckLogOption.Checked)
                        {
                            if (grade == 0)
                                lstEvent.Items.Add(title + "==>" + message);
                        }
                        statusBar.Text = title + "==>" + message;
                        break;
                    case 1:
                        MessageBox.Show(message, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                    case 2:
                        // Grade 2 is logged only under the same option, then the window closes
                        // without checking updateFinished.
                        if (ckLogOption.Checked)
                            lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigInfo, message);
                        this.Close();
                        break;
                    // Grades 1, 3 and 5 are always logged, whatever the checkbox says.
                    case 3:
                        lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigError, message);
                        break;
                    case 5:
                        MessageBox.Show(Var.possibleInitConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                }
                Application.DoEvents();
            }
        }

        #region Event Procedure
        private void btnSetting_Click(object sender, System.EventArgs e)
        {
            // Sends the type code already in gIO.TT, because this window has no type-code
            // selector. A nonzero result closes the window.
            if (ioConfig.UpdateModuleConfig((byte)gIO.TT) != 0)
                this.Close();
        }

        private void btnSaveEvent_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Writes each list line in order under the module ID. The first failure ends the
                // loop and is raised through EventCenter.
                for (int cntMsg = 0; cntMsg < lstEvent.Items.Count; cntMsg++)
                {
                    Document.TLog(gIO.module.ID, lstEvent.Items[cntMsg].ToString());
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at SaveEventMessage");
            }
        }

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            lstEvent.Items.Clear();
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Set on every activation, not just the first.
        /// </summary>
        private void frmDALI_Activated(object sender, System.EventArgs e)
        {
            activated = true;
        }

        private void frmDALI_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            activated = false;
            updateFinished = true;
            // Unlike UI_AO, this does not check gIO.useProtocol before saving the log.
            if (Utility.LogProtocol)
            {
                gIO.SaveServiceCmd(Document.logPath, gIO.module.ID + "_" + String.Format("{0:X4}", Utility.ToFirmware(gIO.module.Firmware)) + ".csv", gIO.module.ID);
                ModTable.UpdateModbusRegisterSupportModuleList();
            }
        }
        #endregion
    }
}
