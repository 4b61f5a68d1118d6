namespace priroVio
{
    partial class ucLevels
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnPickAdd = new System.Windows.Forms.Button();
            this.btnHilight = new System.Windows.Forms.Button();
            this.btnLevelRebuild = new System.Windows.Forms.Button();
            this.btnGroupAdd = new System.Windows.Forms.Button();
            this.MyGrpPanel = new priroVio.MyFlowPanel(this.components);
            this.btnClear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnPickAdd
            // 
            this.btnPickAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPickAdd.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(52)))), ((int)(((byte)(52)))), ((int)(((byte)(52)))));
            this.btnPickAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPickAdd.Image = global::priroVio.Properties.Resources.IDL_LEVEL_PICKGROUP;
            this.btnPickAdd.Location = new System.Drawing.Point(159, 3);
            this.btnPickAdd.Name = "btnPickAdd";
            this.btnPickAdd.Size = new System.Drawing.Size(26, 26);
            this.btnPickAdd.TabIndex = 13;
            this.toolTip1.SetToolTip(this.btnPickAdd, "Select new level group from drawing");
            this.btnPickAdd.UseVisualStyleBackColor = true;
            this.btnPickAdd.Click += new System.EventHandler(this.btnGroupPick_Click);
            // 
            // btnHilight
            // 
            this.btnHilight.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(52)))), ((int)(((byte)(52)))), ((int)(((byte)(52)))));
            this.btnHilight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHilight.Image = global::priroVio.Properties.Resources.IDL_LEVEL_HILITE;
            this.btnHilight.Location = new System.Drawing.Point(36, 3);
            this.btnHilight.Name = "btnHilight";
            this.btnHilight.Size = new System.Drawing.Size(26, 26);
            this.btnHilight.TabIndex = 9;
            this.toolTip1.SetToolTip(this.btnHilight, "View group dependencies");
            this.btnHilight.UseVisualStyleBackColor = true;
            this.btnHilight.Click += new System.EventHandler(this.btnHilight_Click);
            // 
            // btnLevelRebuild
            // 
            this.btnLevelRebuild.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(52)))), ((int)(((byte)(52)))), ((int)(((byte)(52)))));
            this.btnLevelRebuild.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLevelRebuild.Image = global::priroVio.Properties.Resources.IDL_LEVEL_RECALC;
            this.btnLevelRebuild.Location = new System.Drawing.Point(6, 3);
            this.btnLevelRebuild.Name = "btnLevelRebuild";
            this.btnLevelRebuild.Size = new System.Drawing.Size(26, 26);
            this.btnLevelRebuild.TabIndex = 7;
            this.toolTip1.SetToolTip(this.btnLevelRebuild, "Rebuild all levels");
            this.btnLevelRebuild.UseVisualStyleBackColor = true;
            this.btnLevelRebuild.Click += new System.EventHandler(this.btnLevelRebuild_Click);
            // 
            // btnGroupAdd
            // 
            this.btnGroupAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGroupAdd.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(52)))), ((int)(((byte)(52)))), ((int)(((byte)(52)))));
            this.btnGroupAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGroupAdd.Image = global::priroVio.Properties.Resources.IDL_LEVEL_ADDGROUP;
            this.btnGroupAdd.Location = new System.Drawing.Point(189, 3);
            this.btnGroupAdd.Name = "btnGroupAdd";
            this.btnGroupAdd.Size = new System.Drawing.Size(26, 26);
            this.btnGroupAdd.TabIndex = 8;
            this.toolTip1.SetToolTip(this.btnGroupAdd, "Add new levels group from file");
            this.btnGroupAdd.UseVisualStyleBackColor = true;
            this.btnGroupAdd.Click += new System.EventHandler(this.btnGroupAdd_Click);
            // 
            // MyGrpPanel
            // 
            this.MyGrpPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MyGrpPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.MyGrpPanel.Location = new System.Drawing.Point(3, 31);
            this.MyGrpPanel.Name = "MyGrpPanel";
            this.MyGrpPanel.Size = new System.Drawing.Size(214, 153);
            this.MyGrpPanel.TabIndex = 11;
            // 
            // btnClear
            // 
            this.btnClear.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(52)))), ((int)(((byte)(52)))), ((int)(((byte)(52)))));
            this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClear.Image = global::priroVio.Properties.Resources.IDL_LEVEL_CLEAR;
            this.btnClear.Location = new System.Drawing.Point(66, 3);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(26, 26);
            this.btnClear.TabIndex = 12;
            this.toolTip1.SetToolTip(this.btnClear, "Remove unused groups");
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Visible = false;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // ucLevels
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnPickAdd);
            this.Controls.Add(this.MyGrpPanel);
            this.Controls.Add(this.btnHilight);
            this.Controls.Add(this.btnLevelRebuild);
            this.Controls.Add(this.btnGroupAdd);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(156, 156);
            this.Name = "ucLevels";
            this.Size = new System.Drawing.Size(221, 187);
            this.Load += new System.EventHandler(this.ucLevels_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnHilight;
        private System.Windows.Forms.Button btnLevelRebuild;
        private System.Windows.Forms.Button btnGroupAdd;
        private System.Windows.Forms.ToolTip toolTip1;
        private MyFlowPanel MyGrpPanel;
        private System.Windows.Forms.Button btnPickAdd;
        private System.Windows.Forms.Button btnClear;
    }
}
