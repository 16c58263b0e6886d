using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace LANNOTRA
{
    #region frmUI_6026
    public partial class frmUI6026 : System.Windows.Forms.Form
    {
        // 設計工具需要
        private void InitializeComponent()
        {
            this.btnExit = new System.Windows.Forms.Button();

            this.tabAO = new System.Windows.Forms.TabControl();

            this.tbConfiguration = new System.Windows.Forms.TabPage();
            this.lbAddress = new System.Windows.Forms.Label();
            this.lbDataFormat = new System.Windows.Forms.Label();
            this.cboDataFormat = new System.Windows.Forms.ComboBox();
            this.btnSetting = new System.Windows.Forms.Button();
            this.tbAI = new System.Windows.Forms.TabPage();
            this.ckAsCh0 = new System.Windows.Forms.CheckBox();
            this.txtAI15 = new System.Windows.Forms.Label();
            this.txtAI14 = new System.Windows.Forms.Label();
            this.txtAI13 = new System.Windows.Forms.Label();
            this.txtAI12 = new System.Windows.Forms.Label();
            this.txtAI11 = new System.Windows.Forms.Label();
            this.txtAI10 = new System.Windows.Forms.Label();
            this.txtAI9 = new System.Windows.Forms.Label();
            this.txtAI8 = new System.Windows.Forms.Label();
            this.txtAI7 = new System.Windows.Forms.Label();
            this.txtAI6 = new System.Windows.Forms.Label();
            this.txtAI5 = new System.Windows.Forms.Label();
            this.txtAI4 = new System.Windows.Forms.Label();
            this.txtAI3 = new System.Windows.Forms.Label();
            this.txtAI2 = new System.Windows.Forms.Label();
            this.txtAI1 = new System.Windows.Forms.Label();
            this.txtAI0 = new System.Windows.Forms.Label();
            this.txtOff15 = new System.Windows.Forms.TextBox();
            this.txtOff14 = new System.Windows.Forms.TextBox();
            this.txtOff13 = new System.Windows.Forms.TextBox();
            this.txtOff12 = new System.Windows.Forms.TextBox();
            this.txtOff11 = new System.Windows.Forms.TextBox();
            this.txtOff10 = new System.Windows.Forms.TextBox();
            this.txtOff9 = new System.Windows.Forms.TextBox();
            this.txtOff8 = new System.Windows.Forms.TextBox();
            this.txtOff7 = new System.Windows.Forms.TextBox();
            this.txtOff6 = new System.Windows.Forms.TextBox();
            this.txtOff5 = new System.Windows.Forms.TextBox();
            this.txtOff4 = new System.Windows.Forms.TextBox();
            this.txtOff3 = new System.Windows.Forms.TextBox();
            this.txtOff2 = new System.Windows.Forms.TextBox();
            this.txtOff1 = new System.Windows.Forms.TextBox();
            this.txtOff0 = new System.Windows.Forms.TextBox();
            this.ck15 = new System.Windows.Forms.CheckBox();
            this.ck14 = new System.Windows.Forms.CheckBox();
            this.ck13 = new System.Windows.Forms.CheckBox();
            this.ck12 = new System.Windows.Forms.CheckBox();
            this.ck11 = new System.Windows.Forms.CheckBox();
            this.ck10 = new System.Windows.Forms.CheckBox();
            this.ck9 = new System.Windows.Forms.CheckBox();
            this.ck8 = new System.Windows.Forms.CheckBox();
            this.ck7 = new System.Windows.Forms.CheckBox();
            this.ck6 = new System.Windows.Forms.CheckBox();
            this.ck5 = new System.Windows.Forms.CheckBox();
            this.ck4 = new System.Windows.Forms.CheckBox();
            this.ck3 = new System.Windows.Forms.CheckBox();
            this.ck2 = new System.Windows.Forms.CheckBox();
            this.ck1 = new System.Windows.Forms.CheckBox();
            this.ck0 = new System.Windows.Forms.CheckBox();
            this.bdown15 = new System.Windows.Forms.Button();
            this.bdown14 = new System.Windows.Forms.Button();
            this.bdown13 = new System.Windows.Forms.Button();
            this.bdown12 = new System.Windows.Forms.Button();
            this.bdown11 = new System.Windows.Forms.Button();
            this.bdown10 = new System.Windows.Forms.Button();
            this.bdown9 = new System.Windows.Forms.Button();
            this.bdown8 = new System.Windows.Forms.Button();
            this.bdown7 = new System.Windows.Forms.Button();
            this.bdown6 = new System.Windows.Forms.Button();
            this.bdown5 = new System.Windows.Forms.Button();
            this.bdown4 = new System.Windows.Forms.Button();
            this.bdown3 = new System.Windows.Forms.Button();
            this.bdown2 = new System.Windows.Forms.Button();
            this.bdown1 = new System.Windows.Forms.Button();
            this.bdown0 = new System.Windows.Forms.Button();
            this.bup15 = new System.Windows.Forms.Button();
            this.bup14 = new System.Windows.Forms.Button();
            this.bup13 = new System.Windows.Forms.Button();
            this.bup12 = new System.Windows.Forms.Button();
            this.bup11 = new System.Windows.Forms.Button();
            this.bup10 = new System.Windows.Forms.Button();
            this.bup9 = new System.Windows.Forms.Button();
            this.bup8 = new System.Windows.Forms.Button();
            this.bup7 = new System.Windows.Forms.Button();
            this.bup6 = new System.Windows.Forms.Button();
            this.bup5 = new System.Windows.Forms.Button();
            this.bup4 = new System.Windows.Forms.Button();
            this.bup3 = new System.Windows.Forms.Button();
            this.bup2 = new System.Windows.Forms.Button();
            this.bup1 = new System.Windows.Forms.Button();
            this.bup0 = new System.Windows.Forms.Button();
            this.cboAIT15 = new System.Windows.Forms.ComboBox();
            this.cboAIT14 = new System.Windows.Forms.ComboBox();
            this.cboAIT13 = new System.Windows.Forms.ComboBox();
            this.cboAIT12 = new System.Windows.Forms.ComboBox();
            this.cboAIT11 = new System.Windows.Forms.ComboBox();
            this.cboAIT10 = new System.Windows.Forms.ComboBox();
            this.cboAIT9 = new System.Windows.Forms.ComboBox();
            this.cboAIT8 = new System.Windows.Forms.ComboBox();
            this.label62 = new System.Windows.Forms.Label();
            this.label63 = new System.Windows.Forms.Label();
            this.label64 = new System.Windows.Forms.Label();
            this.label65 = new System.Windows.Forms.Label();
            this.label66 = new System.Windows.Forms.Label();
            this.label75 = new System.Windows.Forms.Label();
            this.label76 = new System.Windows.Forms.Label();
            this.label77 = new System.Windows.Forms.Label();
            this.cboAIT7 = new System.Windows.Forms.ComboBox();
            this.cboAIT6 = new System.Windows.Forms.ComboBox();
            this.cboAIT5 = new System.Windows.Forms.ComboBox();
            this.cboAIT4 = new System.Windows.Forms.ComboBox();
            this.cboAIT3 = new System.Windows.Forms.ComboBox();
            this.cboAIT2 = new System.Windows.Forms.ComboBox();
            this.cboAIT1 = new System.Windows.Forms.ComboBox();
            this.cboAIT0 = new System.Windows.Forms.ComboBox();
            this.label79 = new System.Windows.Forms.Label();
            this.label80 = new System.Windows.Forms.Label();
            this.label81 = new System.Windows.Forms.Label();
            this.label82 = new System.Windows.Forms.Label();
            this.label83 = new System.Windows.Forms.Label();
            this.label84 = new System.Windows.Forms.Label();
            this.label85 = new System.Windows.Forms.Label();
            this.label86 = new System.Windows.Forms.Label();

            this.tbAODI = new System.Windows.Forms.TabPage();
            this.cboSetAOAsCh0 = new System.Windows.Forms.CheckBox();
            this.label47 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.lbRAO15 = new System.Windows.Forms.Label();
            this.lbRAO14 = new System.Windows.Forms.Label();
            this.lbRAO13 = new System.Windows.Forms.Label();
            this.lbRAO12 = new System.Windows.Forms.Label();
            this.lbRAO11 = new System.Windows.Forms.Label();
            this.lbRAO10 = new System.Windows.Forms.Label();
            this.lbRAO9 = new System.Windows.Forms.Label();
            this.lbRAO8 = new System.Windows.Forms.Label();
            this.lbRAO7 = new System.Windows.Forms.Label();
            this.lbRAO6 = new System.Windows.Forms.Label();
            this.lbRAO5 = new System.Windows.Forms.Label();
            this.lbRAO4 = new System.Windows.Forms.Label();
            this.lbRAO3 = new System.Windows.Forms.Label();
            this.lbRAO2 = new System.Windows.Forms.Label();
            this.lbRAO1 = new System.Windows.Forms.Label();
            this.lbRAO0 = new System.Windows.Forms.Label();
            this.lbLAO15 = new System.Windows.Forms.Label();
            this.lbLAO14 = new System.Windows.Forms.Label();
            this.lbLAO13 = new System.Windows.Forms.Label();
            this.lbLAO12 = new System.Windows.Forms.Label();
            this.lbLAO11 = new System.Windows.Forms.Label();
            this.lbLAO10 = new System.Windows.Forms.Label();
            this.lbLAO9 = new System.Windows.Forms.Label();
            this.lbLAO8 = new System.Windows.Forms.Label();
            this.lbLAO7 = new System.Windows.Forms.Label();
            this.lbLAO6 = new System.Windows.Forms.Label();
            this.lbLAO5 = new System.Windows.Forms.Label();
            this.lbLAO4 = new System.Windows.Forms.Label();
            this.lbLAO3 = new System.Windows.Forms.Label();
            this.lbLAO2 = new System.Windows.Forms.Label();
            this.lbLAO1 = new System.Windows.Forms.Label();
            this.lbLAO0 = new System.Windows.Forms.Label();
            this.btnClearLatch = new System.Windows.Forms.Button();
            this.cboSlew15 = new System.Windows.Forms.ComboBox();
            this.cboSlew14 = new System.Windows.Forms.ComboBox();
            this.cboSlew13 = new System.Windows.Forms.ComboBox();
            this.cboSlew12 = new System.Windows.Forms.ComboBox();
            this.cboSlew11 = new System.Windows.Forms.ComboBox();
            this.cboSlew10 = new System.Windows.Forms.ComboBox();
            this.cboSlew9 = new System.Windows.Forms.ComboBox();
            this.cboSlew8 = new System.Windows.Forms.ComboBox();
            this.cboSlew7 = new System.Windows.Forms.ComboBox();
            this.cboSlew6 = new System.Windows.Forms.ComboBox();
            this.cboSlew5 = new System.Windows.Forms.ComboBox();
            this.cboSlew4 = new System.Windows.Forms.ComboBox();
            this.cboSlew3 = new System.Windows.Forms.ComboBox();
            this.cboSlew2 = new System.Windows.Forms.ComboBox();
            this.cboSlew1 = new System.Windows.Forms.ComboBox();
            this.cboSlew0 = new System.Windows.Forms.ComboBox();
            this.ckAsEngineer = new System.Windows.Forms.CheckBox();
            this.rdoSA = new System.Windows.Forms.RadioButton();
            this.rdoPO = new System.Windows.Forms.RadioButton();
            this.rdoAO = new System.Windows.Forms.RadioButton();
            this.btnSetSafeValue = new System.Windows.Forms.Button();
            this.btnSetPowerOn = new System.Windows.Forms.Button();
            this.lbCnt15 = new System.Windows.Forms.Label();
            this.lbCnt14 = new System.Windows.Forms.Label();
            this.lbCnt13 = new System.Windows.Forms.Label();
            this.lbCnt12 = new System.Windows.Forms.Label();
            this.lbCnt11 = new System.Windows.Forms.Label();
            this.lbCnt10 = new System.Windows.Forms.Label();
            this.lbCnt9 = new System.Windows.Forms.Label();
            this.lbCnt8 = new System.Windows.Forms.Label();
            this.lbCnt7 = new System.Windows.Forms.Label();
            this.lbCnt6 = new System.Windows.Forms.Label();
            this.lbCnt5 = new System.Windows.Forms.Label();
            this.lbCnt4 = new System.Windows.Forms.Label();
            this.lbCnt3 = new System.Windows.Forms.Label();
            this.lbCnt2 = new System.Windows.Forms.Label();
            this.lbCnt1 = new System.Windows.Forms.Label();
            this.lbCnt0 = new System.Windows.Forms.Label();
            this.bClr15 = new System.Windows.Forms.Button();
            this.bClr14 = new System.Windows.Forms.Button();
            this.bClr13 = new System.Windows.Forms.Button();
            this.bClr12 = new System.Windows.Forms.Button();
            this.bClr11 = new System.Windows.Forms.Button();
            this.bClr10 = new System.Windows.Forms.Button();
            this.bClr9 = new System.Windows.Forms.Button();
            this.bClr8 = new System.Windows.Forms.Button();
            this.bClr7 = new System.Windows.Forms.Button();
            this.bClr6 = new System.Windows.Forms.Button();
            this.bClr5 = new System.Windows.Forms.Button();
            this.bClr4 = new System.Windows.Forms.Button();
            this.bClr3 = new System.Windows.Forms.Button();
            this.bClr2 = new System.Windows.Forms.Button();
            this.bClr1 = new System.Windows.Forms.Button();
            this.bClr0 = new System.Windows.Forms.Button();
            this.bAO15 = new System.Windows.Forms.Button();
            this.bAO14 = new System.Windows.Forms.Button();
            this.bAO13 = new System.Windows.Forms.Button();
            this.bAO12 = new System.Windows.Forms.Button();
            this.lbDIL15 = new System.Windows.Forms.Label();
            this.lbDIH5 = new System.Windows.Forms.Label();
            this.lbDI15 = new System.Windows.Forms.Label();
            this.txtAO15 = new System.Windows.Forms.TextBox();
            this.lbDIL14 = new System.Windows.Forms.Label();
            this.lbDIH15 = new System.Windows.Forms.Label();
            this.lbDI14 = new System.Windows.Forms.Label();
            this.txtAO14 = new System.Windows.Forms.TextBox();
            this.lbDIL13 = new System.Windows.Forms.Label();
            this.lbDIH14 = new System.Windows.Forms.Label();
            this.lbDI13 = new System.Windows.Forms.Label();
            this.txtAO13 = new System.Windows.Forms.TextBox();
            this.lbDIL12 = new System.Windows.Forms.Label();
            this.lbDIH13 = new System.Windows.Forms.Label();
            this.lbDI12 = new System.Windows.Forms.Label();
            this.txtAO12 = new System.Windows.Forms.TextBox();
            this.bAO11 = new System.Windows.Forms.Button();
            this.bAO10 = new System.Windows.Forms.Button();
            this.bAO9 = new System.Windows.Forms.Button();
            this.bAO8 = new System.Windows.Forms.Button();
            this.lbDIL11 = new System.Windows.Forms.Label();
            this.lbDIH12 = new System.Windows.Forms.Label();
            this.lbDI11 = new System.Windows.Forms.Label();
            this.txtAO11 = new System.Windows.Forms.TextBox();
            this.lbDIL10 = new System.Windows.Forms.Label();
            this.lbDIH11 = new System.Windows.Forms.Label();
            this.lbDI10 = new System.Windows.Forms.Label();
            this.txtAO10 = new System.Windows.Forms.TextBox();
            this.lbDIL9 = new System.Windows.Forms.Label();
            this.lbDIH10 = new System.Windows.Forms.Label();
            this.lbDI9 = new System.Windows.Forms.Label();
            this.txtAO9 = new System.Windows.Forms.TextBox();
            this.lbDIL8 = new System.Windows.Forms.Label();
            this.lbDIH9 = new System.Windows.Forms.Label();
            this.lbDI8 = new System.Windows.Forms.Label();
            this.txtAO8 = new System.Windows.Forms.TextBox();
            this.bAO7 = new System.Windows.Forms.Button();
            this.bAO6 = new System.Windows.Forms.Button();
            this.bAO5 = new System.Windows.Forms.Button();
            this.bAO4 = new System.Windows.Forms.Button();
            this.lbDIL7 = new System.Windows.Forms.Label();
            this.lbDIH8 = new System.Windows.Forms.Label();
            this.lbDI7 = new System.Windows.Forms.Label();
            this.txtAO7 = new System.Windows.Forms.TextBox();
            this.lbDIL6 = new System.Windows.Forms.Label();
            this.lbDIH7 = new System.Windows.Forms.Label();
            this.lbDI6 = new System.Windows.Forms.Label();
            this.txtAO6 = new System.Windows.Forms.TextBox();
            this.lbDIL5 = new System.Windows.Forms.Label();
            this.lbDIH6 = new System.Windows.Forms.Label();
            this.lbDI5 = new System.Windows.Forms.Label();
            this.txtAO5 = new System.Windows.Forms.TextBox();
            this.lbDIL4 = new System.Windows.Forms.Label();
            this.lbDIH4 = new System.Windows.Forms.Label();
            this.lbDI4 = new System.Windows.Forms.Label();
            this.txtAO4 = new System.Windows.Forms.TextBox();
            this.bAO3 = new System.Windows.Forms.Button();
            this.bAO2 = new System.Windows.Forms.Button();
            this.bAO1 = new System.Windows.Forms.Button();
            this.bAO0 = new System.Windows.Forms.Button();
            this.cboAOT15 = new System.Windows.Forms.ComboBox();
            this.cboAOT14 = new System.Windows.Forms.ComboBox();
            this.cboAOT13 = new System.Windows.Forms.ComboBox();
            this.cboAOT12 = new System.Windows.Forms.ComboBox();
            this.cboAOT11 = new System.Windows.Forms.ComboBox();
            this.cboAOT10 = new System.Windows.Forms.ComboBox();
            this.cboAOT9 = new System.Windows.Forms.ComboBox();
            this.cboAOT8 = new System.Windows.Forms.ComboBox();
            this.label67 = new System.Windows.Forms.Label();
            this.label68 = new System.Windows.Forms.Label();
            this.label69 = new System.Windows.Forms.Label();
            this.label70 = new System.Windows.Forms.Label();
            this.label71 = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.label73 = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.cboAOT7 = new System.Windows.Forms.ComboBox();
            this.cboAOT6 = new System.Windows.Forms.ComboBox();
            this.cboAOT5 = new System.Windows.Forms.ComboBox();
            this.cboAOT4 = new System.Windows.Forms.ComboBox();
            this.lbDIL3 = new System.Windows.Forms.Label();
            this.lbDIH3 = new System.Windows.Forms.Label();
            this.lbDI3 = new System.Windows.Forms.Label();
            this.txtAO3 = new System.Windows.Forms.TextBox();
            this.cboAOT3 = new System.Windows.Forms.ComboBox();
            this.lbDIL2 = new System.Windows.Forms.Label();
            this.lbDIH2 = new System.Windows.Forms.Label();
            this.lbDI2 = new System.Windows.Forms.Label();
            this.txtAO2 = new System.Windows.Forms.TextBox();
            this.cboAOT2 = new System.Windows.Forms.ComboBox();
            this.lbDIL1 = new System.Windows.Forms.Label();
            this.lbDIH1 = new System.Windows.Forms.Label();
            this.lbDI1 = new System.Windows.Forms.Label();
            this.txtAO1 = new System.Windows.Forms.TextBox();
            this.cboAOT1 = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.lbDIL0 = new System.Windows.Forms.Label();
            this.lbDIH0 = new System.Windows.Forms.Label();
            this.lbDI0 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtAO0 = new System.Windows.Forms.TextBox();
            this.cboAOT0 = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();

            this.tbWDT = new System.Windows.Forms.TabPage();

            this.tbEvent = new System.Windows.Forms.TabPage();
            this.ckLogOption = new System.Windows.Forms.CheckBox();
            this.btnSaveEvent = new System.Windows.Forms.Button();
            this.lstEvent = new System.Windows.Forms.ListBox();
            this.btnClear = new System.Windows.Forms.Button();

            this.tbAbout = new System.Windows.Forms.TabPage();
            this.lstAbout = new System.Windows.Forms.ListBox();

            this.statusBar = new System.Windows.Forms.StatusBar();

            this.timer1 = new System.Windows.Forms.Timer();


            this.tabAO.SuspendLayout();
            this.tbConfiguration.SuspendLayout();
            this.tbAI.SuspendLayout();
            this.tbAODI.SuspendLayout();
            this.tbEvent.SuspendLayout();
            this.tbAbout.SuspendLayout();
            base.SuspendLayout();

            // btnExit
            this.btnExit.Location = new System.Drawing.Point(24, 544);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(103, 24);
            this.btnExit.TabIndex = 54;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);

            // tabAO
            this.tabAO.Controls.Add(this.tbConfiguration);

            this.tabAO.Controls.Add(this.tbAI);
            this.tabAO.Controls.Add(this.tbAODI);
            this.tabAO.Controls.Add(this.tbWDT);
            this.tabAO.Controls.Add(this.tbEvent);
            this.tabAO.Controls.Add(this.tbAbout);
            this.tabAO.Location = new System.Drawing.Point(3, 3);
            this.tabAO.Name = "tabAO";
            this.tabAO.SelectedIndex = 0;
            this.tabAO.Size = new System.Drawing.Size(1062, 531);
            this.tabAO.TabIndex = 55;

            // tbConfiguration
            this.tbConfiguration.Controls.Add(this.lbAddress);
            this.tbConfiguration.Controls.Add(this.lbDataFormat);
            this.tbConfiguration.Controls.Add(this.cboDataFormat);
            this.tbConfiguration.Controls.Add(this.btnSetting);
            this.tbConfiguration.Location = new System.Drawing.Point(4, 25);
            this.tbConfiguration.Name = "tbConfiguration";
            this.tbConfiguration.Size = new System.Drawing.Size(1054, 502);
            this.tbConfiguration.Text = "Configuration";
            this.tbConfiguration.Click += new System.EventHandler(this.tbConfiguration_Click);

            // lbAddress
            this.lbAddress.Location = new System.Drawing.Point(8, 15);
            this.lbAddress.Name = "lbAddress";
            this.lbAddress.Size = new System.Drawing.Size(65, 17);
            this.lbAddress.Text = "Address";

            // lbDataFormat
            this.lbDataFormat.Location = new System.Drawing.Point(8, 142);
            this.lbDataFormat.Name = "lbDataFormat";
            this.lbDataFormat.Size = new System.Drawing.Size(93, 16);
            this.lbDataFormat.Text = "Analog Format";

            // cboDataFormat
            this.cboDataFormat.Location = new System.Drawing.Point(125, 138);
            this.cboDataFormat.Name = "cboDataFormat";
            this.cboDataFormat.Size = new System.Drawing.Size(124, 23);
            this.cboDataFormat.TabIndex = 84;
            this.cboDataFormat.SelectedIndexChanged += new System.EventHandler(this.cboDataFormat_SelectedIndexChanged);

            // btnSetting
            this.btnSetting.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnSetting.Location = new System.Drawing.Point(383, 142);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(221, 27);
            this.btnSetting.TabIndex = 60;
            this.btnSetting.Text = "Set Module Configurations";
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);

            // tbAI
            this.tbAI.Controls.Add(this.ckAsCh0);
            this.tbAI.Controls.Add(this.txtAI15);
            this.tbAI.Controls.Add(this.txtAI14);
            this.tbAI.Controls.Add(this.txtAI13);
            this.tbAI.Controls.Add(this.txtAI12);
            this.tbAI.Controls.Add(this.txtAI11);
            this.tbAI.Controls.Add(this.txtAI10);
            this.tbAI.Controls.Add(this.txtAI9);
            this.tbAI.Controls.Add(this.txtAI8);
            this.tbAI.Controls.Add(this.txtAI7);
            this.tbAI.Controls.Add(this.txtAI6);
            this.tbAI.Controls.Add(this.txtAI5);
            this.tbAI.Controls.Add(this.txtAI4);
            this.tbAI.Controls.Add(this.txtAI3);
            this.tbAI.Controls.Add(this.txtAI2);
            this.tbAI.Controls.Add(this.txtAI1);
            this.tbAI.Controls.Add(this.txtAI0);
            this.tbAI.Controls.Add(this.txtOff15);
            this.tbAI.Controls.Add(this.txtOff14);
            this.tbAI.Controls.Add(this.txtOff13);
            this.tbAI.Controls.Add(this.txtOff12);
            this.tbAI.Controls.Add(this.txtOff11);
            this.tbAI.Controls.Add(this.txtOff10);
            this.tbAI.Controls.Add(this.txtOff9);
            this.tbAI.Controls.Add(this.txtOff8);
            this.tbAI.Controls.Add(this.txtOff7);
            this.tbAI.Controls.Add(this.txtOff6);
            this.tbAI.Controls.Add(this.txtOff5);
            this.tbAI.Controls.Add(this.txtOff4);
            this.tbAI.Controls.Add(this.txtOff3);
            this.tbAI.Controls.Add(this.txtOff2);
            this.tbAI.Controls.Add(this.txtOff1);
            this.tbAI.Controls.Add(this.txtOff0);
            this.tbAI.Controls.Add(this.ck15);
            this.tbAI.Controls.Add(this.ck14);
            this.tbAI.Controls.Add(this.ck13);
            this.tbAI.Controls.Add(this.ck12);
            this.tbAI.Controls.Add(this.ck11);
            this.tbAI.Controls.Add(this.ck10);
            this.tbAI.Controls.Add(this.ck9);
            this.tbAI.Controls.Add(this.ck8);
            this.tbAI.Controls.Add(this.ck7);
            this.tbAI.Controls.Add(this.ck6);
            this.tbAI.Controls.Add(this.ck5);
            this.tbAI.Controls.Add(this.ck4);
            this.tbAI.Controls.Add(this.ck3);
            this.tbAI.Controls.Add(this.ck2);
            this.tbAI.Controls.Add(this.ck1);
            this.tbAI.Controls.Add(this.ck0);
            this.tbAI.Controls.Add(this.bdown15);
            this.tbAI.Controls.Add(this.bdown14);
            this.tbAI.Controls.Add(this.bdown13);
            this.tbAI.Controls.Add(this.bdown12);
            this.tbAI.Controls.Add(this.bdown11);
            this.tbAI.Controls.Add(this.bdown10);
            this.tbAI.Controls.Add(this.bdown9);
            this.tbAI.Controls.Add(this.bdown8);
            this.tbAI.Controls.Add(this.bdown7);
            this.tbAI.Controls.Add(this.bdown6);
            this.tbAI.Controls.Add(this.bdown5);
            this.tbAI.Controls.Add(this.bdown4);
            this.tbAI.Controls.Add(this.bdown3);
            this.tbAI.Controls.Add(this.bdown2);
            this.tbAI.Controls.Add(this.bdown1);
            this.tbAI.Controls.Add(this.bdown0);
            this.tbAI.Controls.Add(this.bup15);
            this.tbAI.Controls.Add(this.bup14);
            this.tbAI.Controls.Add(this.bup13);
            this.tbAI.Controls.Add(this.bup12);
            this.tbAI.Controls.Add(this.bup11);
            this.tbAI.Controls.Add(this.bup10);
            this.tbAI.Controls.Add(this.bup9);
            this.tbAI.Controls.Add(this.bup8);
            this.tbAI.Controls.Add(this.bup7);
            this.tbAI.Controls.Add(this.bup6);
            this.tbAI.Controls.Add(this.bup5);
            this.tbAI.Controls.Add(this.bup4);
            this.tbAI.Controls.Add(this.bup3);
            this.tbAI.Controls.Add(this.bup2);
            this.tbAI.Controls.Add(this.bup1);
            this.tbAI.Controls.Add(this.bup0);
            this.tbAI.Controls.Add(this.cboAIT15);
            this.tbAI.Controls.Add(this.cboAIT14);
            this.tbAI.Controls.Add(this.cboAIT13);
            this.tbAI.Controls.Add(this.cboAIT12);
            this.tbAI.Controls.Add(this.cboAIT11);
            this.tbAI.Controls.Add(this.cboAIT10);
            this.tbAI.Controls.Add(this.cboAIT9);
            this.tbAI.Controls.Add(this.cboAIT8);
            this.tbAI.Controls.Add(this.label62);
            this.tbAI.Controls.Add(this.label63);
            this.tbAI.Controls.Add(this.label64);
            this.tbAI.Controls.Add(this.label65);
            this.tbAI.Controls.Add(this.label66);
            this.tbAI.Controls.Add(this.label75);
            this.tbAI.Controls.Add(this.label76);
            this.tbAI.Controls.Add(this.label77);
            this.tbAI.Controls.Add(this.cboAIT7);
            this.tbAI.Controls.Add(this.cboAIT6);
            this.tbAI.Controls.Add(this.cboAIT5);
            this.tbAI.Controls.Add(this.cboAIT4);
            this.tbAI.Controls.Add(this.cboAIT3);
            this.tbAI.Controls.Add(this.cboAIT2);
            this.tbAI.Controls.Add(this.cboAIT1);
            this.tbAI.Controls.Add(this.cboAIT0);
            this.tbAI.Controls.Add(this.label79);
            this.tbAI.Controls.Add(this.label80);
            this.tbAI.Controls.Add(this.label81);
            this.tbAI.Controls.Add(this.label82);
            this.tbAI.Controls.Add(this.label83);
            this.tbAI.Controls.Add(this.label84);
            this.tbAI.Controls.Add(this.label85);
            this.tbAI.Controls.Add(this.label86);
            this.tbAI.Location = new System.Drawing.Point(4, 25);
            this.tbAI.Name = "tbAI";
            this.tbAI.Size = new System.Drawing.Size(1054, 502);
            this.tbAI.Text = "AI";

            // ckAsCh0
            this.ckAsCh0.Location = new System.Drawing.Point(89, 8);
            this.ckAsCh0.Name = "ckAsCh0";
            this.ckAsCh0.Size = new System.Drawing.Size(262, 24);
            this.ckAsCh0.TabIndex = 471;
            this.ckAsCh0.Tag = "0";
            this.ckAsCh0.Text = "Set Type Code As CH:0";
            this.ckAsCh0.CheckStateChanged += new System.EventHandler(this.ckAsCh0_CheckStateChanged);

            // txtAI15
            this.txtAI15.BackColor = System.Drawing.Color.White;
            this.txtAI15.Location = new System.Drawing.Point(196, 413);
            this.txtAI15.Name = "txtAI15";
            this.txtAI15.Size = new System.Drawing.Size(126, 20);
            this.txtAI15.Text = "label102";

            // txtAI14
            this.txtAI14.BackColor = System.Drawing.Color.White;
            this.txtAI14.Location = new System.Drawing.Point(196, 388);
            this.txtAI14.Name = "txtAI14";
            this.txtAI14.Size = new System.Drawing.Size(126, 20);
            this.txtAI14.Text = "label103";

            // txtAI13
            this.txtAI13.BackColor = System.Drawing.Color.White;
            this.txtAI13.Location = new System.Drawing.Point(196, 363);
            this.txtAI13.Name = "txtAI13";
            this.txtAI13.Size = new System.Drawing.Size(126, 20);
            this.txtAI13.Text = "label104";

            // txtAI12
            this.txtAI12.BackColor = System.Drawing.Color.White;
            this.txtAI12.Location = new System.Drawing.Point(196, 338);
            this.txtAI12.Name = "txtAI12";
            this.txtAI12.Size = new System.Drawing.Size(126, 20);
            this.txtAI12.Text = "label105";

            // txtAI11
            this.txtAI11.BackColor = System.Drawing.Color.White;
            this.txtAI11.Location = new System.Drawing.Point(196, 313);
            this.txtAI11.Name = "txtAI11";
            this.txtAI11.Size = new System.Drawing.Size(126, 20);
            this.txtAI11.Text = "label106";

            // txtAI10
            this.txtAI10.BackColor = System.Drawing.Color.White;
            this.txtAI10.Location = new System.Drawing.Point(196, 288);
            this.txtAI10.Name = "txtAI10";
            this.txtAI10.Size = new System.Drawing.Size(126, 20);
            this.txtAI10.Text = "label107";

            // txtAI9
            this.txtAI9.BackColor = System.Drawing.Color.White;
            this.txtAI9.Location = new System.Drawing.Point(196, 263);
            this.txtAI9.Name = "txtAI9";
            this.txtAI9.Size = new System.Drawing.Size(126, 20);
            this.txtAI9.Text = "label108";

            // txtAI8
            this.txtAI8.BackColor = System.Drawing.Color.White;
            this.txtAI8.Location = new System.Drawing.Point(196, 238);
            this.txtAI8.Name = "txtAI8";
            this.txtAI8.Size = new System.Drawing.Size(126, 20);
            this.txtAI8.Text = "label109";

            // txtAI7
            this.txtAI7.BackColor = System.Drawing.Color.White;
            this.txtAI7.Location = new System.Drawing.Point(196, 213);
            this.txtAI7.Name = "txtAI7";
            this.txtAI7.Size = new System.Drawing.Size(126, 20);
            this.txtAI7.Text = "label110";

            // txtAI6
            this.txtAI6.BackColor = System.Drawing.Color.White;
            this.txtAI6.Location = new System.Drawing.Point(196, 188);
            this.txtAI6.Name = "txtAI6";
            this.txtAI6.Size = new System.Drawing.Size(126, 20);
            this.txtAI6.Text = "label111";

            // txtAI5
            this.txtAI5.BackColor = System.Drawing.Color.White;
            this.txtAI5.Location = new System.Drawing.Point(196, 163);
            this.txtAI5.Name = "txtAI5";
            this.txtAI5.Size = new System.Drawing.Size(126, 20);
            this.txtAI5.Text = "label112";

            // txtAI4
            this.txtAI4.BackColor = System.Drawing.Color.White;
            this.txtAI4.Location = new System.Drawing.Point(196, 138);
            this.txtAI4.Name = "txtAI4";
            this.txtAI4.Size = new System.Drawing.Size(126, 20);
            this.txtAI4.Text = "label113";

            // txtAI3
            this.txtAI3.BackColor = System.Drawing.Color.White;
            this.txtAI3.Location = new System.Drawing.Point(196, 113);
            this.txtAI3.Name = "txtAI3";
            this.txtAI3.Size = new System.Drawing.Size(126, 20);
            this.txtAI3.Text = "label114";

            // txtAI2
            this.txtAI2.BackColor = System.Drawing.Color.White;
            this.txtAI2.Location = new System.Drawing.Point(196, 88);
            this.txtAI2.Name = "txtAI2";
            this.txtAI2.Size = new System.Drawing.Size(126, 20);
            this.txtAI2.Text = "label115";

            // txtAI1
            this.txtAI1.BackColor = System.Drawing.Color.White;
            this.txtAI1.Location = new System.Drawing.Point(196, 63);
            this.txtAI1.Name = "txtAI1";
            this.txtAI1.Size = new System.Drawing.Size(126, 20);
            this.txtAI1.Text = "label116";

            // txtAI0
            this.txtAI0.BackColor = System.Drawing.Color.White;
            this.txtAI0.Location = new System.Drawing.Point(196, 38);
            this.txtAI0.Name = "txtAI0";
            this.txtAI0.Size = new System.Drawing.Size(126, 20);
            this.txtAI0.Text = "label117";

            // txtOff15
            this.txtOff15.Location = new System.Drawing.Point(328, 412);
            this.txtOff15.Name = "txtOff15";
            this.txtOff15.Size = new System.Drawing.Size(51, 23);
            this.txtOff15.TabIndex = 438;

            // txtOff14
            this.txtOff14.Location = new System.Drawing.Point(328, 387);
            this.txtOff14.Name = "txtOff14";
            this.txtOff14.Size = new System.Drawing.Size(51, 23);
            this.txtOff14.TabIndex = 437;

            // txtOff13
            this.txtOff13.Location = new System.Drawing.Point(328, 362);
            this.txtOff13.Name = "txtOff13";
            this.txtOff13.Size = new System.Drawing.Size(51, 23);
            this.txtOff13.TabIndex = 436;

            // txtOff12
            this.txtOff12.Location = new System.Drawing.Point(328, 337);
            this.txtOff12.Name = "txtOff12";
            this.txtOff12.Size = new System.Drawing.Size(51, 23);
            this.txtOff12.TabIndex = 435;

            // txtOff11
            this.txtOff11.Location = new System.Drawing.Point(328, 312);
            this.txtOff11.Name = "txtOff11";
            this.txtOff11.Size = new System.Drawing.Size(51, 23);
            this.txtOff11.TabIndex = 434;

            // txtOff10
            this.txtOff10.Location = new System.Drawing.Point(328, 287);
            this.txtOff10.Name = "txtOff10";
            this.txtOff10.Size = new System.Drawing.Size(51, 23);
            this.txtOff10.TabIndex = 433;

            // txtOff9
            this.txtOff9.Location = new System.Drawing.Point(328, 262);
            this.txtOff9.Name = "txtOff9";
            this.txtOff9.Size = new System.Drawing.Size(51, 23);
            this.txtOff9.TabIndex = 432;

            // txtOff8
            this.txtOff8.Location = new System.Drawing.Point(328, 237);
            this.txtOff8.Name = "txtOff8";
            this.txtOff8.Size = new System.Drawing.Size(51, 23);
            this.txtOff8.TabIndex = 431;

            // txtOff7
            this.txtOff7.Location = new System.Drawing.Point(328, 212);
            this.txtOff7.Name = "txtOff7";
            this.txtOff7.Size = new System.Drawing.Size(51, 23);
            this.txtOff7.TabIndex = 430;

            // txtOff6
            this.txtOff6.Location = new System.Drawing.Point(328, 187);
            this.txtOff6.Name = "txtOff6";
            this.txtOff6.Size = new System.Drawing.Size(51, 23);
            this.txtOff6.TabIndex = 429;

            // txtOff5
            this.txtOff5.Location = new System.Drawing.Point(328, 162);
            this.txtOff5.Name = "txtOff5";
            this.txtOff5.Size = new System.Drawing.Size(51, 23);
            this.txtOff5.TabIndex = 428;

            // txtOff4
            this.txtOff4.Location = new System.Drawing.Point(328, 137);
            this.txtOff4.Name = "txtOff4";
            this.txtOff4.Size = new System.Drawing.Size(51, 23);
            this.txtOff4.TabIndex = 427;

            // txtOff3
            this.txtOff3.Location = new System.Drawing.Point(328, 112);
            this.txtOff3.Name = "txtOff3";
            this.txtOff3.Size = new System.Drawing.Size(51, 23);
            this.txtOff3.TabIndex = 426;

            // txtOff2
            this.txtOff2.Location = new System.Drawing.Point(328, 87);
            this.txtOff2.Name = "txtOff2";
            this.txtOff2.Size = new System.Drawing.Size(51, 23);
            this.txtOff2.TabIndex = 425;

            // txtOff1
            this.txtOff1.Location = new System.Drawing.Point(328, 62);
            this.txtOff1.Name = "txtOff1";
            this.txtOff1.Size = new System.Drawing.Size(51, 23);
            this.txtOff1.TabIndex = 424;

            // txtOff0
            this.txtOff0.Location = new System.Drawing.Point(328, 37);
            this.txtOff0.Name = "txtOff0";
            this.txtOff0.Size = new System.Drawing.Size(51, 23);
            this.txtOff0.TabIndex = 423;

            // ck15
            this.ck15.Location = new System.Drawing.Point(56, 413);
            this.ck15.Name = "ck15";
            this.ck15.Size = new System.Drawing.Size(24, 24);
            this.ck15.TabIndex = 406;
            this.ck15.Tag = "15";
            this.ck15.Click += new System.EventHandler(this.SetChEnStatus);

            // ck14
            this.ck14.Location = new System.Drawing.Point(56, 388);
            this.ck14.Name = "ck14";
            this.ck14.Size = new System.Drawing.Size(24, 24);
            this.ck14.TabIndex = 405;
            this.ck14.Tag = "14";
            this.ck14.Click += new System.EventHandler(this.SetChEnStatus);

            // ck13
            this.ck13.Location = new System.Drawing.Point(56, 363);
            this.ck13.Name = "ck13";
            this.ck13.Size = new System.Drawing.Size(24, 24);
            this.ck13.TabIndex = 404;
            this.ck13.Tag = "13";
            this.ck13.Click += new System.EventHandler(this.SetChEnStatus);

            // ck12
            this.ck12.Location = new System.Drawing.Point(56, 338);
            this.ck12.Name = "ck12";
            this.ck12.Size = new System.Drawing.Size(24, 24);
            this.ck12.TabIndex = 403;
            this.ck12.Tag = "12";
            this.ck12.Click += new System.EventHandler(this.SetChEnStatus);

            // ck11
            this.ck11.Location = new System.Drawing.Point(56, 313);
            this.ck11.Name = "ck11";
            this.ck11.Size = new System.Drawing.Size(24, 24);
            this.ck11.TabIndex = 402;
            this.ck11.Tag = "11";
            this.ck11.Click += new System.EventHandler(this.SetChEnStatus);

            // ck10
            this.ck10.Location = new System.Drawing.Point(56, 288);
            this.ck10.Name = "ck10";
            this.ck10.Size = new System.Drawing.Size(24, 24);
            this.ck10.TabIndex = 401;
            this.ck10.Tag = "10";
            this.ck10.Click += new System.EventHandler(this.SetChEnStatus);

            // ck9
            this.ck9.Location = new System.Drawing.Point(56, 263);
            this.ck9.Name = "ck9";
            this.ck9.Size = new System.Drawing.Size(24, 24);
            this.ck9.TabIndex = 400;
            this.ck9.Tag = "9";
            this.ck9.Click += new System.EventHandler(this.SetChEnStatus);

            // ck8
            this.ck8.Location = new System.Drawing.Point(56, 238);
            this.ck8.Name = "ck8";
            this.ck8.Size = new System.Drawing.Size(24, 24);
            this.ck8.TabIndex = 399;
            this.ck8.Tag = "8";
            this.ck8.Click += new System.EventHandler(this.SetChEnStatus);

            // ck7
            this.ck7.Location = new System.Drawing.Point(56, 213);
            this.ck7.Name = "ck7";
            this.ck7.Size = new System.Drawing.Size(24, 24);
            this.ck7.TabIndex = 398;
            this.ck7.Tag = "7";
            this.ck7.Click += new System.EventHandler(this.SetChEnStatus);

            // ck6
            this.ck6.Location = new System.Drawing.Point(56, 188);
            this.ck6.Name = "ck6";
            this.ck6.Size = new System.Drawing.Size(24, 24);
            this.ck6.TabIndex = 397;
            this.ck6.Tag = "6";
            this.ck6.Click += new System.EventHandler(this.SetChEnStatus);

            // ck5
            this.ck5.Location = new System.Drawing.Point(56, 163);
            this.ck5.Name = "ck5";
            this.ck5.Size = new System.Drawing.Size(24, 24);
            this.ck5.TabIndex = 396;
            this.ck5.Tag = "5";
            this.ck5.Click += new System.EventHandler(this.SetChEnStatus);

            // ck4
            this.ck4.Location = new System.Drawing.Point(56, 138);
            this.ck4.Name = "ck4";
            this.ck4.Size = new System.Drawing.Size(24, 24);
            this.ck4.TabIndex = 395;
            this.ck4.Tag = "4";
            this.ck4.Click += new System.EventHandler(this.SetChEnStatus);

            // ck3
            this.ck3.Location = new System.Drawing.Point(56, 113);
            this.ck3.Name = "ck3";
            this.ck3.Size = new System.Drawing.Size(24, 24);
            this.ck3.TabIndex = 394;
            this.ck3.Tag = "3";
            this.ck3.Click += new System.EventHandler(this.SetChEnStatus);

            // ck2
            this.ck2.Location = new System.Drawing.Point(56, 88);
            this.ck2.Name = "ck2";
            this.ck2.Size = new System.Drawing.Size(24, 24);
            this.ck2.TabIndex = 393;
            this.ck2.Tag = "2";
            this.ck2.Click += new System.EventHandler(this.SetChEnStatus);

            // ck1
            this.ck1.Location = new System.Drawing.Point(56, 63);
            this.ck1.Name = "ck1";
            this.ck1.Size = new System.Drawing.Size(24, 24);
            this.ck1.TabIndex = 392;
            this.ck1.Tag = "1";
            this.ck1.Click += new System.EventHandler(this.SetChEnStatus);

            // ck0
            this.ck0.Location = new System.Drawing.Point(56, 38);
            this.ck0.Name = "ck0";
            this.ck0.Size = new System.Drawing.Size(24, 24);
            this.ck0.TabIndex = 391;
            this.ck0.Tag = "0";
            this.ck0.Click += new System.EventHandler(this.SetChEnStatus);

            // bdown15
            this.bdown15.Location = new System.Drawing.Point(401, 413);
            this.bdown15.Name = "bdown15";
            this.bdown15.Size = new System.Drawing.Size(22, 22);
            this.bdown15.TabIndex = 390;
            this.bdown15.Tag = "15";
            this.bdown15.Text = "-";
            this.bdown15.Click += new System.EventHandler(this.DownOffset);

            // bdown14
            this.bdown14.Location = new System.Drawing.Point(401, 388);
            this.bdown14.Name = "bdown14";
            this.bdown14.Size = new System.Drawing.Size(22, 22);
            this.bdown14.TabIndex = 389;
            this.bdown14.Tag = "14";
            this.bdown14.Text = "-";
            this.bdown14.Click += new System.EventHandler(this.DownOffset);

            // bdown13
            this.bdown13.Location = new System.Drawing.Point(401, 363);
            this.bdown13.Name = "bdown13";
            this.bdown13.Size = new System.Drawing.Size(22, 22);
            this.bdown13.TabIndex = 388;
            this.bdown13.Tag = "13";
            this.bdown13.Text = "-";
            this.bdown13.Click += new System.EventHandler(this.DownOffset);

            // bdown12
            this.bdown12.Location = new System.Drawing.Point(401, 338);
            this.bdown12.Name = "bdown12";
            this.bdown12.Size = new System.Drawing.Size(22, 22);
            this.bdown12.TabIndex = 387;
            this.bdown12.Tag = "12";
            this.bdown12.Text = "-";
            this.bdown12.Click += new System.EventHandler(this.DownOffset);

            // bdown11
            this.bdown11.Location = new System.Drawing.Point(401, 313);
            this.bdown11.Name = "bdown11";
            this.bdown11.Size = new System.Drawing.Size(22, 22);
            this.bdown11.TabIndex = 386;
            this.bdown11.Tag = "11";
            this.bdown11.Text = "-";
            this.bdown11.Click += new System.EventHandler(this.DownOffset);

            // bdown10
            this.bdown10.Location = new System.Drawing.Point(401, 288);
            this.bdown10.Name = "bdown10";
            this.bdown10.Size = new System.Drawing.Size(22, 22);
            this.bdown10.TabIndex = 385;
            this.bdown10.Tag = "10";
            this.bdown10.Text = "-";
            this.bdown10.Click += new System.EventHandler(this.DownOffset);

            // bdown9
            this.bdown9.Location = new System.Drawing.Point(401, 263);
            this.bdown9.Name = "bdown9";
            this.bdown9.Size = new System.Drawing.Size(22, 22);
            this.bdown9.TabIndex = 384;
            this.bdown9.Tag = "9";
            this.bdown9.Text = "-";
            this.bdown9.Click += new System.EventHandler(this.DownOffset);

            // bdown8
            this.bdown8.Location = new System.Drawing.Point(401, 238);
            this.bdown8.Name = "bdown8";
            this.bdown8.Size = new System.Drawing.Size(22, 22);
            this.bdown8.TabIndex = 383;
            this.bdown8.Tag = "8";
            this.bdown8.Text = "-";
            this.bdown8.Click += new System.EventHandler(this.DownOffset);

            // bdown7
            this.bdown7.Location = new System.Drawing.Point(401, 213);
            this.bdown7.Name = "bdown7";
            this.bdown7.Size = new System.Drawing.Size(22, 22);
            this.bdown7.TabIndex = 382;
            this.bdown7.Tag = "7";
            this.bdown7.Text = "-";
            this.bdown7.Click += new System.EventHandler(this.DownOffset);

            // bdown6
            this.bdown6.Location = new System.Drawing.Point(401, 188);
            this.bdown6.Name = "bdown6";
            this.bdown6.Size = new System.Drawing.Size(22, 22);
            this.bdown6.TabIndex = 381;
            this.bdown6.Tag = "6";
            InitializeOffsetAndRangeControls();
            InitializeAODIChannelControls();
            InitializeAOTypesAndOtherTabs();
        }
    }
    #endregion
}
