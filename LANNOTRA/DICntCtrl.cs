/*
 * A WinForms control that lays out a label, a count label and a Clear button for each DI channel
 * in gIO.module.diCh. It fills the counts through DIOProtocol when UpdateCnt is called, and a
 * button clears and re-reads only its own channel. In offline mode no reads happen, and the Clear
 * buttons are disabled when offline or when an ru87K module in auto-configuration is online.
 * Failures show "Error" in the count label, and exceptions go to EventCenter.Raise.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// DI 計數值 (十進位) 與每個通道的清除
    /// </summary>
    public class DICntCtrl : UserControl
    {
        CIO gIO;
        public string assemName = String.Empty;
        public string assemVer = String.Empty;
        bool OffLineFlag = false;
        Label[] lbCH;
        Label[] lbCnt;
        Button[] btnClear;

        private Label lbCounter;
        private IContainer components = null;

        /// <summary>
        /// 第三個參數呼叫端都傳 false, 不使用
        /// </summary>
        public DICntCtrl(CIO io, bool ifOffline, bool unUsed)
        {
            // Records this assembly's name and version in the public fields.
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName name = asm.GetName();
            this.assemName = name.Name;
            this.assemVer = name.Version.ToString();

            // The designer part runs first; gIO must be set before InitCnt, which reads
            // gIO.module.
            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;
            InitCnt(gIO.module.diCh);
        }

        private void InitCnt(int diCh)
        {
            int xOfs = 180;
            int fOfsY = 25;
            int yOfs = 25;
            int mid = 8;
            // Clearing is blocked offline, and also for an ru87K module with autoConfig while the
            // IO is online.
            bool readOnly = OffLineFlag || (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline);

            lbCH = new Label[diCh];
            lbCnt = new Label[diCh];
            btnClear = new Button[diCh];
            for (int i = 0; i < diCh; i++)
            {
                lbCH[i] = new Label();
                lbCH[i].Size = new Size(40, 20);
                lbCH[i].Name = "CH" + i.ToString();
                lbCH[i].Text = "DI" + i.ToString();
                lbCH[i].TextAlign = ContentAlignment.MiddleLeft;
                // Channels fill columns of eight: channel 10 goes to column 1, row 2, at x 185, y
                // 75.
                lbCH[i].Location = new Point(5 + (i / mid) * xOfs, fOfsY + (i % mid) * yOfs);
                this.Controls.Add(lbCH[i]);

                lbCnt[i] = new Label();
                lbCnt[i].Size = new Size(80, 20);
                lbCnt[i].Name = "Cnt" + i.ToString();
                lbCnt[i].Text = "0";
                lbCnt[i].TextAlign = ContentAlignment.MiddleRight;
                lbCnt[i].BackColor = Color.White;
                lbCnt[i].Location = new Point(lbCH[i].Left + lbCH[i].Width, lbCH[i].Top);
                this.Controls.Add(lbCnt[i]);

                btnClear[i] = new Button();
                btnClear[i].Size = new Size(50, 22);
                btnClear[i].Name = "Clr" + i.ToString();
                // The channel index is stored in Tag so one shared click handler can tell which
                // button was pressed.
                btnClear[i].Tag = i;
                btnClear[i].Text = "Clear";
                btnClear[i].Location = new Point(lbCnt[i].Left + lbCnt[i].Width + 3, lbCH[i].Top);
                btnClear[i].Enabled = !readOnly;
                btnClear[i].Click += new EventHandler(this.btnClear_Click);
                this.Controls.Add(btnClear[i]);
            }

            // Width is ceil(diCh/8) columns of 180 and height covers at most eight rows: 12
            // channels give 360 x 230. With 0 channels the width is 0 and the height is 30.
            this.Width = ((diCh + mid - 1) / mid) * xOfs;
            this.Height = fOfsY + Math.Min(diCh, mid) * yOfs + 5;
        }

        /// <summary>
        /// 讀取每個 DI 的計數值
        /// </summary>
        public void UpdateCnt()
        {
            // Offline, the labels keep their initial "0".
            if (OffLineFlag)
                return;

            // Loops over the built labels, so the count always matches InitCnt. Each channel is a
            // separate request.
            for (int i = 0; i < lbCnt.Length; i++)
                ReadDICnt(i);
        }

        short ReadDICnt(int chIndex)
        {
            short iErr = 0;
            uint cntVal = 0;
            CmdDebug cmd = new CmdDebug("ReadDICnt");

            try
            {
                iErr = DIOProtocol.ReadDICnt(gIO, ref cmd, chIndex, ref cntVal);
                if (iErr == 0)
                    lbCnt[chIndex].Text = cntVal.ToString();
                else
                    lbCnt[chIndex].Text = "Error";
            }
            catch (Exception ex)
            {
                // After an exception the label keeps its old text and iErr keeps its prior value,
                // 0 if the protocol call itself threw.
                EventCenter.Raise(ex.Message, "Exception at ReadDICnt");
            }
            return iErr;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Recovers the channel index through the Tag's string form.
            int chIndex = int.Parse(((Control)sender).Tag.ToString());

            // Sets the shared wait flag and clears the counter only if Var.waitReady() returns
            // true; the flag is reset afterwards in either case.
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                CmdDebug cmd = new CmdDebug("ClearDICnt");
                try
                {
                    // Re-reads only after a successful clear, so the label shows the module's new
                    // count.
                    if (DIOProtocol.ClearDICnt(gIO, ref cmd, chIndex) == 0)
                        ReadDICnt(chIndex);
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at ClearDICnt");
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
            this.lbCounter = new Label();
            this.SuspendLayout();
            // 
            // lbCounter
            // 
            this.lbCounter.Location = new Point(3, 3);
            this.lbCounter.Name = "lbCounter";
            this.lbCounter.Size = new Size(120, 18);
            this.lbCounter.Text = "DI Counter";
            // 
            // DICntCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbCounter);
            this.Name = "DICntCtrl";
            this.Size = new Size(180, 230);
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
