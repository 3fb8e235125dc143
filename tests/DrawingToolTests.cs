using System;
using System.Windows.Forms;
using Analysis.Control;
using Analysis.Library;
using Xunit;

namespace Analysis.Tests
{
	/// <summary>
	/// The drawing tools and keys on display A, with a working mask, through the handlers that
	/// the picture box's mouse events and the form's KeyDown call. The series has 3 slices of
	/// 128x128, so a screen point is matrix point * box size / 128.
	/// </summary>
	public class DrawingToolTests : PanelTest
	{
		readonly PictureBox box;

		public DrawingToolTests() : base(3, 128)
		{
			box = Reflect.Get<PictureBox>(control, "pictureBox_A");
			newMask();
			Panel.Drop(control, "pictureBox_A", DataTypes.MaskData, 0);
			pick(0);
			Reflect.Call(control, "pictureBox_Click", box, EventArgs.Empty);
		}

		void tool(string radiobutton)
		{
			Reflect.Get<RadioButton>(control, radiobutton).Checked = true;
			Reflect.Call(control, "radioButton_Operation_Click", control, EventArgs.Empty);
		}

		/// <summary>The mouse event of a matrix point.</summary>
		MouseEventArgs at(MouseButtons button, int clicks, int x, int y)
		{
			return new MouseEventArgs(button, clicks, x * box.Width / 128, y * box.Height / 128, 0);
		}

		D2MaskData slice(int mask, int no)
		{
			return ((MaskDataPack)analysis.MaskData[mask].Data).Mask[no];
		}

		[Fact]
		public void BrushPaintsAndEraserClearsAlongTheDrag()
		{
			tool("radioButton_Brush");
			Reflect.Call(control, "OperationModeBrush_MouseDown", box, at(MouseButtons.Left, 1, 40, 64));
			Reflect.Call(control, "OperationModeBrush_MouseMove", box, at(MouseButtons.Left, 0, 80, 64));
			Reflect.Call(control, "OperationModeBrush_MouseUp", box, at(MouseButtons.Left, 1, 80, 64));
			// The medium brush has a radius of 30 screen pixels, about 7 matrix pixels.
			Assert.Equal(1, slice(0, 0)[64 * 128 + 40]);
			Assert.Equal(1, slice(0, 0)[64 * 128 + 80]);
			Assert.Equal(0, slice(0, 0)[64 * 128 + 60]);
			Assert.Equal(0, slice(0, 0)[20 * 128 + 40]);
			Assert.Equal("Changed", Reflect.Get<ListView>(control, "listView_Mask").Items[0].SubItems[5].Text);

			tool("radioButton_Eraser");
			Reflect.Call(control, "OperationModeEraser_MouseDown", box, at(MouseButtons.Left, 1, 40, 64));
			Reflect.Call(control, "OperationModeEraser_MouseUp", box, at(MouseButtons.Left, 1, 40, 64));
			Assert.Equal(0, slice(0, 0)[64 * 128 + 40]);
			Assert.Equal(1, slice(0, 0)[64 * 128 + 80]);
		}

		[Fact]
		public void PencilFillsTheTraceOnTheSecondClickAndLocksTheControlsMeanwhile()
		{
			tool("radioButton_Pencil");
			TabControl tabs = Reflect.Get<TabControl>(control, "tabControl_Information");
			Reflect.Call(control, "OperationModePencil_MouseDown", box, at(MouseButtons.Left, 1, 20, 20));
			Assert.False(tabs.Enabled);
			Reflect.Call(control, "OperationModePencil_MouseMove", box, at(MouseButtons.None, 0, 60, 20));
			Reflect.Call(control, "OperationModePencil_MouseMove", box, at(MouseButtons.None, 0, 60, 60));
			Reflect.Call(control, "OperationModePencil_MouseMove", box, at(MouseButtons.None, 0, 20, 60));
			Reflect.Call(control, "OperationModePencil_MouseDown", box, at(MouseButtons.Left, 1, 20, 60));
			Assert.True(tabs.Enabled);
			Assert.Equal(1, slice(0, 0)[40 * 128 + 40]);
			Assert.Equal(0, slice(0, 0)[80 * 128 + 40]);

			// A right click cancels an open trace.
			Reflect.Call(control, "OperationModePencil_MouseDown", box, at(MouseButtons.Left, 1, 80, 80));
			Reflect.Call(control, "OperationModePencil_MouseMove", box, at(MouseButtons.None, 0, 120, 80));
			Reflect.Call(control, "OperationModePencil_MouseMove", box, at(MouseButtons.None, 0, 120, 120));
			Reflect.Call(control, "OperationModePencil_MouseDown", box, at(MouseButtons.Right, 1, 120, 120));
			Assert.True(tabs.Enabled);
			Assert.Equal(0, slice(0, 0)[100 * 128 + 110]);
		}

		[Fact]
		public void RubberBandFillsThePinnedPolygonOnDoubleClick()
		{
			tool("radioButton_RubberBand");
			// The cursor moves to each corner and clicks there; the last edge follows the cursor.
			foreach (int[] corner in new[] { new[] { 20, 20 }, new[] { 60, 20 }, new[] { 60, 60 }, new[] { 20, 60 } })
			{
				Reflect.Call(control, "OperationModeRubberBand_MouseMove", box, at(MouseButtons.None, 0, corner[0], corner[1]));
				Reflect.Call(control, "OperationModeRubberBand_MouseDown", box, at(MouseButtons.Left, 1, corner[0], corner[1]));
			}
			Reflect.Call(control, "OperationModeRubberBand_DoubleClick", box, EventArgs.Empty);
			Assert.Equal(1, slice(0, 0)[40 * 128 + 40]);
			Assert.Equal(1, slice(0, 0)[58 * 128 + 22]);
			Assert.Equal(0, slice(0, 0)[70 * 128 + 40]);
		}

		[Fact]
		public void CtrlCopiesPastesAndDeletesTheCurrentSlice()
		{
			slice(0, 0)[5] = 1;
			newMask();
			Panel.Drop(control, "pictureBox_A", DataTypes.MaskData, 1);
			Reflect.Call(form, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.C));
			// The newest link, mask 1 (value 2), stands first.
			pick(0);
			slice(1, 0)[7] = 2;
			Reflect.Call(form, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.V));
			Assert.Equal(new byte[] { 2, 2 }, new[] { slice(1, 0)[5], slice(1, 0)[7] });
			// Both edits leave the mask unsaved, so that leaving the program asks about it.
			MaskDataPack pasted = (MaskDataPack)analysis.MaskData[1].Data;
			Assert.Equal("Changed", Reflect.Get<ListView>(control, "listView_Mask").Items[1].SubItems[5].Text);
			pasted.IsSaved = true;
			Reflect.Call(form, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.D));
			Assert.Equal(new byte[] { 0, 0, 1 }, new[] { slice(1, 0)[5], slice(1, 0)[7], slice(0, 0)[5] });
			Assert.False(pasted.IsSaved);
		}
	}
}
