using System;
using System.Collections;
using System.Drawing;

namespace Analysis.Library
{
	public partial class DataAnalysisLibrary
	{
		#region Interpolation

		/// <summary>
		/// Calculate the normalized bilinear interpolation of a point to create DRR.
		/// Return -9999 if outside the DRR.
		/// </summary>
		/// <param name="image">3D image</param>
		/// <param name="width">Width of 2D image</param>
		/// <param name="height">Height of 2D image</param>
		/// <param name="SliceStep">Slice step</param>
		/// <param name="x">integer expression of x</param>
		/// <param name="y">integer expression of y</param>
		/// <param name="z">integer expression of z</param>
		/// <param name="dx">Bilinear coefficient of x axis (notation)</param>
		/// <param name="dy">Bilinear coefficient of y axis (notation)</param>
		/// <param name="dz">Bilinear coefficient of z axis (notation)</param>
		public static float LinearInterpolation(D3ImageData image, int width, int height, double SliceStep, int x, int y, int z, float dx, float dy, float dz)
		{
			// A point on the last column or row is accepted only when its fraction is zero; any
			// positive fraction there would need a neighbour beyond the image, so -9999 is
			// returned instead.
			if (x == width - 1 && dx != 0) return -9999;
			if (y == height - 1 && dy != 0) return -9999;

			if (dx < 0 || dy < 0) return -9999;
			if (dx >= 1 || dy >= 1) return -9999;

			D2ImageData imageData1 = image[z];
			// The slice at z+1 is always read, so z must be below the last slice index even when
			// dz is zero.
			D2ImageData imageData2 = image[z + 1];

			int na1 = y * width + x;
			int nb1 = y * width + x + 1;
			int nc1 = (y + 1) * width + x;
			int nd1 = (y + 1) * width + x + 1;

			//find bilinear coefficient of a,b,c and d
			float a = (1 - dy) * (1 - dx);
			float b = (1 - dy) * dx;
			float c = dy * (1 - dx);
			float d = dy * dx;

			short density1, density2;
			float density_1, density_2;

			// On the last column or last row the neighbours at x+1 or y+1 do not exist, so only
			// the weights that stay inside the slice are summed. On the last column the b and d
			// weights are dropped, and on the last row the c and d weights are dropped.
			if (x != width - 1 && y != height - 1)
			{
				density1 = imageData1[na1];
				density2 = imageData1[nb1];
				short density3 = imageData1[nc1];
				short density4 = imageData1[nd1];

				//Normalized bilinear interpolation
				density_1 = density1 * a + density2 * b + density3 * c + density4 * d;
			}
			else if (x == width - 1 && y != height - 1)
			{
				density1 = imageData1[na1];
				short density3 = imageData1[nc1];
				density_1 = density1 * a + density3 * c;
			}
			else if (x != width - 1 && y == height - 1)
			{
				density1 = imageData1[na1];
				density2 = imageData1[nb1];
				density_1 = density1 * a + density2 * b;
			}
			else
			{
				// At the last pixel of both the last column and the last row, no neighbour exists
				// and the pixel value is used as it stands.
				density_1 = imageData1[na1];
			}

			// The same edge cases are repeated for the upper slice, using the same indices and
			// weights as the lower slice.
			if (x != width - 1 && y != height - 1)
			{
				density1 = imageData2[na1];
				density2 = imageData2[nb1];
				short density3 = imageData2[nc1];
				short density4 = imageData2[nd1];

				//Normalized bilinear interpolation
				density_2 = density1 * a + density2 * b + density3 * c + density4 * d;
			}
			else if (x == width - 1 && y != height - 1)
			{
				density1 = imageData2[na1];
				short density3 = imageData2[nc1];
				density_2 = density1 * a + density3 * c;
			}
			else if (x != width - 1 && y == height - 1)
			{
				density1 = imageData2[na1];
				density2 = imageData2[nb1];
				density_2 = density1 * a + density2 * b;
			}
			else
			{
				density_2 = imageData2[na1];
			}

			//Normalized linear interpolation of two slices
			float dz2 = (float)(dz / SliceStep);

			// dz is scaled by SliceStep so a dz equal to SliceStep gives only the upper slice, and
			// dz of 0 gives only the lower slice. For example, with SliceStep 2.5 and dz 1.0 the
			// weight dz2 is 0.4, so the result is 0.4 of slice z+1 plus 0.6 of slice z.
			return dz2 * density_2 + (1 - dz2) * density_1;
		}

		/// <summary>
		/// Detect the first peak in the histogram
		/// </summary>
		/// <param name="histogram">Histogram</param>
		/// <param name="iniValue">Number to start calculating</param>
		/// <param name="finValue">Output of ending number of a peak</param>
		/// <returns>Return the starting number of the first peak</returns>
		public static int PeakDetector(int[] histogram, int iniValue, out int finValue)
		{
			// The loop stops two bins before the end because each test reads i+1 and i+2. When the
			// histogram has fewer than 3 bins, the loop never runs and the method returns -1.
			for (int i = iniValue; i < histogram.Length - 2; i++)
			{
				//notice the intensity value is changing
				if (histogram[i + 1] - histogram[i] > 0
					&& histogram[i + 2] - histogram[i + 1] < 0)
				{
					// After a rise followed by a fall, the descent is followed while bins stay
					// flat or keep falling. The bin where the next bin rises again is reported as
					// finValue. For example, with bins {1,5,3,2,4} starting at 0, the method
					// returns 1 and finValue is 3.
					int end = i + 1;
					// The break comes after end is incremented, so end never goes past the last
					// bin and end+1 is never read out of range.
					while (histogram[end + 1] - histogram[end] <= 0)
					{
						end++;
						if (end >= histogram.Length - 1) break;
					}

					finValue = end;
					return i + 1;
				}
			}

			// When no peak is found, finValue is set to the last index. Callers treat this value
			// as the end of the search.
			finValue = histogram.Length - 1;

			// A return of -1 means no peak was found. Indexing a histogram with this result throws
			// an exception.
			return -1;
		}

		/// <summary>
		/// Calculate the average of a histogram
		/// </summary>
		/// <param name="histogram">Input histogram</param>
		/// <returns>Return the average</returns>
		private static float CountAverage(int[] histogram)
		{
			float average = 0;
			int number = 0;
			for (int i = 0; i < histogram.Length; i++)
			{
				// Only non-empty bins are counted, so the average is the mean height of the
				// occupied bins and not of the whole array. An all-zero histogram gives 0.
				if (histogram[i] != 0)
				{
					average += histogram[i];
					number++;
				}
			}

			if (number != 0) average /= number;

			return average;
		}

		/// <summary>
		/// Eliminate histogram lobe of background
		/// </summary>
		/// <param name="histogram">Input histogram</param>
		/// <param name="matrixsize">Size of matrix</param>
		private static int BackgroundEstimator(int[] histogram, int matrixsize)
		{
			float limit = 0.5f;
			float average;
			int lobenumberA, lobenumberB, lobenumber = 0, firstlobenumber = 0; // Detectable peaks

			//estimate numbers limit of background and tissue
			float maxnumbers = matrixsize * matrixsize * limit;
			average = CountAverage(histogram);

			lobenumberA = lobenumberB = 0;

			int signal0 = 0;

			//background pixels cannot be eliminated by a method only using peak detector
			//so signal0 must higher than the limit
			while (signal0 < maxnumbers)
			{
				// Peaks are walked from left to right until one rises no higher than the average
				// bin height. firstlobenumber keeps the start of the lobe in which that peak was
				// found.
				while (lobenumberB < histogram.Length - 1)
				{
					firstlobenumber = lobenumberB;
					lobenumber = PeakDetector(histogram, lobenumberA, out lobenumberB);
					lobenumberA = lobenumberB;
					// If PeakDetector returns -1, no peak remains and lobenumberB is already at the
					// end, so the loop stops without reading the histogram.
					if (lobenumber < 0 || histogram[lobenumber] < average) break;
				}

				signal0 = 0;
				// signal0 counts every pixel up to the end of the current lobe. The outer loop
				// keeps taking in further lobes until this count reaches the limit set above.
				for (int i = 0; i <= lobenumberB; i++) signal0 += histogram[i];

				// Once the search reaches the last bin, no further lobe can be added, so the loop
				// exits even if signal0 has not reached the limit.
				if (lobenumberB >= histogram.Length - 1) break;
			}

			return firstlobenumber;
		}

		/// <summary>
		/// Interpolate the data by using Bezier curve
		/// </summary>
		/// <param name="mousepoints">Points interpolate</param>
		/// <param name="splinedata">Return the data</param>
		/// <param name="width">Width of image</param>
		/// <param name="height">Height of image</param>
		public static void InterpolateBySpline4(Point[] mousepoints, out Point[] splinedata, int width, int height)
		{
			ArrayList list = new ArrayList();
			Interpolation.MakeSplineInterpolation4(mousepoints, list);
			// The interpolated points are clamped into the image by BringToTheBorder after the
			// conversion, so the array that is returned is the one that was adjusted.
			splinedata = (Point[])list.ToArray(typeof(Point));

			//clear the list
			list.Clear();

			//change the margin
			Interpolation.BringToTheBorder(splinedata, width, height);
		}

		/// <summary>
		/// Interpolate the data by using linear 
		/// </summary>
		/// <param name="mousepoints">Points to interpolate</param>
		/// <param name="linearlinedata">Returning data</param>
		/// <param name="width">Width of image</param>
		/// <param name="height">Height of image</param>
		public static void InterpolateByLinearline4(Point[] mousepoints, out Point[] linearlinedata, int width, int height)
		{
			ArrayList list = new ArrayList();
			Interpolation.MakeLinearInterpolatedCircle4(mousepoints, list);
			linearlinedata = (Point[])list.ToArray(typeof(Point));

			//clear the list
			list.Clear();

			//change the margin
			Interpolation.BringToTheBorder(linearlinedata, width, height);
		}

		/// <summary>
		/// Interpolate a contour
		/// </summary>
		/// <param name="pitch">Pitch</param>
		/// <param name="LP">Lattice point</param>
		/// <param name="ct">Center of lattice point</param>
		/// <param name="lineardata">Return interpolated contour data</param>
		/// <param name="index">Index when contour data is selected</param>
		public static void InterpolateContour4(int pitch, Point[] LP, Point ct, out Point[] lineardata, short[] index)
		{
			InterpolateContour4(pitch, 1f, LP, ct, out lineardata, index);
		}

		/// <summary>
		/// Interpolate a contour
		/// </summary>
		/// <param name="pitch">Pitch</param>
		/// <param name="diameter">Diameter</param>
		/// <param name="LP">Lattice point</param>
		/// <param name="ct">Center of lattice point</param>
		/// <param name="lineardata">Return interpolated contour data</param>
		/// <param name="index">Index when contour data is selected</param>
		public static void InterpolateContour4(int pitch, float diameter, Point[] LP, Point ct, out Point[] lineardata, short[] index)
		{
			// Each contour ring has pitch*8 points. LP holds Lnum rings stored one after another,
			// and only the last, outermost ring is used here.
			int pitchImL = pitch * 8;
			int Lnum = LP.Length / pitchImL;
			Point[] mousepoints = new Point[pitchImL];
			ArrayList list = new ArrayList();
			
			for (int i = 0; i < pitchImL; i++)
			{
				// The points are scaled by the diameter, shifted from offsets around ct to image
				// coordinates, and rounded by adding 0.5. This rounding is correct only for
				// non-negative results.
				mousepoints[i].X = (int)(LP[(Lnum - 1) * pitchImL + i].X * diameter + ct.X + 0.5f);
				mousepoints[i].Y = (int)(LP[(Lnum - 1) * pitchImL + i].Y * diameter + ct.Y + 0.5f);
			}

            if (index != null)
				Interpolation.MakeLinearInterpolatedCircle4(mousepoints, list, index);
			else
                Interpolation.MakeLinearInterpolatedCircle4(mousepoints, list);

            lineardata = (Point[])list.ToArray(typeof(Point));
        }

		/// <summary>
		/// Interpolate the gradient
		/// </summary>
		/// <param name="i">Number of contour</param>
		/// <param name="X">Matrix number of width</param>
		/// <param name="Y">Matrix number of height</param>
		/// <param name="LP">Lattice point</param>
		/// <param name="LPP">Lattice point in float</param>
		/// <param name="gradE">Gradient of energy of image</param>
		private static PointF InterpolateGradientOfEnergy(int i,
			int X, int Y,
			Point[] LP, PointF[] LPP, PointF[,] gradE)
		{
			// The offset between the float point and its rounded lattice point decides which
			// neighbouring cells are blended. The sign of each component chooses the neighbour on
			// that side.
			float dx = LPP[i].X - LP[i].X;
			float dy = LPP[i].Y - LP[i].Y;

			PointF gradE_ab = new PointF();
            PointF gradE_nb = new PointF();
			PointF gradE_an = new PointF();
			PointF gradE_nn = new PointF();
			PointF gradE_kg = new PointF();

			// Larger offsets would reach beyond the 2x2 neighbourhood. The caller must keep LP as
			// the rounded form of LPP.
			if (Math.Abs(dx) > 1 || Math.Abs(dy) > 1)
				throw new Exception("warning! : InterpolateGradientOfEnergy");

			gradE_ab = gradE[X, Y];

			if (dx >= 0 && dy >= 0)
			{
				// X and Y are indices into gradE, and the neighbour at X±1 and Y±1 must lie inside
				// the array. The shown code does not check this.
				gradE_nb = gradE[X + 1, Y];
				gradE_an = gradE[X, Y + 1];
				gradE_nn = gradE[X + 1, Y + 1];
			}
			else if (dx >= 0 && dy < 0)
			{
				gradE_nb = gradE[X + 1, Y];
				gradE_an = gradE[X, Y - 1];
				gradE_nn = gradE[X + 1, Y - 1];
			}
			else if (dx < 0 && dy >= 0)
			{
				gradE_nb = gradE[X - 1, Y];
				gradE_an = gradE[X, Y + 1];
				gradE_nn = gradE[X - 1, Y + 1];
			}
			else
			{
				gradE_nb = gradE[X - 1, Y];
				gradE_an = gradE[X, Y - 1];
				gradE_nn = gradE[X - 1, Y - 1];
			}

			dx = Math.Abs(dx);
			dy = Math.Abs(dy);

			// Standard bilinear weights are applied to the absolute offsets. For example, dx=0.25
			// and dy=0.5 give weights 0.375, 0.125, 0.375 and 0.125.
			gradE_kg.X = (1f - dx) * (1f - dy) * gradE_ab.X +
				dx * (1 - dy) * gradE_nb.X +
				(1 - dx) * dy * gradE_an.X +
				dx * dy * gradE_nn.X;

			gradE_kg.Y = (1 - dx) * (1 - dy) * gradE_ab.Y +
				dx * (1 - dy) * gradE_nb.Y +
				(1 - dx) * dy * gradE_an.Y +
				dx * dy * gradE_nn.Y;

			return gradE_kg;
		}

		/// <summary>
		/// Find the new center when on the border
		/// </summary>
		/// <param name="LPN">Lattice point in float</param>
		/// <param name="ct">Center</param>
		public static void GetCenter(PointF[] LPN, ref Point ct)
		{
			float X = 0;
			float Y = 0;

			int pitch = LPN.Length;

			// When the array is empty, both LPN and ct are left unchanged.
			if (pitch == 0) return;

			for (int i = 0; i < pitch; i++)
			{
				X += LPN[i].X;
				Y += LPN[i].Y;
			}

			// LPN holds offsets from ct, so their mean added to ct gives the new centre. Each
			// point is then shifted by the same amount so that its absolute position does not
			// change.
			X = ct.X + X / (float)pitch;
			Y = ct.Y + Y / (float)pitch;

			for (int i = 0; i < pitch; i++)
			{
				LPN[i].X += ((float)ct.X - X);
				LPN[i].Y += ((float)ct.Y - Y);
			}

			// The float points are shifted by the unrounded difference while the centre itself is
			// rounded. Because of this, LPN and the new ct can disagree by up to half a pixel.
			ct.X = (int)(X + 0.5f);
			ct.Y = (int)(Y + 0.5f);
		}

		/// <summary>
		/// Find the new center when on the border
		/// </summary>
		/// <param name="pitch">Pitch</param>
		/// <param name="LP">Lattice point</param>
		/// <param name="ct">Center of contour</param>
		public static void GetCenter(int pitch, Point[] LP, ref Point ct)
		{
			int len = LP.Length;
			int pitchImL = pitch * 8;

			//number of lattice
			int Lnum = len / pitchImL;

			float X = 0;
			float Y = 0;

			int centerX = 0;
			int centerY = 0;

			for (int i = 0; i < pitchImL; i++)
			{
				X += LP[(Lnum - 1) * pitchImL + i].X;
				Y += LP[(Lnum - 1) * pitchImL + i].Y;
			}

			// Only the outer ring decides the new centre, but all rings are shifted in the loop
			// below. Because the shift uses the rounded centre, the absolute positions stay exact
			// in integers.
			X = ct.X + X / (float)pitchImL;
			Y = ct.Y + Y / (float)pitchImL;

			centerX = (int)(X + 0.5f);
			centerY = (int)(Y + 0.5f);

			for (int i = 0; i < len; i++)
			{
				LP[i].X += (ct.X - centerX);
				LP[i].Y += (ct.Y - centerY);
			}

			ct.X = centerX;
			ct.Y = centerY;
		}

		/// <summary>
		/// Find the centroid of the area enclosed by a closed contour
		/// </summary>
		/// <param name="contour">Contour points in image coordinates, in order along the contour</param>
		/// <param name="center">Return the centroid, rounded to the nearest pixel</param>
		public static void GetCenter(Point[] contour, out Point center)
		{
			int len = contour.Length;
			double area = 0;
			double X = 0;
			double Y = 0;
			double cross;

			// Shoelace formula over the edges, the last point joined back to the first. area is
			// twice the signed area, so the centroid is the weighted sum divided by 3*area.
			for (int i = 0; i < len; i++)
			{
				Point p = contour[i];
				Point q = contour[(i + 1) % len];
				cross = (double)p.X * q.Y - (double)q.X * p.Y;
				area += cross;
				X += (p.X + q.X) * cross;
				Y += (p.Y + q.Y) * cross;
			}

			if (area != 0)
			{
				X = X / (3 * area);
				Y = Y / (3 * area);
			}
			else
			{
				// A contour that encloses no area falls back to the mean of its points.
				X = 0;
				Y = 0;
				for (int i = 0; i < len; i++)
				{
					X += contour[i].X;
					Y += contour[i].Y;
				}
				X = X / len;
				Y = Y / len;
			}

			center = new Point((int)(X + 0.5), (int)(Y + 0.5));
		}

		/// <summary>
		/// Calculate radius of a circle
		/// </summary>
		/// <param name="splinedata">Spline interpolated data</param>
		/// <param name="ct">Center</param>
		/// <param name="radius">Return radius</param>
		public static void GetRadius(Point[] splinedata, Point ct, out int radius)
		{
			int len = splinedata.Length;
			// Squared distances are compared so that no square root is taken in the loop. The
			// result is the floor of the shortest distance from ct.
			int r1 = (splinedata[0].X - ct.X) * (splinedata[0].X - ct.X) +
				(splinedata[0].Y - ct.Y) * (splinedata[0].Y - ct.Y);

			int r2;

			for (int i = 1; i < len; i++)
			{
				r2 = (splinedata[i].X - ct.X) * (splinedata[i].X - ct.X) +
					(splinedata[i].Y - ct.Y) * (splinedata[i].Y - ct.Y);

				r1 = (int)Math.Min(r2, r1);
			}

			radius = (int)Math.Sqrt(r1);
		}

		/// <summary>
		/// Calculate A and B radius of a circle 
		/// </summary>
		/// <param name="splinedata">Spline interpolated data</param>
		/// <param name="ct">Center</param>
		/// <param name="radiusA">Radius A</param>
		/// <param name="radiusB">Radius B</param>
		public static void GetRadius(Point[] splinedata, Point ct, out int radiusA, out int radiusB)
		{
			int len = splinedata.Length;
			int r1 = (splinedata[0].X - ct.X) * (splinedata[0].X - ct.X) +
				(splinedata[0].Y - ct.Y) * (splinedata[0].Y - ct.Y);

			int r = r1;
			int r2;

			for (int i = 1; i < len; i++)
			{
				r2 = (splinedata[i].X - ct.X) * (splinedata[i].X - ct.X) +
					(splinedata[i].Y - ct.Y) * (splinedata[i].Y - ct.Y);

				r1 = (int)Math.Min(r2, r1);
				r = (int)Math.Max(r2, r);
			}

			radiusA = (int)Math.Sqrt(r1);
			// The outer radius gets +1 so that the truncated square root still covers the farthest
			// point. For example, a largest squared distance of 50 gives 7+1=8.
			radiusB = (int)Math.Sqrt(r) + 1;
		}

		/// <summary>
		/// Calculate radius of a contour 
		/// </summary>
		/// <param name="pitch">Pitch</param>
		/// <param name="LP">Lattice point</param>
		/// <param name="radius">Return radius</param>
		public static void GetRadius(int pitch, Point[] LP, out int radius)
		{
			int pitchImL = pitch * 8;
			int Lpoints = LP.Length / pitchImL;
			// LP is stored as offsets from the centre, so the squared length is the squared
			// distance. Only the outermost ring is examined.
			int t1 = LP[(Lpoints - 1) * pitchImL].X * LP[(Lpoints - 1) * pitchImL].X +
				LP[(Lpoints - 1) * pitchImL].Y * LP[(Lpoints - 1) * pitchImL].Y;

			int t;
			for (int i = 1; i < pitchImL; i++)
			{
				t = LP[(Lpoints - 1) * pitchImL + i].X * LP[(Lpoints - 1) * pitchImL + i].X +
					LP[(Lpoints - 1) * pitchImL + i].Y * LP[(Lpoints - 1) * pitchImL + i].Y;

				t1 = (int)Math.Min(t, t1);
			}

			radius = (int)Math.Sqrt(t1);
		}

		/// <summary>
		/// Make outside shell from spline interpolated data
		/// Outside shell is minimum circle from the center of gravity
		/// </summary>
		/// <param name="pitch">Pitch</param>
		/// <param name="splinedata">Spline interpolated data</param>
		/// <param name="ct">Center of outshell</param>
		/// <param name="outsideShell">Return outside shell</param>
		public static void MakeOutsideShell(int pitch, Point[] splinedata, Point ct, out Point[] outsideShell)
		{
			int pitchImL = pitch * 8;

			float r;
			float th;

			// holder of theta
			float[] THETA = new float[pitchImL];
			// holder of minimum
			float[] minarg = new float[pitchImL];

			// dimension of output array
			outsideShell = new Point[pitchImL];

			r = (float)Math.Sqrt((splinedata[0].X - ct.X) * (splinedata[0].X - ct.X) +
				(splinedata[0].Y - ct.Y) * (splinedata[0].Y - ct.Y));

			// Acos gives an angle in 0..π, and a negative dy mirrors it to 2π−th so the angle
			// covers a full turn. A point placed exactly on ct makes r zero and the angle NaN.
			th = (float)Math.Acos((splinedata[0].X - ct.X) / (float)r);
			if (splinedata[0].Y - ct.Y < 0) th = (float)(2 * Math.PI) - th;

			for (int i = 0; i < pitchImL; i++)
			{
				// The target angles are spaced by 2π/(pitch*8). For example, pitch 2 gives 16
				// directions that are 22.5° apart.
				THETA[i] = (float)Math.PI * i / (pitch * 4f);
				// The difference is not wrapped around 2π. An angle near 2π therefore does not
				// count as close to THETA 0.
				minarg[i] = (float)Math.Abs(th - THETA[i]);

				outsideShell[i] = splinedata[0];
			}

			for (int j = 1; j < splinedata.Length; j++)
			{
				r = (float)Math.Sqrt((splinedata[j].X - ct.X) * (splinedata[j].X - ct.X) +
					(splinedata[j].Y - ct.Y) * (splinedata[j].Y - ct.Y));

				th = (float)Math.Acos((float)(splinedata[j].X - ct.X) / r);
				if (splinedata[j].Y - ct.Y < 0) th = (float)(2 * Math.PI) - th;

				for (int i = 0; i < pitchImL; i++)
				{
					minarg[i] = Math.Min(minarg[i], (float)Math.Abs(th - THETA[i]));
					// The comparison uses >= in effect, so on a tie the later spline point
					// replaces the earlier one.
					if (minarg[i] == (float)Math.Abs(th - THETA[i]))
					{
						outsideShell[i].X = splinedata[j].X;
						outsideShell[i].Y = splinedata[j].Y;
					}
				}
			}
		}

		/// <summary>
		/// Make half contour of the contour set from outside shell
		/// </summary>
		/// <param name="N">Number of contour</param>
		/// <param name="outsideShell">outside shell</param>
		/// <param name="ct">Center</param>
		/// <param name="LPP">Return lattice point in float </param>
		public static void MakeContour(int N, Point[] outsideShell, Point ct, out PointF[] LPP)
		{
			LPP = new PointF[N];

			int pitchImL = outsideShell.Length;
			// N must be a whole multiple of the ring size. The outer ring sits in the last block
			// and the inner rings are scaled copies at (i+1)/num. For example, num 4 gives rings
			// at 0.25, 0.5, 0.75 and 1.0.
			int num = N / pitchImL;

			for (int j = 0; j < pitchImL; j++)
			{
				LPP[(num - 1) * pitchImL + j].X = (float)(outsideShell[j].X - ct.X);
				LPP[(num - 1) * pitchImL + j].Y = (float)(outsideShell[j].Y - ct.Y);

				for (int i = 0; i < num - 1; i++)
				{
					LPP[i * pitchImL + j].X = LPP[(num - 1) * pitchImL + j].X * (float)(i + 1) / num;
					LPP[i * pitchImL + j].Y = LPP[(num - 1) * pitchImL + j].Y * (float)(i + 1) / num;
				}
			}
		}

		/// <summary>
		/// Make lattice points from lattice point in float 
		/// </summary>
		/// <param name="LPP">Lattice point in float</param>
		/// <param name="LP">Return lattice point </param>
		public static void MakeLatticePoint(PointF[] LPP, out Point[] LP)
		{
			LP = new Point[LPP.Length];
			MakeLatticePoint(LPP, LP);
		}

		/// <summary>
		/// Make lattice point
		/// </summary>
		/// <param name="LPP">Lattice point in float</param>
		/// <param name="LP">Return lattice point</param>
		public static void MakeLatticePoint(PointF[] LPP, Point[] LP)
		{
			for (int i = 0; i < LPP.Length; i++)
			{
				// Values are rounded half away from zero so that negative offsets round the same
				// way as positive ones. For example, -1.5 becomes -2 and 1.5 becomes 2.
				if (LPP[i].X >= 0)
					LP[i].X = (int)(LPP[i].X + 0.5f);
				else
					LP[i].X = (int)(LPP[i].X - 0.5f);

				if (LPP[i].Y >= 0)
					LP[i].Y = (int)(LPP[i].Y + 0.5f);
				else
					LP[i].Y = (int)(LPP[i].Y - 0.5f);
			}
		}

		/// <summary>
		/// Make lattice point
		/// </summary>
		/// <param name="LPP">Lattice point in float</param>
		/// <param name="LPN">Normalized and changed lattice point</param>
		/// <param name="LP">Return lattice point</param>
		public static void MakeLatticePoint(PointF[] LPP, PointF[] LPN, Point[] LP)
		{
			int i = LPN.Length;
			for (int j = 0; j < i; j++)
			{
				// LPP is overwritten with LPN so that the float and integer lattices stay paired
				// for later interpolation.
				LPP[j].X = LPN[j].X;
				LPP[j].Y = LPN[j].Y;

				if (LPN[j].X >= 0)
					LP[j].X = (int)(LPN[j].X + 0.5f);
				else
					LP[j].X = (int)(LPN[j].X - 0.5f);

				if (LPN[j].Y >= 0)
					LP[j].Y = (int)(LPN[j].Y + 0.5f);
				else
					LP[j].Y = (int)(LPN[j].Y - 0.5f);
			}
		}

		/// <summary>
		/// Make lattice point
		/// </summary>
		/// <param name="im">Number of contours</param>
		/// <param name="jm">Number of points in a contour</param>
		/// <param name="LP">Return lattice point</param>
		/// <param name="LPP">Lattice point in float</param>
		/// <param name="ct">Contour center</param>
		/// <param name="diameter">Diameter</param>
		public static void MakeLatticePoint(int im, int jm, out Point[] LP,
			PointF[] LPP, Point ct, float diameter)
		{
			LP = new Point[im * jm];
			for (int j = 0; j < jm; j++)
			{
				for (int i = 0; i < im; i++)
				{
					// Rounding takes place in absolute image coordinates, and ct is subtracted
					// afterwards. This keeps the rounding correct for negative offsets as long as
					// the absolute position is not negative.
					LP[i * jm + j].X = (int)((LPP[(im - 1) * jm + j].X) * (float)(i + 1) * diameter / (float)im + ct.X + .5f) - ct.X;
					LP[i * jm + j].Y = (int)((LPP[(im - 1) * jm + j].Y) * (float)(i + 1) * diameter / (float)im + ct.Y + .5f) - ct.Y;
				}
			}
		}

		/// <summary>
		/// Change the lattice points near outside of image
		/// </summary>
		/// <param name="LP">Lattice point data</param>
		/// <param name="ct">Center</param>
		/// <param name="width">Width in pixel of image</param>
		/// <param name="height">Height in pixel of image</param>
		public static void CheckContourSize(Point[] LP, Point ct, int width, int height)
		{
			for (int i = 0; i < LP.Length; i++)
			{
				int p1 = LP[i].X + ct.X;
				int p2 = LP[i].Y + ct.Y;
				// The offsets are clamped so that ct plus the offset lies between 0 and size−1.
				if (p1 < 0) LP[i].X = -ct.X;
				if (p1 >= width) LP[i].X = width - 1 - ct.X;
				if (p2 < 0) LP[i].Y = -ct.Y;
				if (p2 >= height) LP[i].Y = height - 1 - ct.Y;
			}
		}

		/// <summary>
		/// Change the lattice points near outside of image
		/// </summary>
		/// <param name="LPP">Lattice point data in float</param>
		/// <param name="ct">Center</param>
		/// <param name="width">Width in pixel of image</param>
		/// <param name="height">Height in pixel of image</param>
		public static void CheckContourSize(PointF[] LPP, Point ct, int width, int height)
		{
			for (int i = 0; i < LPP.Length; i++)
			{
				float p1 = LPP[i].X + ct.X;
				float p2 = LPP[i].Y + ct.Y;

				if (p1 < 0) LPP[i].X = -ct.X;
				if (p1 >= width) LPP[i].X = width - 1 - ct.X;
				if (p2 < 0) LPP[i].Y = -ct.Y;
				if (p2 >= height) LPP[i].Y = height - 1 - ct.Y;
			}
		}

		/// <summary>
		/// Change the contour points near outside of image
		/// </summary>
		/// <param name="lineardata">Contour data</param>
		/// <param name="width">Width in pixel of image</param>
		/// <param name="height">Height in pixel of image</param>
		public static void CheckContourSize(Point[] lineardata, int width, int height)
		{
			int sizewidth = 0;
			int sizeheight = 0;
			
			for (int i = 0; i < lineardata.Length; i++)
			{
				sizewidth = lineardata[i].X;
				sizeheight = lineardata[i].Y;

				if (sizewidth < 0) lineardata[i].X = 0;
				if (sizewidth >= width) lineardata[i].X = width - 1;
				if (sizeheight < 0) lineardata[i].Y = 0;
				if (sizeheight >= height) lineardata[i].Y = height - 1;
			}
		}

		#endregion

		#region Data Preparation

		/// <summary>
		/// Matrix size large enough to cover the entire patient.
		/// </summary>
		/// <param name="type">IVR = 1, Ganndcam = 2, Gammacam = 3</param>
		/// <param name="FOVflag">Flag of FOV</param>
		public static void GetFOV(int type, byte[,] FOVflag)
		{
			short matrixSize;

			// Type 1 passes 0, which marks every pixel as inside the field of view.
			if (type == 1) matrixSize = 0;
			else if (type == 2) matrixSize = 255;
			else matrixSize = 511;

			GetFOV(matrixSize, FOVflag);
		}

		/// <summary>
		/// Matrix size large enough to cover the entire patient.
		/// </summary>
		/// <param name="matrixSize">Size of matrix</param>
		/// <param name="FOVflag">Flag of FOV</param>
		public static void GetFOV(short matrixSize, byte[,] FOVflag)
		{
			float radius;

			for (int i = 0; i < FOVflag.GetLength(0); i++)
			{
				for (int j = 0; j < FOVflag.GetLength(1); j++)
				{
					if (matrixSize != 0)
					{
						// The distance is doubled and compared to matrixSize, which is the same as
						// testing the radius against matrixSize/2. For example, with 255 the
						// circle has a radius of 127.5 around the point (127.5, 127.5).
						radius = (float)Math.Sqrt((i - matrixSize / 2f) * (i - matrixSize / 2f) +
							(j - matrixSize / 2f) * (j - matrixSize / 2f)) * 2f;

						if (radius >= matrixSize)
							FOVflag[i, j] = 0;
						else
							FOVflag[i, j] = 1;
					}
					else
					{
						FOVflag[i, j] = 1;
					}
				}
			}
		}

		/// <summary>
		/// Gaussian noise filter
		/// </summary>
		/// <param name="type">IVR = 1, Ganndcam = 2, Gammacam = 3</param>
		/// <param name="volumebri">Volume data</param>
		public static void FilterGaussian(int type, float[,,] volumebri)
		{
			if (type == 1)
				FilterAnalysisLibrary.FilterGaussian(volumebri);
			else if (type == 2)
				FilterAnalysisLibrary.FilterGaussian(volumebri, MAX_DENSITY);
			else
				FilterAnalysisLibrary.FilterGaussian(volumebri, 512);
		}

		/// <summary>
		/// Median filter
		/// </summary>
		/// <param name="type">IVR = 1, Ganndcam = 2, Gammacam = 3</param>
		/// <param name="volumebri">Volume data</param>
		/// <param name="brightG">Brightness data</param>
		public static void FilterMedian(int type, float[,,] volumebri, short[,] brightG)
		{
			if (type == 1)
				FilterAnalysisLibrary.FilterMedian(volumebri, brightG);
			else if (type == 2)
				FilterAnalysisLibrary.FilterMedian(volumebri, brightG, MAX_DENSITY);
			else
				FilterAnalysisLibrary.FilterMedian(volumebri, brightG, 512);
		}

        /// <summary>
        /// Laplacian filter
        /// </summary>
        /// <param name="type">IVR = 1, Ganndcam = 2, Gammacam = 3</param>
        /// <param name="brightG">Bright data</param>
        /// <param name="laplace">Laplace data</param>
        public static void FilterLaplacian(int type, short[,] brightG, short[,] laplace)
        {
            if (type == 1)
                FilterAnalysisLibrary.FilterLaplacian(brightG, laplace);
            else if (type == 2)
                FilterAnalysisLibrary.FilterLaplacian(brightG, laplace, MAX_DENSITY);
            else
                FilterAnalysisLibrary.FilterLaplacian(brightG, laplace, 512);
        }

		/// <summary>
		/// Calculate gradient
		/// </summary>
		/// <param name="type">IVR = 1, Ganndcam = 2, Gammacam = 3</param>
		/// <param name="brightG">Bright data</param>
		/// <param name="mingrad">Mininum gradient</param>
		/// <param name="maxgrad">Maximum gradient</param>
		/// <param name="gradient">Return gradient data</param>
		public static void CalculateGradient(int type, short[,] brightG, out float mingrad, out float maxgrad, out float[] gradient)
		{
			int width = brightG.GetLength(0);
			int height = brightG.GetLength(1);

			if (type == 1)
				CalculateGradient(brightG, width, height, out mingrad, out maxgrad, out gradient);
			else if (type == 2)
				CalculateGradient(brightG, width, height, out mingrad, out maxgrad, out gradient, MAX_DENSITY);
			else
				CalculateGradient(brightG, width, height, out mingrad, out maxgrad, out gradient, 512);
		}

		/// <summary>
		/// Normalization of gradient
		/// </summary>
		/// <param name="type">IVR = 1, Ganndcam = 2, Gammacam = 3</param>
		/// <param name="brightG">Source of bright data</param>
		/// <param name="FOVflag">Flag of FOV</param>
		/// <param name="ratio">Ratio of maximum and minimum gradient</param>
		/// <param name="gradientnorm">Gradient data</param>
		/// <param name="maskValue">Mask value</param>
		public static void CalculateGradientNorm(int type, short[,] brightG,
			byte[,] FOVflag, float ratio,
			out float[,] gradientnorm, byte maskValue)
		{
			byte[,] edgesignal = new byte[brightG.GetLength(0), brightG.GetLength(1)];
			D2MaskData slicemask = new D2MaskData(new Size(brightG.GetLength(0), brightG.GetLength(1)));
			bool pattern = false;

			CalculateGradientNorm(type, brightG, FOVflag, ratio,
				out gradientnorm, out edgesignal,
				slicemask, pattern, maskValue);
		}

		/// <summary>
		/// Normalization of gradient.
		/// Some pixels will changed into 0 while many pixels around have high density.
		/// </summary>
		/// <param name="type">IVR = 1, Ganndcam = 2, Gammacam = 3</param>
		/// <param name="brightG">Source of bright data</param>
		/// <param name="FOVflag">Flag of FOV</param>
		/// <param name="ratio">Ratio of maximum and minimum gradient</param>
		/// <param name="gradientnorm">Gradient data</param>
		/// <param name="edgesignal">Edge data</param>
		/// <param name="pattern">True = Open, False = closed</param>
		public static void CalculateGradientNorm(int type, short[,] brightG,
			byte[,] FOVflag, float ratio,
			out float[,] gradientnorm,
			out byte[,] edgesignal,
			D2MaskData slicemask, bool pattern, byte maskValue)
		{
			bool chg2high = false;

			int width = brightG.GetLength(0);
			int height = brightG.GetLength(1);
			
			int size = width * height;

			float mingrad, maxgrad;
			float grad_2max;

			float limittemp;

			float[] gradient = new float[size];
			byte[] gradientmask = new byte[size];

			gradientnorm = new float[width, height];
			edgesignal = new byte[width, height];

			CalculateGradient(type, brightG,
				out mingrad, out maxgrad, out gradient);

			GetHighGradient(gradient, mingrad, maxgrad, ratio, out gradientmask);

			// grad_2max is the gradient at the ratio percent between the minimum and the maximum,
			// and limittemp is half of it. For example, min 0, max 200 and ratio 50 give grad_2max
			// 100 and limittemp 50.
			grad_2max = (maxgrad - mingrad) * ratio / 100f + mingrad;
			limittemp = grad_2max / 2f;

			//Determine whether a pixel to be the edge
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
					//search around 3 x 3
					byte FOV = 1;
					for (int k = -1; k <= 1; k++)
					{
						for (int l = -1; l <= 1; l++)
						{
							if (i + k >= 0 && i + k < width && j + l >= 0 && j + l < height)
								FOV *= FOVflag[i + k, j + l];
						}
					}

					if (FOV == 1)
					{
						float vectol = gradient[i + j * width];
						// This is a soft limiter, g·e^2/(e^(g/limittemp)+e^2). Gradients well
						// below grad_2max pass nearly unchanged, and large gradients fall toward
						// 0. At g equal to grad_2max the output is half of g.
						gradientnorm[i, j] = (float)(vectol * Math.Exp(grad_2max / limittemp) /
							(Math.Exp(vectol / limittemp) + Math.Exp(grad_2max / limittemp)));
					}
					else
					{
						gradientnorm[i, j] = 0;
						// Next to the field-of-view boundary the high-gradient flags of the whole
						// 3x3 block are cleared as well, so that the boundary never counts as an
						// edge.
						for (int k = -1; k <= 1; k++)
						{
							for (int l = -1; l <= 1; l++)
							{
								if (i + k >= 0 && i + k < width && j + l >= 0 && j + l < height)
									gradientmask[i + k + (j + l) * width] = 0;
							}
						}
					}
                }
            }

			//Make edge pattern
			//ON  = Edge
			//OFF = No edge
			if (pattern == true)
			{
				for (int i = 0; i < width; i++)
				{
					for (int j = 0; j < height; j++)
					{
						//search around 3 x 3
						bool signalScan = true;
						for (int k = -1; k <= 1; k++)
						{
							for (int l = -1; l <= 1; l++)
							{
								if (i + k >= 0 && i + k < width && j + l >= 0 && j + l < height)
								{
									if (gradientmask[i + k + (j + l) * width] == 1)
										signalScan = signalScan && chg2high;
								}
							}
						}

						if (signalScan == true)
							edgesignal[i, j] = 0;
						else
							edgesignal[i, j] = 1;
					}
				}
			}
		}

		/// <summary>
		/// Change bright and gradient data
		/// </summary>
		/// <param name="brightG">Source of bright data</param>
		/// <param name="brightG2">Result of bright data</param>
		/// <param name="gradientnorm">Source of gradient data</param>
		/// <param name="gradientnorm2">Result of gradient data</param>
		public static void ChangeData(short[,] brightG, short[,] brightG2,
			float[,] gradientnorm, float[,] gradientnorm2)
		{
			int width = brightG.GetLength(0);
			int height = brightG.GetLength(1);

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    brightG[i, j] = brightG2[i, j];
                    gradientnorm[i, j] = gradientnorm2[i, j];
                }
            }
		}

		/// <summary>
		/// Make contour data
		/// </summary>
		/// <param name="ct">Center</param>
		/// <param name="radius">radius</param>
		/// <param name="gradientnorm">normalized gradient</param>
		/// <param name="contourdata">Return data of contour</param>
		public static void MakeContourData(Point ct, int radius,
			float[,] gradientnorm, D2ImageData contourdata)
		{
			int width = gradientnorm.GetLength(0);
			int height = gradientnorm.GetLength(1);

			// The window is the radius plus a margin of 5 pixels, clamped to the image. The min
			// and max are taken only inside this window.
			int startWidth = ct.X - (radius + 5);
			if (startWidth < 0) startWidth = 0;

			int endWidth = ct.X + (radius + 5);
			if (endWidth >= width) endWidth = width - 1;

			int startHeight = ct.Y - (radius + 5);
			if (startHeight < 0) startHeight = 0;

			int endHeight = ct.Y + (radius + 5);
			if (endHeight >= height) endHeight = height - 1;

			float tempmax = float.MinValue;
			float tempnum;

			float tempmin = float.MaxValue;

			// Detection size of contour
			for (int i = startWidth; i <= endWidth; i++)
			{
				for (int j = startHeight; j <= endHeight; j++)
				{
					tempnum = gradientnorm[i, j];

					tempmax = Math.Max(tempnum, tempmax);
					tempmin = Math.Min(tempnum, tempmin);
				}
			}

			// The window is mapped onto the range 1..229. If every value in the window is equal,
			// this divides by zero and gives infinity.
			float rat = 228f / (tempmax - tempmin);

			// Make data for control the image
			contourdata.Clear(0);

			for (int i = startWidth; i <= endWidth; i++)
			{
				for (int j = startHeight; j <= endHeight; j++)
				{
					// contourdata is indexed with the full image width, so it must be the same
					// size as gradientnorm. Pixels outside the window stay at 0 after the Clear.
					contourdata[i + j * width] = (short)(rat * (gradientnorm[i, j] - tempmin) + 1);
				}
			}
		}

		/// <summary>
		/// Calculate gradient of energy
		/// </summary>
		/// <param name="gradientnorm">Normalized gradient</param>
		/// <param name="gradE">Return gradient of energy</param>
		public static void CalculateGradientOfEnergy(float[,] gradientnorm, out PointF[,] gradE)
		{
			int width = gradientnorm.GetLength(0);
			int height = gradientnorm.GetLength(1);

			gradE = new PointF[width, height];

			for (int i = 1; i < width - 1; i++)
			{
				for (int j = 1; j < height - 1; j++)
				{
					// Interior pixels use central differences. The borders below use one-sided
					// differences, so the width and the height must both be at least 2.
					gradE[i, j].X = (gradientnorm[i + 1, j] - gradientnorm[i - 1, j]) / 2f;
					gradE[i, j].Y = (gradientnorm[i, j + 1] - gradientnorm[i, j - 1]) / 2f;
				}
			}

			for (int j = 1; j < height - 1; j++)
			{
				gradE[0, j].X = gradientnorm[1, j] - gradientnorm[0, j];
				gradE[0, j].Y = (gradientnorm[0, j + 1] - gradientnorm[0, j - 1]) / 2f;
				gradE[width - 1, j].X = gradientnorm[width - 1, j] - gradientnorm[width - 2, j];
				gradE[width - 1, j].Y = (gradientnorm[width - 1, j + 1] - gradientnorm[width - 1, j - 1]) / 2f;
			}

			for (int i = 1; i < width - 1; i++)
			{
				gradE[i, 0].X = (gradientnorm[i + 1, 0] - gradientnorm[i - 1, 0]) / 2f;
				gradE[i, 0].Y = gradientnorm[i, 1] - gradientnorm[i, 0];
				gradE[i, height - 1].X = (gradientnorm[i + 1, height - 1] - gradientnorm[i - 1, height - 1]) / 2f;
				gradE[i, height - 1].Y = gradientnorm[i, height - 1] - gradientnorm[i, height - 2];
			}

			gradE[0, 0].X = gradientnorm[1, 0] - gradientnorm[0, 0];
			gradE[0, 0].Y = gradientnorm[0, 1] - gradientnorm[0, 0];
			gradE[0, height - 1].X = gradientnorm[1, height - 1] - gradientnorm[0, height - 1];
			gradE[0, height - 1].Y = gradientnorm[0, height - 1] - gradientnorm[0, height - 2];
			gradE[width - 1, 0].X = gradientnorm[width - 1, 0] - gradientnorm[width - 2, 0];
			gradE[width - 1, 0].Y = gradientnorm[width - 1, 1] - gradientnorm[width - 1, 0];
			gradE[width - 1, height - 1].X = gradientnorm[width - 1, height - 1] - gradientnorm[width - 2, height - 1];
			gradE[width - 1, height - 1].Y = gradientnorm[width - 1, height - 1] - gradientnorm[width - 1, height - 2];
		}

		/// <summary>
		/// Estimate the tension, the weight of the gradient of energy in the evolution equation.
		/// Only pixels where that force acts count: inside the FOV, and neither background nor
		/// edge. The tension scales the largest force among them to edgeForceNormalization, and
		/// is 0 when there is none.
		/// </summary>
		/// <param name="gradE">Gradient of energy</param>
		/// <param name="bgsignal">Background flag</param>
		/// <param name="edgesignal">Edge flag</param>
		/// <param name="fov">Flag of FOV</param>
		/// <param name="tension">Return tension</param>
		public static void CalculateGradientOfEnergy(PointF[,] gradE, byte[,] bgsignal, byte[,] edgesignal, byte[,] fov, out float tension)
		{
			int width = gradE.GetLength(0);
			int height = gradE.GetLength(1);

			float maxgrad = 0;

			for (int i = 0; i < width; i++)
			{
				for (int j = 0; j < height; j++)
				{
					if (fov[i, j] == 1 && bgsignal[i, j] == 0 && edgesignal[i, j] == 0)
					{
						maxgrad = Math.Max(maxgrad, (float)Math.Sqrt(gradE[i, j].X * gradE[i, j].X + gradE[i, j].Y * gradE[i, j].Y));
					}
				}
			}

			if (maxgrad > 0)
				tension = edgeForceNormalization / maxgrad;
			else
				tension = 0;
		}

		#endregion

		#region Data Analysis

		/// <summary>
		/// Calculate inner statistics of contour
		/// </summary>
		/// <param name="pitch">Pitch</param>
		/// <param name="ct">center</param>
		/// <param name="LP">Lattice point</param>
		/// <param name="background">Background level</param>
		/// <param name="brightG">Bright data</param>
		/// <param name="centerBright">Return average value</param>
		/// <param name="standardDeviationInside">Return standard deviation</param>
		/// <param name="innerHist">Return inner histogram</param>
		public static void CalculateInnerStatistics(
			int pitch, Point ct, Point[] LP, float background, short[,] brightG,
			out float centerBright, out float standardDeviationInside, out Histogram innerHist)
		{
			int pitchImL = pitch * 8;
			int Lpoint = LP.Length / pitchImL;

			centerBright = 0;
			standardDeviationInside = 0;

        	ArrayList centerbtemp = new ArrayList();
			short[] cbt;
			short p;

			int sx, sy;

			int i = 0;
			// The rings are taken one at a time, from the innermost outward, until more than 20
			// bright samples are gathered. Ring Lpoint−2, the second-to-last ring, is never
			// included.
			while (i <= Lpoint - 3)
			{
				// The sums are reset at each pass, so every ring is counted only once.
				centerBright = 0;
				centerbtemp.Clear();
				for (int j = 0; j < i; j++)
				{
					for (int k = 0; k < pitchImL; k++)
					{
						sx = LP[j * pitchImL + k].X + ct.X;
						sy = LP[j * pitchImL + k].Y + ct.Y;
						if (sx < brightG.GetLength(0) && sx >= 0 && sy < brightG.GetLength(1) && sy >= 0)
						{
							p = brightG[sx, sy];

							if (p > background)
							{
								centerBright = centerBright + (float)p;
								centerbtemp.Add(p);
							}
						}
					}
				}

				// With 20 or fewer samples above background, the next pass includes one more ring.
				// If this still fails after the last pass, innerHist is null and both statistics
				// are left with their initial values.
				if (centerbtemp.Count <= 20)
				{
					i = i + 1;
					continue;
				}
                    
				centerBright = centerBright / (float)centerbtemp.Count;
				cbt = (short[])centerbtemp.ToArray(typeof(short));

				for (int j = 0; j < cbt.Length; j++)
				{
					standardDeviationInside = standardDeviationInside + (cbt[j] - centerBright) * (cbt[j] - centerBright);
				}

				// The sample standard deviation is used, with n−1 in the denominator. The
				// more-than-20 check keeps n−1 positive.
				standardDeviationInside = standardDeviationInside / (cbt.Length - 1f);
				standardDeviationInside = (float)Math.Sqrt(standardDeviationInside);
				innerHist = new Histogram(cbt, (short)MAX_DENSITY);
				return;
			}

			innerHist = null;
		}

		/// <summary>
		/// Make the masks of the zone inside a contour and of the band along it. The band
		/// (doughnut) is what an elliptic brush of the given radii paints when stamped on every
		/// contour point; the cavity is the inside of the contour, the contour included, less the
		/// band. Both are width x height, row-major, with value 1.
		/// </summary>
		/// <param name="contour">Closed contour in image coordinates, with neighbouring points adjacent</param>
		/// <param name="width">Width of image</param>
		/// <param name="height">Height of image</param>
		/// <param name="brushradius">Radii of the brush along x and y</param>
		/// <param name="cavity">Return mask of the inner zone</param>
		/// <param name="doughnut">Return mask of the band</param>
		public static void GetMaskedRegion(Point[] contour, int width, int height, Size brushradius, out D2MaskData cavity, out D2MaskData doughnut)
		{
			Size size = new Size(width, height);
			cavity = new D2MaskData(size);
			doughnut = new D2MaskData(size);

			int len = contour.Length;
			int rx = brushradius.Width;
			int ry = brushradius.Height;
			ArrayList crossings = new ArrayList();

			// The inside is filled row by row. Row y meets the contour edges at the crossings, and
			// the pixels from the 1st to the 2nd, the 3rd to the 4th and so on are inside. An edge
			// counts for y0 <= y < y1 only, so a vertex lying on the row is met once.
			for (int y = 0; y < height; y++)
			{
				crossings.Clear();
				for (int i = 0; i < len; i++)
				{
					Point p = contour[i];
					Point q = contour[(i + 1) % len];
					if ((p.Y <= y && y < q.Y) || (q.Y <= y && y < p.Y))
						crossings.Add(p.X + (float)(y - p.Y) * (q.X - p.X) / (q.Y - p.Y));
				}
				crossings.Sort();
				for (int k = 0; k + 1 < crossings.Count; k += 2)
				{
					int xs = Math.Max((int)Math.Ceiling((float)crossings[k]), 0);
					int xe = Math.Min((int)Math.Floor((float)crossings[k + 1]), width - 1);
					for (int x = xs; x <= xe; x++)
						cavity[x + y * width] = 1;
				}
			}

			for (int i = 0; i < len; i++)
			{
				Point p = contour[i];
				if (p.X >= 0 && p.X < width && p.Y >= 0 && p.Y < height)
					cavity[p.X + p.Y * width] = 1;

				// The brush covers (dx/rx)^2 + (dy/ry)^2 <= 1, compared without division.
				for (int dx = -rx; dx <= rx; dx++)
				{
					for (int dy = -ry; dy <= ry; dy++)
					{
						if ((float)dx * dx * ry * ry + (float)dy * dy * rx * rx > (float)rx * rx * ry * ry)
							continue;
						int x = p.X + dx;
						int y = p.Y + dy;
						if (x >= 0 && x < width && y >= 0 && y < height)
							doughnut[x + y * width] = 1;
					}
				}
			}

			cavity.Remove(doughnut);
		}

		/// <summary>
		/// Calculate inner statistics of a masked area
		/// </summary>
		/// <param name="brightG">Bright data</param>
		/// <param name="background">Background level</param>
		/// <param name="cavityMask">Image mask for inner area</param>
		/// <param name="centerBright">Return average value</param>
		/// <param name="standardDeviationInside">Return standard deviation</param>
		/// <param name="innerHist">Return inner histogram</param>
		public static void CalculateInnerStatistics(
			short[,] brightG, float background, D2MaskData cavityMask,
			out float centerBright, out float standardDeviationInside, out Histogram innerHist)
		{
			centerBright = 0;
			standardDeviationInside = 0;

			short[] cbt;
			short p;

			int width = brightG.GetLength(0);
			int height = brightG.GetLength(1);

			ArrayList centerbtemp = new ArrayList();

			for(int i = 0; i < width; i++)
			{
				for (int j = 0; j < height; j++)
				{
					if (cavityMask.Data[i + j * width] == 1)
					{
						p = brightG[i, j];

						if (p > background)
						{
							centerBright = centerBright + (float)p;
							centerbtemp.Add(p);
						}
					}
				}
			}

			// With 20 or fewer samples the histogram is null, and centerBright still holds the raw
			// sum, not the mean.
			if (centerbtemp.Count <= 20)
			{
				innerHist = null;
				return;
			}
               
			cbt = (short[])centerbtemp.ToArray(typeof(short));

			centerBright = centerBright / (float)centerbtemp.Count;

			for (int j = 0; j < centerbtemp.Count; j++)
			{
				standardDeviationInside = standardDeviationInside + (cbt[j] - centerBright) * (cbt[j] - centerBright);
			}

			standardDeviationInside = standardDeviationInside / (cbt.Length - 1f);
			standardDeviationInside = (float)Math.Sqrt(standardDeviationInside);
			innerHist = new Histogram(cbt, (short)MAX_DENSITY);
		}

		/// <summary>
		/// Calculate outer statistics
		/// </summary>
		/// <param name="background">Background level</param>
		/// <param name="brightG">Bright data</param>
		/// <param name="lineardata">Lattice point</param>
		/// <param name="outsideBright">Return avarage value</param>
		/// <param name="standardDeviationOutside">Return standard deviation</param>
		/// <param name="outerHist">Return outer histogram</param>
		public static void CalculateOuterStatistics(float background, short[,] brightG, Point[] lineardata,
			out float outsideBright, out float standardDeviationOutside, out Histogram outerHist)
		{
			// Maximum value of density in bright data 
			const short DMAX = 32;

			ArrayList centerbtemp;
			short[] cbt;

            centerbtemp = new ArrayList();
			outsideBright = 0;
			standardDeviationOutside = 0;

			short p;
			int i;

			for (i = 0; i < lineardata.Length; i++)
			{
				// The contour points are used as array indices directly. They must already be
				// clamped into the image, for example by CheckContourSize.
				p = brightG[lineardata[i].X, lineardata[i].Y];

				if (p > background)
				{
					outsideBright = outsideBright + (float)p;
					centerbtemp.Add(p);
				}
			}

			// When no point is above background, the mean and the deviation stay 0 and the
			// histogram is null.
			if (centerbtemp.Count != 0)
			{
				outsideBright = outsideBright / (float)centerbtemp.Count;
			}
			else
			{
				outerHist = null;
				return;
			}

			cbt = (short[])centerbtemp.ToArray(typeof(short));
			// The outer histogram uses the fixed DMAX of 32, while the inner statistics use
			// MAX_DENSITY.
			outerHist = new Histogram(cbt, DMAX);

			for (i = 0; i < centerbtemp.Count; i++)
			{
				p = (short)centerbtemp[i];
				if (p > background)
					standardDeviationOutside = standardDeviationOutside + (p - outsideBright) * (p - outsideBright);
			}

			// A single sample would make n−1 zero, so the deviation is reported as 0 instead.
			if (centerbtemp.Count > 1)
			{
				standardDeviationOutside = standardDeviationOutside / ((float)centerbtemp.Count - 1f);
				standardDeviationOutside = (float)Math.Sqrt(standardDeviationOutside);
			}
			else
			{
				standardDeviationOutside = 0;
			}
        }

		#endregion
    }
}
