/*
 * Shows a progress value as a bar with a rounded percentage label to its left, inside a minimum
 * and maximum fixed at construction. The constructors store the range and reset the value to the
 * minimum. setControl then pushes the range and value into the ProgressBar and rewrites the label.
 * The Value setter and Initialize redraw through the same path after each change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Analysis.Library {
  /// <summary>
  /// 進捗報告コントロールのクラス
  /// </summary>
  public partial class ProgressReportControl : System.Windows.Forms.UserControl {
    #region デザイナで生成されたコード 
    private System.Windows.Forms.ProgressBar progressBar;
    private System.Windows.Forms.Label label_ProgessComment;
    /// <summary>
    /// 必要なデザイナ変数です。
    /// </summary>
    private System.ComponentModel.Container components = null;
    #endregion
    
    /// <summary>
    /// The range is set once by SetProgressParameter, and the Value setter keeps progressValue
    /// inside it.
    /// </summary>
    private int progressMax;
    private int progressMin;
    private int progressValue;
    
    ///////////////////////////////メソッド処理///////////////////////////
    /// <summary>
    /// プログレースの最小値と最大値をパラメタとした
    /// ProgressReportControlクラスのコンストラクタ
    /// </summary>
    /// <param name="progressmin">プログレースの最小値</param>
    /// <param name="progressmax">プログレースの最大値</param>
    public ProgressReportControl(int progressmin, int progressmax){
      InitializeComponent();
      SetProgressParameter(progressmin, progressmax);
      setControl();
    }

    /// <summary>
    /// ProgressReportControlクラスのコンストラクタ。
    /// プログレスの最小、最大値は0と100が設定される。
    /// </summary>
    public ProgressReportControl(){
      InitializeComponent();
      SetProgressParameter(0, 100);
      setControl();
    }

    /// <summary>
    /// 使用されているリソースに後処理を実行します。
    /// </summary>
    protected override void Dispose( bool disposing ){
      if( disposing ){
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region デザイナで生成されたコード
    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent(){
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.label_ProgessComment = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // progressBar
      // 
      this.progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
      this.progressBar.Location = new System.Drawing.Point(48, 0);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(232, 32);
      this.progressBar.Step = 1;
      this.progressBar.TabIndex = 0;
      this.progressBar.Value = 100;
      // 
      // label_ProgessComment
      // 
      this.label_ProgessComment.Dock = System.Windows.Forms.DockStyle.Left;
      this.label_ProgessComment.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
      this.label_ProgessComment.Location = new System.Drawing.Point(0, 0);
      this.label_ProgessComment.Name = "label_ProgessComment";
      this.label_ProgessComment.Size = new System.Drawing.Size(48, 32);
      this.label_ProgessComment.TabIndex = 1;
      this.label_ProgessComment.Text = "100 %";
      this.label_ProgessComment.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // ProgressReportControl
      // 
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.label_ProgessComment);
      this.Name = "ProgressReportControl";
      this.Size = new System.Drawing.Size(280, 32);
      this.ResumeLayout(false);
    }
    #endregion
    
    /// <summary>
    /// プログレスの終了を示すフラグ
    /// </summary>
    public bool IsProgressComplete {
      get { return progressMax == progressValue; }
    }

    /// <summary>
    /// プログレスの値
    /// </summary>
    public int Value {
      get { return progressValue; }
      set { 
        // A value outside min..max is dropped without error and leaves the value and display
        // unchanged; for example, 150 with a 0..100 range does nothing.
        if(progressMin > value) {
          return;
        }
        if(progressMax < value) {
          return;
        }
        progressValue = value;
        setControl();
      }
    }

    /// <summary>
    /// プログレスの最小値
    /// </summary>
    public int Min {
      get { return progressMin; }
    }
    
    /// <summary>
    /// プログレスの最大値
    /// </summary>
    public int Max {
      get { return progressMax; }
    }

    /// <summary>
    /// プログレスを初期化する
    /// </summary>
    public void Initialize() {
      // Starts over from the minimum and redraws, so IsProgressComplete turns false again unless
      // min equals max.
      progressValue = progressMin;
      setControl();
    }

    //////////////////////////プライベートメソッド処理//////////////////////////
    /// <summary>
    /// プログレス値をセットします。
    /// </summary>
    /// <param name="progressmin">プログレースの最小値</param>
    /// <param name="progressmax">プログレースの最大値</param>
    private void SetProgressParameter(int progressmin, int progressmax){
      this.progressMin = progressmin;
      this.progressMax = progressmax;
      this.progressValue = progressmin;
    }

    /// <summary>
    /// プログレスの範囲と値をコントロールに反映します。
    /// </summary>
    private void setControl() {
      // Minimum and Maximum are set before progressReportRefresh writes Value, because ProgressBar
      // rejects a Value outside its current range.
      progressBar.Minimum = progressMin;
      progressBar.Maximum = progressMax;
      progressReportRefresh();
    }

    /// <summary>
    /// プログレスをリフレッシュ
    /// </summary>
    private void progressReportRefresh() {
      // The percentage is the value divided by the range width, times 100, rounded with RoundOff:
      // with 0..100 and a value of 37 the label reads "37 %"; with 0..200 and 50 it reads "25 %".
      int value = (int)ArithmeticConstant.RoundOff((double)((float)progressValue / (float)(progressMax - progressMin) * 100F));
      label_ProgessComment.Text = value.ToString() + " %";
      progressBar.Value = progressValue;
    }
  }
}
