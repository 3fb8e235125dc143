/*
 * Shows a Threshold's window level and window width in a titled group box, each with a
 * NumericUpDown and a horizontal scroll bar, and writes user edits back into that Threshold. Each
 * constructor stores the Threshold and display options, then calls setControl, which copies the
 * Threshold's range and values into the inputs, applies the title language and lays out the
 * panels. A scroll event pushes its value into the matching NumericUpDown. That control's
 * ValueChanged handler is the one place that writes the Threshold, and it also moves the scroll
 * bar to match. The ShowControl and Data properties re-run the layout or the value setup after
 * construction.
 */
namespace Analysis.Library
{
	/// <summary>
	/// Thresholdを操作するUserControl
	/// </summary>
	public class ThresholdControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// コンポーネント デザイナ変数
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Panel panel_Title;
		private System.Windows.Forms.Label label_WindowLevelTitle;
		private System.Windows.Forms.Label label_WindowWidthTitle;
		private System.Windows.Forms.Panel panel_Input;
		private System.Windows.Forms.Panel panel_Text;
		private System.Windows.Forms.NumericUpDown numericUpDown_WindowWidth;
		private System.Windows.Forms.NumericUpDown numericUpDown_WindowLevel;
		private System.Windows.Forms.HScrollBar hScrollBar_WindowWidth;
		private System.Windows.Forms.HScrollBar hScrollBar_WindowLevel;
		private System.Windows.Forms.Panel panel_ScrollBar;
		private System.Windows.Forms.GroupBox groupBox_ThresholdTitle;

		/// <summary>
		/// Source and target of both values; initializeControl reads its range from here, so it
		/// must be assigned before setControl runs.
		/// </summary>
		private Threshold threshold;
		private ShowControls showControl;
		/// <summary>
		/// The constructors set Initial, which switchTitleLanguage treats like English; only
		/// Japanese selects the Japanese titles.
		/// </summary>
		private TitleLanguages showTitleLanguage;

		private enum TitleLanguages
		{
			Initial,
			Japanese,
			English
		}

		/// <summary>
		/// Flags let All be written as Text | ScrollBar, but thresholdRefresh matches only the
		/// three exact values listed here.
		/// </summary>
		[System.Flags]
		public enum ShowControls
		{
			Text = 0x00000001,
			ScrollBar = 0x00000002,
			All = Text | ScrollBar
		}

		private const string EnglishTitle_Threshold = "Threshold";
		private const string EnglishTitle_WindowLevel = "Window Level";
		private const string EnglishTitle_WindowWidth = "Window Width";
		private const string JapaneseTitle_Threshold = "閾値";
		private const string JapaneseTitle_WindowLevel = "ウィンドウレベル";
		private const string JapaneseTitle_WindowWidth = "ウィンドウ幅";

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public ThresholdControl()
		{
			// この呼び出しは、Windows.Forms フォーム デザイナで必要です。
			InitializeComponent();

			this.threshold = new Threshold();
			this.showTitleLanguage = TitleLanguages.Initial;
			this.showControl = ShowControls.All;

			this.setControl();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ThresholdControl( Threshold threshold )
		{
			// この呼び出しは、Windows.Forms フォーム デザイナで必要です。
			InitializeComponent();

		    this.threshold = threshold;
			this.showTitleLanguage = TitleLanguages.Initial;
			this.showControl = ShowControls.All;

			this.setControl();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ThresholdControl( Threshold threshold, ShowControls showcontrol )
		{
			// この呼び出しは、Windows.Forms フォーム デザイナで必要です。
			InitializeComponent();

		    this.threshold = threshold;
			this.showTitleLanguage = TitleLanguages.Initial;
			this.showControl = showcontrol;

			this.setControl();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.panel_Input = new System.Windows.Forms.Panel();
			this.panel_Text = new System.Windows.Forms.Panel();
			this.panel_Title = new System.Windows.Forms.Panel();
			this.groupBox_ThresholdTitle = new System.Windows.Forms.GroupBox();
			this.label_WindowLevelTitle = new System.Windows.Forms.Label();
			this.label_WindowWidthTitle = new System.Windows.Forms.Label();
			this.numericUpDown_WindowWidth = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown_WindowLevel = new System.Windows.Forms.NumericUpDown();
			this.panel_ScrollBar = new System.Windows.Forms.Panel();
			this.hScrollBar_WindowWidth = new System.Windows.Forms.HScrollBar();
			this.hScrollBar_WindowLevel = new System.Windows.Forms.HScrollBar();
			this.groupBox_ThresholdTitle.SuspendLayout();
			this.panel_Title.SuspendLayout();
			this.panel_Input.SuspendLayout();
			this.panel_Text.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_WindowWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_WindowLevel)).BeginInit();
			this.panel_ScrollBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel_Input
			// 
			this.panel_Input.Controls.Add( this.panel_ScrollBar );
			this.panel_Input.Controls.Add( this.panel_Text );
			this.panel_Input.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_Input.Location = new System.Drawing.Point( 136, 19 );
			this.panel_Input.Name = "panel_Input";
			this.panel_Input.Size = new System.Drawing.Size( 237, 58 );
			this.panel_Input.TabIndex = 17;
			// 
			// panel_Text
			// 
			this.panel_Text.Controls.Add( this.numericUpDown_WindowWidth );
			this.panel_Text.Controls.Add( this.numericUpDown_WindowLevel );
			this.panel_Text.Location = new System.Drawing.Point( 0, 0 );
			this.panel_Text.Name = "panel_Text";
			this.panel_Text.Size = new System.Drawing.Size( 88, 58 );
			this.panel_Text.TabIndex = 15;
			// 
			// panel_Title
			// 
			this.panel_Title.Controls.Add( this.label_WindowLevelTitle );
			this.panel_Title.Controls.Add( this.label_WindowWidthTitle );
			this.panel_Title.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel_Title.Location = new System.Drawing.Point( 3, 19 );
			this.panel_Title.Name = "panel_Title";
			this.panel_Title.Size = new System.Drawing.Size( 133, 58 );
			this.panel_Title.TabIndex = 16;
			// 
			// groupBox_ThresholdTitle
			// 
			this.groupBox_ThresholdTitle.Controls.Add( this.panel_Input );
			this.groupBox_ThresholdTitle.Controls.Add( this.panel_Title );
			this.groupBox_ThresholdTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox_ThresholdTitle.Font = new System.Drawing.Font( "ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)( 128 )) );
			this.groupBox_ThresholdTitle.Location = new System.Drawing.Point( 0, 0 );
			this.groupBox_ThresholdTitle.Name = "groupBox_ThresholdTitle";
			this.groupBox_ThresholdTitle.Size = new System.Drawing.Size( 376, 80 );
			this.groupBox_ThresholdTitle.TabIndex = 12;
			this.groupBox_ThresholdTitle.TabStop = false;
			this.groupBox_ThresholdTitle.Text = EnglishTitle_Threshold;
			// 
			// label_WindowLevelTitle
			// 
			this.label_WindowLevelTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_WindowLevelTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_WindowLevelTitle.Font = new System.Drawing.Font( "ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)( 128 )) );
			this.label_WindowLevelTitle.Location = new System.Drawing.Point( 0, 0 );
			this.label_WindowLevelTitle.Name = "label_WindowLevelTitle";
			this.label_WindowLevelTitle.Size = new System.Drawing.Size( 128, 24 );
			this.label_WindowLevelTitle.TabIndex = 15;
			this.label_WindowLevelTitle.Text = EnglishTitle_WindowLevel;
			this.label_WindowLevelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_WindowWidthTitle
			// 
			this.label_WindowWidthTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_WindowWidthTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_WindowWidthTitle.Font = new System.Drawing.Font( "ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)( 128 )) );
			this.label_WindowWidthTitle.Location = new System.Drawing.Point( 0, 32 );
			this.label_WindowWidthTitle.Name = "label_WindowWidthTitle";
			this.label_WindowWidthTitle.Size = new System.Drawing.Size( 128, 24 );
			this.label_WindowWidthTitle.TabIndex = 14;
			this.label_WindowWidthTitle.Text = EnglishTitle_WindowWidth;
			this.label_WindowWidthTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// numericUpDown_WindowWidth
			// 
			this.numericUpDown_WindowWidth.Location = new System.Drawing.Point( 8, 32 );
			this.numericUpDown_WindowWidth.Name = "numericUpDown_WindowWidth";
			this.numericUpDown_WindowWidth.Size = new System.Drawing.Size( 72, 23 );
			this.numericUpDown_WindowWidth.TabIndex = 20;
			this.numericUpDown_WindowWidth.Value = new System.Decimal( new int[] {
																					 1,
																					 0,
																					 0,
																					 0} );
			this.numericUpDown_WindowWidth.ValueChanged += new System.EventHandler( this.numericUpDown_ValueChanged );
			// 
			// numericUpDown_WindowLevel
			// 
			this.numericUpDown_WindowLevel.Location = new System.Drawing.Point( 8, 0 );
			this.numericUpDown_WindowLevel.Name = "numericUpDown_WindowLevel";
			this.numericUpDown_WindowLevel.Size = new System.Drawing.Size( 72, 23 );
			this.numericUpDown_WindowLevel.TabIndex = 19;
			this.numericUpDown_WindowLevel.ValueChanged += new System.EventHandler( this.numericUpDown_ValueChanged );
			// 
			// panel_ScrollBar
			// 
			this.panel_ScrollBar.Controls.Add( this.hScrollBar_WindowWidth );
			this.panel_ScrollBar.Controls.Add( this.hScrollBar_WindowLevel );
			this.panel_ScrollBar.Location = new System.Drawing.Point( 80, 0 );
			this.panel_ScrollBar.Name = "panel_ScrollBar";
			this.panel_ScrollBar.Size = new System.Drawing.Size( 144, 56 );
			this.panel_ScrollBar.TabIndex = 16;
			// 
			// hScrollBar_WindowWidth
			// 
			this.hScrollBar_WindowWidth.LargeChange = 1;
			this.hScrollBar_WindowWidth.Location = new System.Drawing.Point( 8, 32 );
			this.hScrollBar_WindowWidth.Name = "hScrollBar_WindowWidth";
			this.hScrollBar_WindowWidth.Size = new System.Drawing.Size( 128, 24 );
			this.hScrollBar_WindowWidth.TabIndex = 21;
			this.hScrollBar_WindowWidth.Scroll += new System.Windows.Forms.ScrollEventHandler( this.hScrollBar_Scroll );
			// 
			// hScrollBar_WindowLevel
			// 
			this.hScrollBar_WindowLevel.LargeChange = 1;
			this.hScrollBar_WindowLevel.Location = new System.Drawing.Point( 8, 0 );
			this.hScrollBar_WindowLevel.Name = "hScrollBar_WindowLevel";
			this.hScrollBar_WindowLevel.Size = new System.Drawing.Size( 128, 24 );
			this.hScrollBar_WindowLevel.TabIndex = 20;
			this.hScrollBar_WindowLevel.Scroll += new System.Windows.Forms.ScrollEventHandler( this.hScrollBar_Scroll );
			// 
			// ThresholdControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add( this.groupBox_ThresholdTitle );
			this.Name = "ThresholdControl";
			this.Size = new System.Drawing.Size( 376, 80 );
			this.groupBox_ThresholdTitle.ResumeLayout( false );
			this.panel_Title.ResumeLayout( false );
			this.panel_Input.ResumeLayout( false );
			this.panel_Text.ResumeLayout( false );
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_WindowWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_WindowLevel)).EndInit();
			this.panel_ScrollBar.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion

		#region パブリック プロパティ
		/// <summary>
		/// Setting this re-runs the panel layout and control width at once.
		/// </summary>
		public ShowControls ShowControl
		{
			set
			{
				this.showControl = value;
				this.thresholdRefresh();
			}
			get
			{
				return this.showControl;
			}
		}

		/// <summary>
		/// Setting this reloads the ranges and values from the new Threshold but keeps the current
		/// layout and title language.
		/// </summary>
		public Threshold Data
		{
			set
			{
				this.threshold = value;
				this.initializeControl();
				this.Refresh();
			}

			get
			{
				return this.threshold;
			}
		}
		#endregion

		#region プライベート メソッド

		/// <summary>
		/// コントロールを再表示させます。
		/// </summary>
		private void thresholdRefresh()
		{
			this.SuspendLayout();

			// A value matching no case, such as 0, leaves visibility, positions and width
			// unchanged.
			switch( this.showControl )
			{
				case ShowControls.Text:
					this.panel_Text.Visible = true;
					this.panel_ScrollBar.Visible = false;

					this.panel_Text.Location = new System.Drawing.Point( 0, 0 );
					this.panel_ScrollBar.Location = new System.Drawing.Point( this.panel_Text.Size.Width, 0 );

					// Width is the title panel plus the text panel plus two system borders; with a
					// 1-pixel border that is 133 + 88 + 2 = 223.
					this.Width = this.panel_Title.Width + this.panel_Text.Width + System.Windows.Forms.SystemInformation.BorderSize.Width*2;
					break;

				case ShowControls.ScrollBar:
					this.panel_Text.Visible = false;
					this.panel_ScrollBar.Visible = true;

                    this.panel_ScrollBar.Location = new System.Drawing.Point( 0, 0 );
					this.panel_Text.Location = new System.Drawing.Point( this.panel_ScrollBar.Size.Width, 0 );

					this.Width = this.panel_Title.Width + this.panel_ScrollBar.Width + System.Windows.Forms.SystemInformation.BorderSize.Width*2;
					break;

				case ShowControls.All:
					this.panel_Text.Visible = true;
					this.panel_ScrollBar.Visible = true;

					this.panel_Text.Location = new System.Drawing.Point( 0, 0 );
					// The scroll bar panel starts 8 pixels before the text panel ends (88 - 8 =
					// 80), so the two overlap slightly.
					this.panel_ScrollBar.Location = new System.Drawing.Point( this.panel_Text.Size.Width-8, 0 );

					// No border term is added here: 133 + 144 + 88 = 365 pixels.
					this.Width = this.panel_Title.Width + this.panel_ScrollBar.Width + this.panel_Text.Width;
					break;
			}

			this.ResumeLayout();

        }

		/// <summary>
		/// GroupBoxとTextのタイトル自動表示
		/// </summary>
		private void switchTitleLanguage()
		{
			// Any language other than Japanese, including Initial, falls through to the English
			// titles.
			if( this.showTitleLanguage == TitleLanguages.Japanese )
			{
				this.groupBox_ThresholdTitle.Text = JapaneseTitle_Threshold;
				this.label_WindowLevelTitle.Text = JapaneseTitle_WindowLevel;
				this.label_WindowWidthTitle.Text = JapaneseTitle_WindowWidth;
			}
			else
			{
				this.groupBox_ThresholdTitle.Text = EnglishTitle_Threshold;
				this.label_WindowLevelTitle.Text = EnglishTitle_WindowLevel;
				this.label_WindowWidthTitle.Text = EnglishTitle_WindowWidth;
			}
		}

		/// <summary>
		/// コントロールにデータをセットし再描画
		/// </summary>
		private void setControl()
		{
			// Values are loaded before the layout so that thresholdRefresh and Refresh show the
			// final numbers.
			this.initializeControl();
			this.switchTitleLanguage();
			this.thresholdRefresh();
			this.Refresh();
		}

		/// <summary>
		/// コントロール内容を変更する。
		/// </summary>
		private void initializeControl()
		{
			//Scroll Bar
			this.hScrollBar_WindowLevel.Minimum = (int)this.threshold.MinValue;
			// The width controls range from 1 up to the Threshold's current WindowWidth, so edits
			// can lower the width but not raise it above the value loaded here.
			this.hScrollBar_WindowWidth.Minimum = 1;
			this.hScrollBar_WindowLevel.Maximum = (int)this.threshold.MaxValue;
			this.hScrollBar_WindowWidth.Maximum = this.threshold.WindowWidth;
			// With LargeChange set to 1 in the designer code, a user can drag each scroll bar all
			// the way to its Maximum.
			this.hScrollBar_WindowLevel.Value = this.threshold.WindowLevel;
			this.hScrollBar_WindowWidth.Value = this.threshold.WindowWidth;

			//Numeric Updown
			int windowLevel = this.threshold.WindowLevel;
			int windowWidth = this.threshold.WindowWidth;
			// The values were copied into locals above because changing Minimum or Maximum can
			// clamp a NumericUpDown's Value and raise ValueChanged, which writes the clamped
			// number into the Threshold; the later assignments restore the original values.
			this.numericUpDown_WindowLevel.Minimum = (decimal)this.threshold.MinValue;
			this.numericUpDown_WindowWidth.Minimum = 1;
			this.numericUpDown_WindowLevel.Maximum = (decimal)this.threshold.MaxValue;
			this.numericUpDown_WindowWidth.Maximum = this.threshold.WindowWidth;
			this.numericUpDown_WindowLevel.Value = windowLevel;
			this.numericUpDown_WindowWidth.Value = windowWidth;
			this.numericUpDown_WindowLevel.Increment = 1;
			this.numericUpDown_WindowWidth.Increment = 1;
		}
		#endregion

		#region event handler
		/// <summary>
		/// Each scroll bar has the same Minimum and Maximum as its NumericUpDown, so e.NewValue
		/// passes straight across without a range error.
		/// </summary>
		private void hScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			System.Windows.Forms.HScrollBar scrollbar = (System.Windows.Forms.HScrollBar)sender;

			if( this.hScrollBar_WindowLevel == scrollbar )
			{
				// This assignment raises numericUpDown_ValueChanged, which is what actually stores
				// the new level in the Threshold.
				this.numericUpDown_WindowLevel.Value = e.NewValue;
				this.numericUpDown_WindowLevel.Refresh();
				return;
			}

			if( this.hScrollBar_WindowWidth == scrollbar ) 
			{
				this.numericUpDown_WindowWidth.Value = e.NewValue;
				this.numericUpDown_WindowWidth.Refresh();
				return;
			}
		}

		/// <summary>
		/// Typed edits and values forwarded from the scroll bars both arrive here, so the Threshold
		/// is updated from one place.
		/// </summary>
		private  void numericUpDown_ValueChanged(object sender, System.EventArgs e)
		{

			System.Windows.Forms.NumericUpDown numericupdown = (System.Windows.Forms.NumericUpDown)sender;

			if( this.numericUpDown_WindowLevel == numericupdown )
			{
				this.threshold.WindowLevel = (int)this.numericUpDown_WindowLevel.Value;
				// Setting Value from code raises the scroll bar's ValueChanged, not its Scroll
				// event, so this does not call hScrollBar_Scroll again.
				this.hScrollBar_WindowLevel.Value = (int)this.numericUpDown_WindowLevel.Value;
				this.numericUpDown_WindowLevel.Refresh();
				return;
			}

			if( this.numericUpDown_WindowWidth == numericupdown )
			{
				this.threshold.WindowWidth = (int)this.numericUpDown_WindowWidth.Value;
				this.hScrollBar_WindowWidth.Value = (int)this.numericUpDown_WindowWidth.Value;
				this.numericUpDown_WindowWidth.Refresh();
				return;
			}
		}
		#endregion
	}
}
