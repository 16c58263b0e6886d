/*
 * A user control that shows and edits the LED display setting of a module. The combo box index is
 * the source code sent to the module: 0 is AI channel 0 and 1 is the host value. The text box
 * holds the host value. The constructor reads the current setting once through GetLEDConfig,
 * unless the control was created offline. The Set button writes the combo index and the parsed
 * text through Protocol.SetLEDConfig, then reads the setting back so the controls show what the
 * module now holds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// "D" 型模組的前面板 LED 顯示: 顯示 AI 通道 0 或主機寫入的值 (開啟時讀一次, 按 Set 寫入)
    /// </summary>
    public class LEDCtrl : UserControl
    {
        /// <summary>
        /// The module link passed to every Protocol call. It is set once in the constructor.
        /// </summary>
        CIO gIO;
        public string assemName = String.Empty;
        public string assemVer = String.Empty;
        /// <summary>
        /// When true, the module is never read and editing stays disabled.
        /// </summary>
        bool OffLineFlag = false;

        private Label lbLED;
        private Label lbSource;
        private ComboBox cboSource;
        private Label lbHostValue;
        private TextBox txtHostValue;
        private Button btnSet;
        private IContainer components = null;

        public LEDCtrl(CIO io, bool ifOffline)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName name = asm.GetName();
            this.assemName = name.Name;
            this.assemVer = name.Version.ToString();

            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;
            // Selecting index 0 before any read leaves the combo box with a valid selection when
            // the control is offline or the read fails.
            this.cboSource.SelectedIndex = 0;

            // Editing is disabled when the control is offline, or when that combination of module
            // flags holds. In the second case OffLineFlag is false, so the current values are
            // still read and shown.
            if (OffLineFlag || (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline))
            {
                this.cboSource.Enabled = false;
                this.txtHostValue.Enabled = false;
                this.btnSet.Enabled = false;
            }
            if (!OffLineFlag)
                GetLEDConfig();
        }

        private short GetLEDConfig()
        {
            short iErr = 0;
            short source = 0;
            float hostValue = 0;
            CmdDebug cmd = new CmdDebug("GetLEDConfig");

            try
            {
                // Returns the protocol status. A nonzero status leaves the controls as they were.
                iErr = Protocol.GetLEDConfig(gIO, ref cmd, ref source, ref hostValue);
                if (iErr == 0)
                {
                    // A source code outside the combo box items keeps the current selection, but
                    // the host value text is still updated.
                    if (source >= 0 && source < cboSource.Items.Count)
                        this.cboSource.SelectedIndex = source;
                    this.txtHostValue.Text = hostValue.ToString();
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetLEDConfig");
            }
            return iErr;
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            // The flag stays set for the whole write-and-reread sequence. It is cleared after it
            // on every path, because exceptions are caught inside.
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                CmdDebug cmd = new CmdDebug("SetLEDConfig");
                try
                {
                    // The combo index is sent as the source code. The setting is read back only
                    // when the write succeeds, so a failed write leaves the shown values
                    // unchanged.
                    if (Protocol.SetLEDConfig(gIO, ref cmd, (short)cboSource.SelectedIndex, Utility.Str2Float(txtHostValue.Text)) == 0)
                        GetLEDConfig();
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at SetLEDConfig");
                }
            }
            Var.waitFlag = false;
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
            this.lbLED = new Label();
            this.lbSource = new Label();
            this.cboSource = new ComboBox();
            this.lbHostValue = new Label();
            this.txtHostValue = new TextBox();
            this.btnSet = new Button();
            this.SuspendLayout();
            // 
            // lbLED
            // 
            this.lbLED.Location = new Point(3, 2);
            this.lbLED.Name = "lbLED";
            this.lbLED.Size = new Size(150, 18);
            this.lbLED.Text = "LED Display";
            // 
            // lbSource
            // 
            this.lbSource.Location = new Point(5, 25);
            this.lbSource.Name = "lbSource";
            this.lbSource.Size = new Size(50, 20);
            this.lbSource.Text = "Show";
            this.lbSource.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cboSource
            // 
            this.cboSource.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSource.Items.Add("AI Channel 0");
            this.cboSource.Items.Add("Host Value");
            this.cboSource.Location = new Point(58, 24);
            this.cboSource.Name = "cboSource";
            this.cboSource.Size = new Size(110, 23);
            this.cboSource.TabIndex = 1;
            // 
            // lbHostValue
            // 
            this.lbHostValue.Location = new Point(178, 25);
            this.lbHostValue.Name = "lbHostValue";
            this.lbHostValue.Size = new Size(70, 20);
            this.lbHostValue.Text = "Host Value";
            this.lbHostValue.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtHostValue
            // 
            this.txtHostValue.Location = new Point(250, 24);
            this.txtHostValue.Name = "txtHostValue";
            this.txtHostValue.Size = new Size(70, 23);
            this.txtHostValue.TabIndex = 2;
            this.txtHostValue.Text = "0";
            // 
            // btnSet
            // 
            this.btnSet.Location = new Point(328, 23);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new Size(50, 23);
            this.btnSet.TabIndex = 3;
            this.btnSet.Text = "Set";
            this.btnSet.Click += new EventHandler(this.btnSet_Click);
            // 
            // LEDCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbLED);
            this.Controls.Add(this.lbSource);
            this.Controls.Add(this.cboSource);
            this.Controls.Add(this.lbHostValue);
            this.Controls.Add(this.txtHostValue);
            this.Controls.Add(this.btnSet);
            this.Name = "LEDCtrl";
            this.Size = new Size(385, 52);
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
