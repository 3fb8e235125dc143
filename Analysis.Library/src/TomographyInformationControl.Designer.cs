using System;
using System.Drawing;
using System.Windows.Forms;

namespace Analysis.Library{
	/// <summary>
	/// 撮影情報コントロール
	/// </summary>
	public class TomographyInformationControl : System.Windows.Forms.UserControl
	{
		#region 変数
		private const string EnglishTitle_AcquisitionNo = "Acquisition No.";
		private const string EnglishTitle_InstanceNo = "Instance No.";
		private const string EnglishTitle_ImagePosition = "Image Position";
		private const string EnglishTitle_ContentTime = "Content Time";
		private const string EnglishTitle_FOV = "Field Of View";
		private const string JapaneseTitle_AcquisitionNo = "取得番号";
		private const string JapaneseTitle_InstanceNo = "画像番号";
		private const string JapaneseTitle_ImagePosition = "画像位置";
		private const string JapaneseTitle_ContentTime = "画像時刻";
		private const string JapaneseTitle_FOV = "撮影範囲";

		private System.Windows.Forms.Button button_TomographyInformationTitle;
		private System.Windows.Forms.Label label_AcquisitionNo;
		private System.Windows.Forms.Label label_InstanceNo;
		private System.Windows.Forms.Label label_ImagePosition;
		private System.Windows.Forms.Label label_ContentTime;
		private System.Windows.Forms.Label label_FOV;
		private System.Windows.Forms.Panel panel_AcquisitionNo;
		private System.Windows.Forms.Label label_AcquisitionNoTitle;
		private System.Windows.Forms.Panel panel_InstanceNo;
		private System.Windows.Forms.Label label_InstanceNoTitle;
		private System.Windows.Forms.Panel panel_ImagePosition;
		private System.Windows.Forms.Label label_ImagePositionTitle;
		private System.Windows.Forms.Panel panel_ContentTime;
		private System.Windows.Forms.Label label_ContentTimeTitle;
		private System.Windows.Forms.Panel panel_FOV;
		private System.Windows.Forms.Label label_FOVTitle;

		private TomographyInformation tomographyInformation;
		private TomographyInformationControl.TitleLanguages showTitleLanguage;

		private System.ComponentModel.Container components = null;
		#endregion

		#region 機能実装
		/// <summary>
		/// 撮影情報コントロール作成
		/// </summary>
		public TomographyInformationControl()
		{
			InitializeComponent();

			this.tomographyInformation = new TomographyInformation();
			this.showTitleLanguage = TomographyInformationControl.TitleLanguages.Initial;
			this.setControl();
		}

		/// <summary>
		/// 撮影情報コントロール作成
		/// </summary>
		/// <param name="tomographyinformation">撮影情報</param>
		public TomographyInformationControl(TomographyInformation tomographyinformation)
		{
			InitializeComponent();

			this.tomographyInformation = tomographyinformation;
			this.showTitleLanguage = TomographyInformationControl.TitleLanguages.Initial;
			this.setControl();
		}

		/// <summary>
		/// リソース破棄
		/// </summary>
		/// <param name="disposing">リソースを破棄する時はtrue </param>
		protected override void Dispose(bool disposing)
		{
			if(disposing){
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows.Forms.Designer code
		/// <summary>
		/// 撮影情報コントロール初期化
		/// </summary>
		private void InitializeComponent()
		{
			this.button_TomographyInformationTitle = new System.Windows.Forms.Button();
			this.panel_AcquisitionNo = new System.Windows.Forms.Panel();
			this.label_AcquisitionNo = new System.Windows.Forms.Label();
			this.label_AcquisitionNoTitle = new System.Windows.Forms.Label();
			this.panel_InstanceNo = new System.Windows.Forms.Panel();
			this.label_InstanceNo = new System.Windows.Forms.Label();
			this.label_InstanceNoTitle = new System.Windows.Forms.Label();
			this.panel_ImagePosition = new System.Windows.Forms.Panel();
			this.label_ImagePosition = new System.Windows.Forms.Label();
			this.label_ImagePositionTitle = new System.Windows.Forms.Label();
			this.panel_ContentTime = new System.Windows.Forms.Panel();
			this.label_ContentTime = new System.Windows.Forms.Label();
			this.label_ContentTimeTitle = new System.Windows.Forms.Label();
			this.panel_FOV = new System.Windows.Forms.Panel();
			this.label_FOV = new System.Windows.Forms.Label();
			this.label_FOVTitle = new System.Windows.Forms.Label();
			this.panel_AcquisitionNo.SuspendLayout();
			this.panel_InstanceNo.SuspendLayout();
			this.panel_ImagePosition.SuspendLayout();
			this.panel_ContentTime.SuspendLayout();
			this.panel_FOV.SuspendLayout();
			this.SuspendLayout();
			// 
			// button_TomographyInformationTitle
			// 
			this.button_TomographyInformationTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.button_TomographyInformationTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.button_TomographyInformationTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.button_TomographyInformationTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.button_TomographyInformationTitle.Location = new System.Drawing.Point(0, 0);
			this.button_TomographyInformationTitle.Name = "button_TomographyInformationTitle";
			this.button_TomographyInformationTitle.Size = new System.Drawing.Size(352, 24);
			this.button_TomographyInformationTitle.TabIndex = 0;
			this.button_TomographyInformationTitle.TabStop = false;
			this.button_TomographyInformationTitle.Text = "撮影情報";
			this.button_TomographyInformationTitle.Visible = false;
			this.button_TomographyInformationTitle.Click += new System.EventHandler(this.button_TomographyInformationTitle_Click);
			// 
			// panel_AcquisitionNo
			// 
			this.panel_AcquisitionNo.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.label_AcquisitionNo,
																							   this.label_AcquisitionNoTitle});
			this.panel_AcquisitionNo.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_AcquisitionNo.Location = new System.Drawing.Point(0, 24);
			this.panel_AcquisitionNo.Name = "panel_AcquisitionNo";
			this.panel_AcquisitionNo.Size = new System.Drawing.Size(352, 24);
			this.panel_AcquisitionNo.TabIndex = 7;
			// 
			// label_AcquisitionNo
			// 
			this.label_AcquisitionNo.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label_AcquisitionNo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_AcquisitionNo.Dock = System.Windows.Forms.DockStyle.Right;
			this.label_AcquisitionNo.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_AcquisitionNo.Location = new System.Drawing.Point(144, 0);
			this.label_AcquisitionNo.Name = "label_AcquisitionNo";
			this.label_AcquisitionNo.Size = new System.Drawing.Size(208, 24);
			this.label_AcquisitionNo.TabIndex = 4;
			this.label_AcquisitionNo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_AcquisitionNoTitle
			// 
			this.label_AcquisitionNoTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_AcquisitionNoTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_AcquisitionNoTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_AcquisitionNoTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_AcquisitionNoTitle.Location = new System.Drawing.Point(0, 0);
			this.label_AcquisitionNoTitle.Name = "label_AcquisitionNoTitle";
			this.label_AcquisitionNoTitle.Size = new System.Drawing.Size(144, 24);
			this.label_AcquisitionNoTitle.TabIndex = 3;
			this.label_AcquisitionNoTitle.Text = "Acquisition No.";
			this.label_AcquisitionNoTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel_InstanceNo
			// 
			this.panel_InstanceNo.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.label_InstanceNo,
																						   this.label_InstanceNoTitle});
			this.panel_InstanceNo.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_InstanceNo.Location = new System.Drawing.Point(0, 48);
			this.panel_InstanceNo.Name = "panel_InstanceNo";
			this.panel_InstanceNo.Size = new System.Drawing.Size(352, 24);
			this.panel_InstanceNo.TabIndex = 8;
			// 
			// label_InstanceNo
			// 
			this.label_InstanceNo.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label_InstanceNo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_InstanceNo.Dock = System.Windows.Forms.DockStyle.Right;
			this.label_InstanceNo.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_InstanceNo.Location = new System.Drawing.Point(144, 0);
			this.label_InstanceNo.Name = "label_InstanceNo";
			this.label_InstanceNo.Size = new System.Drawing.Size(208, 24);
			this.label_InstanceNo.TabIndex = 4;
			this.label_InstanceNo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_InstanceNoTitle
			// 
			this.label_InstanceNoTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_InstanceNoTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_InstanceNoTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_InstanceNoTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_InstanceNoTitle.Location = new System.Drawing.Point(0, 0);
			this.label_InstanceNoTitle.Name = "label_InstanceNoTitle";
			this.label_InstanceNoTitle.Size = new System.Drawing.Size(144, 24);
			this.label_InstanceNoTitle.TabIndex = 3;
			this.label_InstanceNoTitle.Text = "Instance No.";
			this.label_InstanceNoTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel_ImagePosition
			// 
			this.panel_ImagePosition.Controls.AddRange(new System.Windows.Forms.Control[] {
																							  this.label_ImagePosition,
																							  this.label_ImagePositionTitle});
			this.panel_ImagePosition.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_ImagePosition.Location = new System.Drawing.Point(0, 72);
			this.panel_ImagePosition.Name = "panel_ImagePosition";
			this.panel_ImagePosition.Size = new System.Drawing.Size(352, 24);
			this.panel_ImagePosition.TabIndex = 9;
			// 
			// label_ImagePosition
			// 
			this.label_ImagePosition.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label_ImagePosition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_ImagePosition.Dock = System.Windows.Forms.DockStyle.Right;
			this.label_ImagePosition.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_ImagePosition.Location = new System.Drawing.Point(144, 0);
			this.label_ImagePosition.Name = "label_ImagePosition";
			this.label_ImagePosition.Size = new System.Drawing.Size(208, 24);
			this.label_ImagePosition.TabIndex = 4;
			this.label_ImagePosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_ImagePositionTitle
			// 
			this.label_ImagePositionTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_ImagePositionTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_ImagePositionTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_ImagePositionTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_ImagePositionTitle.Location = new System.Drawing.Point(0, 0);
			this.label_ImagePositionTitle.Name = "label_ImagePositionTitle";
			this.label_ImagePositionTitle.Size = new System.Drawing.Size(144, 24);
			this.label_ImagePositionTitle.TabIndex = 3;
			this.label_ImagePositionTitle.Text = "Image Position";
			this.label_ImagePositionTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel_ContentTime
			// 
			this.panel_ContentTime.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.label_ContentTime,
																							this.label_ContentTimeTitle});
			this.panel_ContentTime.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_ContentTime.Location = new System.Drawing.Point(0, 96);
			this.panel_ContentTime.Name = "panel_ContentTime";
			this.panel_ContentTime.Size = new System.Drawing.Size(352, 24);
			this.panel_ContentTime.TabIndex = 10;
			// 
			// label_ContentTime
			// 
			this.label_ContentTime.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label_ContentTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_ContentTime.Dock = System.Windows.Forms.DockStyle.Right;
			this.label_ContentTime.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_ContentTime.Location = new System.Drawing.Point(144, 0);
			this.label_ContentTime.Name = "label_ContentTime";
			this.label_ContentTime.Size = new System.Drawing.Size(208, 24);
			this.label_ContentTime.TabIndex = 4;
			this.label_ContentTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_ContentTimeTitle
			// 
			this.label_ContentTimeTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_ContentTimeTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_ContentTimeTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_ContentTimeTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_ContentTimeTitle.Location = new System.Drawing.Point(0, 0);
			this.label_ContentTimeTitle.Name = "label_ContentTimeTitle";
			this.label_ContentTimeTitle.Size = new System.Drawing.Size(144, 24);
			this.label_ContentTimeTitle.TabIndex = 3;
			this.label_ContentTimeTitle.Text = "Content Time";
			this.label_ContentTimeTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel_FOV
			// 
			this.panel_FOV.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label_FOV,
																					this.label_FOVTitle});
			this.panel_FOV.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_FOV.Location = new System.Drawing.Point(0, 120);
			this.panel_FOV.Name = "panel_FOV";
			this.panel_FOV.Size = new System.Drawing.Size(352, 24);
			this.panel_FOV.TabIndex = 11;
			// 
			// label_FOV
			// 
			this.label_FOV.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label_FOV.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_FOV.Dock = System.Windows.Forms.DockStyle.Right;
			this.label_FOV.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_FOV.Location = new System.Drawing.Point(144, 0);
			this.label_FOV.Name = "label_FOV";
			this.label_FOV.Size = new System.Drawing.Size(208, 24);
			this.label_FOV.TabIndex = 4;
			this.label_FOV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_FOVTitle
			// 
			this.label_FOVTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_FOVTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_FOVTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_FOVTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_FOVTitle.Location = new System.Drawing.Point(0, 0);
			this.label_FOVTitle.Name = "label_FOVTitle";
			this.label_FOVTitle.Size = new System.Drawing.Size(144, 24);
			this.label_FOVTitle.TabIndex = 3;
			this.label_FOVTitle.Text = "Field Of View";
			this.label_FOVTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TomographyInformationControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel_FOV,
																		  this.panel_ContentTime,
																		  this.panel_ImagePosition,
																		  this.panel_InstanceNo,
																		  this.panel_AcquisitionNo,
																		  this.button_TomographyInformationTitle});
			this.Name = "TomographyInformationControl";
			this.Size = new System.Drawing.Size(352, 144);
			this.panel_AcquisitionNo.ResumeLayout(false);
			this.panel_InstanceNo.ResumeLayout(false);
			this.panel_ImagePosition.ResumeLayout(false);
			this.panel_ContentTime.ResumeLayout(false);
			this.panel_FOV.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region プロパティ
		/// <summary>
		/// 撮影情報取得設定
		/// </summary>
		public TomographyInformation TomographyData
		{
			get
			{
				return(this.tomographyInformation);
			}
			set
			{
				this.tomographyInformation = value;
				this.showTitleLanguage = TomographyInformationControl.TitleLanguages.Initial;
				this.setControl();
			}
		}
		#endregion

		#region 列挙型
		/// <summary>
		/// タイトル言語列挙型
		/// </summary>
		public enum TitleLanguages : int
		{
			Initial = 0,
			Japanese = 1,
			English = 2,
		}
		#endregion

		#region Static
		/// <summary>
		/// String配列に変換
		/// </summary>
		/// <param name="language">タイトル言語</param>
		/// <returns>撮影情報タイトル</returns>
		public static string[] ToStrings(TomographyInformationControl.TitleLanguages language)
		{
			string[] value = new string[5];

			if(language == TomographyInformationControl.TitleLanguages.Japanese){
				value[0] = JapaneseTitle_AcquisitionNo;
				value[1] = JapaneseTitle_InstanceNo;
				value[2] = JapaneseTitle_ImagePosition;
				value[3] = JapaneseTitle_ContentTime;
				value[4] = JapaneseTitle_FOV;
			}
			else{
				value[0] = EnglishTitle_AcquisitionNo;
				value[1] = EnglishTitle_InstanceNo;
				value[2] = EnglishTitle_ImagePosition;
				value[3] = EnglishTitle_ContentTime;
				value[4] = EnglishTitle_FOV;
			}
			return(value);
		}
		#endregion

		#region Function
		/// <summary>
		/// 撮影情報コントロール設定
		/// </summary>
		private void setControl()
		{
			this.switchTitleLanguage();
			this.tomographyInformationRefresh();
			this.Refresh();
		}

		private void tomographyInformationRefresh()
		{
			this.label_AcquisitionNo.Text = this.tomographyInformation.AcquisitionNumber.ToString();
			this.label_InstanceNo.Text = this.tomographyInformation.InstanceNumber.ToString();
			this.label_ImagePosition.Text = this.tomographyInformation.ImagePosition.ToString("F2");
			this.label_ContentTime.Text = this.tomographyInformation.ContentTime.ToString();
			this.label_FOV.Text = this.tomographyInformation.FOV.ToString("F2");
		}

		/// <summary>
		/// タイトル言語切替
		/// </summary>
		private void switchTitleLanguage()
		{
			if(this.showTitleLanguage == TomographyInformationControl.TitleLanguages.Japanese){
				this.label_AcquisitionNoTitle.Text = TomographyInformationControl.JapaneseTitle_AcquisitionNo;
				this.label_InstanceNoTitle.Text = TomographyInformationControl.JapaneseTitle_InstanceNo;
				this.label_ImagePositionTitle.Text = TomographyInformationControl.JapaneseTitle_ImagePosition;
				this.label_ContentTimeTitle.Text = TomographyInformationControl.JapaneseTitle_ContentTime;
				this.label_FOVTitle.Text = TomographyInformationControl.JapaneseTitle_FOV;
			}
			else{
				this.label_AcquisitionNoTitle.Text = TomographyInformationControl.EnglishTitle_AcquisitionNo;
				this.label_InstanceNoTitle.Text = TomographyInformationControl.EnglishTitle_InstanceNo;
				this.label_ImagePositionTitle.Text = TomographyInformationControl.EnglishTitle_ImagePosition;
				this.label_ContentTimeTitle.Text = TomographyInformationControl.EnglishTitle_ContentTime;
				this.label_FOVTitle.Text = TomographyInformationControl.EnglishTitle_FOV;
			}
		}
		#endregion

		#region Event
		/// <summary>
		/// 撮影情報タイトルボタンクリック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_TomographyInformationTitle_Click(object sender, System.EventArgs e)
		{
			if(this.showTitleLanguage == TomographyInformationControl.TitleLanguages.Japanese){
				this.showTitleLanguage = TomographyInformationControl.TitleLanguages.English;
			}
			else{
				this.showTitleLanguage = TomographyInformationControl.TitleLanguages.Japanese;
			}
			this.switchTitleLanguage();
			this.Refresh();
		}
		#endregion
	}//撮影情報コントロール
}//分析ロジックライブラリ
