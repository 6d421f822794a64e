namespace Calrebex.Media.IPC_VideoPlayer.UI
{
    partial class MainForm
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tsmiLogin = new System.Windows.Forms.ToolStripMenuItem();
            this.tspExist = new System.Windows.Forms.ToolStripMenuItem();
            this.settingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fbdPlugPack = new System.Windows.Forms.FolderBrowserDialog();
            this.pnlSubForm = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pctFullScreen_Exit = new System.Windows.Forms.PictureBox();
            this.lblVideoInfo = new System.Windows.Forms.Label();
            this.lblTips = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tvwFilesTree = new System.Windows.Forms.TreeView();
            this.cmbDeviceList = new System.Windows.Forms.ComboBox();
            this.pnlPlayArea = new System.Windows.Forms.Panel();
            this.pct_btn_Play = new System.Windows.Forms.PictureBox();
            this.btnVolumeDown = new System.Windows.Forms.Button();
            this.btnVolumeUp = new System.Windows.Forms.Button();
            this.pgrPlayProgress = new System.Windows.Forms.ProgressBar();
            this.pctPlayBox = new System.Windows.Forms.PictureBox();
            this.tmrPlay = new System.Windows.Forms.Timer(this.components);
            this.fbdSelectFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.pnlSubForm.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctFullScreen_Exit)).BeginInit();
            this.panel2.SuspendLayout();
            this.pnlPlayArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pct_btn_Play)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctPlayBox)).BeginInit();
            this.SuspendLayout();
            // 
            // tsmiLogin
            // 
            this.tsmiLogin.Name = "tsmiLogin";
            this.tsmiLogin.Size = new System.Drawing.Size(32, 19);
            // 
            // tspExist
            // 
            this.tspExist.Name = "tspExist";
            this.tspExist.Size = new System.Drawing.Size(32, 19);
            // 
            // settingToolStripMenuItem
            // 
            this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
            this.settingToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.settingToolStripMenuItem.Text = "设置";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // pnlSubForm
            // 
            this.pnlSubForm.Controls.Add(this.panel3);
            this.pnlSubForm.Controls.Add(this.panel2);
            this.pnlSubForm.Controls.Add(this.pnlPlayArea);
            this.pnlSubForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSubForm.Location = new System.Drawing.Point(0, 0);
            this.pnlSubForm.Name = "pnlSubForm";
            this.pnlSubForm.Size = new System.Drawing.Size(830, 565);
            this.pnlSubForm.TabIndex = 48;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.pctFullScreen_Exit);
            this.panel3.Controls.Add(this.lblVideoInfo);
            this.panel3.Controls.Add(this.lblTips);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(830, 24);
            this.panel3.TabIndex = 53;
            // 
            // pctFullScreen_Exit
            // 
            this.pctFullScreen_Exit.Dock = System.Windows.Forms.DockStyle.Right;
            this.pctFullScreen_Exit.Image = global::Calrebex.Media.IPC_VideoPlayer.Properties.Resources.fullscreen1;
            this.pctFullScreen_Exit.Location = new System.Drawing.Point(806, 0);
            this.pctFullScreen_Exit.Name = "pctFullScreen_Exit";
            this.pctFullScreen_Exit.Size = new System.Drawing.Size(22, 22);
            this.pctFullScreen_Exit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pctFullScreen_Exit.TabIndex = 10;
            this.pctFullScreen_Exit.TabStop = false;
            this.pctFullScreen_Exit.Click += new System.EventHandler(this.BtnFullScreen_Click);
            this.pctFullScreen_Exit.MouseEnter += new System.EventHandler(this.PctFullScreen_Exit_MouseEnter);
            this.pctFullScreen_Exit.MouseLeave += new System.EventHandler(this.PctFullScreen_Exit_MouseLeave);
            // 
            // lblVideoInfo
            // 
            this.lblVideoInfo.AutoSize = true;
            this.lblVideoInfo.Font = new System.Drawing.Font("Microsoft YaHei UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblVideoInfo.Location = new System.Drawing.Point(73, 1);
            this.lblVideoInfo.Name = "lblVideoInfo";
            this.lblVideoInfo.Size = new System.Drawing.Size(0, 20);
            this.lblVideoInfo.TabIndex = 2;
            // 
            // lblTips
            // 
            this.lblTips.AutoSize = true;
            this.lblTips.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTips.Font = new System.Drawing.Font("Microsoft YaHei UI", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTips.Location = new System.Drawing.Point(0, 0);
            this.lblTips.Name = "lblTips";
            this.lblTips.Size = new System.Drawing.Size(134, 19);
            this.lblTips.TabIndex = 1;
            this.lblTips.Text = "Waiting for play...";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tvwFilesTree);
            this.panel2.Controls.Add(this.cmbDeviceList);
            this.panel2.Location = new System.Drawing.Point(0, 24);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(190, 540);
            this.panel2.TabIndex = 52;
            // 
            // tvwFilesTree
            // 
            this.tvwFilesTree.Dock = System.Windows.Forms.DockStyle.Top;
            this.tvwFilesTree.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tvwFilesTree.HideSelection = false;
            this.tvwFilesTree.Location = new System.Drawing.Point(0, 29);
            this.tvwFilesTree.Margin = new System.Windows.Forms.Padding(0);
            this.tvwFilesTree.Name = "tvwFilesTree";
            this.tvwFilesTree.Size = new System.Drawing.Size(190, 511);
            this.tvwFilesTree.TabIndex = 51;
            this.tvwFilesTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TvwFilesTree_AfterSelect);
            // 
            // cmbDeviceList
            // 
            this.cmbDeviceList.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbDeviceList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDeviceList.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cmbDeviceList.FormattingEnabled = true;
            this.cmbDeviceList.Location = new System.Drawing.Point(0, 0);
            this.cmbDeviceList.Name = "cmbDeviceList";
            this.cmbDeviceList.Size = new System.Drawing.Size(190, 29);
            this.cmbDeviceList.TabIndex = 50;
            this.cmbDeviceList.SelectedIndexChanged += new System.EventHandler(this.CmbDeviceList_SelectedIndexChanged);
            this.cmbDeviceList.Click += new System.EventHandler(this.CmbDeviceList_Click);
            // 
            // pnlPlayArea
            // 
            this.pnlPlayArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPlayArea.Controls.Add(this.pct_btn_Play);
            this.pnlPlayArea.Controls.Add(this.btnVolumeDown);
            this.pnlPlayArea.Controls.Add(this.btnVolumeUp);
            this.pnlPlayArea.Controls.Add(this.pgrPlayProgress);
            this.pnlPlayArea.Controls.Add(this.pctPlayBox);
            this.pnlPlayArea.Location = new System.Drawing.Point(190, 24);
            this.pnlPlayArea.Name = "pnlPlayArea";
            this.pnlPlayArea.Size = new System.Drawing.Size(640, 540);
            this.pnlPlayArea.TabIndex = 51;
            // 
            // pct_btn_Play
            // 
            this.pct_btn_Play.Image = global::Calrebex.Media.IPC_VideoPlayer.Properties.Resources.play1;
            this.pct_btn_Play.Location = new System.Drawing.Point(299, 494);
            this.pct_btn_Play.Name = "pct_btn_Play";
            this.pct_btn_Play.Size = new System.Drawing.Size(40, 40);
            this.pct_btn_Play.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pct_btn_Play.TabIndex = 10;
            this.pct_btn_Play.TabStop = false;
            this.pct_btn_Play.Click += new System.EventHandler(this.BtnPlay_Click);
            this.pct_btn_Play.MouseEnter += new System.EventHandler(this.Pct_btn_Play_MouseEnter);
            this.pct_btn_Play.MouseLeave += new System.EventHandler(this.Pct_btn_Play_MouseLeave);
            // 
            // btnVolumeDown
            // 
            this.btnVolumeDown.Location = new System.Drawing.Point(392, 514);
            this.btnVolumeDown.Name = "btnVolumeDown";
            this.btnVolumeDown.Size = new System.Drawing.Size(22, 22);
            this.btnVolumeDown.TabIndex = 9;
            this.btnVolumeDown.Text = "▼";
            this.btnVolumeDown.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnVolumeDown.UseVisualStyleBackColor = true;
            this.btnVolumeDown.Visible = false;
            this.btnVolumeDown.Click += new System.EventHandler(this.BtnVolumeDown_Click);
            // 
            // btnVolumeUp
            // 
            this.btnVolumeUp.Location = new System.Drawing.Point(392, 492);
            this.btnVolumeUp.Name = "btnVolumeUp";
            this.btnVolumeUp.Size = new System.Drawing.Size(22, 22);
            this.btnVolumeUp.TabIndex = 8;
            this.btnVolumeUp.Text = "▲";
            this.btnVolumeUp.UseVisualStyleBackColor = true;
            this.btnVolumeUp.Visible = false;
            this.btnVolumeUp.Click += new System.EventHandler(this.BtnVolumeUp_Click);
            // 
            // pgrPlayProgress
            // 
            this.pgrPlayProgress.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.pgrPlayProgress.Location = new System.Drawing.Point(-1, 480);
            this.pgrPlayProgress.Name = "pgrPlayProgress";
            this.pgrPlayProgress.Size = new System.Drawing.Size(639, 10);
            this.pgrPlayProgress.TabIndex = 2;
            this.pgrPlayProgress.Click += new System.EventHandler(this.PgrPlayProgress_Click);
            // 
            // pctPlayBox
            // 
            this.pctPlayBox.BackColor = System.Drawing.Color.Black;
            this.pctPlayBox.Location = new System.Drawing.Point(0, 0);
            this.pctPlayBox.Name = "pctPlayBox";
            this.pctPlayBox.Size = new System.Drawing.Size(638, 480);
            this.pctPlayBox.TabIndex = 0;
            this.pctPlayBox.TabStop = false;
            this.pctPlayBox.Click += new System.EventHandler(this.PctPlayBox_Click);
            // 
            // tmrPlay
            // 
            this.tmrPlay.Interval = 40;
            this.tmrPlay.Tick += new System.EventHandler(this.TmrPlay_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(830, 565);
            this.Controls.Add(this.pnlSubForm);
            this.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.pnlSubForm.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctFullScreen_Exit)).EndInit();
            this.panel2.ResumeLayout(false);
            this.pnlPlayArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pct_btn_Play)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctPlayBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripMenuItem settingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tspExist;
        private System.Windows.Forms.ToolStripMenuItem tsmiLogin;
        private System.Windows.Forms.FolderBrowserDialog fbdPlugPack;
        private System.Windows.Forms.Panel pnlSubForm;
        private System.Windows.Forms.ComboBox cmbDeviceList;
        private System.Windows.Forms.Panel pnlPlayArea;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Timer tmrPlay;
        private System.Windows.Forms.ProgressBar pgrPlayProgress;
        private System.Windows.Forms.TreeView tvwFilesTree;
        private System.Windows.Forms.Label lblTips;
        private System.Windows.Forms.Label lblVideoInfo;
        private System.Windows.Forms.Button btnVolumeDown;
        private System.Windows.Forms.Button btnVolumeUp;
        private System.Windows.Forms.PictureBox pct_btn_Play;
        private System.Windows.Forms.PictureBox pctFullScreen_Exit;
        private System.Windows.Forms.FolderBrowserDialog fbdSelectFolder;
        private System.Windows.Forms.PictureBox pctPlayBox;
    }
}
