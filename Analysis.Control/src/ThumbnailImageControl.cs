/*
 * A WinForms user control that keeps a caller-supplied list of thumbnail images and hooks a
 * picture box's Paint event to draw them. The list starts out null and is set from outside through
 * ThumbnailImage. On each paint, the handler returns early while the list is null or empty, and
 * otherwise passes the paint Graphics to drawThumbnailImage.
 */
#region Using ディレクティブ

using Analysis;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Analysis.Control
{
	public class ThumbnailImageControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox pictureBox;
		private System.ComponentModel.IContainer components;

		#region サイズ
		private System.Drawing.Size size;
		#endregion
		private System.Windows.Forms.ImageList imageList;

		#region サムネイル画像
		/// <summary>
		/// Null until ThumbnailImage is set; the setter stores the caller's list itself, so items
		/// the caller adds later are seen on the next paint.
		/// </summary>
		private ArrayList bitmaps;
		#endregion

		#region コンストラクタ

		public ThumbnailImageControl()
		{
			InitializeComponent();
		}

		#endregion

		#region プロパティ

		#region サムネイル画像
		public ArrayList ThumbnailImage
		{
			get { return bitmaps; }
			set { bitmaps = value; }
		}
		#endregion

		#endregion

		#region ILSliderControl.Designer.cs

		#region Disposeメソッド

		/// <summary> 
		/// 使用されているリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// components owns imageList, so disposing it releases the image list as well.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ThumbnailImageControl));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList.ImageSize = new System.Drawing.Size(190, 196);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// pictureBox
			// 
			pictureBox.Location = new System.Drawing.Point(256, 160);
			pictureBox.Name = "pictureBox";
			pictureBox.TabIndex = 0;
			pictureBox.TabStop = false;
			pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(pictureBox_Paint);
			// 
			// ThumbnailImageControl
			// 
			this.Controls.Add(pictureBox);
			this.Name = "ThumbnailImageControl";
			this.Size = new System.Drawing.Size(944, 512);
			this.ResumeLayout(false);

		}

		#endregion

		#endregion

		#region ユーザ定義メソッド

		private void drawThumbnailImage(Graphics g)
		{
		}

		#endregion

		#region イベントハンドラ

		#region pictureBox

		#region Paintイベント
		private void pictureBox_Paint(object sender, PaintEventArgs e)
		/*
		pictureBoxの描画確定後に実行される．
		画像を描画する．
		*/
		{
			// Checking null first lets the Count test run only on an assigned list.
			if (bitmaps == null || bitmaps.Count == 0)
			{
				return;
			}
			drawThumbnailImage(e.Graphics);
		}
		#endregion

		#endregion

		#endregion

		#endregion

	}
}
