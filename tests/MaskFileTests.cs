/*
 * Drives mask storage, row deletion, renaming and bitmap export by calling the panel's private
 * members by reflection instead of through dialogs or real drag events. Each test starts the form
 * with Panel.Start and enters a generated series. Most tests then use WithMask to put that image
 * and a square mask on display A. The save test works in a fresh temp folder and the bitmap test
 * in a temp .bmp file; each removes its file or folder after the form is disposed.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Analysis.Control;
using Analysis.Library;
using AnalysisApplication;
using Xunit;
using DataInformation = Analysis.Control.DataInformation;

namespace Analysis.Tests
{
	/// <summary>
	/// Save and load a mask, delete and rename rows, save a display as a bitmap, through the
	/// panel's own handlers; each dialog's result is given as a path to the step after it.
	/// </summary>
	public class MaskFileTests
	{
		/// <summary>A list row dropped on 画像削除 or マスク削除, as label_Delete_DragDrop gets it.</summary>
		static void DropOnDelete(AnalysisControl control, DataTypes type, int row)
		{
			// Set first because the drag data carries only the row number as text; the type of
			// list the row comes from is held in this field.
			Reflect.Set(control, "dropDataType", type);
			Reflect.Call(control, "label_Delete_DragDrop", control,
				new DragEventArgs(new DataObject(row.ToString()), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
		}

		/// <summary>
		/// The panel of form with a 3-slice 16x16 series and one mask, a square in the middle,
		/// both dropped on display A.
		/// </summary>
		static AnalysisControl WithMask(Form_Analysis form)
		{
			AnalysisControl control = Panel.Of(form);
			Analysis.Control.Analysis analysis = Panel.Analysis(control);
			Panel.Enter(control, Series.Make(3, 16, new CoordinateF(1, 1, 1), 1));
			// The mask shares the image's Parameter, so it gets the series header and slice names.
			analysis.AddMask(Series.Square(3, 16, 4, 4, 8), analysis.ImageData[0].Parameter);
			Panel.Drop(control, "pictureBox_A", DataTypes.ImageData, 0);
			Panel.Drop(control, "pictureBox_A", DataTypes.MaskData, 0);
			return control;
		}

		[Fact]
		public void SavedMaskLoadsBackWithItsVoxelsNameAndHeader()
		{
			// A random name keeps test runs from writing into each other's folders.
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			using (Form_Analysis form = Panel.Start())
			{
				AnalysisControl control = Panel.Of(form);
				Analysis.Control.Analysis analysis = Panel.Analysis(control);
				// The loaded header is compared below with the pixel size and slice step of this
				// series.
				Panel.Enter(control, Series.Make(3, 16, new CoordinateF(0.5f, 0.5f, 1), 2));
				D3MaskData original = Series.Square(3, 16, 4, 5, 3);
				analysis.AddMask(original, analysis.ImageData[0].Parameter);
				// The name and the unsaved flag give the save something to show: the row must read
				// UnChanged afterwards and the name must come back on load.
				analysis.MaskData[0].Name = "Liver";
				((MaskDataPack)analysis.MaskData[0].Data).IsSaved = false;

				// SaveMask's folder name for the file chosen in its dialog, folder/liver.mask.
				analysis.SaveMask(folder + "\\" + "liver", 0);
				// The list rows are read only after this rebuilds them from the data.
				Reflect.Call(control, "refreshMaskListInformation");
				ListView masks = Reflect.Get<ListView>(control, "listView_Mask");
				Assert.Equal("UnChanged", masks.Items[0].SubItems[5].Text);

				// Saving under folder\liver put the files into a liver subfolder, with liver.mask
				// inside it.
				string maskfile = Path.Combine(folder, "liver", "liver.mask");
				// Data file names follow the slice index, so 3 slices end at slice2.mdat, as the
				// slice1 name checked for index 1 below also shows.
				Assert.True(File.Exists(Path.GetDirectoryName(maskfile) + "\\slice2.mdat"), "the .mdat files are where loadMaskData reads them (MONO_IOMAP=all)");
				// Loading adds a row instead of replacing one: the original stays at index 0 and
				// the loaded mask is at index 1.
				analysis.LoadMask(maskfile);
				Reflect.Call(control, "refreshMaskListInformation");

				Assert.Equal(2, masks.Items.Count);
				DataInformation loaded = analysis.MaskData[1];
				Assert.Equal("Liver", loaded.Name);
				D3MaskData voxels = ((MaskDataPack)loaded.Data).Mask;
				Assert.Equal(3, voxels.D2MaskNumber);
				for (int s = 0; s < 3; s++)
					for (int i = 0; i < 16 * 16; i++)
						Assert.Equal(original[s][i] * 2, voxels[s][i]);
				HeaderInformation header = loaded.Parameter.Header;
				Assert.Equal(16, header.Data.MatrixSize);
				Assert.Equal(3, header.Data.SliceNumber);
				Assert.Equal(2, header.Data.SliceStep);
				Assert.Equal(new CoordinateF(0.5f, 0.5f, 1), header.Data.PixelSize);
				Assert.Equal("slice1", loaded.Parameter[1].FileName);
			}
			Directory.Delete(folder, true);
		}

		[Fact]
		public void DeletingAShownImageClearsItsDisplay()
		{
			using (Form_Analysis form = Panel.Start())
			{
				AnalysisControl control = Panel.Of(form);
				Panel.Enter(control, Series.Make(3, 16, new CoordinateF(1, 1, 1), 1));
				Panel.Drop(control, "pictureBox_A", DataTypes.ImageData, 0);
				// Row 0 is the only image, and it is also shown on display A, which must be left
				// with no image.
				DropOnDelete(control, DataTypes.ImageData, 0);
				Assert.Empty(Reflect.Get<ListView>(control, "listView_Image").Items);
				Assert.Null(Panel.Analysis(control)[(int)DisplayTypes.A].Image);
			}
		}

		[Fact]
		public void DeletingASavedMaskDropsItsRowAndLink()
		{
			using (Form_Analysis form = Panel.Start())
			{
				AnalysisControl control = WithMask(form);
				Analysis.Control.Analysis analysis = Panel.Analysis(control);
				// The mask still counts as saved because a new MaskDataPack starts saved. The
				// delete must also empty display A's link list.
				DropOnDelete(control, DataTypes.MaskData, 0);
				Assert.Empty(Reflect.Get<ListView>(control, "listView_Mask").Items);
				Assert.Equal(0, analysis[(int)DisplayTypes.A].LinkMaskList.Count);
			}
		}

		[Fact]
		public void RenamedMaskShowsInTheVolumeTabAndEscKeepsTheName()
		{
			using (Form_Analysis form = Panel.Start())
			{
				AnalysisControl control = WithMask(form);
				Analysis.Control.Analysis analysis = Panel.Analysis(control);
				ListView masks = Reflect.Get<ListView>(control, "listView_Mask");
				// The first call renames the mask. The second call has a null label, as cancelling
				// with Esc gives, and must leave Tumor in place.
				Reflect.Call(control, "listView_AfterLabelEdit", masks, new LabelEditEventArgs(0, "Tumor"));
				Reflect.Call(control, "listView_AfterLabelEdit", masks, new LabelEditEventArgs(0));
				Assert.Equal("Tumor", analysis.MaskData[0].Name);
				VolumeAnalysisControl volume = Reflect.Get<VolumeAnalysisControl>(control, "volumeAnalysisControl");
				// The volume tab's base list shows the new name, so the rename reached that tab
				// too.
				Assert.Equal("Tumor", Reflect.Get<ComboBox>(volume, "comboBox_Base").Items[0]);
			}
		}

		[Fact]
		public void DisplayBitmapHasTheBoxSizeAndTheOverlay()
		{
			string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bmp");
			using (Form_Analysis form = Panel.Start())
			{
				AnalysisControl control = WithMask(form);
				Analysis.Control.Analysis analysis = Panel.Analysis(control);
				// What menuItem_Click draws for ビットマップに保存, saved to the path its
				// SaveFileDialog would return.
				PictureBox box = Reflect.Get<PictureBox>(control, "pictureBox_A");
				AnalysisData data = analysis[(int)DisplayTypes.A];
				// A 24-bit bitmap the size of the picture box. The slice is stretched to fill it,
				// then the text and mask overlays are drawn on the same Graphics.
				Bitmap bitmap = new Bitmap(box.Size.Width, box.Size.Height, PixelFormat.Format24bppRgb);
				Graphics graphics = Graphics.FromImage(bitmap);
				graphics.DrawImage(data.Bitmap, 0, 0, box.Size.Width, box.Size.Height);
				// drawInformation takes the Graphics as an argument, so the overlay goes onto the
				// bitmap instead of the screen.
				Reflect.Call(control, "drawInformation", graphics, data);
				bitmap.Save(file, ImageFormat.Bmp);

				using (Bitmap saved = new Bitmap(file))
				{
					Assert.Equal(box.Size, saved.Size);
					Assert.Equal(PixelFormat.Format24bppRgb, saved.PixelFormat);
					// The linked mask's swatch beside "Entry Mask [ 1 ]", and the mask over the
					// black slice 0 in the middle of the display.
					Color swatch = saved.GetPixel(435, 15);
					// Compared as ARGB values, because Color equality also compares names, and a
					// pixel read back from the file has none.
					Assert.Equal(MaskColorTable.DeflautColors[1].ToArgb(), swatch.ToArgb());
					Color middle = saved.GetPixel(box.Width / 2, box.Height / 2);
					// Slice 0 is black, so a centre pixel that is not black can only come from the
					// mask overlay.
					Assert.NotEqual(Color.Black.ToArgb(), middle.ToArgb());
				}
			}
			// Deleted after the form and its bitmaps are disposed.
			File.Delete(file);
		}
	}
}
