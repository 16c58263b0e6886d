/*
 * Builds and runs a configuration and monitoring dialog for one analog-input I/O module held in a
 * shared CIO object. The constructor calls ConfigID, which uses the module ID, firmware and
 * channel counts to remove tabs, fill the combo boxes and create the child controls for AI, AO,
 * DI, alarms, watchdog, dip switches and logging. Form load then reads the current type code and
 * format byte through ioConfig.GetConfig and LoadConfig. The first Activated event starts timer1,
 * whose first tick runs RunMonitor: a polling loop on the UI thread that keeps the window
 * responsive with Application.DoEvents until runFlag is cleared. Combo and checkbox changes write
 * single bits of the format byte through ioConfig.SetFFBit, mostly only once the activated flags
 * are set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace LANNOTRA
{
    public class frmAI_VC : System.Windows.Forms.Form
    {
        #region Window Component
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.TabControl tabAI;
        private System.Windows.Forms.TabPage 	tbConfiguration;
        private System.Windows.Forms.CheckBox ckSoftWDT;
        private System.Windows.Forms.Label 		lbDataFormat;
        private System.Windows.Forms.ComboBox cboDataFormat;
        private System.Windows.Forms.Label 		lbFastMode;
        private System.Windows.Forms.ComboBox cboFastMode;
        private System.Windows.Forms.Label 		lbFilter;
        private System.Windows.Forms.ComboBox cboInputFilter;
        private System.Windows.Forms.Label 		lbTypeCode;
        private System.Windows.Forms.ComboBox cboTypeCode;
        private System.Windows.Forms.TabPage 	tbAI;
        private System.Windows.Forms.TabPage 	tabAlarm;
        private System.Windows.Forms.TabPage 	tabWDT;
        private System.Windows.Forms.TabPage 	tbDI;
        private System.Windows.Forms.TabPage tbEvent;
        private System.Windows.Forms.CheckBox ckLogOption;
        private System.Windows.Forms.ListBox lstEvent;
        private System.Windows.Forms.Button btnSaveEvent;
        private System.Windows.Forms.Button btnClear;		/* History Message */
        private System.Windows.Forms.TabPage tbAbout;
        private System.Windows.Forms.ListBox lstAbout;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnSetting;		/* DO_Alarm configuration */
        private System.Windows.Forms.TextBox 	txtDSub;
        private System.Windows.Forms.Label 		lbDSub;
        private System.Windows.Forms.TabPage 	tbAO;
        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.TabPage  tbLogger;
        private System.Windows.Forms.Label 	  lbSingleEnd;
        private System.Windows.Forms.CheckBox ckSingleEnded;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Member Variable
        /// <summary>
        /// Static, so every instance of this form shares the module object last passed to a
        /// constructor or to LoadConfig.
        /// </summary>
        private static CIO gIO;
        /// <summary>
        /// Child controls created by ConfigID for the detected module; any of them may stay null,
        /// and the has* flags below tell RunMonitor and LoadVer which ones to touch.
        /// </summary>
        private ConfigCtrl ioConfig = null;
        private AICtrl ai = null;
        private WDTCtrl wdt = null;
        private DICtrl di = null;
        private DILatchCtrl diLatch = null;
        private DICntCtrl diCnt = null;
        private aiAlarmCtrl aiAlarm = null;
        private DOAlarmCtrl doAlarm = null;
        private LEDCtrl led = null;
        private logCtrl log = null;
        private iniComment iniCtrl = null;
        private AOCtrl ao = null;
        private dipSwCtrl dipSW = null;
        /// <summary>
        /// Sized for four bit labels, but no label is ever assigned into it here.
        /// </summary>
        private System.Windows.Forms.Label[] lbBit = new System.Windows.Forms.Label[4];  // For 87017H..
        #endregion

        #region define control var
        /// <summary>
        /// Set only after RunMonitor returns inside the first timer tick, so the polling loop is
        /// entered at most once.
        /// </summary>
        bool timerActived = false;
        /// <summary>
        /// AO counterparts of the channel type code arrays; ConfigID replaces the support list for
        /// AO modules and RunMonitor refreshes the used list from the AO control on each pass.
        /// </summary>
        byte[] useAoChannelTypeCode = new byte[256];
        byte[] supportAoChannelTypeCode = new byte[256];
        private bool loopEnded = false;
        /// <summary>
        /// Filled by ioConfig.GetConfig during form load with the module's type code and format
        /// byte.
        /// </summary>
        private byte useTT = 0;
        private byte useFF = 0;
        /// <summary>
        /// Presence flags set by ConfigID and read by RunMonitor and LoadVer to decide which child
        /// controls to poll or list; hasAI starts true and is cleared only for modules without an
        /// AI control.
        /// </summary>
        private bool hasAI = true;
        private bool hasAO = false;
        private bool hasDI = false;
        private bool hasDILatch = false;
        private bool hasWDT = false;
        private bool hasCnt = false;
        /// <summary>
        /// True when each channel has its own type code; ConfigTypeWDT hides the module-wide type
        /// code combo in that case except for 7017R and 7017RM.
        /// </summary>
        private bool multiTypeCode = false;
        /// <summary>
        /// Low two bits of the format byte (gIO.FF &amp; 3), refreshed by LoadConfig and by the dip
        /// switch branch of RunMonitor.
        /// </summary>
        private short useDataFormat = 0;
        #endregion

#region 版本號
public string assemName = string.Empty;
public string assemVer = string.Empty;
#endregion

#region public var
/// <summary>
/// frmActivated turns true only on the first Activated event, while activated is also cleared on
/// Closing; event handlers check one or both before writing to the module.
/// </summary>
private bool frmActivated = false;
private bool activated = false;
/// <summary>
/// Loop condition of RunMonitor; cleared by Exit, by closing, by a failed configuration write, by a
/// grade 2 config event and by any exception in the loop.
/// </summary>
private bool runFlag = false;
private bool OfflineFlag = false;
/// <summary>
/// Starts as a 256-byte array so it can be indexed before ConfigID resizes it to the AI channel
/// count, or to one entry for some modules.
/// </summary>
private byte[] useChannelTypeCode = new byte[256];
/// <summary>
/// Type codes the module accepts; ConfigID replaces it with the list for the detected model and
/// passes it to AICtrl and to UpdateSingleEndedUI.
/// </summary>
private byte[] supportChannelTypeCode = new byte[256];
private bool supportParity = false;
private bool supportDelay = false;
private bool supportModbusEngineer = false;
private bool supportModuleTypeCode = false;
/// <summary>
/// Set only for online modules whose ID contains "D" in the single-ended branch; RunMonitor then
/// reads the connector state on every pass.
/// </summary>
private bool hasDSub = false;
private bool isSingleEnded = false;

// For ZT-2017 Dipswitch
private byte[] dipArray = new byte[16];
private int  hardwareAddress = 0;
private bool hardwareConfig = false;
private int  hardwareFormat = 0;
private int  hardwareTypeCode = 0;
private bool enableSoftwareConfig = false;
private bool preSoftwareFlag = false;
private bool hasDipSW = false;


/// <summary>
/// Assigned here but not read anywhere in this class.
/// </summary>
private string savePath = string.Empty;
#endregion

#region Constructor Fuction
/// <summary>
/// Takes the shared module object and whether the dialog edits an offline configuration. Event
/// subscriptions are made before ConfigID so status messages raised during setup reach
/// OnConfigEvent, though it ignores them until frmActivated turns true.
/// </summary>
public frmAI_VC(CIO io, bool ifOffline)
{
    System.Reflection.Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
    System.Reflection.AssemblyName assemblyName = assem.GetName();
    assemName = assemblyName.Name;
    // Kept for the About tab, which LoadVer fills with one line per loaded library.
    assemVer = assemblyName.Version.ToString();
    gIO = io;
    activated = false;
    frmActivated = false;
    //
    // Required for Windows Form Designer support
    //
    InitializeComponent();
    EventCenter.doConfigEvent += new EventCenter.ConfigEventHandler(OnConfigEvent);
    EventCenter.ExceptionEvent += new EventCenter.ExceptionHandler(OnExceptionMessage);
    EventCenter.ProtocolChangedEvent += new EventCenter.ProtocolChangedHandler(OnProtocolChanged);
	// A failure in ConfigID is reported through EventCenter instead of thrown, so the form is
	// still created, possibly with only part of its controls set up.
	try{
		OfflineFlag = ifOffline;
		ConfigID();							// Setting Configuration Tab Page
	}catch(Exception e){
		EventCenter.Raise(e.Message, "Init UI failed ");
	}
}
#endregion

		/// <summary>
		/// Standard WinForms disposal of the designer component container; the child controls added
		/// later are disposed with the form's control tree.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout. The order in which pages are added to tabAI sets their initial indexes:
		/// Configuration, AI, AO, DO/Alarm, DI, Host WDT, Logger, Event Log, About. ConfigID relies
		/// on these indexes in several places.
		/// </summary>
		private void InitializeComponent()
		{
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.tabAI = new System.Windows.Forms.TabControl();
			this.tbConfiguration = new System.Windows.Forms.TabPage();
			this.txtDSub = new System.Windows.Forms.TextBox();
			this.lbDSub = new System.Windows.Forms.Label();
			this.btnSetting = new System.Windows.Forms.Button();
			this.ckSoftWDT = new System.Windows.Forms.CheckBox();
			this.lbDataFormat = new System.Windows.Forms.Label();
			this.cboDataFormat = new System.Windows.Forms.ComboBox();
			this.lbFastMode = new System.Windows.Forms.Label();
			this.cboFastMode = new System.Windows.Forms.ComboBox();
			this.lbFilter = new System.Windows.Forms.Label();
			this.cboInputFilter = new System.Windows.Forms.ComboBox();
			this.lbTypeCode = new System.Windows.Forms.Label();
			this.cboTypeCode = new System.Windows.Forms.ComboBox();
			this.tbAI = new System.Windows.Forms.TabPage();
			this.lbSingleEnd = new System.Windows.Forms.Label();
			this.ckSingleEnded = new System.Windows.Forms.CheckBox();
			this.tbAO = new System.Windows.Forms.TabPage();
			this.tabAlarm = new System.Windows.Forms.TabPage();
			this.tbDI = new System.Windows.Forms.TabPage();
			this.tabWDT = new System.Windows.Forms.TabPage();
			this.tbLogger = new System.Windows.Forms.TabPage();
			this.tbEvent = new System.Windows.Forms.TabPage();
			this.ckLogOption = new System.Windows.Forms.CheckBox();
			this.lstEvent = new System.Windows.Forms.ListBox();
			this.btnSaveEvent = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.tbAbout = new System.Windows.Forms.TabPage();
			this.lstAbout = new System.Windows.Forms.ListBox();
			this.btnExit = new System.Windows.Forms.Button();
			this.imgList = new System.Windows.Forms.ImageList();
			this.timer1 = new System.Windows.Forms.Timer();
			this.tabAI.SuspendLayout();
			this.tbConfiguration.SuspendLayout();
			this.tbAI.SuspendLayout();
			this.tbEvent.SuspendLayout();
			this.tbAbout.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 431);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(798, 24);
			// 
			// tabAI
			// 
			this.tabAI.Controls.Add(this.tbConfiguration);
			this.tabAI.Controls.Add(this.tbAI);
			this.tabAI.Controls.Add(this.tbAO);
			this.tabAI.Controls.Add(this.tabAlarm);
			this.tabAI.Controls.Add(this.tbDI);
			this.tabAI.Controls.Add(this.tabWDT);
			this.tabAI.Controls.Add(this.tbLogger);
			this.tabAI.Controls.Add(this.tbEvent);
			this.tabAI.Controls.Add(this.tbAbout);
			this.tabAI.Location = new System.Drawing.Point(1, 3);
			this.tabAI.Name = "tabAI";
			this.tabAI.SelectedIndex = 0;
			this.tabAI.Size = new System.Drawing.Size(794, 386);
			this.tabAI.TabIndex = 56;
			// 
			// tbConfiguration
			// 
			this.tbConfiguration.Controls.Add(this.txtDSub);
			this.tbConfiguration.Controls.Add(this.lbDSub);
			this.tbConfiguration.Controls.Add(this.btnSetting);
			this.tbConfiguration.Controls.Add(this.ckSoftWDT);
			this.tbConfiguration.Controls.Add(this.lbDataFormat);
			this.tbConfiguration.Controls.Add(this.cboDataFormat);
			this.tbConfiguration.Controls.Add(this.lbFastMode);
			this.tbConfiguration.Controls.Add(this.cboFastMode);
			this.tbConfiguration.Controls.Add(this.lbFilter);
			this.tbConfiguration.Controls.Add(this.cboInputFilter);
			this.tbConfiguration.Controls.Add(this.lbTypeCode);
			this.tbConfiguration.Controls.Add(this.cboTypeCode);
			this.tbConfiguration.Location = new System.Drawing.Point(4, 25);
			this.tbConfiguration.Name = "tbConfiguration";
			this.tbConfiguration.Size = new System.Drawing.Size(786, 357);
			this.tbConfiguration.Text = "Configuration";
			// 
			// txtDSub
			// 
			this.txtDSub.Location = new System.Drawing.Point(114, 313);
			this.txtDSub.Name = "txtDSub";
			this.txtDSub.Size = new System.Drawing.Size(94, 23);
			this.txtDSub.TabIndex = 112;
			this.txtDSub.Text = "0";
			this.txtDSub.Visible = false;
			// 
			// lbDSub
			// 
			this.lbDSub.Location = new System.Drawing.Point(8, 313);
			this.lbDSub.Name = "lbDSub";
			this.lbDSub.Size = new System.Drawing.Size(109, 19);
			this.lbDSub.Text = "DSub Connector";
			this.lbDSub.Visible = false;
			// 
			// btnSetting
			// 
			this.btnSetting.Location = new System.Drawing.Point(426, 236);
			this.btnSetting.Name = "btnSetting";
			this.btnSetting.Size = new System.Drawing.Size(234, 27);
			this.btnSetting.TabIndex = 106;
			this.btnSetting.Text = "Set Module Configurations";
			this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
			// 
			// ckSoftWDT
			// 
			this.ckSoftWDT.Location = new System.Drawing.Point(7, 288);
			this.ckSoftWDT.Name = "ckSoftWDT";
			this.ckSoftWDT.Size = new System.Drawing.Size(292, 22);
			this.ckSoftWDT.TabIndex = 101;
			this.ckSoftWDT.Text = "Enable Check Command Received Timeout";
			this.ckSoftWDT.Visible = false;
			this.ckSoftWDT.CheckStateChanged += new System.EventHandler(this.ckSoftWDT_CheckStateChanged);
			// 
			// lbDataFormat
			// 
			this.lbDataFormat.Location = new System.Drawing.Point(8, 147);
			this.lbDataFormat.Name = "lbDataFormat";
			this.lbDataFormat.Size = new System.Drawing.Size(109, 16);
			this.lbDataFormat.Text = "Analog Format";
			// 
			// cboDataFormat
			// 
			this.cboDataFormat.Location = new System.Drawing.Point(126, 142);
			this.cboDataFormat.Name = "cboDataFormat";
			this.cboDataFormat.Size = new System.Drawing.Size(124, 23);
			this.cboDataFormat.TabIndex = 78;
			this.cboDataFormat.SelectedIndexChanged += new System.EventHandler(this.cboDataFormat_SelectedIndexChanged);
			// 
			// lbFastMode
			// 
			this.lbFastMode.Location = new System.Drawing.Point(7, 171);
			this.lbFastMode.Name = "lbFastMode";
			this.lbFastMode.Size = new System.Drawing.Size(110, 16);
			this.lbFastMode.Text = "Sample Mode";
			// 
			// cboFastMode
			// 
			this.cboFastMode.Location = new System.Drawing.Point(125, 166);
			this.cboFastMode.Name = "cboFastMode";
			this.cboFastMode.Size = new System.Drawing.Size(124, 23);
			this.cboFastMode.TabIndex = 75;
			this.cboFastMode.SelectedIndexChanged += new System.EventHandler(this.cboFastMode_SelectedIndexChanged);
			// 
			// lbFilter
			// 
			this.lbFilter.Location = new System.Drawing.Point(7, 195);
			this.lbFilter.Name = "lbFilter";
			this.lbFilter.Size = new System.Drawing.Size(110, 16);
			this.lbFilter.Text = "60/50 Hz";
			// 
			// cboInputFilter
			// 
			this.cboInputFilter.Location = new System.Drawing.Point(125, 190);
			this.cboInputFilter.Name = "cboInputFilter";
			this.cboInputFilter.Size = new System.Drawing.Size(124, 23);
			this.cboInputFilter.TabIndex = 72;
			this.cboInputFilter.SelectedIndexChanged += new System.EventHandler(this.cboInputFilter_SelectedIndexChanged);
			// 
			// lbTypeCode
			// 
			this.lbTypeCode.Location = new System.Drawing.Point(7, 219);
			this.lbTypeCode.Name = "lbTypeCode";
			this.lbTypeCode.Size = new System.Drawing.Size(76, 16);
			this.lbTypeCode.Text = "Type Code";
			// 
			// cboTypeCode
			// 
			this.cboTypeCode.Location = new System.Drawing.Point(125, 214);
			this.cboTypeCode.Name = "cboTypeCode";
			this.cboTypeCode.Size = new System.Drawing.Size(124, 23);
			this.cboTypeCode.TabIndex = 69;
			this.cboTypeCode.SelectedIndexChanged += new System.EventHandler(this.cboTypeCode_SelectedIndexChanged);
			// 
			// tbAI
			// 
			this.tbAI.Controls.Add(this.lbSingleEnd);
			this.tbAI.Controls.Add(this.ckSingleEnded);
			this.tbAI.Location = new System.Drawing.Point(4, 25);
			this.tbAI.Name = "tbAI";
			this.tbAI.Size = new System.Drawing.Size(743, 357);
			this.tbAI.Text = "AI";
			// 
			// lbSingleEnd
			// 
			this.lbSingleEnd.Location = new System.Drawing.Point(161, 337);
			this.lbSingleEnd.Name = "lbSingleEnd";
			this.lbSingleEnd.Size = new System.Drawing.Size(108, 20);
			this.lbSingleEnd.Text = "SingleEnd";
			this.lbSingleEnd.Visible = false;
			// 
			// ckSingleEnded
			// 
			this.ckSingleEnded.Location = new System.Drawing.Point(4, 335);
			this.ckSingleEnded.Name = "ckSingleEnded";
			this.ckSingleEnded.Size = new System.Drawing.Size(138, 22);
			this.ckSingleEnded.TabIndex = 59;
			this.ckSingleEnded.Text = "Enable SingleEnded";
			this.ckSingleEnded.Visible = false;
			this.ckSingleEnded.CheckStateChanged += new System.EventHandler(this.ckSingleEnded_CheckStateChanged);
			// 
			// tbAO
			// 
			this.tbAO.Location = new System.Drawing.Point(4, 25);
			this.tbAO.Name = "tbAO";
			this.tbAO.Size = new System.Drawing.Size(743, 357);
			this.tbAO.Text = "AO";
			// 
			// tabAlarm
			// 
			this.tabAlarm.Location = new System.Drawing.Point(4, 25);
			this.tabAlarm.Name = "tabAlarm";
			this.tabAlarm.Size = new System.Drawing.Size(743, 357);
			this.tabAlarm.Text = "DO/Alarm";
			// 
			// tbDI
			// 
			this.tbDI.Location = new System.Drawing.Point(4, 25);
			this.tbDI.Name = "tbDI";
			this.tbDI.Size = new System.Drawing.Size(743, 357);
			this.tbDI.Text = "DI";
			// 
			// tabWDT
			// 
			this.tabWDT.Location = new System.Drawing.Point(4, 25);
			this.tabWDT.Name = "tabWDT";
			this.tabWDT.Size = new System.Drawing.Size(743, 357);
			this.tabWDT.Text = "Host WDT";
			// 
			// tbLogger
			// 
			this.tbLogger.Location = new System.Drawing.Point(4, 25);
			this.tbLogger.Name = "tbLogger";
			this.tbLogger.Size = new System.Drawing.Size(743, 357);
			this.tbLogger.Text = "Logger Configuration";
			// 
			// tbEvent
			// 
			this.tbEvent.Controls.Add(this.ckLogOption);
			this.tbEvent.Controls.Add(this.lstEvent);
			this.tbEvent.Controls.Add(this.btnSaveEvent);
			this.tbEvent.Controls.Add(this.btnClear);
			this.tbEvent.Location = new System.Drawing.Point(4, 25);
			this.tbEvent.Name = "tbEvent";
			this.tbEvent.Size = new System.Drawing.Size(743, 357);
			this.tbEvent.Text = "Event Log";
			// 
			// ckLogOption
			// 
			this.ckLogOption.Location = new System.Drawing.Point(315, 283);
			this.ckLogOption.Name = "ckLogOption";
			this.ckLogOption.Size = new System.Drawing.Size(147, 15);
			this.ckLogOption.TabIndex = 110;
			this.ckLogOption.Text = "Log All Commands";
			// 
			// lstEvent
			// 
			this.lstEvent.Location = new System.Drawing.Point(3, 3);
			this.lstEvent.Name = "lstEvent";
			this.lstEvent.Size = new System.Drawing.Size(737, 258);
			this.lstEvent.TabIndex = 109;
			// 
			// btnSaveEvent
			// 
			this.btnSaveEvent.Location = new System.Drawing.Point(3, 281);
			this.btnSaveEvent.Name = "btnSaveEvent";
			this.btnSaveEvent.Size = new System.Drawing.Size(177, 23);
			this.btnSaveEvent.TabIndex = 108;
			this.btnSaveEvent.Text = "Save to path\\log_report\\";
			this.btnSaveEvent.Click += new System.EventHandler(this.btnSaveEvent_Click);
			// 
			// btnClear
			// 
			this.btnClear.Location = new System.Drawing.Point(198, 280);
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
			this.tbAbout.Size = new System.Drawing.Size(743, 357);
			this.tbAbout.Text = "About";
			// 
			// lstAbout
			// 
			this.lstAbout.Location = new System.Drawing.Point(8, 8);
			this.lstAbout.Name = "lstAbout";
			this.lstAbout.Size = new System.Drawing.Size(732, 274);
			this.lstAbout.TabIndex = 0;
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
			// imgList
			// 
			this.imgList.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// frmAI_VC
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(798, 455);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.tabAI);
			this.Controls.Add(this.btnExit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAI_VC";
			this.Text = "frmAI_VC";
			this.Load += new System.EventHandler(this.frmAI_VC_Load);
			this.Activated += new System.EventHandler(this.frmAI_VC_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmAI_VC_Closing);
			this.tabAI.ResumeLayout(false);
			this.tbConfiguration.ResumeLayout(false);
			this.tbAI.ResumeLayout(false);
			this.tbEvent.ResumeLayout(false);
			this.tbAbout.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

#region 利用Event顯示訊息
/// <summary>
/// Rebuilds the analog format list when the protocol changes, only for remote configurations.
/// Protocol 0 lists all three format strings in index order; any other protocol lists format 2
/// first, and adds format 0 as well when the module qualifies for the Modbus engineering format.
/// </summary>
private void OnProtocolChanged(int protocol)
{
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
			cboDataFormat.Items.Clear();
			// The condition holds when firmware is at least 0xB209 or the ID is one of the listed
			// models or families. For example, a 7017 at firmware 0xB300 gets the two-item list,
			// while the same model at 0xB208 gets only format 2.
			if (!(Firmware < 0xb209 && ID != "7002" && ID != "7003" && ID != "87002" && ID != "2002" && ID != "7017HL" && ID.IndexOf("tAD") < 0 && ID.Substring(0,2) != "XV" && ID.IndexOf("ZT") < 0 && ID.IndexOf("17mC") < 0))
			{
				supportModbusEngineer = true;
				cboDataFormat.Items.Add(Var.formatString[2]);
				cboDataFormat.Items.Add(Var.formatString[0]);
			}
			else
			{
				cboDataFormat.Items.Add(Var.formatString[2]);
			}
		}
	}
}
#endregion

#region Get Single Ended Mode
/// <summary>
/// Reads the single-ended or differential mode of 17Z/17D modules and updates the channel count,
/// the label and the checkbox from it. It returns the protocol result; on a nonzero result nothing
/// on the form changes.
/// </summary>
public short GetSingleMode()
{
	short result = -1;
	byte singleMode = 0;
	string id = gIO.module.ID;
	CmdDebug cmdDebug = new CmdDebug("GetSingleMode");
	result = AIProtocol.Get17ZSingleEnded(gIO, ref cmdDebug, ref singleMode);
	if (result == 0)
	{
		if (singleMode == 0)
		{
		    isSingleEnded = false;
		    // The channel count doubles in single-ended mode: an ID containing "17Z" goes from 10
		    // to 20 and other IDs go from 8 to 16. ConfigID sizes useChannelTypeCode from this
		    // count after the call.
		    if (id.IndexOf("17Z") >=0) gIO.module.aiCh = 10; else gIO.module.aiCh = 8 ;
		    lbSingleEnd.Text = "Differential";
		}
		else
		{
		    isSingleEnded = true;
		    if (id.IndexOf("17Z") >=0) gIO.module.aiCh = 20; else gIO.module.aiCh = 16 ;
		    lbSingleEnd.Text = "Single-Ended";
		}
		// Setting Checked raises CheckStateChanged, but that handler writes back only after
		// frmActivated is set. A call from ConfigID is therefore only a read, and a call from
		// SetSingleMode leaves the state unchanged, so the event does not fire again.
		ckSingleEnded.Checked = isSingleEnded;	
		// For a module in a slot, the offline command set is also switched so it matches the mode
		// just read.
		if (gIO.slotLocate >= 0)
		    OffLineIO.ChangeSingle_DifferentConfigCmd(gIO, isSingleEnded);
	}
    return result;
}

#endregion
#region Initial Form and Control
/// <summary>
/// Decides from the module ID, firmware and channel counts which tabs stay, which type codes and
/// protocol options are offered, and which child controls are created. Every branch creates
/// ioConfig, which later calls such as LoadConfig, GetConfig and SetFFBit expect to be non-null.
/// </summary>
private void ConfigID()
{
	// The watchdog tab stays only when the ID has no "XV" and the module has AO or DO channels.
	// For example, a module with no AO and no DO channels loses it, and so does XV308.
	if (!(ID.IndexOf("XV") < 0 && (gIO.module.aoCh != 0 || gIO.module.doCh != 0)))
	{
	    removeTab(tabWDT);
	}
	if (gIO.module.diCh == 0) removeTab(tbDI);
	if (gIO.module.doCh == 0) removeTab(tabAlarm);
	if (gIO.module.aiCh == 0) removeTab(tbAI);
	// Tabs are removed by name through removeTab, so these checks keep working as earlier removals
	// shift positions.
	if (gIO.module.ID != "7017mC16") removeTab(tbLogger);
	if (ID != "XV310" && ID != "XV307" && ID != "XV303")
	{
		// Removes whatever page is at index 2 at this point; when none of the three pages before
		// it has been removed, that is tbAO.
		tabAI.TabPages.RemoveAt(2); // Remove AO only
	}

	int firmware = Firmware;
	// The 7H17 models hide every format and type control and use a single fixed channel type code,
	// so LoadConfig and btnSetting skip their type code handling for them.
	if (ID == "7H17" || ID == "87H17")			// 7017H
	{
		useChannelTypeCode = new byte[1];
		useChannelTypeCode[0] = 7;
		supportParity = true;
		supportDelay = true;
		lbDataFormat.Visible = false;
		cboDataFormat.Visible = false;   // Only Engineering format
		lbFastMode.Visible = false;
		cboFastMode.Visible = false;
		lbFilter.Visible= false;
		cboInputFilter.Visible = false;
		lbTypeCode.Visible = false;
		cboTypeCode.Visible = false;
		ConfigTypeWDT(false, false);
		ai = new AICtrl(gIO, OfflineFlag, false, supportChannelTypeCode, useChannelTypeCode);
		tbAI.Controls.Add(ai);
		supportModbusEngineer = false;
		supportModuleTypeCode = false;
		ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		tbConfiguration.Controls.Add(ioConfig);
	}
	else		// Need Set Protocol Format
	{
		// Parity, delay and the Modbus engineering format depend on firmware thresholds, except
		// for IDs containing "02" or "003", which get them at any firmware.
		if (firmware >= 45574 || ID.IndexOf("02") >= 0 || ID.IndexOf("003") >= 0) supportParity = true;   	// >= 0xB206
		if (firmware >= 45825 || ID.IndexOf("02") >= 0 || ID.IndexOf("003") >= 0) supportDelay = true;   	// >= 0xB301
		if (firmware >= 0xB209 || ID.IndexOf("02") >= 0 || ID.IndexOf("003") >= 0) supportModbusEngineer = true;
		// With protocol 0 and an ID containing "17", delay support follows the firmware, with one
		// firmware value excluded; 7017A5 always has delay support.
		if (gIO.useProtocol < 1 && ID.IndexOf("17") >= 0)
		{
		    if (firmware >= 45825) supportDelay = true;   	// >= 0xB301
		    if (firmware == 49412)	// 0xC104, Not Support Delay Transfer
		    {
		        supportDelay = false;
		    }
		    if (ID == "7017A5")		supportDelay = true;   	// Need to add Delay
		}
		else
		{
			if (ID == "7017A5")		supportDelay = true;   	// Need to add Delay
 		}
	    if (ID.IndexOf("tAD") >= 0 || ID.Substring(0,2) == "XV")
	    {
		    supportParity = true;
		    supportModbusEngineer = true;
		    if (ID.Substring(0,2) != "ZT" && ID.Substring(0,2) != "20") // ZT & 520
		    {
		        supportDelay = true;
		    }
	    }

	    if (ID.IndexOf("tAD") >= 0)
	    {
		    lbFilter.Visible = false;
		    cboInputFilter.Visible = false;
	    }
	    // 7017HL gets no 60/50 Hz entries here, because frmAI_VC_Load fills that combo with its
	    // own mode entries.
	    if (ID != "7017HL")
	    {
		    cboInputFilter.Items.Add("60Hz");
		    cboInputFilter.Items.Add("50Hz");
	    }
	    cboFastMode.Items.Add("Normal Mode");
	    cboFastMode.Items.Add("Fast Mode");
	    // Fast mode can be edited for IDs containing "F", IDs containing "R" but not "RM", and the
	    // listed families. For example, "7017R" enables it; "7017RM" matches none of these terms,
	    // so the combo stays visible but disabled.
	    if ((ID.IndexOf("F") >= 0) 
	     || (ID.IndexOf("R") >= 0 && ID.IndexOf("RM") < 0)
	     || (ID.IndexOf("A5") >= 0 || ID.IndexOf("87017") >= 0 || ID.IndexOf("002") >= 0 || ID.IndexOf("003") >= 0
	     ||  ID == "7017HL" || ID.IndexOf("tAD") >= 0 || ID == "XV308"|| ID == "XV310" || ID == "M2017" || ID.IndexOf("17Z") >= 0 || ID.IndexOf("17D") >= 0) || ID.IndexOf("17mC16") >= 0
	       )
	    {
		    cboFastMode.Enabled = true;
	    }
	    else
	    {
		    cboFastMode.Enabled = false;
	    }

	    // Single-ended capable models: the supported codes are 7 to 13 plus 26, eight entries in
	    // all. The checkbox can be edited only for 7017Z, or for any of these models offline.
	    if (ID == "7017D" || ID == "87017D" || ID == "87017Z" || ID == "7017Z" || ID == "97017Z")
	    {
		    supportModuleTypeCode = false;
		    supportChannelTypeCode = new byte[8];
		    for (byte i = 7; i <= 13; i++)		supportChannelTypeCode[i-7] = i;
		    supportChannelTypeCode[7] = 26;

		    if (!OfflineFlag)
		    {
			    if (ID.IndexOf("D") >= 0)
			    {
				    hasDSub = true;
				    lbDSub.Visible = true;
				    txtDSub.Visible = true;
			    }
		    }
			ckSingleEnded.Visible = true;
		    lbSingleEnd.Visible = true;
		    if (ID == "7017Z") ckSingleEnded.Enabled = true;
		    else {
			    if (OfflineFlag) ckSingleEnded.Enabled = true;
			    else ckSingleEnded.Enabled = false;
		        }
		    // Must run before useChannelTypeCode is resized, since it may change aiCh between 8,
		    // 10, 16 and 20 channels.
		    GetSingleMode(); // For 7017Z
		    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		    tbConfiguration.Controls.Add(ioConfig);
		    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
		    tbAI.Controls.Add(ai);
		    ConfigTypeWDT( true, false);
		    useChannelTypeCode = new byte[AICh];
		    // Runs after ai is created, because UpdateSingleEndedUI calls into it.
		    UpdateSingleEndedUI();
	    }
	    else if ( (ID == "ZT-2017") ||  (ID == "ZT-2017C"))
		{
			supportModuleTypeCode = false;
			if (ID == "ZT-2017")
			{ 
				supportChannelTypeCode = new byte[8];
				for (byte i = 7; i <= 13; i++)		supportChannelTypeCode[i-7] = i;
				supportChannelTypeCode[7] = 26;
			}
			else
			{
				supportChannelTypeCode = new byte[3];
				supportChannelTypeCode[0] = 7;
				supportChannelTypeCode[1] = 13;
				supportChannelTypeCode[2] = 26;
			}
		    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		    tbConfiguration.Controls.Add(ioConfig);
		    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
		    tbAI.Controls.Add(ai);
		    ConfigTypeWDT( true, false);
		    useChannelTypeCode = new byte[AICh];
		    // 2017Cs Dipsw Bits 
			dipSW = new dipSwCtrl(gIO, OfflineFlag, tbConfiguration.Height, 12, Color.Red);
			tbConfiguration.Controls.Add(dipSW);
			dipSW.Left = tbConfiguration.Width - dipSW.Width;
			hasDipSW = true;

		}
	    else if (ID == "M2017")
	    {
		    supportModuleTypeCode = false;
		    supportChannelTypeCode = new byte[9];
		    for (byte i = 7; i <= 13; i++)		supportChannelTypeCode[i-7] = i;
		    supportChannelTypeCode[7] = 26;
		    supportChannelTypeCode[8] = 29;
		    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		    tbConfiguration.Controls.Add(ioConfig);
		    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
		    tbAI.Controls.Add(ai);
		    ConfigTypeWDT( true, false);
		    useChannelTypeCode = new byte[AICh];
	    }
	    else if (ID == "7017HL")		// 7017HL
	    {
		    // 7017HL accepts codes 0 to 7 plus 26 and drops the AO, alarm and DI pages entirely.
		    supportModuleTypeCode = false;
		    supportChannelTypeCode = new byte[9];
		    for (byte i = 0; i < 8; i++)		supportChannelTypeCode[i] = i;
		    supportChannelTypeCode[8] = 26;			
		    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		    tbConfiguration.Controls.Add(ioConfig);
		    tabAI.TabPages[0].Controls.Add(ioConfig);
		    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
		    tbAI.Controls.Add(ai);
		    ConfigTypeWDT( true, false);
		    tabAI.TabPages.Remove(tbAO); // Remove AO DoAlarm
		    tabAI.TabPages.Remove(tabAlarm); // Remove AO DoAlarm			
		    tabAI.TabPages.Remove(tbDI); // Remove AO DoAlarm
		    useChannelTypeCode = new byte[AICh];        
	    }
	    else if (ID == "7002" || ID == "2002")		// 7002
	    {
		    // The 7002 family gets the full set: AI, watchdog, DI with latch and counter stacked
		    // 10 pixels apart on the DI tab, and AI and DO alarms side by side on the alarm tab.
		    supportModbusEngineer = true;
		    supportModuleTypeCode = false;
		    supportChannelTypeCode = new byte[8];
		    for (byte i = 7; i <= 13; i++)		supportChannelTypeCode[i-7] = i;
		    supportChannelTypeCode[7] = 26;
		    gIO.module.hasDIActive = true;
		    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		    tbConfiguration.Controls.Add(ioConfig);
		    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
		    tbAI.Controls.Add(ai);
		    // ConfigTypeWDT must run before the next line, because it is what creates wdt.
		    ConfigTypeWDT( true,true);
		    tabWDT.Controls.Add(wdt);
		    hasDI = true;
		    di = new DICtrl(gIO, OfflineFlag);
		    tbDI.Controls.Add(di);
		    di.Location = new System.Drawing.Point(20, 5);
							
		    hasDILatch = true;
		    diLatch = new DILatchCtrl(gIO, OfflineFlag);
		    tbDI.Controls.Add(diLatch);
		    diLatch.Location = new System.Drawing.Point(di.Left, di.Top + di.Height + 10);

		    hasCnt = true;
		    diCnt = new DICntCtrl(gIO, OfflineFlag, false);
		    tbDI.Controls.Add(diCnt);
		    diCnt.Location = new System.Drawing.Point(diLatch.Left, diLatch.Top + diLatch.Height + 10);

		    aiAlarm  = new aiAlarmCtrl(gIO, OfflineFlag, useChannelTypeCode);
		    tabAlarm.Controls.Add(aiAlarm);
		    ai.Top = ai.Top + 20;

		    doAlarm = new DOAlarmCtrl(gIO, OfflineFlag, DOCh);
		    tabAlarm.Controls.Add(doAlarm);
		    doAlarm.Location = new System.Drawing.Point(tabAlarm.Left + aiAlarm.Width +10, aiAlarm.Top);
	    }
	    else if (ID == "87002" || ID == "tAD4P2C2")   // For Special Product 7002 common
	    {
		    if (ID == "tAD4P2C2")		supportModbusEngineer = true;
		    cboInputFilter.Visible = false;
		    lbFilter.Visible = false;
		    supportModuleTypeCode = false;
		    supportChannelTypeCode = new byte[8];
		    // Supported codes are 5 to 10 in the first six slots, then 13 and 26.
		    for (byte i = 5; i <= 10; i++)		supportChannelTypeCode[i-5] = i;
		    supportChannelTypeCode[6] = 13;
		    supportChannelTypeCode[7] = 26;
		    gIO.module.hasDIActive = true;
		    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		    tbConfiguration.Controls.Add(ioConfig);
		    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
		    tbAI.Controls.Add(ai);
		    tbAI.Text = "AI/DO Alarm";			
		    removeTab(tabAlarm);
		    ConfigTypeWDT( true,true);
		    tabWDT.Controls.Add(wdt);
		    hasDI = true;
		    di = new DICtrl(gIO, OfflineFlag);
		    tbDI.Controls.Add(di);
		    di.Location = new System.Drawing.Point(20, 10);
		    hasDILatch = true;
		    diLatch = new DILatchCtrl(gIO, OfflineFlag);
		    tbDI.Controls.Add(diLatch);
		    diLatch.Location = new System.Drawing.Point(di.Left, di.Top + di.Height);
		    hasCnt = true;
		    diCnt = new DICntCtrl(gIO, OfflineFlag, false);
		    tbDI.Controls.Add(diCnt);
		    diCnt.Location = new System.Drawing.Point(diLatch.Left, diLatch.Top + diLatch.Height);
		    ai.Top = ai.Top + 10;

		    aiAlarm  = new aiAlarmCtrl(gIO, OfflineFlag, useChannelTypeCode);
		    aiAlarm.Location = new System.Drawing.Point(ai.Left + ai.Width + 10, ai.Top-5);
		    tbAI.Controls.Add(aiAlarm);

		    doAlarm = new DOAlarmCtrl(gIO, OfflineFlag, DOCh);
		    tbAI.Controls.Add(doAlarm);
		    if (ID == "tAD4P2C2")
		    {
			    doAlarm.Location = new System.Drawing.Point(aiAlarm.Left, aiAlarm.Top + aiAlarm.Height + 30 );
		    }
		    else
		    {
			    doAlarm.Location = new System.Drawing.Point(ai.Left, aiAlarm.Top + aiAlarm.Height + 5 );
		    }

	    }
	    else if (ID == "tAD2") // tAD2
	    {
		    // tAD2 sets each channel's type code on its own from this fixed list, so multiTypeCode
		    // is passed to AICtrl and ConfigTypeWDT then hides the module-wide combo.
		    supportChannelTypeCode = new byte[8];
		    supportChannelTypeCode[0] = 5;
		    supportChannelTypeCode[1] = 7;
		    supportChannelTypeCode[2] = 8;
		    supportChannelTypeCode[3] = 9;
		    supportChannelTypeCode[4] = 10;
		    supportChannelTypeCode[5] = 11;
		    supportChannelTypeCode[6] = 13;
		    supportChannelTypeCode[7] = 26;
		    multiTypeCode = true;
		    supportModuleTypeCode = false;
		    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		    tbConfiguration.Controls.Add(ioConfig);
		    ai = new AICtrl(gIO, OfflineFlag, multiTypeCode, supportChannelTypeCode, useChannelTypeCode);
		    tbAI.Controls.Add(ai);
		    ConfigTypeWDT( true,false);
	    }
	    else if (ID == "87003" || ID == "7003")
	    {
		    // Only 7003 gets the Modbus engineering format here. The 60/50 Hz filter is shown
		    // again even if an earlier rule hid it.
		    if (ID == "7003")			supportModbusEngineer = true; else supportModbusEngineer = false;
		    cboInputFilter.Visible = true;
		    lbFilter.Visible = true;
		    supportModuleTypeCode = false;
		    supportChannelTypeCode = new byte[8];
		    for (byte i = 7; i <= 13; i++)		supportChannelTypeCode[i-7] = i;
		    supportChannelTypeCode[7] = 26;

		    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		    tbConfiguration.Controls.Add(ioConfig);
		    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
		    tbAI.Controls.Add(ai);

		    aiAlarm  = new aiAlarmCtrl(gIO, OfflineFlag, useChannelTypeCode);
		    tabAlarm.Controls.Add(aiAlarm);
		    ai.Top = ai.Top + 20;
		    doAlarm = new DOAlarmCtrl(gIO, OfflineFlag, DOCh);
		    tabAlarm.Controls.Add(doAlarm);
		    doAlarm.Location = new System.Drawing.Point(tabAlarm.Left + aiAlarm.Width +10, aiAlarm.Top);
		    ConfigTypeWDT( true,true);
		    tabWDT.Controls.Add(wdt);
	    }
	    else if ( (ID == "XV308") || (ID == "XV310") || (ID == "XV307")|| (ID == "XV306") || (ID == "XV303"))
	    {
		    supportModbusEngineer = true;
		    cboInputFilter.Visible = false;
		    lbFilter.Visible = false;
		    supportModuleTypeCode = false;
			// XV308 always has an AI control; XV307 and XV303 have none, so hasAI is cleared and
			// RunMonitor and LoadVer skip ai.
			if (ID == "XV308")  {
			    supportChannelTypeCode = new byte[8];
			    for (byte i = 5; i <= 10; i++)		supportChannelTypeCode[i-5] = i;
			    supportChannelTypeCode[6] = 13;
			    supportChannelTypeCode[7] = 26;
			    gIO.module.hasDIActive = true;
			    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
			    tbConfiguration.Controls.Add(ioConfig);
			    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
			    tbAI.Controls.Add(ai);
			    tbAI.Text = "AI";
			    ai.Top = ai.Top + 20;
			}
			else {
			    supportChannelTypeCode = new byte[8];
			    for (byte i = 5; i <= 10; i++)		supportChannelTypeCode[i-5] = i;
			    supportChannelTypeCode[6] = 13;
			    supportChannelTypeCode[7] = 26;
			    gIO.module.hasDIActive = true;
			    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
			    tbConfiguration.Controls.Add(ioConfig);
				if ((ID != "XV307") && (ID != "XV303")) {
				    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
			    	tbAI.Controls.Add(ai);
			    	tbAI.Text = "AI";
			    	ai.Top = ai.Top + 20;
					hasAI = true;
			    } else hasAI = false;
			}
		    // Also sets multiTypeCode to true, which is the value later passed to AOCtrl for the
		    // AO models.
		    ConfigTypeWDT( true,false);
		    hasDI = true;
		    di = new DICtrl(gIO, OfflineFlag);
		    tbDI.Controls.Add(di);
		    di.Location = new System.Drawing.Point(20, 10);
		    hasDILatch = true;
		    diLatch = new DILatchCtrl(gIO, OfflineFlag);
		    tbDI.Controls.Add(diLatch);
		    diLatch.Location = new System.Drawing.Point(di.Left, di.Top + di.Height);
		    hasCnt = true;
		    diCnt = new DICntCtrl(gIO, OfflineFlag, false);
		    tbDI.Controls.Add(diCnt);
		    diCnt.Location = new System.Drawing.Point(diLatch.Left, diLatch.Top + diLatch.Height);
		    doAlarm = new DOAlarmCtrl(gIO, OfflineFlag, DOCh);
		    tabAlarm.Text = "DO";
		    tabAlarm.Controls.Add(doAlarm);
		    // AO models accept AO type codes 0 to 5.
		    if ((ID == "XV310") || (ID == "XV307") || (ID == "XV303"))  {
				hasAO = true;
				supportAoChannelTypeCode = new byte[6];
				for (byte i = 0; i < 6; i++)		supportAoChannelTypeCode[i] = i;
			    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode, supportAoChannelTypeCode);
			    tbAO.Controls.Add(ao);
			}
	    }
	    else if (ID.IndexOf("7012") >= 0)
	    {
		    // 7012 uses one type code for the whole module (codes 8 to 13). Its controls are
		    // placed on tab pages by index, so the indexes reflect the tabs left after the
		    // removals at the top of this method.
		    supportDelay = false;
		    supportModuleTypeCode = true;
		    supportChannelTypeCode = new byte[6];
		    for (byte i = 8; i <= 13; i++)		supportChannelTypeCode[i-8] = i;
		    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		    tbConfiguration.Controls.Add(ioConfig);
		    ai = new AICtrl(gIO, OfflineFlag, false, supportChannelTypeCode, useChannelTypeCode);
		    tbAI.Controls.Add(ai);
		    useChannelTypeCode = new byte[1];
		    useChannelTypeCode[0] = 8; // For Bipolar color use
		    aiAlarm  = new aiAlarmCtrl(gIO, OfflineFlag, useChannelTypeCode);
		    aiAlarm.Location = new System.Drawing.Point(ai.Left + ai.Width, 0);
		    tabAI.TabPages[1].Controls.Add(aiAlarm);

		    doAlarm = new DOAlarmCtrl(gIO, OfflineFlag, 1);
		    doAlarm.Location = new System.Drawing.Point(ai.Left, aiAlarm.Top + aiAlarm.Height);
		    tabAI.TabPages[1].Controls.Add(doAlarm);
		    hasDI = true;
		    di = new DICtrl(gIO, OfflineFlag);
		    di.Location = new System.Drawing.Point(ai.Left, 0 + doAlarm.Height + doAlarm.Top  + 10);
		    tbDI.Controls.Add(di);
		    hasDILatch = false;
		    hasCnt = true;
		    diCnt = new DICntCtrl(gIO, OfflineFlag, false);
		    tbDI.Controls.Add(diCnt);
		    diCnt.Location = new System.Drawing.Point(di.Left + di.Width + 10, di.Top);
		    led = new LEDCtrl(gIO, OfflineFlag);
		    led.Location = new System.Drawing.Point(di.Left, di.Top + di.Height + 10);
		    tbAI.Controls.Add(led);
		    // Creates wdt with multiTypeCode cleared, so the module-wide type code combo stays
		    // visible and LoadConfig selects from it.
		    ConfigTypeWDT( false,true);
		    tabAI.TabPages[2].Controls.Add(wdt);
		    // Combo entries are built as a bracketed two-digit hex code followed by a label;
		    // LoadConfig and btnSetting_Click parse the code back with Substring(1, 2) in base 16,
		    // so this layout must be kept.
		    for (int i = 8; i <= 13; i++)		cboTypeCode.Items.Add( "[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
	    }
	    else if ( ID.IndexOf("tAD") >= 0 && ID != "tAD4P2C2" && ID != "tAD2")		// tAD 4I
	    {
		    supportModuleTypeCode = true;
		    if (ID == "tAD5")
		    {
			    supportChannelTypeCode = new byte[4];
			    supportChannelTypeCode[0] = 5;
			    supportChannelTypeCode[1] = 8;
			    supportChannelTypeCode[2] = 9;
			    supportChannelTypeCode[3] = 10;
			    cboTypeCode.Items.Add( "[" + Utility.Hex(5, 2) + "] " + Var.gsRangeCode[5]);
			    cboTypeCode.Items.Add( "[" + Utility.Hex(8, 2) + "] " + Var.gsRangeCode[8]);
			    cboTypeCode.Items.Add( "[" + Utility.Hex(9, 2) + "] " + Var.gsRangeCode[9]);
			    cboTypeCode.Items.Add( "[" + Utility.Hex(10, 2) + "] " + Var.gsRangeCode[10]);

		    }
		    else if (ID == "tAD5C")
		    {
			    supportChannelTypeCode = new byte[3];
			    supportChannelTypeCode[0] = 7;
			    supportChannelTypeCode[1] = 13;
			    supportChannelTypeCode[2] = 26;
			    cboTypeCode.Items.Add( "[" + Utility.Hex(7, 2) + "] " + Var.gsRangeCode[7]);
			    cboTypeCode.Items.Add( "[" + Utility.Hex(13, 2) + "] " + Var.gsRangeCode[13]);
			    cboTypeCode.Items.Add( "[" + Utility.Hex(26, 2) + "] " + Var.gsRangeCode[26]);
		    }

		    else if (ID == "tAD8")
		    {
			    supportChannelTypeCode = new byte[5];
			    supportChannelTypeCode[0] = 5;
			    supportChannelTypeCode[1] = 8;
			    supportChannelTypeCode[2] = 9;
			    supportChannelTypeCode[3] = 10;
			    supportChannelTypeCode[4] = 11;
			    cboTypeCode.Items.Add( "[" + Utility.Hex(5, 2) + "] " + Var.gsRangeCode[5]);
			    cboTypeCode.Items.Add( "[" + Utility.Hex(8, 2) + "] " + Var.gsRangeCode[8]);
			    cboTypeCode.Items.Add( "[" + Utility.Hex(9, 2) + "] " + Var.gsRangeCode[9]);
			    cboTypeCode.Items.Add( "[" + Utility.Hex(10, 2) + "] " + Var.gsRangeCode[10]);
			    cboTypeCode.Items.Add( "[" + Utility.Hex(11, 2) + "] " + Var.gsRangeCode[11]);
		    }
		    else if (ID == "tAD8C")
		    {
			    supportChannelTypeCode = new byte[3];
			    supportChannelTypeCode[0] = 7;
			    supportChannelTypeCode[1] = 13;
			    supportChannelTypeCode[2] = 26;
			    cboTypeCode.Items.Add( "[" + Utility.Hex(7, 2) + "] " + Var.gsRangeCode[7]);
			    cboTypeCode.Items.Add( "[" + Utility.Hex(13, 2) + "] " + Var.gsRangeCode[13]);
			    cboTypeCode.Items.Add( "[" + Utility.Hex(26, 2) + "] " + Var.gsRangeCode[26]);
		    }


		    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		    tbConfiguration.Controls.Add(ioConfig);
		    ai = new AICtrl(gIO, OfflineFlag, false, supportChannelTypeCode, useChannelTypeCode);
		    tbAI.Controls.Add(ai);
		    ConfigTypeWDT( false,false);
		    useChannelTypeCode = new byte[AICh];
	    }
	    else if (ID.IndexOf("17mC16") >= 0)		// 17mC16
	    {
		    supportParity   = true;
		    supportDelay    = true;
		    supportModbusEngineer = true;
		    supportModuleTypeCode = false;
		    cboInputFilter.Visible = false;
		    lbFilter.Visible = false;
		    supportChannelTypeCode = new byte[3];
		    supportChannelTypeCode[0] = 7;
		    supportChannelTypeCode[1] = 13;
		    supportChannelTypeCode[2] = 26;
		    cboTypeCode.Items.Add( "[" + Utility.Hex(7, 2) + "] " + Var.gsRangeCode[7]);
		    cboTypeCode.Items.Add( "[" + Utility.Hex(13, 2) + "] " + Var.gsRangeCode[13]);
		    cboTypeCode.Items.Add( "[" + Utility.Hex(26, 2) + "] " + Var.gsRangeCode[26]);
		    multiTypeCode = true;
		    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		    // Called before ioConfig is added but after it is created; it hides the type code
		    // combo even though items were just added to it.
		    ConfigTypeWDT(true, false);
		    tbConfiguration.Controls.Add(ioConfig);
		    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
		    tbAI.Controls.Add(ai);
		    log = new logCtrl(gIO, OfflineFlag);
		    tbLogger.Controls.Add(log);
	    }
	    else // other product
	    {
		    // 7017R from firmware 0xB309 offers codes 7 to 13 and 26 per channel, plus an extra
		    // 0xFF combo entry that is not in the supported list. The combo stays visible because
		    // ConfigTypeWDT exempts 7017R.
		    if ((firmware >= 0xB309 && ID == "7017R"))		// 7017R & 0xB309
		    {
			    supportModuleTypeCode = false; 
			    supportChannelTypeCode = new byte[8];
			    for (byte i = 7; i <= 13; i++)		
			    {
				    supportChannelTypeCode[i-7] = i;
				    cboTypeCode.Items.Add( "[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
			    }
			    supportChannelTypeCode[7] = 26;
			    cboTypeCode.Items.Add( "[" + Utility.Hex(26, 2) + "] " + Var.gsRangeCode[26]);
			    cboTypeCode.Items.Add( "[" + Utility.Hex(0xff, 2) + "] " + Var.gsRangeCode[0xff]);
			    // Passing hasWDT keeps its current value, false unless an earlier step set it.
			    ConfigTypeWDT( true, hasWDT);
			    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
			    tbAI.Controls.Add(ai);
		    }
		    else if (ID.IndexOf("7017RM") >= 0)
		    {
			    supportModuleTypeCode = false; 
			    supportChannelTypeCode = new byte[5];
			    for (byte i = 8; i <= 12; i++)		
			    {
				    supportChannelTypeCode[i-8] = i;
				    // 7017RM labels its codes 8 to 12 from the RMS range table instead of the
				    // general one.
				    cboTypeCode.Items.Add( "[" + Utility.Hex(i, 2) + "] " + Var.gRMSRangeCode[i]);
			    }
			    cboTypeCode.Items.Add( "[" + Utility.Hex(0xff, 2) + "] " + Var.gsRangeCode[0xff]);
			    ConfigTypeWDT( true, hasWDT);
			    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
			    tbAI.Controls.Add(ai);
		    }

		    else		// Base Module
		    {
			    supportModuleTypeCode = true;		
			    if (ID.IndexOf("C") >= 0)   // For 017C
			    {
				    // Three codes are offered when the firmware is at least 0xB202 or reads as 0;
				    // only a nonzero firmware below 0xB202 gets the single code 13.
				    if (!((firmware < 0xb202) && (firmware != 0)))
				    {
					    supportChannelTypeCode = new byte[3];
					    supportChannelTypeCode[0] = 7;
					    supportChannelTypeCode[1] = 13;
					    supportChannelTypeCode[2] = 26;
                        cboTypeCode.Items.Add("[" + Utility.Hex(7, 2) + "] " + Var.gsRangeCode[7]);
                        cboTypeCode.Items.Add("[" + Utility.Hex(13, 2) + "] " + Var.gsRangeCode[13]);
                        cboTypeCode.Items.Add("[" + Utility.Hex(26, 2) + "] " + Var.gsRangeCode[26]);
				    }
				    else
				    {
					    supportChannelTypeCode = new byte[1];
					    supportChannelTypeCode[0] = 13;
					    cboTypeCode.Items.Add( "[" + Utility.Hex(13, 2) + "] " + Var.gsRangeCode[13]);
				    }
			    }
			    else if (ID.IndexOf("ML") >= 0 || ID.IndexOf("E5") >= 0)   // For 017ML & 017EN
			    {
				    // Same pattern with threshold 0xB108: a firmware of 0 counts as recent and
				    // gets codes 8 and 27, while older firmware gets 27 and 28.
				    if (!((firmware < 0xB108) && (firmware != 0)))
				    {
					    supportChannelTypeCode = new byte[2];
					    supportChannelTypeCode[0] = 8;
					    supportChannelTypeCode[1] = 27;
					    cboTypeCode.Items.Add( "[" + Utility.Hex(8, 2) + "] " + Var.gsRangeCode[8]);
					    cboTypeCode.Items.Add( "[" + Utility.Hex(27, 2) + "] " + Var.gsRangeCode[27]);
				    }
				    else
				    {
					    supportChannelTypeCode = new byte[2];
					    supportChannelTypeCode[0] = 27;
					    supportChannelTypeCode[1] = 28;
					    for (byte i = 27; i <= 28; i++)		cboTypeCode.Items.Add( "[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
				    }
			    }
			    else if (ID.IndexOf("A5") >= 0)   // For 017A5
			    {
				    supportChannelTypeCode = new byte[2];
				    supportChannelTypeCode[0] = 27;
				    supportChannelTypeCode[1] = 28;
				    for (byte i = 27; i <= 28; i++)		cboTypeCode.Items.Add( "[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
			    }
			    else		// All Base Module
			    {
				    if ((ID == "7017" && firmware >= 0xF300) || (ID == "87017R" && firmware >= 0xF300))
				    {
					    // Writes into the shared Var tables, so the new label and the 0 to 5.5
					    // limits for code 29 apply to every later reader in the process, not only
					    // to this form.
					    Var.gsRangeCode[29] = "0 ~ 5.5V[FFFFh]";
					    Var.gTypeMax[29] = 5.5F;
					    Var.gTypeMin[29] = 0.0F;
					    supportDelay    = false;						
					    supportChannelTypeCode = new byte[9];
					    for (byte i = 7; i <= 13; i++)
					    {
						    supportChannelTypeCode[i-7] = i;
						    cboTypeCode.Items.Add( "[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
					    }
					    supportChannelTypeCode[7] = 26;
					    // 0x1d is 29, the table entry changed just above.
					    supportChannelTypeCode[8] = 0x1d;
					    cboTypeCode.Items.Add( "[" + Utility.Hex(26, 2) + "] " + Var.gsRangeCode[26]);
					    cboTypeCode.Items.Add( "[" + Utility.Hex(29, 2) + "] " + Var.gsRangeCode[29]);
				    }
				    else
				    {
					    if (ID == "87017R" && firmware < 0xf000 && firmware >= 0xb202 ) 
					    {
						    supportChannelTypeCode = new byte[8];
						    for (byte i = 7; i <= 13; i++)
						    {
							    supportChannelTypeCode[i-7] = i;
							    cboTypeCode.Items.Add( "[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
						    }
						    supportChannelTypeCode[7] = 26;
						    cboTypeCode.Items.Add( "[" + Utility.Hex(26, 2) + "] " + Var.gsRangeCode[26]);
					    }
					    else if (firmware >= 0xb202)
					    {
						    supportChannelTypeCode = new byte[8];
						    for (byte i = 7; i <= 13; i++)
						    {
							    supportChannelTypeCode[i-7] = i;
							    cboTypeCode.Items.Add( "[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
						    }
						    supportChannelTypeCode[7] = 26;
						    cboTypeCode.Items.Add( "[" + Utility.Hex(26, 2) + "] " + Var.gsRangeCode[26]);
					    }	
					    else
					    {
						    // Firmware below 0xB202 offers only codes 8 to 13.
						    supportChannelTypeCode = new byte[6]; 
						    for (byte i = 8; i <= 13; i++)		supportChannelTypeCode[i-8] = i;
						    for (byte i = 8; i <= 13; i++)		cboTypeCode.Items.Add( "[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
					    }
					    // LoadConfig reads bit 4 of the format byte into this checkbox under the
					    // same ID and firmware condition.
					    if ((ID == "7017" && firmware >= 0xC104))  ckSoftWDT.Visible = true;
				    }
			    }
			    ConfigTypeWDT( false,false);
			    ai = new AICtrl(gIO, OfflineFlag, false, supportChannelTypeCode, useChannelTypeCode);
			    tbAI.Controls.Add(ai);
		    }
		    // The R and RM models use per-channel codes, but ioConfig is still told they support a
		    // module type code.
		    if (ID == "7017R" || ID.IndexOf("7017RM") >= 0) supportModuleTypeCode = true;
		    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
		    tbConfiguration.Controls.Add(ioConfig);
		    useChannelTypeCode = new byte[AICh];
        }
	    //Get format as protocol ready
		if (gIO.useProtocol == 0)
		{
			cboDataFormat.Items.Clear();
			for (int i = 0; i < 3; i++)
			{
				cboDataFormat.Items.Add(Var.formatString[i]);
			}
		}
		else 
		{
			if 	(!(Firmware < 0xb209 && 
				 ID != "7002" && ID != "7003" && ID != "87002" && ID != "2002" && ID != "7017HL" && ID.IndexOf("tAD") < 0 && ID.Substring(0,2) != "XV" 
				 && ID.IndexOf("ZT") < 0 && ID.IndexOf("17mC") < 0 )) 
			{
			    cboDataFormat.Items.Clear();
				supportModbusEngineer = true;
				cboDataFormat.Items.Add(Var.formatString[2]);
				cboDataFormat.Items.Add(Var.formatString[0]);
			}
			else 
			{
			    cboDataFormat.Items.Clear();
				cboDataFormat.Items.Add(Var.formatString[2]);
			}
		}
    }
    //For All Module
    if (gIO.ifDebug == 0)
    {
	    removeTab(tbEvent);
    }
    
    //For Remote
    if (gIO.module.autoConfig && !gIO.isOffline)
    {
	    this.cboFastMode.Enabled = false;
	    this.cboDataFormat.Enabled = false;
	    this.cboTypeCode.Enabled = false;
	    this.cboDataFormat.Enabled = false;
	    this.btnSetting.Enabled = false;
	    this.ckSoftWDT.Enabled = false;
	    this.cboInputFilter.Enabled = false;
    }
}

		/// <summary>
		/// Finds the page by Name and removes it at that position. The page is expected to still be
		/// in tabAI when this is called.
		/// </summary>
		private void removeTab(TabPage tb)
		{
			int pos = 0;
			foreach (TabPage tbSub in tabAI.TabPages)
			{
				if (tbSub.Name == tb.Name)		break;
				pos++;
			}
			tabAI.TabPages.RemoveAt(pos);
		}

		/// <summary>
		/// Shown only while activated is true, that is after the first activation and before
		/// closing begins.
		/// </summary>
		private void OnExceptionMessage(string exceptionSource, string msg)
		{
			if (activated)
			{
				System.Windows.Forms.MessageBox.Show(exceptionSource, msg);
			}
		}

		// OnConfigEvent為由ConfigEvent中的ConfigEventHandler觸發來的，而OnExceptionMessage為由ExceptionEvent中的ExceptionHandler觸發來的
		// 所以當exception發生的時候會觸發OnExceptionMessage，而當collect configuration data的時候會產生ConfigEvent，
		// 在其中會有error 發生訊息，及status information顯示
		private void OnConfigEvent(int grade, string title, string message)
		{
			// Ignored until the first Activated event; the DoEvents call at the end keeps the
			// window painting while configuration traffic runs.
			if (frmActivated)
			{
				switch (grade)
				{
					// Grades 0 and 4 both update the status bar, but only grade 0 is added to the
					// event list, and only when Log All Commands is checked.
					case 0:		// status information
					case 4:
						if (ckLogOption.Checked) 
						{
						    if (grade == 0) lstEvent.Items.Add(title + "==>" + message);
						}
						statusBar.Text = title + "==>" + message;
						// For per-channel 7017R and 7017RM modules, any colon-separated part of
						// the title longer than four characters that starts with GET and contains
						// INPUT_RANGE reloads the configuration. For example, a title with the
						// part "GET_INPUT_RANGE" triggers a reload.
						if ((ID == "7017R" && Firmware >= 0xB309) || ID.IndexOf("7017RM") >= 0 ) 
						{
						    byte TT = 0;
						    byte FF = 0;
						    string[] lst = title.Split(':');
						    for (int i = 0; i < lst.Length; i++)
						    {
							    if (lst[i].Length > 4)
							    {
								    if ((lst[i].Substring(0, 3) == "GET") && lst[i].IndexOf("INPUT_RANGE") >= 0)
								    {
									    ioConfig.GetConfig(ref TT, ref FF);
									    LoadConfig(gIO);
								    }
							    }
						    }
						}
						break;
					case 1:
						MessageBox.Show(message, title);
						lstEvent.Items.Add(title + "==>" + message);
						break;
					// Grade 2 shows the communication configuration notice, then stops the monitor
					// loop and closes the form.
					case 2:
						if (ckLogOption.Checked) lstEvent.Items.Add(title + "==>" + message);
						MessageBox.Show(Var.communicationConfigInfo, message);
						runFlag = false;
						Close();
						break;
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
		#endregion

		/// <summary>
		/// Copies gIO's type code and format byte into the controls. Assigning SelectedIndex raises
		/// the change handlers, which write back only once frmActivated and activated are set;
		/// cboTypeCode's handler has no such check and acts on its own whenever gIO.isRemote is
		/// set.
		/// </summary>
		private void LoadConfig(CIO io)
		{
		bool sel = false;
		gIO = io;
		int Protocol = 0;
		// A remote configuration uses the protocol the user wants to set instead of the one in
		// use.
		if (gIO.isRemote) Protocol = gIO.wantSetProtocol; else Protocol = gIO.useProtocol;
		if (gIO.module.ID.IndexOf("7H17") >= 0) return;
			if (Protocol < 1)
			{
				// Format bits: 0 to 1 hold the data format, bit 5 fast mode, bit 7 the 50/60 Hz
				// filter and bit 4 the soft watchdog. For example, FF = 0xA2 under protocol 0
				// selects format 2, fast mode 1 and filter 1.
				cboDataFormat.SelectedIndex = gIO.FF & 3;
			}
			else 
			{
				// Under a non-zero protocol the combo lists format 2 first, so a format of 0 is
				// index 1 and anything else is index 0.
				if ((gIO.FF & 3) == 0) cboDataFormat.SelectedIndex = 1; else cboDataFormat.SelectedIndex = 0;
			}
			useDataFormat = (short)(gIO.FF & 3);
			cboFastMode.SelectedIndex = (gIO.FF & 0x20)>>5;
			if (ID != "87002" && ID != "tAD4P2C2" && ID != "XV308" && ID != "XV310")	cboInputFilter.SelectedIndex = (gIO.FF >>7) & 0x01;
			if (ID == "7017" && Firmware >= 0xC104) 
			{
				if ((gIO.FF & 0x10) > 0) 
				    ckSoftWDT.Checked  = true; 
				else 
				    ckSoftWDT.Checked = false;
			}
			// The module-wide type code is matched only for modules that use one, and for 7017R
			// and 7017RM.
			if (!(multiTypeCode && ID != "7017R" && ID.IndexOf("7017RM") < 0))
			{
				for (int i = 0; i < cboTypeCode.Items.Count; i++)
				{
					string str = (string) cboTypeCode.Items[i];
					byte bTT = System.Convert.ToByte(str.Substring(1, 2), 16);
					if (bTT == gIO.TT)
					{
						useChannelTypeCode[0] = (byte)gIO.TT;
						cboTypeCode.SelectedIndex = i;
						sel = true;
					}
				}
				if (gIO.isOffline)
				{
					// Offline with type 0xFF, the first combo entry is selected and its code is
					// written back into gIO.TT, so an unset type becomes a real one.
					if (gIO.TT == 0xff)
					{
						cboTypeCode.SelectedIndex = 0;
						gIO.TT = System.Convert.ToByte(cboTypeCode.Text.Substring(1, 2), 16);
						sel = true;
					}
				}
				// Shown when no combo entry matched gIO.TT, for example a code the model does not
				// list.
				if (!sel) MessageBox.Show(gIO.module.ID + "has not type " + string.Format("{0:X2}h", gIO.TT), "Error");
			}
		}
		#region Property For Control Use
		/// <summary>
		/// Converted by Utility.ToFirmware from the module's stored firmware; compared with
		/// four-hex-digit thresholds such as 0xB309 throughout, and shown as X4 hex in the title.
		/// </summary>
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

		public short AICh
		{
			get
			{
				return gIO.module.aiCh;
			}
		}

		/// <summary>
		/// Thin read-only views of the shared module object for the controls and callers.
		/// </summary>
		public short CommunicationInterface
		{
			get
			{
				return gIO.useInterface;
			}
		}

		public short Comport
		{
			get
			{
				return gIO.usePort;
			}
		}	
		#endregion

		/// <summary>
		/// Runs before Activated, so the SelectedIndex changes made by LoadConfig here do not write
		/// to the module.
		/// </summary>
		private void frmAI_VC_Load(object sender, System.EventArgs e)
		{
			// Load Configuraation..................
			try{
				tabAI.SelectedIndex = 0;			// Default Vide
				//Remote Mode
				if ((gIO.isRemote || gIO.slotLocate >= 0) && !gIO.module.ru87K)
				{
	                if (gIO.isRemote)
	                {
						tbConfiguration.Controls.Remove(btnSetting);
						this.Controls.Add(btnSetting);
						btnSetting.Location = new Point(btnExit.Left + btnExit.Width + 10, btnExit.Top);
						btnSetting.Text = "Write Configurations to I/O Module";
						iniCtrl = new iniComment(gIO);
						Controls.Add(iniCtrl);
						iniCtrl.Location = new Point(btnSetting.Left + btnSetting.Width + 10, btnSetting.Top);
						iniCtrl.Height = btnSetting.Height + 10;
	                }
	                else
	                {
						btnSetting.Location = new Point(tbConfiguration.Width - btnSetting.Width - 30, tbConfiguration.Bottom - btnSetting.Height - 30);
						iniCtrl = new iniComment(gIO);
						Controls.Add(iniCtrl);
						iniCtrl.Location = new Point(btnExit.Left + btnExit.Width + 20, btnExit.Top);
						iniCtrl.btnSaveAs.Height = btnExit.Height;
	                }
				}
				else		// 本機及遠端都可以設定, 但RU87K 必需模組有設定才能顯示
				{
					btnSetting.Location = new Point(tbConfiguration.Width - btnSetting.Width - 30, tbConfiguration.Bottom - btnSetting.Height - 30);
				}
				if (gIO.module.autoConfig && !gIO.isOffline)
				{
					this.btnSetting.Enabled = false;
				}
				activated = false;
				// 7017HL reuses the filter combo as a fast/normal selector for channels 4 to 7,
				// while the fast mode combo covers channels 0 to 3.
				if (ID == "7017HL")
				{
					lbFilter.Text = "Mode CH:4~7";
					cboInputFilter.Items.Clear();
					cboInputFilter.Items.Add("Normal Mode");
					cboInputFilter.Items.Add("Fast Mode");
					lbFastMode.Text = "Mode Ch:0~3";
				}
				// Reads the type code and format byte from the module first; LoadConfig then shows
				// them.
				ioConfig.GetConfig(ref useTT, ref useFF);
				LoadConfig(gIO);

				if (gIO.isRemote) 
				{
					// The title shows the module ID with its firmware in hex, and marks offline
					// work, for example "7017R Firmware[B309]".
					this.Text = ID + " Firmware[" + Firmware.ToString("X4") + "] [Offline Configuration]";
				}
				else
				{
				    if (gIO.isOffline && !gIO.isRemote)  this.Text = ID  + " [Offline Configuration]";
				    else this.Text = ID + " Firmware[" + Firmware.ToString("X4") + "]";
				}
				LoadVer();
				System.Threading.Thread.Sleep(100);
			} catch (Exception ex){  EventCenter.Raise(ex.Message, "Exception at Form Load"); }
		}

		#region LoadVer
		/// <summary>
		/// Lists the version of each loaded library in the About tab; the has* flags and null
		/// checks decide which child control versions are added.
		/// </summary>
		private void LoadVer()
		{
			lstAbout.Items.Add(assemName + ".dll Version :" + assemVer);
			lstAbout.Items.Add(IOModule.assemName + ".dll Version :" + IOModule.assemVer);
			lstAbout.Items.Add(Utility.assemName + ".dll Version :" + Utility.assemVer);
			lstAbout.Items.Add(Protocol.assemName + ".dll Version :" + Protocol.assemVer);
			lstAbout.Items.Add(ioConfig.assemName + ".dll Version :" +  ioConfig.assemVer);
			if (hasAI)	lstAbout.Items.Add(ai.assemName + ".dll Version :" +  ai.assemVer);
			if (hasWDT)
			{
				lstAbout.Items.Add(aiAlarm.assemName + ".dll Version :" + aiAlarm.assemVer);
				lstAbout.Items.Add(wdt.assemName + ".dll Version :" + wdt.assemVer);
				lstAbout.Items.Add(doAlarm.assemName + ".dll Version :" + doAlarm.assemVer);
			}
			if (hasAO)	lstAbout.Items.Add(ao.assemName + ".dll Version :" +  ao.assemVer);
			if (hasDI)
			{
				lstAbout.Items.Add(di.assemName + ".dll Version :" +  di.assemVer);
				if (hasCnt)      lstAbout.Items.Add(diCnt.assemName + ".dll Version :" + diCnt.assemVer);
				if (hasDILatch)  lstAbout.Items.Add(diLatch.assemName + ".dll Version :" + diLatch.assemVer);
			}
			// The LED control exists only for modules from the 7012 branch, hence the null check
			// together with the ID test.
			if (gIO.module.ID.Substring(ID.Length-1, 1) == "D" && ID != "87017D" && led != null) lstAbout.Items.Add(led.assemName + ".dll Version :" + led.assemVer);
			if (gIO.isRemote)	lstAbout.Items.Add(iniCtrl.assemName + ".dll Version :" + iniCtrl.assemVer);
		}
		#endregion
		/// <summary>
		/// Records whether type codes are per channel and whether a watchdog is present, hides the
		/// module-wide type code controls for per-channel modules other than 7017R and 7017RM, and
		/// creates wdt when asked. The caller still has to add wdt to a tab.
		/// </summary>
		private void ConfigTypeWDT(bool multitype, bool ifWdt)
		{
            multiTypeCode = multitype;
			hasWDT = ifWdt;
			if (multitype && ID != "7017R" && ID.IndexOf("7017RM") < 0)
			{
				cboTypeCode.Visible = false;
				lbTypeCode.Visible = false;
			}
			if (ifWdt)
			{
				wdt = new WDTCtrl(gIO, OfflineFlag);
			}
		}
		
		/// <summary>
		/// Polling loop started from the first timer tick on the UI thread. Each pass refreshes the
		/// dip switches, AI, watchdog, DO alarms, DI, D-Sub state, AO and logger, with
		/// Application.DoEvents letting button and combo events run between passes. step records
		/// the last stage reached, so an exception message names where it happened.
		/// </summary>
		private void RunMonitor()
		{
			int step = 0;
			byte sTT = 0;
			byte sFF = 0;
			short[] outBit;
			// Zeroed on the first pass; later passes feed the DO control with the alarm bits
			// worked out by aiAlarm at the end of the pass before.
			outBit = new short[DOCh];
			while (runFlag)
			{
				try{
	                if (hasDipSW)
	                {
						step = 0;
						// Fills dipArray and the hardware values by reference from the switch
						// positions.
						dipSW.UpdateDipSwich(dipArray, ref hardwareAddress, ref hardwareConfig, ref hardwareFormat, ref hardwareTypeCode, ref preSoftwareFlag);
						step = 1;
						// For IDs starting with "Z" or "LC", the module's software configuration
						// switch overrides the dip switch: hardwareConfig becomes its inverse.
						if (gIO.module.ID.Substring(0,1) == "Z" || gIO.module.ID.Substring(0,2) == "LC")	{
							step = 4;
							enableSoftwareConfig = ioConfig.UpdateZTSoftwareConfig(dipArray);
							if (enableSoftwareConfig != preSoftwareFlag) 
							{
								preSoftwareFlag = enableSoftwareConfig;
							}
							hardwareConfig = !enableSoftwareConfig;
						}
						if (hardwareConfig)
						{
							// In hardware mode the format byte comes from the switches, and the
							// format combo shows it with the same index mapping as LoadConfig.
							gIO.FF = (byte)hardwareFormat;
							if (gIO.useProtocol < 1)
							{
								cboDataFormat.SelectedIndex = gIO.FF & 3;
							}
							else 
							{
								if ((gIO.FF & 3) == 0) cboDataFormat.SelectedIndex = 1; else cboDataFormat.SelectedIndex = 0;
							}
						}
						else
						{
							// In software mode the type code and format byte are read from the
							// module and stored in gIO before the combo is updated.
							if (preSoftwareFlag)
							{
								step = 2;
								ioConfig.GetConfig(ref sTT, ref sFF);
								step = 3;
								gIO.TT = sTT; 
								gIO.FF = sFF;
								if (gIO.useProtocol < 1)
								{
									cboDataFormat.SelectedIndex = gIO.FF & 3;
								}
								else 
								{
									if ((gIO.FF & 3) == 0) cboDataFormat.SelectedIndex = 1; else cboDataFormat.SelectedIndex = 0;
								}
							}
						}
						if (AICh > 0)
						{
							useDataFormat = (short)(gIO.FF & 3);
							step = 4;
							// The format combo is locked while the dip switches decide the format.
							if (hardwareConfig) cboDataFormat.Enabled = false; else cboDataFormat.Enabled = true;
							ai.UpdateZTDipswitchConfig(false, hardwareAddress, hardwareConfig, hardwareTypeCode, preSoftwareFlag);
							step = 5;
						}						
	                }
                    step = 3;
					if (hasAI)
					{
						// Returns the current per-channel type codes, which the alarm update later
						// in this pass also uses.
						useChannelTypeCode = ai.UpdateAI();
						if ((ID == "7017R" && Firmware >= 0xB309) || ID.IndexOf("7017RM") >= 0 )  // 7017R only                
						{
							bool diff = false;
							byte useTT2 = useChannelTypeCode[0];
							// Compares every channel's code with channel 0. For example, 8
							// channels all at 0x0D with gIO.TT at 0xFF reloads via the second
							// test; one channel at 0x08 with gIO.TT at 0x0D reloads via the first.
							for (int i = 1; i < gIO.module.aiCh; i++)
							{
								if ( useChannelTypeCode[i] != useTT2)
								{
									diff = true;
									break;									
								}
							}
							if (diff && gIO.TT != 0xff) // && just Change Type Code
							{
								ioConfig.GetConfig(ref sTT, ref sFF);
								diff = false;
								LoadConfig(gIO);
							}
							if (!diff && gIO.TT == 0xff) // Match User Define value 
							{
								ioConfig.GetConfig(ref sTT, ref sFF);
								LoadConfig(gIO);
							}
						}
					}
					if (hasWDT)
					{
						step = 0;
						wdt.UpdateWDT();
					}
					if (gIO.module.doCh > 0)
					{
						step = 1;
						doAlarm.UpdateAlarmDO(outBit);
						// XV modules have no AI alarm control, so outBit stays all zeros for them.
						if (ID.Substring(0,2) != "XV")
						{
							step = 2;
							outBit = aiAlarm.UpdateUseTypeCode(useChannelTypeCode);
						}
					}
					// Short pause between passes so the loop does not run flat out.
					System.Threading.Thread.Sleep(5);
					if (hasDI)
					{
						short newDI, hiDI, lowDI;
						newDI = 0;hiDI = 0;lowDI = 0;
						step = 4;
						di.UpdateAlarmDIO(ref newDI, ref hiDI, ref lowDI);
						step = 5;
						if (hasDILatch) diLatch.UpdateDILatch();
						step = 6;
						if (hasCnt)	diCnt.UpdateCnt();
					}
					step = 7;
					if (hasDSub)	GetDSubStatus();
					if (hasAO)
					{
							useAoChannelTypeCode = ao.UpdateAO();
					}
					if (ID == "7017mC16") log.UpdateLogStatus();
					// Pumps window messages so Exit, Closing and the setting handlers can run;
					// they stop the loop by clearing runFlag.
					Application.DoEvents();
				} catch(Exception e){ MessageBox.Show(e.Message, "RunMonitor Exception happened at Step " + step);  runFlag = false;	}
			}
			// The EventCenter handlers stay attached until the loop ends, so events keep reaching
			// this form during the whole monitoring session.
			loopEnded = true;
			EventCenter.doConfigEvent -= new EventCenter.ConfigEventHandler(OnConfigEvent);
			EventCenter.ExceptionEvent -= new EventCenter.ExceptionHandler(OnExceptionMessage);
			EventCenter.ProtocolChangedEvent -= new EventCenter.ProtocolChangedHandler(OnProtocolChanged);
		}
		
		#region Event Procedure

		/// <summary>
		/// Combo index 0 or 1 becomes bit 7 of the format byte (60 Hz or 50 Hz, or the channel 4 to
		/// 7 mode for 7017HL).
		/// </summary>
		private void cboInputFilter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (frmActivated && activated)
			{
				byte inputFilter = (byte) cboInputFilter.SelectedIndex;
				ioConfig.SetFFBit(7, inputFilter);
			}
		}

		/// <summary>
		/// Combo index 0 or 1 becomes bit 5 of the format byte.
		/// </summary>
		private void cboFastMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (frmActivated && activated)
			{
				byte fastMode = (byte) cboFastMode.SelectedIndex;
				ioConfig.SetFFBit(5, fastMode);
			}
		}
		/// <summary>
		/// Maps the combo index to a two-bit data format and writes it as bits 0 and 1. With a
		/// non-zero protocol, index 0 means format 2 (bit 0 = 0, bit 1 = 1) and index 1 means
		/// format 0; with protocol 0 the index is the format itself.
		/// </summary>
		private void cboDataFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			byte dataFormat;
			if (frmActivated && activated)
			{
			    dataFormat = 0;
			    if (gIO.isRemote)
			    {
			        if (gIO.wantSetProtocol > 0) 
			        {
			            switch(cboDataFormat.SelectedIndex)
			            {
			                case 0: dataFormat = 2; break;
                            case 1: dataFormat = 0; break; 
			            }
			        }
			        else dataFormat = (byte) cboDataFormat.SelectedIndex;
			        switch(dataFormat)
				    {
				        case 0: case 1:
					        ioConfig.SetFFBit(0, dataFormat);
					        ioConfig.SetFFBit(1, 0);
					        break;
				        case 2:
					        ioConfig.SetFFBit(0, 0);
					        ioConfig.SetFFBit(1, 1);
					        break;
				        // Format 3 sets both bits; only the remote path handles it, and the local
				        // path leaves the bits unchanged for that value.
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
					    switch(cboDataFormat.SelectedIndex)
					    {
					        case 0: dataFormat = 2; break;
					        case 1: dataFormat = 0; break;
					    }
                    }
                    else dataFormat = (byte) cboDataFormat.SelectedIndex;

					switch(dataFormat)
					{
						case 0:
						case 1:
							ioConfig.SetFFBit(0, dataFormat);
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
		/// Remote configurations are written through the ini comment control. Local ones take the
		/// selected type code unless it is per channel, send it with the format byte through
		/// UpdateModuleConfig, and close the form if that returns nonzero.
		/// </summary>
		private void btnSetting_Click(object sender, System.EventArgs e)
		{
			byte newTT = 0;
			short retVal = 0;
			if (gIO.isRemote)
				iniCtrl.ToRemote();
			else
			{
				if (gIO.module.ID.IndexOf("7H17") < 0)
				{
					if (!(multiTypeCode && ID != "7017R" && ID.IndexOf("7017RM") < 0))
					{
						// Parses the hex code back from the bracketed combo entry; for example, an
						// entry starting "[0D]" gives 13.
						string str = (string)cboTypeCode.Items[cboTypeCode.SelectedIndex];
						newTT = System.Convert.ToByte(str.Substring(1, 2), 16);
					}
				}
				retVal = ioConfig.UpdateModuleConfig(newTT);
				if (retVal != 0)
				{
					runFlag = false;
					Close();
				}
				else
				{
					if ((Firmware >= 0xB309 && ID == "7017R") || ID.IndexOf("7017RM") >= 0 )  // 7017R & 0xB309
					{
						// For per-channel 7017R and 7017RM modules, a concrete code is copied into
						// every channel slot; 0xFF leaves the channel codes alone.
						if (newTT != 0xff)
						{
							short i2 = 0;
							for (; i2 < AICh; i2++)
							{
								ai.GetChTypeCode(i2);
								useChannelTypeCode[i2] = newTT;  
							}
						}
					}
					LoadConfig(gIO);
				}
			}
		}
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			runFlag = false;
			Close();
		}
		#endregion

#region DSub Connector
/// <summary>
/// Reads the D-Sub connector state: a status of 1 shows Disconnected and any other value Connected.
/// A nonzero return leaves the text box unchanged.
/// </summary>
public short GetDSubStatus()
{
    byte sts = 0;
    short retVal = 0;
    CmdDebug cmdDebug = new CmdDebug("GetDSubStatus");
    retVal = Protocol.GetDSubConnector(gIO, ref cmdDebug, ref sts);
    if (retVal == 0 )
    {
        if (sts == 1)
            txtDSub.Text = "Disconnected";
        else 
            txtDSub.Text = "Connected";
    }
    return retVal;
}

#endregion
        #region Get/Set Singled-Ended Mode
        /// <summary>
        /// Writes the checkbox state as the single-ended mode for 17Z/17D modules and returns -1
        /// for any other ID. Offline, only the offline command set is changed and the result counts
        /// as success. On success the mode is read back, so the channel count and AI display follow
        /// it.
        /// </summary>
        public short SetSingleMode()
        {
		    short retVal = -1;
		    // Maps singleMode 0 to differential and 1 to single-ended.
		    bool[] ch_sts_def = {false, true};
		    byte singleMode = 0;
		    string id = gIO.module.ID;
		    CmdDebug cmdDebug;
		    
			    // Set 17z d/s mode
		    try{
			    if ( id.IndexOf("17Z") >= 0 || id.IndexOf("17D") >= 0)
			    {
				    cmdDebug = new CmdDebug("SetSingleMode");
				    if (ckSingleEnded.Checked ==true)  singleMode = 1; else singleMode = 0;
				    if (OfflineFlag == true) 
				    {
				        isSingleEnded = ch_sts_def[singleMode];
				        OffLineIO.ChangeSingle_DifferentConfigCmd(gIO, isSingleEnded);
				        retVal = 0;
				    }
				    else retVal = AIProtocol.Set17ZSingleEnded(gIO, ref cmdDebug, singleMode); 
				    if (retVal == 0)
				    {
					    GetSingleMode();
					    UpdateSingleEndedUI();
				    }            		    
			    }
		    }catch(Exception ex) {
		        EventCenter.Raise(ex.Message, "Exception at SetSingleMode");
		    }
		    return retVal;
        }

        /// <summary>
        /// Rebuilds the AI display for the current mode; ai must already exist.
        /// </summary>
        private void UpdateSingleEndedUI()
        {
                ai.UpdateUI(isSingleEnded, supportChannelTypeCode);
        }
        private void ckSingleEnded_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (frmActivated)
            {
                SetSingleMode();
            }
        }
#endregion

        /// <summary>
        /// Acts only for remote configurations: it rewrites the type code field inside the stored
        /// MODULE_CONFIG command. For example, with a stored parameter "AABBCCDD" and selection
        /// 0x0D, the string sent becomes "AA0DCCDD".
        /// </summary>
        private void cboTypeCode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int result = -1;
            string tStr = string.Empty ,retStatus =  string.Empty ;
            byte chTT;
            if (gIO.isRemote)
            {
                chTT = 0;
                string str1 = (string)cboTypeCode.Items[cboTypeCode.SelectedIndex];
                chTT = System.Convert.ToByte(str1.Substring(1, 2), 16);
                // Set Module
                tStr = OffLineIO.GetCmd(gIO.slotLocate, "MODULE_CONFIG",ref result);

                if (result != -1)
                {          
                   // Takes eight characters starting at index 2 of the stored command and replaces
                   // characters 2 and 3 of that with the new code in two-digit hex.
                   string str = tStr.Substring(2, 8);
                   str = str.Substring(0, 2) + chTT.ToString("X2") +  str.Substring(4,4);

                   retStatus = OffLineIO.SetCmd(gIO, gIO.netAddress, gIO.slotLocate, ref result, "25", "MODULE_CONFIG", str);  
                }
            }
        }

        private void btnSaveEvent_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Writes each event line under the module ID through Document.TLog; the first
                // failure stops the loop and is reported once.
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

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            lstEvent.Items.Clear(); 
        }

        private void ckSoftWDT_CheckStateChanged(object sender, System.EventArgs e)
        {
            // Bit 4 of the format byte follows the checkbox. This handler has no activation check,
            // so LoadConfig setting Checked also writes the bit.
            if (ckSoftWDT.Checked) ioConfig.SetFFBit(4, 1); else ioConfig.SetFFBit(4, 0);
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // The timer is disabled before RunMonitor, which does not return until the loop stops,
            // so no further tick can start a second loop.
            if (!timerActived)
            {
                runFlag = true;
                timer1.Enabled = false;
                RunMonitor();
                timerActived = true;
            }
        }
        private void frmAI_VC_Activated(object sender, System.EventArgs e)
        {
            // Only the first activation starts monitoring; switching focus back to the form later
            // does nothing here.
            if (!frmActivated)
            {
                frmActivated = true;
                runFlag = true;
                activated = true;
                timer1.Enabled = true;
            }
        }

        private void frmAI_VC_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stopping the loop before the pause lets an iteration in progress finish its module
            // calls.
            runFlag = false;
            activated = false;
            System.Threading.Thread.Sleep(200);
            // When protocol logging is on, the service command log is saved as ID_firmware.csv,
            // for example "7017R_B309.csv", and the Modbus register list is updated.
            if (Utility.LogProtocol && gIO.useProtocol > 0)
            {
                gIO.SaveServiceCmd(Document.logPath, ID + "_" + Firmware.ToString("X4") + ".csv", ID);
                ModTable.UpdateModbusRegisterSupportModuleList(); //For Dongle Use
			}
		 }
	}
}
