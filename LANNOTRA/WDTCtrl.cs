/*
 * Shows and edits the host watchdog of the module reached through the shared CIO object: whether
 * it is enabled, its timeout, and whether it has timed out. The constructor reads the current
 * settings once. The Set button writes the settings and reads them back. The owner is expected to
 * call UpdateWDT repeatedly to refresh the status lamp and the shared gIO.wdtTimeout flag. No
 * command is sent offline, and the write buttons are disabled offline or in RU87K
 * auto-configuration.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// 主機看門狗 (Host WDT): 啟用, 逾時時間, 狀態及清除
    /// </summary>
    public class WDTCtrl : UserControl
    {
        CIO gIO;
        /// <summary>
        /// Name and version of the executing assembly, filled in by the constructor.
        /// </summary>
        public string assemName = String.Empty;
        public string assemVer = String.Empty;
        /// <summary>
        /// Set once by the constructor; when true, UpdateWDT returns at once and no status command
        /// is sent.
        /// </summary>
        bool OffLineFlag = false;

        private CheckBox ckEnable;
        private Label lbTimeout;
        private NumericUpDown txtTimeout;
        private Label lbSecond;
        private Button btnSet;
        private Label lbStatus;
        private Label lbWDTStatus;
        private Button btnClear;
        private Label lbSafeInfo;
        private IContainer components = null;

        public WDTCtrl(CIO io, bool ifOffline)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName name = asm.GetName();
            this.assemName = name.Name;
            this.assemVer = name.Version.ToString();

            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;

            // 離線時無模組可設定; RU87K 自動組態時唯讀
            if (ifOffline || (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline))
            {
                // Both write buttons are disabled; because the first test short-circuits,
                // gIO.module is consulted only when the control is online.
                btnSet.Enabled = false;
                btnClear.Enabled = false;
            }
            // Offline there is no device to read, so the controls keep their designer defaults.
            if (!ifOffline)
                GetWDT();
        }  //WDTCtrl

        /// <summary>
        /// Reads the enable flag and the timeout, which arrives in tenths of a second. Returns the
        /// protocol error code, 0 on success; if an exception is thrown, it is reported through
        /// EventCenter and 0 is returned.
        /// </summary>
        private short GetWDT()
        {
            short iErr = 0;
            short enable = 0;
            short timeout = 0;
            CmdDebug cmd = new CmdDebug("GetHostWDT");
            try
            {
                iErr = Protocol.GetHostWDT(gIO, ref cmd, ref enable, ref timeout);
                if (iErr == 0)
                {
                    ckEnable.Checked = (enable == 1);
                    // Only 1..2550 converts into the spinner's 0.1..255.0 s range, e.g. 25 shows
                    // as 2.5; other values leave the spinner unchanged instead of letting
                    // NumericUpDown throw.
                    if (timeout >= 1 && timeout <= 2550)
                        txtTimeout.Value = (decimal)timeout / 10;
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetHostWDT");
            }
            return iErr;
        }

        /// <summary>
        /// 每次監控迴圈呼叫: 讀取看門狗狀態, 設定 gIO.wdtTimeout
        /// </summary>
        public void UpdateWDT()
        {
            short status = 0;
            if (OffLineFlag)
                return;
            CmdDebug cmd = new CmdDebug("GetHostWDTStatus");
            try
            {
                // Status 1 means timed out; after a failed read, gIO.wdtTimeout and the lamp keep
                // their previous state.
                if (Protocol.GetHostWDTStatus(gIO, ref cmd, ref status) == 0)
                {
                    gIO.wdtTimeout = (status == 1);
                    SetLamp(gIO.wdtTimeout);
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetHostWDTStatus");
            }
        }

        void SetLamp(bool timeout)
        {
            if (timeout)
            {
                lbWDTStatus.BackColor = Color.Red;
                lbWDTStatus.Text = "Timeout";
            }
            else
            {
                lbWDTStatus.BackColor = Color.LimeGreen;
                lbWDTStatus.Text = "Normal";
            }
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            CmdDebug cmd = new CmdDebug("SetHostWDT");
            // The wait flag is raised for the duration of the command and lowered afterwards
            // whether or not Var.waitReady succeeded.
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                try
                {
                    short enable = (short)(ckEnable.Checked ? 1 : 0);
                    // Converts seconds back to tenths, e.g. 2.5 becomes 25; rounding gives a whole
                    // count before the cast to short.
                    short timeout = (short)Math.Round(txtTimeout.Value * 10);
                    // On success the settings are read back, so the controls show what the device
                    // accepted.
                    if (Protocol.SetHostWDT(gIO, ref cmd, enable, timeout) == 0)
                        GetWDT();
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at SetHostWDT");
                }
            }
            Var.waitFlag = false;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            CmdDebug cmd = new CmdDebug("ClearHostWDTStatus");
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                try
                {
                    // Refreshes the lamp right after a successful clear instead of waiting for the
                    // next monitoring call.
                    if (Protocol.ClearHostWDTStatus(gIO, ref cmd) == 0)
                        UpdateWDT();
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at ClearHostWDTStatus");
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
            this.ckEnable = new CheckBox();
            this.lbTimeout = new Label();
            this.txtTimeout = new NumericUpDown();
            this.lbSecond = new Label();
            this.btnSet = new Button();
            this.lbStatus = new Label();
            this.lbWDTStatus = new Label();
            this.btnClear = new Button();
            this.lbSafeInfo = new Label();
            ((ISupportInitialize)(this.txtTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // ckEnable
            // 
            this.ckEnable.Location = new Point(20, 20);
            this.ckEnable.Name = "ckEnable";
            this.ckEnable.Size = new Size(220, 20);
            this.ckEnable.TabIndex = 1;
            this.ckEnable.Text = "Enable Host Watchdog";
            // 
            // lbTimeout
            // 
            this.lbTimeout.Location = new Point(20, 56);
            this.lbTimeout.Name = "lbTimeout";
            this.lbTimeout.Size = new Size(120, 18);
            this.lbTimeout.Text = "Timeout";
            // 
            // txtTimeout
            // 
            this.txtTimeout.DecimalPlaces = 1;
            this.txtTimeout.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.txtTimeout.Location = new Point(150, 53);
            this.txtTimeout.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.txtTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.txtTimeout.Name = "txtTimeout";
            this.txtTimeout.Size = new Size(80, 24);
            this.txtTimeout.TabIndex = 2;
            this.txtTimeout.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // lbSecond
            // 
            this.lbSecond.Location = new Point(240, 56);
            this.lbSecond.Name = "lbSecond";
            this.lbSecond.Size = new Size(160, 18);
            this.lbSecond.Text = "Second (0.1 ~ 255.0)";
            // 
            // btnSet
            // 
            this.btnSet.Location = new Point(150, 90);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new Size(80, 25);
            this.btnSet.TabIndex = 3;
            this.btnSet.Text = "Set";
            this.btnSet.Click += new EventHandler(this.btnSet_Click);
            // 
            // lbStatus
            // 
            this.lbStatus.Location = new Point(20, 143);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new Size(120, 18);
            this.lbStatus.Text = "Host WDT Status";
            // 
            // lbWDTStatus
            // 
            this.lbWDTStatus.BackColor = Color.LimeGreen;
            this.lbWDTStatus.BorderStyle = BorderStyle.FixedSingle;
            this.lbWDTStatus.ForeColor = Color.White;
            this.lbWDTStatus.Location = new Point(150, 140);
            this.lbWDTStatus.Name = "lbWDTStatus";
            this.lbWDTStatus.Size = new Size(80, 22);
            this.lbWDTStatus.Text = "Normal";
            this.lbWDTStatus.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnClear
            // 
            this.btnClear.Location = new Point(240, 139);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(80, 25);
            this.btnClear.TabIndex = 4;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // lbSafeInfo
            // 
            this.lbSafeInfo.Location = new Point(20, 190);
            this.lbSafeInfo.Name = "lbSafeInfo";
            this.lbSafeInfo.Size = new Size(700, 18);
            this.lbSafeInfo.Text = "When the host watchdog times out, the module sets its outputs to the safe values.";
            // 
            // WDTCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.ckEnable);
            this.Controls.Add(this.lbTimeout);
            this.Controls.Add(this.txtTimeout);
            this.Controls.Add(this.lbSecond);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.lbWDTStatus);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.lbSafeInfo);
            this.Name = "WDTCtrl";
            this.Size = new Size(784, 339);
            ((ISupportInitialize)(this.txtTimeout)).EndInit();
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
