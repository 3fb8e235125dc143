/*
 * A user control that shows a HeaderInformation through three child controls, one per record: data
 * and patient are docked at the top and tomography at the bottom. Whenever a header is supplied,
 * through either constructor or the Data setter, setControl hands each record to its child control
 * and repaints.
 */
using System.Windows.Forms;

namespace Analysis.Library {
	/// <summary>
	/// HeaderInformationControl の概要の説明です。
	/// </summary>
	public class HeaderInformationControl : System.Windows.Forms.UserControl {
		private DataInformationControl dataInformationControl;
		private PatientInformationControl patientInformationControl;
		private TomographyInformationControl tomographyInformationControl;
		private System.ComponentModel.Container components = null;
		private HeaderInformation headerInformation;

		public HeaderInformationControl() {
			// この呼び出しはデザイン時に必要です。
			InitializeComponent();

			// With no header given, an empty one is created, so each child control receives a
			// non-null record.
			headerInformation = new HeaderInformation();
			this.setControl();
		}

		public HeaderInformationControl(HeaderInformation headerinformation) {
			// この呼び出しはデザイン時に必要です。
			InitializeComponent();

			this.headerInformation = headerinformation;
			this.setControl();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing )
			{
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region デザイナで生成されたコード
		/// <summary>
		/// デザイナサポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.dataInformationControl = new DataInformationControl();
			this.patientInformationControl = new PatientInformationControl();
			this.tomographyInformationControl = new TomographyInformationControl();
			this.SuspendLayout();
			this.dataInformationControl.BackColor = System.Drawing.SystemColors.Control;
			this.dataInformationControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.dataInformationControl.Location = new System.Drawing.Point(0, 0);
			this.dataInformationControl.Name = "dataInformationControl";
			this.dataInformationControl.Size = new System.Drawing.Size(336, 168);
			this.dataInformationControl.TabIndex = 0;
			// 
			// patientInformationControl
			// 
			this.patientInformationControl.BackColor = System.Drawing.SystemColors.Control;
			this.patientInformationControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.patientInformationControl.Location = new System.Drawing.Point(0, 168);
			this.patientInformationControl.Name = "patientInformationControl";
			this.patientInformationControl.Size = new System.Drawing.Size(336, 120);
			this.patientInformationControl.TabIndex = 1;
			// 
			// tomographyInformationControl
			// 
			this.tomographyInformationControl.BackColor = System.Drawing.SystemColors.Control;
			this.tomographyInformationControl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tomographyInformationControl.Location = new System.Drawing.Point(0, 288);
			this.tomographyInformationControl.Name = "tomographyInformationControl";
			this.tomographyInformationControl.Size = new System.Drawing.Size(336, 144);
			this.tomographyInformationControl.TabIndex = 0;
			// 
			// HeaderInformationControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.tomographyInformationControl);
			this.Controls.Add(this.patientInformationControl);
			this.Controls.Add(this.dataInformationControl);
			this.Name = "HeaderInformationControl";
			this.Size = new System.Drawing.Size(336, 432);
			this.ResumeLayout(false);

		}
		#endregion
		#region public プロパティ(値)
		/// <summary>
		/// The getter returns the held header object itself. Setting a new header rebinds all three
		/// child controls at once.
		/// </summary>
		public HeaderInformation Data {
			get {
				return headerInformation;
			}
			set {
				this.headerInformation = value;
				this.setControl();
			}
		}
		#endregion
		#region private method
		private void setControl() {
			this.headerInformationRefresh();
			this.Refresh();
		}
		private void headerInformationRefresh() {
			// The child controls receive the header's record objects themselves, not copies.
			this.dataInformationControl.Data = headerInformation.Data;
			this.patientInformationControl.PatientData = headerInformation.Patient;
			this.tomographyInformationControl.TomographyData = headerInformation.Tomography;
		}
		#endregion
	}
}
