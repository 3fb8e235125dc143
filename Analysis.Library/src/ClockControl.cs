/*
 * Shows the current time, weekday and date in three docked labels, refreshed by a timer that fires
 * every 500 ms. The constructor and the timer handler both store a time in now and then call
 * setControl, which formats it under the current culture.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Analysis.Library
{
    /// <summary>
    /// 時計を表示するコントロール
    /// </summary>
    public class ClockControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label label_Time;
        private System.Windows.Forms.Panel panel_DateInformation;
        private System.Windows.Forms.Label label_Week;
        private System.Windows.Forms.Label label_Date;
        private System.Timers.Timer timer;									//タイマ
        private System.DateTime now; 										//現在時刻

        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClockControl()
        {
            // この呼び出しはデザイナで必要です。
            InitializeComponent();
            // Filling the labels here replaces the designer placeholder text before the first
            // tick, which can come up to half a second later.
            now = System.DateTime.Now;
            setControl();
        }

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region デザイナで生成されたコード 
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください
        /// </summary>
        private void InitializeComponent()
        {
            this.label_Time = new System.Windows.Forms.Label();
            this.panel_DateInformation = new System.Windows.Forms.Panel();
            this.label_Date = new System.Windows.Forms.Label();
            this.label_Week = new System.Windows.Forms.Label();
            this.timer = new System.Timers.Timer();
            this.panel_DateInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timer)).BeginInit();
            this.SuspendLayout();
            // 
            // label_Time
            // 
            this.label_Time.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_Time.Location = new System.Drawing.Point(0, 0);
            this.label_Time.Name = "label_Time";
            this.label_Time.Size = new System.Drawing.Size(112, 23);
            this.label_Time.TabIndex = 0;
            this.label_Time.Text = "00:00";
            this.label_Time.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel_DateInformation
            // 
            this.panel_DateInformation.Controls.Add(this.label_Date);
            this.panel_DateInformation.Controls.Add(this.label_Week);
            this.panel_DateInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_DateInformation.Location = new System.Drawing.Point(0, 23);
            this.panel_DateInformation.Name = "panel_DateInformation";
            this.panel_DateInformation.Size = new System.Drawing.Size(112, 49);
            this.panel_DateInformation.TabIndex = 3;
            // 
            // label_Date
            // 
            this.label_Date.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_Date.Location = new System.Drawing.Point(0, 23);
            this.label_Date.Name = "label_Date";
            this.label_Date.Size = new System.Drawing.Size(112, 26);
            this.label_Date.TabIndex = 4;
            this.label_Date.Text = "2005/04/26";
            this.label_Date.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_Week
            // 
            this.label_Week.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_Week.Location = new System.Drawing.Point(0, 0);
            this.label_Week.Name = "label_Week";
            this.label_Week.Size = new System.Drawing.Size(112, 23);
            this.label_Week.TabIndex = 3;
            this.label_Week.Text = "火曜日";
            this.label_Week.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 500;
            this.timer.SynchronizingObject = this;
            this.timer.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Elapsed);
            // 
            // ClockControl
            // 
            this.Controls.Add(this.panel_DateInformation);
            this.Controls.Add(this.label_Time);
            this.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.Name = "ClockControl";
            this.Size = new System.Drawing.Size(112, 72);
            this.panel_DateInformation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.timer)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// タイマのイベント
        /// </summary>
        /// <param name="sender">コンポーネント</param>
        /// <param name="e">タイマのイベント</param>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // SignalTime is when the timer fired. SynchronizingObject is this control, so the
            // handler runs on the UI thread and may set label text directly.
            now = e.SignalTime;
            setControl();
        }
        /// <summary>
        /// コントロールに現在時刻を設定
        /// </summary>
        private void setControl()
        {
            label_Date.Text = now.ToShortDateString();
            // The dddd format gives the full weekday name in the current culture.
            label_Week.Text = now.ToString("dddd");
            label_Time.Text = now.ToShortTimeString();
            // Forces an immediate repaint so the new text shows without waiting for the message
            // loop.
            this.Refresh();
        }
    }
}
