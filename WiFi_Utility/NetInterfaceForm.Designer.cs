namespace WiFi_Utility
{
    partial class NetInterfaceForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetInterfaceForm));
            this.NetcomboBox = new System.Windows.Forms.ComboBox();
            this.btOK = new System.Windows.Forms.Button();
            this.lst = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // NetcomboBox
            // 
            this.NetcomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.NetcomboBox.FormattingEnabled = true;
            this.NetcomboBox.Location = new System.Drawing.Point(13, 7);
            this.NetcomboBox.Name = "NetcomboBox";
            this.NetcomboBox.Size = new System.Drawing.Size(386, 20);
            this.NetcomboBox.TabIndex = 1;
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(405, 6);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(64, 21);
            this.btOK.TabIndex = 2;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // lst
            // 
            this.lst.FormattingEnabled = true;
            this.lst.ItemHeight = 12;
            this.lst.Location = new System.Drawing.Point(13, 70);
            this.lst.Name = "lst";
            this.lst.Size = new System.Drawing.Size(531, 232);
            this.lst.TabIndex = 3;
            // 
            // NetInterfaceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(488, 36);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.NetcomboBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "NetInterfaceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Choose Network Interface";
            this.Load += new System.EventHandler(this.NetInterfaceForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox NetcomboBox;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.ListBox lst;
    }
}
