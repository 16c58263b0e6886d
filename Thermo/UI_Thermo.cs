/*
 * Windows Forms dialog that configures and monitors an analog-input module through the CIO
 * connection held in the static gIO field. The constructor subscribes to three EventCenter events
 * and calls ConfigID. ConfigID uses the module ID string and firmware value to fill the format,
 * filter and type-code lists and to create the sub-controls the module needs. Load places the
 * setting button, reads the configuration and syncs the combo boxes through LoadConfig. The first
 * activation starts timer1, whose first tick runs RunMonitor, a polling loop on the UI thread that
 * pumps messages until runFlag is cleared and then unsubscribes the events.
 */
using System; 
using System.Drawing;
using System.Collections;
using System.ComponentModel; 
using System.Reflection;
using System.Windows.Forms;

namespace LANNOTRA
{
	public class UI_Thermo : System.Windows.Forms.Form
	{

        private System.Windows.Forms.TabPage tbConfiguration;
        private Label lbFilter;
        private ComboBox cboInputFilter;
        private Label lbTypeCode;
        private ComboBox cboTypeCode;
        private Button btnSetting;
        private TabControl tabAIThermo;
        private TabPage tbAI;
        private TabPage tbEvent;
        private ListBox lstEvent;
        private Button btnClear;
        private Button btnExit;
        private Label lbDataFormat;
        private ComboBox cboDataFormat;
        private StatusBar statusBar;
        private CheckBox ckLogOption;
        private Button btnSaveEvent;
        private TabPage tbAbout;
        private ListBox lstAbout;
        private TabPage tbWDT;
        private TextBox txtDSub;
        private Label lbDSub;
        private Timer timer1;
        /// <summary>
        /// Static, so every UI_Thermo instance shares it; each constructor overwrites it, and
        /// LoadConfig reassigns it from its argument.
        /// </summary>
        static private CIO gIO;
        /// <summary>
        /// Created in both top-level branches of ConfigID. Load, RunMonitor, the Set button and the
        /// format and filter handlers all call into it, so they depend on ConfigID having reached
        /// that point.
        /// </summary>
        private ConfigCtrl ioConfig;
        /// <summary>
        /// Created in every ConfigID branch; RunMonitor calls UpdateAI on each pass and takes the
        /// returned array as the channel type codes.
        /// </summary>
        private AICtrl ai;
        /// <summary>
        /// Created by ConfigTypeWDT only when a watchdog is requested, which in ConfigID happens
        /// only for IDs containing "7011".
        /// </summary>
        private WDTCtrl wdt;
        private DICtrl di;
        private DICntCtrl diCnt;
        /// <summary>
        /// Created only in the "7011" branch of ConfigID, the same branch that sets hasWDT, and
        /// RunMonitor uses them only under hasWDT.
        /// </summary>
        private aiAlarmCtrl aiAlarm;
        private DOAlarmCtrl doAlarm;
        private LEDCtrl led;
        /// <summary>
        /// Created in every ConfigID branch, because RunMonitor calls UpdateCJCTemper on it on each
        /// pass without a null check.
        /// </summary>
        private mCJCCtrl moduleCJC;
        /// <summary>
        /// Created only for IDs that match the per-channel list but contain no "18"; RunMonitor
        /// refreshes it only when the ID contains "19".
        /// </summary>
        private TemperOffsetCtrl temper;
        /// <summary>
        /// Created in Load only for remote or slotted connections that aren't ru87K; LoadVer and
        /// the Set button use it when gIO.isRemote is true.
        /// </summary>
        private iniComment iniCtrl;
        /// <summary>
        /// Created only for "ZT-2018", which also sets hasDipSW so RunMonitor polls it.
        /// </summary>
        private dipSwCtrl dipSW;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼
        /// <summary>
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UI_Thermo));
            this.tbConfiguration = new System.Windows.Forms.TabPage();
            this.txtDSub = new System.Windows.Forms.TextBox();
            this.lbDSub = new System.Windows.Forms.Label();
            this.lbDataFormat = new System.Windows.Forms.Label();
            this.cboDataFormat = new System.Windows.Forms.ComboBox();
            this.lbFilter = new System.Windows.Forms.Label();
            this.cboInputFilter = new System.Windows.Forms.ComboBox();
            this.lbTypeCode = new System.Windows.Forms.Label();
            this.cboTypeCode = new System.Windows.Forms.ComboBox();
            this.btnSetting = new System.Windows.Forms.Button();
            this.tabAIThermo = new System.Windows.Forms.TabControl();
            this.tbAI = new System.Windows.Forms.TabPage();
            this.tbWDT = new System.Windows.Forms.TabPage();
            this.tbEvent = new System.Windows.Forms.TabPage();
            this.ckLogOption = new System.Windows.Forms.CheckBox();
            this.btnSaveEvent = new System.Windows.Forms.Button();
            this.lstEvent = new System.Windows.Forms.ListBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.tbAbout = new System.Windows.Forms.TabPage();
            this.lstAbout = new System.Windows.Forms.ListBox();
            this.btnExit = new System.Windows.Forms.Button();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.timer1 = new System.Windows.Forms.Timer();
            this.tbConfiguration.SuspendLayout();
            this.tabAIThermo.SuspendLayout();
            this.tbEvent.SuspendLayout();
            this.tbAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbConfiguration
            // 
            this.tbConfiguration.Controls.Add(this.txtDSub);
            this.tbConfiguration.Controls.Add(this.lbDSub);
            this.tbConfiguration.Controls.Add(this.lbDataFormat);
            this.tbConfiguration.Controls.Add(this.cboDataFormat);
            this.tbConfiguration.Controls.Add(this.lbFilter);
            this.tbConfiguration.Controls.Add(this.cboInputFilter);
            this.tbConfiguration.Controls.Add(this.lbTypeCode);
            this.tbConfiguration.Controls.Add(this.cboTypeCode);
            this.tbConfiguration.Controls.Add(this.btnSetting);
            this.tbConfiguration.Location = new System.Drawing.Point(4, 25);
            this.tbConfiguration.Name = "tbConfiguration";
            this.tbConfiguration.Size = new System.Drawing.Size(651, 356);
            this.tbConfiguration.Text = "Configuration";
            // 
            // txtDSub
            // 
            this.txtDSub.Location = new System.Drawing.Point(116, 269);
            this.txtDSub.Name = "txtDSub";
            this.txtDSub.Size = new System.Drawing.Size(54, 23);
            this.txtDSub.TabIndex = 114;
            this.txtDSub.Text = "0";
            this.txtDSub.Visible = false;
            // 
            // lbDSub
            // 
            this.lbDSub.Location = new System.Drawing.Point(10, 269);
            this.lbDSub.Name = "lbDSub";
            this.lbDSub.Size = new System.Drawing.Size(109, 19);
            this.lbDSub.Text = "DSub Connector";
            this.lbDSub.Visible = false;
            // 
            // lbDataFormat
            // 
            this.lbDataFormat.Location = new System.Drawing.Point(10, 151);
            this.lbDataFormat.Name = "lbDataFormat";
            this.lbDataFormat.Size = new System.Drawing.Size(109, 16);
            this.lbDataFormat.Text = "Analog Format";
            // 
            // cboDataFormat
            // 
            this.cboDataFormat.Location = new System.Drawing.Point(127, 146);
            this.cboDataFormat.Name = "cboDataFormat";
            this.cboDataFormat.Size = new System.Drawing.Size(124, 23);
            this.cboDataFormat.TabIndex = 78;
            this.cboDataFormat.SelectedIndexChanged += new System.EventHandler(this.cboDataFormat_SelectedIndexChanged);
            // 
            // lbFilter
            // 
            this.lbFilter.Location = new System.Drawing.Point(12, 176);
            this.lbFilter.Name = "lbFilter";
            this.lbFilter.Size = new System.Drawing.Size(67, 16);
            this.lbFilter.Text = "60/50 Hz";
            // 
            // cboInputFilter
            // 
            this.cboInputFilter.Location = new System.Drawing.Point(127, 171);
            this.cboInputFilter.Name = "cboInputFilter";
            this.cboInputFilter.Size = new System.Drawing.Size(124, 23);
            this.cboInputFilter.TabIndex = 72;
            this.cboInputFilter.SelectedIndexChanged += new System.EventHandler(this.cboInputFilter_SelectedIndexChanged);
            // 
            // lbTypeCode
            // 
            this.lbTypeCode.Location = new System.Drawing.Point(10, 203);
            this.lbTypeCode.Name = "lbTypeCode";
            this.lbTypeCode.Size = new System.Drawing.Size(76, 16);
            this.lbTypeCode.Text = "Type Code";
            // 
            // cboTypeCode
            // 
            this.cboTypeCode.Location = new System.Drawing.Point(127, 198);
            this.cboTypeCode.Name = "cboTypeCode";
            this.cboTypeCode.Size = new System.Drawing.Size(124, 23);
            this.cboTypeCode.TabIndex = 69;
            this.cboTypeCode.SelectedIndexChanged += new System.EventHandler(this.cboTypeCode_SelectedIndexChanged);
            // 
            // btnSetting
            // 
            this.btnSetting.Location = new System.Drawing.Point(274, 246);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(224, 27);
            this.btnSetting.TabIndex = 60;
            this.btnSetting.Text = "Set Module Configurations";
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // tabAIThermo
            // 
            this.tabAIThermo.Controls.Add(this.tbConfiguration);
            this.tabAIThermo.Controls.Add(this.tbAI);
            this.tabAIThermo.Controls.Add(this.tbWDT);
            this.tabAIThermo.Controls.Add(this.tbEvent);
            this.tabAIThermo.Controls.Add(this.tbAbout);
            this.tabAIThermo.Location = new System.Drawing.Point(3, 0);
            this.tabAIThermo.Name = "tabAIThermo";
            this.tabAIThermo.SelectedIndex = 0;
            this.tabAIThermo.Size = new System.Drawing.Size(659, 385);
            this.tabAIThermo.TabIndex = 53;
            // 
            // tbAI
            // 
            this.tbAI.Location = new System.Drawing.Point(4, 25);
            this.tbAI.Name = "tbAI";
            this.tbAI.Size = new System.Drawing.Size(651, 356);
            this.tbAI.Text = "AI";
            // 
            // tbWDT
            // 
            this.tbWDT.Location = new System.Drawing.Point(4, 25);
            this.tbWDT.Name = "tbWDT";
            this.tbWDT.Size = new System.Drawing.Size(651, 356);
            this.tbWDT.Text = "Host WDT";
            // 
            // tbEvent
            // 
            this.tbEvent.Controls.Add(this.ckLogOption);
            this.tbEvent.Controls.Add(this.btnSaveEvent);
            this.tbEvent.Controls.Add(this.lstEvent);
            this.tbEvent.Controls.Add(this.btnClear);
            this.tbEvent.Location = new System.Drawing.Point(4, 25);
            this.tbEvent.Name = "tbEvent";
            this.tbEvent.Size = new System.Drawing.Size(651, 356);
            this.tbEvent.Text = "Event Log";
            // 
            // ckLogOption
            // 
            this.ckLogOption.Location = new System.Drawing.Point(321, 272);
            this.ckLogOption.Name = "ckLogOption";
            this.ckLogOption.Size = new System.Drawing.Size(147, 15);
            this.ckLogOption.TabIndex = 112;
            this.ckLogOption.Text = "Log All Commands";
            // 
            // btnSaveEvent
            // 
            this.btnSaveEvent.Location = new System.Drawing.Point(9, 267);
            this.btnSaveEvent.Name = "btnSaveEvent";
            this.btnSaveEvent.Size = new System.Drawing.Size(177, 23);
            this.btnSaveEvent.TabIndex = 111;
            this.btnSaveEvent.Text = "Save To path\\Log\\";
            this.btnSaveEvent.Click += new System.EventHandler(this.btnSaveEvent_Click);
            // 
            // lstEvent
            // 
            this.lstEvent.Location = new System.Drawing.Point(3, 3);
            this.lstEvent.Name = "lstEvent";
            this.lstEvent.Size = new System.Drawing.Size(638, 258);
            this.lstEvent.TabIndex = 109;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(201, 268);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(102, 23);
            this.btnClear.TabIndex = 107;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // tbAbout
            // 
            this.tbAbout.Controls.Add(this.lstAbout);
            this.tbAbout.Location = new System.Drawing.Point(4, 25);
            this.tbAbout.Name = "tbAbout";
            this.tbAbout.Size = new System.Drawing.Size(651, 356);
            this.tbAbout.Text = "About";
            // 
            // lstAbout
            // 
            this.lstAbout.Location = new System.Drawing.Point(7, 8);
            this.lstAbout.Name = "lstAbout";
            this.lstAbout.Size = new System.Drawing.Size(635, 322);
            this.lstAbout.TabIndex = 0;
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(3, 391);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(74, 24);
            this.btnExit.TabIndex = 52;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 427);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(673, 24);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // UI_Thermo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(673, 451);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.tabAIThermo);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UI_Thermo";
            this.Text = "frm18";
            this.Load += new System.EventHandler(this.UI_Thermo_Load);
            this.Activated += new System.EventHandler(this.UI_Thermo_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.UI_Thermo_Closing);
            this.tbConfiguration.ResumeLayout(false);
            this.tabAIThermo.ResumeLayout(false);
            this.tbEvent.ResumeLayout(false);
            this.tbAbout.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Filled by reference from ConfigCtrl.GetConfig in Load.
        /// </summary>
        private byte useTT = 0;
        private byte useFF = 0;
        /// <summary>
        /// Set only in the "7011" branch; RunMonitor polls the DI control only when hasDI is true,
        /// and the counter only when hasCnt is also true.
        /// </summary>
        private bool hasDI = false;
        private bool hasWDT = false;
        private bool hasCnt = false;
        /// <summary>
        /// True when type codes are set per channel through AICtrl instead of through cboTypeCode.
        /// ConfigTypeWDT hides the combo box in that case, except for 7018R, and RunMonitor,
        /// LoadConfig and the Set button branch on this flag.
        /// </summary>
        private bool multiTypeCode = false;
        /// <summary>
        /// Recomputed on each RunMonitor pass from the channel type codes and passed to
        /// mCJCCtrl.UpdateCJCTemper.
        /// </summary>
        private bool hasCJC = false;
        private short useDataFormat = 0;
        public string assemName = string.Empty;
        public string assemVer = string.Empty;
        /// <summary>
        /// Both flags are set on activation. The format and filter handlers write settings only
        /// when both are true, and the event handlers show messages only while activated is true,
        /// which Closing clears.
        /// </summary>
        private bool frmActivated = false;
        private bool activated = false;
        /// <summary>
        /// Loop condition of RunMonitor. It is cleared by Exit, by Closing, by a grade-2 config
        /// event and by the Set button.
        /// </summary>
        private bool runFlag = false;
        private bool OfflineFlag = false;
        /// <summary>
        /// Starts as 256 zeros. ConfigID replaces it with one entry for single-code modules and
        /// with eight entries for some per-channel ones. RunMonitor then replaces it with whatever
        /// ai.UpdateAI returns.
        /// </summary>
        private byte[] useChannelTypeCode = new byte[256];
        /// <summary>
        /// Replaced in ConfigID by the list of type codes the module accepts, sized exactly to that
        /// list.
        /// </summary>
        private byte[] supportChannelTypeCode = new byte[256];
        private bool supportParity = false;
        private bool supportDelay = false;
        private bool supportModbusEngineer = false;
        private bool supportModuleTypeCode = false;
        /// <summary>
        /// Defaults to true; only the "19" branches of ConfigID and OnProtocolChanged set it from
        /// firmware, and only ConfigID reads it when showing cboInputFilter.
        /// </summary>
        private bool hasFilter = true;
        private bool hasDSub = false;
        private bool hasDipSW = false;
        /// <summary>
        /// Filled by dipSwCtrl.UpdateDipSwich and passed to ConfigCtrl.UpdateZTSoftwareConfig on
        /// each pass when a dip switch exists.
        /// </summary>
        private byte[] dipArray = new byte[16];
        /// <summary>
        /// Reference outputs of UpdateDipSwich. hardwareFormat is copied into gIO.FF while
        /// hardwareConfig is true, and the address, mode and type code are passed on to
        /// AICtrl.UpdateZTDipswitchConfig.
        /// </summary>
        private int hardwareAddress = 0;
        private bool hardwareConfig = false;
        private int hardwareFormat = 0;
        private int hardwareTypeCode = 0;
        /// <summary>
        /// The previous value is kept so that a change in the software-configuration decision
        /// forces a configuration refresh on the same pass.
        /// </summary>
        private bool enableSoftwareConfig = false;
        private bool preSoftwareFlag = false;

        /// <summary>
        /// ConfigID needs both gIO and the designer controls, so it runs only after gIO is assigned
        /// and InitializeComponent has built the form.
        /// </summary>
        public UI_Thermo(CIO io, bool ifOffline)
        {
            // Name and version are listed in the About tab by LoadVer.
            Assembly myAssembly = Assembly.GetExecutingAssembly(); // 建立 AssemblyName 物件方式
            AssemblyName myAssemblyName = myAssembly.GetName();
            this.assemName = myAssemblyName.Name;
            this.assemVer = myAssemblyName.Version.ToString();

            gIO = io;
            activated = false;
            frmActivated = false;
            //
            // Windows 窗體設計工具支援的必要項
            //
            InitializeComponent();
            // These handlers are removed only when RunMonitor's loop ends.
            EventCenter.doConfigEvent += new EventCenter.ConfigEventHandler(OnConfigEvent);
            EventCenter.ExceptionEvent += new EventCenter.ExceptionHandler(OnExceptionMessage);
            EventCenter.ProtocolChangedEvent += new EventCenter.ProtocolChangedHandler(OnProtocolChanged);
            
            // A failure here is reported through EventCenter.Raise, so construction still
            // completes.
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
        /// <summary>
        /// Rebuilds the data-format items for remote connections when the protocol changes; local
        /// connections keep the list built by ConfigID. With protocol values below 1 the three
        /// items keep indices 0, 1, 2. Otherwise the Engineer item comes first and the 2's
        /// complement item second. LoadConfig and cboDataFormat_SelectedIndexChanged rely on that
        /// order when they map index 0 to value 2 and index 1 to value 0.
        /// </summary>
        private void OnProtocolChanged(int protocol)
        {
            String ID = gIO.module.ID;
            if (gIO.isRemote)
            {
                cboDataFormat.Items.Clear();
                if (protocol < 1)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        cboDataFormat.Items.Add(Var.formatString[i]);
                    }
                }
                else
                {
                    // Reset first so only the ID and firmware tests below can turn it back on;
                    // hasDSub and hasFilter are not reset here.
                    supportModbusEngineer = false;
                    if (ID.IndexOf("18Z") >= 0 || ID.IndexOf("87018P") >= 0)
                    {
                        supportModbusEngineer = true;
                        cboDataFormat.Items.Add(Var.formatString[2]); //Engineer data
                        cboDataFormat.Items.Add(Var.formatString[0]); //2's complement data
                        if (ID == "87018P")
                            hasDSub = true;
                    }
                    else if (ID.IndexOf("19") >= 0)
                    {
                        // IDs containing "19" get the second item from firmware 0xB300, other IDs
                        // from 0xB301. Below that only the Engineer item is listed; for example
                        // firmware 0xB2FF on a "19" ID gives a single item.
                        if (Firmware >= 0xB300)
                        {
                            supportModbusEngineer = true;
                            cboDataFormat.Items.Add(Var.formatString[2]); //Engineer data
                            cboDataFormat.Items.Add(Var.formatString[0]); //2's complement data
                        }
                        else
                            cboDataFormat.Items.Add(Var.formatString[2]); //Engineer data

                        // hasFilter is read only by ConfigID when it shows cboInputFilter, so
                        // changing it here doesn't affect the controls already built.
                        if (Firmware >= 0xB207)
                            hasFilter = true;
                        else
                            hasFilter = false;
                    }
                    else
                    {
                        if (Firmware >= 0xB301)
                        {
                            supportModbusEngineer = true;
                            cboDataFormat.Items.Add(Var.formatString[2]); //Engineer data
                            cboDataFormat.Items.Add(Var.formatString[0]); //2's complement data
                        }
                        else
                            cboDataFormat.Items.Add(Var.formatString[2]); //Engineer data
                    }
                }
            }
        }
        /// <summary>
        /// Shows exceptionSource as the message text and msg as the caption; messages arriving
        /// before activation or after closing are dropped.
        /// </summary>
        private void OnExceptionMessage(string exceptionSource, string msg)
        {
            if (activated)
            {
                MessageBox.Show(exceptionSource, msg);
            }
        }
        /// <summary>
        /// Dispatches EventCenter config events by grade, but only while the form is active. Grades
        /// outside 0–6 match no case and only reach the DoEvents call.
        /// </summary>
        private void OnConfigEvent(int grade, string title, string message)
        {
            if (activated)
            {
                switch (grade)
                {
                    case 0:
                    case 4:
                        // Grades 0 and 4 always update the status bar, but only grade 0 is added
                        // to the event list, and only when "Log All Commands" is checked.
                        if (ckLogOption.Checked)
                            if (grade == 0)
                                lstEvent.Items.Add(title + "==>" + message);
                        statusBar.Text = title + "==>" + message;
                        // For 7018R from firmware 0xB402, an event whose title contains
                        // "GetChTypeCode" makes the form re-read the configuration through
                        // ConfigCtrl and reload the combo boxes with LoadConfig.
                        if (ID == "7018R" && Firmware >= 0xB402)
                        {
                            byte tType = 0, cFormat = 0;
                            if (title.IndexOf("GetChTypeCode") >= 0)
                            {
                                ioConfig.GetConfig(ref tType, ref cFormat);
                                LoadConfig(gIO);
                            }
                        }
                        break;
                    // Grade 1 is shown in a message box and logged regardless of the check box.
                    case 1:
                        MessageBox.Show(message, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                    // Grade 2 stops the monitor loop and closes the form, after logging only when
                    // the check box is set.
                    case 2:
                        if (ckLogOption.Checked)
                            lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigInfo, message);
                        runFlag = false;
                        this.Close();
                        break;
                    // Grade 3 is logged and shown with the communication error text, but leaves
                    // the loop running.
                    case 3:
                        lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigError, message);
                        break;
                    // Grades 5 and 6 show fixed texts from Var, with the event title as caption.
                    case 5:
                        MessageBox.Show(Var.possibleInitConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                    case 6:
                        MessageBox.Show(Var.ZTConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                }
                // Lets the form repaint and handle input while the event is raised from inside a
                // blocking call.
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Builds the configuration-dependent parts of the form once, from the module ID and
        /// firmware value. The first half fills the data-format and filter lists and sets the
        /// parity, delay and Modbus flags that ConfigCtrl's constructor takes, so it must run
        /// before ioConfig is created. The second half splits modules into per-channel and
        /// single-code types, creates the matching sub-controls and the supported type-code list,
        /// then removes tabs and disables editing as the connection requires. An exception is
        /// reported and leaves the remaining controls uncreated.
        /// </summary>
        private void ConfigID()
        {
            try
            {
                hasDSub = false;
                String opID = gIO.module.ID;
                // With protocol values below 1 all three formats are listed in index order.
                // Otherwise the list depends on ID and firmware as in OnProtocolChanged, except
                // that "ZT-2018" also gets both items here.
                if (gIO.useProtocol < 1)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        cboDataFormat.Items.Add(Var.formatString[i]);
                    }
                }
                else
                {
                    supportModbusEngineer = false; // for non-modbus default mode
                    if (opID.IndexOf("18Z") >= 0 || opID.IndexOf("87018P") >= 0 || opID == "ZT-2018")
                    {
                        supportModbusEngineer = true;
                        cboDataFormat.Items.Add(Var.formatString[2]); //Engineer data
                        cboDataFormat.Items.Add(Var.formatString[0]); //2's complement data
                        if (opID == "87018P")
                            hasDSub = true;
                    }
                    else if (opID.IndexOf("19") >= 0)
                    {
                        if (Firmware >= 0xB300)
                        {
                            supportModbusEngineer = true;
                            cboDataFormat.Items.Add(Var.formatString[2]); //Engineer data
                            cboDataFormat.Items.Add(Var.formatString[0]); //2's complement data
                        }
                        else
                            cboDataFormat.Items.Add(Var.formatString[2]); //Engineer data

                        if (Firmware >= 0xB207)
                            hasFilter = true;
                        else
                            hasFilter = false;
                    }
                    else
                    {
                        if (Firmware >= 0xB301)
                        {
                            supportModbusEngineer = true;
                            cboDataFormat.Items.Add(Var.formatString[2]); //Engineer data
                            cboDataFormat.Items.Add(Var.formatString[0]); //2's complement data
                        }
                        else
                            cboDataFormat.Items.Add(Var.formatString[2]); //Engineer data
                    }
                }

                // The item index equals bit 7 of gIO.FF, as LoadConfig and
                // cboInputFilter_SelectedIndexChanged assume, so the order of these two items must
                // stay.
                cboInputFilter.Items.Add("60Hz"); // 0
                cboInputFilter.Items.Add("50Hz");  // 1
                if(hasFilter)
                    cboInputFilter.Visible = true;
                // Tab index 2 is "Host WDT". Removing it for IDs without "7011" moves "Event Log"
                // to index 2 and "About" to 3, which is why the debug removal below finds its tab
                // by name.
                if(opID.IndexOf("7011") < 0)
                {
                    tabAIThermo.TabPages.RemoveAt(2);
                }
                // These flags must be set before ConfigCtrl is constructed below, which receives
                // them as arguments.
                if (opID.IndexOf("7011") >= 0)
                {
                    supportDelay = false;
                    if (Firmware >= 0xB107)
                        supportParity = true;
                }
                else
                {
                    // ID returns the same value as opID, read through the property.
                    if (ID.IndexOf("18") >= 0)
                    {
                        if ((Firmware >= 0xB306))
                            supportDelay = true;
                        // Either branch turns parity on from firmware 0xB209, so the "18Z" test
                        // doesn't change the outcome.
                        if (ID.IndexOf("18Z") >= 0 && Firmware >= 0xB209)
                        {
                            supportParity = true;
                        }
                        else
                        {
                            if (Firmware >= 0xB209)
                                supportParity = true;
                        }
                    }
                    else if (ID.IndexOf("19") >= 0)
                    {
                        // "19" IDs get delay support from firmware 0xB305 and parity from 0xB301.
                        if (Firmware >= 0xB305)
                            supportDelay = true;
                        if (Firmware >= 0xB301)
                            supportParity = true;
                    }
                }
                // IDs in this list set type codes per channel. ConfigCtrl gets no module-level
                // type code, and ConfigTypeWDT hides cboTypeCode.
                if (opID.IndexOf("18Z") >= 0 || opID.IndexOf("19") >= 0 || opID == "87018P" || opID == "ZT-2018" || opID == "97018")
                {
                    supportModuleTypeCode = false;

                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
                    this.tabAIThermo.TabPages[0].Controls.Add(ioConfig);

                    if (opID == "ZT-2018")
                    {
                        // The dip-switch control is sized to the configuration tab's height and
                        // aligned to its right edge.
                        dipSW = new dipSwCtrl(gIO, OfflineFlag, tbConfiguration.Height, 12, Color.Red);
                        tbConfiguration.Controls.Add(dipSW);
                        dipSW.Left = tbConfiguration.Width - dipSW.Width;
                        hasDipSW = true;
                    }


                    // Per-channel codes and no watchdog: ConfigTypeWDT hides the type-code combo
                    // box and creates no WDTCtrl.
                    multiTypeCode = true;
                    hasWDT = false;
                    ConfigTypeWDT(multiTypeCode, hasWDT);
                    if (ID.IndexOf("18") >= 0)
                    {
                        // A firmware value of 0 takes the same list as new firmware, and "ZT-2018"
                        // takes it regardless of firmware.
                        if (Firmware >= 0xB305 || opID == "ZT-2018" || Firmware == 0)
                        {
                            // Codes 0–7 fill indices 0–7, and codes 14–26 fill indices 8–20
                            // through i − 6, giving 21 entries; for example code 14 lands at index
                            // 8.
                            supportChannelTypeCode = new byte[21];
                            for (int i = 0; i <= 7; i++)
                                supportChannelTypeCode[i] = (byte)i;
                            for (int i = 14; i <= 26; i++)
                            {
                                supportChannelTypeCode[i - 6] = (byte)i;
                            }
                        }
                        else
                        {
                            // Older firmware drops code 7: codes 0–6 go to indices 0–6 and codes
                            // 14–25 to 7–18 through i − 7, giving 19 entries.
                            supportChannelTypeCode = new byte[19];
                            for (int i = 0; i <= 6; i++)
                                supportChannelTypeCode[i] = (byte)i;
                            for (int i = 14; i <= 25; i++)
                            {
                                supportChannelTypeCode[i - 7] = (byte)i;
                            }
                        }
                        // AICtrl receives the supported list and the current useChannelTypeCode
                        // array. The CJC control is placed below it using ai's position and
                        // height, so ai must exist first.
                        ai = new AICtrl(gIO, OfflineFlag, multiTypeCode, supportChannelTypeCode, useChannelTypeCode);
                        this.tabAIThermo.TabPages[1].Controls.Add(ai);
                        ai.Top = 10;
                        moduleCJC = new mCJCCtrl(gIO, OfflineFlag);
                        this.tabAIThermo.TabPages[1].Controls.Add(moduleCJC);
                        moduleCJC.Location = new Point(ai.Left, ai.Top + ai.Height);
                    }
                    else
                    {
                        // Reached only by IDs that match the list above but contain no "18", which
                        // leaves the "19" IDs. Newer firmware, or 0, supports codes 0–26 in place,
                        // 27 entries. Older firmware skips code 7 and stores 8–25 at i − 1, giving
                        // 25 entries with code 8 at index 7.
                        if (Firmware >= 0xB207 || Firmware == 0)
                        {
                            supportChannelTypeCode = new byte[27];
                            for (int i = 0; i <= 26; i++)
                                supportChannelTypeCode[i] = (byte)i;
                        }
                        else
                        {
                            supportChannelTypeCode = new byte[25];
                            for (int i = 0; i <= 6; i++)
                                supportChannelTypeCode[i] = (byte)i;
                            for (int i = 8; i <= 25; i++)
                            {
                                supportChannelTypeCode[i - 1] = (byte)i;
                            }
                        }
                        ai = new AICtrl(gIO, OfflineFlag, multiTypeCode, supportChannelTypeCode, useChannelTypeCode);
                        this.tabAIThermo.TabPages[1].Controls.Add(ai);
                        ai.Top = 10;
                        // Placed to the right of ai; RunMonitor refreshes it for "19" IDs.
                        temper = new TemperOffsetCtrl(gIO, OfflineFlag);
                        this.tabAIThermo.TabPages[1].Controls.Add(temper);
                        temper.Location = new Point(ai.Left + ai.Width, 10);
                        moduleCJC = new mCJCCtrl(gIO, OfflineFlag);
                        this.tabAIThermo.TabPages[1].Controls.Add(moduleCJC);
                        moduleCJC.Location = new Point(ai.Left, ai.Top + ai.Height);
                    }
                }
                else
                {
                    // Single-code modules: one type code is set for the whole module through
                    // cboTypeCode, whose items are built alongside the supported list.
                    supportModuleTypeCode = true;

                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
                    this.tabAIThermo.TabPages[0].Controls.Add(ioConfig);
                    multiTypeCode = false;
                    // One entry, seeded from gIO.TT, which LoadConfig and the Set button keep in
                    // step with the combo box.
                    useChannelTypeCode = new byte[1];
                    useChannelTypeCode[0] = (byte)gIO.TT;
                    if (opID.IndexOf("7011") >= 0)
                    {
                        hasWDT = true; ConfigTypeWDT(multiTypeCode, hasWDT);
                        if (Firmware >= 0xB107)
                            supportParity = true;
                        if (opID.IndexOf("7011P") >= 0)
                        {
                            // Item text "[hh] name" must keep two hex digits at positions 1–2,
                            // because LoadConfig, btnSetting_Click and
                            // cboTypeCode_SelectedIndexChanged parse them back with Substring(1,
                            // 2) in base 16. Here codes 0–6 and 14–24 give 18 entries, with code
                            // 14 at index 7.
                            supportChannelTypeCode = new byte[18];
                            for (int i = 0; i <= 6; i++)
                            {
                                supportChannelTypeCode[i] = (byte)i;
                                cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                            }
                            for (int i = 14; i <= 24; i++)
                            {
                                supportChannelTypeCode[i - 7] = (byte)i;
                                cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                            }
                        }
                        else
                        {
                            // Without "7011P" the upper range stops at 22: 7 + 9 = 16 entries.
                            supportChannelTypeCode = new byte[16];
                            for (int i = 0; i <= 6; i++)
                            {
                                supportChannelTypeCode[i] = (byte)i;
                                cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                            }
                            for (int i = 14; i <= 22; i++)
                            {
                                supportChannelTypeCode[i - 7] = (byte)i;
                                cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                            }
                        }
                        ai = new AICtrl(gIO, OfflineFlag, multiTypeCode, supportChannelTypeCode, useChannelTypeCode);
                        this.tabAIThermo.TabPages[1].Controls.Add(ai);
                        ai.Top = 10;
                        // The alarm, DI and counter controls are positioned relative to ai and to
                        // each other, so their creation order sets the layout. hasDI and hasCnt
                        // switch on their polling in RunMonitor.
                        aiAlarm = new aiAlarmCtrl(gIO, OfflineFlag, useChannelTypeCode);
                        aiAlarm.Location = new Point(ai.Left + ai.Width, 0);
                        this.tabAIThermo.TabPages[1].Controls.Add(aiAlarm);
                        doAlarm = new DOAlarmCtrl(gIO, OfflineFlag, 1);
                        doAlarm.Location = new Point(ai.Left, aiAlarm.Top + aiAlarm.Height);
                        this.tabAIThermo.TabPages[1].Controls.Add(doAlarm);
                        hasDI = true;
                        di = new DICtrl(gIO, OfflineFlag);
                        di.Location = new Point(ai.Left, doAlarm.Height + doAlarm.Top + 10);
                        this.tabAIThermo.TabPages[1].Controls.Add(di);
                        hasCnt = true;
                        diCnt = new DICntCtrl(gIO, OfflineFlag, false);
                        this.tabAIThermo.TabPages[1].Controls.Add(diCnt);
                        diCnt.Location = new Point(di.Left + di.Width + 10, di.Top);
                        // Creates the WDTCtrl that is placed on tab index 2, which is still "Host
                        // WDT" because the tab removal above doesn't apply to "7011" IDs.
                        ConfigTypeWDT(false, true);
                        this.tabAIThermo.TabPages[2].Controls.Add(wdt);
                        // An ID containing "D" adds an LEDCtrl between the DI control and the CJC
                        // control, and the CJC control is positioned below the LED instead.
                        if (opID.IndexOf("D") >= 0)
                        {
                            led = new LEDCtrl(gIO, OfflineFlag);
                            this.tabAIThermo.TabPages[1].Controls.Add(led);
                            led.Location = new Point(di.Left, di.Top + di.Height);
                            moduleCJC = new mCJCCtrl(gIO, OfflineFlag);
                            this.tabAIThermo.TabPages[1].Controls.Add(moduleCJC);
                            moduleCJC.Location = new Point(led.Left + 15, led.Top + led.Height + 10);
                        }
                        else
                        {
                            moduleCJC = new mCJCCtrl(gIO, OfflineFlag);
                            this.tabAIThermo.TabPages[1].Controls.Add(moduleCJC);
                            moduleCJC.Location = new Point(di.Left + 15, di.Top + di.Height + 10);
                        }

                    }
                    else
                    {
                        hasWDT = false;
                        // This ID supports the single code 0x0F only, so both the supported list
                        // and the combo box hold one entry.
                        if (ID.IndexOf("701816K") >= 0)
                        {
                            hasWDT = false;
                            ConfigTypeWDT(multiTypeCode, hasWDT);
                            multiTypeCode = false;
                            supportModuleTypeCode = true;
                            supportChannelTypeCode = new byte[1];
                            supportChannelTypeCode = new byte[1];
                            supportChannelTypeCode[0] = 0x0F;
                            cboTypeCode.Items.Add("[" + Utility.Hex(0x0F, 2) + "] " + Var.gsRangeCode[0x0F]);
                            useChannelTypeCode = new byte[1];
                            ai = new AICtrl(gIO, OfflineFlag, multiTypeCode, supportChannelTypeCode, useChannelTypeCode);
                            this.tabAIThermo.TabPages[1].Controls.Add(ai);
                        }
                        else if ((gIO.module.ID.IndexOf("6018") >= 0 || gIO.module.ID.IndexOf("201816") >= 0 || ID == "7018R") && ((gIO.supportedProtocol < 1 && Firmware >= 0xB402)||
                            (gIO.supportedProtocol > 0 && Firmware >=0xB405)))
                        {
                            multiTypeCode = true;
                            supportModuleTypeCode = false;
                            supportChannelTypeCode = new byte[8];
                            // Codes 0–7 go to indices 0–7, codes 14–22 to 8–16 and 0x1A to 17,
                            // giving 18 entries. The combo box also gets an 0xFF item that isn't
                            // in the supported list. btnSetting_Click skips copying a code of 0xFF
                            // to the channels. RunMonitor reloads the configuration when gIO.TT is
                            // 0xFF while every channel holds the same code.
                            supportChannelTypeCode= new byte[18];
                            for (int i = 0; i <= 7; i++)
                            {
                                supportChannelTypeCode[i] = (byte)i;
                                cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                            }
                            for (int i = 14; i <= 22; i++)
                            {
                                supportChannelTypeCode[i - 6] = (byte)i;
                                cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                            }
                            supportChannelTypeCode[17] = 0x1A;
                            cboTypeCode.Items.Add("[" + Utility.Hex(0x1A, 2) + "] " + Var.gsRangeCode[0x1A]);
                            cboTypeCode.Items.Add("[" + Utility.Hex(0xFF, 2) + "] " + Var.gsRangeCode[0xFF]);


                            // Passing true hides the combo box except for 7018R, which keeps it
                            // for the module-wide code.
                            ConfigTypeWDT(true, hasWDT);
                            // Eight channel entries, handed to AICtrl.
                            useChannelTypeCode = new byte[8];
                            ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
                            this.tabAIThermo.TabPages[1].Controls.Add(ai);
                        }
                        else
                        {
                            ConfigTypeWDT(multiTypeCode, hasWDT);
                            // Firmware 0xB305 or newer, or 0, adds code 7 and 0x1A. For example, a
                            // non-7018P ID gets 0–7 at indices 0–7, 14–22 at 8–16 and 0x1A at 17,
                            // giving 18 entries.
                            if (Firmware >= 0xB305 || Firmware == 0)
                            {
                                // 7018P extends the upper range to 24: 8 + 11 + 1 = 20 entries,
                                // with 0x1A at index 19.
                                if (opID == "7018P")
                                {
                                    supportChannelTypeCode = new byte[20];
                                    for (int i = 0; i <= 7; i++)
                                    {
                                        supportChannelTypeCode[i] = (byte)i;
                                        cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                    }
                                    for (int i = 14; i <= 24; i++)
                                    {
                                        supportChannelTypeCode[i - 6] = (byte)i;
                                        cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                    }
                                    supportChannelTypeCode[19] = 0x1A;
                                    cboTypeCode.Items.Add("[" + Utility.Hex(0x1A, 2) + "] " + Var.gsRangeCode[0x1A]);
                                }
                                else
                                {
                                    supportChannelTypeCode = new byte[18];
                                    for (int i = 0; i <= 7; i++)
                                    {
                                        supportChannelTypeCode[i] = (byte)i;
                                        cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                    }
                                    for (int i = 14; i <= 22; i++)
                                    {
                                        supportChannelTypeCode[i - 6] = (byte)i;
                                        cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                    }
                                    supportChannelTypeCode[17] = 0x1A;
                                    cboTypeCode.Items.Add("[" + Utility.Hex(0x1A, 2) + "] " + Var.gsRangeCode[0x1A]);
                                }
                            }
                            else
                            {
                                // Older firmware drops code 7 and 0x1A: 7018P gets codes 0–6 and
                                // 14–24 (18 entries), and other IDs get 0–6 and 14–22 (16
                                // entries).
                                if (opID == "7018P")
                                {
                                    supportChannelTypeCode = new byte[18];
                                    for (int i = 0; i <= 6; i++)
                                    {
                                        supportChannelTypeCode[i] = (byte)i;
                                        cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                    }
                                    for (int i = 14; i <= 24; i++)
                                    {
                                        supportChannelTypeCode[i - 7] = (byte)i;
                                        cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                    }
                                }
                                else
                                {
                                    supportChannelTypeCode = new byte[16];
                                    for (int i = 0; i <= 6; i++)
                                    {
                                        supportChannelTypeCode[i] = (byte)i;
                                        cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                    }
                                    for (int i = 14; i <= 22; i++)
                                    {
                                        supportChannelTypeCode[i - 7] = (byte)i;
                                        cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                    }
                                }
                            }
                            ai = new AICtrl(gIO, OfflineFlag, multiTypeCode, supportChannelTypeCode, useChannelTypeCode);
                            this.tabAIThermo.TabPages[1].Controls.Add(ai);
                        
                        }
                        // Reached after all three single-code cases above, including "701816K".
                        ai.Top = 10;

                        // The CJC control is placed 10 pixels below ai.
                        moduleCJC = new mCJCCtrl(gIO, OfflineFlag);
                        this.tabAIThermo.TabPages[1].Controls.Add(moduleCJC);
                        moduleCJC.Location = new Point(ai.Left, ai.Top + ai.Height + 10);
                    }
                }
                // When gIO.ifDebug is 0 the "Event Log" tab is removed. It is found by name
                // because its index is 2 or 3, depending on whether the watchdog tab was removed
                // earlier.
                if (gIO.ifDebug == 0)
                {
                    int i = 0;
                    foreach (TabPage tb in tabAIThermo.TabPages)
                    {
                        if (tb.Name == "tbEvent")
                            break;
                        else
                            i++;
                    }
                    tabAIThermo.TabPages.RemoveAt(i);
                }
                // For online modules with autoConfig, the configuration controls are disabled.
                // Load disables btnSetting again after repositioning it.
                if (gIO.module.autoConfig && !gIO.isOffline)
                {
                    cboDataFormat.Enabled = false;
                    cboTypeCode.Enabled = false;
                    cboDataFormat.Enabled = false;
                    cboInputFilter.Enabled = false;
                    btnSetting.Enabled = false;
                }

            }
            catch (Exception e)
            {
                EventCenter.Raise(e.Message, "ConfigID failed ");
            }
        }
        /// <summary>
        /// Records the per-channel and watchdog flags and hides the type-code combo box and its
        /// label for per-channel modules other than 7018R. When ifWdt is true it creates a WDTCtrl,
        /// which the caller must add to a tab.
        /// </summary>
        private void ConfigTypeWDT(bool multitype, bool ifWdt)
        {
            multiTypeCode = multitype;
            hasWDT = ifWdt;
            if (multitype && ID != "7018R")
            {
                cboTypeCode.Visible = false;
                lbTypeCode.Visible = false;
            }
            if (ifWdt)
                wdt = new WDTCtrl(gIO, OfflineFlag);

        }
        /// <summary>
        /// Polling loop on the UI thread that runs until runFlag is false. Each pass refreshes AI
        /// values and channel type codes, applies dip-switch settings when present, and derives
        /// hasCJC from the codes. It then refreshes whichever watchdog, alarm, CJC, offset, DI,
        /// counter and DSub controls exist, sleeps 5 ms and pumps messages; button clicks and
        /// events reach the form only through that pumping. It is entered from timer1_Tick and
        /// again, nested, from btnSetting_Click, and unsubscribes the EventCenter handlers when it
        /// ends.
        /// </summary>
        private void RunMonitor()
        {
            short aiFormat = 0;
            bool ifUpdateValue = false;
            // Sized by the module's DO channel count and passed to the DO alarm control on each
            // pass.
            short[] LEDResult = new short[DOCh];
            int titleIdx = 0;
            bool updateDipStatus = false;
            byte tType=0, cFormat=0;
            
            while (runFlag)
            {
                // The returned array replaces useChannelTypeCode, so its length is whatever AICtrl
                // returns.
                useChannelTypeCode = ai.UpdateAI();
                /********* Update Dipswitch Configuration ***************/
                if (hasDipSW)
                {
                    titleIdx = 0;
                    dipSW.UpdateDipSwich(dipArray,
                        ref hardwareAddress, ref hardwareConfig,
                        ref hardwareFormat, ref hardwareTypeCode,
                        ref updateDipStatus);

                    titleIdx = 1;
                    // For IDs starting with "Z" or "LC", ConfigCtrl decides from the dip-switch
                    // bits whether software configuration is enabled. That decision overrides the
                    // hardwareConfig value read from the switch, and a change in it forces
                    // updateDipStatus so the configuration is re-read below.
                    if (gIO.module.ID.Substring(0, 1) == "Z" || gIO.module.ID.Substring(0, 2) == "LC")
                    {
                        titleIdx = 4;
                        enableSoftwareConfig = ioConfig.UpdateZTSoftwareConfig(dipArray);
                        if (enableSoftwareConfig != preSoftwareFlag)
                        {
                            updateDipStatus = true;
                            preSoftwareFlag = enableSoftwareConfig;
                        }
                        hardwareConfig = !enableSoftwareConfig;
                    }
                    // In hardware mode the dip-switch format is written to gIO.FF and mapped to a
                    // combo-box index as in LoadConfig. With protocol 1 or more, low bits 0 select
                    // index 1 and any other value selects index 0. With protocol below 1 the low
                    // two bits are the index.
                    if (hardwareConfig)
                    {
                        gIO.FF = (byte)hardwareFormat;
                        if (gIO.useProtocol < 1)
                        {
                            cboDataFormat.SelectedIndex = (gIO.FF & 0x03);
                        }
                        else
                        {
                            if ((gIO.FF & 0x03) == 0)
                                cboDataFormat.SelectedIndex = 1;
                            else
                                cboDataFormat.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        // In software mode the configuration is re-read only when the dip-switch
                        // state changed, which avoids calling ConfigCtrl.GetConfig on every pass.
                        if (updateDipStatus)
                        {
                            titleIdx = 2;
                            ioConfig.GetConfig(ref tType, ref cFormat);
                            titleIdx = 3;
                            gIO.TT = tType;
                            gIO.FF = cFormat;
                            if (gIO.useProtocol < 1)
                            {
                                cboDataFormat.SelectedIndex = (gIO.FF & 0x03);
                            }
                            else
                            {
                                if ((gIO.FF & 0x03) == 0)
                                    cboDataFormat.SelectedIndex = 1;
                                else
                                    cboDataFormat.SelectedIndex = 0;
                            }
                        }
                    }

                    // The format combo box is editable only in software mode, and AICtrl receives
                    // the dip-switch address, mode, type code and change flag.
                    if (AICh > 0)
                    {
                        useDataFormat = (short)(gIO.FF & 0x03);
                        titleIdx = 4;
                        if (hardwareConfig)
                            cboDataFormat.Enabled = false;
                        else
                            cboDataFormat.Enabled = true;

                        ai.UpdateZTDipswitchConfig(false, hardwareAddress, hardwareConfig, hardwareTypeCode, updateDipStatus);
                        titleIdx = 5;
                    }
                }
                // hasWDT is only true for "7011" IDs, where the DO and AI alarm controls used here
                // were also created.
                if (hasWDT)
                {
                    wdt.UpdateWDT();
                    doAlarm.UpdateAlarmDO(LEDResult);
                    aiAlarm.UpdateUseTypeCode(useChannelTypeCode);
                }
                // hasCJC becomes true when any channel code lies between 0x0E and 0x19 inclusive.
                // For example, codes {0x05, 0x0F} give true and {0x05, 0x1A} give false.
                if (multiTypeCode)
                {
                    hasCJC = false;
                    for (int i = 0; i < useChannelTypeCode.Length; i++)
                    {
                        if(useChannelTypeCode[i] >=0x0E && useChannelTypeCode[i] <=0x19)
                        hasCJC = true;
                    }
                    // For 7018R, gIO.TT and the per-channel codes are checked against each other.
                    // Differing channel codes while gIO.TT isn't 0xFF, or equal codes while it is
                    // 0xFF, trigger a configuration re-read and LoadConfig.
                    if (ID == "7018R")
                    {
                        ifUpdateValue = false;
                        byte checkType = useChannelTypeCode[0];
                        for (int j = 1; j < gIO.module.aiCh; j++)
                        {
                            if (useChannelTypeCode[j] != checkType)
                            {
                                ifUpdateValue = true;
                                break;
                            }
                        }
                        if (ifUpdateValue && gIO.TT!=0xFF)
                        {
                            ioConfig.GetConfig(ref tType, ref cFormat);
                            ifUpdateValue = false;
                            LoadConfig(gIO);
                        }
                        if (!ifUpdateValue && gIO.TT == 0xFF)
                        {
                            ioConfig.GetConfig(ref tType, ref cFormat);
                            LoadConfig(gIO);
                        }
                    }
                }
                else
                {
                    // Single-code modules decide from the one code, using the same 0x0E–0x19
                    // range.
                    if (useChannelTypeCode[0] >= 0x0E && useChannelTypeCode[0] <= 0x19)
                        hasCJC = true;
                    else
                        hasCJC = false;
                }
                // Per-channel CJC enabling is refreshed for "18" IDs from firmware 0xB202, and for
                // all "19" IDs.
                if (((ID.IndexOf("18") >= 0 && Firmware >= 0xB202) || ID.IndexOf("19") >= 0))
                {
                    ai.UpdateCHCJCEnable(multiTypeCode, useChannelTypeCode);
                }
                // Called on every pass, which is why every ConfigID branch creates moduleCJC.
                moduleCJC.UpdateCJCTemper(hasCJC);
                if (ID.IndexOf("19") >= 0)
                    temper.UpdateCHTemperEnable(multiTypeCode, useChannelTypeCode);
                // Gives up the thread for 5 ms between polls.
                System.Threading.Thread.Sleep(5);
                if(hasDI)
                {
                    short status0 = 0, status1 = 0, status2 = 0;
                    di.UpdateAlarmDIO(ref status0, ref status1, ref status2);
                    // Counters are polled only for modules that also have DI.
                    if(hasCnt)
                        diCnt.UpdateCnt();
                }
                if (hasDSub)
                    GetDSubStatus();

                // Processes queued UI messages. Exit and Set clicks and the Closing event run from
                // inside this call, and each of them clears runFlag.
                Application.DoEvents();
            }

            // A new delegate built from the same method and target compares equal to the one added
            // in the constructor, so this detaches it.
            EventCenter.doConfigEvent -= new EventCenter.ConfigEventHandler(OnConfigEvent);
            EventCenter.ExceptionEvent -= new EventCenter.ExceptionHandler(OnExceptionMessage);
            EventCenter.ProtocolChangedEvent -= new EventCenter.ProtocolChangedHandler(OnProtocolChanged);
        }
        /// <summary>
        /// Reads the DSub connector state through Protocol.GetDSubConnector. When the call returns
        /// 0 it writes a connected or disconnected text into txtDSub, with status 1 meaning
        /// disconnected. The return code is passed back; RunMonitor calls this on each pass for
        /// "87018P" and discards the result.
        /// </summary>
        public short GetDSubStatus()
        {
            byte status = 0;
            short wRetVal = 0;
            CmdDebug DebugInfo = new CmdDebug("GetDSubStatus");
            wRetVal = Protocol.GetDSubConnector(gIO, ref DebugInfo, ref status);
            if (wRetVal == 0)
            {
                if (status == 1)
                    txtDSub.Text = "Daughter board disconnected";
                else
                    txtDSub.Text = "Daughter board connected";
            }
            return wRetVal;
        }
        /// <summary>
        /// Clearing runFlag first makes RunMonitor, which runs this handler from DoEvents, stop at
        /// its next check.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {   
            runFlag = false;
            this.Close();
        }
        /// <summary>
        /// Lists the version of this assembly and of the helper and sub-control assemblies in the
        /// About tab. It reads ioConfig, ai and, for remote connections, iniCtrl, so it must run
        /// after ConfigID and after Load has created iniCtrl.
        /// </summary>
        private void LoadVer()
        {
            lstAbout.Items.Add(assemName + ".dll Version :" + assemVer);
            lstAbout.Items.Add(IOModule.assemName + ".dll Version :" + IOModule.assemVer);
            lstAbout.Items.Add(Utility.assemName + ".dll Version :" + Utility.assemVer);
            lstAbout.Items.Add(Protocol.assemName + ".dll Version :" + Protocol.assemVer);
            lstAbout.Items.Add(ioConfig.assemName + ".dll Version :" + ioConfig.assemVer);
            lstAbout.Items.Add(ai.assemName + ".dll Version :" + ai.assemVer);
            if (gIO.module.ID.IndexOf("D") >= 0)
                lstAbout.Items.Add(led.assemName + ".dll Version :" + led.assemVer);
            if(hasCJC)
            {
                lstAbout.Items.Add(moduleCJC.assemName + ".dll Version :" + moduleCJC.assemVer);
            }
            // The WDT and DO alarm controls exist together only for "7011" modules, where hasWDT
            // is true.
            if (hasWDT)
            { 
                lstAbout.Items.Add(wdt.assemName + ".dll Version :" + wdt.assemVer);
                lstAbout.Items.Add(doAlarm.assemName + ".dll Version :" + doAlarm.assemVer);
            }
            if (gIO.isRemote)
                lstAbout.Items.Add(iniCtrl.assemName + ".dll Version :" + iniCtrl.assemVer);
        }

        /// <summary>
        /// Arranges the setting button and the iniComment control for the connection type and
        /// disables settings under auto-configuration. It loads the current configuration into the
        /// combo boxes and sets the caption before filling the About list. Because this runs before
        /// activation, the selections LoadConfig makes here don't write back through the format and
        /// filter handlers.
        /// </summary>
        private void UI_Thermo_Load(object sender, System.EventArgs e)
        {
            try
            {
                tabAIThermo.SelectedIndex = 0;

                // Remote connections, and those with a slot position, get an iniComment control
                // unless the module is ru87K. Remote ones also move btnSetting from the
                // configuration tab onto the form next to Exit.
                if ((gIO.isRemote || gIO.slotLocate >= 0) && !gIO.module.ru87K)
                {
                    if (gIO.isRemote)
                    {
                        tbConfiguration.Controls.Remove(btnSetting);
                        this.Controls.Add(btnSetting);
                        btnSetting.Location = new Point(btnExit.Left + btnExit.Width + 10, btnExit.Top);
                        btnSetting.Text = "Write Configurations to I/O Module";
                        iniCtrl = new iniComment(gIO);

                        this.Controls.Add(iniCtrl);
                        iniCtrl.Location = new Point(btnSetting.Left + btnSetting.Width + 10, btnSetting.Top);
                        iniCtrl.Height = btnSetting.Height + 10;
                    }
                    else
                    {
                        btnSetting.Location = new Point(tbConfiguration.Width - btnSetting.Width - 30, tbConfiguration.Bottom - btnSetting.Height - 30);
                        iniCtrl = new iniComment(gIO);

                        this.Controls.Add(iniCtrl);
                        iniCtrl.Location = new Point(btnExit.Left + btnExit.Width + 20, btnExit.Top);
                        iniCtrl.btnSaveAs.Height = btnExit.Height;
                    }
                }
                else
                {
                    btnSetting.Location = new Point(tbConfiguration.Width - btnSetting.Width - 30, tbConfiguration.Bottom - btnSetting.Height - 30);
                }
                if (gIO.module.autoConfig && !gIO.isOffline)
                {
                    btnSetting.Enabled = false;
                }
                // GetConfig fills useTT and useFF by reference; LoadConfig then reads the
                // configuration from gIO, not from these fields.
                ioConfig.GetConfig(ref useTT, ref useFF);
                LoadConfig(gIO);
            
                if (gIO.isRemote)
                {
                    // Firmware is shown as four hex digits; for example 0xB305 appears as "B305".
                    this.Text = ID + " Firmware[" + String.Format("{0:X4}", Firmware) + "] [Offline Configuration]";
                }
                else
                {
                    if (gIO.isOffline && !gIO.isRemote)
                        this.Text = ID + " [Offline Configuration]";
                    else
                        this.Text = ID + " Firmware[" + String.Format("{0:X4}", Firmware) + "]";
                }
                LoadVer();
            }
            catch (Exception e1)
            {
                EventCenter.Raise(e1.Message, "Exception at FormLoad");
            }

        }

        /// <summary>
        /// Stops the loop, silences the event handlers and disables the timer. When protocol
        /// logging is on and the protocol in use is above 0, it saves the service commands as
        /// "&lt;ID&gt;_&lt;firmware&gt;.csv" in the log path (for example "7018R_B402.csv") and
        /// updates the Modbus module list.
        /// </summary>
        private void UI_Thermo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            runFlag = false;
            activated = false;
            timer1.Enabled = false;
            if (Utility.LogProtocol && gIO.useProtocol >0)
            {
                gIO.SaveServiceCmd(Document.logPath, ID + "_" + Firmware.ToString("X4") + ".csv", ID);
                ModTable.UpdateModbusRegisterSupportModuleList();
            }
        }
        /// <summary>
        /// Ensures the timer starts the monitor only once, however often the form is activated.
        /// </summary>
        bool timerActived = false;
        /// <summary>
        /// Sets both activation flags and enables timer1 until the first tick has run; later
        /// activations change nothing.
        /// </summary>
        private void UI_Thermo_Activated(object sender, System.EventArgs e)
        {
            if (!timerActived)
            {
                frmActivated = true;
                activated = true;
                timer1.Enabled = true;
            }
        }

        /// <summary>
        /// Starting RunMonitor from a tick lets the Activated handler return first. The tick
        /// handler then stays inside RunMonitor until the loop ends, and the timer is disabled
        /// beforehand so DoEvents can't deliver another tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!timerActived)
            {
                timerActived = true;
                runFlag = true;
                timer1.Enabled = false;
                RunMonitor();
            }
        }

        /// <summary>
        /// Stops the monitor, takes the module-level type code from the combo box when one is used,
        /// and writes the configuration through ConfigCtrl.UpdateModuleConfig. A non-zero result
        /// closes the form. On success it reloads the combo boxes, pauses 500 ms and restarts the
        /// monitor by calling RunMonitor directly. When clicked inside a running monitor, this
        /// nested loop runs until runFlag clears, and the outer loop then ends too. Remote
        /// connections call iniCtrl.ToRemote only after that nested monitor returns.
        /// </summary>
        private void btnSetting_Click(object sender, System.EventArgs e)
        {
            try
            {
                runFlag = false;
                byte tType = 0;
                short wRetVal = 0;
                // For per-channel modules other than 7018R, tType stays 0. Example parse: the item
                // "[0F] ..." gives "0F", which converts to 15.
                if (!multiTypeCode || ID == "7018R")
                {
                    string selStr;
                    selStr = (string)cboTypeCode.Items[cboTypeCode.SelectedIndex];
                    tType = Convert.ToByte(selStr.Substring(1, 2), 16);
                    useChannelTypeCode[0] = tType;
                }
                wRetVal = ioConfig.UpdateModuleConfig(tType);
                if (wRetVal != 0)
                {
                    this.Close();
                }
                else
                {
                    // For 7018R from firmware 0xB401, a module-wide code other than 0xFF is
                    // written into every channel entry after AICtrl is asked for each channel's
                    // code.
                    if (Firmware >= 0xB401 && ID == "7018R")
                    {
                        if (tType != 0xFF)
                        {
                            for (short j = 0; j < AICh; j++)
                            {
                                ai.GetChTypeCode(j);
                                useChannelTypeCode[j] = tType;
                            }
                        }
                    }

                    LoadConfig(gIO);
                    System.Threading.Thread.Sleep(500);
                    runFlag = true;
                    RunMonitor();
                }
                if (gIO.isRemote)
                {
                    iniCtrl.ToRemote();
                }
            }
            catch (Exception e1)
            {
                EventCenter.Raise(e1.Message, "Show type code error");
            }
        }
        /// <summary>
        /// Copies the configuration held in gIO into the combo boxes and useChannelTypeCode. The
        /// format mapping uses the protocol about to be set for remote connections and the protocol
        /// in use otherwise. Example: gIO.FF 0x82 under protocol 0 gives format index 2 and filter
        /// index 1. Under protocol 1, low bits 2 give format index 0.
        /// </summary>
        private void LoadConfig(CIO io)
        {
            bool ifFound = false;
            gIO = io;
            int wantProto = 0;
            if (gIO.isRemote)
                wantProto = gIO.wantSetProtocol;
            else
                wantProto = gIO.useProtocol;

            if (wantProto < 1)
            {
                cboDataFormat.SelectedIndex = (gIO.FF & 0x03);
            }
            else
            {
                if ((gIO.FF & 0x03) == 0)
                    cboDataFormat.SelectedIndex = 1;
                else
                    cboDataFormat.SelectedIndex = 0;
            }

            useDataFormat = (short)(gIO.FF & 0x03);

            cboInputFilter.SelectedIndex = (gIO.FF & 0x80) >> 7;
            // The matching entry is found by parsing each item's hex code. The loop doesn't stop
            // at a match, so with duplicates the last one is selected; no match shows an error
            // box.
            if (!multiTypeCode || ID == "7018R")
            {
                string selStr;
                for (int i = 0; i < cboTypeCode.Items.Count; i++)
                {
                    selStr = (string)cboTypeCode.Items[i];
                    if (Convert.ToByte(selStr.Substring(1, 2), 16) == (byte)gIO.TT)
                    {
                        useChannelTypeCode[0] = (byte)gIO.TT;
                        cboTypeCode.SelectedIndex = i;
                        ifFound = true;
                    }
                }
                if (!ifFound)
                    MessageBox.Show(gIO.module.ID + "has not type " + String.Format("{0:X2}h", gIO.TT), "Error");
            }
        }

        /// <summary>
        /// Writes each event-list line through Document.TLog under the module ID; an exception
        /// stops at that line and is reported.
        /// </summary>
        private void btnSaveEvent_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < lstEvent.Items.Count; i++)
                {
                    Document.TLog(ID, lstEvent.Items[i].ToString());
                }
            }
            catch (Exception e1)
            {
                EventCenter.Raise(e1.Message, "Exception at SaveEventMessage");
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            lstEvent.Items.Clear();
        }
        /// <summary>
        /// Converted on each read by Utility.ToFirmware from gIO.module.Firmware. ConfigID and
        /// RunMonitor compare it with hex thresholds such as 0xB305, and ConfigID treats 0 like the
        /// newest firmware.
        /// </summary>
        public int Firmware
        {
            get
            {
                return Utility.ToFirmware(gIO.module.Firmware);
            }
        }
        /// <summary>
        /// ID and the channel counts are read live from gIO.module, so they follow whichever
        /// connection gIO currently holds.
        /// </summary>
        public string ID
        {
            get
            {
                return gIO.module.ID;
            }
        }
        public short AICh
        {
            get
            {
                return gIO.module.aiCh;
            }
        }
        public short DOCh
        {
            get
            {
                return gIO.module.doCh;
            }
        }
        public short DICh
        {
            get
            {
                return gIO.module.diCh;
            }
        }
        /// <summary>
        /// Collects name/text pairs from the form's top-level controls, its tab pages and the
        /// controls directly on each page, skipping input and list controls and empty texts. It
        /// saves them through Document.SaveUILanguage as the "English" set for this module ID.
        /// Children of sub-controls such as AICtrl are not visited.
        /// </summary>
        private void SaveUILanguage()
        {
            string name = string.Empty, text = string.Empty;
            ArrayList nameList = new ArrayList();
            ArrayList textList = new ArrayList();
            string preLanguage = string.Empty;

            try
            {
                foreach (Control ctrl in this.Controls)
                {
                    if (ctrl is ComboBox)
                        continue;
                    if (ctrl is TextBox)
                        continue;
                    if (ctrl is TabControl)
                    {
                        TabControl tabCtrl = (TabControl)ctrl;
                        for (int i = 0; i < tabCtrl.TabPages.Count; i++)
                        {
                            name = tabCtrl.TabPages[i].Name;
                            text = tabCtrl.TabPages[i].Text;
                            nameList.Add(name);
                            textList.Add(text);
                            foreach (Control ctrl2 in tabCtrl.TabPages[i].Controls)
                            {
                                if (ctrl2 is ComboBox)
                                    continue;
                                if (ctrl2 is TextBox)
                                    continue;
                                if (ctrl2 is NumericUpDown)
                                    continue;
                                if (ctrl2 is ListBox)
                                    continue;
                                name = ctrl2.Name.ToString();
                                text = ctrl2.Text;
                                if (text != "" && text != null)
                                {
                                    nameList.Add(name);
                                    textList.Add(text);
                                }
                            }
                        }
                    }
                    else if (ctrl is ListBox)
                    {
                        continue;
                    }
                    else
                    {
                        name = ctrl.Name.ToString();
                        text = ctrl.Text;
                        if (text != "" && text != null)
                        {
                            nameList.Add(name);
                            textList.Add(text);
                        }
                    }
                }
                Document.SaveUILanguage(this.ID, "English", nameList, textList, false);

            }
            catch (Exception e)
            {
                EventCenter.Raise(e.Message, "Exception at SaveUILanguage");
            }
        }
        /// <summary>
        /// Applies the texts loaded by Document.LoadLanguage for Utility.UseLanguage to controls
        /// whose names match, visiting the same levels SaveUILanguage collects. For each control
        /// the first matching name wins. If loading returns false, nothing changes.
        /// </summary>
        private void LoadUILanguage()
        {
            ArrayList nameList = new ArrayList();
            ArrayList textList = new ArrayList();
            string name = string.Empty;
            try
            {
                if (Document.LoadLanguage(ID, Utility.UseLanguage, ref nameList, ref textList))
                {
                    foreach (Control c in this.Controls)
                    {
                        if (c is ComboBox)
                            continue;

                        if (c is TabControl)
                        {
                            TabControl tabCtl = (TabControl)c;
                            for (int i = 0; i < tabCtl.TabPages.Count; i++)
                            {
                                for (int j = 0; j < nameList.Count; j++)
                                {
                                    if (tabCtl.TabPages[i].Name == (string)nameList[j])
                                    {
                                        tabCtl.TabPages[i].Text = (string)textList[j];
                                        break;
                                    }
                                }
                                foreach (Control ctrl in tabCtl.TabPages[i].Controls)
                                {
                                    if (ctrl is ComboBox)
                                        continue;
                                    if (ctrl is TextBox)
                                        continue;
                                    if (ctrl is NumericUpDown)
                                        continue;
                                    if (ctrl is ListBox)
                                        continue;
                                    for (int j = 0; j < nameList.Count; j++)
                                    {
                                        if (ctrl.Name == (string)nameList[j])
                                        {
                                            ctrl.Text = (string)textList[j];
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                        else if (c is ListBox)
                        {
                            continue;
                        }
                        else
                        {
                            for (int j = 0; j < nameList.Count; j++)
                            {
                                if (c.Name == (string)nameList[j])
                                {
                                    c.Text = (string)textList[j];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                EventCenter.Raise(e.Message, "Exception at LoadUILanguage");
            }
        }
        /// <summary>
        /// Converts the selection into a value 0–3 and writes it to ConfigCtrl with SetFFBit as bit
        /// 0 and bit 1. Under protocol 1 or more, index 0 becomes 2 and index 1 becomes 0;
        /// otherwise the index is the value. Example: index 2 under protocol 0 sets bit 0 to 0 and
        /// bit 1 to 1. Nothing is written before activation.
        /// </summary>
        private void cboDataFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (frmActivated && activated)
            {
                byte bsbyte = 0;

                // Remote connections map by the protocol about to be set, local ones by the
                // protocol in use; only the remote path also handles value 3, which sets both
                // bits.
                if (gIO.isRemote)
                {
                    if (gIO.wantSetProtocol > 0)
                    {
                        switch (cboDataFormat.SelectedIndex)
                        {
                            case 0:
                                // Engineer
                                bsbyte = 2;
                                break;
                            case 1:
                                // 2'complement data
                                bsbyte = 0;
                                break;
                        }
                    }
                    else
                        bsbyte = (byte)cboDataFormat.SelectedIndex;
                    switch (bsbyte)
                    {
                        // Value 0 falls through to case 1, so both write the value itself into bit
                        // 0 and clear bit 1.
                        case 0:
                            
                        case 1:
                            ioConfig.SetFFBit(0, bsbyte);
                            ioConfig.SetFFBit(1, 0);
                            break;
                        case 2:
                            ioConfig.SetFFBit(0, 0);
                            ioConfig.SetFFBit(1, 1);
                            break;
                        case 3:
                            ioConfig.SetFFBit(0, 1);
                            ioConfig.SetFFBit(1, 1);
                            break;
                    }
                }
                else
                {
                    if (gIO.useProtocol > 0)
                    {
                        switch (cboDataFormat.SelectedIndex)
                        {
                            case 0:
                                // Engineer
                                bsbyte = 2;
                                break;
                            case 1:
                                // 2'complement data
                                bsbyte = 0;
                                break;
                        }
                    }
                    else
                        bsbyte = (byte)cboDataFormat.SelectedIndex;
                    switch (bsbyte)
                    {
                        case 0:
                        case 1:
                            ioConfig.SetFFBit(0, bsbyte);
                            ioConfig.SetFFBit(1, 0);
                            break;
                        case 2:
                            ioConfig.SetFFBit(0, 0);
                            ioConfig.SetFFBit(1, 1);
                            break;
                    }
                }
                
            }
        }
        /// <summary>
        /// The index, 0 or 1, becomes bit 7, matching how LoadConfig reads that bit.
        /// </summary>
        private void cboInputFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (frmActivated && activated)
            {
                byte filter = (byte)cboInputFilter.SelectedIndex;
                ioConfig.SetFFBit(7, filter);
            }
        }
        /// <summary>
        /// For remote connections, rewrites this slot's stored "MODULE_CONFIG" command with the
        /// selected type code. Characters 2–9 of the command are taken, characters 2–3 of that
        /// segment are replaced by the code as two hex digits, and the result is stored with
        /// OffLineIO.SetCmd. Example: segment "01020600" with code 0x0F becomes "010F0600". Unlike
        /// the format and filter handlers, this one has no activation check.
        /// </summary>
        private void cboTypeCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = -1;
            string Command = string.Empty;
            string Response = string.Empty;
            if (gIO.isRemote)
            {
                byte curTypeCode = 0;
                String typeStr = (string)cboTypeCode.Items[cboTypeCode.SelectedIndex];

                curTypeCode = Convert.ToByte(typeStr.Substring(1, 2), 16);
                Command = OffLineIO.GetCmd(gIO.slotLocate, "MODULE_CONFIG", ref index);
                // index stays -1 when no stored command is found, and then nothing is written.
                if (index != -1)
                {
                    String modCfg = Command.Substring(2, 8);
                    modCfg = modCfg.Substring(0, 2) + curTypeCode.ToString("X2") + modCfg.Substring(4, 4);
                    Response = OffLineIO.SetCmd(gIO, gIO.netAddress, gIO.slotLocate, ref index, "25", "MODULE_CONFIG", modCfg);
                }
            }
        }
	}
}
