/*
 * Builds a panel that ties one AnalysisData to one display control. The constructor lays out the
 * controls, keeps both references, then copies the data's linked masks and overlay flags into the
 * controls through RefreshAnalysisData. User actions go the other way: they write into the same
 * AnalysisData and call Refresh on the display. The merge button does no work itself; it only
 * raises OnTaskEvent with the data and TaskTypes.SynthesisMask for a subscriber to handle.
 */
using System;
using System.Windows.Forms;

namespace Analysis.Control
{
	/// <summary>
	/// The panel of one display: picks the working mask among the display's linked masks, turns
	/// the text overlay and the mask overlay on and off, and asks for the merge of the linked
	/// masks. The display redraws after each change.
	/// </summary>
	public class DisplayControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label_WorkingMask;
		private System.Windows.Forms.ComboBox comboBox_WorkingMask;
		private System.Windows.Forms.CheckBox checkBox_Information;
		private System.Windows.Forms.CheckBox checkBox_Mask;
		private System.Windows.Forms.Button button_SynthesisMask;

		/// <summary>
		/// Held by reference and written in place, so changes made here are seen by every other
		/// user of the same object.
		/// </summary>
		private AnalysisData analysisData;
		/// <summary>
		/// Used here only to call Refresh after a change.
		/// </summary>
		private System.Windows.Forms.Control display;

		/// <summary>
		/// 連結マスクの合成などの処理を依頼します。
		/// </summary>
		public event TaskEvent OnTaskEvent;

		public DisplayControl(AnalysisData analysisdata, System.Windows.Forms.Control display)
		{
			// Must run first, because RefreshAnalysisData writes into the combo box and check
			// boxes it creates.
			InitializeComponent();
			this.analysisData = analysisdata;
			this.display = display;
			this.RefreshAnalysisData();
		}

		/// <summary>
		/// 表示データを読み直して、コントロールに反映します。
		/// </summary>
		public void RefreshAnalysisData()
		{
			// Refilling from empty keeps combo item i equal to LinkMaskList[i], which the
			// selection handler relies on; if no linked mask equals WorkingMask, nothing ends up
			// selected.
			this.comboBox_WorkingMask.Items.Clear();
			for(int i=0;i<this.analysisData.LinkMaskList.Count;i++)
			{
				DataInformation mask = this.analysisData.LinkMaskList[i];
				this.comboBox_WorkingMask.Items.Add(mask.Name);
				if(mask == this.analysisData.WorkingMask)
				{
					this.comboBox_WorkingMask.SelectedIndex = i;
				}
			}
			this.checkBox_Information.Checked = this.analysisData.IsInformationVisible;
			this.checkBox_Mask.Checked = this.analysisData.IsMaskVisible;
		}

		private void InitializeComponent()
		{
			this.label_WorkingMask = new System.Windows.Forms.Label();
			this.comboBox_WorkingMask = new System.Windows.Forms.ComboBox();
			this.checkBox_Information = new System.Windows.Forms.CheckBox();
			this.checkBox_Mask = new System.Windows.Forms.CheckBox();
			this.button_SynthesisMask = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label_WorkingMask
			// 
			this.label_WorkingMask.Location = new System.Drawing.Point(8, 8);
			this.label_WorkingMask.Name = "label_WorkingMask";
			this.label_WorkingMask.Size = new System.Drawing.Size(136, 24);
			this.label_WorkingMask.Text = "作業マスク";
			this.label_WorkingMask.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBox_WorkingMask
			// 
			this.comboBox_WorkingMask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_WorkingMask.Location = new System.Drawing.Point(8, 32);
			this.comboBox_WorkingMask.Name = "comboBox_WorkingMask";
			this.comboBox_WorkingMask.Size = new System.Drawing.Size(200, 20);
			this.comboBox_WorkingMask.TabIndex = 0;
			this.comboBox_WorkingMask.SelectionChangeCommitted += new System.EventHandler(this.comboBox_WorkingMask_SelectionChangeCommitted);
			// 
			// checkBox_Information
			// 
			this.checkBox_Information.Location = new System.Drawing.Point(232, 8);
			this.checkBox_Information.Name = "checkBox_Information";
			this.checkBox_Information.Size = new System.Drawing.Size(160, 24);
			this.checkBox_Information.TabIndex = 1;
			this.checkBox_Information.Text = "情報表示";
			this.checkBox_Information.Click += new System.EventHandler(this.checkBox_Click);
			// 
			// checkBox_Mask
			// 
			this.checkBox_Mask.Location = new System.Drawing.Point(232, 32);
			this.checkBox_Mask.Name = "checkBox_Mask";
			this.checkBox_Mask.Size = new System.Drawing.Size(160, 24);
			this.checkBox_Mask.TabIndex = 2;
			this.checkBox_Mask.Text = "マスク表示";
			this.checkBox_Mask.Click += new System.EventHandler(this.checkBox_Click);
			// 
			// button_SynthesisMask
			// 
			this.button_SynthesisMask.Location = new System.Drawing.Point(416, 8);
			this.button_SynthesisMask.Name = "button_SynthesisMask";
			this.button_SynthesisMask.Size = new System.Drawing.Size(136, 32);
			this.button_SynthesisMask.TabIndex = 3;
			this.button_SynthesisMask.Text = "リンクマスク合成";
			this.button_SynthesisMask.Click += new System.EventHandler(this.button_SynthesisMask_Click);
			// 
			// DisplayControl
			// 
			this.Controls.Add(this.label_WorkingMask);
			this.Controls.Add(this.comboBox_WorkingMask);
			this.Controls.Add(this.checkBox_Information);
			this.Controls.Add(this.checkBox_Mask);
			this.Controls.Add(this.button_SynthesisMask);
			this.Name = "DisplayControl";
			this.Size = new System.Drawing.Size(1020, 88);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// SelectionChangeCommitted fires only on a user choice, not when RefreshAnalysisData sets
		/// SelectedIndex, so refilling never writes back into the data.
		/// </summary>
		private void comboBox_WorkingMask_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			int index = this.comboBox_WorkingMask.SelectedIndex;
			if(index == -1)
			{
				return;
			}
			// Passes the chosen mask's Data.No, not the list index.
			this.analysisData.SetCurrentWorkingMask(this.analysisData.LinkMaskList[index].Data.No);
			this.display.Refresh();
		}

		/// <summary>
		/// Both check boxes share this handler and copy both states each time; by the time Click
		/// fires, Checked already holds the new value.
		/// </summary>
		private void checkBox_Click(object sender, System.EventArgs e)
		{
			this.analysisData.IsInformationVisible = this.checkBox_Information.Checked;
			this.analysisData.IsMaskVisible = this.checkBox_Mask.Checked;
			this.display.Refresh();
		}

		private void button_SynthesisMask_Click(object sender, System.EventArgs e)
		{
			// With no subscriber the button does nothing.
			if(this.OnTaskEvent != null)
			{
				this.OnTaskEvent(this.analysisData, TaskTypes.SynthesisMask);
			}
		}
	}
}
