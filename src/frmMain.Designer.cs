namespace GenericEPadDemo
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.axGIIEPad1 = new AxGIIEPADLib.AxGIIEPad();
            this.cmdOpenDevice = new System.Windows.Forms.Button();
            this.cmdClear = new System.Windows.Forms.Button();
            this.cmdReset = new System.Windows.Forms.Button();
            this.cmbDeviceList = new System.Windows.Forms.ComboBox();
            this.cmbDeviceNum = new System.Windows.Forms.ComboBox();
            this.chkExclusive = new System.Windows.Forms.CheckBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.picSignature = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.axGIIEPad1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSignature)).BeginInit();
            this.SuspendLayout();
            // 
            // axGIIEPad1
            // 
            this.axGIIEPad1.Enabled = true;
            this.axGIIEPad1.Location = new System.Drawing.Point(77, 388);
            this.axGIIEPad1.Name = "axGIIEPad1";
            this.axGIIEPad1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axGIIEPad1.OcxState")));
            this.axGIIEPad1.Size = new System.Drawing.Size(24, 22);
            this.axGIIEPad1.TabIndex = 0;
            this.axGIIEPad1.PadData += new AxGIIEPADLib._DGIIEPadEvents_PadDataEventHandler(this.axGIIEPad1_PadData);
            // 
            // cmdOpenDevice
            // 
            this.cmdOpenDevice.Location = new System.Drawing.Point(509, 138);
            this.cmdOpenDevice.Name = "cmdOpenDevice";
            this.cmdOpenDevice.Size = new System.Drawing.Size(183, 29);
            this.cmdOpenDevice.TabIndex = 1;
            this.cmdOpenDevice.Text = "Select Provider";
            this.cmdOpenDevice.Click += new System.EventHandler(this.cmdOpenDevice_Click);
            // 
            // cmdClear
            // 
            this.cmdClear.Location = new System.Drawing.Point(48, 138);
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Size = new System.Drawing.Size(78, 29);
            this.cmdClear.TabIndex = 2;
            this.cmdClear.Text = "Clear";
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // cmdReset
            // 
            this.cmdReset.Enabled = false;
            this.cmdReset.Location = new System.Drawing.Point(307, 138);
            this.cmdReset.Name = "cmdReset";
            this.cmdReset.Size = new System.Drawing.Size(184, 29);
            this.cmdReset.TabIndex = 3;
            this.cmdReset.Text = "Reset Selection";
            this.cmdReset.Click += new System.EventHandler(this.cmdReset_Click);
            // 
            // cmbDeviceList
            // 
            this.cmbDeviceList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDeviceList.Location = new System.Drawing.Point(10, 46);
            this.cmbDeviceList.Name = "cmbDeviceList";
            this.cmbDeviceList.Size = new System.Drawing.Size(682, 24);
            this.cmbDeviceList.TabIndex = 4;
            this.cmbDeviceList.SelectedIndexChanged += new System.EventHandler(this.cmbDeviceList_SelectedIndexChanged);
            // 
            // cmbDeviceNum
            // 
            this.cmbDeviceNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDeviceNum.Enabled = false;
            this.cmbDeviceNum.Location = new System.Drawing.Point(595, 83);
            this.cmbDeviceNum.Name = "cmbDeviceNum";
            this.cmbDeviceNum.Size = new System.Drawing.Size(97, 24);
            this.cmbDeviceNum.TabIndex = 5;
            // 
            // chkExclusive
            // 
            this.chkExclusive.Enabled = false;
            this.chkExclusive.Location = new System.Drawing.Point(403, 74);
            this.chkExclusive.Name = "chkExclusive";
            this.chkExclusive.Size = new System.Drawing.Size(142, 38);
            this.chkExclusive.TabIndex = 6;
            this.chkExclusive.Text = "Exclusive Open";
            this.chkExclusive.CheckedChanged += new System.EventHandler(this.chkExclusive_CheckedChanged);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(10, 83);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(279, 20);
            this.lblInfo.TabIndex = 7;
            this.lblInfo.Text = "Info area";
            // 
            // picSignature
            // 
            this.picSignature.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.picSignature.Location = new System.Drawing.Point(48, 185);
            this.picSignature.Name = "picSignature";
            this.picSignature.Size = new System.Drawing.Size(241, 167);
            this.picSignature.TabIndex = 8;
            this.picSignature.TabStop = false;
            // 
            // frmMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(715, 373);
            this.Controls.Add(this.picSignature);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.chkExclusive);
            this.Controls.Add(this.cmbDeviceNum);
            this.Controls.Add(this.cmbDeviceList);
            this.Controls.Add(this.cmdReset);
            this.Controls.Add(this.cmdClear);
            this.Controls.Add(this.cmdOpenDevice);
            this.Controls.Add(this.axGIIEPad1);
            this.Name = "frmMain";
            this.Text = "Generic EPad Test Utility";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.axGIIEPad1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSignature)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private AxGIIEPADLib.AxGIIEPad axGIIEPad1;
        private System.Windows.Forms.Button cmdOpenDevice;
        private System.Windows.Forms.Button cmdClear;
        private System.Windows.Forms.Button cmdReset;
        private System.Windows.Forms.ComboBox cmbDeviceList;
        private System.Windows.Forms.ComboBox cmbDeviceNum;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.PictureBox picSignature;
        private System.Windows.Forms.CheckBox chkExclusive;
    }
}
