/*
 * Lets the user pick a base mask, and optionally a comparison mask, from the Analysis object's
 * MaskData, then shows volumes obtained through Analysis.GetMaskVolume. The radio buttons set the
 * shared type field. setMeasurementControl reads it to enable or disable the comparison panels,
 * and button_Analysis_Click reads it to choose the calculation. The combo handlers store MaskData
 * entries by index into baseMask and comparisonMask. RefreshMask drops entries that are gone and
 * rebuilds both lists. Analysis must be assigned before RefreshMask, a combo selection or an
 * analysis click, because each of them dereferences it.
 */
#region Using ディレクティブ

using Analysis;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Analysis.Control
{
	/// <summary>
	/// Measures the volume of a base mask, or compares it with a second mask; the mode comes from
	/// the two radio buttons.
	/// </summary>
	public class VolumeAnalysisControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ImageList imageList_VolumeAnalysis;
		private System.Windows.Forms.Panel panel_Result;
		private System.Windows.Forms.Panel panel_Mask;
		private System.Windows.Forms.Label label_ComparisonTitle;
		private System.Windows.Forms.GroupBox groupBox_Result;
		private System.Windows.Forms.Label label_VolumeTitle;
		private System.Windows.Forms.Button button_Analysis;
		private System.Windows.Forms.Panel panel_AnalysisManipulation;
		private System.Windows.Forms.ComboBox comboBox_Comparison;
		private System.Windows.Forms.Label label_Base;
		private System.Windows.Forms.ComboBox comboBox_Base;
		private System.Windows.Forms.GroupBox groupBox_Measurement;
		private System.Windows.Forms.RadioButton radioButton_Volume;
		private System.Windows.Forms.RadioButton radioButton_Difference;
		private System.Windows.Forms.Panel panel_Comparison;
		private System.Windows.Forms.Label label_Volume;
		private System.Windows.Forms.Label label_VolumeComparison;
		private System.Windows.Forms.Label label_VolumeComparisonTitle;
		private System.Windows.Forms.Panel panel_ResultVolumeComparison;
		private System.Windows.Forms.Label label_Sign;
		private System.Windows.Forms.Label label_UnitVolumeComparison;
		private System.Windows.Forms.Label label_UnitVolume;
		private System.Windows.Forms.Label label_UnitPercent;
		private System.Windows.Forms.Label label_Percent;
		private System.ComponentModel.IContainer components;

		#region 解析
		/// <summary>
		/// Set only through the Analysis property, and none of the methods here check it for null
		/// before use.
		/// </summary>
		private Analysis analysis;
		#endregion

		#region 計測方法
		/// <summary>
		/// Shared mode: written by the constructor and radioButton_Measurement_Click, and read by
		/// setMeasurementControl and button_Analysis_Click.
		/// </summary>
		private MeasurementTypes type;
		#endregion

		#region マスクデータ

		/// <summary>
		/// Null until the user commits a combo selection, and reset to null by RefreshMask when the
		/// entry is no longer in MaskData.
		/// </summary>
		private DataInformation baseMask;
		private DataInformation comparisonMask;

		#endregion

		#region コンストラクタ

		public VolumeAnalysisControl()
		{
			InitializeComponent();
			// The button's icon is a blank placeholder.
			imageList_VolumeAnalysis.Images.Add(new Bitmap(imageList_VolumeAnalysis.ImageSize.Width, imageList_VolumeAnalysis.ImageSize.Height));

			analysis = null;

			baseMask = null;
			comparisonMask = null;

			// The designer checks radioButton_Volume, so type starts as BaseVolume and the
			// comparison panels start disabled.
			if (radioButton_Volume.Checked)
			{
				type = MeasurementTypes.BaseVolume;
			}
			else if (radioButton_Difference.Checked)
			{
				type = MeasurementTypes.VolumeComparison;
			}
			else
			{
				type = MeasurementTypes.None;
			}

			// Applied once here so the panel state matches the starting mode before the control is
			// first shown.
			setMeasurementControl();
		}

		#endregion

		#region プロパティ

		#region 解析
		public Analysis Analysis
		{
			get { return analysis; }
			set { analysis = value; }
		}
		#endregion

		#endregion

		#region ユーザ定義メソッド

		#region 画面初期化メソッド
		private void setMeasurementControl()
		{
			// None matches no case, so the panels keep their current Enabled state.
			switch(type)
			{
				case MeasurementTypes.BaseVolume:
					/*   体積計測の場合   */
					panel_Comparison.Enabled = false;
					panel_ResultVolumeComparison.Enabled = false;
					break;
				case MeasurementTypes.VolumeComparison:
					/*　　体積比較の場合　  */
					panel_Comparison.Enabled = true;
					panel_ResultVolumeComparison.Enabled = true;
					break;
			}
		}
		#endregion

		#region マスクコントロールの更新
		/// <summary>
		/// Analysis must be set first; the constructor leaves it null. Selections whose mask is no
		/// longer in MaskData are dropped before the lists are rebuilt.
		/// </summary>
		public void RefreshMask()
		{
			// Clearing the field here means a later analysis click shows "-" instead of measuring
			// a mask that is no longer listed.
			if(analysis.MaskData.Contains(baseMask)==false)
			{
				baseMask = null;
			}
			if(analysis.MaskData.Contains(comparisonMask)==false)
			{
				comparisonMask = null;
			}
			refreshMaskControl();
		}
		private void refreshMaskControl()
		{
			// Clearing Items also clears each combo's selection, so the second loop has to restore
			// it.
			comboBox_Base.Items.Clear();
			comboBox_Comparison.Items.Clear();
			DataInformation maskdata;
			// Both lists are filled in MaskData order, so a combo index is also an index into
			// MaskData, which the selection handlers rely on.
			for (int i = 0; i < analysis.MaskData.Count; i++)
			{
				maskdata = (DataInformation)analysis.MaskData[i];
				comboBox_Base.Items.Add(maskdata.Name);
				comboBox_Comparison.Items.Add(maskdata.Name);
			}
			for (int i = 0; i < analysis.MaskData.Count; i++)
			{
				maskdata = (DataInformation)analysis.MaskData[i];
				// A kept selection is found again by Data.No, not by reference.
				if (baseMask != null && baseMask.Data.No == maskdata.Data.No)
				{
					// Setting SelectedIndex from code does not raise SelectionChangeCommitted, so
					// the handlers do not run and the fields stay as they are.
					comboBox_Base.SelectedIndex = i;
				}
				if (comparisonMask != null && comparisonMask.Data.No == maskdata.Data.No)
				{
					comboBox_Comparison.SelectedIndex = i;
				}
			}
		}
		#endregion

		#endregion

		#region Designer.cs

		#region Disposeメソッド

		/// <summary> 
		/// 使用されているリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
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

		#endregion

		#region デザイン サポートに必要なメソッドです。

		#region InitializeComponentメソッド

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。コード エディタで
		/// このメソッドの内容を変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VolumeAnalysisControl));
			this.panel_Mask = new System.Windows.Forms.Panel();
			this.panel_Comparison = new System.Windows.Forms.Panel();
			this.label_ComparisonTitle = new System.Windows.Forms.Label();
			this.comboBox_Comparison = new System.Windows.Forms.ComboBox();
			this.label_Sign = new System.Windows.Forms.Label();
			this.comboBox_Base = new System.Windows.Forms.ComboBox();
			this.label_Base = new System.Windows.Forms.Label();
			this.imageList_VolumeAnalysis = new System.Windows.Forms.ImageList(this.components);
			this.panel_Result = new System.Windows.Forms.Panel();
			this.groupBox_Result = new System.Windows.Forms.GroupBox();
			this.label_UnitVolume = new System.Windows.Forms.Label();
			this.panel_ResultVolumeComparison = new System.Windows.Forms.Panel();
			this.label_UnitPercent = new System.Windows.Forms.Label();
			this.label_Percent = new System.Windows.Forms.Label();
			this.label_UnitVolumeComparison = new System.Windows.Forms.Label();
			this.label_VolumeComparisonTitle = new System.Windows.Forms.Label();
			this.label_VolumeComparison = new System.Windows.Forms.Label();
			this.label_Volume = new System.Windows.Forms.Label();
			this.label_VolumeTitle = new System.Windows.Forms.Label();
			this.button_Analysis = new System.Windows.Forms.Button();
			this.panel_AnalysisManipulation = new System.Windows.Forms.Panel();
			this.groupBox_Measurement = new System.Windows.Forms.GroupBox();
			this.radioButton_Difference = new System.Windows.Forms.RadioButton();
			this.radioButton_Volume = new System.Windows.Forms.RadioButton();
			this.panel_Mask.SuspendLayout();
			this.panel_Comparison.SuspendLayout();
			this.panel_Result.SuspendLayout();
			this.groupBox_Result.SuspendLayout();
			this.panel_ResultVolumeComparison.SuspendLayout();
			this.panel_AnalysisManipulation.SuspendLayout();
			this.groupBox_Measurement.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel_Mask
			// 
			this.panel_Mask.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel_Mask.Controls.Add(this.panel_Comparison);
			this.panel_Mask.Controls.Add(this.comboBox_Base);
			this.panel_Mask.Controls.Add(this.label_Base);
			this.panel_Mask.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel_Mask.Location = new System.Drawing.Point(0, 0);
			this.panel_Mask.Name = "panel_Mask";
			this.panel_Mask.Size = new System.Drawing.Size(304, 88);
			this.panel_Mask.TabIndex = 1;
			// 
			// panel_Comparison
			// 
			this.panel_Comparison.Controls.Add(this.label_ComparisonTitle);
			this.panel_Comparison.Controls.Add(this.comboBox_Comparison);
			this.panel_Comparison.Controls.Add(this.label_Sign);
			this.panel_Comparison.Location = new System.Drawing.Point(128, 0);
			this.panel_Comparison.Name = "panel_Comparison";
			this.panel_Comparison.Size = new System.Drawing.Size(176, 88);
			this.panel_Comparison.TabIndex = 4;
			// 
			// label_ComparisonTitle
			// 
			this.label_ComparisonTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_ComparisonTitle.Location = new System.Drawing.Point(48, 8);
			this.label_ComparisonTitle.Name = "label_ComparisonTitle";
			this.label_ComparisonTitle.Size = new System.Drawing.Size(120, 32);
			this.label_ComparisonTitle.TabIndex = 0;
			this.label_ComparisonTitle.Text = "比較マスク";
			this.label_ComparisonTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// comboBox_Comparison
			// 
			this.comboBox_Comparison.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Comparison.Location = new System.Drawing.Point(48, 48);
			this.comboBox_Comparison.Name = "comboBox_Comparison";
			this.comboBox_Comparison.Size = new System.Drawing.Size(121, 20);
			this.comboBox_Comparison.TabIndex = 1;
			this.comboBox_Comparison.SelectionChangeCommitted += new System.EventHandler(this.comboBox_Comparison_SelectionChangeCommitted);
			// 
			// label_Sign
			// 
			this.label_Sign.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_Sign.Location = new System.Drawing.Point(8, 24);
			this.label_Sign.Name = "label_Sign";
			this.label_Sign.Size = new System.Drawing.Size(32, 32);
			this.label_Sign.TabIndex = 3;
			this.label_Sign.Text = "-";
			this.label_Sign.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// comboBox_Base
			// 
			this.comboBox_Base.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Base.Location = new System.Drawing.Point(8, 48);
			this.comboBox_Base.Name = "comboBox_Base";
			this.comboBox_Base.Size = new System.Drawing.Size(121, 20);
			this.comboBox_Base.TabIndex = 2;
			this.comboBox_Base.SelectionChangeCommitted += new System.EventHandler(this.comboBox_Base_SelectionChangeCommitted);
			// 
			// label_Base
			// 
			this.label_Base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_Base.Location = new System.Drawing.Point(8, 8);
			this.label_Base.Name = "label_Base";
			this.label_Base.Size = new System.Drawing.Size(120, 32);
			this.label_Base.TabIndex = 0;
			this.label_Base.Text = "基準マスク";
			this.label_Base.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// imageList_VolumeAnalysis
			// 
			this.imageList_VolumeAnalysis.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList_VolumeAnalysis.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList_VolumeAnalysis.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_VolumeAnalysis.ImageStream")));
			this.imageList_VolumeAnalysis.TransparentColor = System.Drawing.Color.White;
			// 
			// panel_Result
			// 
			this.panel_Result.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel_Result.Controls.Add(this.groupBox_Result);
			this.panel_Result.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel_Result.Location = new System.Drawing.Point(540, 0);
			this.panel_Result.Name = "panel_Result";
			this.panel_Result.Size = new System.Drawing.Size(480, 88);
			this.panel_Result.TabIndex = 5;
			// 
			// groupBox_Result
			// 
			this.groupBox_Result.Controls.Add(this.label_UnitVolume);
			this.groupBox_Result.Controls.Add(this.panel_ResultVolumeComparison);
			this.groupBox_Result.Controls.Add(this.label_Volume);
			this.groupBox_Result.Controls.Add(this.label_VolumeTitle);
			this.groupBox_Result.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox_Result.Location = new System.Drawing.Point(8, 0);
			this.groupBox_Result.Name = "groupBox_Result";
			this.groupBox_Result.Size = new System.Drawing.Size(464, 80);
			this.groupBox_Result.TabIndex = 0;
			this.groupBox_Result.TabStop = false;
			this.groupBox_Result.Text = "計測結果";
			// 
			// label_UnitVolume
			// 
			this.label_UnitVolume.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_UnitVolume.Location = new System.Drawing.Point(216, 16);
			this.label_UnitVolume.Name = "label_UnitVolume";
			this.label_UnitVolume.Size = new System.Drawing.Size(88, 23);
			this.label_UnitVolume.TabIndex = 5;
			this.label_UnitVolume.Text = "㍉リットル [ml]";
			this.label_UnitVolume.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel_ResultVolumeComparison
			// 
			this.panel_ResultVolumeComparison.Controls.Add(this.label_UnitPercent);
			this.panel_ResultVolumeComparison.Controls.Add(this.label_Percent);
			this.panel_ResultVolumeComparison.Controls.Add(this.label_UnitVolumeComparison);
			this.panel_ResultVolumeComparison.Controls.Add(this.label_VolumeComparisonTitle);
			this.panel_ResultVolumeComparison.Controls.Add(this.label_VolumeComparison);
			this.panel_ResultVolumeComparison.Location = new System.Drawing.Point(8, 48);
			this.panel_ResultVolumeComparison.Name = "panel_ResultVolumeComparison";
			this.panel_ResultVolumeComparison.Size = new System.Drawing.Size(448, 24);
			this.panel_ResultVolumeComparison.TabIndex = 4;
			// 
			// label_UnitPercent
			// 
			this.label_UnitPercent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_UnitPercent.Location = new System.Drawing.Point(408, 0);
			this.label_UnitPercent.Name = "label_UnitPercent";
			this.label_UnitPercent.Size = new System.Drawing.Size(40, 23);
			this.label_UnitPercent.TabIndex = 6;
			this.label_UnitPercent.Text = "％";
			this.label_UnitPercent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_Percent
			// 
			this.label_Percent.BackColor = System.Drawing.SystemColors.Window;
			this.label_Percent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_Percent.Location = new System.Drawing.Point(304, 0);
			this.label_Percent.Name = "label_Percent";
			this.label_Percent.Size = new System.Drawing.Size(96, 23);
			this.label_Percent.TabIndex = 5;
			this.label_Percent.Text = "-";
			this.label_Percent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_UnitVolumeComparison
			// 
			this.label_UnitVolumeComparison.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_UnitVolumeComparison.Location = new System.Drawing.Point(208, 0);
			this.label_UnitVolumeComparison.Name = "label_UnitVolumeComparison";
			this.label_UnitVolumeComparison.Size = new System.Drawing.Size(88, 23);
			this.label_UnitVolumeComparison.TabIndex = 4;
			this.label_UnitVolumeComparison.Text = "㍉リットル [ml]";
			this.label_UnitVolumeComparison.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_VolumeComparisonTitle
			// 
			this.label_VolumeComparisonTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_VolumeComparisonTitle.Location = new System.Drawing.Point(0, 0);
			this.label_VolumeComparisonTitle.Name = "label_VolumeComparisonTitle";
			this.label_VolumeComparisonTitle.TabIndex = 2;
			this.label_VolumeComparisonTitle.Text = "比較";
			this.label_VolumeComparisonTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_VolumeComparison
			// 
			this.label_VolumeComparison.BackColor = System.Drawing.SystemColors.Window;
			this.label_VolumeComparison.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_VolumeComparison.Location = new System.Drawing.Point(104, 0);
			this.label_VolumeComparison.Name = "label_VolumeComparison";
			this.label_VolumeComparison.Size = new System.Drawing.Size(96, 23);
			this.label_VolumeComparison.TabIndex = 3;
			this.label_VolumeComparison.Text = "-";
			this.label_VolumeComparison.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_Volume
			// 
			this.label_Volume.BackColor = System.Drawing.SystemColors.Window;
			this.label_Volume.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_Volume.Location = new System.Drawing.Point(112, 16);
			this.label_Volume.Name = "label_Volume";
			this.label_Volume.Size = new System.Drawing.Size(96, 23);
			this.label_Volume.TabIndex = 1;
			this.label_Volume.Text = "-";
			this.label_Volume.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_VolumeTitle
			// 
			this.label_VolumeTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_VolumeTitle.Location = new System.Drawing.Point(8, 16);
			this.label_VolumeTitle.Name = "label_VolumeTitle";
			this.label_VolumeTitle.TabIndex = 0;
			this.label_VolumeTitle.Text = "体積";
			this.label_VolumeTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// button_Analysis
			// 
			this.button_Analysis.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.button_Analysis.ImageIndex = 0;
			this.button_Analysis.ImageList = this.imageList_VolumeAnalysis;
			this.button_Analysis.Location = new System.Drawing.Point(156, 8);
			this.button_Analysis.Name = "button_Analysis";
			this.button_Analysis.Size = new System.Drawing.Size(72, 72);
			this.button_Analysis.TabIndex = 3;
			this.button_Analysis.Text = "体積計測";
			this.button_Analysis.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.button_Analysis.Click += new System.EventHandler(this.button_Analysis_Click);
			// 
			// panel_AnalysisManipulation
			// 
			this.panel_AnalysisManipulation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel_AnalysisManipulation.Controls.Add(this.groupBox_Measurement);
			this.panel_AnalysisManipulation.Controls.Add(this.button_Analysis);
			this.panel_AnalysisManipulation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_AnalysisManipulation.Location = new System.Drawing.Point(304, 0);
			this.panel_AnalysisManipulation.Name = "panel_AnalysisManipulation";
			this.panel_AnalysisManipulation.Size = new System.Drawing.Size(236, 88);
			this.panel_AnalysisManipulation.TabIndex = 4;
			// 
			// groupBox_Measurement
			// 
			this.groupBox_Measurement.Controls.Add(this.radioButton_Difference);
			this.groupBox_Measurement.Controls.Add(this.radioButton_Volume);
			this.groupBox_Measurement.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox_Measurement.Location = new System.Drawing.Point(8, 0);
			this.groupBox_Measurement.Name = "groupBox_Measurement";
			this.groupBox_Measurement.Size = new System.Drawing.Size(144, 80);
			this.groupBox_Measurement.TabIndex = 4;
			this.groupBox_Measurement.TabStop = false;
			this.groupBox_Measurement.Text = "計測方法";
			// 
			// radioButton_Difference
			// 
			this.radioButton_Difference.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButton_Difference.Location = new System.Drawing.Point(8, 48);
			this.radioButton_Difference.Name = "radioButton_Difference";
			this.radioButton_Difference.Size = new System.Drawing.Size(128, 24);
			this.radioButton_Difference.TabIndex = 1;
			this.radioButton_Difference.Text = "体積比較";
			this.radioButton_Difference.Click += new System.EventHandler(this.radioButton_Measurement_Click);
			// 
			// radioButton_Volume
			// 
			this.radioButton_Volume.Checked = true;
			this.radioButton_Volume.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButton_Volume.Location = new System.Drawing.Point(8, 16);
			this.radioButton_Volume.Name = "radioButton_Volume";
			this.radioButton_Volume.Size = new System.Drawing.Size(128, 24);
			this.radioButton_Volume.TabIndex = 0;
			this.radioButton_Volume.TabStop = true;
			this.radioButton_Volume.Text = "基準マスク体積計測";
			this.radioButton_Volume.Click += new System.EventHandler(this.radioButton_Measurement_Click);
			// 
			// VolumeAnalysisControl
			// 
			this.Controls.Add(panel_AnalysisManipulation);
			this.Controls.Add(panel_Result);
			this.Controls.Add(panel_Mask);
			this.Name = "VolumeAnalysisControl";
			this.Size = new System.Drawing.Size(1020, 88);
			this.panel_Mask.ResumeLayout(false);
			this.panel_Comparison.ResumeLayout(false);
			this.panel_Result.ResumeLayout(false);
			this.groupBox_Result.ResumeLayout(false);
			this.panel_ResultVolumeComparison.ResumeLayout(false);
			this.panel_AnalysisManipulation.ResumeLayout(false);
			this.groupBox_Measurement.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#endregion

		#endregion

		#region イベントハンドラ

		private void radioButton_Measurement_Click(object sender, System.EventArgs e)
		{
			MeasurementTypes old_type;
			// Click is raised after the radio button has become checked, so these checks read the
			// newly chosen mode.
			if (radioButton_Volume.Checked)
			{
				old_type = MeasurementTypes.BaseVolume;
			}
			else if (radioButton_Difference.Checked)
			{
				old_type = MeasurementTypes.VolumeComparison;
			}
			else
			{
				old_type = MeasurementTypes.None;
			}
			// Returns when the mode is unchanged, so the panels are not reset.
			if (type == old_type)
			{
				return;
			}
			type = old_type;
			setMeasurementControl();
		}

		/// <summary>
		/// Writes its results only to the labels. In either mode, a missing base mask resets only
		/// label_Volume to "-".
		/// </summary>
		private void button_Analysis_Click(object sender, System.EventArgs e)
		{
			#region 体積計測の場合
			double voluem;
			if (type == MeasurementTypes.BaseVolume)
			{
				if (baseMask == null)
				{
					label_Volume.Text = "-";
					return;
				}
				analysis.GetMaskVolume(baseMask.Data.No, out voluem);
				// Dividing by 1000 gives the shown figure; for example 12345 is shown as "12.35".
				label_Volume.Text = (voluem / 1000).ToString("F2");
				return;
			}
			#endregion

			#region 体積比較の場合
			double base_volume, comparison_volume; float percent;
			// Reached only when type is not BaseVolume. For None neither block runs, and every
			// label keeps its previous text.
			if (type == MeasurementTypes.VolumeComparison)
			{
				if (baseMask == null)
				{
					label_Volume.Text = "-";
					return;
				}
				analysis.GetMaskVolume(baseMask.Data.No, out base_volume);
				// Without a comparison mask only the base volume is shown and the other two
				// results are reset to "-".
				if (comparisonMask == null)
				{
					label_Volume.Text = (base_volume / 1000).ToString("F2");
					label_VolumeComparison.Text = "-";
					label_Percent.Text = "-";
					return;
				}
				analysis.GetMaskVolume(comparisonMask.Data.No, out comparison_volume);
				// Positive when the comparison mask is smaller: base 2000 and comparison 1500 give
				// 25.00 %, with 0.50 shown as the difference. If base_volume is 0 the double
				// division gives infinity or NaN instead of throwing.
				percent = (float)((base_volume - comparison_volume) / base_volume) * 100;

				label_Volume.Text = (base_volume / 1000).ToString("F2");
				// With base 2000 and comparison 2500 this shows "-0.50" and the percent shows
				// "-25.00", so a larger comparison mask appears as a negative result.
				label_VolumeComparison.Text = ((base_volume - comparison_volume) / 1000).ToString("F2");
				label_Percent.Text = percent.ToString("F2");
			}

			#endregion

		}

		private void comboBox_Base_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			int index = comboBox_Base.SelectedIndex;
			// SelectedIndex is -1 when no item is chosen, and that value cannot index MaskData.
			if (index == -1)
			{
				return;
			}
			// The index maps straight into MaskData only while the items match the list built by
			// refreshMaskControl, so RefreshMask must be called after MaskData changes.
			baseMask = (DataInformation)analysis.MaskData[index];
		}

		private void comboBox_Comparison_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			int index = comboBox_Comparison.SelectedIndex;
			if (index == -1)
			{
				return;
			}
			// Uses the same index mapping as the base combo, because both lists are filled in
			// MaskData order.
			comparisonMask = (DataInformation)analysis.MaskData[index];
		}

		#endregion

		#region types

		/// <summary>
		/// 計測方法
		/// </summary>
		public enum MeasurementTypes
		{
			/// <summary>
			/// Reached only when neither radio button is checked.
			/// </summary>
			None,		//表示無し
			BaseVolume,		//基準マスクのみ
			VolumeComparison		//基準マスクと比較マスク
		}

		#endregion
	}
}
