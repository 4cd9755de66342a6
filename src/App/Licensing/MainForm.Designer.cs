namespace App.Licensing
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOpen = new System.Windows.Forms.Button();
            this.comboFilter = new System.Windows.Forms.ComboBox();
            this.textValue = new System.Windows.Forms.TextBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.labelTime = new System.Windows.Forms.Label();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.textExtension = new System.Windows.Forms.TextBox();
            this.buttonEncrypt = new System.Windows.Forms.Button();
            this.buttonDecrypt = new System.Windows.Forms.Button();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.openImageDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveImageDialog = new System.Windows.Forms.SaveFileDialog();
            this.openCryptDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point( 12, 12 );
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size( 90, 25 );
            this.buttonOpen.Text = "画像を開く";
            this.buttonOpen.Click += new System.EventHandler( this.buttonOpen_Click );
            // 
            // comboFilter
            // 
            this.comboFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFilter.Location = new System.Drawing.Point( 108, 14 );
            this.comboFilter.Name = "comboFilter";
            this.comboFilter.Size = new System.Drawing.Size( 170, 20 );
            // 
            // textValue
            // 
            this.textValue.Location = new System.Drawing.Point( 284, 14 );
            this.textValue.Name = "textValue";
            this.textValue.Size = new System.Drawing.Size( 50, 20 );
            this.textValue.Text = "1";
            // 
            // buttonApply
            // 
            this.buttonApply.Location = new System.Drawing.Point( 340, 12 );
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size( 60, 25 );
            this.buttonApply.Text = "適用";
            this.buttonApply.Click += new System.EventHandler( this.buttonApply_Click );
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point( 406, 12 );
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size( 60, 25 );
            this.buttonSave.Text = "保存";
            this.buttonSave.Click += new System.EventHandler( this.buttonSave_Click );
            // 
            // labelTime
            // 
            this.labelTime.AutoSize = true;
            this.labelTime.Location = new System.Drawing.Point( 472, 17 );
            this.labelTime.Name = "labelTime";
            // 
            // textPassword
            // 
            this.textPassword.Location = new System.Drawing.Point( 12, 45 );
            this.textPassword.Name = "textPassword";
            this.textPassword.PasswordChar = '*';
            this.textPassword.Size = new System.Drawing.Size( 120, 20 );
            // 
            // textExtension
            // 
            this.textExtension.Location = new System.Drawing.Point( 138, 45 );
            this.textExtension.Name = "textExtension";
            this.textExtension.Size = new System.Drawing.Size( 60, 20 );
            this.textExtension.Text = ".des";
            // 
            // buttonEncrypt
            // 
            this.buttonEncrypt.Location = new System.Drawing.Point( 204, 43 );
            this.buttonEncrypt.Name = "buttonEncrypt";
            this.buttonEncrypt.Size = new System.Drawing.Size( 60, 25 );
            this.buttonEncrypt.Text = "暗号化";
            this.buttonEncrypt.Click += new System.EventHandler( this.buttonEncrypt_Click );
            // 
            // buttonDecrypt
            // 
            this.buttonDecrypt.Location = new System.Drawing.Point( 270, 43 );
            this.buttonDecrypt.Name = "buttonDecrypt";
            this.buttonDecrypt.Size = new System.Drawing.Size( 60, 25 );
            this.buttonDecrypt.Text = "復号";
            this.buttonDecrypt.Click += new System.EventHandler( this.buttonDecrypt_Click );
            // 
            // pictureBox
            // 
            this.pictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox.Location = new System.Drawing.Point( 12, 74 );
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size( 600, 400 );
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // openImageDialog
            // 
            this.openImageDialog.Filter = "画像|*.png;*.bmp;*.jpg;*.jpeg;*.gif";
            // 
            // saveImageDialog
            // 
            this.saveImageDialog.Filter = "PNG|*.png|BMP|*.bmp|JPEG|*.jpg";
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size( 624, 486 );
            this.Controls.Add( this.buttonOpen );
            this.Controls.Add( this.comboFilter );
            this.Controls.Add( this.textValue );
            this.Controls.Add( this.buttonApply );
            this.Controls.Add( this.buttonSave );
            this.Controls.Add( this.labelTime );
            this.Controls.Add( this.textPassword );
            this.Controls.Add( this.textExtension );
            this.Controls.Add( this.buttonEncrypt );
            this.Controls.Add( this.buttonDecrypt );
            this.Controls.Add( this.pictureBox );
            this.Name = "MainForm";
            this.Text = "画像処理";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.ComboBox comboFilter;
        private System.Windows.Forms.TextBox textValue;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label labelTime;
        private System.Windows.Forms.TextBox textPassword;
        private System.Windows.Forms.TextBox textExtension;
        private System.Windows.Forms.Button buttonEncrypt;
        private System.Windows.Forms.Button buttonDecrypt;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.OpenFileDialog openImageDialog;
        private System.Windows.Forms.SaveFileDialog saveImageDialog;
        private System.Windows.Forms.OpenFileDialog openCryptDialog;
    }
}
