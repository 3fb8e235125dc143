/*
 * A Windows Forms user control that builds up a RotatingMatrix from button clicks and exposes it
 * through Data. Each of the ten rotation buttons shares one click handler, which turns the angle
 * in the numeric box into an AngleF, converts it with SetRot into a step matrix and passes it to
 * MatPro on the held matrix. Reset calls SetUnit on that same held matrix.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Analysis.Library
{
	/// <summary>
	/// RotatingMatrixControl の概要の説明です。
	/// </summary>
	public class RotatingMatrixControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox_RotatingMatrixTitle;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Button button_UL;
		private System.Windows.Forms.Button button_U;
		private System.Windows.Forms.Button button_UR;
		private System.Windows.Forms.Button button_L;
		private System.Windows.Forms.Button button_R;
		private System.Windows.Forms.Button button_BL;
		private System.Windows.Forms.Button button_B;
		private System.Windows.Forms.Button button_BR;
		private System.Windows.Forms.Button button_Clockwise;
		private System.Windows.Forms.Button button_Anticlockwise;
		private System.Windows.Forms.Button button_Reset;
		private System.Windows.Forms.NumericUpDown numericUpDown_Value;
		private System.Windows.Forms.Label label_ValueTitle;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Assigned only in the constructor and never replaced, so Data returns the same object for
		/// the control's lifetime.
		/// </summary>
		private RotatingMatrix matrix;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RotatingMatrixControl()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();

			matrix = new RotatingMatrix();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.components = new System.ComponentModel.Container();

			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RotatingMatrixControl));

			this.groupBox_RotatingMatrixTitle = new System.Windows.Forms.GroupBox();
			this.button_UL = new System.Windows.Forms.Button();
			this.button_U = new System.Windows.Forms.Button();
			this.button_UR = new System.Windows.Forms.Button();
			this.button_L = new System.Windows.Forms.Button();
			this.button_R = new System.Windows.Forms.Button();
			this.button_BL = new System.Windows.Forms.Button();
			this.button_B = new System.Windows.Forms.Button();
			this.button_BR = new System.Windows.Forms.Button();
			this.button_Clockwise = new System.Windows.Forms.Button();
			this.button_Anticlockwise = new System.Windows.Forms.Button();
			this.button_Reset = new System.Windows.Forms.Button();
			this.numericUpDown_Value = new System.Windows.Forms.NumericUpDown();
			this.label_ValueTitle = new System.Windows.Forms.Label();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.groupBox_RotatingMatrixTitle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Value)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox_RotatingMatrixTitle
			// 
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.label_ValueTitle);
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.numericUpDown_Value);
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.button_Reset);
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.button_Anticlockwise);
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.button_Clockwise);
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.button_BR);
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.button_B);
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.button_BL);
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.button_R);
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.button_L);
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.button_UR);
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.button_U);
			this.groupBox_RotatingMatrixTitle.Controls.Add(this.button_UL);
			this.groupBox_RotatingMatrixTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox_RotatingMatrixTitle.Location = new System.Drawing.Point(0, 0);
			this.groupBox_RotatingMatrixTitle.Name = "groupBox_RotatingMatrixTitle";
			this.groupBox_RotatingMatrixTitle.Size = new System.Drawing.Size(208, 272);
			this.groupBox_RotatingMatrixTitle.TabIndex = 1;
			this.groupBox_RotatingMatrixTitle.TabStop = false;
			this.groupBox_RotatingMatrixTitle.Text = "Rotate";
			// 
			// button_UL
			// 
			this.button_UL.ImageIndex = 7;
			this.button_UL.ImageList = this.imageList;
			this.button_UL.Location = new System.Drawing.Point(8, 24);
			this.button_UL.Name = "button_UL";
			this.button_UL.Size = new System.Drawing.Size(48, 48);
			this.button_UL.TabIndex = 1;
			this.button_UL.Click += new System.EventHandler(this.button_Arrow_Click);
			// 
			// button_U
			// 
			this.button_U.ImageIndex = 0;
			this.button_U.ImageList = this.imageList;
			this.button_U.Location = new System.Drawing.Point(80, 24);
			this.button_U.Name = "button_U";
			this.button_U.Size = new System.Drawing.Size(48, 48);
			this.button_U.TabIndex = 2;
			this.button_U.Click += new System.EventHandler(this.button_Arrow_Click);
			// 
			// button_UR
			// 
			this.button_UR.ImageIndex = 1;
			this.button_UR.ImageList = this.imageList;
			this.button_UR.Location = new System.Drawing.Point(152, 24);
			this.button_UR.Name = "button_UR";
			this.button_UR.Size = new System.Drawing.Size(48, 48);
			this.button_UR.TabIndex = 3;
			this.button_UR.Click += new System.EventHandler(this.button_Arrow_Click);
			// 
			// button_L
			// 
			this.button_L.ImageIndex = 6;
			this.button_L.ImageList = this.imageList;
			this.button_L.Location = new System.Drawing.Point(8, 88);
			this.button_L.Name = "button_L";
			this.button_L.Size = new System.Drawing.Size(48, 48);
			this.button_L.TabIndex = 4;
			this.button_L.Click += new System.EventHandler(this.button_Arrow_Click);
			// 
			// button_R
			// 
			this.button_R.ImageIndex = 2;
			this.button_R.ImageList = this.imageList;
			this.button_R.Location = new System.Drawing.Point(152, 88);
			this.button_R.Name = "button_R";
			this.button_R.Size = new System.Drawing.Size(48, 48);
			this.button_R.TabIndex = 5;
			this.button_R.Click += new System.EventHandler(this.button_Arrow_Click);
			// 
			// button_BL
			// 
			this.button_BL.ImageIndex = 5;
			this.button_BL.ImageList = this.imageList;
			this.button_BL.Location = new System.Drawing.Point(8, 152);
			this.button_BL.Name = "button_BL";
			this.button_BL.Size = new System.Drawing.Size(48, 48);
			this.button_BL.TabIndex = 6;
			this.button_BL.Click += new System.EventHandler(this.button_Arrow_Click);
			// 
			// button_B
			// 
			this.button_B.ImageIndex = 4;
			this.button_B.ImageList = this.imageList;
			this.button_B.Location = new System.Drawing.Point(80, 152);
			this.button_B.Name = "button_B";
			this.button_B.Size = new System.Drawing.Size(48, 48);
			this.button_B.TabIndex = 7;
			this.button_B.Click += new System.EventHandler(this.button_Arrow_Click);
			// 
			// button_BR
			// 
			this.button_BR.ImageIndex = 3;
			this.button_BR.ImageList = this.imageList;
			this.button_BR.Location = new System.Drawing.Point(152, 152);
			this.button_BR.Name = "button_BR";
			this.button_BR.Size = new System.Drawing.Size(48, 48);
			this.button_BR.TabIndex = 8;
			this.button_BR.Click += new System.EventHandler(this.button_Arrow_Click);
			// 
			// button_Clockwise
			// 
			this.button_Clockwise.ImageIndex = 9;
			this.button_Clockwise.ImageList = this.imageList;
			this.button_Clockwise.Location = new System.Drawing.Point(8, 216);
			this.button_Clockwise.Name = "button_Clockwise";
			this.button_Clockwise.Size = new System.Drawing.Size(48, 48);
			this.button_Clockwise.TabIndex = 9;
			this.button_Clockwise.Click += new System.EventHandler(this.button_Arrow_Click);
			// 
			// button_Anticlockwise
			// 
			this.button_Anticlockwise.ImageIndex = 8;
			this.button_Anticlockwise.ImageList = this.imageList;
			this.button_Anticlockwise.Location = new System.Drawing.Point(80, 216);
			this.button_Anticlockwise.Name = "button_Anticlockwise";
			this.button_Anticlockwise.Size = new System.Drawing.Size(48, 48);
			this.button_Anticlockwise.TabIndex = 10;
			this.button_Anticlockwise.Click += new System.EventHandler(this.button_Arrow_Click);
			// 
			// button_Reset
			// 
			this.button_Reset.ImageIndex = 10;
			this.button_Reset.ImageList = this.imageList;
			this.button_Reset.Location = new System.Drawing.Point(152, 216);
			this.button_Reset.Name = "button_Reset";
			this.button_Reset.Size = new System.Drawing.Size(48, 48);
			this.button_Reset.TabIndex = 11;
			this.button_Reset.Click += new System.EventHandler(this.button_Reset_Click);
			// 
			// numericUpDown_Value
			// 
			this.numericUpDown_Value.DecimalPlaces = 2;
			this.numericUpDown_Value.Location = new System.Drawing.Point(64, 112);
			this.numericUpDown_Value.Maximum = new System.Decimal(new int[] {
																				180, 0, 0, 0});
			this.numericUpDown_Value.Minimum = new System.Decimal(new int[] {
																				180, 
																				0, 
																				0, 
																				-2147483648});
			this.numericUpDown_Value.Name = "numericUpDown_Value";
			this.numericUpDown_Value.Size = new System.Drawing.Size(80, 22);
			this.numericUpDown_Value.TabIndex = 12;
			this.numericUpDown_Value.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label_ValueTitle
			// 
			this.label_ValueTitle.Location = new System.Drawing.Point(64, 88);
			this.label_ValueTitle.Name = "label_ValueTitle";
			this.label_ValueTitle.Size = new System.Drawing.Size(80, 23);
			this.label_ValueTitle.TabIndex = 13;
			this.label_ValueTitle.Text = "角度";
			this.label_ValueTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList.ImageSize = new System.Drawing.Size(48, 48);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.White;
			// 
			// RotatingMatrixControl
			// 
			this.Controls.Add(this.groupBox_RotatingMatrixTitle);
			this.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.Name = "RotatingMatrixControl";
			this.Size = new System.Drawing.Size(208, 272);
			this.groupBox_RotatingMatrixTitle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Value)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		public RotatingMatrix Data
		{
			get
			{
				return matrix;
			}
		}

		private void button_Arrow_Click(object sender, System.EventArgs e)
		{
			RotatingMatrix matrixData;
			AngleF angle;
			
			// The cast holds because this handler is wired only to Button Click events in
			// InitializeComponent.
			Button button = (Button)sender;
			angle = new AngleF();

			matrixData = new RotatingMatrix();

			// Read at click time; the designer limits it to -180 to 180 with two decimals. For
			// example, 30 on the upper-right button sets Alpha to 30 and Gamma to -30.
			float value = (float)numericUpDown_Value.Value;
			if (button == button_U)//上方向ボタンが押されたとき
			{
				angle.Alpha = value;
			}
			else if (button == button_UR)//右上
			{
				angle.Alpha = value;
				angle.Gamma = -value;
			}
			else if (button == button_R)//右
			{
				angle.Gamma = -value;
			}
			else if (button == button_BR)//右下
			{
				angle.Alpha = -value;
				angle.Gamma = -value;
			}
			else if (button == button_B)//真下
			{
				angle.Alpha = -value;
			}
			else if (button == button_BL)//左下
			{
				angle.Alpha = -value;
				angle.Gamma = value;
			}
			else if (button == button_L)//左
			{
				angle.Gamma = value;
			}
			else if (button == button_UL)//左上
			{
				angle.Alpha = value;
				angle.Gamma = value;
			}
			else if (button == button_Clockwise)//時計回り
			{ 
				angle.Beta = value;
			}
			else if (button == button_Anticlockwise)//反時計回り
			{ 
				angle.Beta = -value;
			}
			else return;
				
			// Reached only for the ten rotation buttons; any other sender returns before either
			// matrix is touched.
			matrixData.SetRot(angle);

			// Successive clicks are each passed to MatPro on the held matrix rather than replacing
			// it.
			matrix.MatPro(matrixData);
		}

		private void button_Reset_Click(object sender, System.EventArgs e)
		{
			// The numeric value is left unchanged.
			matrix.SetUnit();
		}
	}
}
