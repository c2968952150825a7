namespace HyDrawVault_Check_In_Check_Out
{
    partial class FCheckIn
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

        private void InitializeComponent()
        {
            this.GrbVisualization = new System.Windows.Forms.GroupBox();
            this.Lblinclud = new System.Windows.Forms.Label();
            this.CmbInclude = new System.Windows.Forms.ComboBox();
            this.CkbCreate_Visualization_Attachment = new System.Windows.Forms.CheckBox();
            this.CkbKeepfilechecked = new System.Windows.Forms.CheckBox();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnOK = new System.Windows.Forms.Button();
            this.LblEnter_Comments = new System.Windows.Forms.Label();
            this.CkbCloseFiles = new System.Windows.Forms.CheckBox();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.GrbVisualization.SuspendLayout();
            this.SuspendLayout();
            // 
            // GrbVisualization
            // 
            this.GrbVisualization.Controls.Add(this.Lblinclud);
            this.GrbVisualization.Controls.Add(this.CmbInclude);
            this.GrbVisualization.Controls.Add(this.CkbCreate_Visualization_Attachment);
            this.GrbVisualization.Location = new System.Drawing.Point(211, 9);
            this.GrbVisualization.Margin = new System.Windows.Forms.Padding(0);
            this.GrbVisualization.Name = "GrbVisualization";
            this.GrbVisualization.Padding = new System.Windows.Forms.Padding(0);
            this.GrbVisualization.Size = new System.Drawing.Size(88, 40);
            this.GrbVisualization.TabIndex = 13;
            this.GrbVisualization.TabStop = false;
            this.GrbVisualization.Text = "Visualization Attachment Options";
            this.GrbVisualization.Visible = false;
            // 
            // Lblinclud
            // 
            this.Lblinclud.AutoSize = true;
            this.Lblinclud.Enabled = false;
            this.Lblinclud.Location = new System.Drawing.Point(6, 45);
            this.Lblinclud.Name = "Lblinclud";
            this.Lblinclud.Size = new System.Drawing.Size(42, 13);
            this.Lblinclud.TabIndex = 5;
            this.Lblinclud.Text = "Include";
            // 
            // CmbInclude
            // 
            this.CmbInclude.BackColor = System.Drawing.Color.White;
            this.CmbInclude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbInclude.Enabled = false;
            this.CmbInclude.ForeColor = System.Drawing.Color.Black;
            this.CmbInclude.FormattingEnabled = true;
            this.CmbInclude.Items.AddRange(new object[] {
            "Model Tab Only",
            "Layout Tabs Only",
            "Model and Layout Tabs"});
            this.CmbInclude.Location = new System.Drawing.Point(49, 42);
            this.CmbInclude.Name = "CmbInclude";
            this.CmbInclude.Size = new System.Drawing.Size(152, 21);
            this.CmbInclude.TabIndex = 6;
            // 
            // CkbCreate_Visualization_Attachment
            // 
            this.CkbCreate_Visualization_Attachment.AutoSize = true;
            this.CkbCreate_Visualization_Attachment.Location = new System.Drawing.Point(9, 20);
            this.CkbCreate_Visualization_Attachment.Margin = new System.Windows.Forms.Padding(0);
            this.CkbCreate_Visualization_Attachment.Name = "CkbCreate_Visualization_Attachment";
            this.CkbCreate_Visualization_Attachment.Size = new System.Drawing.Size(175, 17);
            this.CkbCreate_Visualization_Attachment.TabIndex = 4;
            this.CkbCreate_Visualization_Attachment.Text = "Create Visualization Attachment";
            this.CkbCreate_Visualization_Attachment.UseVisualStyleBackColor = true;
            this.CkbCreate_Visualization_Attachment.CheckedChanged += new System.EventHandler(this.CkbCreate_Visualization_Attachment_CheckedChanged);
            // 
            // CkbKeepfilechecked
            // 
            this.CkbKeepfilechecked.AutoSize = true;
            this.CkbKeepfilechecked.Location = new System.Drawing.Point(11, 9);
            this.CkbKeepfilechecked.Margin = new System.Windows.Forms.Padding(0);
            this.CkbKeepfilechecked.Name = "CkbKeepfilechecked";
            this.CkbKeepfilechecked.Size = new System.Drawing.Size(130, 17);
            this.CkbKeepfilechecked.TabIndex = 11;
            this.CkbKeepfilechecked.Text = "Keep file checked out";
            this.CkbKeepfilechecked.UseVisualStyleBackColor = true;
            this.CkbKeepfilechecked.CheckedChanged += new System.EventHandler(this.CkbKeepfilechecked_CheckedChanged);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(236, 143);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 25);
            this.BtnCancel.TabIndex = 18;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnOK.Location = new System.Drawing.Point(155, 143);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 25);
            this.BtnOK.TabIndex = 17;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // LblEnter_Comments
            // 
            this.LblEnter_Comments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LblEnter_Comments.AutoSize = true;
            this.LblEnter_Comments.Location = new System.Drawing.Point(7, 54);
            this.LblEnter_Comments.Margin = new System.Windows.Forms.Padding(0);
            this.LblEnter_Comments.Name = "LblEnter_Comments";
            this.LblEnter_Comments.Size = new System.Drawing.Size(210, 13);
            this.LblEnter_Comments.TabIndex = 14;
            this.LblEnter_Comments.Text = "Enter comments to include with this version";
            // 
            // CkbCloseFiles
            // 
            this.CkbCloseFiles.AutoSize = true;
            this.CkbCloseFiles.Location = new System.Drawing.Point(11, 32);
            this.CkbCloseFiles.Margin = new System.Windows.Forms.Padding(0);
            this.CkbCloseFiles.Name = "CkbCloseFiles";
            this.CkbCloseFiles.Size = new System.Drawing.Size(200, 17);
            this.CkbCloseFiles.TabIndex = 12;
            this.CkbCloseFiles.Text = "Close files and delete working copies";
            this.CkbCloseFiles.UseVisualStyleBackColor = true;
            this.CkbCloseFiles.CheckedChanged += new System.EventHandler(this.CkbCloseFiles_CheckedChanged);
            // 
            // txtComment
            // 
            this.txtComment.AccessibleName = "txtComment";
            this.txtComment.Location = new System.Drawing.Point(10, 70);
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(300, 60);
            this.txtComment.TabIndex = 16;
            // 
            // FCheckIn
            // 
            this.AcceptButton = this.BtnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(319, 177);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.GrbVisualization);
            this.Controls.Add(this.CkbKeepfilechecked);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.LblEnter_Comments);
            this.Controls.Add(this.CkbCloseFiles);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(335, 314);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(335, 215);
            this.Name = "FCheckIn";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.FCheckIn_Load);
            this.Shown += new System.EventHandler(this.FCheckIn_Shown);
            this.GrbVisualization.ResumeLayout(false);
            this.GrbVisualization.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.GroupBox GrbVisualization;
        internal System.Windows.Forms.Label Lblinclud;
        internal System.Windows.Forms.ComboBox CmbInclude;
        internal System.Windows.Forms.CheckBox CkbCreate_Visualization_Attachment;
        internal System.Windows.Forms.CheckBox CkbKeepfilechecked;
        internal System.Windows.Forms.Button BtnCancel;
        internal System.Windows.Forms.Button BtnOK;
        internal System.Windows.Forms.Label LblEnter_Comments;
        internal System.Windows.Forms.CheckBox CkbCloseFiles;
        private System.Windows.Forms.TextBox txtComment;
    }
}
