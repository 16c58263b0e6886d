/*
 * Lays out the remaining controls and events, then resumes layout of the tabs and form.
 */
namespace LANNOTRA
{
    public partial class frmUI6026 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each channel's combo box and button share one handler, with the channel number held as a
        /// string in Tag.
        /// </summary>
        private void InitializeAOTypesAndOtherTabs()
        {
            // The resource manager reads the resources built for the frmUI6026 type. In this
            // method it is used for just one lookup, the form icon near the end, so it has to be
            // created before that step runs.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUI6026));
            // 
            // lbDIL5
            // 
            this.lbDIL5.Location = new System.Drawing.Point(778, 155);
            this.lbDIL5.Name = "lbDIL5";
            this.lbDIL5.Size = new System.Drawing.Size(41, 20);
            this.lbDIL5.Text = "label32";
            // TopCenter keeps short latch text centred in the narrow 41-pixel cell, so the latch
            // columns line up under the headers set further down.
            this.lbDIL5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDIH6
            // 
            this.lbDIH6.BackColor = System.Drawing.Color.Black;
            // This is the high-latch cell of row 6, the deepest grid row placed in this method.
            // Its y of 178 puts it just below row 5 at 155.
            this.lbDIH6.Location = new System.Drawing.Point(708, 178);
            this.lbDIH6.Name = "lbDIH6";
            this.lbDIH6.Size = new System.Drawing.Size(41, 20);
            this.lbDIH6.Text = "label33";
            this.lbDIH6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDI5
            // 
            this.lbDI5.BackColor = System.Drawing.Color.Green;
            this.lbDI5.Location = new System.Drawing.Point(626, 155);
            this.lbDI5.Name = "lbDI5";
            this.lbDI5.Size = new System.Drawing.Size(41, 20);
            this.lbDI5.Text = "label34";
            // 
            // txtAO5
            // 
            this.txtAO5.Location = new System.Drawing.Point(306, 154);
            this.txtAO5.Name = "txtAO5";
            this.txtAO5.Size = new System.Drawing.Size(80, 23);
            // Tab order runs by TabIndex, not by position. The values 211 for channel 5 and 209
            // for channel 4 come after the four Output buttons (193 to 196), so keyboard focus
            // reaches these boxes only after the buttons.
            this.txtAO5.TabIndex = 211;
            // 
            // lbDIL4
            // 
            this.lbDIL4.BackColor = System.Drawing.Color.Black;
            this.lbDIL4.Location = new System.Drawing.Point(778, 130);
            this.lbDIL4.Name = "lbDIL4";
            this.lbDIL4.Size = new System.Drawing.Size(41, 20);
            this.lbDIL4.Text = "label35";
            this.lbDIL4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDIH4
            // 
            this.lbDIH4.BackColor = System.Drawing.Color.Black;
            this.lbDIH4.Location = new System.Drawing.Point(708, 130);
            this.lbDIH4.Name = "lbDIH4";
            this.lbDIH4.Size = new System.Drawing.Size(41, 20);
            this.lbDIH4.Text = "label36";
            this.lbDIH4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDI4
            // 
            this.lbDI4.BackColor = System.Drawing.Color.Green;
            this.lbDI4.Location = new System.Drawing.Point(626, 130);
            this.lbDI4.Name = "lbDI4";
            this.lbDI4.Size = new System.Drawing.Size(41, 20);
            this.lbDI4.Text = "label37";
            // 
            // txtAO4
            // 
            this.txtAO4.Location = new System.Drawing.Point(306, 129);
            this.txtAO4.Name = "txtAO4";
            this.txtAO4.Size = new System.Drawing.Size(80, 23);
            // Channel 4's box is 209, below channel 5's 211, so Tab moves through these two boxes
            // top to bottom, like the earlier rows.
            this.txtAO4.TabIndex = 209;
            // 
            // bAO3
            // 
            this.bAO3.Location = new System.Drawing.Point(388, 104);
            this.bAO3.Name = "bAO3";
            this.bAO3.Size = new System.Drawing.Size(62, 22);
            this.bAO3.TabIndex = 196;
            // The Tag is the channel number as a string, "3" here. It matches the value box on the
            // same row, which is how a click on this button is linked to channel 3.
            this.bAO3.Tag = "3";
            this.bAO3.Text = "Output";
            // All four buttons add the same DoWriteAO delegate. Inside the handler, the sender and
            // its Tag are the only way to tell which button was clicked. A new button therefore
            // needs both a Tag that no other button uses and this subscription.
            this.bAO3.Click += new System.EventHandler(this.DoWriteAO);
            // 
            // bAO2
            // 
            this.bAO2.Location = new System.Drawing.Point(388, 79);
            this.bAO2.Name = "bAO2";
            this.bAO2.Size = new System.Drawing.Size(62, 22);
            this.bAO2.TabIndex = 195;
            // The button TabIndex values rise with the channel (193, 194, 195, 196 for channels 0
            // to 3), so Tab visits the buttons top to bottom once all combos with lower indexes
            // are done.
            this.bAO2.Tag = "2";
            this.bAO2.Text = "Output";
            this.bAO2.Click += new System.EventHandler(this.DoWriteAO);
            // 
            // bAO1
            // 
            this.bAO1.Location = new System.Drawing.Point(388, 54);
            this.bAO1.Name = "bAO1";
            this.bAO1.Size = new System.Drawing.Size(62, 22);
            this.bAO1.TabIndex = 194;
            this.bAO1.Tag = "1";
            this.bAO1.Text = "Output";
            // Adding a handler with += appends it. If this block ran twice, DoWriteAO would be
            // called twice per click, because each subscription fires on its own.
            this.bAO1.Click += new System.EventHandler(this.DoWriteAO);
            // 
            // bAO0
            // 
            this.bAO0.Location = new System.Drawing.Point(388, 29);
            this.bAO0.Name = "bAO0";
            this.bAO0.Size = new System.Drawing.Size(62, 22);
            this.bAO0.TabIndex = 193;
            // Channel 0's button carries "0" as its Tag. Code that reads the Tag receives a string
            // and must convert it before using it as a number.
            this.bAO0.Tag = "0";
            this.bAO0.Text = "Output";
            this.bAO0.Click += new System.EventHandler(this.DoWriteAO);
            // 
            // cboAOT15
            // 
            this.cboAOT15.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT15.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT15.Items.Add("[02] 0 ~ 10 V");
            // The list position and the bracketed code are not the same for this entry: it sits at
            // index 3 but shows [0F]. The first three entries have positions that match their
            // codes 00, 01 and 02.
            this.cboAOT15.Items.Add("[0F] Digital Input");
            // Mode combos run down the left side at y = 31 + 25 × channel. For channel 15 that is
            // 31 + 15 × 25 = 406, the lowest row on the page.
            this.cboAOT15.Location = new System.Drawing.Point(57, 406);
            this.cboAOT15.Name = "cboAOT15";
            this.cboAOT15.Size = new System.Drawing.Size(118, 23);
            // From channel 8 to 15 the combo TabIndex steps by 3, from 132 up to 153. Tab
            // therefore follows channel order through the lower half of the list.
            this.cboAOT15.TabIndex = 153;
            // The channel number is stored as a string Tag, "15" here, so one shared handler can
            // serve all sixteen combos. The Tag must stay in step with the CH label on the same
            // row.
            this.cboAOT15.Tag = "15";
            // The handler is attached only after the items are added. SelectedIndexChanged then
            // fires on any later change of selection, whether the user picks an entry or code sets
            // SelectedIndex.
            this.cboAOT15.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // cboAOT14
            // 
            this.cboAOT14.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT14.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT14.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT14.Items.Add("[0F] Digital Input");
            this.cboAOT14.Location = new System.Drawing.Point(57, 381);
            this.cboAOT14.Name = "cboAOT14";
            this.cboAOT14.Size = new System.Drawing.Size(118, 23);
            this.cboAOT14.TabIndex = 150;
            this.cboAOT14.Tag = "14";
            // Channel 14 follows the same pattern one row higher: y = 31 + 14 × 25 = 381, Tag
            // "14", TabIndex 150. That is 3 below channel 15's 153.
            this.cboAOT14.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // cboAOT13
            // 
            this.cboAOT13.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT13.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT13.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT13.Items.Add("[0F] Digital Input");
            this.cboAOT13.Location = new System.Drawing.Point(57, 356);
            this.cboAOT13.Name = "cboAOT13";
            this.cboAOT13.Size = new System.Drawing.Size(118, 23);
            this.cboAOT13.TabIndex = 147;
            this.cboAOT13.Tag = "13";
            this.cboAOT13.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // cboAOT12
            // 
            this.cboAOT12.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT12.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT12.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT12.Items.Add("[0F] Digital Input");
            this.cboAOT12.Location = new System.Drawing.Point(57, 331);
            this.cboAOT12.Name = "cboAOT12";
            this.cboAOT12.Size = new System.Drawing.Size(118, 23);
            this.cboAOT12.TabIndex = 144;
            this.cboAOT12.Tag = "12";
            // All sixteen combos share ChangeOutputMode, so the handler decides which channel
            // changed only from the sender. A combo with a missing or wrong Tag would be taken for
            // another channel.
            this.cboAOT12.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // cboAOT11
            // 
            this.cboAOT11.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT11.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT11.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT11.Items.Add("[0F] Digital Input");
            this.cboAOT11.Location = new System.Drawing.Point(57, 306);
            this.cboAOT11.Name = "cboAOT11";
            this.cboAOT11.Size = new System.Drawing.Size(118, 23);
            this.cboAOT11.TabIndex = 141;
            this.cboAOT11.Tag = "11";
            this.cboAOT11.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // cboAOT10
            // 
            this.cboAOT10.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT10.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT10.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT10.Items.Add("[0F] Digital Input");
            this.cboAOT10.Location = new System.Drawing.Point(57, 281);
            this.cboAOT10.Name = "cboAOT10";
            this.cboAOT10.Size = new System.Drawing.Size(118, 23);
            this.cboAOT10.TabIndex = 138;
            this.cboAOT10.Tag = "10";
            // Channel 10's combo is at y = 281. This matches the CH:10 label at the same y, so
            // label and combo line up on one row.
            this.cboAOT10.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // cboAOT9
            // 
            this.cboAOT9.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT9.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT9.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT9.Items.Add("[0F] Digital Input");
            this.cboAOT9.Location = new System.Drawing.Point(57, 256);
            this.cboAOT9.Name = "cboAOT9";
            this.cboAOT9.Size = new System.Drawing.Size(118, 23);
            this.cboAOT9.TabIndex = 135;
            this.cboAOT9.Tag = "9";
            this.cboAOT9.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // cboAOT8
            // 
            this.cboAOT8.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT8.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT8.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT8.Items.Add("[0F] Digital Input");
            this.cboAOT8.Location = new System.Drawing.Point(57, 231);
            this.cboAOT8.Name = "cboAOT8";
            this.cboAOT8.Size = new System.Drawing.Size(118, 23);
            this.cboAOT8.TabIndex = 132;
            this.cboAOT8.Tag = "8";
            this.cboAOT8.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // label67
            // 
            this.label67.Location = new System.Drawing.Point(6, 406);
            this.label67.Name = "label67";
            // Two-digit captions such as "CH:15" get a width of 45, and one-digit captions get 36,
            // so the longer text is not clipped.
            this.label67.Size = new System.Drawing.Size(45, 19);
            this.label67.Text = "CH:15";
            // 
            // label68
            // 
            this.label68.Location = new System.Drawing.Point(6, 381);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(45, 19);
            this.label68.Text = "CH:14";
            // 
            // label69
            // 
            this.label69.Location = new System.Drawing.Point(6, 356);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(45, 19);
            this.label69.Text = "CH:13";
            // 
            // label70
            // 
            this.label70.Location = new System.Drawing.Point(6, 331);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(45, 19);
            this.label70.Text = "CH:12";
            // 
            // label71
            // 
            this.label71.Location = new System.Drawing.Point(6, 306);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(45, 19);
            this.label71.Text = "CH:11";
            // 
            // label72
            // 
            this.label72.Location = new System.Drawing.Point(6, 281);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(45, 19);
            this.label72.Text = "CH:10";
            // 
            // label73
            // 
            this.label73.Location = new System.Drawing.Point(6, 256);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(36, 19);
            // Channel 9's caption returns to the 36-pixel width because "CH:9" has one digit.
            this.label73.Text = "CH:9";
            // 
            // label74
            // 
            this.label74.Location = new System.Drawing.Point(6, 231);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(36, 19);
            this.label74.Text = "CH:8";
            // 
            // cboAOT7
            // 
            this.cboAOT7.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT7.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT7.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT7.Items.Add("[0F] Digital Input");
            this.cboAOT7.Location = new System.Drawing.Point(57, 206);
            this.cboAOT7.Name = "cboAOT7";
            this.cboAOT7.Size = new System.Drawing.Size(118, 23);
            // From channel 0 to 7 the combo TabIndex climbs in steps of 9 (15, 35, 44, 53, 62, 71,
            // 80, 89), except for the first gap of 20. Other controls may take the values in
            // between, but the combos still come up in channel order.
            this.cboAOT7.TabIndex = 89;
            this.cboAOT7.Tag = "7";
            this.cboAOT7.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // cboAOT6
            // 
            this.cboAOT6.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT6.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT6.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT6.Items.Add("[0F] Digital Input");
            this.cboAOT6.Location = new System.Drawing.Point(57, 181);
            this.cboAOT6.Name = "cboAOT6";
            this.cboAOT6.Size = new System.Drawing.Size(118, 23);
            // Channel 6 has a combo at y = 181 and a caption at the same height, but no value box
            // or button is placed in this method. Only channels 0 to 5 get value boxes here.
            this.cboAOT6.TabIndex = 80;
            this.cboAOT6.Tag = "6";
            this.cboAOT6.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // cboAOT5
            // 
            this.cboAOT5.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT5.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT5.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT5.Items.Add("[0F] Digital Input");
            this.cboAOT5.Location = new System.Drawing.Point(57, 156);
            this.cboAOT5.Name = "cboAOT5";
            this.cboAOT5.Size = new System.Drawing.Size(118, 23);
            this.cboAOT5.TabIndex = 71;
            this.cboAOT5.Tag = "5";
            this.cboAOT5.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // cboAOT4
            // 
            this.cboAOT4.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT4.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT4.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT4.Items.Add("[0F] Digital Input");
            this.cboAOT4.Location = new System.Drawing.Point(57, 131);
            this.cboAOT4.Name = "cboAOT4";
            this.cboAOT4.Size = new System.Drawing.Size(118, 23);
            this.cboAOT4.TabIndex = 62;
            // The Tag "4" ties this combo to channel 4, the same number used by txtAO4 and by the
            // row-4 cells of the grid at y = 130.
            this.cboAOT4.Tag = "4";
            this.cboAOT4.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // lbDIL3
            // 
            this.lbDIL3.BackColor = System.Drawing.Color.Black;
            // Low-latch cells all use x = 778 and width 41, so their right edges sit at 819,
            // inside the "Low Latch" header that spans 755 to 824.
            this.lbDIL3.Location = new System.Drawing.Point(778, 105);
            this.lbDIL3.Name = "lbDIL3";
            this.lbDIL3.Size = new System.Drawing.Size(41, 20);
            this.lbDIL3.Text = "label23";
            this.lbDIL3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDIH3
            // 
            this.lbDIH3.BackColor = System.Drawing.Color.Black;
            this.lbDIH3.Location = new System.Drawing.Point(708, 105);
            this.lbDIH3.Name = "lbDIH3";
            this.lbDIH3.Size = new System.Drawing.Size(41, 20);
            this.lbDIH3.Text = "label24";
            this.lbDIH3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDI3
            // 
            this.lbDI3.BackColor = System.Drawing.Color.Green;
            // Row 3 of the status column is at y = 105, which is 30 + 3 × 25 and matches the low-
            // and high-latch cells beside it.
            this.lbDI3.Location = new System.Drawing.Point(626, 105);
            this.lbDI3.Name = "lbDI3";
            this.lbDI3.Size = new System.Drawing.Size(41, 20);
            this.lbDI3.Text = "label25";
            // 
            // txtAO3
            // 
            this.txtAO3.Location = new System.Drawing.Point(306, 104);
            this.txtAO3.Name = "txtAO3";
            this.txtAO3.Size = new System.Drawing.Size(80, 23);
            // Channel 3's box has TabIndex 54, one above its combo's 53. For channels 0 to 3, Tab
            // goes from each combo straight to its value box.
            this.txtAO3.TabIndex = 54;
            // 
            // cboAOT3
            // 
            this.cboAOT3.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT3.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT3.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT3.Items.Add("[0F] Digital Input");
            this.cboAOT3.Location = new System.Drawing.Point(57, 106);
            this.cboAOT3.Name = "cboAOT3";
            this.cboAOT3.Size = new System.Drawing.Size(118, 23);
            this.cboAOT3.TabIndex = 53;
            this.cboAOT3.Tag = "3";
            // The combo's Tag "3" and the button's Tag "3" name the same channel, but they go to
            // different handlers: one for mode changes and one for writing the value.
            this.cboAOT3.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // lbDIL2
            // 
            this.lbDIL2.BackColor = System.Drawing.Color.Black;
            this.lbDIL2.Location = new System.Drawing.Point(778, 80);
            this.lbDIL2.Name = "lbDIL2";
            this.lbDIL2.Size = new System.Drawing.Size(41, 20);
            this.lbDIL2.Text = "label20";
            this.lbDIL2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDIH2
            // 
            this.lbDIH2.BackColor = System.Drawing.Color.Black;
            this.lbDIH2.Location = new System.Drawing.Point(708, 80);
            this.lbDIH2.Name = "lbDIH2";
            this.lbDIH2.Size = new System.Drawing.Size(41, 20);
            this.lbDIH2.Text = "label21";
            this.lbDIH2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDI2
            // 
            this.lbDI2.BackColor = System.Drawing.Color.Green;
            // Status cells are 41 wide at x = 626, so each ends at 667, which leaves a 41-pixel
            // gap before the high-latch column at 708.
            this.lbDI2.Location = new System.Drawing.Point(626, 80);
            this.lbDI2.Name = "lbDI2";
            this.lbDI2.Size = new System.Drawing.Size(41, 20);
            this.lbDI2.Text = "label22";
            // 
            // txtAO2
            // 
            this.txtAO2.Location = new System.Drawing.Point(306, 79);
            this.txtAO2.Name = "txtAO2";
            this.txtAO2.Size = new System.Drawing.Size(80, 23);
            // Channel 2's value box is 45 in tab order, one after its combo at 44.
            this.txtAO2.TabIndex = 45;
            // 
            // cboAOT2
            // 
            this.cboAOT2.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT2.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT2.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT2.Items.Add("[0F] Digital Input");
            this.cboAOT2.Location = new System.Drawing.Point(57, 81);
            this.cboAOT2.Name = "cboAOT2";
            this.cboAOT2.Size = new System.Drawing.Size(118, 23);
            this.cboAOT2.TabIndex = 44;
            this.cboAOT2.Tag = "2";
            // Channel 2's combo is at y = 81, which is 31 + 2 × 25, the same height as its CH:2
            // caption.
            this.cboAOT2.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // lbDIL1
            // 
            this.lbDIL1.BackColor = System.Drawing.Color.Black;
            this.lbDIL1.Location = new System.Drawing.Point(778, 55);
            this.lbDIL1.Name = "lbDIL1";
            this.lbDIL1.Size = new System.Drawing.Size(41, 20);
            this.lbDIL1.Text = "label17";
            this.lbDIL1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDIH1
            // 
            this.lbDIH1.BackColor = System.Drawing.Color.Black;
            this.lbDIH1.Location = new System.Drawing.Point(708, 55);
            this.lbDIH1.Name = "lbDIH1";
            this.lbDIH1.Size = new System.Drawing.Size(41, 20);
            this.lbDIH1.Text = "label18";
            this.lbDIH1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDI1
            // 
            this.lbDI1.BackColor = System.Drawing.Color.Green;
            // Channel 1's status cell sits at y = 55, matching the latch cells of row 1.
            this.lbDI1.Location = new System.Drawing.Point(626, 55);
            this.lbDI1.Name = "lbDI1";
            this.lbDI1.Size = new System.Drawing.Size(41, 20);
            this.lbDI1.Text = "label19";
            // 
            // txtAO1
            // 
            this.txtAO1.Location = new System.Drawing.Point(306, 54);
            this.txtAO1.Name = "txtAO1";
            this.txtAO1.Size = new System.Drawing.Size(80, 23);
            // Channel 1's value box has TabIndex 36, right after its combo's 35.
            this.txtAO1.TabIndex = 36;
            // 
            // cboAOT1
            // 
            this.cboAOT1.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT1.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT1.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT1.Items.Add("[0F] Digital Input");
            this.cboAOT1.Location = new System.Drawing.Point(57, 56);
            this.cboAOT1.Name = "cboAOT1";
            this.cboAOT1.Size = new System.Drawing.Size(118, 23);
            this.cboAOT1.TabIndex = 35;
            this.cboAOT1.Tag = "1";
            this.cboAOT1.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(830, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(61, 24);
            this.label16.Text = "Counter";
            // 
            // lbDIL0
            // 
            this.lbDIL0.BackColor = System.Drawing.Color.Black;
            // Row 0 of the grid starts at y = 30, just below the column headings that sit at y = 0
            // to 2 with a height of 24.
            this.lbDIL0.Location = new System.Drawing.Point(778, 30);
            this.lbDIL0.Name = "lbDIL0";
            this.lbDIL0.Size = new System.Drawing.Size(41, 20);
            this.lbDIL0.Text = "label15";
            this.lbDIL0.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDIH0
            // 
            this.lbDIH0.BackColor = System.Drawing.Color.Black;
            // Row 0's high-latch cell sets no Text in this method. Unlike every other grid cell,
            // it shows whatever text it had before.
            this.lbDIH0.Location = new System.Drawing.Point(708, 30);
            this.lbDIH0.Name = "lbDIH0";
            this.lbDIH0.Size = new System.Drawing.Size(41, 20);
            this.lbDIH0.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDI0
            // 
            this.lbDI0.BackColor = System.Drawing.Color.Green;
            this.lbDI0.Location = new System.Drawing.Point(626, 30);
            this.lbDI0.Name = "lbDI0";
            this.lbDI0.Size = new System.Drawing.Size(41, 20);
            this.lbDI0.Text = "label13";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(755, 1);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(69, 24);
            this.label12.Text = "Low Latch";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(685, 1);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(72, 24);
            this.label11.Text = "High Latch";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(616, 1);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(64, 24);
            this.label10.Text = "DI Status";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(306, 2);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(91, 24);
            this.label9.Text = "Output Value";
            // 
            // txtAO0
            // 
            this.txtAO0.Location = new System.Drawing.Point(306, 29);
            // Channel 0's value box is on the first row at y = 29, with TabIndex 16. It comes
            // directly after its combo's 15 and is the earliest value box in tab order.
            this.txtAO0.Name = "txtAO0";
            this.txtAO0.Size = new System.Drawing.Size(80, 23);
            this.txtAO0.TabIndex = 16;
            // 
            // cboAOT0
            // 
            this.cboAOT0.Items.Add("[00] 0 ~ 20 mA");
            this.cboAOT0.Items.Add("[01] 4 ~ 20 mA");
            this.cboAOT0.Items.Add("[02] 0 ~ 10 V");
            this.cboAOT0.Items.Add("[0F] Digital Input");
            // Channel 0's combo is at y = 31, the base of the 31 + 25 × channel spacing that all
            // sixteen combos follow.
            this.cboAOT0.Location = new System.Drawing.Point(57, 31);
            this.cboAOT0.Name = "cboAOT0";
            this.cboAOT0.Size = new System.Drawing.Size(118, 23);
            this.cboAOT0.TabIndex = 15;
            // Tag "0" is the lowest channel. Every combo from "0" to "15" is set up in this
            // method, so the shared handler sees Tags from 0 through 15.
            this.cboAOT0.Tag = "0";
            this.cboAOT0.SelectedIndexChanged += new System.EventHandler(this.ChangeOutputMode);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(6, 206);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(36, 19);
            this.label8.Text = "CH:7";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(6, 181);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(36, 19);
            this.label7.Text = "CH:6";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 156);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(36, 19);
            this.label6.Text = "CH:5";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 131);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(36, 19);
            this.label5.Text = "CH:4";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 108);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(36, 19);
            this.label4.Text = "CH:3";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 81);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(36, 19);
            this.label3.Text = "CH:2";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(36, 19);
            this.label2.Text = "CH:1";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 19);
            this.label1.Text = "CH:0";
            // 
            // tbWDT
            // 
            this.tbWDT.Location = new System.Drawing.Point(4, 25);
            this.tbWDT.Name = "tbWDT";
            this.tbWDT.Size = new System.Drawing.Size(1054, 502);
            this.tbWDT.Text = "Host WDT";
            // 
            // tbEvent
            // 
            this.tbEvent.Controls.Add(this.ckLogOption);
            this.tbEvent.Controls.Add(this.btnSaveEvent);
            this.tbEvent.Controls.Add(this.lstEvent);
            this.tbEvent.Controls.Add(this.btnClear);
            this.tbEvent.Location = new System.Drawing.Point(4, 25);
            this.tbEvent.Name = "tbEvent";
            this.tbEvent.Size = new System.Drawing.Size(1054, 502);
            this.tbEvent.Text = "Event Log";
            // 
            // ckLogOption
            // 
            this.ckLogOption.Location = new System.Drawing.Point(304, 463);
            this.ckLogOption.Name = "ckLogOption";
            this.ckLogOption.Size = new System.Drawing.Size(147, 15);
            this.ckLogOption.TabIndex = 114;
            this.ckLogOption.Text = "Log All Commands";
            // 
            // btnSaveEvent
            // 
            this.btnSaveEvent.Location = new System.Drawing.Point(3, 459);
            this.btnSaveEvent.Name = "btnSaveEvent";
            this.btnSaveEvent.Size = new System.Drawing.Size(177, 23);
            this.btnSaveEvent.TabIndex = 113;
            // The doubled backslashes are C# escapes, so the button shows single backslashes
            // around log_report.
            this.btnSaveEvent.Text = "Save to path\\log_report\\";
            // btnSaveEvent_Click runs on each click of the save button.
            this.btnSaveEvent.Click += new System.EventHandler(this.btnSaveEvent_Click);
            // 
            // lstEvent
            // 
            this.lstEvent.Location = new System.Drawing.Point(3, 3);
            this.lstEvent.Name = "lstEvent";
            // The event list starts at (3, 3) and is 1048 wide, so its right edge is at 3 + 1048 =
            // 1051, three pixels inside the page's width of 1054. Its bottom edge at 437 leaves
            // room for the buttons at y = 459.
            this.lstEvent.Size = new System.Drawing.Size(1048, 434);
            this.lstEvent.TabIndex = 109;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(186, 459);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(102, 23);
            this.btnClear.TabIndex = 107;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // tbAbout
            // 
            this.tbAbout.Controls.Add(this.lstAbout);
            this.tbAbout.Location = new System.Drawing.Point(4, 25);
            this.tbAbout.Name = "tbAbout";
            this.tbAbout.Size = new System.Drawing.Size(1054, 502);
            this.tbAbout.Text = "About";
            // 
            // lstAbout
            // 
            this.lstAbout.Location = new System.Drawing.Point(3, 3);
            this.lstAbout.Name = "lstAbout";
            // The About list is 731 × 274, so it fills only the upper-left part of the 1054 × 502
            // page.
            this.lstAbout.Size = new System.Drawing.Size(731, 274);
            this.lstAbout.TabIndex = 0;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 574);
            // The status bar at y = 574 with a height of 24 ends at 598, the client height set
            // below. With a width of 1065 it spans the full client width and sits flush with the
            // bottom edge.
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(1065, 24);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmUI6026
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            // AutoScroll adds scroll bars if the child controls reach past the client area, for
            // example when DPI scaling grows them more than the form.
            this.AutoScroll = true;
            // A client size of 1065 × 598 matches the status bar's width and bottom edge, so the
            // bar fills the last 24 pixels of the form.
            this.ClientSize = new System.Drawing.Size(1065, 598);
            // Controls added first get the lower index in the collection and sit in front in
            // z-order. If btnExit overlaps tabAO or the status bar, it draws on top of them.
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.tabAO);
            this.Controls.Add(this.statusBar);
            // FixedDialog, together with turning off the maximize and minimize boxes, keeps the
            // window at its fixed size. Users cannot resize it, so the pixel layout above is never
            // stretched.
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            // The icon is loaded from the form's resources under the key "$this.Icon" and cast to
            // Icon. The cast throws if that resource holds another type.
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUI6026";
            this.Text = "frmUI6026";
            // Load runs once before the form first shows, and Activated runs each time the form
            // gains focus. Code in Activated can therefore run many times per session.
            this.Load += new System.EventHandler(this.frmUI6026_Load);
            this.Activated += new System.EventHandler(this.frmUI6026_Activated);
            // Closing uses a CancelEventHandler, so frmUI6026_Closing can set Cancel to true and
            // keep the form open.
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmUI6026_Closing);
            // Each ResumeLayout(false) ends a layout suspension on that control without forcing an
            // immediate layout pass. The pending layout runs later, when the form is shown.
            this.tabAO.ResumeLayout(false);
            this.tbConfiguration.ResumeLayout(false);
            this.tbAI.ResumeLayout(false);
            this.tbAODI.ResumeLayout(false);
            // The Event Log and About pages are resumed after the pages above them. All tab pages
            // are resumed before the form itself.
            this.tbEvent.ResumeLayout(false);
            this.tbAbout.ResumeLayout(false);
            // The form is resumed last, after all its child containers. Any layout it triggers
            // later then sees every page fully configured.
            this.ResumeLayout(false);
        }
    }
}
