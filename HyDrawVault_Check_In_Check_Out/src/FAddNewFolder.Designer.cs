namespace HyDrawVault_Check_In_Check_Out
{
    partial class FAddNewFolder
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FAddNewFolder));
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnOK = new System.Windows.Forms.Button();
            this.btnNewFolder = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            treeViewNewFolder = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleName = "BtnCancel";
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(243, 206);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 25);
            this.BtnCancel.TabIndex = 4;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.AccessibleName = "BtnOK";
            this.BtnOK.Location = new System.Drawing.Point(163, 206);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 25);
            this.BtnOK.TabIndex = 3;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // btnNewFolder
            // 
            this.btnNewFolder.AccessibleName = "btnNewFolder";
            this.btnNewFolder.Location = new System.Drawing.Point(9, 206);
            this.btnNewFolder.Name = "btnNewFolder";
            this.btnNewFolder.Size = new System.Drawing.Size(85, 25);
            this.btnNewFolder.TabIndex = 2;
            this.btnNewFolder.Text = "New Folder";
            this.btnNewFolder.UseVisualStyleBackColor = true;
            this.btnNewFolder.Click += new System.EventHandler(this.btnNewFolder_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select a folder in the vault";
            // 
            // treeViewNewFolder
            // 
            treeViewNewFolder.AccessibleName = "treeViewNewFolder";
            treeViewNewFolder.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            treeViewNewFolder.ImageIndex = 0;
            treeViewNewFolder.ImageList = this.imageList1;
            treeViewNewFolder.Indent = 16;
            treeViewNewFolder.ItemHeight = 19;
            treeViewNewFolder.Location = new System.Drawing.Point(10, 24);
            treeViewNewFolder.Name = "treeViewNewFolder";
            treeViewNewFolder.SelectedImageIndex = 0;
            treeViewNewFolder.ShowLines = false;
            treeViewNewFolder.ShowPlusMinus = false;
            treeViewNewFolder.ShowRootLines = false;
            treeViewNewFolder.Size = new System.Drawing.Size(307, 169);
            treeViewNewFolder.TabIndex = 1;
            treeViewNewFolder.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.treeViewNewFolder_DrawNode);
            treeViewNewFolder.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewNewFolder_NodeMouseClick);
            treeViewNewFolder.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewNewFolder_MouseDown);
            treeViewNewFolder.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewNewFolder_MouseUp);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Closed-standing-folder.png");
            // 
            // FAddNewFolder
            // 
            this.AcceptButton = this.BtnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(327, 240);
            this.Controls.Add(treeViewNewFolder);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnNewFolder);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.BtnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FAddNewFolder";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Select Vault Location";
            this.Load += new System.EventHandler(this.FAddNewFolder_Load);
            this.Shown += new System.EventHandler(this.FAddNewFolder_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button btnNewFolder;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ImageList imageList1;
        public static System.Windows.Forms.TreeView treeViewNewFolder;
    }
}
