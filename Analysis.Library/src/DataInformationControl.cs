/*
 * Shows six values from a DataInformation object (matrix size, slice number, phase number, max
 * value, min value and slice step) as rows of a title label beside a value label. The constructors
 * and the Data setter store the object, reset the title language to Initial and call setControl.
 * setControl writes the titles through switchTitleLanguage, writes the values through
 * dataInformationRefresh, then repaints. The slice step is formatted with "F2", so 2.5 is shown as
 * "2.50". Clicking the title button toggles the titles between Japanese and English and leaves the
 * values as they are. That button is created with Visible set to false.
 */
namespace Analysis.Library
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// データ情報制御クラス。
	/// </summary>
	public class DataInformationControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// English title texts. InitializeComponent also uses them as the labels' first text, so
		/// the titles read English even before setControl runs.
		/// </summary>
		private const string EnglishTitle_MatrixSize = "Matrix Size";
		private const string EnglishTitle_SliceNumber = "Slice Number";
		private const string EnglishTitle_PhaseNumber = "Phase Number";
		private const string EnglishTitle_MaxValue = "Max Value";
		private const string EnglishTitle_MinValue = "Min Value";
		private const string EnglishTitle_SliceStep = "Slice Step";

		/// <summary>
		/// Japanese title texts, shown only while showTitleLanguage is Japanese.
		/// </summary>
		private const string JapaneseTitle_MatrixSize = "マトリックスサイズ";
		private const string JapaneseTitle_SliceNumber = "スライス数";
		private const string JapaneseTitle_PhaseNumber = "フェーズ数";
		private const string JapaneseTitle_MaxValue = "データ最大値";
		private const string JapaneseTitle_MinValue = "データ最小値";
		private const string JapaneseTitle_SliceStep = "スライス間隔";

		/// <summary>
		/// Initial and English both reach the default branch in switchTitleLanguage, so both show
		/// English titles. Initial only marks that the language has just been reset and the user
		/// has not toggled it yet.
		/// </summary>
		private enum TitleLanguages
		{
			Initial = 0,
			Japanese = 1,
			English = 2,
		}

		private System.Windows.Forms.Button button_DataInformationTitle;

		private System.Windows.Forms.Label label_MatrixSizeTitle;
		private System.Windows.Forms.Label label_SliceNumberTitle;
		private System.Windows.Forms.Label label_PhaseNumberTitle;
		private System.Windows.Forms.Label label_MaxValueTitle;
		private System.Windows.Forms.Label label_MinValueTitle;
		private System.Windows.Forms.Label label_SliceStepTitle;
		private System.Windows.Forms.Label label_MatrixSize;
		private System.Windows.Forms.Label label_SliceNumber;
		private System.Windows.Forms.Label label_PhaseNumber;
		private System.Windows.Forms.Label label_MaxValue;
		private System.Windows.Forms.Label label_MinValue;
		private System.Windows.Forms.Label label_SliceStep;
		private System.Windows.Forms.Panel panel_MatrixSize;
		private System.Windows.Forms.Panel panel_SliceNumber;
		private System.Windows.Forms.Panel panel_PhaseNumber;
		private System.Windows.Forms.Panel panel_MaxValue;
		private System.Windows.Forms.Panel panel_MinValue;
		private System.Windows.Forms.Panel panel_SliceStep;

		/// <summary>
		/// dataInformationRefresh reads all six values from this object. The parameterless
		/// constructor creates a new one, while the other constructor and the Data setter keep the
		/// caller's reference. A null reference here makes the value refresh throw.
		/// </summary>
		private DataInformation dataInformation;

		/// <summary>
		/// The title language currently shown. It is reset to Initial whenever new data is set and
		/// changed only by the title button.
		/// </summary>
		private TitleLanguages showTitleLanguage;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public DataInformationControl()
		{
			// この呼出しは、フォーム デザイナで必要です。
			InitializeComponent();
			
			// データ情報を初期化する。
			this.dataInformation = new DataInformation();

			// 表示する表題の言語を初期化する。
			this.showTitleLanguage = TitleLanguages.Initial;

			// コントロールのセットアップをする。
			setControl();
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="datainformation">セットするデータ情報。</param>
		public DataInformationControl( DataInformation datainformation )
		{
			// この呼出しは、フォーム デザイナで必要です。
			InitializeComponent();

			// データ情報をセットする。
			this.dataInformation = datainformation;

			// 表示する表題の言語を初期化する。
			this.showTitleLanguage = TitleLanguages.Initial;

			// コントロールのセットアップをする。
			setControl();
		}

		/// <summary> 
		/// 使用されているリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true when the call comes from Dispose() rather than a finalizer, and
			// only then are the components released. The base call runs in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで修正しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.button_DataInformationTitle = new System.Windows.Forms.Button();
			this.panel_MatrixSize = new System.Windows.Forms.Panel();
			this.label_MatrixSize = new System.Windows.Forms.Label();
			this.label_MatrixSizeTitle = new System.Windows.Forms.Label();
			this.panel_SliceNumber = new System.Windows.Forms.Panel();
			this.label_SliceNumber = new System.Windows.Forms.Label();
			this.label_SliceNumberTitle = new System.Windows.Forms.Label();
			this.panel_PhaseNumber = new System.Windows.Forms.Panel();
			this.label_PhaseNumber = new System.Windows.Forms.Label();
			this.label_PhaseNumberTitle = new System.Windows.Forms.Label();
			this.panel_MaxValue = new System.Windows.Forms.Panel();
			this.label_MaxValue = new System.Windows.Forms.Label();
			this.label_MaxValueTitle = new System.Windows.Forms.Label();
			this.panel_MinValue = new System.Windows.Forms.Panel();
			this.label_MinValue = new System.Windows.Forms.Label();
			this.label_MinValueTitle = new System.Windows.Forms.Label();
			this.panel_SliceStep = new System.Windows.Forms.Panel();
			this.label_SliceStep = new System.Windows.Forms.Label();
			this.label_SliceStepTitle = new System.Windows.Forms.Label();
			this.panel_MatrixSize.SuspendLayout();
			this.panel_SliceNumber.SuspendLayout();
			this.panel_PhaseNumber.SuspendLayout();
			this.panel_MaxValue.SuspendLayout();
			this.panel_MinValue.SuspendLayout();
			this.panel_SliceStep.SuspendLayout();
			this.SuspendLayout();
			// 
			// button_DataInformationTitle
			// 
			this.button_DataInformationTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.button_DataInformationTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.button_DataInformationTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.button_DataInformationTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.button_DataInformationTitle.Location = new System.Drawing.Point(0, 0);
			this.button_DataInformationTitle.Name = "button_DataInformationTitle";
			this.button_DataInformationTitle.Size = new System.Drawing.Size(352, 24);
			this.button_DataInformationTitle.TabIndex = 0;
			this.button_DataInformationTitle.TabStop = false;
			this.button_DataInformationTitle.Text = "データ情報";
			this.button_DataInformationTitle.Visible = false;
			this.button_DataInformationTitle.Click += new System.EventHandler(this.button_DataInformationTitle_Click);
			// 
			// panel_MatrixSize
			// 
			this.panel_MatrixSize.Controls.Add(this.label_MatrixSize);
			this.panel_MatrixSize.Controls.Add(this.label_MatrixSizeTitle);
			this.panel_MatrixSize.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_MatrixSize.Location = new System.Drawing.Point(0, 24);
			this.panel_MatrixSize.Name = "panel_MatrixSize";
			this.panel_MatrixSize.Size = new System.Drawing.Size(352, 24);
			this.panel_MatrixSize.TabIndex = 3;
			// 
			// label_MatrixSize
			// 
			this.label_MatrixSize.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label_MatrixSize.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_MatrixSize.Dock = System.Windows.Forms.DockStyle.Right;
			this.label_MatrixSize.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label_MatrixSize.Location = new System.Drawing.Point(144, 0);
			this.label_MatrixSize.Name = "label_MatrixSize";
			this.label_MatrixSize.Size = new System.Drawing.Size(208, 24);
			this.label_MatrixSize.TabIndex = 4;
			this.label_MatrixSize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_MatrixSizeTitle
			// 
			this.label_MatrixSizeTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_MatrixSizeTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_MatrixSizeTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_MatrixSizeTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label_MatrixSizeTitle.Location = new System.Drawing.Point(0, 0);
			this.label_MatrixSizeTitle.Name = "label_MatrixSizeTitle";
			this.label_MatrixSizeTitle.Size = new System.Drawing.Size(144, 24);
			this.label_MatrixSizeTitle.TabIndex = 3;
			this.label_MatrixSizeTitle.Text = EnglishTitle_MatrixSize;
			this.label_MatrixSizeTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel_SliceNumber
			// 
			this.panel_SliceNumber.Controls.Add(this.label_SliceNumber);
			this.panel_SliceNumber.Controls.Add(this.label_SliceNumberTitle);
			this.panel_SliceNumber.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_SliceNumber.Location = new System.Drawing.Point(0, 48);
			this.panel_SliceNumber.Name = "panel_SliceNumber";
			this.panel_SliceNumber.Size = new System.Drawing.Size(352, 24);
			this.panel_SliceNumber.TabIndex = 4;
			// 
			// label_SliceNumber
			// 
			this.label_SliceNumber.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label_SliceNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_SliceNumber.Dock = System.Windows.Forms.DockStyle.Right;
			this.label_SliceNumber.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label_SliceNumber.Location = new System.Drawing.Point(144, 0);
			this.label_SliceNumber.Name = "label_SliceNumber";
			this.label_SliceNumber.Size = new System.Drawing.Size(208, 24);
			this.label_SliceNumber.TabIndex = 4;
			this.label_SliceNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_SliceNumberTitle
			// 
			this.label_SliceNumberTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_SliceNumberTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_SliceNumberTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_SliceNumberTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label_SliceNumberTitle.Location = new System.Drawing.Point(0, 0);
			this.label_SliceNumberTitle.Name = "label_SliceNumberTitle";
			this.label_SliceNumberTitle.Size = new System.Drawing.Size(144, 24);
			this.label_SliceNumberTitle.TabIndex = 3;
			this.label_SliceNumberTitle.Text = EnglishTitle_SliceNumber;
			this.label_SliceNumberTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel_PhaseNumber
			// 
			this.panel_PhaseNumber.Controls.Add(this.label_PhaseNumber);
			this.panel_PhaseNumber.Controls.Add(this.label_PhaseNumberTitle);
			this.panel_PhaseNumber.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_PhaseNumber.Location = new System.Drawing.Point(0, 72);
			this.panel_PhaseNumber.Name = "panel_PhaseNumber";
			this.panel_PhaseNumber.Size = new System.Drawing.Size(352, 24);
			this.panel_PhaseNumber.TabIndex = 5;
			// 
			// label_PhaseNumber
			// 
			this.label_PhaseNumber.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label_PhaseNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_PhaseNumber.Dock = System.Windows.Forms.DockStyle.Right;
			this.label_PhaseNumber.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label_PhaseNumber.Location = new System.Drawing.Point(144, 0);
			this.label_PhaseNumber.Name = "label_PhaseNumber";
			this.label_PhaseNumber.Size = new System.Drawing.Size(208, 24);
			this.label_PhaseNumber.TabIndex = 4;
			this.label_PhaseNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_PhaseNumberTitle
			// 
			this.label_PhaseNumberTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_PhaseNumberTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_PhaseNumberTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_PhaseNumberTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label_PhaseNumberTitle.Location = new System.Drawing.Point(0, 0);
			this.label_PhaseNumberTitle.Name = "label_PhaseNumberTitle";
			this.label_PhaseNumberTitle.Size = new System.Drawing.Size(144, 24);
			this.label_PhaseNumberTitle.TabIndex = 3;
			this.label_PhaseNumberTitle.Text = EnglishTitle_PhaseNumber;
			this.label_PhaseNumberTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel_MaxValue
			// 
			this.panel_MaxValue.Controls.Add(this.label_MaxValue);
			this.panel_MaxValue.Controls.Add(this.label_MaxValueTitle);
			this.panel_MaxValue.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_MaxValue.Location = new System.Drawing.Point(0, 96);
			this.panel_MaxValue.Name = "panel_MaxValue";
			this.panel_MaxValue.Size = new System.Drawing.Size(352, 24);
			this.panel_MaxValue.TabIndex = 6;
			// 
			// label_MaxValue
			// 
			this.label_MaxValue.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label_MaxValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_MaxValue.Dock = System.Windows.Forms.DockStyle.Right;
			this.label_MaxValue.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label_MaxValue.Location = new System.Drawing.Point(144, 0);
			this.label_MaxValue.Name = "label_MaxValue";
			this.label_MaxValue.Size = new System.Drawing.Size(208, 24);
			this.label_MaxValue.TabIndex = 4;
			this.label_MaxValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_MaxValueTitle
			// 
			this.label_MaxValueTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_MaxValueTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_MaxValueTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_MaxValueTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label_MaxValueTitle.Location = new System.Drawing.Point(0, 0);
			this.label_MaxValueTitle.Name = "label_MaxValueTitle";
			this.label_MaxValueTitle.Size = new System.Drawing.Size(144, 24);
			this.label_MaxValueTitle.TabIndex = 3;
			this.label_MaxValueTitle.Text = EnglishTitle_MaxValue;
			this.label_MaxValueTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel_MinValue
			// 
			this.panel_MinValue.Controls.Add(this.label_MinValue);
			this.panel_MinValue.Controls.Add(this.label_MinValueTitle);
			this.panel_MinValue.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_MinValue.Location = new System.Drawing.Point(0, 120);
			this.panel_MinValue.Name = "panel_MinValue";
			this.panel_MinValue.Size = new System.Drawing.Size(352, 24);
			this.panel_MinValue.TabIndex = 7;
			// 
			// label_MinValue
			// 
			this.label_MinValue.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label_MinValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_MinValue.Dock = System.Windows.Forms.DockStyle.Right;
			this.label_MinValue.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label_MinValue.Location = new System.Drawing.Point(144, 0);
			this.label_MinValue.Name = "label_MinValue";
			this.label_MinValue.Size = new System.Drawing.Size(208, 24);
			this.label_MinValue.TabIndex = 4;
			this.label_MinValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_MinValueTitle
			// 
			this.label_MinValueTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_MinValueTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_MinValueTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_MinValueTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label_MinValueTitle.Location = new System.Drawing.Point(0, 0);
			this.label_MinValueTitle.Name = "label_MinValueTitle";
			this.label_MinValueTitle.Size = new System.Drawing.Size(144, 24);
			this.label_MinValueTitle.TabIndex = 3;
			this.label_MinValueTitle.Text = EnglishTitle_MinValue;
			this.label_MinValueTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel_SliceStep
			// 
			this.panel_SliceStep.Controls.Add(this.label_SliceStep);
			this.panel_SliceStep.Controls.Add(this.label_SliceStepTitle);
			this.panel_SliceStep.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_SliceStep.Location = new System.Drawing.Point(0, 144);
			this.panel_SliceStep.Name = "panel_SliceStep";
			this.panel_SliceStep.Size = new System.Drawing.Size(352, 24);
			this.panel_SliceStep.TabIndex = 8;
			// 
			// label_SliceStep
			// 
			this.label_SliceStep.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label_SliceStep.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_SliceStep.Dock = System.Windows.Forms.DockStyle.Right;
			this.label_SliceStep.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label_SliceStep.Location = new System.Drawing.Point(144, 0);
			this.label_SliceStep.Name = "label_SliceStep";
			this.label_SliceStep.Size = new System.Drawing.Size(208, 24);
			this.label_SliceStep.TabIndex = 4;
			this.label_SliceStep.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_SliceStepTitle
			// 
			this.label_SliceStepTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_SliceStepTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_SliceStepTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_SliceStepTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label_SliceStepTitle.Location = new System.Drawing.Point(0, 0);
			this.label_SliceStepTitle.Name = "label_SliceStepTitle";
			this.label_SliceStepTitle.Size = new System.Drawing.Size(144, 24);
			this.label_SliceStepTitle.TabIndex = 3;
			this.label_SliceStepTitle.Text = EnglishTitle_SliceStep;
			this.label_SliceStepTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DataInformationControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.panel_SliceStep);
			this.Controls.Add(this.panel_MinValue);
			this.Controls.Add(this.panel_MaxValue);
			this.Controls.Add(this.panel_PhaseNumber);
			this.Controls.Add(this.panel_SliceNumber);
			this.Controls.Add(this.panel_MatrixSize);
			this.Controls.Add(this.button_DataInformationTitle);
			this.Name = "DataInformationControl";
			this.Size = new System.Drawing.Size(352, 168);
			this.panel_MatrixSize.ResumeLayout(false);
			this.panel_SliceNumber.ResumeLayout(false);
			this.panel_PhaseNumber.ResumeLayout(false);
			this.panel_MaxValue.ResumeLayout(false);
			this.panel_MinValue.ResumeLayout(false);
			this.panel_SliceStep.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// コントロールのデータ情報のセットアップをする。
		/// </summary>
		public DataInformation Data
		{
			get	{ return this.dataInformation; }
			set
			{
				// Replacing the data also resets the language to Initial. After a new data set the
				// titles go back to English, even if the user had switched them to Japanese, and
				// the labels show the new values.
				this.dataInformation = value;

				// 表示する表題の言語を初期化する。
				this.showTitleLanguage = TitleLanguages.Initial;

				// コントロールのセットアップをする。
				setControl();
			}
		}

		/// <summary>
		/// コントロールのデータ情報を最新の状態に更新する。
		/// </summary>
		/// <returns>なし。</returns>
		private void dataInformationRefresh()
		{
			// マトリックスサイズを表示する。
			this.label_MatrixSize.Text = this.dataInformation.MatrixSize.ToString();
			
			// スライス数を表示する。
			this.label_SliceNumber.Text = this.dataInformation.SliceNumber.ToString();

			// フェーズ数を表示する。
			this.label_PhaseNumber.Text = this.dataInformation.PhaseNumber.ToString();

			// データ最大値を表示する。
			this.label_MaxValue.Text = this.dataInformation.MaxValue.ToString();

			// データ最小値を表示する。
			this.label_MinValue.Text = this.dataInformation.MinValue.ToString();

			// スライス間隔を表示する。
			this.label_SliceStep.Text = this.dataInformation.SliceStep.ToString("F2");
		}

		/// <summary>
		/// 表題の言語を切替をする。
		/// </summary>
		/// <returns>なし。</returns>
		private void switchTitleLanguage()
		{
			// Only Japanese selects the Japanese texts. Any other value, Initial included, writes
			// all six English texts, so every label title is overwritten on each call.
			switch( this.showTitleLanguage )
			{
				// 日本語の場合。
				case TitleLanguages.Japanese:

					// マトリックスサイズの日本語を表示する。
					this.label_MatrixSizeTitle.Text = JapaneseTitle_MatrixSize;
					
					// スライス数の日本語を表示する。
					this.label_SliceNumberTitle.Text = JapaneseTitle_SliceNumber;

					// フェーズ数の日本語を表示する。
					this.label_PhaseNumberTitle.Text = JapaneseTitle_PhaseNumber;

					// データ最大値の日本語を表示する。
					this.label_MaxValueTitle.Text = JapaneseTitle_MaxValue;

					// データ最小値の日本語を表示する。
					this.label_MinValueTitle.Text = JapaneseTitle_MinValue;

					// スライス間隔の日本語を表示する。
					this.label_SliceStepTitle.Text = JapaneseTitle_SliceStep;

					break;

				// 英語の場合。
				default:

					// マトリックスサイズの英語を表示する。
					this.label_MatrixSizeTitle.Text = EnglishTitle_MatrixSize;
					
					// スライス数の英語を表示する。
					this.label_SliceNumberTitle.Text = EnglishTitle_SliceNumber;

					// フェーズ数の英語を表示する。
					this.label_PhaseNumberTitle.Text = EnglishTitle_PhaseNumber;

					// データ最大値の英語を表示する。
					this.label_MaxValueTitle.Text = EnglishTitle_MaxValue;

					// データ最小値の英語を表示する。
					this.label_MinValueTitle.Text = EnglishTitle_MinValue;

					// スライス間隔の英語を表示する。
					this.label_SliceStepTitle.Text = EnglishTitle_SliceStep;

					break;
			}
		}

		/// <summary>
		/// コントロールのセットアップをする。
		/// </summary>
		/// <returns>なし。</returns>
		private void setControl()
		{
			// 表題の言語を切替をする。
			switchTitleLanguage();

			// コントロールのデータ情報を表示する。
			dataInformationRefresh();

			// 再描画する。
			this.Refresh();
		}

		/// <summary>
		/// 「データ情報」が押された時に処理をする。
		/// </summary>
		/// <param name="sender">イベントの発生源。</param>
		/// <param name="e">イベントのデータ。</param>
		/// <returns>なし。</returns>
		private void button_DataInformationTitle_Click(object sender, System.EventArgs e)
		{
			// Japanese changes to English. English and Initial both change to Japanese, so the
			// first click after a reset turns the English titles into Japanese ones. Only the
			// titles are redrawn after this switch. The value labels are not refreshed from
			// dataInformation, so they keep whatever the last setControl wrote.
			switch( this.showTitleLanguage )
			{
				// 日本語の場合。
				case TitleLanguages.Japanese:

					// 表題を英語にする。
					this.showTitleLanguage = TitleLanguages.English;

					break;

				// 英語の場合。
				default:

					// 表題を日本語にする。
					this.showTitleLanguage = TitleLanguages.Japanese;

					break;
			}
			// 表題の言語を切替をする。
			switchTitleLanguage();

			// 再描画する。
			this.Refresh();
		}
	}
}
