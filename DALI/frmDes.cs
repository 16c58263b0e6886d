/*
 * Shows a dialog where the user names and describes a DALI configuration, and logs it. The
 * DALIStruct given to the constructor is kept in dConf. On OK, btnOK_Click copies both text boxes
 * into it and opens DALI_Configurations.csv under Document.logPath with a header line. It then
 * appends one comma-joined row of the struct's settings and closes the log and the form. Cancel
 * empties the static Description and closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    public class frmDes : Form
    {
        /// <summary>
        /// Target of btnOK_Click, which writes the typed name and description into it before
        /// building the row.
        /// </summary>
        private DALIStruct dConf;

        /// <summary>
        /// Static, so shared by every instance; in this class only the Cancel handler writes it.
        /// </summary>
        public static string Description = string.Empty;
        private Button btnOK;
        private Button btnCancel;
        private TextBox txtDes;
        private Timer timer1;
        private Label lbOperation;
        private System.ComponentModel.IContainer components = null;
        private PictureBox picbox = new PictureBox(); 
        private TextBox txtOperation;
        private Label lbComment;
        public frmDes(DALIStruct config)
        {
           dConf=config;
            InitializeComponent();
        }

        private void frmDes_Load(object sender, EventArgs e)
        {

        }

        private void txtDes_GotFocus(object sender, EventArgs e)
        {
            // Selecting all text on focus lets the first keystroke replace the quoted prompt set
            // in InitializeComponent.
            txtDes.SelectionStart = 0;
            txtDes.SelectionLength = txtDes.Text.Length;

        }


        private void frmDes_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

          private void btnOK_Click(object sender, EventArgs e)
        {
            dConf.daliConfigName = txtOperation.Text;
            dConf.daliDescription = txtDes.Text;
              Log l = new Log(Document.logPath, "DALI_Configurations.csv");

              // The header names seventeen columns in the same order as the row built next, so add
              // or move a field in both places.
              l.OpenAppend("Name,Mode,Address Code,Group,Address,Max.Level,Min.Level,Power On Level,Failure Level,Fade Time,Fade Rate,Lamp Operation,Lamp Option,Lamp Level,Scene,Scene Level,Comments");

             // Only the name and description go through CsvField because they are free text; the
             // other values are joined as they are.
             string   sLog = CsvField(dConf.daliConfigName) + "," + 
                    dConf.addressOptionStr + ","+ 
                    dConf.addressOption +","+ 
                    dConf.group+","+ 
                    dConf.address+ "," + 
                    dConf.maxLevel + "," + 
                    dConf.minLevel + "," +
                    dConf.powerOnLevel + "," + 
                    dConf.failureLevel + "," + 
                    dConf.fadeTime + "," + 
                    dConf.fadeRate + "," + 
                    dConf.lampOptionStr + "," + 
                     dConf.lampOption + "," + 
                dConf.lampLevel+ "," + 
                    dConf.scene  + "," + 
                     dConf.sceneLevel  + "," + 
                CsvField(dConf.daliDescription);

  List<string> ls = new List<string>();
            ls.Add(sLog);
             l.Append(ls);
              l.CloseAppend();
            this.Close();
        }


        // A typed field with a comma, quote or line break goes in quotes, its quotes doubled (RFC 4180).
        private static string CsvField(string field)
        {
            // Example: a b,c comes back as "a b,c", and say "hi" comes back as "say ""hi""" with
            // its quotes doubled.
            if (field.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
                return field;
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Description = "";
            this.Close();
        }
        private void txtDes_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void txtDes_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Clears the description box and then disables the timer, so each start of the timer
            // gives one clear.
            txtDes.Text = "";
            timer1.Enabled = false;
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
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            txtDes = new System.Windows.Forms.TextBox();
            timer1 = new System.Windows.Forms.Timer();
            lbOperation = new System.Windows.Forms.Label();
            txtOperation = new System.Windows.Forms.TextBox();
            lbComment = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(38, 234);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(116, 33);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnCancel.Location = new System.Drawing.Point(160, 234);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(116, 33);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // txtDes
            // 
            txtDes.Location = new System.Drawing.Point(1, 70);
            txtDes.Multiline = true;
            txtDes.Name = "txtDes";
            txtDes.Size = new System.Drawing.Size(867, 122);
            txtDes.TabIndex = 0;
            txtDes.Text = "\"Write Description For DALI Configuration \"";
            txtDes.GotFocus += new System.EventHandler(txtDes_GotFocus);
            txtDes.KeyDown += new System.Windows.Forms.KeyEventHandler(txtDes_KeyDown);
            txtDes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtDes_KeyPress);
            // 
            // timer1
            // 
            timer1.Tick += new System.EventHandler(timer1_Tick);
            // 
            // lbOperation
            // 
            lbOperation.Location = new System.Drawing.Point(6, 9);
            lbOperation.Name = "lbOperation";
            lbOperation.Size = new System.Drawing.Size(125, 24);
            lbOperation.Text = "Configuration Name";
            // 
            // txtOperation
            // 
            txtOperation.Location = new System.Drawing.Point(153, 7);
            txtOperation.Name = "txtOperation";
            txtOperation.Size = new System.Drawing.Size(692, 23);
            txtOperation.TabIndex = 4;
            // 
            // lbComment
            // 
            lbComment.Location = new System.Drawing.Point(6, 43);
            lbComment.Name = "lbComment";
            lbComment.Size = new System.Drawing.Size(191, 24);
            lbComment.Text = "Description for configuration";
            // 
            // frmDes
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AutoScroll = true;
            ClientSize = new System.Drawing.Size(871, 270);
            Controls.Add(lbComment);
            Controls.Add(txtOperation);
            Controls.Add(lbOperation);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(txtDes);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmDes";
            Text = "frmDes";
            Load += new System.EventHandler(frmDes_Load);
            Closing += new System.ComponentModel.CancelEventHandler(frmDes_Closing);
            ResumeLayout(false);

        }




    }
}
