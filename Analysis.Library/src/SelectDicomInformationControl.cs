/*
 * A WinForms user control that shows a DICOM information list with per-row check boxes, a
 * select-all box and OK and Cancel buttons. A caller sets DicomInformation to load rows, which
 * start fully checked, then reads SelectDicomInformation for the checked rows. The caller sets
 * Answer to learn which button was pressed. The list control reports check changes through a
 * delegate wired to nonCheckBoxAllSelect, which keeps the select-all box in step, while clicking
 * select-all checks every row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Analysis.Library
{
	/// <summary>
	/// SelectDicomInformationControl の概要の説明です。
	/// </summary>
	public class SelectDicomInformationControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private DICOMInformationListControl dicomInformationListControl;
		private System.Windows.Forms.Panel panel_UserOperation;
		private System.Windows.Forms.Panel panel_Answer;
		private System.Windows.Forms.Button button_Cancel;
		private System.Windows.Forms.Button button_OK;
		private System.Windows.Forms.CheckBox checkBox_AllSelect;
		private System.ComponentModel.Container components = null;

		public delegate void UserAnswer(DialogResult answer);

		private UserAnswer answer;
		private DICOMInformationList dicomInformation;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SelectDicomInformationControl()
		{
			// この呼び出しはデザイナ で必要です。
			InitializeComponent();

			// This runs after InitializeComponent because the list control does not exist before
			// then; plain assignment replaces any handler already set there.
			dicomInformationListControl.ChangeCheckBox = new DICOMInformationListControl.ChangeListCheckBoxEventHandler(nonCheckBoxAllSelect);
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.dicomInformationListControl = new DICOMInformationListControl();
			this.panel_UserOperation = new System.Windows.Forms.Panel();
			this.checkBox_AllSelect = new System.Windows.Forms.CheckBox();
			this.panel_Answer = new System.Windows.Forms.Panel();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.button_OK = new System.Windows.Forms.Button();
			this.panel_UserOperation.SuspendLayout();
			this.panel_Answer.SuspendLayout();
			this.SuspendLayout();
			// 
			// dicomInformationListControl
			// 
			this.dicomInformationListControl.BackColor = System.Drawing.SystemColors.Control;
			this.dicomInformationListControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dicomInformationListControl.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.dicomInformationListControl.Location = new System.Drawing.Point(0, 0);
			this.dicomInformationListControl.Name = "dicomInformationListControl";
			this.dicomInformationListControl.Size = new System.Drawing.Size(960, 616);
			this.dicomInformationListControl.TabIndex = 0;
			// 
			// panel_UserOperation
			// 
			this.panel_UserOperation.Controls.Add(this.checkBox_AllSelect);
			this.panel_UserOperation.Controls.Add(this.panel_Answer);
			this.panel_UserOperation.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel_UserOperation.Location = new System.Drawing.Point(0, 616);
			this.panel_UserOperation.Name = "panel_UserOperation";
			this.panel_UserOperation.Size = new System.Drawing.Size(960, 48);
			this.panel_UserOperation.TabIndex = 2;
			// 
			// checkBox_AllSelect
			// 
			this.checkBox_AllSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_AllSelect.Location = new System.Drawing.Point(8, 0);
			this.checkBox_AllSelect.Name = "checkBox_AllSelect";
			this.checkBox_AllSelect.Size = new System.Drawing.Size(104, 48);
			this.checkBox_AllSelect.TabIndex = 3;
			this.checkBox_AllSelect.Text = "すべて選択";
			this.checkBox_AllSelect.Click += new System.EventHandler(this.checkBox_AllSelect_Click);
			// 
			// panel_Answer
			// 
			this.panel_Answer.Controls.Add(this.button_Cancel);
			this.panel_Answer.Controls.Add(this.button_OK);
			this.panel_Answer.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel_Answer.Location = new System.Drawing.Point(696, 0);
			this.panel_Answer.Name = "panel_Answer";
			this.panel_Answer.Size = new System.Drawing.Size(264, 48);
			this.panel_Answer.TabIndex = 2;
			// 
			// button_Cancel
			// 
			this.button_Cancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Cancel.Location = new System.Drawing.Point(136, 8);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(112, 32);
			this.button_Cancel.TabIndex = 3;
			this.button_Cancel.Text = "Cancel";
			this.button_Cancel.Click += new System.EventHandler(this.button_Answer_Click);
			// 
			// button_OK
			// 
			this.button_OK.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_OK.Location = new System.Drawing.Point(16, 8);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(112, 32);
			this.button_OK.TabIndex = 2;
			this.button_OK.Text = "OK";
			this.button_OK.Click += new System.EventHandler(this.button_Answer_Click);
			// 
			// SelectDicomInformationControl
			// 
			this.Controls.Add(this.dicomInformationListControl);
			this.Controls.Add(this.panel_UserOperation);
			this.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.Name = "SelectDicomInformationControl";
			this.Size = new System.Drawing.Size(960, 664);
			this.panel_UserOperation.ResumeLayout(false);
			this.panel_Answer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// コールバック
		/// </summary>
		public UserAnswer Answer
		{
			// Write-only; a later assignment replaces the earlier callback rather than adding to
			// it.
			set { answer = value; }
		}
		
		public DICOMInformationList SelectDicomInformation
		{
			// Built from the current row checks on each read.
			get{ return dicomInformationListControl.GetCheckedDICOMInformationList(); }
		}

		public DICOMInformationList DicomInformation
		{
			set
			{ 
				// Stored first because setDicomInformation takes no arguments and reads this
				// field.
				dicomInformation = value;

				// The setter may run off the UI thread; Invoke waits until the list is loaded
				// there.
				if (InvokeRequired)
					Invoke(new MethodInvoker(setDicomInformation));
				else
					setDicomInformation();
			}
		}

		private void setDicomInformation()
		{
			// The rows are loaded before ListAllCheck runs, so the check-all covers the new list.
			dicomInformationListControl.DICOMDataList = dicomInformation;

			// A newly loaded list starts fully checked, with the select-all box matching.
			checkBox_AllSelect.Checked = true;
			dicomInformationListControl.ListAllCheck();
		}

		private void button_Answer_Click(object sender, System.EventArgs e)
		{
			// Without a callback, both buttons do nothing.
			if (answer == null) return;
			// Both buttons share this handler, so the result passed on is the clicked button's
			// DialogResult, OK or Cancel, as set in InitializeComponent.
			Button button = (Button)sender;
			answer(button.DialogResult);
		}

		private void checkBox_AllSelect_Click(object sender, System.EventArgs e)
		{
			// Unchecking select-all leaves the row checks as they are.
			if (checkBox_AllSelect.Checked) dicomInformationListControl.ListAllCheck();
		}

		private void nonCheckBoxAllSelect(DICOMInformationListControl.ListCheckBoxKindEventArgs e)
		{
			// Keeps select-all in step with the rows. Setting Checked in code raises no Click, so
			// ListAllCheck is not re-run.
			if (e == DICOMInformationListControl.ListCheckBoxKindEventArgs.AllChecked)
			{
				if (!checkBox_AllSelect.Checked) checkBox_AllSelect.Checked = true;
			}
			else
			{
				// Any report other than AllChecked clears select-all without touching the row
				// checks.
				checkBox_AllSelect.Checked = false;
			}
		}
	}
}
