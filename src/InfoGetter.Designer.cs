namespace Bloom
{
    partial class InfoGetter
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.labelBetaUser = new System.Windows.Forms.Label();
            this.textBoxBetaUser = new System.Windows.Forms.TextBox();
            this.labelBetaKey = new System.Windows.Forms.Label();
            this.textBoxBetaKey = new System.Windows.Forms.TextBox();
            this.labelFullscreen = new System.Windows.Forms.Label();
            this.checkBoxFullscreen = new System.Windows.Forms.CheckBox();
            this.labelResolution = new System.Windows.Forms.Label();
            this.comboBoxResolution = new System.Windows.Forms.ComboBox();
            this.labelVSync = new System.Windows.Forms.Label();
            this.comboBoxVSync = new System.Windows.Forms.ComboBox();
            this.labelFSAA = new System.Windows.Forms.Label();
            this.comboBoxFSAA = new System.Windows.Forms.ComboBox();
            this.labelFsaaSamples = new System.Windows.Forms.Label();
            this.comboBoxFsaaSamples = new System.Windows.Forms.ComboBox();
            this.labelGaussianBlur = new System.Windows.Forms.Label();
            this.comboBoxGaussianBlur = new System.Windows.Forms.ComboBox();
            this.labelMouseSensitivity = new System.Windows.Forms.Label();
            this.numericUpDownMouseSensitivity = new System.Windows.Forms.NumericUpDown();
            this.labelBloomSteps = new System.Windows.Forms.Label();
            this.checkedListBoxBloomSteps = new System.Windows.Forms.CheckedListBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMouseSensitivity)).BeginInit();
            this.SuspendLayout();
            // 
            // labelBetaUser
            // 
            this.labelBetaUser.AutoSize = true;
            this.labelBetaUser.Location = new System.Drawing.Point(12, 15);
            this.labelBetaUser.Name = "labelBetaUser";
            this.labelBetaUser.TabIndex = 0;
            this.labelBetaUser.Text = "Beta user:";
            // 
            // textBoxBetaUser
            // 
            this.textBoxBetaUser.Location = new System.Drawing.Point(130, 12);
            this.textBoxBetaUser.Name = "textBoxBetaUser";
            this.textBoxBetaUser.Size = new System.Drawing.Size(200, 20);
            this.textBoxBetaUser.TabIndex = 1;
            // 
            // labelBetaKey
            // 
            this.labelBetaKey.AutoSize = true;
            this.labelBetaKey.Location = new System.Drawing.Point(12, 42);
            this.labelBetaKey.Name = "labelBetaKey";
            this.labelBetaKey.TabIndex = 2;
            this.labelBetaKey.Text = "Beta key:";
            // 
            // textBoxBetaKey
            // 
            this.textBoxBetaKey.Location = new System.Drawing.Point(130, 39);
            this.textBoxBetaKey.Name = "textBoxBetaKey";
            this.textBoxBetaKey.Size = new System.Drawing.Size(200, 20);
            this.textBoxBetaKey.TabIndex = 3;
            // 
            // labelFullscreen
            // 
            this.labelFullscreen.AutoSize = true;
            this.labelFullscreen.Location = new System.Drawing.Point(12, 69);
            this.labelFullscreen.Name = "labelFullscreen";
            this.labelFullscreen.TabIndex = 4;
            this.labelFullscreen.Text = "Fullscreen:";
            // 
            // checkBoxFullscreen
            // 
            this.checkBoxFullscreen.AutoSize = true;
            this.checkBoxFullscreen.Location = new System.Drawing.Point(130, 66);
            this.checkBoxFullscreen.Name = "checkBoxFullscreen";
            this.checkBoxFullscreen.Size = new System.Drawing.Size(15, 14);
            this.checkBoxFullscreen.TabIndex = 5;
            // 
            // labelResolution
            // 
            this.labelResolution.AutoSize = true;
            this.labelResolution.Location = new System.Drawing.Point(12, 96);
            this.labelResolution.Name = "labelResolution";
            this.labelResolution.TabIndex = 6;
            this.labelResolution.Text = "Resolution:";
            // 
            // comboBoxResolution
            // 
            this.comboBoxResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxResolution.Location = new System.Drawing.Point(130, 93);
            this.comboBoxResolution.Name = "comboBoxResolution";
            this.comboBoxResolution.Size = new System.Drawing.Size(200, 21);
            this.comboBoxResolution.TabIndex = 7;
            // 
            // labelVSync
            // 
            this.labelVSync.AutoSize = true;
            this.labelVSync.Location = new System.Drawing.Point(12, 123);
            this.labelVSync.Name = "labelVSync";
            this.labelVSync.TabIndex = 8;
            this.labelVSync.Text = "VSync:";
            // 
            // comboBoxVSync
            // 
            this.comboBoxVSync.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVSync.Location = new System.Drawing.Point(130, 120);
            this.comboBoxVSync.Name = "comboBoxVSync";
            this.comboBoxVSync.Size = new System.Drawing.Size(200, 21);
            this.comboBoxVSync.TabIndex = 9;
            // 
            // labelFSAA
            // 
            this.labelFSAA.AutoSize = true;
            this.labelFSAA.Location = new System.Drawing.Point(12, 150);
            this.labelFSAA.Name = "labelFSAA";
            this.labelFSAA.TabIndex = 10;
            this.labelFSAA.Text = "FSAA:";
            // 
            // comboBoxFSAA
            // 
            this.comboBoxFSAA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFSAA.Location = new System.Drawing.Point(130, 147);
            this.comboBoxFSAA.Name = "comboBoxFSAA";
            this.comboBoxFSAA.Size = new System.Drawing.Size(200, 21);
            this.comboBoxFSAA.TabIndex = 11;
            // 
            // labelFsaaSamples
            // 
            this.labelFsaaSamples.AutoSize = true;
            this.labelFsaaSamples.Location = new System.Drawing.Point(12, 177);
            this.labelFsaaSamples.Name = "labelFsaaSamples";
            this.labelFsaaSamples.TabIndex = 12;
            this.labelFsaaSamples.Text = "FSAA samples:";
            // 
            // comboBoxFsaaSamples
            // 
            this.comboBoxFsaaSamples.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFsaaSamples.Location = new System.Drawing.Point(130, 174);
            this.comboBoxFsaaSamples.Name = "comboBoxFsaaSamples";
            this.comboBoxFsaaSamples.Size = new System.Drawing.Size(200, 21);
            this.comboBoxFsaaSamples.TabIndex = 13;
            // 
            // labelGaussianBlur
            // 
            this.labelGaussianBlur.AutoSize = true;
            this.labelGaussianBlur.Location = new System.Drawing.Point(12, 204);
            this.labelGaussianBlur.Name = "labelGaussianBlur";
            this.labelGaussianBlur.TabIndex = 14;
            this.labelGaussianBlur.Text = "Gaussian blur:";
            // 
            // comboBoxGaussianBlur
            // 
            this.comboBoxGaussianBlur.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGaussianBlur.Location = new System.Drawing.Point(130, 201);
            this.comboBoxGaussianBlur.Name = "comboBoxGaussianBlur";
            this.comboBoxGaussianBlur.Size = new System.Drawing.Size(200, 21);
            this.comboBoxGaussianBlur.TabIndex = 15;
            // 
            // labelMouseSensitivity
            // 
            this.labelMouseSensitivity.AutoSize = true;
            this.labelMouseSensitivity.Location = new System.Drawing.Point(12, 231);
            this.labelMouseSensitivity.Name = "labelMouseSensitivity";
            this.labelMouseSensitivity.TabIndex = 16;
            this.labelMouseSensitivity.Text = "Mouse sensitivity:";
            // 
            // numericUpDownMouseSensitivity
            // 
            this.numericUpDownMouseSensitivity.Location = new System.Drawing.Point(130, 228);
            this.numericUpDownMouseSensitivity.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownMouseSensitivity.Name = "numericUpDownMouseSensitivity";
            this.numericUpDownMouseSensitivity.Size = new System.Drawing.Size(200, 20);
            this.numericUpDownMouseSensitivity.TabIndex = 17;
            this.numericUpDownMouseSensitivity.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelBloomSteps
            // 
            this.labelBloomSteps.AutoSize = true;
            this.labelBloomSteps.Location = new System.Drawing.Point(12, 258);
            this.labelBloomSteps.Name = "labelBloomSteps";
            this.labelBloomSteps.TabIndex = 18;
            this.labelBloomSteps.Text = "Bloom steps:";
            // 
            // checkedListBoxBloomSteps
            // 
            this.checkedListBoxBloomSteps.CheckOnClick = true;
            this.checkedListBoxBloomSteps.Location = new System.Drawing.Point(130, 255);
            this.checkedListBoxBloomSteps.Name = "checkedListBoxBloomSteps";
            this.checkedListBoxBloomSteps.Size = new System.Drawing.Size(200, 79);
            this.checkedListBoxBloomSteps.TabIndex = 19;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(174, 346);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 20;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(255, 346);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 21;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // InfoGetter
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(342, 381);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkedListBoxBloomSteps);
            this.Controls.Add(this.labelBloomSteps);
            this.Controls.Add(this.numericUpDownMouseSensitivity);
            this.Controls.Add(this.labelMouseSensitivity);
            this.Controls.Add(this.comboBoxGaussianBlur);
            this.Controls.Add(this.labelGaussianBlur);
            this.Controls.Add(this.comboBoxFsaaSamples);
            this.Controls.Add(this.labelFsaaSamples);
            this.Controls.Add(this.comboBoxFSAA);
            this.Controls.Add(this.labelFSAA);
            this.Controls.Add(this.comboBoxVSync);
            this.Controls.Add(this.labelVSync);
            this.Controls.Add(this.comboBoxResolution);
            this.Controls.Add(this.labelResolution);
            this.Controls.Add(this.checkBoxFullscreen);
            this.Controls.Add(this.labelFullscreen);
            this.Controls.Add(this.textBoxBetaKey);
            this.Controls.Add(this.labelBetaKey);
            this.Controls.Add(this.textBoxBetaUser);
            this.Controls.Add(this.labelBetaUser);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InfoGetter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bloom settings";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMouseSensitivity)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelBetaUser;
        private System.Windows.Forms.TextBox textBoxBetaUser;
        private System.Windows.Forms.Label labelBetaKey;
        private System.Windows.Forms.TextBox textBoxBetaKey;
        private System.Windows.Forms.Label labelFullscreen;
        private System.Windows.Forms.CheckBox checkBoxFullscreen;
        private System.Windows.Forms.Label labelResolution;
        private System.Windows.Forms.ComboBox comboBoxResolution;
        private System.Windows.Forms.Label labelVSync;
        private System.Windows.Forms.ComboBox comboBoxVSync;
        private System.Windows.Forms.Label labelFSAA;
        private System.Windows.Forms.ComboBox comboBoxFSAA;
        private System.Windows.Forms.Label labelFsaaSamples;
        private System.Windows.Forms.ComboBox comboBoxFsaaSamples;
        private System.Windows.Forms.Label labelGaussianBlur;
        private System.Windows.Forms.ComboBox comboBoxGaussianBlur;
        private System.Windows.Forms.Label labelMouseSensitivity;
        private System.Windows.Forms.NumericUpDown numericUpDownMouseSensitivity;
        private System.Windows.Forms.Label labelBloomSteps;
        private System.Windows.Forms.CheckedListBox checkedListBoxBloomSteps;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
