/*
 * Shows one patient's name, ID, study date and study time as four rows, each a title label beside
 * a value label. The rows are filled from a PatientInformation object given to a constructor or to
 * PatientData, and both paths go through setControl. setControl first resets the title language,
 * then copies the four values into the labels, then repaints. The title labels start in English;
 * clicking the title button switches them between Japanese and English and leaves the values
 * unchanged. The title button starts hidden, so the switch only works if the button is made
 * visible.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Analysis.Library
{
    /// <summary>
    /// Docked controls are laid out in reverse order of how they were added, so the title button
    /// (added last) takes the top and the rows run Name, ID, Date, Time below it, each 24 pixels
    /// tall.
    /// </summary>
    public class PatientInformationControl : UserControl
    {
        /// <summary>
        /// Value labels fill the right side of each row and show the fields of patientInformation.
        /// </summary>
        private System.Windows.Forms.Label label_PatientName;
        private System.Windows.Forms.Label label_PatientID;
        private System.Windows.Forms.Label label_StudyDate;
        private System.Windows.Forms.Label label_StudyTime;
        /// <summary>
        /// Title texts come in English/Japanese pairs, and ToStrings and switchTitleLanguage keep
        /// the same order for them.
        /// </summary>
        private const string EnglishTitle_PatientName = "Patient's Name";
        private const string EnglishTitle_PatientID = "Patient ID";
        private const string EnglishTitle_StudyDate = "Study Date";
        private const string EnglishTitle_StudyTime = "Study Time";
        private const string JapaneseTitle_PatientName = "患者名";
        private const string JapaneseTitle_PatientID = "患者ID";
        private const string JapaneseTitle_StudyDate = "検査日";
        private const string JapaneseTitle_StudyTime = "検査時刻";
        private System.Windows.Forms.Button button_PatientInformationTitle;
        private System.Windows.Forms.Panel panel_PatientName;
        private System.Windows.Forms.Label label_PatientNameTitle;
        private System.Windows.Forms.Panel panel_PatientID;
        private System.Windows.Forms.Label label_PatientIDTitle;
        private System.Windows.Forms.Panel panel_StudyDate;
        private System.Windows.Forms.Label label_StudyDateTitle;
        private System.Windows.Forms.Panel panel_StudyTime;
        private System.Windows.Forms.Label label_StudyTimeTitle;
        /// <summary>
        /// The object whose four fields are shown; patientInformationRefresh reads it directly, so
        /// it must not be null when setControl runs.
        /// </summary>
        private PatientInformation patientInformation;
        /// <summary>
        /// Starts as Initial, which switchTitleLanguage renders in English because it only checks
        /// for Japanese.
        /// </summary>
        private TitleLanguages showTitleLanguage;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Initial is distinct from English only in the click toggle, where both flip to Japanese.
        /// </summary>
        public enum TitleLanguages
        {
            Initial,
            Japanese,
            English,
        }

        public PatientInformationControl()
        {
            // この呼び出しはデザイナで必要です。
            InitializeComponent();
            // An empty PatientInformation keeps patientInformationRefresh from failing before any
            // data is assigned.
            patientInformation = new PatientInformation();
            showTitleLanguage = TitleLanguages.Initial;
            setControl();
        }

        public PatientInformationControl(PatientInformation patientInformation)
        {
            InitializeComponent();
            this.patientInformation = patientInformation;
            showTitleLanguage = TitleLanguages.Initial;
            setControl();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base call also disposes the child labels, panels and button.
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.button_PatientInformationTitle = new System.Windows.Forms.Button();
            this.panel_PatientName = new System.Windows.Forms.Panel();
            this.label_PatientName = new System.Windows.Forms.Label();
            this.label_PatientNameTitle = new System.Windows.Forms.Label();
            this.panel_PatientID = new System.Windows.Forms.Panel();
            this.label_PatientID = new System.Windows.Forms.Label();
            this.label_PatientIDTitle = new System.Windows.Forms.Label();
            this.panel_StudyDate = new System.Windows.Forms.Panel();
            this.label_StudyDate = new System.Windows.Forms.Label();
            this.label_StudyDateTitle = new System.Windows.Forms.Label();
            this.panel_StudyTime = new System.Windows.Forms.Panel();
            this.label_StudyTime = new System.Windows.Forms.Label();
            this.label_StudyTimeTitle = new System.Windows.Forms.Label();
            this.panel_PatientName.SuspendLayout();
            this.panel_PatientID.SuspendLayout();
            this.panel_StudyDate.SuspendLayout();
            this.panel_StudyTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_PatientInformationTitle
            // 
            this.button_PatientInformationTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.button_PatientInformationTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.button_PatientInformationTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.button_PatientInformationTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.button_PatientInformationTitle.Location = new System.Drawing.Point(0, 0);
            this.button_PatientInformationTitle.Name = "button_PatientInformationTitle";
            this.button_PatientInformationTitle.Size = new System.Drawing.Size(352, 24);
            this.button_PatientInformationTitle.TabIndex = 0;
            this.button_PatientInformationTitle.TabStop = false;
            this.button_PatientInformationTitle.Text = "患者情報";
            this.button_PatientInformationTitle.Visible = false;
            this.button_PatientInformationTitle.Click += new System.EventHandler(this.button_PatientInformationTitle_Click);
            // 
            // panel_PatientName
            // 
            this.panel_PatientName.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                            this.label_PatientName,
                                                                                            this.label_PatientNameTitle});
            this.panel_PatientName.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_PatientName.Location = new System.Drawing.Point(0, 24);
            this.panel_PatientName.Name = "panel_PatientName";
            this.panel_PatientName.Size = new System.Drawing.Size(352, 24);
            this.panel_PatientName.TabIndex = 3;
            // 
            // label_PatientName
            // 
            this.label_PatientName.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label_PatientName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_PatientName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_PatientName.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label_PatientName.Location = new System.Drawing.Point(144, 0);
            this.label_PatientName.Name = "label_PatientName";
            this.label_PatientName.Size = new System.Drawing.Size(208, 24);
            this.label_PatientName.TabIndex = 4;
            this.label_PatientName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_PatientNameTitle
            // 
            this.label_PatientNameTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.label_PatientNameTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_PatientNameTitle.Dock = System.Windows.Forms.DockStyle.Left;
            this.label_PatientNameTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label_PatientNameTitle.Location = new System.Drawing.Point(0, 0);
            this.label_PatientNameTitle.Name = "label_PatientNameTitle";
            this.label_PatientNameTitle.Size = new System.Drawing.Size(144, 24);
            this.label_PatientNameTitle.TabIndex = 3;
            this.label_PatientNameTitle.Text = EnglishTitle_PatientName;
            this.label_PatientNameTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel_PatientID
            // 
            this.panel_PatientID.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                           this.label_PatientID,
                                                                                           this.label_PatientIDTitle});
            this.panel_PatientID.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_PatientID.Location = new System.Drawing.Point(0, 48);
            this.panel_PatientID.Name = "panel_PatientID";
            this.panel_PatientID.Size = new System.Drawing.Size(352, 24);
            this.panel_PatientID.TabIndex = 4;
            // 
            // label_PatientID
            // 
            this.label_PatientID.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label_PatientID.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_PatientID.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_PatientID.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label_PatientID.Location = new System.Drawing.Point(144, 0);
            this.label_PatientID.Name = "label_PatientID";
            this.label_PatientID.Size = new System.Drawing.Size(208, 24);
            this.label_PatientID.TabIndex = 4;
            this.label_PatientID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_PatientIDTitle
            // 
            this.label_PatientIDTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.label_PatientIDTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_PatientIDTitle.Dock = System.Windows.Forms.DockStyle.Left;
            this.label_PatientIDTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label_PatientIDTitle.Location = new System.Drawing.Point(0, 0);
            this.label_PatientIDTitle.Name = "label_PatientIDTitle";
            this.label_PatientIDTitle.Size = new System.Drawing.Size(144, 24);
            this.label_PatientIDTitle.TabIndex = 3;
            this.label_PatientIDTitle.Text = EnglishTitle_PatientID;
            this.label_PatientIDTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel_StudyDate
            // 
            this.panel_StudyDate.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                          this.label_StudyDate,
                                                                                          this.label_StudyDateTitle});
            this.panel_StudyDate.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_StudyDate.Location = new System.Drawing.Point(0, 72);
            this.panel_StudyDate.Name = "panel_StudyDate";
            this.panel_StudyDate.Size = new System.Drawing.Size(352, 24);
            this.panel_StudyDate.TabIndex = 5;
            // 
            // label_StudyDate
            // 
            this.label_StudyDate.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label_StudyDate.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_StudyDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_StudyDate.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label_StudyDate.Location = new System.Drawing.Point(144, 0);
            this.label_StudyDate.Name = "label_StudyDate";
            this.label_StudyDate.Size = new System.Drawing.Size(208, 24);
            this.label_StudyDate.TabIndex = 4;
            this.label_StudyDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_StudyDateTitle
            // 
            this.label_StudyDateTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.label_StudyDateTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_StudyDateTitle.Dock = System.Windows.Forms.DockStyle.Left;
            this.label_StudyDateTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label_StudyDateTitle.Location = new System.Drawing.Point(0, 0);
            this.label_StudyDateTitle.Name = "label_StudyDateTitle";
            this.label_StudyDateTitle.Size = new System.Drawing.Size(144, 24);
            this.label_StudyDateTitle.TabIndex = 3;
            this.label_StudyDateTitle.Text = EnglishTitle_StudyDate;
            this.label_StudyDateTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel_StudyTime
            // 
            this.panel_StudyTime.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                          this.label_StudyTime,
                                                                                          this.label_StudyTimeTitle});
            this.panel_StudyTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_StudyTime.Location = new System.Drawing.Point(0, 96);
            this.panel_StudyTime.Name = "panel_StudyTime";
            this.panel_StudyTime.Size = new System.Drawing.Size(352, 24);
            this.panel_StudyTime.TabIndex = 6;
            // 
            // label_StudyTime
            // 
            this.label_StudyTime.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label_StudyTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_StudyTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_StudyTime.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label_StudyTime.Location = new System.Drawing.Point(144, 0);
            this.label_StudyTime.Name = "label_StudyTime";
            this.label_StudyTime.Size = new System.Drawing.Size(208, 24);
            this.label_StudyTime.TabIndex = 4;
            this.label_StudyTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_StudyTimeTitle
            // 
            this.label_StudyTimeTitle.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.label_StudyTimeTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_StudyTimeTitle.Dock = System.Windows.Forms.DockStyle.Left;
            this.label_StudyTimeTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label_StudyTimeTitle.Location = new System.Drawing.Point(0, 0);
            this.label_StudyTimeTitle.Name = "label_StudyTimeTitle";
            this.label_StudyTimeTitle.Size = new System.Drawing.Size(144, 24);
            this.label_StudyTimeTitle.TabIndex = 3;
            this.label_StudyTimeTitle.Text = EnglishTitle_StudyTime;
            this.label_StudyTimeTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PatientInformationControl
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.panel_StudyTime,
                                                                          this.panel_StudyDate,
                                                                          this.panel_PatientID,
                                                                          this.panel_PatientName,
                                                                          this.button_PatientInformationTitle});
            this.Name = "PatientInformationControl";
            this.Size = new System.Drawing.Size(352, 120);
            this.panel_PatientName.ResumeLayout(false);
            this.panel_PatientID.ResumeLayout(false);
            this.panel_StudyDate.ResumeLayout(false);
            this.panel_StudyTime.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The getter returns the same object that was last assigned, not a copy.
        /// </summary>
        public PatientInformation PatientData
        {
            set
            {
                patientInformation = value;
                // Each new patient brings the titles back to English, whatever language was chosen
                // before.
                showTitleLanguage = TitleLanguages.Initial;
                setControl();
            }
            get
            {
                return patientInformation;
            }
        }

        /// <summary>
        /// Returns the four titles in row order: index 0 name, 1 ID, 2 date, 3 time. Any language
        /// other than Japanese, including Initial, gives the English set.
        /// </summary>
        public static string[] ToStrings(TitleLanguages language)
        {
            string[] titles = new string[4];
            if(language == TitleLanguages.Japanese)
            {
                titles[0] = JapaneseTitle_PatientName;
                titles[1] = JapaneseTitle_PatientID;
                titles[2] = JapaneseTitle_StudyDate;
                titles[3] = JapaneseTitle_StudyTime;
            }
            else
            {
                titles[0] = EnglishTitle_PatientName;
                titles[1] = EnglishTitle_PatientID;
                titles[2] = EnglishTitle_StudyDate;
                titles[3] = EnglishTitle_StudyTime;
            }
            return titles;
        }

        /// <summary>
        /// Titles are set before values, and Refresh repaints right away so both show together.
        /// </summary>
        private void setControl()
        {
            switchTitleLanguage();
            patientInformationRefresh();
            this.Refresh();
        }

        private void patientInformationRefresh()
        {
            this.label_PatientName.Text = patientInformation.PatientName;
            this.label_PatientID.Text = patientInformation.PatientID;
            this.label_StudyDate.Text = patientInformation.StudyDate;
            this.label_StudyTime.Text = patientInformation.StudyTime;
        }

        private void switchTitleLanguage()
        {
            if (showTitleLanguage == TitleLanguages.Japanese)
            {
                label_PatientNameTitle.Text = JapaneseTitle_PatientName;
                label_PatientIDTitle.Text = JapaneseTitle_PatientID;
                label_StudyDateTitle.Text = JapaneseTitle_StudyDate;
                label_StudyTimeTitle.Text = JapaneseTitle_StudyTime;
            }
            else
            {
                label_PatientNameTitle.Text = EnglishTitle_PatientName;
                label_PatientIDTitle.Text = EnglishTitle_PatientID;
                label_StudyDateTitle.Text = EnglishTitle_StudyDate;
                label_StudyTimeTitle.Text = EnglishTitle_StudyTime;
            }
        }

        /// <summary>
        /// Cycle: Initial or English goes to Japanese, and Japanese goes to English. For example,
        /// two clicks from Initial give Japanese and then English.
        /// </summary>
        private void button_PatientInformationTitle_Click(object sender, System.EventArgs e)
        {
            if(showTitleLanguage == TitleLanguages.Japanese)showTitleLanguage = TitleLanguages.English;
            else showTitleLanguage = TitleLanguages.Japanese;
            // Only the titles are rewritten; the value labels keep their text.
            switchTitleLanguage();
            this.Refresh();
        }
    }
}
