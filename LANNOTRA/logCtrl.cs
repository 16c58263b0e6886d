/*
 * Shows and changes the module's data logger settings: logging on or off, the interval in seconds
 * and the count of stored records. Unless offline, the constructor reads the settings once through
 * GetLogConfig, and the monitor loop calls UpdateLogStatus for the count. Set and Clear each send
 * one command while Var.waitFlag is raised. When it returns 0 they read the state back, so the
 * screen shows what the module holds rather than what was typed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// 資料記錄器 (Data Logger): 記錄啟用, 記錄間隔, 已存筆數及清除
    /// </summary>
    public class logCtrl : UserControl
    {
        CIO gIO;
        bool OffLineFlag = false;

        private CheckBox ckLogging;
        private Label lbInterval;
        private NumericUpDown txtInterval;
        private Label lbSecond;
        private Button btnSet;
        private Label lbStatus;
        private Label lbLogStatus;
        private Label lbRecords;
        private Label txtRecords;
        private Button btnClear;
        private IContainer components = null;

        public logCtrl(CIO io, bool ifOffline)
        {
            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;

            // 離線時無模組可設定; RU87K 自動組態時唯讀
            if (ifOffline || (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline))
            {
                btnSet.Enabled = false;
                btnClear.Enabled = false;
            }
            if (!ifOffline)
                GetLogConfig();
        }  //logCtrl

        private short GetLogConfig()
        {
            short iErr = 0;
            short enable = 0;
            short interval = 0;
            CmdDebug cmd = new CmdDebug("GetLogConfig");
            try
            {
                iErr = Protocol.GetLogConfig(gIO, ref cmd, ref enable, ref interval);
                if (iErr == 0)
                {
                    ckLogging.Checked = (enable == 1);
                    // The NumericUpDown accepts only 1..3600 and throws on other values, so an
                    // out-of-range reply leaves the previous interval shown.
                    if (interval >= 1 && interval <= 3600)
                        txtInterval.Value = interval;
                    // Check box and lamp both treat only an enable value of exactly 1 as logging;
                    // any other value shows Stopped.
                    SetLamp(enable == 1);
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetLogConfig");
            }
            return iErr;
        }

        /// <summary>
        /// 每次監控迴圈呼叫: 更新已存筆數
        /// </summary>
        public void UpdateLogStatus()
        {
            uint count = 0;
            // Offline there is no module, so the count keeps its last text.
            if (OffLineFlag)
                return;
            CmdDebug cmd = new CmdDebug("GetLogRecordCount");
            try
            {
                // On a non-zero result the previous count stays on screen.
                if (Protocol.GetLogRecordCount(gIO, ref cmd, ref count) == 0)
                    txtRecords.Text = count.ToString();
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetLogRecordCount");
            }
        }

        void SetLamp(bool logging)
        {
            if (logging)
            {
                lbLogStatus.BackColor = Color.LimeGreen;
                lbLogStatus.Text = "Logging";
            }
            else
            {
                lbLogStatus.BackColor = Color.Gray;
                lbLogStatus.Text = "Stopped";
            }
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            CmdDebug cmd = new CmdDebug("SetLogConfig");
            // The flag is raised before waiting and cleared at the end whether or not
            // Var.waitReady let the command run.
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                try
                {
                    short enable = (short)(ckLogging.Checked ? 1 : 0);
                    // A successful write is followed by GetLogConfig so the check box, interval
                    // and lamp show the values the module accepted.
                    if (Protocol.SetLogConfig(gIO, ref cmd, enable, (short)txtInterval.Value) == 0)
                        GetLogConfig();
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at SetLogConfig");
                }
            }
            Var.waitFlag = false;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            CmdDebug cmd = new CmdDebug("ClearLog");
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                try
                {
                    // After clearing, the count is read again at once instead of waiting for the
                    // next monitor cycle.
                    if (Protocol.ClearLog(gIO, ref cmd) == 0)
                        UpdateLogStatus();
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at ClearLog");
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
            this.ckLogging = new CheckBox();
            this.lbInterval = new Label();
            this.txtInterval = new NumericUpDown();
            this.lbSecond = new Label();
            this.btnSet = new Button();
            this.lbStatus = new Label();
            this.lbLogStatus = new Label();
            this.lbRecords = new Label();
            this.txtRecords = new Label();
            this.btnClear = new Button();
            ((ISupportInitialize)(this.txtInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // ckLogging
            // 
            this.ckLogging.Location = new Point(20, 20);
            this.ckLogging.Name = "ckLogging";
            this.ckLogging.Size = new Size(220, 20);
            this.ckLogging.TabIndex = 1;
            this.ckLogging.Text = "Enable Data Logging";
            // 
            // lbInterval
            // 
            this.lbInterval.Location = new Point(20, 56);
            this.lbInterval.Name = "lbInterval";
            this.lbInterval.Size = new Size(120, 18);
            this.lbInterval.Text = "Log Interval";
            // 
            // txtInterval
            // 
            this.txtInterval.Location = new Point(150, 53);
            this.txtInterval.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.txtInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.Size = new Size(80, 24);
            this.txtInterval.TabIndex = 2;
            this.txtInterval.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // lbSecond
            // 
            this.lbSecond.Location = new Point(240, 56);
            this.lbSecond.Name = "lbSecond";
            this.lbSecond.Size = new Size(160, 18);
            this.lbSecond.Text = "Second (1 ~ 3600)";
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
            this.lbStatus.Text = "Logger Status";
            // 
            // lbLogStatus
            // 
            this.lbLogStatus.BackColor = Color.Gray;
            this.lbLogStatus.BorderStyle = BorderStyle.FixedSingle;
            this.lbLogStatus.ForeColor = Color.White;
            this.lbLogStatus.Location = new Point(150, 140);
            this.lbLogStatus.Name = "lbLogStatus";
            this.lbLogStatus.Size = new Size(80, 22);
            this.lbLogStatus.Text = "Stopped";
            this.lbLogStatus.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbRecords
            // 
            this.lbRecords.Location = new Point(20, 179);
            this.lbRecords.Name = "lbRecords";
            this.lbRecords.Size = new Size(120, 18);
            this.lbRecords.Text = "Records Stored";
            // 
            // txtRecords
            // 
            this.txtRecords.BorderStyle = BorderStyle.Fixed3D;
            this.txtRecords.Location = new Point(150, 176);
            this.txtRecords.Name = "txtRecords";
            this.txtRecords.Size = new Size(80, 22);
            this.txtRecords.Text = "0";
            this.txtRecords.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnClear
            // 
            this.btnClear.Location = new Point(240, 175);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(110, 25);
            this.btnClear.TabIndex = 4;
            this.btnClear.Text = "Clear Records";
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // logCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.ckLogging);
            this.Controls.Add(this.lbInterval);
            this.Controls.Add(this.txtInterval);
            this.Controls.Add(this.lbSecond);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.lbLogStatus);
            this.Controls.Add(this.lbRecords);
            this.Controls.Add(this.txtRecords);
            this.Controls.Add(this.btnClear);
            this.Name = "logCtrl";
            this.Size = new Size(784, 339);
            ((ISupportInitialize)(this.txtInterval)).EndInit();
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
