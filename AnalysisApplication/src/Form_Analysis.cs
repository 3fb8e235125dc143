/*
 * Main window of the program: it creates an Analysis.Control.AnalysisControl that fills the client
 * area and passes menu commands, mouse wheel events and key presses on to it. The form keeps no
 * analysis state of its own. Loading and saving go through the control's methods, and the
 * control's JudgeEnd decides whether the window may close. Because InitializeComponent sets
 * KeyPreview, the form's KeyDown handler sees keys before the focused child control does.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace AnalysisApplication
{
	/// <summary>
	/// Form_Analysis の概要の説明です。
	/// </summary>
	public class Form_Analysis : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItem_File;
		private System.Windows.Forms.MenuItem menuItem_Edit;
		private System.Windows.Forms.MenuItem menuItem_Visible;
		private System.Windows.Forms.MenuItem menuItem_VisibleImage;
		private System.Windows.Forms.MenuItem menuItem_MRSize;
		private System.Windows.Forms.MenuItem menuItem__CTSize;
		private System.Windows.Forms.MenuItem menuItem_VisibleMask;
        private System.Windows.Forms.MenuItem menuItem_MaskCopy;
		private System.Windows.Forms.MenuItem menuItem_MaskDelete;
		private System.Windows.Forms.MenuItem menuItem_MaskPaste;
		private System.Windows.Forms.MenuItem menuItem_OpenImage;
		private System.Windows.Forms.MenuItem menuItem_OpenMask;
		private System.Windows.Forms.MenuItem menuItem_Exit;
		private System.Windows.Forms.MenuItem menuItem_Separator1;
		private System.Windows.Forms.MenuItem menuItem_SaveMask;
		private System.Windows.Forms.MenuItem menuItem_Separator2;
		private System.Windows.Forms.MenuItem menuItem_Help;
		private System.Windows.Forms.MenuItem menuItem_OperationManual;
		private System.Windows.Forms.MenuItem menuItem_VersionInformation;
		private Analysis.Control.AnalysisControl control;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form_Analysis()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// Layout is suspended while the docked control is added, so Fill docking is worked out
			// once, at ResumeLayout.
			this.SuspendLayout();

			// 制御パレット
			this.control                  = new Analysis.Control.AnalysisControl();
			this.control.Dock             = System.Windows.Forms.DockStyle.Fill;
			this.Controls.Add(this.control);

			this.ResumeLayout(false);

			// These handlers are attached to the form's events, not the control's own; key presses
			// from child controls reach the form only because KeyPreview is true.
			this.MouseWheel               += new System.Windows.Forms.MouseEventHandler(this.control.MouseWheelEvent);
			this.KeyDown				  += new System.Windows.Forms.KeyEventHandler(this.control.AnalysisKeyDown);
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。ここにリソース編集コードを
		/// 変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form_Analysis));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItem_File = new System.Windows.Forms.MenuItem();
			this.menuItem_OpenImage = new System.Windows.Forms.MenuItem();
			this.menuItem_OpenMask = new System.Windows.Forms.MenuItem();
			this.menuItem_Separator1 = new System.Windows.Forms.MenuItem();
			this.menuItem_SaveMask = new System.Windows.Forms.MenuItem();
			this.menuItem_Separator2 = new System.Windows.Forms.MenuItem();
			this.menuItem_Exit = new System.Windows.Forms.MenuItem();
			this.menuItem_Edit = new System.Windows.Forms.MenuItem();
			this.menuItem_MaskCopy = new System.Windows.Forms.MenuItem();
			this.menuItem_MaskPaste = new System.Windows.Forms.MenuItem();
			this.menuItem_MaskDelete = new System.Windows.Forms.MenuItem();
			this.menuItem_Visible = new System.Windows.Forms.MenuItem();
			this.menuItem_VisibleImage = new System.Windows.Forms.MenuItem();
			this.menuItem_MRSize = new System.Windows.Forms.MenuItem();
			this.menuItem__CTSize = new System.Windows.Forms.MenuItem();
			this.menuItem_VisibleMask = new System.Windows.Forms.MenuItem();
			this.menuItem_Help = new System.Windows.Forms.MenuItem();
			this.menuItem_OperationManual = new System.Windows.Forms.MenuItem();
			this.menuItem_VersionInformation = new System.Windows.Forms.MenuItem();
			// 
			// mainMenu
			// 
			
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]
			{
							   this.menuItem_File,
							   this.menuItem_Edit,
							   this.menuItem_Visible,
							   this.menuItem_Help});
			// 
			// menuItem_File
			// 
			this.menuItem_File.Index = 0;
			this.menuItem_File.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]
			                                          {
								   this.menuItem_OpenImage,
								   this.menuItem_OpenMask,
								   this.menuItem_Separator1,
								   this.menuItem_SaveMask,
								   this.menuItem_Separator2,
								   this.menuItem_Exit});
			this.menuItem_File.Text = "ファイル";
			// 
			// menuItem_OpenImage
			// 
			this.menuItem_OpenImage.Index = 0;
			this.menuItem_OpenImage.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuItem_OpenImage.Text = "画像を読み込む(&O)";
			this.menuItem_OpenImage.Click += new System.EventHandler(this.menuItem_OpenImage_Click);
			// 
			// menuItem_OpenMask
			// 
			this.menuItem_OpenMask.Enabled = false;
			this.menuItem_OpenMask.Index = 1;
			this.menuItem_OpenMask.Shortcut = System.Windows.Forms.Shortcut.CtrlM;
			this.menuItem_OpenMask.Text = "マスクを読み込む(&M)";
			this.menuItem_OpenMask.Visible = false;
			this.menuItem_OpenMask.Click += new System.EventHandler(this.menuItem_OpenMask_Click);
			// 
			// menuItem_Separator1
			// 
			this.menuItem_Separator1.Index = 2;
			this.menuItem_Separator1.Text = "-";
			this.menuItem_Separator1.Visible = false;
			// 
			// menuItem_SaveMask
			// 
			this.menuItem_SaveMask.Enabled = false;
			this.menuItem_SaveMask.Index = 3;
			this.menuItem_SaveMask.Text = "マスクを保存する";
			this.menuItem_SaveMask.Visible = false;
			this.menuItem_SaveMask.Click += new System.EventHandler(this.menuItem_SaveMask_Click);
			// 
			// menuItem_Separator2
			// 
			this.menuItem_Separator2.Index = 4;
			this.menuItem_Separator2.Text = "-";
			// 
			// menuItem_Exit
			// 
			this.menuItem_Exit.Index = 5;
			this.menuItem_Exit.Text = "終了";
			this.menuItem_Exit.Click += new System.EventHandler(this.menuItem_Exit_Click);
			// 
			// menuItem_Edit
			// 
			this.menuItem_Edit.Index = 1;
			this.menuItem_Edit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]
			                                          {
								   this.menuItem_MaskCopy,
								   this.menuItem_MaskPaste,
								   this.menuItem_MaskDelete});
			this.menuItem_Edit.Text = "編集";
			this.menuItem_Edit.Visible = false;
			// 
			// menuItem_MaskCopy
			// 
			this.menuItem_MaskCopy.Index = 0;
			this.menuItem_MaskCopy.Text = "マスクコピー";
			this.menuItem_MaskCopy.Click += new System.EventHandler(this.menuItem_MaskCopy_Click);
			// 
			// menuItem_MaskPaste
			// 
			this.menuItem_MaskPaste.Enabled = false;
			this.menuItem_MaskPaste.Index = 1;
			this.menuItem_MaskPaste.Text = "マスク貼り付け";
			this.menuItem_MaskPaste.Click += new System.EventHandler(this.menuItem_MaskPaste_Click);
			// 
			// menuItem_MaskDelete
			// 
			this.menuItem_MaskDelete.Enabled = false;
			this.menuItem_MaskDelete.Index = 2;
			this.menuItem_MaskDelete.Text = "マスク削除";
			this.menuItem_MaskDelete.Click += new System.EventHandler(this.menuItem_MaskDelete_Click);
			// 
			// menuItem_Visible
			// 
			this.menuItem_Visible.Index = 2;
			this.menuItem_Visible.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]
			                                             {
								   this.menuItem_VisibleImage,
								   this.menuItem_VisibleMask});
			this.menuItem_Visible.Text = "表示";
			this.menuItem_Visible.Visible = false;
			// 
			// menuItem_VisibleImage
			// 
			this.menuItem_VisibleImage.Index = 0;
			this.menuItem_VisibleImage.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]
			                                                  {
									   this.menuItem_MRSize,
									   this.menuItem__CTSize});
			this.menuItem_VisibleImage.Text = "表示領域";
			this.menuItem_VisibleImage.Visible = false;
			// 
			// menuItem_MRSize
			// 
			this.menuItem_MRSize.Index = 0;
			this.menuItem_MRSize.RadioCheck = true;
			this.menuItem_MRSize.Text = "256×256";
			this.menuItem_MRSize.Click += new System.EventHandler(this.menuItem_Size_Click);
			// 
			// menuItem__CTSize
			// 
			this.menuItem__CTSize.Checked = true;
			this.menuItem__CTSize.Index = 1;
			this.menuItem__CTSize.RadioCheck = true;
			this.menuItem__CTSize.Text = "512×512";
			this.menuItem__CTSize.Click += new System.EventHandler(this.menuItem_Size_Click);
			// 
			// menuItem_VisibleMask
			// 
			this.menuItem_VisibleMask.Checked = true;
			this.menuItem_VisibleMask.Index = 1;
			this.menuItem_VisibleMask.Text = "マスク表示";
			this.menuItem_VisibleMask.Click += new System.EventHandler(this.menuItem_VisibleMask_Click);
			// 
			// menuItem_Help
			// 
			this.menuItem_Help.Index = 3;
			this.menuItem_Help.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]
			                                          {
								   this.menuItem_OperationManual,
								   this.menuItem_VersionInformation});
			this.menuItem_Help.Text = "ヘルプ";
			// 
			// menuItem_OperationManual
			// 
			this.menuItem_OperationManual.Index = 0;
			this.menuItem_OperationManual.Text = "操作説明";
			this.menuItem_OperationManual.Click += new System.EventHandler(this.menuItem_OperationManual_Click);
			// 
			// menuItem_VersionInformation
			// 
			this.menuItem_VersionInformation.Index = 1;
			this.menuItem_VersionInformation.Text = "バージョン情報";
			this.menuItem_VersionInformation.Visible = false;
			this.menuItem_VersionInformation.Click += new System.EventHandler(this.menuItem_VersionInformation_Click);
			// 
			// Form_Analysis
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 13);
			this.ClientSize = new System.Drawing.Size(1026, 699);
			this.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, 
				System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.Name = "Form_Analysis";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "TherAs（治療効果計測ソフト） Version4.0                                                                             Copyright (C) FENVITEC All Rights Reserved";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form_Analysis_Closing);

		}
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Runs the message loop until this form closes.
			System.Windows.Forms.Application.Run(new Form_Analysis());
		}

		private void menuItem_Exit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItem_OpenImage_Click(object sender, System.EventArgs e)
		{
			this.control.LoadImage();
		}

		private void menuItem_OpenMask_Click(object sender, System.EventArgs e)
		{
			this.control.LoadMask();
		}

		private void menuItem_SaveMask_Click(object sender, System.EventArgs e)
		{
			this.control.SaveMask();
		}

		private void menuItem_VersionInformation_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItem_OperationManual_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Opens the manual next to the executable with whatever program the shell
				// associates with PDF files. Any failure, such as a missing file or no viewer, is
				// caught, and the menu item then does nothing.
				Process.Start(Application.StartupPath + "\\OperationManual.pdf");
			}
			catch
			{
			}
		}

		private void menuItem_Size_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItem_VisibleMask_Click(object sender, System.EventArgs e)
		{
			bool mask;

			// Flips the checkmark: a checked item becomes unchecked with masks hidden, and the
			// reverse. Mask views A and B always get the same value.
			if (this.menuItem_VisibleMask.Checked) 
			{
				mask = false;
			}
			else
			{
				mask = true;
			}
			this.menuItem_VisibleMask.Checked = mask;
			this.control.MaskVisibleA = mask;
			this.control.MaskVisibleB = mask;
		}

		private void menuItem_MaskCopy_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItem_MaskPaste_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItem_MaskDelete_Click(object sender, System.EventArgs e)
		{
		}

		private void Form_Analysis_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling here keeps the window, and with it the message loop started in Main,
			// running whenever JudgeEnd returns false.
			if(!this.control.JudgeEnd())
			{
				e.Cancel = true;
			}
		}
	}
}
