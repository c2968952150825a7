namespace HyDrawVault_Revision
{
    partial class frmRevise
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
            this.GrbStandard_Numeric_formats = new System.Windows.Forms.GroupBox();
            this.RdbTertiary = new System.Windows.Forms.RadioButton();
            this.RdbSecondary = new System.Windows.Forms.RadioButton();
            this.RdbPrimary = new System.Windows.Forms.RadioButton();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.LblEnter_Comments = new System.Windows.Forms.Label();
            this.cmbcomment = new System.Windows.Forms.ComboBox();
            this.txtcomment = new System.Windows.Forms.TextBox();
            this.GrbStandard_Numeric_formats.SuspendLayout();
            this.SuspendLayout();
            // 
            // GrbStandard_Numeric_formats
            // 
            this.GrbStandard_Numeric_formats.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.GrbStandard_Numeric_formats.Controls.Add(this.RdbTertiary);
            this.GrbStandard_Numeric_formats.Controls.Add(this.RdbSecondary);
            this.GrbStandard_Numeric_formats.Controls.Add(this.RdbPrimary);
            this.GrbStandard_Numeric_formats.Location = new System.Drawing.Point(12, 8);
            this.GrbStandard_Numeric_formats.Margin = new System.Windows.Forms.Padding(0);
            this.GrbStandard_Numeric_formats.Name = "GrbStandard_Numeric_formats";
            this.GrbStandard_Numeric_formats.Padding = new System.Windows.Forms.Padding(0);
            this.GrbStandard_Numeric_formats.Size = new System.Drawing.Size(317, 80);
            this.GrbStandard_Numeric_formats.TabIndex = 8;
            this.GrbStandard_Numeric_formats.TabStop = false;
            this.GrbStandard_Numeric_formats.Text = "Standard Numeric format";
            // 
            // RdbTertiary
            // 
            this.RdbTertiary.AutoSize = true;
            this.RdbTertiary.Location = new System.Drawing.Point(8, 53);
            this.RdbTertiary.Name = "RdbTertiary";
            this.RdbTertiary.Size = new System.Drawing.Size(60, 17);
            this.RdbTertiary.TabIndex = 2;
            this.RdbTertiary.TabStop = true;
            this.RdbTertiary.Text = "Tertiary";
            this.RdbTertiary.UseVisualStyleBackColor = true;
            this.RdbTertiary.CheckedChanged += new System.EventHandler(this.RdbTertiary_CheckedChanged);
            // 
            // RdbSecondary
            // 
            this.RdbSecondary.AutoSize = true;
            this.RdbSecondary.Location = new System.Drawing.Point(8, 35);
            this.RdbSecondary.Name = "RdbSecondary";
            this.RdbSecondary.Size = new System.Drawing.Size(76, 17);
            this.RdbSecondary.TabIndex = 1;
            this.RdbSecondary.TabStop = true;
            this.RdbSecondary.Text = "Secondary";
            this.RdbSecondary.UseVisualStyleBackColor = true;
            this.RdbSecondary.CheckedChanged += new System.EventHandler(this.RdbSecondary_CheckedChanged);
            // 
            // RdbPrimary
            // 
            this.RdbPrimary.AutoSize = true;
            this.RdbPrimary.Location = new System.Drawing.Point(8, 17);
            this.RdbPrimary.Name = "RdbPrimary";
            this.RdbPrimary.Size = new System.Drawing.Size(59, 17);
            this.RdbPrimary.TabIndex = 0;
            this.RdbPrimary.TabStop = true;
            this.RdbPrimary.Text = "Primary";
            this.RdbPrimary.UseVisualStyleBackColor = true;
            this.RdbPrimary.CheckedChanged += new System.EventHandler(this.RdbPrimary_CheckedChanged);
            // 
            // BtnOK
            // 
            this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnOK.Location = new System.Drawing.Point(171, 177);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 25);
            this.BtnOK.TabIndex = 4;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(252, 177);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 25);
            this.BtnCancel.TabIndex = 5;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // LblEnter_Comments
            // 
            this.LblEnter_Comments.AutoSize = true;
            this.LblEnter_Comments.Location = new System.Drawing.Point(9, 92);
            this.LblEnter_Comments.Name = "LblEnter_Comments";
            this.LblEnter_Comments.Size = new System.Drawing.Size(84, 13);
            this.LblEnter_Comments.TabIndex = 9;
            this.LblEnter_Comments.Text = "Enter Comments";
            // 
            // cmbcomment
            // 
            this.cmbcomment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbcomment.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbcomment.FormattingEnabled = true;
            this.cmbcomment.ItemHeight = 50;
            this.cmbcomment.Items.AddRange(new object[] {
            "swqwd wd jainas asiansas asinsias jaidsd dsdsd dsd sdsd sd sds dsd sd sd sdsd as as as as ajndodn onojn oknonj ononj onojnojn nonm ookjnojno nokjnon onono iknj",
            "wdwdwd",
            "wdwdwd",
            "wdwdwd",
            "wdwdwd",
            "wdwd",
            "wd",
            "wd",
            "wd"});
            this.cmbcomment.Location = new System.Drawing.Point(12, 110);
            this.cmbcomment.Name = "cmbcomment";
            this.cmbcomment.Size = new System.Drawing.Size(314, 90);
            this.cmbcomment.TabIndex = 3;
            this.cmbcomment.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbcomment_DrawItem);
            this.cmbcomment.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cmbcomment_MeasureItem);
            this.cmbcomment.SelectedIndexChanged += new System.EventHandler(this.cmbcomment_SelectedIndexChanged);
            // 
            // txtcomment
            // 
            this.txtcomment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtcomment.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtcomment.Location = new System.Drawing.Point(13, 111);
            this.txtcomment.Multiline = true;
            this.txtcomment.Name = "txtcomment";
            this.txtcomment.Size = new System.Drawing.Size(296, 57);
            this.txtcomment.TabIndex = 4;
            this.txtcomment.TabStop = false;
            // 
            // frmRevise
            // 
            this.AcceptButton = this.BtnOK;
            this.AccessibleName = "frmRevise";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(336, 205);
            this.Controls.Add(this.txtcomment);
            this.Controls.Add(this.cmbcomment);
            this.Controls.Add(this.GrbStandard_Numeric_formats);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.LblEnter_Comments);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(698, 244);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(333, 244);
            this.Name = "frmRevise";
            this.ShowIcon = false;
            this.Text = "Revise";
            this.Load += new System.EventHandler(this.frmRevise_Load);
            this.Shown += new System.EventHandler(this.frmRevise_Shown);
            this.GrbStandard_Numeric_formats.ResumeLayout(false);
            this.GrbStandard_Numeric_formats.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.GroupBox GrbStandard_Numeric_formats;
        internal System.Windows.Forms.RadioButton RdbTertiary;
        internal System.Windows.Forms.RadioButton RdbSecondary;
        internal System.Windows.Forms.RadioButton RdbPrimary;
        internal System.Windows.Forms.Button BtnOK;
        internal System.Windows.Forms.Button BtnCancel;
        internal System.Windows.Forms.Label LblEnter_Comments;
        private System.Windows.Forms.ComboBox cmbcomment;
        private System.Windows.Forms.TextBox txtcomment;
    }
}
