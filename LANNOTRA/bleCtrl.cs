/*
 * Reads and writes the module's Bluetooth name and enable flag through the shared CIO object. The
 * constructor reads the settings once when online, and Apply writes them and then reads them back.
 * Offline, Apply is disabled and no command is sent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// 藍牙 (Bluetooth) 名稱及啟用設定
    /// </summary>
    public class bleCtrl : UserControl
    {
        CIO gIO;

        private Label lbName;
        private TextBox txtName;
        private CheckBox ckEnable;
        private Button btnApply;
        private IContainer components = null;

        public bleCtrl(CIO io, bool ifOffline)
        {
            InitializeComponent();
            this.gIO = io;

            // Offline no command is sent, so the name stays blank and the box unchecked.
            if (ifOffline)
                btnApply.Enabled = false;
            else
                GetBLEConfig();
        }  //bleCtrl

        /// <summary>
        /// Returns the protocol error code, 0 on success; if an exception is thrown, it is reported
        /// through EventCenter, the controls stay unchanged and 0 is returned.
        /// </summary>
        private short GetBLEConfig()
        {
            short iErr = 0;
            string name = String.Empty;
            short enable = 0;
            CmdDebug cmd = new CmdDebug("GetBLEConfig");
            try
            {
                iErr = Protocol.GetBLEConfig(gIO, ref cmd, ref name, ref enable);
                if (iErr == 0)
                {
                    txtName.Text = name;
                    // Only 1 counts as enabled.
                    ckEnable.Checked = (enable == 1);
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetBLEConfig");
            }
            return iErr;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            CmdDebug cmd = new CmdDebug("SetBLEConfig");
            // The wait flag is raised for the command and lowered afterwards whether or not
            // Var.waitReady succeeded.
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                try
                {
                    short enable = (short)(ckEnable.Checked ? 1 : 0);
                    // On success the settings are read back, so the controls show what the device
                    // stored.
                    if (Protocol.SetBLEConfig(gIO, ref cmd, txtName.Text, enable) == 0)
                        GetBLEConfig();
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at SetBLEConfig");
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
            this.lbName = new Label();
            this.txtName = new TextBox();
            this.ckEnable = new CheckBox();
            this.btnApply = new Button();
            this.SuspendLayout();
            // 
            // lbName
            // 
            this.lbName.Location = new Point(20, 23);
            this.lbName.Name = "lbName";
            this.lbName.Size = new Size(120, 18);
            this.lbName.Text = "Bluetooth Name";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(150, 20);
            this.txtName.MaxLength = 32;
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(180, 23);
            this.txtName.TabIndex = 1;
            // 
            // ckEnable
            // 
            this.ckEnable.Location = new Point(150, 55);
            this.ckEnable.Name = "ckEnable";
            this.ckEnable.Size = new Size(180, 20);
            this.ckEnable.TabIndex = 2;
            this.ckEnable.Text = "Enable Bluetooth";
            // 
            // btnApply
            // 
            this.btnApply.Location = new Point(150, 90);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(80, 25);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new EventHandler(this.btnApply_Click);
            // 
            // bleCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.ckEnable);
            this.Controls.Add(this.btnApply);
            this.Name = "bleCtrl";
            this.Size = new Size(784, 339);
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
