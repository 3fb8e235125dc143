/*
 * Edits a three-axis integer coordinate in a WinForms user control that gives each axis a title
 * label, a number box and a horizontal scroll bar. The Min, Max and Data setters store into shared
 * fields and call initializeControl, which clamps the coordinate and pushes limits and values into
 * the child controls. User input flows from a scroll bar's Scroll handler into the matching number
 * box. That box's ValueChanged handler stores the axis, mirrors it to the scroll bar and runs the
 * UpdateData callback. ShowControl chooses which input panels appear and resizes the control to
 * fit.
 */
namespace Analysis.Library
{
  using System;
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;

  /// <summary>
  /// CoordinateControl の概要の説明です。
  /// </summary>
  public class CoordinateControl : System.Windows.Forms.UserControl
  {
    #region メンバ変数定義
    /// <summary>
    /// Flags values combine bitwise, so All equals Text | ScrollBar and is matched as its own case
    /// when laying out the panels.
    /// </summary>
    [Flags]
    public enum ShowControls { Text = 1, ScrollBar = 2, All = Text | ScrollBar };
    /// <summary>
    /// Only Japanese selects the Japanese titles; Initial and English both fall through to the
    /// English text.
    /// </summary>
    private enum TitleLanguages { Initial, Japanese, English };
    /// <summary>
    /// Title texts read by switchTitleLanguage; the designer also starts the group box with the
    /// English coordinate title.
    /// </summary>
    private const string EnglishTitle_Coodinate = "Coodinate";
    private const string EnglishTitle_X = "X";
    private const string EnglishTitle_Y = "Y";
    private const string EnglishTitle_Z = "Z";
    private const string JapaneseTitle_Coodinate = "座標";
    private const string JapaneseTitle_X = "Ｘ座標";
    private const string JapaneseTitle_Y = "Ｙ座標";
    private const string JapaneseTitle_Z = "Ｚ座標";

    private System.Windows.Forms.Panel panel_Input;
    private System.Windows.Forms.Panel panel_ScrollBar;
    private System.Windows.Forms.Panel panel_Text;
    private System.Windows.Forms.Panel panel_Title;
    private System.Windows.Forms.GroupBox groupBox_CoodinateTitle;
    private System.Windows.Forms.HScrollBar hScrollBar_X;
    private System.Windows.Forms.NumericUpDown numericUpDown_X;
    private System.Windows.Forms.Label label_ZTitle;
    private System.Windows.Forms.Label label_XTitle;
    private System.Windows.Forms.HScrollBar hScrollBar_Z;
    private System.Windows.Forms.HScrollBar hScrollBar_Y;
    private System.Windows.Forms.NumericUpDown numericUpDown_Z;
    private System.Windows.Forms.NumericUpDown numericUpDown_Y;
    private System.Windows.Forms.Label label_YTitle;
    /// <summary> 必要なデザイン変数です。 </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Read and clamped field by field against minCoodinate and maxCoodinate, and the scroll bars
    /// and number boxes are filled from it.
    /// </summary>
    private Coordinate coordinate;
    /// <summary>
    /// Upper bound per axis; the scroll bars and number boxes take their Maximum from it.
    /// </summary>
    private Coordinate maxCoodinate;
    /// <summary>
    /// Lower bound per axis; the scroll bars and number boxes take their Minimum from it.
    /// </summary>
    private Coordinate minCoodinate;
    /// <summary>
    /// Starts at 0, which is none of the named values, so no layout runs until ShowControl is
    /// assigned.
    /// </summary>
    private ShowControls showControl;
    /// <summary>
    /// Never assigned in this class, so it stays at Initial and switchTitleLanguage shows the
    /// English titles.
    /// </summary>
    private TitleLanguages showTitleLanguage;
    /// <summary>
    /// Run after each number box change handled by numericUpDown_ValueChanged; may be null.
    /// </summary>
    private MethodInvoker update;

    #endregion

    #region Constructor & Destructor
	  /// <summary>
	  /// Only builds the child controls; coordinate, Min and Max keep their default values until a
	  /// setter or SetContorlParameter assigns them.
	  /// </summary>
	  public CoordinateControl()
	  {
      // この呼び出しは、Windows.Forms フォーム デザイナで必要です。
      InitializeComponent();
	  }

    /// <summary>使用されているリソースに後処理を実行します。</summary>
    protected override void Dispose( bool disposing )
    {
      // Child components are disposed only on an explicit Dispose, not when called from a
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

    #region InitializeComponent
    /// <summary>
    /// The scroll bars use LargeChange 1. A WinForms scroll bar can only be dragged up to Maximum -
    /// LargeChange + 1, so with 1 the thumb reaches Max.
    /// </summary>
    private void InitializeComponent()
    {
      this.groupBox_CoodinateTitle = new System.Windows.Forms.GroupBox();
      this.panel_Input = new System.Windows.Forms.Panel();
      this.panel_ScrollBar = new System.Windows.Forms.Panel();
      this.hScrollBar_Z = new System.Windows.Forms.HScrollBar();
      this.hScrollBar_Y = new System.Windows.Forms.HScrollBar();
      this.hScrollBar_X = new System.Windows.Forms.HScrollBar();
      this.panel_Text = new System.Windows.Forms.Panel();
      this.numericUpDown_Z = new System.Windows.Forms.NumericUpDown();
      this.numericUpDown_X = new System.Windows.Forms.NumericUpDown();
      this.numericUpDown_Y = new System.Windows.Forms.NumericUpDown();
      this.panel_Title = new System.Windows.Forms.Panel();
      this.label_ZTitle = new System.Windows.Forms.Label();
      this.label_XTitle = new System.Windows.Forms.Label();
      this.label_YTitle = new System.Windows.Forms.Label();
      this.groupBox_CoodinateTitle.SuspendLayout();
      this.panel_Input.SuspendLayout();
      this.panel_ScrollBar.SuspendLayout();
      this.panel_Text.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Z)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_X)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Y)).BeginInit();
      this.panel_Title.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox_CoodinateTitle
      // 
      this.groupBox_CoodinateTitle.Controls.Add(this.panel_Input);
      this.groupBox_CoodinateTitle.Controls.Add(this.panel_Title);
      this.groupBox_CoodinateTitle.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBox_CoodinateTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
      this.groupBox_CoodinateTitle.Location = new System.Drawing.Point(0, 0);
      this.groupBox_CoodinateTitle.Name = "groupBox_CoodinateTitle";
      this.groupBox_CoodinateTitle.Size = new System.Drawing.Size(376, 112);
      this.groupBox_CoodinateTitle.TabIndex = 13;
      this.groupBox_CoodinateTitle.TabStop = false;
      this.groupBox_CoodinateTitle.Text = EnglishTitle_Coodinate;
            // 
            // panel_Input
            // 
            this.panel_Input.Controls.Add(this.panel_ScrollBar);
            this.panel_Input.Controls.Add(this.panel_Text);
            this.panel_Input.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Input.Location = new System.Drawing.Point(136, 19);
            this.panel_Input.Name = "panel_Input";
            this.panel_Input.Size = new System.Drawing.Size(237, 90);
            this.panel_Input.TabIndex = 17;
            // 
            // panel_ScrollBar
            // 
            this.panel_ScrollBar.Controls.Add(this.hScrollBar_Z);
            this.panel_ScrollBar.Controls.Add(this.hScrollBar_Y);
            this.panel_ScrollBar.Controls.Add(this.hScrollBar_X);
            this.panel_ScrollBar.Location = new System.Drawing.Point(88, 0);
            this.panel_ScrollBar.Name = "panel_ScrollBar";
            this.panel_ScrollBar.Size = new System.Drawing.Size(144, 88);
            this.panel_ScrollBar.TabIndex = 16;
            // 
            // hScrollBar_Z
            // 
            this.hScrollBar_Z.LargeChange = 1;
            this.hScrollBar_Z.Location = new System.Drawing.Point(8, 64);
            this.hScrollBar_Z.Name = "hScrollBar_Z";
            this.hScrollBar_Z.Size = new System.Drawing.Size(128, 24);
            this.hScrollBar_Z.TabIndex = 22;
            this.hScrollBar_Z.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // hScrollBar_Y
            // 
            this.hScrollBar_Y.LargeChange = 1;
            this.hScrollBar_Y.Location = new System.Drawing.Point(8, 32);
            this.hScrollBar_Y.Name = "hScrollBar_Y";
            this.hScrollBar_Y.Size = new System.Drawing.Size(128, 24);
            this.hScrollBar_Y.TabIndex = 21;
            this.hScrollBar_Y.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // hScrollBar_X
            // 
            this.hScrollBar_X.LargeChange = 1;
            this.hScrollBar_X.Location = new System.Drawing.Point(8, 0);
            this.hScrollBar_X.Name = "hScrollBar_X";
            this.hScrollBar_X.Size = new System.Drawing.Size(128, 24);
            this.hScrollBar_X.TabIndex = 20;
            this.hScrollBar_X.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // panel_Text
            // 
            this.panel_Text.Controls.Add(this.numericUpDown_Z);
            this.panel_Text.Controls.Add(this.numericUpDown_X);
            this.panel_Text.Controls.Add(this.numericUpDown_Y);
            this.panel_Text.Location = new System.Drawing.Point(0, 0);
            this.panel_Text.Name = "panel_Text";
            this.panel_Text.Size = new System.Drawing.Size(88, 88);
            this.panel_Text.TabIndex = 15;
            // 
            // numericUpDown_Z
            // 
            this.numericUpDown_Z.Location = new System.Drawing.Point(8, 64);
            this.numericUpDown_Z.Name = "numericUpDown_Z";
            this.numericUpDown_Z.Size = new System.Drawing.Size(72, 23);
            this.numericUpDown_Z.TabIndex = 21;
            this.numericUpDown_Z.Value = new decimal(new int[] {
                                                                  1,
                                                                  0,
                                                                  0,
                                                                  0});
            this.numericUpDown_Z.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
            // 
            // numericUpDown_X
            // 
            this.numericUpDown_X.Location = new System.Drawing.Point(8, 0);
            this.numericUpDown_X.Name = "numericUpDown_X";
            this.numericUpDown_X.Size = new System.Drawing.Size(72, 23);
            this.numericUpDown_X.TabIndex = 19;
            this.numericUpDown_X.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
            // 
            // numericUpDown_Y
            // 
            this.numericUpDown_Y.Location = new System.Drawing.Point(8, 32);
            this.numericUpDown_Y.Name = "numericUpDown_Y";
            this.numericUpDown_Y.Size = new System.Drawing.Size(72, 23);
            this.numericUpDown_Y.TabIndex = 20;
            this.numericUpDown_Y.Value = new decimal(new int[] {
                                                                  1,
                                                                  0,
                                                                  0,
                                                                  0});
            this.numericUpDown_Y.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
            // 
            // panel_Title
            // 
            this.panel_Title.Controls.Add(this.label_ZTitle);
            this.panel_Title.Controls.Add(this.label_XTitle);
            this.panel_Title.Controls.Add(this.label_YTitle);
            this.panel_Title.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_Title.Location = new System.Drawing.Point(3, 19);
            this.panel_Title.Name = "panel_Title";
            this.panel_Title.Size = new System.Drawing.Size(133, 90);
            this.panel_Title.TabIndex = 16;
            // 
            // label_ZTitle
            // 
            this.label_ZTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.label_ZTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_ZTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label_ZTitle.Location = new System.Drawing.Point(2, 64);
            this.label_ZTitle.Name = "label_ZTitle";
            this.label_ZTitle.Size = new System.Drawing.Size(128, 24);
            this.label_ZTitle.TabIndex = 16;
            this.label_ZTitle.Text = "Z";
            this.label_ZTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_XTitle
            // 
            this.label_XTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.label_XTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_XTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label_XTitle.Location = new System.Drawing.Point(0, 0);
            this.label_XTitle.Name = "label_XTitle";
            this.label_XTitle.Size = new System.Drawing.Size(128, 24);
            this.label_XTitle.TabIndex = 15;
            this.label_XTitle.Text = "X";
            this.label_XTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_YTitle
            // 
            this.label_YTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.label_YTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_YTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label_YTitle.Location = new System.Drawing.Point(0, 32);
            this.label_YTitle.Name = "label_YTitle";
            this.label_YTitle.Size = new System.Drawing.Size(128, 24);
            this.label_YTitle.TabIndex = 14;
            this.label_YTitle.Text = "Y";
            this.label_YTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CoordinateControl
            // 
            this.Controls.Add(this.groupBox_CoodinateTitle);
            this.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.Name = "CoordinateControl";
            this.Size = new System.Drawing.Size(376, 112);
            this.groupBox_CoodinateTitle.ResumeLayout(false);
            this.panel_Input.ResumeLayout(false);
            this.panel_ScrollBar.ResumeLayout(false);
            this.panel_Text.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Z)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_X)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Y)).EndInit();
            this.panel_Title.ResumeLayout(false);
            this.ResumeLayout(false);

    }
    #endregion

    #region プロパティ
    public ShowControls ShowControl 
    {
      set
      {
        showControl = value;
        // Relayout runs at once, so a value assigned later takes effect immediately without
        // another call.
        coordinateRefresh();
      }
      get
      {
        return showControl;
      }
    }

    /// <summary>
    /// Setting Data clamps the new value into Min..Max before it is shown, so the getter may return
    /// a value other than the one set.
    /// </summary>
    public Coordinate Data 
    {
      set
      {
        coordinate = value;
        // Clamping writes the number boxes, so assigning Data can also run the UpdateData
        // callback.
        initializeControl();
        Refresh();
      }
      get
      {
        return coordinate;
      }
    }

    /// <summary>
    /// Every axis of Max must be at least the matching axis of Min, or the clamping gives Max and
    /// the control limits conflict.
    /// </summary>
    public Coordinate Max 
    {
      set
      {
        maxCoodinate = value;
        initializeControl();
        Refresh();
      }
      get
      {
        return maxCoodinate;
      }
    }

    public Coordinate Min 
    {
      set
      {
        minCoodinate = value;
        initializeControl();
        Refresh();
      }
      get
      {
        return minCoodinate;
      }
    }

    /// <summary>
    /// Write-only. Assigning null turns the callback off.
    /// </summary>
    public MethodInvoker UpdateData 
    {
      set
      {
        update = value;
      }
    }
    #endregion

    #region コントロールメソッド
    /// <summary>
    /// Only the three named values lay out the panels; any other ShowControls value leaves both
    /// visibility and width as they were.
    /// </summary>
    private void coordinateRefresh()
    {
      SuspendLayout();
      switch(showControl)
      {
        case ShowControls.Text:
          panel_Text.Visible = true;
          panel_ScrollBar.Visible = false;
          panel_Text.Location = new Point(0, 0);
          panel_ScrollBar.Location = new Point(panel_Text.Size.Width, 0);
          // Width is title plus the visible panel plus two border widths, e.g. 133 + 88 + 2 * 1 =
          // 223 with a one-pixel border.
          this.Width = panel_Title.Width + panel_Text.Width + SystemInformation.BorderSize.Width * 2;
          break;

        case ShowControls.ScrollBar:
          panel_Text.Visible = false;
          panel_ScrollBar.Visible = true;
          panel_ScrollBar.Location = new Point(0, 0);
          panel_Text.Location = new Point(panel_ScrollBar.Size.Width, 0);
          // With the designer sizes this is 133 + 144 + 2 * 1 = 279 for a one-pixel border. The
          // hidden text panel is parked right after the scroll bars.
          this.Width = panel_Title.Width + panel_ScrollBar.Width + SystemInformation.BorderSize.Width * 2;
          break;

        case ShowControls.All:
          panel_Text.Visible = true;
          panel_ScrollBar.Visible = true;
          panel_Text.Location = new Point(0, 0);
          // The scroll bar panel starts 8 pixels inside the text panel, so in All mode the two
          // overlap by that much.
          panel_ScrollBar.Location = new Point(panel_Text.Size.Width - 8, 0);
          // No border term here, so with designer sizes the width is 133 + 144 + 88 = 365.
          this.Width = panel_Title.Width + panel_ScrollBar.Width + panel_Text.Width;
          break;
      }
      ResumeLayout();
    }
    #endregion
  
    #region privateメソッド
    private void switchTitleLanguage()
    {
      if(showTitleLanguage == TitleLanguages.Japanese)
      {
        groupBox_CoodinateTitle.Text = JapaneseTitle_Coodinate;
        label_XTitle.Text = JapaneseTitle_X;
        label_YTitle.Text = JapaneseTitle_Y;
        label_ZTitle.Text = JapaneseTitle_Z;
      }
      else
      {
        groupBox_CoodinateTitle.Text = EnglishTitle_Coodinate;
        label_XTitle.Text = EnglishTitle_X;
        label_YTitle.Text = EnglishTitle_Y;
        label_ZTitle.Text = EnglishTitle_Z;
      }
    }
    
    /// <summary>
    /// Runs clamping, titles, layout and repaint in that order, so layout uses panels that already
    /// hold clamped values.
    /// </summary>
    private void setControl()
    {
      initializeControl();
      switchTitleLanguage();
      coordinateRefresh();
      Refresh();
    }
    
    /// <summary>
    /// Clamps each axis below to min and above to max, then pushes limits and value to both scroll
    /// bar and number box.
    /// </summary>
    private void initializeControl()
    {
      if(coordinate.X < minCoodinate.X)
      {
        coordinate.X = minCoodinate.X;
      }
      else if(coordinate.X > maxCoodinate.X)
      {
        coordinate.X = maxCoodinate.X;
      }

      if(coordinate.Y < minCoodinate.Y)
      {
        coordinate.Y = minCoodinate.Y;
      }
      else if(coordinate.Y > maxCoodinate.Y)
      {
        coordinate.Y = maxCoodinate.Y;
      }

      if(coordinate.Z < minCoodinate.Z)
      {
        coordinate.Z = minCoodinate.Z;
      }
      else if(coordinate.Z > maxCoodinate.Z)
      {
        coordinate.Z = maxCoodinate.Z;
      }

      // Limits are set before Value because both controls reject a Value outside their current
      // Minimum..Maximum.
      hScrollBar_X.Minimum = minCoodinate.X;
      hScrollBar_Y.Minimum = minCoodinate.Y;
      hScrollBar_Z.Minimum = minCoodinate.Z;
      hScrollBar_X.Maximum = maxCoodinate.X;
      hScrollBar_Y.Maximum = maxCoodinate.Y;
      hScrollBar_Z.Maximum = maxCoodinate.Z;

      hScrollBar_X.Value = coordinate.X;
      hScrollBar_Y.Value = coordinate.Y;
      hScrollBar_Z.Value = coordinate.Z;

      // The axes are copied first because setting a number box Minimum or Maximum can clamp its
      // Value. That raises ValueChanged, which overwrites coordinate before the Value lines below
      // run.
      int x = coordinate.X;
      int y = coordinate.Y;
      int z = coordinate.Z;
      numericUpDown_X.Minimum = minCoodinate.X;
      numericUpDown_Y.Minimum = minCoodinate.Y;
      numericUpDown_Z.Minimum = minCoodinate.Z;
      numericUpDown_X.Maximum = maxCoodinate.X;
      numericUpDown_Y.Maximum = maxCoodinate.Y;
      numericUpDown_Z.Maximum = maxCoodinate.Z;

      // Setting Value here raises ValueChanged, which writes back to coordinate and calls the
      // update callback once per changed axis.
      numericUpDown_X.Value = x;
      numericUpDown_Y.Value = y;
      numericUpDown_Z.Value = z;

      // The step is set to 1, so the arrows move in whole units like the scroll bars.
      numericUpDown_X.Increment = 1;
      numericUpDown_Y.Increment = 1;
      numericUpDown_Z.Increment = 1;
    }
    
    /// <summary>
    /// Sets all three together and clamps once, unlike the Max, Min and Data setters, which clamp
    /// and refresh on each call.
    /// </summary>
    public void SetContorlParameter(Coordinate max, Coordinate min, Coordinate val)
    {
      // The bounds are assigned before clamping, so the clamp uses the new limits. Unlike the
      // property setters, this method does not call Refresh.
      coordinate = val;
      maxCoodinate = max;
      minCoodinate = min;
      initializeControl();
    }
    #endregion 

    #region コントロールイベント
    /// <summary>
    /// Only the number box is set here; its ValueChanged handler then stores the value and moves
    /// the scroll bar.
    /// </summary>
    private void hScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
    {
      // The cast assumes the sender is a scroll bar; only the three bars are wired to this
      // handler.
      HScrollBar hScrollBar = (HScrollBar)sender;

      if(hScrollBar_X == hScrollBar)
      {
        // If NewValue equals the box's current value, ValueChanged is not raised and nothing
        // further happens.
        numericUpDown_X.Value = e.NewValue;
        numericUpDown_X.Refresh();
      }
      else if(hScrollBar_Y == hScrollBar)
      {
        numericUpDown_Y.Value = e.NewValue;
        numericUpDown_Y.Refresh();
      }
      else if(hScrollBar_Z == hScrollBar)
      {
        numericUpDown_Z.Value = e.NewValue;
        numericUpDown_Z.Refresh();
      }
    }

    /// <summary>
    /// Integer cast truncates any decimal part, and the update callback is skipped when the sender
    /// is none of the three boxes.
    /// </summary>
    private void numericUpDown_ValueChanged(object sender, System.EventArgs e)
    {
      NumericUpDown numericUpDown = (NumericUpDown)sender;
      if(numericUpDown_X == numericUpDown)
      {
        coordinate.X = (int)numericUpDown_X.Value;
        // Assigning Value in code does not raise Scroll, so the two handlers do not call each
        // other in a loop.
        hScrollBar_X.Value = (int)numericUpDown_X.Value;
        numericUpDown_X.Refresh();
      }
      else if(numericUpDown_Y == numericUpDown)
      {
        coordinate.Y = (int)numericUpDown_Y.Value;
        hScrollBar_Y.Value = (int)numericUpDown_Y.Value;
        numericUpDown_Y.Refresh();
      }
      else if(numericUpDown_Z == numericUpDown)
      {
        coordinate.Z = (int)numericUpDown_Z.Value;
        hScrollBar_Z.Value = (int)numericUpDown_Z.Value;
        numericUpDown_Z.Refresh();
      }
      else return;

      // The callback stays optional: with no UpdateData set, edits only change the stored
      // coordinate.
      if(update != null)
      {
        update();
      }
    }
    #endregion 

  }
}
