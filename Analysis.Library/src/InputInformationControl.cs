/*
 * User control for choosing matrix size, FOV, slice step, byte swap and slice order, which copies
 * these into an InputInformation only when OK is clicked. Until then InputData returns the
 * InputInformation defaults, which can differ from the controls: the combo box starts at 256*256
 * while the data starts at Size512. Cancel has no handler, so it leaves the data as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Analysis.Library
{
	/// <summary>
	/// InputInformationControl の概要の説明です。
	/// </summary>
	public class InputInformationControl : UserControl
	{
		public InputInformationControl()
		{
			// InitializeComponent creates the controls, so it must run before SelectedIndex is
			// set.
			InitializeComponent();

			comboBox_Matrixsize		.SelectedIndex	= 0;
			this.data				= new InputInformation();
		}


		private System.Windows.Forms.Label label_Matrixsize;
		private System.Windows.Forms.ComboBox comboBox_Matrixsize;
		private System.Windows.Forms.GroupBox groupBox_DataOrder;
		private System.Windows.Forms.GroupBox groupBox_Swap;
		private System.Windows.Forms.RadioButton radioButton_SwapOff;
		private System.Windows.Forms.Label label_Fov;
		private System.Windows.Forms.Label label_SliceStep;
		private System.Windows.Forms.NumericUpDown numericUpDown_Fov;
		private System.Windows.Forms.NumericUpDown numericUpDown_SliceStep;
		private System.Windows.Forms.RadioButton radioButton_SwapOn;
		private System.Windows.Forms.RadioButton radioButton_Head;
		private System.Windows.Forms.RadioButton radioButton_Feet;
		private System.Windows.Forms.Panel panel_Ans;
		private System.Windows.Forms.GroupBox groupBox_Image;
		private System.Windows.Forms.Button button_OK;
		private System.Windows.Forms.Button button_Cancel;
		private System.Windows.Forms.Panel panel_InputInformation;

		private InputInformation data;

		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region コンポーネント デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.panel_Ans = new System.Windows.Forms.Panel();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.button_OK = new System.Windows.Forms.Button();
			this.panel_InputInformation = new System.Windows.Forms.Panel();
			this.groupBox_Swap = new System.Windows.Forms.GroupBox();
			this.radioButton_SwapOn = new System.Windows.Forms.RadioButton();
			this.radioButton_SwapOff = new System.Windows.Forms.RadioButton();
			this.groupBox_DataOrder = new System.Windows.Forms.GroupBox();
			this.radioButton_Feet = new System.Windows.Forms.RadioButton();
			this.radioButton_Head = new System.Windows.Forms.RadioButton();
			this.groupBox_Image = new System.Windows.Forms.GroupBox();
			this.numericUpDown_SliceStep = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown_Fov = new System.Windows.Forms.NumericUpDown();
			this.label_SliceStep = new System.Windows.Forms.Label();
			this.label_Fov = new System.Windows.Forms.Label();
			this.label_Matrixsize = new System.Windows.Forms.Label();
			this.comboBox_Matrixsize = new System.Windows.Forms.ComboBox();
			this.panel_Ans.SuspendLayout();
			this.panel_InputInformation.SuspendLayout();
			this.groupBox_Swap.SuspendLayout();
			this.groupBox_DataOrder.SuspendLayout();
			this.groupBox_Image.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_SliceStep)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Fov)).BeginInit();
			this.SuspendLayout();
			// 
			// panel_Ans
			// 
			this.panel_Ans.Controls.Add(this.button_Cancel);
			this.panel_Ans.Controls.Add(this.button_OK);
			this.panel_Ans.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel_Ans.Location = new System.Drawing.Point( 0, 168 );
			this.panel_Ans.Name = "panel_Ans";
			this.panel_Ans.Size = new System.Drawing.Size( 392, 48 );
			this.panel_Ans.TabIndex = 5;
			// 
			// button_Cancel
			// 
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_Cancel.Location = new System.Drawing.Point( 208, 8 );
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size( 144, 32 );
			this.button_Cancel.TabIndex = 1;
			this.button_Cancel.Text = "Cancel";
			// 
			// button_OK
			// 
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_OK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_OK.Location = new System.Drawing.Point( 40, 8 );
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size( 144, 32 );
			this.button_OK.TabIndex = 0;
			this.button_OK.Text = "OK";
			this.button_OK.Click += new System.EventHandler( this.button_OK_Click );
			// 
			// panel_InputInformation
			// 
			this.panel_InputInformation.Controls.Add(this.groupBox_Swap);
			this.panel_InputInformation.Controls.Add(this.groupBox_DataOrder);
			this.panel_InputInformation.Controls.Add(this.groupBox_Image);
			this.panel_InputInformation.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_InputInformation.Location = new System.Drawing.Point( 0, 0 );
			this.panel_InputInformation.Name = "panel_InputInformation";
			this.panel_InputInformation.Size = new System.Drawing.Size( 392, 168 );
			this.panel_InputInformation.TabIndex = 6;
			// 
			// groupBox_Swap
			// 
			this.groupBox_Swap.Controls.Add(this.radioButton_SwapOn);
			this.groupBox_Swap.Controls.Add(this.radioButton_SwapOff);
			this.groupBox_Swap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox_Swap.Location = new System.Drawing.Point( 248, 8 );
			this.groupBox_Swap.Name = "groupBox_Swap";
			this.groupBox_Swap.Size = new System.Drawing.Size( 128, 56 );
			this.groupBox_Swap.TabIndex = 7;
			this.groupBox_Swap.TabStop = false;
			this.groupBox_Swap.Text = "スワップ";
			// 
			// radioButton_SwapOn
			// 
			this.radioButton_SwapOn.Location = new System.Drawing.Point( 72, 16 );
			this.radioButton_SwapOn.Name = "radioButton_SwapOn";
			this.radioButton_SwapOn.Size = new System.Drawing.Size( 48, 32 );
			this.radioButton_SwapOn.TabIndex = 1;
			this.radioButton_SwapOn.Text = "有り";
			// 
			// radioButton_SwapOff
			// 
			this.radioButton_SwapOff.Checked = true;
			this.radioButton_SwapOff.Location = new System.Drawing.Point( 8, 16 );
			this.radioButton_SwapOff.Name = "radioButton_SwapOff";
			this.radioButton_SwapOff.Size = new System.Drawing.Size( 56, 32 );
			this.radioButton_SwapOff.TabIndex = 0;
			this.radioButton_SwapOff.TabStop = true;
			this.radioButton_SwapOff.Text = "無し";
			// 
			// groupBox_DataOrder
			// 
			this.groupBox_DataOrder.Controls.Add(this.radioButton_Feet);
			this.groupBox_DataOrder.Controls.Add(this.radioButton_Head);
			this.groupBox_DataOrder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox_DataOrder.Location = new System.Drawing.Point( 248, 72 );
			this.groupBox_DataOrder.Name = "groupBox_DataOrder";
			this.groupBox_DataOrder.Size = new System.Drawing.Size( 128, 96 );
			this.groupBox_DataOrder.TabIndex = 6;
			this.groupBox_DataOrder.TabStop = false;
			this.groupBox_DataOrder.Text = "データの並び";
			// 
			// radioButton_Feet
			// 
			this.radioButton_Feet.Location = new System.Drawing.Point( 8, 56 );
			this.radioButton_Feet.Name = "radioButton_Feet";
			this.radioButton_Feet.Size = new System.Drawing.Size( 104, 32 );
			this.radioButton_Feet.TabIndex = 2;
			this.radioButton_Feet.Text = "Feet　→　Head";
			// 
			// radioButton_Head
			// 
			this.radioButton_Head.Checked = true;
			this.radioButton_Head.Location = new System.Drawing.Point( 8, 16 );
			this.radioButton_Head.Name = "radioButton_Head";
			this.radioButton_Head.Size = new System.Drawing.Size( 104, 32 );
			this.radioButton_Head.TabIndex = 1;
			this.radioButton_Head.TabStop = true;
			this.radioButton_Head.Text = "Head　→　Feet";
			// 
			// groupBox_Image
			// 
			this.groupBox_Image.Controls.Add(this.numericUpDown_SliceStep);
			this.groupBox_Image.Controls.Add(this.numericUpDown_Fov);
			this.groupBox_Image.Controls.Add(this.label_SliceStep);
			this.groupBox_Image.Controls.Add(this.label_Fov);
			this.groupBox_Image.Controls.Add(this.label_Matrixsize);
			this.groupBox_Image.Controls.Add(this.comboBox_Matrixsize);
			this.groupBox_Image.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox_Image.Location = new System.Drawing.Point( 8, 8 );
			this.groupBox_Image.Name = "groupBox_Image";
			this.groupBox_Image.Size = new System.Drawing.Size( 232, 160 );
			this.groupBox_Image.TabIndex = 5;
			this.groupBox_Image.TabStop = false;
			this.groupBox_Image.Text = "画像情報";
			// 
			// numericUpDown_SliceStep
			// 
			this.numericUpDown_SliceStep.DecimalPlaces = 2;
			this.numericUpDown_SliceStep.Location = new System.Drawing.Point( 104, 120 );
			this.numericUpDown_SliceStep.Maximum = new System.Decimal( new int[] {
																					 10000,
																					 0,
																					 0,
																					 0} );
			this.numericUpDown_SliceStep.Name = "numericUpDown_SliceStep";
			this.numericUpDown_SliceStep.TabIndex = 7;
			this.numericUpDown_SliceStep.Value = new System.Decimal( new int[] {
																				   15,
																				   0,
																				   0,
																				   65536} );
			// 
			// numericUpDown_Fov
			// 
			this.numericUpDown_Fov.DecimalPlaces = 2;
			this.numericUpDown_Fov.Location = new System.Drawing.Point( 104, 72 );
			this.numericUpDown_Fov.Maximum = new System.Decimal( new int[] {
																			   10000,
																			   0,
																			   0,
																			   0} );
			this.numericUpDown_Fov.Name = "numericUpDown_Fov";
			this.numericUpDown_Fov.TabIndex = 6;
			this.numericUpDown_Fov.Value = new System.Decimal( new int[] {
																			 240,
																			 0,
																			 0,
																			 0} );
			// 
			// label_SliceStep
			// 
			this.label_SliceStep.BackColor = System.Drawing.SystemColors.Control;
			this.label_SliceStep.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_SliceStep.Location = new System.Drawing.Point( 8, 112 );
			this.label_SliceStep.Name = "label_SliceStep";
			this.label_SliceStep.Size = new System.Drawing.Size( 88, 40 );
			this.label_SliceStep.TabIndex = 5;
			this.label_SliceStep.Text = "スライス間隔";
			this.label_SliceStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_Fov
			// 
			this.label_Fov.BackColor = System.Drawing.SystemColors.Control;
			this.label_Fov.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_Fov.Location = new System.Drawing.Point( 8, 64 );
			this.label_Fov.Name = "label_Fov";
			this.label_Fov.Size = new System.Drawing.Size( 88, 40 );
			this.label_Fov.TabIndex = 4;
			this.label_Fov.Text = "FOV";
			this.label_Fov.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_Matrixsize
			// 
			this.label_Matrixsize.BackColor = System.Drawing.SystemColors.Control;
			this.label_Matrixsize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_Matrixsize.Location = new System.Drawing.Point( 8, 16 );
			this.label_Matrixsize.Name = "label_Matrixsize";
			this.label_Matrixsize.Size = new System.Drawing.Size( 88, 40 );
			this.label_Matrixsize.TabIndex = 3;
			this.label_Matrixsize.Text = "マトリックスサイズ";
			this.label_Matrixsize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBox_Matrixsize
			// 
			this.comboBox_Matrixsize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Matrixsize.Items.AddRange( new object[] {
																	  "256*256",
																	  "512*512"} );
			this.comboBox_Matrixsize.Location = new System.Drawing.Point( 104, 24 );
			this.comboBox_Matrixsize.Name = "comboBox_Matrixsize";
			this.comboBox_Matrixsize.Size = new System.Drawing.Size( 121, 20 );
			this.comboBox_Matrixsize.TabIndex = 2;
			// 
			// InputInformationControl
			// 
			this.Controls.Add(this.panel_InputInformation);
			this.Controls.Add(this.panel_Ans);
			this.Name = "InputInformationControl";
			this.Size = new System.Drawing.Size( 392, 216 );
			this.panel_Ans.ResumeLayout( false );
			this.panel_InputInformation.ResumeLayout( false );
			this.groupBox_Swap.ResumeLayout( false );
			this.groupBox_DataOrder.ResumeLayout( false );
			this.groupBox_Image.ResumeLayout( false );
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_SliceStep)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Fov)).EndInit();
			this.ResumeLayout( false );

		}
		#endregion


		// データを得る
		public InputInformation InputData
		{
			// Returns the same instance every time; each OK click changes its values in place.
			get
			{
				return data;
			}
		}

		// Swapの有無を得る
		public bool CheckedSwap
		{
			get
			{
				// Reads the radio button directly, so it can differ from InputData.Swap until OK
				// is clicked.
				return radioButton_SwapOn.Checked;
			}

			set
			{
				// Checking one radio button in a group box unchecks the other, so only the target
				// button needs to be set.
				if ( radioButton_SwapOn.Checked == value )
				{
					return;
				}

				if ( value )
				{
					radioButton_SwapOn.Checked = true;
				}
				else
				{
					radioButton_SwapOff.Checked = true;
				}
			}
		}

		// OKボタンを押したときの処理
		private void button_OK_Click( object sender, System.EventArgs e )
		{
			//マトリックスサイズ
			if ( comboBox_Matrixsize.SelectedIndex == 0 )
			{
				// Index 0 is the "256*256" item; any other index maps to 512.
				data.DataSize = InputInformation.DataSizes.Size256;
			}
			else
			{
				data.DataSize = InputInformation.DataSizes.Size512;
			}

			//FOV
			data.FOV = (double)(decimal)numericUpDown_Fov.Value;

			//スライス間隔
			data.SliceStep = (double)(decimal)numericUpDown_SliceStep.Value;

			//スワップ
			if ( radioButton_SwapOff.Checked )
			{
				// Only the Off button is tested; if neither button is checked, On is stored.
				data.Swap = InputInformation.Swaps.Off;
			}
			else
			{
				data.Swap = InputInformation.Swaps.On;
			}
			//データの並び
			if ( radioButton_Head.Checked == true )
			{
				// Likewise, FeetToHead is stored whenever the Head button is not checked.
				data.DataOrder = InputInformation.DataOrders.HeadToFeet;
			}
			else
			{
				data.DataOrder = InputInformation.DataOrders.FeetToHead;
			}
		}
	}
}
