/*
 * Edits the three integers of an Angle through one NumericUpDown and one horizontal scroll bar per
 * component, each bounded to plus or minus AngleLimit. Each constructor builds the child controls,
 * stores the angle and calls setControl, which loads the values into the controls, sets the title
 * text, lays out the panels for the current ShowControls and repaints. A user scroll writes its
 * value into the matching NumericUpDown; the resulting ValueChanged event copies that value into
 * the angle field, realigns the scroll bar and calls the optional update delegate. Data replaces
 * the angle and reloads the controls, and Matrix builds a RotatingMatrix from the stored angle.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Analysis.Library
{
	/// <summary>
	/// 
	/// AngleControl
	/// User Control for Angle.
	/// 
	/// Show Pattern
	/// 
	/// 1. Text
	/// 2. ScrollBar
	/// 3. Text and ScrollBar
	/// 
	/// </summary>
	public class AngleControl : System.Windows.Forms.UserControl
	{
		#region <Comments>

		/// <summary>Angle limit</summary>
		private const int		AngleLimit		= 180;


		/// <summary>Language English</summary>
		private const string	EnglishTitle_Angle	= "Angle";

		/// <summary>Language English</summary>
		private const string	EnglishTitle_Alpha	= "Alpha";

		/// <summary>Language English</summary>
		private const string	EnglishTitle_Gamma	= "Gamma";

		/// <summary>Language English</summary>
		private const string	EnglishTitle_Beta	= "Beta";


		/// <summary>Language Japanese</summary>
		private const string	JapaneseTitle_Angle	= "角度";

		/// <summary>Language Japanese</summary>
		private const string	JapaneseTitle_Alpha	= "Ｘ軸角度";

		/// <summary>Language Japanese</summary>
		private const string	JapaneseTitle_Gamma	= "Ｙ軸角度";

		/// <summary>Language Japanese</summary>
		private const string	JapaneseTitle_Beta	= "Ｚ軸角度";


		#endregion


		#region <Controls>

		/// <summary>
		/// panel_Input
		/// containing panel_text , panel_ScrollBar
		/// </summary>
		private System.Windows.Forms.Panel panel_Input;

		/// <summary>
		/// panel_ScrollBar
		/// containing hScrollBar_Alpha, _Gamma, _Beta
		/// </summary>
		private System.Windows.Forms.Panel panel_ScrollBar;

		/// <summary>
		/// panel_Text
		/// containing numericUpDown_Alpha, _Gamma, _Beta
		/// </summary>
		private System.Windows.Forms.Panel panel_Text;

		/// <summary>
		/// panel_Title
		/// containing label_AlphaTitle, _GammaTitle, _BetaTitle
		/// </summary>
		private System.Windows.Forms.Panel panel_Title;
		

		/// <summary>
		/// groupBox_AngleTitle
		/// containing panel_Input and panel_Title
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox_AngleTitle;


		/// <summary>
		/// 
		/// hScrollBar_Gamma
		/// ScrollBar for Gamma
		/// 
		/// </summary>
		private System.Windows.Forms.HScrollBar hScrollBar_Gamma;

		/// <summary>
		/// 
		/// hScrollBar_Alpha
		/// ScrollBar for Alpha
		/// 
		/// </summary>
		private System.Windows.Forms.HScrollBar hScrollBar_Alpha;


		/// <summary>
		/// numericUpDown_Gamma
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown_Gamma;

		/// <summary>
		/// numericUpDown_Alpha
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown_Alpha;


		/// <summary>
		/// label_AlphaTitle
		/// </summary>
		private System.Windows.Forms.Label label_AlphaTitle;

		/// <summary>
		/// label_GammaTitle
		/// </summary>
		private System.Windows.Forms.Label label_GammaTitle;

		/// <summary>
		/// label_BetaTitle
		/// </summary>
		private System.Windows.Forms.Label label_BetaTitle;


		/// <summary>
		/// numericUpDown_Beta
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown_Beta;

		/// <summary>
		/// hScrollBar_Beta
		/// </summary>
		private System.Windows.Forms.HScrollBar hScrollBar_Beta;


		#endregion

		
		#region <definition / declaration>

		/// <summary>ShowControls</summary>
		[FlagsAttribute]
		public enum ShowControls
		{
			/// <summary>Text</summary>
			Text		= 1,

			/// <summary>ScrollBar</summary>
			ScrollBar	= 2,

			/// <summary>All</summary>
			All			= 3
		}

		
		/// <summary>TitleLanguages</summary>
		private enum TitleLanguages
		{
			/// <summary>Initial</summary>
			Initial, 

			/// <summary>Japanese</summary>
			Japanese, 

			/// <summary>English</summary>
			English
		}


		/// <summary>angle</summary>
		private Angle angle;
		

		/// <summary>showConntrol</summary>
		private ShowControls showControl;


		/// <summary>showTitleLanguage</summary>
		private TitleLanguages showTitleLanguage;


		/// <summary>
		/// delegate which takes no argument, returns no value(void)
		/// </summary> 
		private MethodInvoker update;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		#endregion


		#region <Constructor>


		/// <summary>
		/// 
		/// AngleControl
		/// constructor
		/// 
		/// </summary>
		public AngleControl()
		{
			// InitializeComponent has to run first, because setControl and the event handlers work
			// on the child controls it creates.
			InitializeComponent();

			// A default Angle holds zero in all three components, so every scroll bar and
			// NumericUpDown starts at 0.
			angle = new Angle();

			showTitleLanguage = TitleLanguages.Initial;

			showControl = ShowControls.All;

			// With update null while setControl loads the values, any ValueChanged events raised
			// during loading reach no callback.
			update = null;

			this.setControl();
		}


		/// <summary>
		/// 
		/// AngleControl
		/// constructor
		/// 
		/// </summary>
		/// <param name="angle">angle</param>
		public AngleControl(Angle angle)
		{
			InitializeComponent();

			// Angle is a struct, so the control keeps its own copy. Each component must lie
			// between -180 and 180, or initializeControl throws when it assigns the value to a
			// scroll bar.
			this.angle = angle;

			showTitleLanguage = TitleLanguages.Initial;

			showControl = ShowControls.All;

			update = null;

			this.setControl();
		}


		/// <summary>
		/// 
		/// AngleControl
		/// constructor
		/// 
		/// </summary>
		/// <param name="angle">angle</param>
		/// <param name="showcontrol">ShowControls</param>
		public AngleControl(Angle angle, ShowControls showcontrol)
		{
			InitializeComponent();

			this.angle = angle;

			showTitleLanguage = TitleLanguages.Initial;

			// A value other than Text, ScrollBar or All is stored as given, and angleRefresh then
			// leaves the designer layout in place.
			showControl = showcontrol;

			update = null;

			this.setControl();
		}


		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="disposing">bool</param>
		protected override void Dispose( bool disposing )
		{
			// The objects in components are released only on an explicit Dispose, not from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion


		#region <Component Designer Region>
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox_AngleTitle = new System.Windows.Forms.GroupBox();
			this.panel_Input = new System.Windows.Forms.Panel();
			this.panel_ScrollBar = new System.Windows.Forms.Panel();
			this.hScrollBar_Beta = new System.Windows.Forms.HScrollBar();
			this.hScrollBar_Gamma = new System.Windows.Forms.HScrollBar();
			this.hScrollBar_Alpha = new System.Windows.Forms.HScrollBar();
			this.panel_Text = new System.Windows.Forms.Panel();
			this.numericUpDown_Beta = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown_Alpha = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown_Gamma = new System.Windows.Forms.NumericUpDown();
			this.panel_Title = new System.Windows.Forms.Panel();
			this.label_BetaTitle = new System.Windows.Forms.Label();
			this.label_AlphaTitle = new System.Windows.Forms.Label();
			this.label_GammaTitle = new System.Windows.Forms.Label();
			this.groupBox_AngleTitle.SuspendLayout();
			this.panel_Input.SuspendLayout();
			this.panel_ScrollBar.SuspendLayout();
			this.panel_Text.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Beta)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Alpha)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Gamma)).BeginInit();
			this.panel_Title.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox_AngleTitle
			// 
			this.groupBox_AngleTitle.Controls.AddRange(new System.Windows.Forms.Control[] {
																							  this.panel_Input,
																							  this.panel_Title});
			this.groupBox_AngleTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox_AngleTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.groupBox_AngleTitle.Location = new System.Drawing.Point(0, 0);
			this.groupBox_AngleTitle.Name = "groupBox_AngleTitle";
			this.groupBox_AngleTitle.Size = new System.Drawing.Size(376, 112);
			this.groupBox_AngleTitle.TabIndex = 13;
			this.groupBox_AngleTitle.TabStop = false;
			this.groupBox_AngleTitle.Text = "Angle";
			// 
			// panel_Input
			// 
			this.panel_Input.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.panel_ScrollBar,
																					  this.panel_Text});
			this.panel_Input.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_Input.Location = new System.Drawing.Point(136, 19);
			this.panel_Input.Name = "panel_Input";
			this.panel_Input.Size = new System.Drawing.Size(237, 90);
			this.panel_Input.TabIndex = 17;
			// 
			// panel_ScrollBar
			// 
			this.panel_ScrollBar.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.hScrollBar_Beta,
																						  this.hScrollBar_Gamma,
																						  this.hScrollBar_Alpha});
			this.panel_ScrollBar.Location = new System.Drawing.Point(88, 0);
			this.panel_ScrollBar.Name = "panel_ScrollBar";
			this.panel_ScrollBar.Size = new System.Drawing.Size(144, 88);
			this.panel_ScrollBar.TabIndex = 16;
			// 
			// hScrollBar_Beta
			// 
			this.hScrollBar_Beta.LargeChange = 1;
			this.hScrollBar_Beta.Location = new System.Drawing.Point(8, 64);
			this.hScrollBar_Beta.Name = "hScrollBar_Beta";
			this.hScrollBar_Beta.Size = new System.Drawing.Size(128, 24);
			this.hScrollBar_Beta.TabIndex = 22;
			this.hScrollBar_Beta.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
			// 
			// hScrollBar_Gamma
			// 
			this.hScrollBar_Gamma.LargeChange = 1;
			this.hScrollBar_Gamma.Location = new System.Drawing.Point(8, 32);
			this.hScrollBar_Gamma.Name = "hScrollBar_Gamma";
			this.hScrollBar_Gamma.Size = new System.Drawing.Size(128, 24);
			this.hScrollBar_Gamma.TabIndex = 21;
			this.hScrollBar_Gamma.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
			// 
			// hScrollBar_Alpha
			// 
			this.hScrollBar_Alpha.LargeChange = 1;
			this.hScrollBar_Alpha.Location = new System.Drawing.Point(8, 0);
			this.hScrollBar_Alpha.Name = "hScrollBar_Alpha";
			this.hScrollBar_Alpha.Size = new System.Drawing.Size(128, 24);
			this.hScrollBar_Alpha.TabIndex = 20;
			this.hScrollBar_Alpha.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
			// 
			// panel_Text
			// 
			this.panel_Text.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.numericUpDown_Beta,
																					 this.numericUpDown_Alpha,
																					 this.numericUpDown_Gamma});
			this.panel_Text.Location = new System.Drawing.Point(0, 0);
			this.panel_Text.Name = "panel_Text";
			this.panel_Text.Size = new System.Drawing.Size(88, 88);
			this.panel_Text.TabIndex = 15;
			// 
			// numericUpDown_Beta
			// 
			this.numericUpDown_Beta.Location = new System.Drawing.Point(8, 64);
			this.numericUpDown_Beta.Name = "numericUpDown_Beta";
			this.numericUpDown_Beta.Size = new System.Drawing.Size(72, 23);
			this.numericUpDown_Beta.TabIndex = 21;
			this.numericUpDown_Beta.Value = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 0});
			this.numericUpDown_Beta.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
			// 
			// numericUpDown_Alpha
			// 
			this.numericUpDown_Alpha.Location = new System.Drawing.Point(8, 0);
			this.numericUpDown_Alpha.Name = "numericUpDown_Alpha";
			this.numericUpDown_Alpha.Size = new System.Drawing.Size(72, 23);
			this.numericUpDown_Alpha.TabIndex = 19;
			this.numericUpDown_Alpha.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
			// 
			// numericUpDown_Gamma
			// 
			this.numericUpDown_Gamma.Location = new System.Drawing.Point(8, 32);
			this.numericUpDown_Gamma.Name = "numericUpDown_Gamma";
			this.numericUpDown_Gamma.Size = new System.Drawing.Size(72, 23);
			this.numericUpDown_Gamma.TabIndex = 20;
			this.numericUpDown_Gamma.Value = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  0});
			this.numericUpDown_Gamma.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
			// 
			// panel_Title
			// 
			this.panel_Title.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.label_BetaTitle,
																					  this.label_AlphaTitle,
																					  this.label_GammaTitle});
			this.panel_Title.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel_Title.Location = new System.Drawing.Point(3, 19);
			this.panel_Title.Name = "panel_Title";
			this.panel_Title.Size = new System.Drawing.Size(133, 90);
			this.panel_Title.TabIndex = 16;
			// 
			// label_BetaTitle
			// 
			this.label_BetaTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_BetaTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_BetaTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_BetaTitle.Location = new System.Drawing.Point(2, 64);
			this.label_BetaTitle.Name = "label_BetaTitle";
			this.label_BetaTitle.Size = new System.Drawing.Size(128, 24);
			this.label_BetaTitle.TabIndex = 16;
			this.label_BetaTitle.Text = "Beta";
			this.label_BetaTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_AlphaTitle
			// 
			this.label_AlphaTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_AlphaTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_AlphaTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_AlphaTitle.Location = new System.Drawing.Point(0, 0);
			this.label_AlphaTitle.Name = "label_AlphaTitle";
			this.label_AlphaTitle.Size = new System.Drawing.Size(128, 24);
			this.label_AlphaTitle.TabIndex = 15;
			this.label_AlphaTitle.Text = "Alpha";
			this.label_AlphaTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_GammaTitle
			// 
			this.label_GammaTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.label_GammaTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_GammaTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_GammaTitle.Location = new System.Drawing.Point(0, 32);
			this.label_GammaTitle.Name = "label_GammaTitle";
			this.label_GammaTitle.Size = new System.Drawing.Size(128, 24);
			this.label_GammaTitle.TabIndex = 14;
			this.label_GammaTitle.Text = "Gamma";
			this.label_GammaTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// AngleControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox_AngleTitle});
			this.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.Name = "AngleControl";
			this.Size = new System.Drawing.Size(376, 112);
			this.groupBox_AngleTitle.ResumeLayout(false);
			this.panel_Input.ResumeLayout(false);
			this.panel_ScrollBar.ResumeLayout(false);
			this.panel_Text.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Beta)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Alpha)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Gamma)).EndInit();
			this.panel_Title.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		#region <properties>


		/// <summary>
		/// RotatingMatrix
		/// </summary>
		public RotatingMatrix Matrix
		{
			get
			{
				// A new RotatingMatrix is built on each read from a copy of the current angle, so
				// later edits in the control do not change a matrix already returned.
				RotatingMatrix rotate = new RotatingMatrix();

				rotate.SetRot(this.angle);

				return rotate;
			}
		}


		/// <summary>
		/// ShowControl
		/// </summary>
		public ShowControls ShowControl
		{
			get 
			{
				return showControl;
			}

			set
			{
				// Changing the mode re-lays out the panels and the control's width at once; the
				// stored angle and input values stay as they were.
				showControl = value;

				angleRefresh();
			}
		}


		/// <summary>
		/// Data
		/// </summary>
		public Angle Data
		{
			get
			{
				// Returns a copy of the struct, so setting fields on the returned value leaves the
				// control unchanged; assign a whole Angle through the setter instead.
				return this.angle;
			}

			set
			{
				this.angle = value;

				// Each NumericUpDown whose value changes raises ValueChanged, which writes the
				// same value back into angle and calls any update delegate once per changed
				// component. Example: setting (10, 0, 0) over (0, 0, 0) calls the delegate once.
				this.initializeControl();

				this.Refresh();
			}
		}


		/// <summary>
		/// UpdateAngle
		/// </summary>
		public MethodInvoker UpdateAngle
		{
			set 
			{
				// There is no getter; assigning null turns the callback off, and a new assignment
				// replaces any earlier delegate.
				this.update = value;
			}
		}


		#endregion

		
		#region <method>

		/// <summary>
		/// 
		/// angleRefresh
		/// Set the window position for using current ShowControls.
		/// 
		/// </summary>
		private void angleRefresh()
		{
			// Layout is suspended so the visibility, position and width changes below are applied
			// together at ResumeLayout.
			this.SuspendLayout();

			// Only the exact values 1, 2 and 3 are matched, so any other value (for example 0)
			// leaves visibility, positions and width unchanged.
			switch(showControl)
			{
				case ShowControls.Text:

					this.panel_Text.Visible = true;

					this.panel_ScrollBar.Visible = false;


					this.panel_Text.Location = new Point(0, 0);
					
					this.panel_ScrollBar.Location = new Point(
						this.panel_Text.Size.Width, 0);

					// With the designer sizes of 133 for the title panel and 88 for the text
					// panel, this gives 221 plus twice the system border width.
					this.Width = this.panel_Title.Width
						+ this.panel_Text.Width 
						+ SystemInformation.BorderSize.Width * 2;

					break;

				case ShowControls.ScrollBar:

					this.panel_Text.Visible = false;

					this.panel_ScrollBar.Visible = true;


					this.panel_ScrollBar.Location = new Point(0, 0);

					this.panel_Text.Location = new Point(
						this.panel_ScrollBar.Size.Width, 0);

					// With the designer sizes this is 133 + 144 = 277 plus twice the system border
					// width.
					this.Width = this.panel_Title.Width
						+ this.panel_ScrollBar.Width 
						+ SystemInformation.BorderSize.Width * 2;

					break;


				case ShowControls.All:

					this.panel_Text.Visible = true;

					this.panel_ScrollBar.Visible = true;


					this.panel_Text.Location = new Point(0, 0);

					// The scroll-bar panel starts 8 pixels before the text panel ends, so the two
					// overlap; with the designer sizes it sits at x = 80.
					this.panel_ScrollBar.Location = new Point(
						this.panel_Text.Size.Width - 8, 0);

					// No border term is added in this case; with the designer sizes the width is
					// 133 + 144 + 88 = 365.
					this.Width = this.panel_Title.Width 
						+ this.panel_ScrollBar.Width 
						+ this.panel_Text.Width;

					break;
			}

			this.ResumeLayout();
		}


		/// <summary>
		/// 
		/// switchTitleLanguage
		/// Switches the title language.
		/// 
		/// </summary>
		private void switchTitleLanguage()
		{
			// Only Japanese selects the Japanese strings; both Initial and English give the
			// English ones.
			if(this.showTitleLanguage == TitleLanguages.Japanese)
			{
				this.groupBox_AngleTitle.Text		= JapaneseTitle_Angle;
				
				this.label_AlphaTitle.Text			= JapaneseTitle_Alpha;

				this.label_GammaTitle.Text			= JapaneseTitle_Gamma;

				this.label_BetaTitle.Text			= JapaneseTitle_Beta;
			}
			else
			{
				this.groupBox_AngleTitle.Text		= EnglishTitle_Angle;

				this.label_AlphaTitle.Text			= EnglishTitle_Alpha;

				this.label_GammaTitle.Text			= EnglishTitle_Gamma;

				this.label_BetaTitle.Text			= EnglishTitle_Beta;
			}
		}


		/// <summary>
		/// 
		/// setControl
		/// Sets the control.
		/// 
		/// </summary>
		private void setControl()
		{
			this.initializeControl();

			this.switchTitleLanguage();

			this.angleRefresh();

			this.Refresh();
		}


		/// <summary>
		/// 
		/// initializeControl
		/// Initializes the control.
		/// 
		/// </summary>
		private void initializeControl()
		{
			//HscrollBar
			this.hScrollBar_Alpha.Minimum = - (AngleLimit);

			this.hScrollBar_Gamma.Minimum = - (AngleLimit);

			this.hScrollBar_Beta.Minimum = - (AngleLimit);


			this.hScrollBar_Alpha.Maximum = AngleLimit;

			this.hScrollBar_Gamma.Maximum = AngleLimit;

			this.hScrollBar_Beta.Maximum = AngleLimit;


			// Minimum and Maximum are set before Value because a scroll bar or NumericUpDown
			// throws ArgumentOutOfRangeException for a value outside its range. Example: an Alpha
			// of 200 fails here.
			this.hScrollBar_Alpha.Value = angle.Alpha;

			this.hScrollBar_Gamma.Value = angle.Gamma;

			this.hScrollBar_Beta.Value = angle.Beta;


			//NumericAngle
			this.numericUpDown_Alpha.Minimum = (decimal)(- AngleLimit);

			this.numericUpDown_Gamma.Minimum = (decimal)(- AngleLimit);

			this.numericUpDown_Beta.Minimum = (decimal)(- AngleLimit);


			this.numericUpDown_Alpha.Maximum = (decimal)AngleLimit;

			this.numericUpDown_Gamma.Maximum = (decimal)AngleLimit;

			this.numericUpDown_Beta.Maximum = (decimal)AngleLimit;


			// Each assignment that changes a NumericUpDown's value raises
			// numericUpDown_ValueChanged, so angle is rewritten with the same value and the update
			// delegate may run.
			this.numericUpDown_Alpha.Value = (decimal)angle.Alpha;

			this.numericUpDown_Gamma.Value = (decimal)angle.Gamma;

			this.numericUpDown_Beta.Value = (decimal)angle.Beta;


			// A step of 1 keeps the arrow buttons on whole numbers, matching the int casts in
			// numericUpDown_ValueChanged.
			this.numericUpDown_Alpha.Increment = 1;

			this.numericUpDown_Gamma.Increment = 1;

			this.numericUpDown_Beta.Increment = 1;
		}


		/// <summary>
		/// 
		/// hScrollBar_Scroll
		/// Event procedure. 
		/// This fires when the scroll bar move or press.
		/// This set the scroll bar value to the NumericUpDown.
		/// 
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			HScrollBar hScrollBar = (HScrollBar)sender;
			
			if(this.hScrollBar_Alpha == hScrollBar)
			{
				// With LargeChange 1 the highest value a user can reach is Maximum - LargeChange +
				// 1 = 180, so e.NewValue stays within the NumericUpDown range. Setting the
				// NumericUpDown raises its ValueChanged, and that handler is what updates angle
				// and calls the delegate.
				this.numericUpDown_Alpha.Value = (decimal)e.NewValue;

				this.numericUpDown_Alpha.Refresh();
			}
			else if(this.hScrollBar_Gamma == hScrollBar)
			{
				this.numericUpDown_Gamma.Value = (decimal)e.NewValue;

				this.numericUpDown_Gamma.Refresh();
			}
			else if(this.hScrollBar_Beta == hScrollBar)
			{
				this.numericUpDown_Beta.Value = (decimal)e.NewValue;

				this.numericUpDown_Beta.Refresh();
			}
		}


		/// <summary>
		/// 
		/// numericUpDown_ValueChanged
		/// Event procedure. 
		/// This fires when the NumericUpDown value is changed.
		/// This set the NumericUpDown value to hScrollBar.
		/// 
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		private void numericUpDown_ValueChanged(object sender, EventArgs e)
		{
			NumericUpDown numericUpDown = (NumericUpDown)sender;

			if(this.numericUpDown_Alpha == numericUpDown)
			{
				// The cast to int drops any fraction of the decimal value.
				angle.Alpha = (int)this.numericUpDown_Alpha.Value;

				// Setting a scroll bar's Value in code does not raise its Scroll event, so this
				// write does not loop back into hScrollBar_Scroll.
				this.hScrollBar_Alpha.Value = (int)this.numericUpDown_Alpha.Value;

				this.numericUpDown_Alpha.Refresh();
			}
			else if(this.numericUpDown_Gamma == numericUpDown)
			{
				angle.Gamma = (int)this.numericUpDown_Gamma.Value;

				this.hScrollBar_Gamma.Value = (int)this.numericUpDown_Gamma.Value;

				this.numericUpDown_Gamma.Refresh();
			}
			else if(this.numericUpDown_Beta == numericUpDown)
			{
				angle.Beta = (int)this.numericUpDown_Beta.Value;

				this.hScrollBar_Beta.Value = (int)this.numericUpDown_Beta.Value;

				this.numericUpDown_Beta.Refresh();
			}
			else
			{
				// An unknown sender leaves here, so the update delegate runs only after a
				// component of angle has been written.
				return;
			}


			// The delegate runs synchronously after each single component change, so reading Data
			// inside it already gives the new value.
			if(this.update != null)
			{
				this.update();
			}
		}


		#endregion

	}
}
