/*
 * Collects datalink logging choices through public fields that serve as both input and output: the
 * caller presets the channel flags, the packetizing array and bServer_running, Form3_Load copies
 * them into the controls, and the user edits them. The three channel CheckedChanged handlers and
 * the All Click handler keep ch_all and the per-channel TP groups consistent with each other.
 * Start Log copies the control state back into the fields and closes, and Stop Log clears the
 * channel and format flags and closes. Escape closes without writing anything back, so the caller
 * reads whatever the fields hold once the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace Adapter_Validation_Tool
{
    public class Form3 : System.Windows.Forms.Form
    {
        /// <summary>
        /// When true, Load disables the whole TP monitoring group, and the CAN1/CAN2 handlers keep
        /// their own groups disabled.
        /// </summary>
        public bool bServer_running = false;
        public bool bCAN_1 = false, bCAN_2 = false, bJ1708 = false;
        public bool bTextformat = false, bCsvFormat=false;
        /// <summary>
        /// Index 0 is CAN1 and index 1 is CAN2; Load treats 0 as Disable and any other value as
        /// Enable, while Start Log writes back only 0 or 1.
        /// </summary>
        public int[] bIsAppPacketizing = new int[2];
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox ch_all;
        private System.Windows.Forms.CheckBox ch_CAN1;
        private System.Windows.Forms.CheckBox ch_CAN2;
        private System.Windows.Forms.CheckBox ch_J1708;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox gp_monitoring;
        private System.Windows.Forms.RadioButton rb_CAN2_Dis;
        private System.Windows.Forms.RadioButton rb_CAN2_En;
        private System.Windows.Forms.Button tb_startlog;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox gp_CAN1;
        private System.Windows.Forms.RadioButton rb_CAN1_En;
        private System.Windows.Forms.RadioButton rb_CAN1_Dis;
        private System.Windows.Forms.GroupBox gp_CAN2;
        private System.Windows.Forms.ToolTip toolTip1;
        private RadioButton radioButtonForText;
        private RadioButton radioButtonForCsv;

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern uint GetPrivateProfileInt(
         string lpAppName,
         string lpKeyName,
         int nDefault,
         string lpFileName);
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern uint GetPrivateProfileString(
        string lpAppName,
        string lpKeyName,
        string lpDefault,
        System.Text.StringBuilder lpReturnedString,
        uint nSize,
        string lpFileName);
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        public Form3()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Assigning each channel box's Checked raises its CheckedChanged handler only when the
        /// value changes, so a channel preset to false leaves its TP group in the designer's
        /// disabled state, while a true preset enables it (unless bServer_running) and sets its
        /// tooltips.
        /// </summary>
        private void Form3_Load(object sender, System.EventArgs e)
        {
            this.ch_CAN1.Checked = this.bCAN_1;
            this.ch_CAN2.Checked = this.bCAN_2;
            this.ch_J1708.Checked = this.bJ1708;
            // Text format is forced on at every load whatever the caller set; both radios sit
            // directly on the form, so when bCsvFormat is true the next line checks CSV and that
            // unchecks Text.
            this.bTextformat = true;
            this.radioButtonForText.Checked = this.bTextformat;
            this.radioButtonForCsv.Checked = this.bCsvFormat;
            if (this.bIsAppPacketizing[0] == 0) {
                rb_CAN1_Dis.Checked = true;
            } else {
                rb_CAN1_En.Checked = true;
            }
            if (this.bIsAppPacketizing[1] == 0) {
                rb_CAN2_Dis.Checked = true;
            } else {
                rb_CAN2_En.Checked = true;
            }
            if ((this.bCAN_1 && this.bCAN_2) && this.bJ1708) {
                this.ch_all.Checked = true;
            } else {
                this.ch_all.Checked = false;
            }
            // Disabling the parent group also greys out the nested CAN1 and CAN2 groups, whatever
            // their own Enabled values.
            if (this.bServer_running) {
                this.gp_monitoring.Enabled = false;
            }
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// The CAN1 TP group is usable only while CAN1 is checked and no server is running, and its
        /// tooltips are cleared whenever it is disabled; the All box is then recomputed from all
        /// three channels.
        /// </summary>
        private void ch_CAN1_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.ch_CAN1.Checked && !this.bServer_running)
            {
                this.gp_CAN1.Enabled = true;
                this.toolTip1.SetToolTip(this.rb_CAN1_En, "This will enable logging for all the CAN1 DataLink traffic including transport messages.");
                this.toolTip1.SetToolTip(this.rb_CAN1_Dis, "This will allow logging for only Single Frame and Broadcast messages from the CAN1 DataLink.");
            }
            else
            {
                this.gp_CAN1.Enabled = false;
                this.toolTip1.SetToolTip(this.rb_CAN1_En, null);
                this.toolTip1.SetToolTip(this.rb_CAN1_Dis, null);

            }
            // Setting ch_all.Checked from code does not raise its Click event, so this never
            // re-enters ch_all_Click.
            if ((this.ch_CAN1.Checked && this.ch_CAN2.Checked) && this.ch_J1708.Checked)
            {
                this.ch_all.Checked = true;
            }
            else
            {
                this.ch_all.Checked = false;
            }
        }

        private void ch_CAN2_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.ch_CAN2.Checked && !this.bServer_running)
            {
                this.gp_CAN2.Enabled = true;
                this.toolTip1.SetToolTip(this.rb_CAN2_En, "This will enable logging for all the CAN2 DataLink traffic including transport messages.");
                this.toolTip1.SetToolTip(this.rb_CAN2_Dis, "This will allow logging for only Single Frame and Broadcast messages from the CAN2 DataLink.");
            }
            else
            {
                this.gp_CAN2.Enabled = false;
                this.toolTip1.SetToolTip(this.rb_CAN2_En, null);
                this.toolTip1.SetToolTip(this.rb_CAN2_Dis, null);
            }
            if ((this.ch_CAN1.Checked && this.ch_CAN2.Checked) && this.ch_J1708.Checked)
            {
                this.ch_all.Checked = true;
            }
            else
            {
                this.ch_all.Checked = false;
            }
        }


        /// <summary>
        /// J1708 has no TP group, so only the All box needs updating.
        /// </summary>
        private void ch_J1708_CheckedChanged(object sender, System.EventArgs e)
        {
            if ((this.ch_CAN1.Checked && this.ch_CAN2.Checked) && this.ch_J1708.Checked)
            {
                this.ch_all.Checked = true;
            }
            else
            {
                this.ch_all.Checked = false;
            }
        }
        /// <summary>
        /// The En radios are read even while their group is disabled, so for example CAN1 unchecked
        /// with Enable selected still stores bIsAppPacketizing[0] = 1.
        /// </summary>
        private void tb_startlog_Click(object sender, EventArgs e)
        {
            this.bCAN_1 = this.ch_CAN1.Checked;
            this.bCAN_2 = this.ch_CAN2.Checked;
            this.bJ1708 = this.ch_J1708.Checked;
            this.bTextformat = this.radioButtonForText.Checked;
            this.bCsvFormat = this.radioButtonForCsv.Checked;
            if (this.rb_CAN1_En.Checked){
                bIsAppPacketizing[0] = 1;
            } else {
                bIsAppPacketizing[0] = 0;
            }
            if (this.rb_CAN2_En.Checked){
                bIsAppPacketizing[1] = 1;
            } else {
                bIsAppPacketizing[1] = 0;
            }
            this.Close();
        }
        /// <summary>
        /// Leaves bIsAppPacketizing and bServer_running as they were.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.bCAN_1  = false;
            this.bCAN_2 = false;
            this.bJ1708 = false;
            this.bTextformat = false;
            this.bCsvFormat = false;
            this.Close();
        }
        /// <summary>
        /// Handled on Click so that the channel handlers' programmatic updates of ch_all do not
        /// cascade back here; when Click fires, Checked already holds the toggled value. Setting
        /// the three boxes runs their CheckedChanged handlers, which update the TP groups and
        /// reassign ch_all to the same state.
        /// </summary>
        private void ch_all_Click(object sender, EventArgs e)
        {
            if (this.ch_all.Checked)
            {
                this.ch_CAN1.Checked = this.ch_CAN2.Checked = this.ch_J1708.Checked = true;
                this.toolTip1.SetToolTip(this.rb_CAN1_En, "This will enable logging for all the CAN1 DataLink traffic including transport messages.");
                this.toolTip1.SetToolTip(this.rb_CAN1_Dis, "This will allow logging for only Single Frame and Broadcast messages from the CAN1 DataLink.");
                this.toolTip1.SetToolTip(this.rb_CAN2_En, "This will enable logging for all the CAN2 DataLink traffic including transport messages.");
                this.toolTip1.SetToolTip(this.rb_CAN2_Dis, "This will allow logging for only Single Frame and Broadcast messages from the CAN2 DataLink.");

            }
            else
            {
                this.ch_CAN1.Checked = this.ch_CAN2.Checked = this.ch_J1708.Checked = false;
                this.toolTip1.SetToolTip(this.rb_CAN1_En, null);
                this.toolTip1.SetToolTip(this.rb_CAN1_Dis, null);
                this.toolTip1.SetToolTip(this.rb_CAN2_En, null);
                this.toolTip1.SetToolTip(this.rb_CAN2_Dis, null);

            }


        }
        /// <summary>
        /// KeyPreview is set in InitializeComponent, so Escape reaches the form even when a child
        /// control has focus.
        /// </summary>
        private void Form3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Both TP groups start disabled with their Disable radios checked; Load and the channel
		/// handlers enable them later.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form3));
            this.ch_all = new System.Windows.Forms.CheckBox();
            this.ch_CAN1 = new System.Windows.Forms.CheckBox();
            this.ch_CAN2 = new System.Windows.Forms.CheckBox();
            this.ch_J1708 = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.gp_monitoring = new System.Windows.Forms.GroupBox();
            this.gp_CAN1 = new System.Windows.Forms.GroupBox();
            this.rb_CAN1_En = new System.Windows.Forms.RadioButton();
            this.rb_CAN1_Dis = new System.Windows.Forms.RadioButton();
            this.gp_CAN2 = new System.Windows.Forms.GroupBox();
            this.rb_CAN2_En = new System.Windows.Forms.RadioButton();
            this.rb_CAN2_Dis = new System.Windows.Forms.RadioButton();
            this.tb_startlog = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.radioButtonForText = new System.Windows.Forms.RadioButton();
            this.radioButtonForCsv = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.gp_monitoring.SuspendLayout();
            this.gp_CAN1.SuspendLayout();
            this.gp_CAN2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ch_all
            // 
            this.ch_all.AutoSize = true;
            this.ch_all.Location = new System.Drawing.Point(6, 19);
            this.ch_all.Name = "ch_all";
            this.ch_all.Size = new System.Drawing.Size(37, 17);
            this.ch_all.TabIndex = 0;
            this.ch_all.Text = "All";
            this.ch_all.UseVisualStyleBackColor = true;
            this.ch_all.Click += new System.EventHandler(this.ch_all_Click);
            // 
            // ch_CAN1
            // 
            this.ch_CAN1.AutoSize = true;
            this.ch_CAN1.Location = new System.Drawing.Point(6, 45);
            this.ch_CAN1.Name = "ch_CAN1";
            this.ch_CAN1.Size = new System.Drawing.Size(57, 17);
            this.ch_CAN1.TabIndex = 1;
            this.ch_CAN1.Text = "CAN 1";
            this.ch_CAN1.UseVisualStyleBackColor = true;
            this.ch_CAN1.CheckedChanged += new System.EventHandler(this.ch_CAN1_CheckedChanged);
            // 
            // ch_CAN2
            // 
            this.ch_CAN2.AutoSize = true;
            this.ch_CAN2.Location = new System.Drawing.Point(6, 72);
            this.ch_CAN2.Name = "ch_CAN2";
            this.ch_CAN2.Size = new System.Drawing.Size(57, 17);
            this.ch_CAN2.TabIndex = 2;
            this.ch_CAN2.Text = "CAN 2";
            this.ch_CAN2.UseVisualStyleBackColor = true;
            this.ch_CAN2.CheckedChanged += new System.EventHandler(this.ch_CAN2_CheckedChanged);
            // 
            // ch_J1708
            // 
            this.ch_J1708.AutoSize = true;
            this.ch_J1708.Location = new System.Drawing.Point(6, 104);
            this.ch_J1708.Name = "ch_J1708";
            this.ch_J1708.Size = new System.Drawing.Size(55, 17);
            this.ch_J1708.TabIndex = 3;
            this.ch_J1708.Text = "J1708";
            this.ch_J1708.UseVisualStyleBackColor = true;
            this.ch_J1708.CheckedChanged += new System.EventHandler(this.ch_J1708_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ch_CAN2);
            this.groupBox1.Controls.Add(this.ch_all);
            this.groupBox1.Controls.Add(this.ch_CAN1);
            this.groupBox1.Controls.Add(this.ch_J1708);
            this.groupBox1.Location = new System.Drawing.Point(6, 27);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(107, 134);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Channels";
            this.toolTip1.SetToolTip(this.groupBox1, "Select channels for datalink logging");
            // 
            // gp_monitoring
            // 
            this.gp_monitoring.Controls.Add(this.gp_CAN1);
            this.gp_monitoring.Controls.Add(this.gp_CAN2);
            this.gp_monitoring.Location = new System.Drawing.Point(119, 27);
            this.gp_monitoring.Name = "gp_monitoring";
            this.gp_monitoring.Size = new System.Drawing.Size(112, 146);
            this.gp_monitoring.TabIndex = 5;
            this.gp_monitoring.TabStop = false;
            this.gp_monitoring.Text = "TP monitoring";
            this.toolTip1.SetToolTip(this.gp_monitoring, "To enable/disable Transport session monitoring for CAN 1 and CAN 2.\r\n");
            // 
            // gp_CAN1
            // 
            this.gp_CAN1.Controls.Add(this.rb_CAN1_En);
            this.gp_CAN1.Controls.Add(this.rb_CAN1_Dis);
            this.gp_CAN1.Enabled = false;
            this.gp_CAN1.Location = new System.Drawing.Point(10, 13);
            this.gp_CAN1.Name = "gp_CAN1";
            this.gp_CAN1.Size = new System.Drawing.Size(95, 58);
            this.gp_CAN1.TabIndex = 7;
            this.gp_CAN1.TabStop = false;
            this.gp_CAN1.Text = "CAN1";
            // 
            // rb_CAN1_En
            // 
            this.rb_CAN1_En.AutoSize = true;
            this.rb_CAN1_En.Location = new System.Drawing.Point(13, 19);
            this.rb_CAN1_En.Name = "rb_CAN1_En";
            this.rb_CAN1_En.Size = new System.Drawing.Size(58, 17);
            this.rb_CAN1_En.TabIndex = 3;
            this.rb_CAN1_En.Text = "Enable";
            this.rb_CAN1_En.UseVisualStyleBackColor = true;
            // 
            // rb_CAN1_Dis
            // 
            this.rb_CAN1_Dis.AutoSize = true;
            this.rb_CAN1_Dis.Checked = true;
            this.rb_CAN1_Dis.Location = new System.Drawing.Point(12, 35);
            this.rb_CAN1_Dis.Name = "rb_CAN1_Dis";
            this.rb_CAN1_Dis.Size = new System.Drawing.Size(60, 17);
            this.rb_CAN1_Dis.TabIndex = 4;
            this.rb_CAN1_Dis.TabStop = true;
            this.rb_CAN1_Dis.Text = "Disable";
            this.rb_CAN1_Dis.UseVisualStyleBackColor = true;
            // 
            // gp_CAN2
            // 
            this.gp_CAN2.Controls.Add(this.rb_CAN2_En);
            this.gp_CAN2.Controls.Add(this.rb_CAN2_Dis);
            this.gp_CAN2.Enabled = false;
            this.gp_CAN2.Location = new System.Drawing.Point(6, 77);
            this.gp_CAN2.Name = "gp_CAN2";
            this.gp_CAN2.Size = new System.Drawing.Size(97, 58);
            this.gp_CAN2.TabIndex = 6;
            this.gp_CAN2.TabStop = false;
            this.gp_CAN2.Text = "CAN2";
            // 
            // rb_CAN2_En
            // 
            this.rb_CAN2_En.AutoSize = true;
            this.rb_CAN2_En.Location = new System.Drawing.Point(15, 17);
            this.rb_CAN2_En.Name = "rb_CAN2_En";
            this.rb_CAN2_En.Size = new System.Drawing.Size(58, 17);
            this.rb_CAN2_En.TabIndex = 3;
            this.rb_CAN2_En.TabStop = true;
            this.rb_CAN2_En.Text = "Enable";
            this.rb_CAN2_En.UseVisualStyleBackColor = true;
            // 
            // rb_CAN2_Dis
            // 
            this.rb_CAN2_Dis.AutoSize = true;
            this.rb_CAN2_Dis.Checked = true;
            this.rb_CAN2_Dis.Location = new System.Drawing.Point(15, 35);
            this.rb_CAN2_Dis.Name = "rb_CAN2_Dis";
            this.rb_CAN2_Dis.Size = new System.Drawing.Size(60, 17);
            this.rb_CAN2_Dis.TabIndex = 4;
            this.rb_CAN2_Dis.TabStop = true;
            this.rb_CAN2_Dis.Text = "Disable";
            this.rb_CAN2_Dis.UseVisualStyleBackColor = true;
            // 
            // tb_startlog
            // 
            this.tb_startlog.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tb_startlog.Location = new System.Drawing.Point(14, 204);
            this.tb_startlog.Name = "tb_startlog";
            this.tb_startlog.Size = new System.Drawing.Size(75, 23);
            this.tb_startlog.TabIndex = 6;
            this.tb_startlog.Text = "Start Log";
            this.toolTip1.SetToolTip(this.tb_startlog, "Update configuration and start datalink logging ");
            this.tb_startlog.UseVisualStyleBackColor = true;
            this.tb_startlog.Click += new System.EventHandler(this.tb_startlog_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(131, 204);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 7;
            this.button2.Text = "Stop Log";
            this.toolTip1.SetToolTip(this.button2, "Stop datalink logging and clear configuration  settings");
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.groupBox3.Controls.Add(this.groupBox1);
            this.groupBox3.Controls.Add(this.gp_monitoring);
            this.groupBox3.Location = new System.Drawing.Point(2, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(237, 179);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Configuration settings";
            // 
            // radioButtonForText
            // 
            this.radioButtonForText.AutoSize = true;
            this.radioButtonForText.Location = new System.Drawing.Point(14, 273);
            this.radioButtonForText.Name = "radioButtonForText";
            this.radioButtonForText.Size = new System.Drawing.Size(65, 17);
            this.radioButtonForText.TabIndex = 9;
            this.radioButtonForText.TabStop = true;
            this.radioButtonForText.Text = "Text File";
            this.radioButtonForText.UseVisualStyleBackColor = true;
            // 
            // radioButtonForCsv
            // 
            this.radioButtonForCsv.AutoSize = true;
            this.radioButtonForCsv.Location = new System.Drawing.Point(142, 273);
            this.radioButtonForCsv.Name = "radioButtonForCsv";
            this.radioButtonForCsv.Size = new System.Drawing.Size(65, 17);
            this.radioButtonForCsv.TabIndex = 10;
            this.radioButtonForCsv.TabStop = true;
            this.radioButtonForCsv.Text = "CSV File";
            this.radioButtonForCsv.UseVisualStyleBackColor = true;
            // 
            // Form3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 335);
            this.Controls.Add(this.radioButtonForCsv);
            this.Controls.Add(this.radioButtonForText);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.tb_startlog);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form3";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Datalink Logger";
            this.Load += new System.EventHandler(this.Form3_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form3_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gp_monitoring.ResumeLayout(false);
            this.gp_CAN1.ResumeLayout(false);
            this.gp_CAN1.PerformLayout();
            this.gp_CAN2.ResumeLayout(false);
            this.gp_CAN2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
