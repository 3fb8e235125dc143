using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Analysis.Control;
using Analysis.Library;
using AnalysisApplication;
using Xunit;

namespace Analysis.Tests
{
	/// <summary>
	/// Writes a CT series as files of the DICOM standard: Explicit VR Little Endian with the file
	/// meta header, 16-bit MONOCHROME2, RescaleIntercept -1024 (dcmdump reads them). Slice s
	/// (InstanceNumber s, from 1) has an 8x8 marker of 1976 in its top-left corner, a 16x16
	/// square of s * 100 at (24, 24) and -1024 elsewhere. The file names run against the
	/// instance numbers, so that the reader has to sort.
	/// </summary>
	static class DicomSeries
	{
		public const int Matrix = 64;
		public const string SeriesUID = "1.2.826.0.1.3680043.9.7777.2";

		public static string Folder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dicomload-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>Writes slices 1..count into folder and returns the path of the first file.</summary>
		public static string Write(string folder, int count)
		{
			string first = null;
			for (int s = 1; s <= count; s++)
			{
				string path = Path.Combine(folder, "IMG" + (count + 1 - s).ToString("D4") + ".dcm");
				File.WriteAllBytes(path, Slice(s));
				if (first == null) first = path;
			}
			return first;
		}

		public static byte[] Slice(int s)
		{
			string sop = "1.2.826.0.1.3680043.9.7777.3." + s;
			MemoryStream data = new MemoryStream();
			BinaryWriter w = new BinaryWriter(data);
			Text(w, 0x0008, 0x0008, "CS", @"ORIGINAL\PRIMARY\AXIAL");
			Text(w, 0x0008, 0x0016, "UI", "1.2.840.10008.5.1.4.1.1.2");
			Text(w, 0x0008, 0x0018, "UI", sop);
			Text(w, 0x0008, 0x0020, "DA", "20240315");
			Text(w, 0x0008, 0x0030, "TM", "101530");
			Text(w, 0x0008, 0x0060, "CS", "CT");
			Text(w, 0x0010, 0x0010, "PN", "YAMADA^TARO");
			Text(w, 0x0010, 0x0020, "LO", "PID0042");
			Text(w, 0x0018, 0x0050, "DS", "2.5");
			Text(w, 0x0018, 0x1100, "DS", "32");
			Text(w, 0x0020, 0x000D, "UI", "1.2.826.0.1.3680043.9.7777.1");
			Text(w, 0x0020, 0x000E, "UI", SeriesUID);
			Text(w, 0x0020, 0x0011, "IS", "3");
			Text(w, 0x0020, 0x0013, "IS", s.ToString());
			Text(w, 0x0020, 0x0032, "DS", @"-16\-16\" + ((s - 1) * 2.5).ToString(System.Globalization.CultureInfo.InvariantCulture));
			Text(w, 0x0020, 0x0037, "DS", @"1\0\0\0\1\0");
			US(w, 0x0028, 0x0002, 1);
			Text(w, 0x0028, 0x0004, "CS", "MONOCHROME2");
			US(w, 0x0028, 0x0010, Matrix);
			US(w, 0x0028, 0x0011, Matrix);
			Text(w, 0x0028, 0x0030, "DS", @"0.5\0.5");
			US(w, 0x0028, 0x0100, 16);
			US(w, 0x0028, 0x0101, 16);
			US(w, 0x0028, 0x0102, 15);
			US(w, 0x0028, 0x0103, 0);
			Text(w, 0x0028, 0x1052, "DS", "-1024");
			Text(w, 0x0028, 0x1053, "DS", "1");
			byte[] pixels = new byte[Matrix * Matrix * 2];
			for (int y = 0; y < Matrix; y++)
				for (int x = 0; x < Matrix; x++)
				{
					int value = 0;
					if (x < 8 && y < 8) value = 3000;
					else if (x >= 24 && x < 40 && y >= 24 && y < 40) value = 1024 + s * 100;
					pixels[(y * Matrix + x) * 2] = (byte)value;
					pixels[(y * Matrix + x) * 2 + 1] = (byte)(value >> 8);
				}
			Long(w, 0x7FE0, 0x0010, "OW", pixels);

			MemoryStream meta = new MemoryStream();
			BinaryWriter m = new BinaryWriter(meta);
			Long(m, 0x0002, 0x0001, "OB", new byte[] { 0, 1 });
			Text(m, 0x0002, 0x0002, "UI", "1.2.840.10008.5.1.4.1.1.2");
			Text(m, 0x0002, 0x0003, "UI", sop);
			Text(m, 0x0002, 0x0010, "UI", "1.2.840.10008.1.2.1");
			Text(m, 0x0002, 0x0012, "UI", "1.2.826.0.1.3680043.9.7777.9");

			MemoryStream file = new MemoryStream();
			BinaryWriter f = new BinaryWriter(file);
			f.Write(new byte[128]);
			f.Write(Encoding.ASCII.GetBytes("DICM"));
			Short(f, 0x0002, 0x0000, "UL", BitConverter.GetBytes((uint)meta.Length));
			f.Write(meta.ToArray());
			f.Write(data.ToArray());
			return file.ToArray();
		}

		/// <summary>A text value, padded to even length with NUL for UI and a space otherwise.</summary>
		static void Text(BinaryWriter w, int group, int element, string vr, string value)
		{
			if (value.Length % 2 != 0) value += vr == "UI" ? "\0" : " ";
			Short(w, group, element, vr, Encoding.ASCII.GetBytes(value));
		}

		static void US(BinaryWriter w, int group, int element, int value)
		{
			Short(w, group, element, "US", BitConverter.GetBytes((ushort)value));
		}

		/// <summary>Tag, VR and a 16-bit length.</summary>
		static void Short(BinaryWriter w, int group, int element, string vr, byte[] value)
		{
			w.Write((ushort)group);
			w.Write((ushort)element);
			w.Write(Encoding.ASCII.GetBytes(vr));
			w.Write((ushort)value.Length);
			w.Write(value);
		}

		/// <summary>Tag, VR, two reserved bytes and a 32-bit length (OB, OW).</summary>
		static void Long(BinaryWriter w, int group, int element, string vr, byte[] value)
		{
			w.Write((ushort)group);
			w.Write((ushort)element);
			w.Write(Encoding.ASCII.GetBytes(vr));
			w.Write((ushort)0);
			w.Write((uint)value.Length);
			w.Write(value);
		}
	}

	/// <summary>
	/// ファイル ▸ 画像を読み込む on a DICOM series, through the program's own objects.
	/// </summary>
	public class DicomLoadTests
	{
		/// <summary>
		/// What LoadImage does with the dialog's file name, and entryImage before its prompt for a
		/// new mask, which a test cannot answer.
		/// </summary>
		static void Load(AnalysisControl control, string path)
		{
			MultiSeriesDICOMImageFile file = new MultiSeriesDICOMImageFile(path);
			Assert.True(file.Read());
			Parameter parameter = new Parameter();
			parameter.Header = file.ImageBaseData.Information;
			DICOMInformationList list = file.DicomInformations[0];
			for (int i = 0; i < list.Count; i++)
				parameter.Add(new DataParameter(Path.GetFileName(((DICOMInformation)list[i]).FileName)));
			Panel.Analysis(control).AddImage(file.ImageBaseData, parameter);
			Reflect.Call(control, "refreshImageListInformation");
			control.Enabled = true;
		}

		static int Gray(AnalysisControl control, int x, int y)
		{
			return Panel.Analysis(control)[(int)DisplayTypes.A].Bitmap.GetPixel(x, y).R;
		}

		static void Mouse(AnalysisControl control, string handler, int x, int y)
		{
			Reflect.Call(control, "OperationModeMouse_" + handler, Reflect.Get<PictureBox>(control, "pictureBox_A"),
				new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		/// <summary>A click on picture box A with the マウス tool, in the order of WinForms' events.</summary>
		static void Select(AnalysisControl control)
		{
			Mouse(control, "MouseDown", 100, 100);
			Reflect.Call(control, "pictureBox_Click", Reflect.Get<PictureBox>(control, "pictureBox_A"), EventArgs.Empty);
			Mouse(control, "MouseUp", 100, 100);
			Assert.Equal(DisplayTypes.A, Reflect.Get<DisplayTypes>(control, "selectDisplay"));
		}

		[Fact]
		public void SeriesLoadsShowsOnAAndFollowsTheWindow()
		{
			string folder = DicomSeries.Folder();
			try
			{
				using (Form_Analysis form = Panel.Start())
				{
					AnalysisControl control = Panel.Of(form);
					Load(control, DicomSeries.Write(folder, 4));
					// The progress dialog gives the main window back when it closes.
					Assert.True(form.Enabled);
					Panel.Drop(control, "pictureBox_A", DataTypes.ImageData, 0);

					HeaderInformation header = ((ImageDataPack)Panel.Analysis(control).ImageData[0].Data).Image.Information;
					Assert.Equal(4, header.Data.SliceNumber);
					Assert.Equal(0.5f, header.Data.PixelSize.X);
					Assert.Equal("IMG0004.dcm", Panel.Analysis(control).ImageData[0].Parameter[0].FileName);
					ListViewItem row = Reflect.Get<ListView>(control, "listView_Image").Items[0];
					Assert.Equal(new[] { "A", "YAMADA^TARO", "PID0042", "CT", "64", "32.00" },
						new[] { row.SubItems[2].Text, row.SubItems[3].Text, row.SubItems[4].Text, row.SubItems[5].Text, row.SubItems[6].Text, row.SubItems[7].Text });

					// Slice 1 (square 100) in the full range -1024..1976: the marker is white at
					// the top left, the square grey, the ground black.
					Assert.Equal(255, Gray(control, 2, 2));
					Assert.Equal(0, Gray(control, 2, 61));
					Assert.Equal(255 * 1124 / 3000, Gray(control, 32, 32));

					// A drag of 1400 left and 188 down: WW 3001 - 2800, WL 476 - 376.
					Select(control);
					Mouse(control, "MouseDown", 1500, 100);
					Mouse(control, "MouseMove", 100, 288);
					Mouse(control, "MouseUp", 100, 288);
					Threshold window = Panel.Analysis(control)[(int)DisplayTypes.A].Threshold;
					Assert.Equal(new[] { 100, 201 }, new[] { window.WindowLevel, window.WindowWidth });
					Assert.Equal(255 * 100 / 200, Gray(control, 32, 32));
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void WheelWrapsFromTheFirstSliceToTheLast()
		{
			string folder = DicomSeries.Folder();
			try
			{
				using (Form_Analysis form = Panel.Start())
				{
					AnalysisControl control = Panel.Of(form);
					Load(control, DicomSeries.Write(folder, 4));
					Panel.Drop(control, "pictureBox_A", DataTypes.ImageData, 0);
					Select(control);
					Reflect.Call(control, "AnalysisControl_MouseWheel", control, new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
					Assert.Equal(3, Panel.Analysis(control)[(int)DisplayTypes.A].SliceNo);
					Assert.Equal(255 * 1424 / 3000, Gray(control, 32, 32));
					Reflect.Call(control, "AnalysisControl_MouseWheel", control, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
					Assert.Equal(0, Panel.Analysis(control)[(int)DisplayTypes.A].SliceNo);
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void DecimalStringsKeepTheirPointUnderACommaLocale()
		{
			string folder = DicomSeries.Folder();
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			try
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
				MultiSeriesDICOMImageFile file = new MultiSeriesDICOMImageFile(DicomSeries.Write(folder, 4));
				Assert.True(file.Read());
				Analysis.Library.DataInformation data = file.ImageBaseData.Information.Data;
				Assert.Equal(new[] { 0.5f, 0.5f }, new[] { data.PixelSize.X, data.PixelSize.Y });
				// The slice step is counted in pixels: 2.5 mm between positions over 0.5 mm.
				Assert.Equal(5, data.SliceStep);
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void FolderWithoutASeriesIsNotRead()
		{
			string folder = DicomSeries.Folder();
			try
			{
				// A text file and one DICOM slice: no series of two files or more.
				string path = Path.Combine(folder, "notes.txt");
				File.WriteAllText(path, "not a DICOM file");
				File.WriteAllBytes(Path.Combine(folder, "IMG0001.dcm"), DicomSeries.Slice(1));
				Assert.False(new MultiSeriesDICOMImageFile(path).Read());
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
