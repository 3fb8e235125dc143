using Analysis.Control;
using DataInformation = Analysis.Control.DataInformation;
using Analysis.Library;
using Xunit;

namespace Analysis.Tests
{
	/// <summary>
	/// The native entry points that Analysis.Control calls, through the classes that call them.
	/// </summary>
	public class MaskProcessingTests
	{
		static DataInformation addImage(Analysis.Control.Analysis analysis, BaseData image)
		{
			Parameter parameter = new Parameter();
			parameter.Header = image.Information;
			return analysis.ImageData[analysis.AddImage(image, parameter)];
		}

		[Fact]
		public void AddMaskRecoloursToTheNextFreeValueAndMergeJoinsTheLinkedMasks()
		{
			Analysis.Control.Analysis analysis = new Analysis.Control.Analysis();
			DataInformation image = addImage(analysis, Series.Make(2, 8, new CoordinateF(1, 1, 1), 1));
			analysis.AddMask(Series.Square(2, 8, 0, 0, 2), image.Parameter);
			analysis.AddMask(Series.Square(2, 8, 1, 1, 2), image.Parameter);
			MaskDataPack second = (MaskDataPack)analysis.MaskData[1].Data;
			Assert.Equal(2, second.MaskValue);
			Assert.Equal(2, second.Mask[1][1 * 8 + 1]);

			AnalysisData display = analysis[0];
			display.EntryImage(image);
			display.LinkMask(analysis.MaskData[0]);
			display.LinkMask(analysis.MaskData[1]);
			analysis.MergeMask(display);
			MaskDataPack merged = (MaskDataPack)analysis.MaskData[2].Data;
			Assert.Equal(3, merged.MaskValue);
			Assert.False(merged.IsSaved);
			// The union of the two 2x2 squares, offset by one: 7 voxels per slice.
			int count = 0;
			for (int i = 0; i < 64; i++) if (merged.Mask[1][i] != 0) count++;
			Assert.Equal(7, count);
			Assert.Equal(3, merged.Mask[1][2 * 8 + 2]);

			// The slice pointers that the merge hands to the native code still reach the slices
			// after a collection.
			D3MaskData fresh = Series.Square(2, 8, 1, 1, 2);
			System.IntPtr[] heads = fresh.HeadPointer();
			System.GC.Collect();
			fresh[0][0] = 5;
			Assert.Equal(5, System.Runtime.InteropServices.Marshal.ReadByte(heads[0]));
		}

		[Fact]
		public void RefreshImageOverlaysTheNewestLinkedMaskInFront()
		{
			Analysis.Control.Analysis analysis = new Analysis.Control.Analysis();
			DataInformation image = addImage(analysis, Series.Make(2, 8, new CoordinateF(1, 1, 1), 1));
			analysis.AddMask(Series.Square(2, 8, 0, 0, 2), image.Parameter);
			analysis.AddMask(Series.Square(2, 8, 1, 1, 2), image.Parameter);
			AnalysisData display = analysis[0];
			display.EntryImage(image);
			display.LinkMask(analysis.MaskData[0]);
			display.LinkMask(analysis.MaskData[1]);
			display.RefreshImage();
			// (1,1) is in both: the newest link (value 2) wins; (0,0) only in the first.
			Assert.Equal(2, display.Mask[1 * 8 + 1]);
			Assert.Equal(1, display.Mask[0]);
			Assert.Equal(0, display.Mask[3 * 8 + 3]);
		}

		[Fact]
		public void MaskVolumeIsVoxelsTimesPixelAreaTimesSliceSpacing()
		{
			// Three slices of a 10x10 square, pixels 0.5 mm, slices 2 mm apart: 300 * 0.25 * 2 = 150 mm3.
			// The DICOM reader stores the step in pixel widths with Z = 0, the others in mm.
			BaseData[] headers = {
				Series.Make(3, 16, new CoordinateF(0.5f, 0.5f, 0), 4),
				Series.Make(3, 16, new CoordinateF(0.5f, 0.5f, 2), 2) };
			foreach (BaseData series in headers)
			{
				Analysis.Control.Analysis analysis = new Analysis.Control.Analysis();
				DataInformation image = addImage(analysis, series);
				analysis.AddMask(Series.Square(3, 16, 2, 2, 10), image.Parameter);
				double volume;
				analysis.GetMaskVolume(analysis.MaskData[0].Data.No, out volume);
				Assert.Equal(150.0, volume, 6);
			}
		}
	}
}
