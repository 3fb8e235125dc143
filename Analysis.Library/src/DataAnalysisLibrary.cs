/*
 * Static image-analysis routines. EstimateMultipoleMoment grows clusters of points in a 3D image
 * while adding up intensity-weighted moments for each cluster. RecursiveFilterSmoothing and
 * RecursiveFilterEdgeDetection are 1D recursive smoothing and derivative filters, and
 * CorrectionOfLanser rescales gradient vectors so their strength no longer depends on direction.
 * Edge filters are tested along one path: CreateStepEdge or CreateRampEdge draws a synthetic edge,
 * a FilterAnalysisLibrary filter computes the gradient, and EstimateFilterError or
 * EstimateFilterCenter pools strengths and angles into means and standard deviations. Images and
 * gradients are indexed flat as x + y*width, and results come back through out or ref parameters
 * or are written into the arrays passed in.
 */
using System;
using System.Drawing;
using System.Collections;
using Analysis.Library;

namespace Analysis.Library
{	
	/// <summary>
	/// DataAnalysisLibrary の概要の説明です。
	/// </summary>
	public partial class DataAnalysisLibrary
	{
		/// <summary>
		/// Row n of moment holds, for cluster n and about centers[n], the sum of values (0), the
		/// first moments (1 to 3), the second moments xx, yy, zz, xy, yz, zx (4 to 9) and a point
		/// count (10), so a row needs at least 11 entries. Batches of points, in the order
		/// SortPoints(centers[n]) gives, are added while the cluster stays nearly isotropic. Points
		/// left unused come back in points.
		/// </summary>
		public static void EstimateMultipoleMoment(D3ImageData image, ref double[,] moment, ref CoordinateF[] centers, ref Coordinate[] points, float ratio)
		{
			int image_width = image.ImageSize.Width;
			int image_height = image.ImageSize.Height;
			int moments_num = moment.GetLength(0);
			int moments_degree = moment.GetLength(1);
			int points_num = points.Length;
			// Each step tries the 8 leading points first, then shrinks the batch by one down to a
			// single point.
			int samp = 8;

            //諸行列・ベクトル
            double[,] tmp;
			CoordinateF[] cen;

            //点データのリスト利用
            ArrayList plist = new ArrayList();
			plist.AddRange(points);

            Coordinate[] ps = new Coordinate[samp];
			double[] mom = new double[moments_degree];
			CoordinateF diff;
			short value;
			CoordinateF d;
			double a, b, c, d2, p, q, r;
			float l1, l2, l3;
			
			for (int n=0; n<moments_num; n++)
			{
				// With fewer than samp points left, growth stops even if some clusters were never
				// tried.
				if (plist.Count<samp) break;
				for (int j=0; j<samp; j++)
				{
					// The first samp-j entries after sorting form the batch tried at this size.
					plist.Sort(new SortPoints(centers[n]));

					for (int i=0; i<samp-j; i++)
					{
						ps[i] = (Coordinate)plist[i];
					}
					// mom restarts from the stored row on every try, so a rejected batch leaves
					// moment untouched.
					for (int i=0; i<moments_degree; i++)
					{
						mom[i] = moment[n, i];
					}
					for (int i=0; i<samp-j; i++)
					{
						diff = ps[i].ToSingle()-centers[n];
						value = image[ps[i].Z][ps[i].X+ps[i].Y*image_width];

                        // The sums are taken about the same center the stored row uses, so old and
                        // new sums add directly; mom[10] counts points whatever their value.
                        mom[0] += value;
                        mom[10] += 1.0;
                        mom[1] += diff.X * value;
                        mom[2] += diff.Y * value;
						mom[3] += diff.Z * value;
						
						mom[4] += diff.X * diff.X * value;
						mom[5] += diff.Y * diff.Y * value;
						mom[6] += diff.Z * diff.Z * value;
						mom[7] += diff.X * diff.Y * value;
						mom[8] += diff.Y * diff.Z * value;
						mom[9] += diff.Z * diff.X * value;
					}

					//重心移動
					d = new CoordinateF((float)(mom[1]/mom[0]), (float)(mom[2]/mom[0]), (float)(mom[3]/mom[0]));
					// d is the weighted centroid relative to the current center. Subtracting d
					// times the total moves the origin there: the first moments become zero, and
					// each second moment becomes sum v·x·y - dx·dy·M, because sum v·x = dx·M.
					mom[1] -= (d.X*mom[0]);
					mom[2] -= (d.Y*mom[0]);
					mom[3] -= (d.Z*mom[0]);

					mom[4] -= d.X * d.X * mom[0];
					mom[5] -= d.Y * d.Y * mom[0];
					mom[6] -= d.Z * d.Z * mom[0];
					mom[7] -= d.X * d.Y * mom[0];
					mom[8] -= d.Y * d.Z * mom[0];
					mom[9] -= d.Z * d.X * mom[0];

                    //固有値・固有ベクトルの計算
                    a = -(mom[4] + mom[5] + mom[6]);
                    // a, b and c are the coefficients of λ³ + aλ² + bλ + c for the symmetric
                    // matrix [[m4,m7,m9],[m7,m5,m8],[m9,m8,m6]]: minus the trace, the sum of the
                    // 2x2 principal minors, and minus the determinant.
                    b = - (mom[7] * mom[7] + mom[8] * mom[8] + mom[9] * mom[9] - mom[4] * mom[5] - mom[5] * mom[6] - mom[6] * mom[4]);
                    c = - (mom[4] * mom[5] * mom[6] + 2 * mom[7] * mom[8] * mom[9] - mom[4] * mom[8] * mom[8] - mom[5] * mom[9] * mom[9] - mom[6] * mom[7] * mom[7]);
                    // Substituting λ = t - a/3 gives t³ + Pt + Q = 0; d2 is -P/3 and p is Q/2.
                    d2 = -(b - a * a / 3) / 3;
                    p = (c + 2 * a * a * a / 27 - a * b / 3) / 2;
                    // Three real roots need d2³ ≥ p²; otherwise the whole method returns, leaving
                    // points as passed in while moment and centers keep the changes made so far.
                    if (d2 * d2 * d2 < p * p) return;
                    // The roots are -a/3 + 2·sqrt(d2)·cos(q), cos(q + 2π/3) and cos(q - 2π/3). For
                    // a diagonal matrix 4, 1, 1: a = -6, b = 9, c = -4, d2 = 1, p = -1 and q = 0,
                    // so l1 = 4, l2 = 1, l3 = 1.
                    r = Math.Pow(d2, 1.5);
                    q = Math.Acos(-p / r) / 3;
                    r = Math.Pow(r, 1.0 / 3);
                    l1 = (float)(-a / 3 + r * Math.Cos(q) * 2);
                    l2 = (float)(-a / 3 + r * (-Math.Cos(q)-Math.Sqrt(3)*Math.Sin(q)));
                    l3 = (float)(-a / 3 + r * (-Math.Cos(q)+Math.Sqrt(3)*Math.Sin(q)));
                    // Square roots turn the eigenvalues into spreads along the principal axes (2,
                    // 1, 1 above). A negative eigenvalue gives NaN, and every comparison with NaN
                    // is false, so such a batch is rejected.
                    l1 = (float)Math.Sqrt(l1);
                    l2 = (float)Math.Sqrt(l2);
                    l3 = (float)Math.Sqrt(l3);

					// Every pairwise ratio must lie strictly between 1/ratio and ratio. With ratio
					// 2, spreads 2, 1, 1 fail because 2/1 is not below 2, while 1.5, 1.2, 1 pass.
					if (l1/l2<ratio && l1/l2>1/ratio
						&& l2/l3<ratio && l2/l3>1/ratio
						&& l3/l1<ratio && l3/l1>1/ratio)
					{
						//異方性指標が条件付近なとき

						plist.RemoveRange(0, samp-j);
						// The accepted batch has left the list; the center moves to the centroid,
						// and the row is stored as central moments about it.
						centers[n] = centers[n] + d;
						for (int i=0; i<moments_degree; i++)
						{
							moment[n, i] = mom[i];
						}
						// n-- cancels the loop's n++, so the same cluster is tried again with
						// fresh points; break skips the smaller batch sizes.
						n--;
						break;
					}
				}

				// n is unchanged here only if no batch size was accepted. If this is the last
				// cluster, a new cluster is seeded from plist[0], the first point in the order
				// sorted for this center.
				if (n==moments_num-1)
				{
					tmp = new double[moments_num + 1, moments_degree];
					for (int i = 0; i < moments_num; i++)
					{
						for (int j = 0; j < moments_degree; j++)
						{
							tmp[i, j] = moment[i, j];
						}
					}

					tmp[moments_num, 0] = image[((Coordinate)plist[0]).Z][((Coordinate)plist[0]).X + ((Coordinate)plist[0]).Y * image_width];
					// The new row has the point's value as its sum, zero first and second moments
					// about its own position, and a count of 1.
					for (int i = 1; i < moments_degree - 1; i++)
					{
						tmp[moments_num, i] = 0.0;
					}
					tmp[moments_num, 10] = 1.0;

					moment = new double[moments_num+1, moments_degree];
					for (int i=0; i<moments_num+1; i++)
					{
						for (int j=0; j<moments_degree; j++)
						{
							moment[i, j] = tmp[i, j];
						}
					}

					cen = new CoordinateF[moments_num+1];
					centers.CopyTo(cen, 0);
					cen[moments_num] = ((Coordinate)plist[0]).ToSingle();
					centers = new CoordinateF[moments_num+1];
					cen.CopyTo(centers, 0);

					// The seed is used up, and since moments_num now counts the new cluster, the
					// loop goes on to it.
					plist.RemoveAt(0);

					moments_num++;
				}
			}
			
			// An empty list is returned as null, not as an empty array.
			if (plist.Count==0)
			{
				points = null;
			}
			else
			{
				points = (Coordinate[])plist.ToArray(typeof(Coordinate));
			}
			
		}

		/// <summary>
		/// Deriche smoothing: a causal pass y1 and an anticausal pass y2, each a second-order
		/// recursion with poles at e^(-gamma)·e^(±i·omega), summed into y. x needs at least 2
		/// elements, and omega must be nonzero because a3 divides by it.
		/// </summary>
		public static void RecursiveFilterSmoothing(double[] x, out double[] y, float gamma, float omega) 
		{
			int n = x.Length;
			double[] y1 = new double[n];
			double[] y2 = new double[n];
			double b1, b2, b3, b4, a1, a2, a3;
			a3 = 2 * Math.Exp(-gamma) * Math.Sin(omega) * gamma / omega;
			a2 = -2 * Math.Exp(-gamma) * Math.Cos(omega);
			b2 = Math.Exp(-2 * gamma);
			// b1 makes b1+a1+b3+b4 = b1(1+a3-b2) = 1+a2+b2, so the two passes together have gain 1
			// on a constant signal.
			b1 = (1 + a2 + b2) / (1 + a3 - b2);
			a1 = (a2 + a3) * b1 / 2;
			b4 = (-a2 + a3) * b1 / 2;
			b3 = -b2 * b1;
			// Each pass starts as if the signal kept its end value beyond the border, so a
			// constant input c comes out as c at every index, ends included.
			y1[0] = (b1 + a1) / (1 + a2 + b2) * x[0];
			y1[1] = b1 * x[1] + a1 * x[0] - (a2 + b2) * y1[0];
			y2[n-1] = (b4 + b3) / (1 + a2 + b2) * x[n-1];
			y2[n-2] = (b4 + b3) * x[n-1] - (a2 + b2) * y2[n-1];

			int i;
			int j;
			// Because j = n-1-i, both conditions end together: n-2 steps fill y1 forward from 2
			// and y2 backward from n-3.
			for (i=2, j=n-1-i; i<n && j>=0; i++, j--)
			{
				y1[i] = b1 * x[i] + a1 * x[i-1] - a2 * y1[i-1] - b2 * y1[i-2];
				y2[j] = b4 * x[j+1] + b3 * x[j+2] - a2 * y2[j+1] - b2 * y2[j+2];
			}

			y = new double[n];
			for (i=0; i<n; i++) //Dericheスムージング後
			{
				y[i] = y1[i] + y2[i];
			}
		}

        /// <summary>
        /// Deriche derivative filter: the causal pass weighs past samples negatively and the
        /// anticausal pass weighs future samples positively, so y is positive where the signal
        /// rises. It needs at least 2 samples.
        /// </summary>
        public static void RecursiveFilterEdgeDetection(double[] x, out double[] y, float gamma, float omega)
		{
			int n = x.Length;
			double[] y1 = new double[n];
			double[] y2 = new double[n];
			double b1, a2, b2;
			a2 = -2 * Math.Exp(-gamma) * Math.Cos(omega);
			b2 = Math.Exp(-2 * gamma);
			// With b1 = 1+a2+b2, a constant c gives y1 = -c and y2 = c, and so zero output
			// everywhere; the edge values start at these steady values.
			b1 = 1 + a2 + b2;
			y1[0] = (-b1 / (1 + a2 + b2)) * x[0];
			y1[1] = -b1 * x[0] - (a2 + b2) * y1[0];
			y2[n-1] = (b1 / (1 + a2 + b2)) * x[n-1];
			y2[n-2] = b1 * x[n-1] - (a2 + b2) * y2[n-1];

			int i;
			int j;
			for (i=2, j=n-1-i; i<n && j>=0; i++, j--)
			{
				// Neither pass reads x[i] itself, so a single spike gives 0 at the spike and
				// responses of opposite sign on each side.
				y1[i] = -b1 * x[i-1] - a2 * y1[i-1] - b2 * y1[i-2];
				y2[j] = b1 * x[j+1] - a2 * y2[j+1] - b2 * y2[j+2];
			}

			y = new double[n];
			for (i=0; i<n; i++) 
			{
				y[i] = y1[i] + y2[i];
			}
		}

		/// <summary>
		/// Lanser correction of a Deriche gradient, in place. The separable filter answers a
		/// straight step edge whose normal lies at angle phi with the strength I(phi), the integral
		/// of f(t sin phi) f(t cos phi) dt, where f(x) = e^(-gamma|x|)(gamma sin(omega|x|) +
		/// omega cos(omega x)) is the smoothing kernel whose derivative the edge filter is. Each
		/// vector is scaled by I(0)/I(phi), which keeps its direction and makes the strength the
		/// same in every direction. A null grad, from invalid parameters, is left alone.
		/// </summary>
		public static void CorrectionOfLanser(PointF[] grad, float gamma, float omega)
		{
			if (grad == null) return;

			double g2 = gamma * gamma;
			double w2 = omega * omega;
			// I(0) = f(0) times the integral of f.
			double i0 = 4 * gamma * w2 / (g2 + w2);
			double m, a, b, p, q1, q2, iphi;
			for (int k=0; k<grad.Length; k++)
			{
				m = Math.Sqrt(grad[k].X*grad[k].X+grad[k].Y*grad[k].Y);
				// A zero vector has no direction and would divide by m, so it stays zero.
				if (m == 0) continue;
				// a = |sin phi| and b = |cos phi| of the gradient direction.
				a = Math.Abs(grad[k].Y) / m;
				b = Math.Abs(grad[k].X) / m;
				// The kernel product is e^(-pt) times cos(q1 t), cos(q2 t) and sin(q2 t), whose
				// integrals over t >= 0 are p/(p²+q²) and q/(p²+q²).
				p = gamma * (a + b);
				q1 = omega * (a - b);
				q2 = omega * (a + b);
				// At phi = 0 (a = 0, b = 1) the three terms add up to
				// 4·gamma·omega²/(gamma²+omega²) = i0, so horizontal gradients keep their length.
				// Swapping a and b only flips the sign of q1, which is squared, so both axes get
				// the same correction.
				iphi = (g2 + w2) * p / (p*p + q1*q1) + (w2 - g2) * p / (p*p + q2*q2)
					+ 2 * gamma * omega * q2 / (p*p + q2*q2);
				grad[k].X = (float)(grad[k].X * i0 / iphi);
				grad[k].Y = (float)(grad[k].Y * i0 / iphi);
			}
		}

		/// <summary>
		/// The two-dimensional gradient, grad[x, y], is corrected through the flat overload.
		/// </summary>
		public static void CorrectionOfLanser(PointF[,] grad, float gamma, float omega)
		{
			if (grad == null) return;

			int width = grad.GetLength(0);
			int height = grad.GetLength(1);
			// Uses the flat layout i + j*width with width = GetLength(0). PointF is a struct, so
			// changes made in flat reach grad only through the copy back.
			PointF[] flat = new PointF[width*height];
			for (int i=0; i<width; i++)
			{
				for (int j=0; j<height; j++)
				{
					flat[i+j*width] = grad[i, j];
				}
			}
			CorrectionOfLanser(flat, gamma, omega);
			for (int i=0; i<width; i++)
			{
				for (int j=0; j<height; j++)
				{
					grad[i, j] = flat[i+j*width];
				}
			}
		}

		/// <summary>
		/// Gradient magnitude per pixel, read as x + y*width, so the filter must return
		/// width*height vectors.
		/// </summary>
		public static void CalculateEdgeStrengthPrewitt(D2ImageData data_in, out D2ImageDataF data_out)
		{
			int width = data_in.DataSize.Width;
			int height = data_in.DataSize.Height;

			data_out = new D2ImageDataF(new Size(width, height));

            PointF[] grad;
			FilterAnalysisLibrary.FilterPrewitt(data_in, out grad);
			for (int i=0; i<width; i++)
			{
				for (int j=0; j<height; j++)
				{
					data_out[i+j*width] = (float)Math.Sqrt(grad[i+j*width].X*grad[i+j*width].X+grad[i+j*width].Y*grad[i+j*width].Y);
				}
			}
			
		}

		/// <summary>
		/// As the Prewitt version, but with the Sobel gradient.
		/// </summary>
		public static void CalculateEdgeStrengthSobel(D2ImageData data_in, out D2ImageDataF data_out)
		{
			int width = data_in.DataSize.Width;
			int height = data_in.DataSize.Height;
			data_out = new D2ImageDataF(new Size(width, height));

            PointF[] grad;
			FilterAnalysisLibrary.FilterSobel(data_in, out grad);
			for (int i=0; i<width; i++)
			{
				for (int j=0; j<height; j++)
				{
					data_out[i+j*width] = (float)Math.Sqrt(grad[i+j*width].X*grad[i+j*width].X+grad[i+j*width].Y*grad[i+j*width].Y);
				}
			}
		}

		/// <summary>
		/// As the Prewitt version, with gamma and omega passed to the Deriche filter.
		/// </summary>
		public static void CalculateEdgeStrengthDeriche(D2ImageData data_in, out D2ImageDataF data_out, float gamma, float omega)
		{
			int width = data_in.DataSize.Width;
			int height = data_in.DataSize.Height;
			data_out = new D2ImageDataF(new Size(width, height));

            PointF[] grad;
			FilterAnalysisLibrary.FilterDeriche(data_in, out grad, gamma, omega);
			for (int i=0; i<width; i++)
			{
				for (int j=0; j<height; j++)
				{
					data_out[i+j*width] = (float)Math.Sqrt(grad[i+j*width].X*grad[i+j*width].X+grad[i+j*width].Y*grad[i+j*width].Y);
				}
			}
		}

		/// <summary>
		/// As the Prewitt version, with the Lanser-corrected gradient.
		/// </summary>
		public static void CalculateEdgeStrengthLanser(D2ImageData data_in, out D2ImageDataF data_out, float gamma, float omega)
		{
			int width = data_in.DataSize.Width;
			int height = data_in.DataSize.Height;
			data_out = new D2ImageDataF(new Size(width, height));

            PointF[] grad;
			FilterAnalysisLibrary.FilterLanser(data_in, out grad, gamma, omega);
			for (int i=0; i<width; i++)
			{
				for (int j=0; j<height; j++)
				{
					data_out[i+j*width] = (float)Math.Sqrt(grad[i+j*width].X*grad[i+j*width].X+grad[i+j*width].Y*grad[i+j*width].Y);
				}
			}
		}

		/// <summary>
		/// Only which side of 45 phi lies on matters here; there is no range check in this method
		/// or in EstimateFilterError.
		/// </summary>
		public static void CalculatePrewittError(D2ImageData data_in, int phi, ref float strAve, ref float strErr, ref float angAve, ref float angErr)
		{
			int width = data_in.DataSize.Width;
			int height = data_in.DataSize.Height;


			PointF[] grad;
			D2ImageDataF strength = new D2ImageDataF(new Size(width, height));
			FilterAnalysisLibrary.FilterPrewitt(data_in, out grad);
			for (int i=0; i<width; i++)
			{
				for (int j=0; j<height; j++)
				{
					strength[i+j*width] = (float)Math.Sqrt(grad[i+j*width].X*grad[i+j*width].X+grad[i+j*width].Y*grad[i+j*width].Y);
				}
			}

			EstimateFilterError(strength, grad, phi, ref strAve, ref strErr, ref angAve, ref angErr);
		}

		/// <summary>
		/// Samples the Prewitt gradient along the known edge line through (x, y) at angle phi.
		/// </summary>
		public static void CalculatePrewittCenter(D2ImageData data_in, int phi, int x, int y, ref float strAve, ref float strErr, ref float angAve, ref float angErr)
		{
			int width = data_in.DataSize.Width;
			int height = data_in.DataSize.Height;

			PointF[] grad;
			FilterAnalysisLibrary.FilterPrewitt(data_in, out grad);
			EstimateFilterCenter(grad, data_in.DataSize, phi, x, y, ref strAve, ref strErr, ref angAve, ref angErr);
		}

		public static void CalculateSobelError(D2ImageData data_in, int phi, ref float strAve, ref float strErr, ref float angAve, ref float angErr)
		{
			// phi outside 0 to 90 leaves all four results as passed in.
			if (phi<0 || phi>90) return;

			int width = data_in.DataSize.Width;
			int height = data_in.DataSize.Height;

			PointF[] grad;
			FilterAnalysisLibrary.FilterSobel(data_in, out grad);
			D2ImageDataF strength = new D2ImageDataF(new Size(width, height));
			for (int i=0; i<width; i++)
			{
				for (int j=0; j<height; j++)
				{
					strength[i+j*width] = (float)Math.Sqrt(grad[i+j*width].X*grad[i+j*width].X+grad[i+j*width].Y*grad[i+j*width].Y);
				}
			}

			EstimateFilterError(strength, grad, phi, ref strAve, ref strErr, ref angAve, ref angErr);
		}

		public static void CalculateSobelCenter(D2ImageData data_in, int phi, int x, int y, ref float strAve, ref float strErr, ref float angAve, ref float angErr)
		{
			if (phi<0 || phi>90) return;

			int width = data_in.DataSize.Width;
			int height = data_in.DataSize.Height;

			PointF[] grad;
			FilterAnalysisLibrary.FilterSobel(data_in, out grad);
			EstimateFilterCenter(grad, data_in.DataSize, phi, x, y, ref strAve, ref strErr, ref angAve, ref angErr);
		}

		/// <summary>
		/// Deriche form of CalculatePrewittError, again without a phi check.
		/// </summary>
		public static void CalculateDericheError(D2ImageData data_in, int phi, ref float strAve, ref float strErr, ref float angAve, ref float angErr, float gamma, float omega)
		{
			int width = data_in.DataSize.Width;
			int height = data_in.DataSize.Height;

			PointF[] grad;
			D2ImageDataF strength = new D2ImageDataF(new Size(width, height));
			FilterAnalysisLibrary.FilterDeriche(data_in, out grad, gamma, omega);
			for (int i=0; i<width; i++)
			{
				for (int j=0; j<height; j++)
				{
					strength[i+j*width] = (float)Math.Sqrt(grad[i+j*width].X*grad[i+j*width].X+grad[i+j*width].Y*grad[i+j*width].Y);
				}
			}

			EstimateFilterError(strength, grad, phi, ref strAve, ref strErr, ref angAve, ref angErr);
		}

		public static void CalculateDericheCenter(D2ImageData data_in, int phi, int x, int y, ref float strAve, ref float strErr, ref float angAve, ref float angErr, float gamma, float omega)
		{
			int width = data_in.DataSize.Width;
			int height = data_in.DataSize.Height;

			PointF[] grad;
			FilterAnalysisLibrary.FilterDeriche(data_in, out grad, gamma, omega);
			EstimateFilterCenter(grad, data_in.DataSize, phi, x, y, ref strAve, ref strErr, ref angAve, ref angErr);
		}

		public static void CalculateLanserError(D2ImageData data_in, int phi, ref float strAve, ref float strErr, ref float angAve, ref float angErr, float gamma, float omega)
		{
			int width = data_in.DataSize.Width;
			int height = data_in.DataSize.Height;


			PointF[] grad;
			D2ImageDataF strength = new D2ImageDataF(new Size(width, height));
			FilterAnalysisLibrary.FilterLanser(data_in, out grad, gamma, omega);
			for (int i=0; i<width; i++)
			{
				for (int j=0; j<height; j++)
				{
					strength[i+j*width] = (float)Math.Sqrt(grad[i+j*width].X*grad[i+j*width].X+grad[i+j*width].Y*grad[i+j*width].Y);
				}
			}

			EstimateFilterError(strength, grad, phi, ref strAve, ref strErr, ref angAve, ref angErr);
		}

		public static void CalculateLanserCenter(D2ImageData data_in, int phi, int x, int y, ref float strAve, ref float strErr, ref float angAve, ref float angErr, float gamma, float omega)
		{
			int width = data_in.DataSize.Width;
			int height = data_in.DataSize.Height;

			PointF[] grad;
			FilterAnalysisLibrary.FilterLanser(data_in, out grad, gamma, omega);
			EstimateFilterCenter(grad, data_in.DataSize, phi, x, y, ref strAve, ref strErr, ref angAve, ref angErr);
		}


		//エッジ抽出フィルター関連

        public static void EstimateFilterError(D2ImageDataF strength, PointF[] grad, int phi, ref float strAve, ref float strErr, ref float angAve, ref float angErr)
		{
			// For each scan line, the pixels of greatest strength are collected; their strengths
			// and angles are pooled over all lines into means and population standard deviations.
			int width = strength.DataSize.Width;
			int height = strength.DataSize.Height;
			ArrayList str_temp = new ArrayList();
			ArrayList ang_temp = new ArrayList();

			double s, a;
			int index;
			double[][] s_ave, a_ave;
			int scan_num, mid;
			// phi up to 45 scans each column from top to bottom; above 45 it scans each row.
			if (phi<=45) 
			{
				scan_num = width;
				mid = height;
			}
			else
			{
				scan_num = height;
				mid = width;
			}
			// Two lines at each end are skipped. Below 4 lines the array length is negative, and
			// exactly 4 collects nothing, so every result is NaN from 0/0.
			s_ave = new double[scan_num-4][];
			a_ave = new double[scan_num-4][];

			for (int i=2; i<scan_num-2; i++)
			{
				double tmp = double.MinValue;
				str_temp.Clear();
				ang_temp.Clear();
				for (int j=0; j<mid; j++)
				{
					if (phi<=45)
					{
						index = i+j*width;
					}
					else
					{
						index = j+i*width;
					}
					// A larger value clears the lists, so every pixel that ties the maximum is
					// kept: strengths 1, 3, 2, 3 leave [3, 3].
					if (tmp < strength[index])
					{
						str_temp.Clear();
						ang_temp.Clear();
					}
					tmp = Math.Max(tmp, strength[index]);
					if (tmp==strength[index])
					{
						s = tmp;
						// Angle of (gy, -gx), the gradient turned by -90 degrees, in the range
						// -180 to 180.
						a = Math.Atan2(-grad[index].X, grad[index].Y)*180/Math.PI;
						str_temp.Add(s);
						ang_temp.Add(a);
					}
				}

				s_ave[i-2] = (double[])str_temp.ToArray(typeof(double));
				a_ave[i-2] = (double[])ang_temp.ToArray(typeof(double));
			}

			double ave = 0, err=0;
			int num = 0;
			for (int i=0; i<s_ave.Length; i++)
			{
				for (int j=0; j<s_ave[i].Length; j++)
				{
					ave += s_ave[i][j];
				}
				num += s_ave[i].Length;
			}
			// The average is taken over all pixels, not per line, so lines with ties weigh more.
			ave /= num;
			strAve = (float)ave;
			for (int i=0; i<s_ave.Length; i++)
			{
				for (int j=0; j<s_ave[i].Length; j++)
				{
					err += ((s_ave[i][j]-ave)*(s_ave[i][j]-ave));
				}
			}
			err /= num;
			err = Math.Sqrt(err);
			strErr = (float)err;

			ave = 0;
			err = 0;
			num = 0;
			for (int i=0; i<a_ave.Length; i++)
			{
				for (int j=0; j<a_ave[i].Length; j++)
				{
					ave += a_ave[i][j];
				}
				num += a_ave[i].Length;
			}
			ave /= num;
			angAve = (float)ave;
			for (int i=0; i<a_ave.Length; i++)
			{
				for (int j=0; j<a_ave[i].Length; j++)
				{
					err += ((a_ave[i][j]-ave)*(a_ave[i][j]-ave));
				}
			}
			err /= num;
			err = Math.Sqrt(err);
			angErr = (float)err;
		}

        /// <summary>
        /// Like EstimateFilterError, but it samples every pixel within one pixel of the line
        /// through (x, y) at angle phi, instead of per-line maxima.
        /// </summary>
        public static void EstimateFilterCenter(PointF[] grad, Size DataSize, int phi, int x, int y, ref float strAve, ref float strErr, ref float angAve, ref float angErr)
		{
			if (phi<0 || phi>90) return;

			int width = DataSize.Width;
			int height = DataSize.Height;
			ArrayList str_temp = new ArrayList();
			ArrayList ang_temp = new ArrayList();

			double s, a;
			int index;
			double[][] s_ave, a_ave;
			int mid, scan_num;
			if (phi<=45) 
			{
				scan_num = width;
				mid = height;
			}
			else
			{
				scan_num = height;
				mid = width;
			}
			s_ave = new double[scan_num-4][];
			a_ave = new double[scan_num-4][];

			float d, m, n;
			// Above 45 the roles of x and y swap and the slope is tan(90 - phi), so m always stays
			// between 0 and 1.
			if (phi<=45)
			{
				n = (float)(phi * Math.PI / 180);
				m = (float)Math.Tan(n);
			}
			else
			{
				n = (float)((-phi+90) * Math.PI / 180);
				m = (float)Math.Tan(n);
			}

			for (int i=2; i<scan_num-2; i++)
			{
				str_temp.Clear();
				ang_temp.Clear();
				for (int j=0; j<mid; j++)
				{
					if (phi<=45)
					{
						index = i+j*width;
					}
					else
					{
						index = j+i*width;
					}
					// Perpendicular distance from the pixel to the line j - y = (i - x)*m, or
					// j - x = (i - y)*m when rows are scanned.
					if (phi<=45)
					{
						d = (float)(Math.Abs(j-y-(i-x)*m)/Math.Sqrt(1+m*m));
					}
					else
					{
						d = (float)(Math.Abs(j-x-(i-y)*m)/Math.Sqrt(1+m*m));
					}
					// At phi = 0, d = |j - y|, which keeps one pixel per line. At phi = 45, d =
					// |k|/√2 for an integer offset k, which keeps up to three pixels (k = -1, 0,
					// 1).
					if (d<1)
					{
						s = (float)(Math.Sqrt(grad[index].X*grad[index].X+grad[index].Y*grad[index].Y));
						a = Math.Atan2(-grad[index].X, grad[index].Y)*180/Math.PI;
						str_temp.Add(s);
						ang_temp.Add(a);
					}
				}

				s_ave[i-2] = (double[])str_temp.ToArray(typeof(double));
				a_ave[i-2] = (double[])ang_temp.ToArray(typeof(double));
			}

			double ave = 0, err=0;
			int num = 0;
			for (int i=0; i<s_ave.Length; i++)
			{
				for (int j=0; j<s_ave[i].Length; j++)
				{
					ave += s_ave[i][j];
				}
				num += s_ave[i].Length;
			}
			// If no pixel lies near the line, num is 0 and every result is NaN.
			ave /= num;
			strAve = (float)ave;
			for (int i=0; i<s_ave.Length; i++)
			{
				for (int j=0; j<s_ave[i].Length; j++)
				{
					err += ((s_ave[i][j]-ave)*(s_ave[i][j]-ave));
				}
			}
			err /= num;
			err = Math.Sqrt(err);
			strErr = (float)err;

			ave = 0;
			err = 0;
			num = 0;
			for (int i=0; i<a_ave.Length; i++)
			{
				for (int j=0; j<a_ave[i].Length; j++)
				{
					ave += a_ave[i][j];
				}
				num += a_ave[i].Length;
			}
			ave /= num;
			angAve = (float)ave;
			for (int i=0; i<a_ave.Length; i++)
			{
				for (int j=0; j<a_ave[i].Length; j++)
				{
					err += ((a_ave[i][j]-ave)*(a_ave[i][j]-ave));
				}
			}
			err /= num;
			err = Math.Sqrt(err);
			angErr = (float)err;
		}


        /// <summary>
        /// ステップエッジを生成
        /// </summary>
        /// <param name="data">生成先</param>
        /// <param name="x">境界線が通る点のX</param>
        /// <param name="y">境界線が通る点のY</param>
        /// <param name="phi">境界線の法線方向、X軸正方向から-180～+180で指定</param>
        public static void CreateStepEdge(D2ImageData data, int x, int y, float phi)
        {
            int width = data.DataSize.Width;
            int height = data.DataSize.Height;

            // Brings phi into -180 to 180 by whole turns: 200 becomes -160 and -200 becomes 160,
            // since the int cast truncates toward zero.
            if (phi>180)
            {
                phi -= (int)((phi+180)/360)*360;
            }
            else if (phi<-180)
            {
                phi -= (int)((phi-180)/360)*360;
            }

            float m, d, t;
            short value1 = 1000;
            short value2 = 0;
            // Each branch uses an angle t of at most 45 degrees, so tan(t) stays within [-1, 1]
            // and never meets the infinite slope at 90.
            if (phi<=45 && phi>=-45)
            {
                t = (float)(phi*Math.PI/180);
                m = (float)Math.Tan(t);
                for (int i=0; i<width; i++)
                {
                    for (int j=0; j<height; j++)
                    {
                        // Vertical offset from the line; only its sign matters. Pixels on the line
                        // (d = 0) get 1000 in every branch.
                        d = j-y-(i-x)*m;
                        if (d>=0)
                        {
                            data[i+j*width] = value1;
                        }
                        else
                        {
                            data[i+j*width] = value2;
                        }
                    }
                }
            }
            else if ((phi<=180 && phi>=135) || (phi<=-135 && phi >= -180))
            {
                // Angles near ±180 reuse the line of phi ∓ 180 with the sides swapped: phi = 0
                // lights rows j ≥ y, phi = 180 lights rows j ≤ y.
                if (phi<=180 && phi>=135)
                {
                    t = (float)((phi-180)*Math.PI/180);
                }
                else
                {
                    t = (float)((phi+180)*Math.PI/180);
                }

                m = (float)Math.Tan(t);
                for (int i=0; i<width; i++)
                {
                    for (int j=0; j<height; j++)
                    {
                        d = j-y-(i-x)*m;
                        if (d<=0)
                        {
                            data[i+j*width] = value1;
                        }
                        else
                        {
                            data[i+j*width] = value2;
                        }
                    }
                }

            }
            else if (phi<135 && phi>45)
            {
                // phi = 90 gives t = 0 and lights columns i ≤ x.
                t = (float)((-phi+90)*Math.PI/180);
                m = (float)Math.Tan(t);
                for (int i=0; i<width; i++)
                {
                    for (int j=0; j<height; j++)
                    {
                        d = i-x-(j-y)*m;
                        if (d<=0)
                        {
                            data[i+j*width] = value1;
                        }
                        else
                        {
                            data[i+j*width] = value2;
                        }
                    }
                }
            }
            else
            {
                // Covers -135 to -45: phi = -90 lights columns i ≥ x.
                t = (float)((-phi-90)*Math.PI/180);
                m = (float)Math.Tan(t);
                for (int i=0; i<width; i++)
                {
                    for (int j=0; j<height; j++)
                    {
                        d = i-x-(j-y)*m;
                        if (d>=0)
                        {
                            data[i+j*width] = value1;
                        }
                        else
                        {
                            data[i+j*width] = value2;
                        }
                    }
                }
            }

           
        }

        /// <summary>
        /// リニアエッジを生成
        /// </summary>
        /// <param name="data">生成先</param>
        /// <param name="x">境界線が通る点のX</param>
        /// <param name="y">境界線が通る点のY</param>
        /// <param name="phi">境界線の法線方向、X軸正方向から-180～+180で指定</param>
        /// <param name="sigma">境界線が通る点から±sigma画素分傾きが変化する(長さは2sigma)</param>
        public static void CreateRampEdge(D2ImageData data, int x, int y, float phi, int sigma)
        {
            // A negative sigma leaves data untouched. Sigma 0 makes both levels 0, and since every
            // d is ≥ 0 or ≤ 0 the ramp is never used.
            if (sigma<0) return;

            int width = data.DataSize.Width;
            int height = data.DataSize.Height;

            if (phi>180)
            {
                phi -= (int)((phi+180)/360)*360;
            }
            else if (phi<-180)
            {
                phi -= (int)((phi-180)/360)*360;
            }

            float m, d, t;
            // The levels ±1000·sigma give a slope div = 1000 per pixel for any sigma, and a
            // midpoint off of 0.
            short value1 = (short)(1000*sigma);
            short value2 = (short)(-1000*sigma);
            short off;
            float div = (value1-value2)/((float)sigma*2.0f);
            if ((value1+value2)>=0)
            {
                off = (short)((value1+value2)/2.0f+0.5f);
            }
            else
            {
                off = (short)((value1+value2)/2.0f-0.5f);
            }
            float calcvalue;
            
            if (phi<=45 && phi>=-45)
            {
                t = (float)(phi*Math.PI/180);
                m = (float)Math.Tan(t);
                for (int i=0; i<width; i++)
                {
                    for (int j=0; j<height; j++)
                    {
                        // Dividing by sqrt(1+m²) makes d the true perpendicular distance, so sigma
                        // is in pixels across the edge.
                        d = (j-y-(i-x)*m)/(float)Math.Sqrt(1+m*m);
                        if (d>=sigma)
                        {
                            data[i+j*width] = value1;
                        }
                        else if (d<=-sigma)
                        {
                            data[i+j*width] = value2;
                        }
                        else
                        {
                            // Values are rounded half away from zero: with sigma = 2, d = 0.5
                            // gives 500, d = 1.3 gives 1300, and d ≥ 2 is held at 2000.
                            calcvalue = off + d*div;
                            if (calcvalue>=0)
                            {
                                data[i+j*width] = (short)(calcvalue+0.5f);
                            }
                            else
                            {
                                data[i+j*width] = (short)(calcvalue-0.5f);
                            }
                        }
                    }
                }
            }
            else if ((phi<=180 && phi>=135) || (phi<=-135 && phi >= -180))
            {
                if (phi<=180 && phi>=135)
                {
                    t = (float)((phi-180)*Math.PI/180);
                }
                else
                {
                    t = (float)((phi+180)*Math.PI/180);
                }

                m = (float)Math.Tan(t);
                for (int i=0; i<width; i++)
                {
                    for (int j=0; j<height; j++)
                    {
                        d = (j-y-(i-x)*m)/(float)Math.Sqrt(1+m*m);
                        if (d<=-sigma)
                        {
                            data[i+j*width] = value1;
                        }
                        else if (d>=sigma)
                        {
                            data[i+j*width] = value2;
                        }
                        else
                        {
                            // Here the bright side is d ≤ -sigma, so the ramp subtracts d·div to
                            // rise toward it.
                            calcvalue = off - d*div;
                            if (calcvalue>=0)
                            {
                                data[i+j*width] = (short)(calcvalue+0.5f);
                            }
                            else
                            {
                                data[i+j*width] = (short)(calcvalue-0.5f);
                            }
                        }
                    }
                }

            }
            else if (phi<135 && phi>45)
            {
                t = (float)((-phi+90)*Math.PI/180);
                m = (float)Math.Tan(t);
                for (int i=0; i<width; i++)
                {
                    for (int j=0; j<height; j++)
                    {
                        d = (i-x-(j-y)*m)/(float)Math.Sqrt(1+m*m);
                        if (d<=-sigma)
                        {
                            data[i+j*width] = value1;
                        }
                        else if (d>=sigma)
                        {
                            data[i+j*width] = value2;
                        }
                        else
                        {
                            calcvalue = off - d*div;
                            if (calcvalue>=0)
                            {
                                data[i+j*width] = (short)(calcvalue+0.5f);
                            }
                            else
                            {
                                data[i+j*width] = (short)(calcvalue-0.5f);
                            }
                        }
                    }
                }
            }
            else
            {
                t = (float)((-phi-90)*Math.PI/180);
                m = (float)Math.Tan(t);
                for (int i=0; i<width; i++)
                {
                    for (int j=0; j<height; j++)
                    {
                        d = (i-x-(j-y)*m)/(float)Math.Sqrt(1+m*m);
                        if (d>=sigma)
                        {
                            data[i+j*width] = value1;
                        }
                        else if (d<=-sigma)
                        {
                            data[i+j*width] = value2;
                        }
                        else
                        {
                            calcvalue = off + d*div;
                            if (calcvalue>=0)
                            {
                                data[i+j*width] = (short)(calcvalue+0.5f);
                            }
                            else
                            {
                                data[i+j*width] = (short)(calcvalue-0.5f);
                            }
                        }
                    }
                }
            }
        }
	}
}
