namespace Install
{
    partial class FrmInstall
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmInstall));
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnChangePath = new System.Windows.Forms.Button();
            this.btnInstall = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.backImageBox = new System.Windows.Forms.PictureBox();
            this.chkTerms = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.backImageBox)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 291);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(776, 10);
            this.progressBar.TabIndex = 0;
            this.progressBar.Visible = false;
            // 
            // btnChangePath
            // 
            this.btnChangePath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChangePath.Font = new System.Drawing.Font("Figtree", 8.25F);
            this.btnChangePath.ForeColor = System.Drawing.Color.White;
            this.btnChangePath.Location = new System.Drawing.Point(12, 192);
            this.btnChangePath.Name = "btnChangePath";
            this.btnChangePath.Size = new System.Drawing.Size(27, 25);
            this.btnChangePath.TabIndex = 5;
            this.btnChangePath.Text = "...";
            this.btnChangePath.UseVisualStyleBackColor = true;
            this.btnChangePath.Click += new System.EventHandler(this.btnChangePath_Click);
            // 
            // btnInstall
            // 
            this.btnInstall.Enabled = false;
            this.btnInstall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInstall.Font = new System.Drawing.Font("Figtree", 21F, System.Drawing.FontStyle.Bold);
            this.btnInstall.ForeColor = System.Drawing.Color.White;
            this.btnInstall.Location = new System.Drawing.Point(297, 239);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(206, 46);
            this.btnInstall.TabIndex = 6;
            this.btnInstall.Text = "Instalar";
            this.btnInstall.UseVisualStyleBackColor = true;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpen.Font = new System.Drawing.Font("Figtree", 21F, System.Drawing.FontStyle.Bold);
            this.btnOpen.ForeColor = System.Drawing.Color.White;
            this.btnOpen.Location = new System.Drawing.Point(267, 192);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(261, 46);
            this.btnOpen.TabIndex = 7;
            this.btnOpen.Text = "Abrir MyCaster";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Visible = false;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // backImageBox
            // 
            this.backImageBox.Image = global::Install.Properties.Resources.hero_bg;
            this.backImageBox.Location = new System.Drawing.Point(0, 0);
            this.backImageBox.Name = "backImageBox";
            this.backImageBox.Size = new System.Drawing.Size(804, 342);
            this.backImageBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.backImageBox.TabIndex = 8;
            this.backImageBox.TabStop = false;
            // 
            // chkTerms
            // 
            this.chkTerms.AutoSize = true;
            this.chkTerms.BackColor = System.Drawing.Color.Transparent;
            this.chkTerms.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkTerms.Location = new System.Drawing.Point(12, 314);
            this.chkTerms.Name = "chkTerms";
            this.chkTerms.Size = new System.Drawing.Size(12, 11);
            this.chkTerms.TabIndex = 9;
            this.chkTerms.UseVisualStyleBackColor = false;
            this.chkTerms.CheckedChanged += new System.EventHandler(this.chkTerms_CheckedChanged);
            // 
            // btnClose
            // 
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Figtree", 9F, System.Drawing.FontStyle.Bold);
            this.btnClose.ForeColor = System.Drawing.Color.White;
            this.btnClose.Location = new System.Drawing.Point(777, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 10;
            this.btnClose.Text = "X";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FrmInstall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.ClientSize = new System.Drawing.Size(800, 340);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.chkTerms);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.btnChangePath);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.backImageBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmInstall";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installing MyCaster";
            this.Load += new System.EventHandler(this.FrmInstall_Load);
            ((System.ComponentModel.ISupportInitialize)(this.backImageBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button btnChangePath;
        private System.Windows.Forms.Button btnInstall;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.PictureBox backImageBox;
        private System.Windows.Forms.CheckBox chkTerms;
        private System.Windows.Forms.Button btnClose;
    }
}
