/*
 * Edits two logging keys, LogStatus and LogFileSize, in an INI file under the common application
 * data folder. Load builds the path, creates an empty file if none exists, and maps the stored
 * values onto the OFF/ON radios and the size spinner. The radio Click handlers record the chosen
 * status in m_nLogFileSetting, and Set writes both keys back and closes. Escape closes without
 * writing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;

namespace Adapter_Validation_Tool
{
	public class SetLogForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Status codes stored under LogStatus; the form itself only holds and writes LOG_OFF or
        /// LOG_DATALINKVIEW.
        /// </summary>
        private const int LOG_OFF       = 0x0; 
        private const int LOG_NORMAL    = 0x1;
        private const int LOG_DATAVIEW  = 0x2;
        private const int LOG_DATALINKVIEW = 0x3;
        /// <summary>
        /// Shown first in the spinner and used as the fallback when the LogFileSize key is missing;
        /// the spinner's label gives the unit as megabytes.
        /// </summary>
        private const uint DEFAULT_FILE_SIZE = 25;

        private const string INI_LOG_SECTION = "I6TrayApp";
        private const string KEY_LOG_STATUS  = "LogStatus";
        private const string KEY_LOG_SIZE    = "LogFileSize";
        #region DLL Imports
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern uint GetPrivateProfileInt(
         string lpAppName,
         string lpKeyName,
         int nDefault,
         string lpFileName);
        #endregion DLL Imports
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton LogDataLink;
        private System.Windows.Forms.RadioButton LogOff;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown LogFileSize;
        private System.Windows.Forms.Button Log_Set;
        private System.Windows.Forms.ToolTip toolTip1;
        private uint    m_nLogFileSetting;
        /// <summary>
        /// Built in Load; Log_Set_Click depends on Load having run first.
        /// </summary>
        private string  m_strINIPath;

        public static bool IsFormOpen;
        public SetLogForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key,string val, string filePath);

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetLogForm));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.LogDataLink = new System.Windows.Forms.RadioButton();
            this.LogOff = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.LogFileSize = new System.Windows.Forms.NumericUpDown();
            this.Log_Set = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogFileSize)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.LogDataLink);
            this.groupBox2.Controls.Add(this.LogOff);
            this.groupBox2.Location = new System.Drawing.Point(12, 15);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(107, 72);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Logging";
            this.toolTip1.SetToolTip(this.groupBox2, "To enable/disable logging");
            // 
            // LogDataLink
            // 
            this.LogDataLink.AutoSize = true;
            this.LogDataLink.Location = new System.Drawing.Point(11, 47);
            this.LogDataLink.Name = "LogDataLink";
            this.LogDataLink.Size = new System.Drawing.Size(41, 17);
            this.LogDataLink.TabIndex = 3;
            this.LogDataLink.TabStop = true;
            this.LogDataLink.Text = "ON";
            this.toolTip1.SetToolTip(this.LogDataLink, "To enable the Inline 6 internal debug logging");
            this.LogDataLink.UseVisualStyleBackColor = true;
            this.LogDataLink.Click += new System.EventHandler(this.LogDataLink_Click);
            // 
            // LogOff
            // 
            this.LogOff.AutoSize = true;
            this.LogOff.Location = new System.Drawing.Point(11, 24);
            this.LogOff.Name = "LogOff";
            this.LogOff.Size = new System.Drawing.Size(45, 17);
            this.LogOff.TabIndex = 0;
            this.LogOff.TabStop = true;
            this.LogOff.Text = "OFF";
            this.toolTip1.SetToolTip(this.LogOff, "To disable the Inline 6 internal debug logging");
            this.LogOff.UseVisualStyleBackColor = true;
            this.LogOff.Click += new System.EventHandler(this.LogOff_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.LogFileSize);
            this.groupBox1.Location = new System.Drawing.Point(125, 15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(161, 72);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Max Log File Size";
            this.toolTip1.SetToolTip(this.groupBox1, "To set maximum size of Inline 6  log file");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(92, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Mega Bytes";
            // 
            // LogFileSize
            // 
            this.LogFileSize.Location = new System.Drawing.Point(30, 30);
            this.LogFileSize.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.LogFileSize.Name = "LogFileSize";
            this.LogFileSize.Size = new System.Drawing.Size(56, 20);
            this.LogFileSize.TabIndex = 0;
            this.LogFileSize.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            // 
            // Log_Set
            // 
            this.Log_Set.Location = new System.Drawing.Point(211, 103);
            this.Log_Set.Name = "Log_Set";
            this.Log_Set.Size = new System.Drawing.Size(75, 23);
            this.Log_Set.TabIndex = 3;
            this.Log_Set.Text = "Set";
            this.toolTip1.SetToolTip(this.Log_Set, "Save logging settings");
            this.Log_Set.UseVisualStyleBackColor = true;
            this.Log_Set.Click += new System.EventHandler(this.Log_Set_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 2000;
            this.toolTip1.AutoPopDelay = 20000;
            this.toolTip1.InitialDelay = 2000;
            this.toolTip1.ReshowDelay = 1000;
            // 
            // SetLogForm
            // 
            this.AcceptButton = this.Log_Set;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 128);
            this.Controls.Add(this.Log_Set);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetLogForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configure Log";
            this.Load += new System.EventHandler(this.SetLogForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SetLogForm_KeyDown);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogFileSize)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Both radios are cleared and the size reset first; the switch below then checks exactly
        /// one radio.
        /// </summary>
        private void SetLogForm_Load(object sender, System.EventArgs e)
        {
            LogDataLink.Checked = false;
            LogOff.Checked      = false;
            LogFileSize.Value   = DEFAULT_FILE_SIZE;

            m_strINIPath        = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) +"\\Torlalor\\Inline6\\Inline6.ini";
            // OpenOrCreate followed by an immediate Close leaves an empty file, so the profile
            // reads below fall back to their defaults.
            if (!System.IO.File.Exists(m_strINIPath)) {
                try {
                    System.IO.FileStream f = System.IO.File.Open(m_strINIPath,System.IO.FileMode.OpenOrCreate);
                    f.Close();
                } catch {
                    MessageBox.Show("Don't have a sufficient privilege to create a log file","ERROR");
                    this.Close();
                }
            }
            // The field holds what the radios show: any stored value other than DATALINKVIEW,
            // 1 or 2 included, is shown as OFF, and pressing Set without a click writes OFF.
            m_nLogFileSetting   = GetPrivateProfileInt(INI_LOG_SECTION, KEY_LOG_STATUS, LOG_OFF, m_strINIPath);
            switch(m_nLogFileSetting)
            {
                case LOG_DATALINKVIEW:
                    LogDataLink.Checked = true;
                    break;
                default:
                    LogOff.Checked = true;
                    m_nLogFileSetting = LOG_OFF;
                    break;
            }
            // GetPrivateProfileInt returns 25 when the key is absent; the spinner accepts only 0
            // to 1000, and assigning a value outside that range throws
            // ArgumentOutOfRangeException.
            LogFileSize.Value= GetPrivateProfileInt(INI_LOG_SECTION,KEY_LOG_SIZE, (int) DEFAULT_FILE_SIZE,m_strINIPath);
            Update();
        }

        /// <summary>
        /// Recreates the file if it vanished after Load, then writes both values as decimal text,
        /// for example status 3 and size 25, before closing.
        /// </summary>
        private void Log_Set_Click(object sender, System.EventArgs e)
        {
            if (!System.IO.File.Exists(m_strINIPath)) {
                try {
                    System.IO.FileStream f = System.IO.File.Open(m_strINIPath,System.IO.FileMode.OpenOrCreate);
                    f.Close();
                } catch {
                    MessageBox.Show("Don't have a sufficient privilege to create a log file","ERROR");
                    this.Close();
                }
            }


            WritePrivateProfileString(INI_LOG_SECTION, KEY_LOG_STATUS,m_nLogFileSetting.ToString(),m_strINIPath);
            WritePrivateProfileString(INI_LOG_SECTION, KEY_LOG_SIZE,LogFileSize.Value.ToString(),m_strINIPath);

            Close();
        }
        /// <summary>
        /// Click is used instead of CheckedChanged so the Checked assignments in Load do not alter
        /// the field; Load sets it itself.
        /// </summary>
        private void LogOff_Click(object sender, System.EventArgs e)
        {
            m_nLogFileSetting = LOG_OFF;
        }

        private void LogDataLink_Click(object sender, System.EventArgs e)
        {
            m_nLogFileSetting = LOG_DATALINKVIEW;
        }
        /// <summary>
        /// KeyPreview lets Escape reach the form from any focused control; closing here writes
        /// nothing to the INI.
        /// </summary>
        private void SetLogForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
    } 

}
