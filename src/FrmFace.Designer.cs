namespace FaceRecognition
{
    internal partial class FrmFace
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDo = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.flpMain = new System.Windows.Forms.FlowLayoutPanel();
            this.picButton1 = new FaceRecognition.PicButton();
            this.picButton2 = new FaceRecognition.PicButton();
            this.picButton3 = new FaceRecognition.PicButton();
            this.picButton4 = new FaceRecognition.PicButton();
            this.picButton5 = new FaceRecognition.PicButton();
            this.picButton6 = new FaceRecognition.PicButton();
            System.Windows.Forms.Panel plBottom = new System.Windows.Forms.Panel();
            plBottom.SuspendLayout();
            this.flpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // plBottom
            // 
            plBottom.BackColor = System.Drawing.Color.FromArgb(225, 243, 255);
            plBottom.Controls.Add(this.btnCancel);
            plBottom.Controls.Add(this.btnDo);
            plBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            plBottom.Location = new System.Drawing.Point(2, 283);
            plBottom.Name = "plBottom";
            plBottom.Size = new System.Drawing.Size(446, 45);
            plBottom.TabIndex = 100;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(204, 204, 205);
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(368, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 30);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消(&N)";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnDo
            // 
            this.btnDo.BackColor = System.Drawing.Color.FromArgb(45, 159, 230);
            this.btnDo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDo.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDo.Location = new System.Drawing.Point(289, 6);
            this.btnDo.Name = "btnDo";
            this.btnDo.Size = new System.Drawing.Size(70, 30);
            this.btnDo.TabIndex = 6;
            this.btnDo.Text = "识别(&S)";
            this.btnDo.UseVisualStyleBackColor = false;
            this.btnDo.Click += new System.EventHandler(this.btnDo_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(92, 192, 254);
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 14.25F);
            this.label1.Location = new System.Drawing.Point(2, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(446, 30);
            this.label1.TabIndex = 102;
            this.label1.Text = "人脸识别";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // flpMain
            // 
            this.flpMain.BackColor = System.Drawing.Color.FromArgb(225, 243, 255);
            this.flpMain.Controls.Add(this.picButton1);
            this.flpMain.Controls.Add(this.picButton2);
            this.flpMain.Controls.Add(this.picButton3);
            this.flpMain.Controls.Add(this.picButton4);
            this.flpMain.Controls.Add(this.picButton5);
            this.flpMain.Controls.Add(this.picButton6);
            this.flpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMain.Location = new System.Drawing.Point(2, 32);
            this.flpMain.Name = "flpMain";
            this.flpMain.Padding = new System.Windows.Forms.Padding(40, 5, 0, 0);
            this.flpMain.Size = new System.Drawing.Size(446, 251);
            this.flpMain.TabIndex = 101;
            this.flpMain.Paint += new System.Windows.Forms.PaintEventHandler(this.flpMain_Paint);
            // 
            // picButton1
            // 
            this.picButton1.BorderColor = System.Drawing.Color.FromArgb(92, 192, 254);
            this.picButton1.CurrentData = null;
            this.picButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.picButton1.IsSelected = false;
            this.picButton1.Location = new System.Drawing.Point(48, 13);
            this.picButton1.Margin = new System.Windows.Forms.Padding(8);
            this.picButton1.MyImage = null;
            this.picButton1.Name = "picButton1";
            this.picButton1.Padding = new System.Windows.Forms.Padding(2);
            this.picButton1.Size = new System.Drawing.Size(106, 106);
            this.picButton1.TabIndex = 0;
            this.picButton1.UseVisualStyleBackColor = true;
            this.picButton1.Click += new System.EventHandler(this.picButton_Click);
            this.picButton1.Enter += new System.EventHandler(this.picButton_Enter);
            this.picButton1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.picButton_KeyDown);
            // 
            // picButton2
            // 
            this.picButton2.BorderColor = System.Drawing.Color.FromArgb(92, 192, 254);
            this.picButton2.CurrentData = null;
            this.picButton2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.picButton2.IsSelected = false;
            this.picButton2.Location = new System.Drawing.Point(170, 13);
            this.picButton2.Margin = new System.Windows.Forms.Padding(8);
            this.picButton2.MyImage = null;
            this.picButton2.Name = "picButton2";
            this.picButton2.Padding = new System.Windows.Forms.Padding(2);
            this.picButton2.Size = new System.Drawing.Size(106, 106);
            this.picButton2.TabIndex = 1;
            this.picButton2.UseVisualStyleBackColor = true;
            this.picButton2.Click += new System.EventHandler(this.picButton_Click);
            this.picButton2.Enter += new System.EventHandler(this.picButton_Enter);
            this.picButton2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.picButton_KeyDown);
            // 
            // picButton3
            // 
            this.picButton3.BorderColor = System.Drawing.Color.FromArgb(92, 192, 254);
            this.picButton3.CurrentData = null;
            this.picButton3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.picButton3.IsSelected = false;
            this.picButton3.Location = new System.Drawing.Point(292, 13);
            this.picButton3.Margin = new System.Windows.Forms.Padding(8);
            this.picButton3.MyImage = null;
            this.picButton3.Name = "picButton3";
            this.picButton3.Padding = new System.Windows.Forms.Padding(2);
            this.picButton3.Size = new System.Drawing.Size(106, 106);
            this.picButton3.TabIndex = 2;
            this.picButton3.UseVisualStyleBackColor = true;
            this.picButton3.Click += new System.EventHandler(this.picButton_Click);
            this.picButton3.Enter += new System.EventHandler(this.picButton_Enter);
            this.picButton3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.picButton_KeyDown);
            // 
            // picButton4
            // 
            this.picButton4.BorderColor = System.Drawing.Color.FromArgb(92, 192, 254);
            this.picButton4.CurrentData = null;
            this.picButton4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.picButton4.IsSelected = false;
            this.picButton4.Location = new System.Drawing.Point(48, 135);
            this.picButton4.Margin = new System.Windows.Forms.Padding(8);
            this.picButton4.MyImage = null;
            this.picButton4.Name = "picButton4";
            this.picButton4.Padding = new System.Windows.Forms.Padding(2);
            this.picButton4.Size = new System.Drawing.Size(106, 106);
            this.picButton4.TabIndex = 3;
            this.picButton4.UseVisualStyleBackColor = true;
            this.picButton4.Click += new System.EventHandler(this.picButton_Click);
            this.picButton4.Enter += new System.EventHandler(this.picButton_Enter);
            this.picButton4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.picButton_KeyDown);
            // 
            // picButton5
            // 
            this.picButton5.BorderColor = System.Drawing.Color.FromArgb(92, 192, 254);
            this.picButton5.CurrentData = null;
            this.picButton5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.picButton5.IsSelected = false;
            this.picButton5.Location = new System.Drawing.Point(170, 135);
            this.picButton5.Margin = new System.Windows.Forms.Padding(8);
            this.picButton5.MyImage = null;
            this.picButton5.Name = "picButton5";
            this.picButton5.Padding = new System.Windows.Forms.Padding(2);
            this.picButton5.Size = new System.Drawing.Size(106, 106);
            this.picButton5.TabIndex = 4;
            this.picButton5.UseVisualStyleBackColor = true;
            this.picButton5.Click += new System.EventHandler(this.picButton_Click);
            this.picButton5.Enter += new System.EventHandler(this.picButton_Enter);
            this.picButton5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.picButton_KeyDown);
            // 
            // picButton6
            // 
            this.picButton6.BorderColor = System.Drawing.Color.FromArgb(92, 192, 254);
            this.picButton6.CurrentData = null;
            this.picButton6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.picButton6.IsSelected = false;
            this.picButton6.Location = new System.Drawing.Point(292, 135);
            this.picButton6.Margin = new System.Windows.Forms.Padding(8);
            this.picButton6.MyImage = null;
            this.picButton6.Name = "picButton6";
            this.picButton6.Padding = new System.Windows.Forms.Padding(2);
            this.picButton6.Size = new System.Drawing.Size(106, 106);
            this.picButton6.TabIndex = 5;
            this.picButton6.UseVisualStyleBackColor = true;
            this.picButton6.Click += new System.EventHandler(this.picButton_Click);
            this.picButton6.Enter += new System.EventHandler(this.picButton_Enter);
            this.picButton6.KeyDown += new System.Windows.Forms.KeyEventHandler(this.picButton_KeyDown);
            // 
            // FrmFace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(92, 192, 254);
            this.ClientSize = new System.Drawing.Size(450, 330);
            this.Controls.Add(this.flpMain);
            this.Controls.Add(plBottom);
            this.Controls.Add(this.label1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmFace";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmFace";
            this.Load += new System.EventHandler(this.FrmFace_Load);
            plBottom.ResumeLayout(false);
            this.flpMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel flpMain;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDo;

        private PicButton picButton1;
        private PicButton picButton2;
        private PicButton picButton3;
        private PicButton picButton4;
        private PicButton picButton5;
        private PicButton picButton6;
    }
}
