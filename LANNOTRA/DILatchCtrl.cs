/*
 * A Windows Forms control that shows, for each DI channel, whether the module has latched a rising
 * (High) or falling (Low) edge. It also has a button that clears those latches. The constructor
 * builds three rows from the module's DI count: channel number, High latch and Low latch.
 * UpdateDILatch issues one latch read per row through ReadDILatch, which paints each lamp from the
 * per-channel byte array the read returns. The Clear Latch button sends the clear command while
 * holding the shared Var wait flag, and refreshes both rows only when the clear succeeds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// DI 的上升 (High) 與下降 (Low) 閂鎖燈號及清除
    /// </summary>
    public class DILatchCtrl : UserControl
    {
        CIO gIO;
        public string assemName = String.Empty;
        public string assemVer = String.Empty;
        bool OffLineFlag = false;
        /// <summary>
        /// Lamp arrays are indexed by channel and have diCh entries; their length also sets how
        /// many channel bytes each latch read unpacks.
        /// </summary>
        Label[] lbHiLatch;
        Label[] lbLoLatch;
        Label[] lbCH;
        Color offColor = Color.FromArgb(0, 64, 0);
        Color onForeColor = Color.DimGray;
        Color offForeColor = Color.LightGray;

        private Label lbHigh;
        private Label lbLow;
        private Button btnClearLatch;
        private IContainer components = null;

        public DILatchCtrl(CIO io, bool ifOffline)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName name = asm.GetName();
            this.assemName = name.Name;
            this.assemVer = name.Version.ToString();

            // Must run before InitLatch, which positions rows and the button from lbHigh, lbLow
            // and btnClearLatch.
            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;
            InitLatch(gIO.module.diCh);

            // The clear button is disabled when offline, or when the module has both ru87K and
            // autoConfig set and the handle is not offline. The lamps are still built and read in
            // those cases.
            if (OffLineFlag || (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline))
                this.btnClearLatch.Enabled = false;
        }

        private void InitLatch(int diCh)
        {
            int xOfs = 45;
            // Columns start at x = 75 so they clear the 70-pixel-wide row titles. Column i is at
            // 75 + 45*i.
            int lOft = 75;

            lbCH = new Label[diCh];
            lbHiLatch = new Label[diCh];
            lbLoLatch = new Label[diCh];
            for (int i = 0; i < diCh; i++)
            {
                lbCH[i] = new Label();
                lbCH[i].Size = new Size(42, 15);
                lbCH[i].Name = "CH" + i.ToString();
                lbCH[i].Text = i.ToString();
                lbCH[i].TextAlign = ContentAlignment.TopCenter;
                lbCH[i].Location = new Point(lOft + i * xOfs, 5);
                this.Controls.Add(lbCH[i]);

                lbHiLatch[i] = new Label();
                lbHiLatch[i].Size = new Size(42, 20);
                lbHiLatch[i].Name = "LH" + i.ToString();
                lbHiLatch[i].TextAlign = ContentAlignment.MiddleCenter;
                lbHiLatch[i].Location = new Point(lOft + i * xOfs, lbHigh.Top);
                SetLatchColor(lbHiLatch[i], 0);
                this.Controls.Add(lbHiLatch[i]);

                lbLoLatch[i] = new Label();
                lbLoLatch[i].Size = new Size(42, 20);
                lbLoLatch[i].Name = "LL" + i.ToString();
                lbLoLatch[i].TextAlign = ContentAlignment.MiddleCenter;
                lbLoLatch[i].Location = new Point(lOft + i * xOfs, lbLow.Top);
                SetLatchColor(lbLoLatch[i], 0);
                this.Controls.Add(lbLoLatch[i]);
            }

            // The button follows the last column by 10 pixels. With diCh 8 it is at 75 + 360 + 10
            // = 445, and the control is 445 + 90 + 5 = 540 wide.
            btnClearLatch.Left = lOft + diCh * xOfs + 10;
            this.Width = btnClearLatch.Left + btnClearLatch.Width + 5;
            // Height ends 5 pixels below the Low row: 47 + 20 + 5 = 72.
            this.Height = lbLow.Top + lbLow.Height + 5;
        }

        /// <summary>
        /// 讀取上升與下降閂鎖 (每次監看兩個命令)
        /// </summary>
        public void UpdateDILatch()
        {
            if (OffLineFlag)
                return;

            // The two reads are independent commands, so a failure on the High read does not stop
            // the Low read.
            ReadDILatch(1, lbHiLatch);
            ReadDILatch(0, lbLoLatch);
        }

        short ReadDILatch(int hiLo, Label[] lbLatch)
        {
            short iErr = 0;
            uint latchVal = 0;
            // The buffer has one byte per lamp, so the reply is unpacked into exactly as many
            // channels as are drawn.
            byte[] buf = new byte[lbLatch.Length];
            CmdDebug cmd = new CmdDebug(hiLo == 1 ? "DIHiLatch" : "DILoLatch");

            try
            {
                // Only buf is used to paint the lamps; the packed mask returned in latchVal is
                // discarded.
                iErr = DIOProtocol.ReadDILatch(gIO, ref cmd, hiLo, ref latchVal, buf);
                if (iErr == 0)
                {
                    // On a nonzero status the lamps keep whatever they showed before.
                    for (int i = 0; i < lbLatch.Length; i++)
                        SetLatchColor(lbLatch[i], buf[i]);
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at ReadDILatch");
            }
            // The status is returned, but UpdateDILatch does not look at it.
            return iErr;
        }

        void SetLatchColor(Label lb, byte on)
        {
            if (on == 1)
            {
                // A latched edge is shown in red with "1"; anything other than 1 shows "0".
                lb.BackColor = Color.Red;
                lb.ForeColor = onForeColor;
                lb.Text = "1";
            }
            else
            {
                lb.BackColor = offColor;
                lb.ForeColor = offForeColor;
                lb.Text = "0";
            }
        }

        private void btnClearLatch_Click(object sender, EventArgs e)
        {
            // The flag is raised before waitReady and lowered afterwards on every path, including
            // when waitReady returns false. DOAlarmCtrl uses the same pattern around its writes.
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                CmdDebug cmd = new CmdDebug("ClearDILatch");
                try
                {
                    // The lamps are refreshed only when the clear returns 0, so they show the
                    // module's state after the clear rather than an assumed all-zero state.
                    if (DIOProtocol.ClearDILatch(gIO, ref cmd) == 0)
                        UpdateDILatch();
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at ClearDILatch");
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
            this.lbHigh = new Label();
            this.lbLow = new Label();
            this.btnClearLatch = new Button();
            this.SuspendLayout();
            // 
            // lbHigh
            // 
            this.lbHigh.Location = new Point(3, 22);
            this.lbHigh.Name = "lbHigh";
            this.lbHigh.Size = new Size(70, 20);
            this.lbHigh.Text = "High Latch";
            this.lbHigh.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lbLow
            // 
            this.lbLow.Location = new Point(3, 47);
            this.lbLow.Name = "lbLow";
            this.lbLow.Size = new Size(70, 20);
            this.lbLow.Text = "Low Latch";
            this.lbLow.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnClearLatch
            // 
            this.btnClearLatch.Location = new Point(350, 34);
            this.btnClearLatch.Name = "btnClearLatch";
            this.btnClearLatch.Size = new Size(90, 22);
            this.btnClearLatch.TabIndex = 1;
            this.btnClearLatch.Text = "Clear Latch";
            this.btnClearLatch.Click += new EventHandler(this.btnClearLatch_Click);
            // 
            // DILatchCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbHigh);
            this.Controls.Add(this.lbLow);
            this.Controls.Add(this.btnClearLatch);
            this.Name = "DILatchCtrl";
            this.Size = new Size(445, 72);
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
