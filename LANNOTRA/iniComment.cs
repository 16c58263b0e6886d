/*
 * Keeps a free-text description that is saved together with the module's configuration commands in
 * an INI file. The constructor fills the text box from the COMMENTS section of the automatic
 * configuration file. ToRemote writes that file, creating its folder first, and the Save As button
 * writes the same content to a file the user picks. Both go through SaveConfig, and errors while
 * reading or saving are reported through EventCenter rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// 組態檔註解: 與模組組態命令一起存入自動組態檔 ([COMMENTS] Description)
    /// </summary>
    public class iniComment : UserControl
    {
        CIO gIO;
        /// <summary>
        /// Name and version of the executing assembly, filled in by the constructor.
        /// </summary>
        public string assemName = String.Empty;
        public string assemVer = String.Empty;
        // Document 的預設自動組態檔
        const string configFile = "autoConfig.ini";

        private Label lbComment;
        private TextBox txtComment;
        public Button btnSaveAs;
        private IContainer components = null;

        public iniComment(CIO io)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName name = asm.GetName();
            this.assemName = name.Name;
            this.assemVer = name.Version.ToString();

            InitializeComponent();
            this.gIO = io;

            string comment = String.Empty;
            try
            {
                // If reading throws, the error is reported and the text box keeps its empty text.
                INI iniFile = new INI(Document.autoConfigPath + configFile);
                iniFile.ReadINI("COMMENTS", "Description", String.Empty, ref comment);
                txtComment.Text = comment;
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at load " + configFile);
            }
        }  //iniComment

        /// <summary>
        /// 將組態命令及註解存入自動組態檔
        /// </summary>
        public void ToRemote()
        {
            try
            {
                FileUtil.MKDir(Document.autoConfigPath);
                SaveConfig(Document.autoConfigPath + configFile);
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at save " + configFile);
            }
        }

        /// <summary>
        /// 模組所在插槽的組態命令 (Document.configArr, 格式同 SaveSlotAutoConfigCmd) 及註解寫入 file
        /// </summary>
        private void SaveConfig(string file)
        {
            INI iniFile = new INI(file);
            string slot = "Slot" + gIO.slotLocate.ToString();

            iniFile.WriteINI("COMMENTS", "Description", txtComment.Text);
            // Slot data is written only when the module's slot indexes a non-null entry of
            // Document.configArr; otherwise the file holds just the description.
            if (Document.configArr != null && gIO.slotLocate >= 0 && gIO.slotLocate < Document.configArr.Length
                && Document.configArr[gIO.slotLocate] != null)
            {
                AutoConfigStruct config = Document.configArr[gIO.slotLocate];
                for (int j = 0; j < config.ConfigDescrName.Count; j++)
                    iniFile.WriteINI(slot + "_Comments", config.ConfigDescrName[j], config.ConfigDescr[j]);
                iniFile.WriteINI(slot, "ID", config.ConfigID);
                // Count and keys are two-digit hex: 3 commands in slot 2 give [Slot2] TOTAL=03
                // with C00, C01, C02, and 26 commands give TOTAL=1A ending at C19.
                iniFile.WriteINI(slot, "TOTAL", String.Format("{0:X2}", config.ConfigCmd.Count));
                for (int j = 0; j < config.ConfigCmd.Count; j++)
                    iniFile.WriteINI(slot, "C" + String.Format("{0:X2}", j), config.ConfigCmd[j]);
            }
            // Saved in every case, so the description is stored even without slot data.
            iniFile.Save(file);
        }

        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Configuration File (*.ini)|*.ini";
            dlg.InitialDirectory = Document.autoConfigPath;
            dlg.FileName = configFile;
            try
            {
                // Cancelling writes nothing, and this button never touches the automatic
                // configuration file unless the user picks it.
                if (dlg.ShowDialog() == DialogResult.OK)
                    SaveConfig(dlg.FileName);
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at save " + dlg.FileName);
            }
            dlg.Dispose();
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
            this.lbComment = new Label();
            this.txtComment = new TextBox();
            this.btnSaveAs = new Button();
            this.SuspendLayout();
            // 
            // lbComment
            // 
            this.lbComment.Location = new Point(0, 7);
            this.lbComment.Name = "lbComment";
            this.lbComment.Size = new Size(62, 18);
            this.lbComment.Text = "Comment";
            // 
            // txtComment
            // 
            this.txtComment.Location = new Point(64, 3);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new Size(200, 23);
            this.txtComment.TabIndex = 1;
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Location = new Point(270, 2);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new Size(90, 26);
            this.btnSaveAs.TabIndex = 2;
            this.btnSaveAs.Text = "Save As";
            this.btnSaveAs.Click += new EventHandler(this.btnSaveAs_Click);
            // 
            // iniComment
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbComment);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.btnSaveAs);
            this.Name = "iniComment";
            this.Size = new Size(360, 30);
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
