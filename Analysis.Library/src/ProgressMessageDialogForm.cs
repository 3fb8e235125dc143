/*
 * Shows a fixed-size dialog that reports a long task's progress with an optional icon, main
 * message, subtitle, progress bar, Cancel button and a status line. The constructor docks a
 * ProgressReportControl into panel_Progress, and the Progress and IsProgressComplete properties
 * pass straight through to it. The text properties write directly into the labels. The icon is
 * painted by pictureBox_Paint from the image field, not through the PictureBox's own Image
 * property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Analysis.Library {
  /// <summary>
  /// 進捗報告付きMessageDialogFormのクラスです. 
  /// </summary>
  public class ProgressMessageDialogForm : Form {
    #region デザイナ変数
    private System.Windows.Forms.Panel panel_Progress;
    private System.Windows.Forms.Panel panel_Message;
    private System.Windows.Forms.Label label_Message;
    private System.Windows.Forms.Button button_Cancel;
    private System.Windows.Forms.Panel panel_ProcessMessage;
    private System.Windows.Forms.Panel panel_ProcessInformation;
    private System.Windows.Forms.Label label_ProcessMessage;
    private System.Windows.Forms.Panel panel_SubTilte;
    private System.Windows.Forms.Label label_SubTitle;
    private System.Windows.Forms.Panel panel_MainMessage;
    private System.Windows.Forms.Panel panel_Image;
    private System.Windows.Forms.PictureBox pictureBox;
    #endregion
    /// <summary>
    /// 必要なデザイナ変数です. 
    /// </summary>
    private System.ComponentModel.Container components = null;
    private Image image = null;
    private ProgressReportControl progressReportControl;
    /// <summary>
    /// 進捗報告付きMessageDialogFormのコンストラクタです. 
    /// </summary>
    public ProgressMessageDialogForm() {
      // The layout must exist first, because the progress control goes into panel_Progress, which
      // InitializeComponent creates.
      InitializeComponent();
      // The range is fixed at 0 to 100 here and the control offers no way to change it, so
      // Progress values outside 0..100 are ignored by its Value setter.
      progressReportControl = new ProgressReportControl(0, 100);
      progressReportControl.Dock = DockStyle.Fill;
      panel_Progress.Controls.Add(progressReportControl);
    }
    /// <summary>
    /// 使用されているリソースに後処理を実行します。 
    /// </summary>
    protected override void Dispose(bool disposing ) {
      // Only the designer container is disposed here; progressReportControl, as a child control of
      // panel_Progress, goes with the form's other controls in base.Dispose.
      if( disposing ) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region デザイナで生成されたコード
    /// <summary>
    /// デザイナ サポートに必要なメソッドです.
    /// このメソッドの内容をコード エディタで変更しないでください。 
    /// </summary>
    private void InitializeComponent() {
      this.panel_Progress = new System.Windows.Forms.Panel();
      this.panel_Message = new System.Windows.Forms.Panel();
      this.label_Message = new System.Windows.Forms.Label();
      this.button_Cancel = new System.Windows.Forms.Button();
      this.panel_ProcessMessage = new System.Windows.Forms.Panel();
      this.label_ProcessMessage = new System.Windows.Forms.Label();
      this.panel_ProcessInformation = new System.Windows.Forms.Panel();
      this.panel_SubTilte = new System.Windows.Forms.Panel();
      this.label_SubTitle = new System.Windows.Forms.Label();
      this.panel_MainMessage = new System.Windows.Forms.Panel();
      this.panel_Image = new System.Windows.Forms.Panel();
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.panel_Message.SuspendLayout();
      this.panel_ProcessMessage.SuspendLayout();
      this.panel_ProcessInformation.SuspendLayout();
      this.panel_SubTilte.SuspendLayout();
      this.panel_MainMessage.SuspendLayout();
      this.panel_Image.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel_Progress
      // 
      this.panel_Progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right));
      this.panel_Progress.Location = new System.Drawing.Point(0, 8);
      this.panel_Progress.Name = "panel_Progress";
      this.panel_Progress.Size = new System.Drawing.Size(336, 16);
      this.panel_Progress.TabIndex = 0;
      // 
      // panel_Message
      // 
      this.panel_Message.Controls.Add(this.label_Message);
      this.panel_Message.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel_Message.Location = new System.Drawing.Point(80, 0);
      this.panel_Message.Name = "panel_Message";
      this.panel_Message.Size = new System.Drawing.Size(362, 80);
      this.panel_Message.TabIndex = 1;
      // 
      // label_Message
      // 
      this.label_Message.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right));
      this.label_Message.Location = new System.Drawing.Point(8, 16);
      this.label_Message.Name = "label_Message";
      this.label_Message.Size = new System.Drawing.Size(344, 56);
      this.label_Message.TabIndex = 0;
      this.label_Message.Text = "処理中です...";
      // 
      // button_Cancel
      // 
      this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.button_Cancel.Location = new System.Drawing.Point(344, 0);
      this.button_Cancel.Name = "button_Cancel";
      this.button_Cancel.Size = new System.Drawing.Size(88, 24);
      this.button_Cancel.TabIndex = 2;
      this.button_Cancel.Text = "キャンセル";
      // 
      // panel_ProcessMessage
      // 
      this.panel_ProcessMessage.Controls.Add(this.label_ProcessMessage);
      this.panel_ProcessMessage.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel_ProcessMessage.Location = new System.Drawing.Point(0, 136);
      this.panel_ProcessMessage.Name = "panel_ProcessMessage";
      this.panel_ProcessMessage.Size = new System.Drawing.Size(442, 16);
      this.panel_ProcessMessage.TabIndex = 3;
      // 
      // label_ProcessMessage
      // 
      this.label_ProcessMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right));
      this.label_ProcessMessage.Location = new System.Drawing.Point(8, 0);
      this.label_ProcessMessage.Name = "label_ProcessMessage";
      this.label_ProcessMessage.Size = new System.Drawing.Size(416, 16);
      this.label_ProcessMessage.TabIndex = 0;
      this.label_ProcessMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panel_ProcessInformation
      // 
      this.panel_ProcessInformation.Controls.Add(this.panel_Progress);
      this.panel_ProcessInformation.Controls.Add(this.button_Cancel);
      this.panel_ProcessInformation.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel_ProcessInformation.Location = new System.Drawing.Point(0, 104);
      this.panel_ProcessInformation.Name = "panel_ProcessInformation";
      this.panel_ProcessInformation.Size = new System.Drawing.Size(442, 32);
      this.panel_ProcessInformation.TabIndex = 4;
      // 
      // panel_SubTilte
      // 
      this.panel_SubTilte.Controls.Add(this.label_SubTitle);
      this.panel_SubTilte.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel_SubTilte.Location = new System.Drawing.Point(0, 80);
      this.panel_SubTilte.Name = "panel_SubTilte";
      this.panel_SubTilte.Size = new System.Drawing.Size(442, 24);
      this.panel_SubTilte.TabIndex = 5;
      // 
      // label_SubTitle
      // 
      this.label_SubTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right));
      this.label_SubTitle.Location = new System.Drawing.Point(8, 0);
      this.label_SubTitle.Name = "label_SubTitle";
      this.label_SubTitle.Size = new System.Drawing.Size(424, 16);
      this.label_SubTitle.TabIndex = 0;
      this.label_SubTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panel_MainMessage
      // 
      this.panel_MainMessage.Controls.Add(this.panel_Message);
      this.panel_MainMessage.Controls.Add(this.panel_Image);
      this.panel_MainMessage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel_MainMessage.Location = new System.Drawing.Point(0, 0);
      this.panel_MainMessage.Name = "panel_MainMessage";
      this.panel_MainMessage.Size = new System.Drawing.Size(442, 80);
      this.panel_MainMessage.TabIndex = 6;
      // 
      // panel_Image
      // 
      this.panel_Image.Controls.Add(this.pictureBox);
      this.panel_Image.Dock = System.Windows.Forms.DockStyle.Left;
      this.panel_Image.Location = new System.Drawing.Point(0, 0);
      this.panel_Image.Name = "panel_Image";
      this.panel_Image.Size = new System.Drawing.Size(80, 80);
      this.panel_Image.TabIndex = 2;
      // 
      // pictureBox
      // 
      this.pictureBox.Location = new System.Drawing.Point(16, 16);
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.Size = new System.Drawing.Size(48, 48);
      this.pictureBox.TabIndex = 3;
      this.pictureBox.TabStop = false;
      this.pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);
      // 
      // ProgressMessageDialogForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
      this.ClientSize = new System.Drawing.Size(442, 152);
      this.ControlBox = false;
      this.Controls.Add(this.panel_MainMessage);
      this.Controls.Add(this.panel_SubTilte);
      this.Controls.Add(this.panel_ProcessInformation);
      this.Controls.Add(this.panel_ProcessMessage);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "ProgressMessageDialogForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "進捗報告フォーム";
      this.panel_Message.ResumeLayout(false);
      this.panel_ProcessMessage.ResumeLayout(false);
      this.panel_ProcessInformation.ResumeLayout(false);
      this.panel_SubTilte.ResumeLayout(false);
      this.panel_MainMessage.ResumeLayout(false);
      this.panel_Image.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion

    //////////////////////プロパティ処理//////////////////////
    /// <summary>
    /// フォームのタイトル
    /// </summary>
    public string Title {
      get { return this.Text; }
      set { this.Text = value; }
    }
    
    /// <summary>
    /// 小タイトル
    /// </summary>
    public string SubTitle {
      get { return label_SubTitle.Text; }
      set { label_SubTitle.Text = value; }
    }

    /// <summary>
    /// メッセージ
    /// </summary>
    public string Message {
      get { return label_Message.Text; }
      set { label_Message.Text = value; }
    }

    /// <summary>
    /// 処理中の現在のメッセージ
    /// </summary>
    public string ProcessMessage {
      get { return label_ProcessMessage.Text; }
      set { label_ProcessMessage.Text = value; }
    }

    /// <summary>
    /// プログレス値
    /// </summary>
    public int Progress {
      get { return progressReportControl.Value; }
      set { 
        // Refresh repaints the dialog at once, so the new value shows even while the caller keeps
        // the UI thread busy between updates.
        progressReportControl.Value = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// プログレスが終了しているかどうかのフラグ
    /// </summary>
    public bool IsProgressComplete {
      get { return progressReportControl.IsProgressComplete; }
    }

    /// <summary>
    /// キャンセルボタンのVisible
    /// </summary>
    public bool VisibleCancelButton {
      get { return button_Cancel.Visible; }
      set { button_Cancel.Visible = value; }
    }

    /// <summary>
    /// アイコンイメージ
    /// </summary>
    public Image IconImage {
      get { return image; }
      set { image = value; }
    }

    //////////////////////////////イベント処理////////////////////////////
    private void pictureBox_Paint(object sender, PaintEventArgs e) {
      // With no image set, the picture box stays blank.
      if(image == null) {
        return;
      }
      // The image is stretched into the 48 by 48 client area of the picture box, whatever its own
      // size, with bicubic smoothing.
      e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
      e.Graphics.DrawImage(image, pictureBox.ClientRectangle);
    }


  }

}
