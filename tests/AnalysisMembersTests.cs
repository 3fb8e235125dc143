/*
 * Checks the analysis library's filters, histograms, contour interpolation, centre and mask
 * routines against small hand-built inputs whose results can be traced by hand. Flat images are
 * indexed as x + y * width. SquareContour builds the outline shared by the contour test. Filled
 * presets the filter outputs to -1, so any pixel a filter leaves unwritten fails the check.
 */
using System.Collections;
using System.Drawing;
using Analysis.Library;
using Xunit;

namespace Analysis.Tests
{
	public class AnalysisMembersTests
	{
		// Closed 4-connected outline of the square with corners (2,2) and (6,6).
		private static Point[] SquareContour(short[] index)
		{
			ArrayList list = new ArrayList();
			Point[] vertices = { new Point(2, 2), new Point(6, 2), new Point(6, 6), new Point(2, 6), new Point(2, 2) };
			// The list gathers the outline points and index gets the list position at which each
			// vertex's edge starts.
			Interpolation.MakeLinearInterpolation4(vertices, list, index);
			// The ArrayList holds boxed Points, and ToArray(typeof(Point)) turns them into a typed
			// array.
			return (Point[])list.ToArray(typeof(Point));
		}

		[Fact]
		public void GradientFiltersOnStepEdge()
		{
			// 5x4 image, 0 for x < 2 and 100 from x = 2.
			D2ImageData image = new D2ImageData(new Size(5, 4));
			for (int x = 0; x < 5; x++)
				for (int y = 0; y < 4; y++)
					image[x + y * 5] = (short)(x < 2 ? 0 : 100);

			PointF[] grad;
			FilterAnalysisLibrary.FilterPrewitt(image, out grad);
			// Prewitt sums the horizontal difference over three rows. At x = 1 the neighbours are
			// 0 and 100, so the result is 3 * 100 = 300. At x = 2 they are again 0 and 100.
			Assert.Equal(new PointF(300, 0), grad[1 + 1 * 5]);
			Assert.Equal(new PointF(300, 0), grad[2 + 2 * 5]);
			// At x = 3 both neighbours are 100, so the difference cancels to zero.
			Assert.Equal(new PointF(0, 0), grad[3 + 1 * 5]);
			Assert.Equal(new PointF(0, 0), grad[0 + 1 * 5]);

			FilterAnalysisLibrary.FilterSobel(image, out grad);
			// Sobel weights the rows 1, 2, 1, so the same step gives (1 + 2 + 1) * 100 = 400.
			Assert.Equal(new PointF(400, 0), grad[1 + 1 * 5]);
			Assert.Equal(new PointF(400, 0), grad[2 + 2 * 5]);

			// Roberts cross on a 4x3 step at x = 2: only the 2x2 blocks straddling it respond,
			// with sqrt(100^2 + 100^2).
			short[,] data = new short[4, 3];
			for (int x = 2; x < 4; x++)
				for (int y = 0; y < 3; y++)
					data[x, y] = 100;
			float min, max;
			float[] gradient;
			DataAnalysisLibrary.CalculateGradient(data, 4, 3, out min, out max, out gradient, 1000);
			// There is one gradient value per pixel, so the 4x3 input gives 12.
			Assert.Equal(12, gradient.Length);
			Assert.Equal(141.42136f, gradient[1 + 0 * 4], 3);
			Assert.Equal(141.42136f, gradient[1 + 1 * 4], 3);
			Assert.Equal(0f, gradient[0 + 0 * 4]);
			Assert.Equal(0f, gradient[2 + 1 * 4]);
			Assert.Equal(0f, gradient[1 + 2 * 4]);
			Assert.Equal(0f, min);
			Assert.Equal(141.42136f, max, 3);
		}

		[Fact]
		public void SmoothingFiltersOnConstantImage()
		{
			// Every output starts at -1, so each pixel must be written.
			float[,] plane = new float[5, 5];
			float[,,] planes = new float[5, 5, 3];
			short[,] image = new short[6, 6];
			for (int i = 0; i < 5; i++)
				for (int j = 0; j < 5; j++) {
					plane[i, j] = 7;
					for (int k = 0; k < 3; k++)
						planes[i, j, k] = 7;
				}
			for (int i = 0; i < 6; i++)
				for (int j = 0; j < 6; j++)
					image[i, j] = 7;

			float[,] fout = Filled(new float[5, 5], -1);
			FilterAnalysisLibrary.FilterGaussian(plane, fout, 1F, 1000);
			foreach (float v in fout)
				Assert.Equal(7f, v, 4);

			short[,] sout = Filled(new short[5, 5], (short)-1);
			FilterAnalysisLibrary.FilterGaussian(planes, sout, 1000);
			foreach (short v in sout)
				Assert.Equal(7, v);

			fout = Filled(new float[5, 5], -1);
			// The Laplacian of a constant plane is zero everywhere, including at the borders.
			FilterAnalysisLibrary.FilterLaplacian(plane, fout, 1000);
			foreach (float v in fout)
				Assert.Equal(0f, v);

			sout = Filled(new short[5, 5], (short)-1);
			FilterAnalysisLibrary.FilterLaplacian(planes, sout, 1000);
			foreach (short v in sout)
				Assert.Equal(0, v);

			short[,] eout = Filled(new short[6, 6], (short)-1);
			// The output keeps the 6x6 size of the input, and an unchanged constant shows that
			// smoothing neither blurs nor loses values.
			FilterAnalysisLibrary.FilterEdgeSaveSmoothing(image, eout, 1000);
			foreach (short v in eout)
				Assert.Equal(7, v);
		}

		[Fact]
		public void FrequencyCountsKnownHistogram()
		{
			int[] histogram;
			// 9 lies outside 3..5 and is not counted.
			DataAnalysisLibrary.CalculateFrequency(new short[] { 3, 5, 3, 4, 3, 9 }, 3, 5, out histogram);
			Assert.Equal(new[] { 3, 1, 1 }, histogram);

			// Only the first four values count, and the old contents are cleared.
			int[] counts = { 5, 5, 5, 5 };
			// Tracing the counts: 2 appears twice, 0 once, 1 once and 3 never, which gives {1, 1,
			// 2, 0}.
			DataAnalysisLibrary.CalculateFrequency(4, new short[] { 2, 0, 2, 1, 3 }, counts);
			Assert.Equal(new[] { 1, 1, 2, 0 }, counts);
		}

		[Fact]
		public void SquareContour_InterpolationCenterAndMasks()
		{
			short[] index = new short[4];
			Point[] contour = SquareContour(index);
			// There are four edges of four steps each, and the closing point (2,2) is not
			// repeated, so the total is 16.
			Assert.Equal(16, contour.Length);
			Assert.Equal(new[] { new Point(2, 2), new Point(3, 2), new Point(4, 2), new Point(5, 2), new Point(6, 2), new Point(6, 3) },
				new[] { contour[0], contour[1], contour[2], contour[3], contour[4], contour[5] });
			Assert.Equal(new Point(2, 3), contour[15]);
			// Each vertex starts four points after the previous one.
			Assert.Equal(new short[] { 0, 4, 8, 12 }, index);

			// A diagonal edge steps through the pixel at the next x.
			ArrayList diagonal = new ArrayList();
			Interpolation.MakeLinearInterpolation4(new[] { new Point(2, 0), new Point(4, 2) }, diagonal, null);
			Assert.Equal(new object[] { new Point(2, 0), new Point(3, 0), new Point(3, 1), new Point(4, 1) }, diagonal.ToArray());

			Point center;
			DataAnalysisLibrary.GetCenter(contour, out center);
			// The midpoint of the square from 2 to 6 is (4,4).
			Assert.Equal(new Point(4, 4), center);

			// A brush of radius 1 paints the 16 outline pixels, the 20 beside them outside (not
			// the diagonal corners) and the 8 inside; only (4,4) is left in the cavity.
			D2MaskData cavity, doughnut;
			DataAnalysisLibrary.GetMaskedRegion(contour, 9, 9, new Size(1, 1), out cavity, out doughnut);
			Assert.Equal(44, doughnut.Count);
			// (4,1) lies beside the top edge and is painted. (1,1) is a diagonal corner and stays
			// clear.
			Assert.Equal(1, doughnut[4 + 1 * 9]);
			Assert.Equal(0, doughnut[1 + 1 * 9]);
			Assert.Equal(1, cavity.Count);
			Assert.Equal(1, cavity[4 + 4 * 9]);
		}

		/// <summary>
		/// Returns the same array, so a call can fill and pass it in one expression.
		/// </summary>
		private static T[,] Filled<T>(T[,] array, T value)
		{
			for (int i = 0; i < array.GetLength(0); i++)
				for (int j = 0; j < array.GetLength(1); j++)
					array[i, j] = value;
			return array;
		}
	}
}
