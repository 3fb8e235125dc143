using System;
using System.Drawing;
using System.Windows.Forms;
using Analysis.Control;
using Analysis.Library;
using Xunit;

namespace Analysis.Tests
{
	/// <summary>
	/// New mask, link to a display, working mask, clear links and merge, through the panel's
	/// own handlers. The series has 3 slices of 16x16; slice 0 is all 0.
	/// </summary>
	public class MaskJobTests : PanelTest
	{
		public MaskJobTests() : base(3, 16)
		{
		}

		[Fact]
		public void NewMaskAppearsInTheListWithTheNextFreeValue()
		{
			newMask();
			newMask();
			ListView masks = Reflect.Get<ListView>(control, "listView_Mask");
			Assert.Equal(2, masks.Items.Count);
			// slices, size, changed state; the swatch is MaskValue - 1.
			Assert.Equal(new[] { "3", "16", "UnChanged" }, new[] { masks.Items[1].SubItems[3].Text, masks.Items[1].SubItems[4].Text, masks.Items[1].SubItems[5].Text });
			Assert.Equal(1, masks.Items[1].ImageIndex);
		}

		[Fact]
		public void LinkedMaskIsDrawnInItsColourOverTheImage()
		{
			newMask()[0][5 * 16 + 5] = 1;
			Panel.Drop(control, "pictureBox_A", DataTypes.MaskData, 0);
			Assert.Equal("A", Reflect.Get<ListView>(control, "listView_Mask").Items[0].SubItems[2].Text);
			// Slice 0 is black; mask value 1 is blue at opacity 0.3: B = 0.3 * 255.
			Bitmap shown = analysis[0].Bitmap;
			Assert.Equal(Color.FromArgb(0, 0, 76), shown.GetPixel(5, 5));
			Assert.Equal(Color.FromArgb(0, 0, 0), shown.GetPixel(6, 5));

			// マスク表示 in the menu hides the masks of both displays, and both tabs show it.
			Panel.Drop(control, "pictureBox_B", DataTypes.ImageData, 0);
			Panel.Drop(control, "pictureBox_B", DataTypes.MaskData, 0);
			Reflect.Call(form, "menuItem_VisibleMask_Click", form, EventArgs.Empty);
			foreach (string display in new[] { "displayControl_A", "displayControl_B" })
				Assert.False(Reflect.Get<CheckBox>(Reflect.Get<DisplayControl>(control, display), "checkBox_Mask").Checked);
			Assert.Equal(Color.FromArgb(0, 0, 0), analysis[1].Bitmap.GetPixel(5, 5));
		}

		[Fact]
		public void WorkingMaskIsPickedAmongTheLinkedMasksAndClearedWithTheLinks()
		{
			newMask();
			newMask();
			Panel.Drop(control, "pictureBox_A", DataTypes.MaskData, 0);
			Panel.Drop(control, "pictureBox_A", DataTypes.MaskData, 1);
			DisplayControl display = Reflect.Get<DisplayControl>(control, "displayControl_A");
			// The newest link stands first.
			pick(1);
			Assert.Same(analysis.MaskData[0], analysis[0].WorkingMask);

			// マウス tool, context menu リンクマスククリア on picture box A.
			MenuItem clear = Reflect.Get<MenuItem>(control, "menuItem_ClearLinkMask");
			Reflect.Set(clear.GetContextMenu(), "src_control", Reflect.Get<PictureBox>(control, "pictureBox_A"));
			Reflect.Call(control, "menuItem_Click", clear, EventArgs.Empty);
			Assert.Equal(0, analysis[0].LinkMaskList.Count);
			Assert.Null(analysis[0].WorkingMask);
			Assert.Empty(Reflect.Get<ComboBox>(display, "comboBox_WorkingMask").Items);
		}

		[Fact]
		public void MergeMakesAChangedMaskOfEveryLinkedVoxel()
		{
			newMask()[1][0] = 1;
			newMask()[2][3] = 2;
			Panel.Drop(control, "pictureBox_A", DataTypes.MaskData, 0);
			Panel.Drop(control, "pictureBox_A", DataTypes.MaskData, 1);
			DisplayControl display = Reflect.Get<DisplayControl>(control, "displayControl_A");
			Reflect.Call(display, "button_SynthesisMask_Click", display, EventArgs.Empty);
			Assert.Equal(3, analysis.MaskData.Count);
			MaskDataPack merged = (MaskDataPack)analysis.MaskData[2].Data;
			Assert.False(merged.IsSaved);
			Assert.Equal(new byte[] { 3, 0, 0, 0 }, new[] { merged.Mask[1][0], merged.Mask[1][3], merged.Mask[2][0], merged.Mask[0][0] });
			Assert.Equal(3, merged.Mask[2][3]);
			Assert.Equal("Changed", Reflect.Get<ListView>(control, "listView_Mask").Items[2].SubItems[5].Text);
			Assert.Equal(3, Reflect.Get<ComboBox>(Reflect.Get<VolumeAnalysisControl>(control, "volumeAnalysisControl"), "comboBox_Base").Items.Count);
		}
	}
}
