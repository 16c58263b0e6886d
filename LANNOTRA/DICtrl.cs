/*
 * A Windows Forms control that shows one column per channel with ON/OFF lamps for the module's
 * digital inputs and outputs, and repaints them from a single alarm-status read on each poll. The
 * constructor lays out the lamp grid from the module's DI and DO channel counts. UpdateAlarmDIO
 * then reads both masks, colours each lamp from its bit and reports which inputs changed since the
 * previous successful read. preDI is the only state carried between calls. When the control is
 * built offline it never reads, so every lamp stays at its initial OFF state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// DI 與 DO 的狀態燈號, 每個通道一個 (UpdateAlarmDIO 每次監看讀一次)
    /// </summary>
    public class DICtrl : UserControl
    {
        /// <summary>
        /// Device handle; its module supplies the channel counts, and the same handle is passed to
        /// every status read.
        /// </summary>
        CIO gIO;
        public string assemName = String.Empty;
        public string assemVer = String.Empty;
        bool OffLineFlag = false;
        /// <summary>
        /// DI mask from the last successful read. It starts at 0, so the first successful read
        /// reports every input that is already ON as a rising edge.
        /// </summary>
        short preDI = 0;
        Label[] lbDI;
        Label[] lbDO;
        Label[] lbCH;
        Color onColor = Color.Lime;
        Color onForeColor = Color.DimGray;
        Color offColor = Color.FromArgb(0, 64, 0);
        Color offForeColor = Color.LightGray;

        private Label lbDITitle;
        private Label lbDOTitle;
        private IContainer components = null;

        public DICtrl(CIO io, bool ifOffline)
        {
            // Name and version come from the executing assembly and are kept in the public fields
            // for callers to show.
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName name = asm.GetName();
            this.assemName = name.Name;
            this.assemVer = name.Version.ToString();

            // Must run before InitDIO, which places the DI and DO rows at lbDITitle.Top and
            // lbDOTitle.Top.
            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;
            InitDIO(gIO.module.diCh, gIO.module.doCh);
        }

        private void InitDIO(int diCh, int doCh)
        {
            // Column i sits at x = 40 + 45*i, for example channel 3 at 175. Lamps are 42 wide,
            // which leaves a 3-pixel gap between columns.
            int xOfs = 45;
            int lOft = 40;
            // The channel-number header covers the larger of the two counts, so DI and DO lamps of
            // the same index line up under one number.
            int count = Math.Max(diCh, doCh);

            lbCH = new Label[count];
            lbDI = new Label[diCh];
            lbDO = new Label[doCh];
            for (int i = 0; i < count; i++)
            {
                lbCH[i] = new Label();
                lbCH[i].Size = new Size(42, 15);
                lbCH[i].Name = "CH" + i.ToString();
                lbCH[i].Text = i.ToString();
                lbCH[i].TextAlign = ContentAlignment.TopCenter;
                lbCH[i].Location = new Point(lOft + i * xOfs, 5);
                this.Controls.Add(lbCH[i]);
            }
            for (int i = 0; i < diCh; i++)
            {
                lbDI[i] = new Label();
                lbDI[i].Size = new Size(42, 20);
                lbDI[i].Name = "DI" + i.ToString();
                lbDI[i].TextAlign = ContentAlignment.MiddleCenter;
                lbDI[i].Location = new Point(lOft + i * xOfs, lbDITitle.Top);
                SetColor(lbDI[i], 0);
                this.Controls.Add(lbDI[i]);
            }
            for (int i = 0; i < doCh; i++)
            {
                lbDO[i] = new Label();
                lbDO[i].Size = new Size(42, 20);
                lbDO[i].Name = "DO" + i.ToString();
                lbDO[i].TextAlign = ContentAlignment.MiddleCenter;
                lbDO[i].Location = new Point(lOft + i * xOfs, lbDOTitle.Top);
                SetColor(lbDO[i], 0);
                this.Controls.Add(lbDO[i]);
            }

            // A row title is hidden when its row has no lamps, but the title keeps its place in
            // the layout.
            lbDITitle.Visible = diCh > 0;
            lbDOTitle.Visible = doCh > 0;
            // Width fits the widest row. With diCh 8 and doCh 4, count is 8 and the width is 40 +
            // 360 + 5 = 405.
            this.Width = lOft + count * xOfs + 5;
            // Height ends 5 pixels below the DO row (47 + 20 + 5 = 72), or below the DI row (22 +
            // 20 + 5 = 47) when there are no outputs.
            if (doCh > 0)
                this.Height = lbDOTitle.Top + lbDOTitle.Height + 5;
            else
                this.Height = lbDITitle.Top + lbDITitle.Height + 5;
        }

        /// <summary>
        /// 讀取 DI/DO 狀態並更新燈號; newDI = DI 狀態, hiDI / lowDI = 上次讀取後變為 ON / OFF 的 DI
        /// </summary>
        public void UpdateAlarmDIO(ref short newDI, ref short hiDI, ref short lowDI)
        {
            short diVal = 0;
            short doVal = 0;
            short unUsed = 0;
            short iErr = 0;

            // Offline returns before any read, so the caller's ref values are left exactly as they
            // were passed in.
            if (OffLineFlag)
                return;

            CmdDebug cmd = new CmdDebug("GetAlarmDIOStatus");
            try
            {
                // One command returns both the DI and the DO masks; the third value is not used
                // here.
                iErr = AIProtocol.GetSimpleAI_AlarmStatus_DIO(gIO, ref cmd, ref diVal, ref doVal, ref unUsed);
                if (iErr == 0)
                {
                    // Lamp i shows bit i of the mask. For example, diVal 0x0005 lights channels 0
                    // and 2.
                    for (int i = 0; i < lbDI.Length; i++)
                        SetColor(lbDI[i], (byte)((diVal >> i) & 1));
                    for (int i = 0; i < lbDO.Length; i++)
                        SetColor(lbDO[i], (byte)((doVal >> i) & 1));

                    // The ref outputs are written only after a successful read. On an error status
                    // or an exception they keep the caller's values.
                    newDI = diVal;
                    // Rising edges are bits set now but clear before; falling edges are the
                    // reverse. With preDI 0b0101 and diVal 0b0110, hiDI is 0b0010 and lowDI is
                    // 0b0001.
                    hiDI = (short)(diVal & ~preDI);
                    lowDI = (short)(~diVal & preDI);
                    // preDI moves forward only on success, so an edge that happens across failed
                    // reads is reported on the next good one.
                    preDI = diVal;
                }
            }
            catch (Exception ex)
            {
                // The exception is reported through EventCenter and not rethrown, so a polling
                // loop that calls this keeps running.
                EventCenter.Raise(ex.Message, "Exception at UpdateAlarmDIO");
            }
        }

        void SetColor(Label lb, byte on)
        {
            // Any value other than 1 is drawn as OFF.
            if (on == 1)
            {
                lb.BackColor = onColor;
                lb.ForeColor = onForeColor;
                lb.Text = "ON";
            }
            else
            {
                lb.BackColor = offColor;
                lb.ForeColor = offForeColor;
                lb.Text = "OFF";
            }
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
            this.lbDITitle = new Label();
            this.lbDOTitle = new Label();
            this.SuspendLayout();
            // 
            // lbDITitle
            // 
            this.lbDITitle.Location = new Point(3, 22);
            this.lbDITitle.Name = "lbDITitle";
            this.lbDITitle.Size = new Size(35, 20);
            this.lbDITitle.Text = "DI";
            this.lbDITitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lbDOTitle
            // 
            this.lbDOTitle.Location = new Point(3, 47);
            this.lbDOTitle.Name = "lbDOTitle";
            this.lbDOTitle.Size = new Size(35, 20);
            this.lbDOTitle.Text = "DO";
            this.lbDOTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // DICtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbDITitle);
            this.Controls.Add(this.lbDOTitle);
            this.Name = "DICtrl";
            this.Size = new Size(320, 72);
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
