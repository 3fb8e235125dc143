/*
 * Smoothing, edge and gradient filters, and coarse-graining pyramids, all provided as static
 * overloads of a class with a private constructor. Many overloads form chains. A one-argument
 * in-place form allocates a scratch array, calls the two-array form and copies the result back.
 * The short forms widen to float, call a float worker and round half away from zero. The 2-D
 * filters on short[,] and three-plane float[,,] arrays test each window against a disk mask of
 * diameter radius, centred on the array, with a default of 1000; the D2ImageData forms work on a
 * flat row-major buffer indexed x + y*width with a window half-width N, and the Deriche and Lanser
 * forms hand rows and columns to the recursive filters of DataAnalysisLibrary.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Analysis.Library
{
    //フィルターのクラス
    public partial class FilterAnalysisLibrary
    {
        //private constructor
        private FilterAnalysisLibrary()
        {
        }
        /// <summary>
        /// Smooths data in place. The out overload builds the result in a fresh array, and each
        /// value is then copied back into data, so callers holding the reference see the change.
        /// </summary>
        public static void FilterGaussian(float[] data, int sigma)
        {
            float[] d_wk;
            FilterGaussian(data, sigma, out d_wk);
            for (int i = 0; i < data.Length; i++)
                data[i] = d_wk[i];
        }
        /// <summary>
        /// Writes a smoothed copy into filtereddata and leaves data unchanged. sigma serves only as
        /// the half-width of the window. Each point i in [sigma, siz - sigma) becomes the sum over
        /// j in [-sigma, sigma] of weight(j) * data[i - j]. The first and last sigma points keep
        /// their input values, and if 2*sigma &gt;= siz no point is filtered and the output equals
        /// the input.
        /// </summary>
        public static void FilterGaussian(float[] data, int sigma, out float[] filtereddata)
        {
            int siz = data.Length;						//データ点数を記録
            filtereddata = new float[siz];
            // Seeding the output with the input is what leaves the end points, which the loop
            // never reaches, at their original values.
            data.CopyTo(filtereddata, 0);				//フィルタリング後のデータ格納先を初期化

            // For siz 10 and sigma 2 the loop covers i = 2..7, and each window reads
            // data[i-2]..data[i+2]. That stays in range because i is at least sigma and below siz
            // - sigma.
            for (int i = sigma; i < siz - sigma; i++) {
                float t = 0;						//フィルタリング後のデータ(格納用)

                for (int j = -sigma; j <= sigma; j++) {
                    // The exponent uses j alone, so the spread is fixed at 1 whatever sigma is,
                    // and the weights are not divided by their sum. For sigma 1 the three weights
                    // are about 0.242, 0.399 and 0.242, adding to about 0.883. -j * j is computed
                    // in int and then divided by the double 2.0, so the half is kept.
                    float weight = (float)(Math.Exp(-j * j / 2.0) / Math.Sqrt(2 * Math.PI));
                    // Reading data[i - j] instead of data[i + j] gives the same sum, because
                    // weight(j) equals weight(-j).
                    float q = data[i - j];
                    t = t + weight * q;
                }
                filtereddata[i] = t;			//フィルタリング後のデータをまとめる
            }
        }
        /// <summary>
        /// Integer in-place form. Each result is rounded by adding 0.5 and truncating in the int
        /// cast. That rounds halves up for non-negative values, while a negative value such as -2.7
        /// becomes -2.2 and then -2.
        /// </summary>
        public static void FilterGaussian(int[] data, int sigma)
        {
            float[] d_wk;
            FilterGaussian(data, sigma, out d_wk);
            for (int i = 0; i < data.Length; i++)
                data[i] = (int)(d_wk[i] + 0.5);
        }
        /// <summary>
        /// Same computation as the float overload. CopyTo widens each int into the float output, so
        /// integers beyond float's 24-bit mantissa, about 16.7 million, are held only
        /// approximately, both in the untouched end points and in the sums.
        /// </summary>
        public static void FilterGaussian(int[] data, int sigma, out float[] filtereddata)
        {
            int siz = data.Length;						//データ点数を記録
            filtereddata = new float[siz];
            data.CopyTo(filtereddata, 0);				//フィルタリング後のデータ格納先を初期化

            for (int i = sigma; i < siz - sigma; i++) {
                float t = 0;						//フィルタリング後のデータ(格納用)

                for (int j = -sigma; j <= sigma; j++) {
                    float weight = (float)(Math.Exp(-j * j / 2.0) / Math.Sqrt(2 * Math.PI));
                    float q = data[i - j];
                    t = t + weight * q;
                }
                filtereddata[i] = t;			//フィルタリング後のデータをまとめる
            }
        }
        /// <summary>
        /// Default disk. With radius 1000 a pixel counts as inside while its distance from the
        /// array centre is at most 500, so square arrays up to about 700 pixels a side have every
        /// 3x3 window inside the disk.
        /// </summary>
        public static void FilterGaussian(short[,] A)
        {
            FilterGaussian(A, 1000);
            return;
        }
        /// <summary>
        /// B is a scratch image of A's shape, so the worker's shape checks always pass, and its
        /// result then replaces every value of A.
        /// </summary>
        public static void FilterGaussian(short[,] A, int radius)
        {
            //ガウシアンフィルター
            short[,] B = new short[A.GetLength(0), A.GetLength(1)];
            FilterGaussian(A, B, radius);
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    A[i, j] = B[i, j];
        }
        /// <summary>
        /// Writes the filtered image into B with the default radius 1000; A is only read.
        /// </summary>
        public static void FilterGaussian(short[,] A, short[,] B)
        {
            //ガウシアンフィルター
            FilterGaussian(A, B, 1000);
            return;
        }
        /// <summary>
        /// Widens A into a float copy, runs the float worker with sigma 1, then rounds each value
        /// half away from zero into B: 2.5 becomes 3 and -2.5 becomes -3. On a shape mismatch B is
        /// left untouched.
        /// </summary>
        public static void FilterGaussian(short[,] A, short[,] B, int radius)
        {
            //ガウシアンフィルター
            if (A.GetLength(0) != B.GetLength(0))
                //AとBの配列の長さが異なる
                return;
            if (A.GetLength(1) != B.GetLength(1))
                return;

            // C holds the widened input and D the float result. The worker needs separate source
            // and target arrays because it keeps reading A's original neighbours after it has
            // started writing B.
            float[,] C = new float[A.GetLength(0), A.GetLength(1)];
            float[,] D = new float[A.GetLength(0), A.GetLength(1)];
            //配列Aの値を配列Cへコピー
            for (int j = 0; j < A.GetLength(0); j++)
                for (int k = 0; k < A.GetLength(1); k++)
                    C[j, k] = A[j, k];

            //ガウシアンフィルターをC → Dの順で作成する
            FilterGaussian(C, D, 1F, radius);
            //結果をB[,]にコピー
            for (int m = 0; m < A.GetLength(0); m++)
                for (int n = 0; n < A.GetLength(1); n++)
                    if (D[m, n] >= 0)
                        B[m, n] = (short)(D[m, n] + 0.5F);
                    else
                        //四捨五入
                        B[m, n] = (short)(D[m, n] - 0.5F);
        }
        /// <summary>
        /// A 3x3 mean weighted by exp(-(dx*dx+dy*dy)/(2*sigma*sigma)) and divided by the sum of
        /// the weights. Pixels whose window reaches the border or leaves the disk are copied.
        /// </summary>
        public static void FilterGaussian(float[,] A, float[,] B, float sigma, int radius)
        {
            //ガウシアンフィルター
            if (A.GetLength(0) != B.GetLength(0))
                //AとBの配列の長さが異なる
                return;
            if (A.GetLength(1) != B.GetLength(1))
                return;

            float d;
            float r;
            // m is the disk mask: 1 for a pixel inside, 0 for one outside. A window is filtered
            // only when all nine of its mask values are 1.
            byte[,] m = new byte[A.GetLength(0), A.GetLength(1)];
            PointF cr = new PointF();
            // cr is the geometric centre in index units; for a 5x4 array it is (2, 1.5).
            cr.X = (A.GetLength(0) - 1) / 2F;
            cr.Y = (A.GetLength(1) - 1) / 2F;
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++) {
                    // Twice the distance from the centre is compared with radius, so radius acts
                    // as a diameter. With radius 10 a pixel is inside while it lies within 5 of
                    // the centre; a pixel at distance 5.2 gives r = 10.4 and is left out.
                    r = (float)Math.Sqrt((i - cr.X) * (i - cr.X) + (j - cr.Y) * (j - cr.Y)) * 2;
                    if (r > radius)
                        m[i, j] = 0;
                    else
                        m[i, j] = 1;
                }
            // With sigma 1 the weights are 1 at the centre, exp(-0.5) ≈ 0.607 at the four side
            // neighbours and exp(-1) ≈ 0.368 at the four corners. k is about 4.90, so a flat
            // region keeps its value.
            float[,] w = new float[3, 3];
            float k = 0;
            for (int dx = -1; dx <= 1; dx++)
                for (int dy = -1; dy <= 1; dy++) {
                    // The integer numerator is converted to float for the division by the float
                    // denominator, so fractional exponents survive. A sigma of 0 gives 0/0 = NaN
                    // at the centre weight, which makes k and every filtered pixel NaN.
                    w[dx + 1, dy + 1] = (float)Math.Exp(-(dx * dx + dy * dy) / (2 * sigma * sigma));
                    k += w[dx + 1, dy + 1];
                }

            // B starts as a copy of A, so border pixels and pixels whose window leaves the disk
            // keep their input values; the loop below overwrites only the pixels it filters.
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    B[i, j] = A[i, j];
            // Only pixels with a full 3x3 window inside the array are visited, so an array with
            // fewer than three rows or columns comes out as a plain copy.
            for (int i = 1; i < A.GetLength(0) - 1; i++)
                for (int j = 1; j < A.GetLength(1) - 1; j++) {
                    //周辺がRadius以内ならガウシアンフィルターをかける
                    byte n = 1;
                    // n is the product of the nine 0/1 mask values, so a single outside neighbour
                    // makes it 0. The byte cannot overflow because each factor is 0 or 1.
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = -1; dy <= 1; dy++)
                            n *= m[i + dx, j + dy];
                    if (n != 0) {
                        d = 0;
                        // All reads come from A and all writes go to B, so each output depends
                        // only on the original values, whatever order the pixels are visited in.
                        for (int dx = -1; dx <= 1; dx++)
                            for (int dy = -1; dy <= 1; dy++)
                                d += w[dx + 1, dy + 1] * A[i + dx, j + dy];
                        B[i, j] = d / k;
                    }
                }
        }
        /// <summary>
        /// Three-plane input written into B with the default radius 1000.
        /// </summary>
        public static void FilterGaussian(float[, ,] A, short[,] B)
        {
            //ガウシアンフィルター
            FilterGaussian(A, B, 1000);
        }
        /// <summary>
        /// The three planes are pooled into one 3x3x3 window around plane 1, weighted by
        /// exp(-(dx*dx+dy*dy+dz*dz)/2) (sigma 1) and divided by the sum of the weights. Border
        /// pixels and pixels outside the disk take plane 1. The result is rounded away from zero.
        /// </summary>
        public static void FilterGaussian(float[, ,] A, short[,] B, int radius)
        {
            //ガウシアンフィルター
            if (A.GetLength(0) != B.GetLength(0))
                //AとBの配列の長さが異なる
                return;
            if (A.GetLength(1) != B.GetLength(1))
                return;
            // Exactly three planes are required, because the weights and the window below span dz
            // = 0..2 with plane 1 as the centre; any other depth returns with B untouched.
            if (A.GetLength(2) != 3)
                return;

            // C holds the float result. It starts as plane 1, so pixels that are not filtered take
            // the middle plane's value.
            float[,] C = new float[A.GetLength(0), A.GetLength(1)];
            float d;
            float r;
            byte[,] m = new byte[A.GetLength(0), A.GetLength(1)];
            PointF cr = new PointF();
            cr.X = (A.GetLength(0) - 1) / 2F;
            cr.Y = (A.GetLength(1) - 1) / 2F;
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++) {
                    // Same disk mask as the 2-D workers: twice the distance from the centre
                    // against radius.
                    r = (float)Math.Sqrt((i - cr.X) * (i - cr.X) + (j - cr.Y) * (j - cr.Y)) * 2;
                    if (r > radius)
                        m[i, j] = 0;
                    else
                        m[i, j] = 1;
                }
            // With sigma fixed at 1, the weight of an offset is the product of per-axis factors of
            // 1 or exp(-0.5). k is therefore (1 + 2*0.607)^3 ≈ 2.213^3 ≈ 10.84.
            float[, ,] w = new float[3, 3, 3];
            float k = 0;
            for (int dx = -1; dx <= 1; dx++)
                for (int dy = -1; dy <= 1; dy++)
                    for (int dz = 0; dz < 3; dz++) {
                        // dz runs 0..2, and dz - 1 recentres it on plane 1. Dividing by 2.0 makes
                        // the exponent a double, so an odd integer sum such as 1 gives exp(-0.5)
                        // rather than exp(0).
                        w[dx + 1, dy + 1, dz] = (float)Math.Exp(-(dx * dx + dy * dy + (dz - 1) * (dz - 1)) / 2.0);
                        k += w[dx + 1, dy + 1, dz];
                    }

            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    C[i, j] = A[i, j, 1];
            // The loop skips the outer ring, so those pixels keep plane 1 from the copy above.
            for (int i = 1; i < A.GetLength(0) - 1; i++)
                for (int j = 1; j < A.GetLength(1) - 1; j++) {
                    //周辺がRadius以内ならガウシアンフィルターをかける
                    byte n = 1;
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = -1; dy <= 1; dy++)
                            n *= m[i + dx, j + dy];
                    if (n != 0) {
                        d = 0;
                        for (int dx = -1; dx <= 1; dx++)
                            for (int dy = -1; dy <= 1; dy++)
                                for (int dz = 0; dz < 3; dz++)
                                    d += w[dx + 1, dy + 1, dz] * A[i + dx, j + dy, dz];
                        // The 27-term weighted sum over all three planes is normalised by k, so
                        // three planes that all read 100 give 100.
                        C[i, j] = d / k;
                    }
                }
            //結果をB[,]にコピー
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    if (C[i, j] >= 0)
                        B[i, j] = (short)(C[i, j] + 0.5F);
                    else
                        B[i, j] = (short)(C[i, j] - 0.5F);
        }
        /// <summary>
        /// In-place filtering of a three-plane array with the default radius 1000.
        /// </summary>
        public static void FilterGaussian(float[, ,] A)
        {
            //ガウシアンフィルター
            FilterGaussian(A, 1000);
        }
        /// <summary>
        /// Filters each of the first three planes on its own with the 2-D float worker at sigma 1
        /// and writes each result back into its own plane. Unlike the overload that writes short,
        /// planes are not mixed and nothing is rounded. A must have at least three planes, and any
        /// planes beyond the third are left alone.
        /// </summary>
        public static void FilterGaussian(float[, ,] A, int radius)
        {
            //ガウシアンフィルター
            float[,] B = new float[A.GetLength(0), A.GetLength(1)];
            // The planes are copied out first, because the worker reads its source while writing B
            // and so cannot run on a slice of A in place.
            float[,] Kx = new float[A.GetLength(0), A.GetLength(1)];
            float[,] Ky = new float[A.GetLength(0), A.GetLength(1)];
            float[,] Kz = new float[A.GetLength(0), A.GetLength(1)];
            float sigma = 1;
            //X,Y,Zデータの代入
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++) {
                    Kx[i, j] = A[i, j, 0];
                    Ky[i, j] = A[i, j, 1];
                    Kz[i, j] = A[i, j, 2];
                }
            //X
            FilterGaussian(Kx, B, sigma, radius);
            // B is shared by the three calls. No value from a previous plane survives, because the
            // worker first copies its whole source into B.
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    A[i, j, 0] = B[i, j];
            //Y
            FilterGaussian(Ky, B, sigma, radius);
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    A[i, j, 1] = B[i, j];
            //Z
            FilterGaussian(Kz, B, sigma, radius);
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    A[i, j, 2] = B[i, j];
        }
        /// <summary>
        /// Writes the Laplacian of A into B with the default radius 1000.
        /// </summary>
        public static void FilterLaplacian(short[,] A, short[,] B)
        {
            //ラプラシアンフィルター
            FilterLaplacian(A, B, 1000);
            return;
        }
        /// <summary>
        /// Widens A to float, applies the 8-neighbour float Laplacian and rounds each value half
        /// away from zero into B. Pixels the float worker leaves at 0 stay 0 here.
        /// </summary>
        public static void FilterLaplacian(short[,] A, short[,] B, int radius)
        {
            //ラプラシアンフィルター
            if (A.GetLength(0) != B.GetLength(0))
                //AとBの配列の長さが異なる
                return;
            if (A.GetLength(1) != B.GetLength(1))
                return;

            float[,] C = new float[A.GetLength(0), A.GetLength(1)];
            float[,] D = new float[A.GetLength(0), A.GetLength(1)];

            //配列Aの値を配列Cへコピー
            for (int j = 0; j < A.GetLength(0); j++)
                for (int k = 0; k < A.GetLength(1); k++)
                    C[j, k] = A[j, k];
            FilterLaplacian(C, D, radius);
            //結果をB[,]にコピー
            for (int m = 0; m < A.GetLength(0); m++)
                for (int n = 0; n < A.GetLength(1); n++)
                    if (D[m, n] >= 0)
                        B[m, n] = (short)(D[m, n] + 0.5F);
                    else
                        //四捨五入
                        B[m, n] = (short)(D[m, n] - 0.5F);
        }
        /// <summary>
        /// The 8-neighbour Laplacian of the D2ImageData overload: the sum of the eight neighbours
        /// minus 8 times the centre. Border pixels and pixels whose window leaves the disk are 0.
        /// </summary>
        public static void FilterLaplacian(float[,] A, float[,] B, int radius)
        {
            //ラプラシアンフィルター
            if (A.GetLength(0) != B.GetLength(0))
                //AとBの配列の長さが異なる
                return;
            if (A.GetLength(1) != B.GetLength(1))
                return;

            float d;
            float r;
            // Same disk mask as the Gaussian worker: a pixel is inside while twice its distance
            // from the centre is at most radius.
            byte[,] m = new byte[A.GetLength(0), A.GetLength(1)];
            PointF cr = new PointF();
            cr.X = (A.GetLength(0) - 1) / 2F;
            cr.Y = (A.GetLength(1) - 1) / 2F;
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++) {
                    r = (float)Math.Sqrt((i - cr.X) * (i - cr.X) + (j - cr.Y) * (j - cr.Y)) * 2;
                    if (r > radius)
                        m[i, j] = 0;
                    else
                        m[i, j] = 1;
                }

            // B is cleared first, because only filtered pixels are written below. Border pixels
            // and pixels whose window leaves the disk read as 0, not as copies of A.
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    B[i, j] = 0;
            for (int i = 1; i < A.GetLength(0) - 1; i++)
                for (int j = 1; j < A.GetLength(1) - 1; j++) {
                    //周辺がRadius以内ならラプラシアンフィルターをかける
                    byte n = 1;
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = -1; dy <= 1; dy++)
                            n *= m[i + dx, j + dy];
                    if (n != 0) {
                        // Starting from -9 times the centre and then adding all nine window
                        // values, centre included, leaves the eight neighbours minus 8 times the
                        // centre. Across a vertical step from 0 to 100, a centre of 0 beside the
                        // step gives 300, a centre of 100 beside it gives -300, and a flat region
                        // gives 0.
                        d = -9 * A[i, j];
                        for (int dx = -1; dx <= 1; dx++)
                            for (int dy = -1; dy <= 1; dy++)
                                d += A[i + dx, j + dy];
                        B[i, j] = d;
                    }
                }
        }
        /// <summary>
        /// Writes the three-plane Laplacian into B with the default radius 1000.
        /// </summary>
        public static void FilterLaplacian(float[, ,] A, short[,] B)
        {
            FilterLaplacian(A, B, 1000);
            return;
        }
        /// <summary>
        /// The three planes are pooled: the sum of the 26 neighbours of plane 1's pixel in the
        /// 3x3x3 window minus 26 times that pixel, rounded away from zero. Border pixels and pixels
        /// whose window leaves the disk are 0.
        /// </summary>
        public static void FilterLaplacian(float[, ,] A, short[,] B, int radius)
        {
            //ラプラシアンフィルター
            if (A.GetLength(0) != B.GetLength(0))
                //AとBの配列の長さが異なる
                return;
            if (A.GetLength(1) != B.GetLength(1))
                return;
            // Three planes exactly, because the window is centred on plane 1; any other depth
            // leaves B untouched.
            if (A.GetLength(2) != 3)
                return;

            float d;
            float r;
            byte[,] m = new byte[A.GetLength(0), A.GetLength(1)];
            PointF cr = new PointF();
            cr.X = (A.GetLength(0) - 1) / 2F;
            cr.Y = (A.GetLength(1) - 1) / 2F;
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++) {
                    r = (float)Math.Sqrt((i - cr.X) * (i - cr.X) + (j - cr.Y) * (j - cr.Y)) * 2;
                    if (r > radius)
                        m[i, j] = 0;
                    else
                        m[i, j] = 1;
                }

            // B is cleared because only filtered pixels are written, so the border and pixels
            // outside the disk come out as 0.
            for (int i = 0; i < B.GetLength(0); i++)
                for (int j = 0; j < B.GetLength(1); j++)
                    B[i, j] = 0;
            for (int i = 1; i < A.GetLength(0) - 1; i++)
                for (int j = 1; j < A.GetLength(1) - 1; j++) {
                    //周辺がRadius以内ならラプラシアンフィルターをかける
                    byte n = 1;
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = -1; dy <= 1; dy++)
                            n *= m[i + dx, j + dy];
                    if (n != 0) {
                        // -27 times plane 1's pixel, plus all 27 window values with the centre
                        // included, leaves the 26 neighbours minus 26 times the centre. If every
                        // value is 5 except plane 1's centre at 6, the result is 26*5 - 26*6 =
                        // -26.
                        d = -27 * A[i, j, 1];
                        for (int dx = -1; dx <= 1; dx++)
                            for (int dy = -1; dy <= 1; dy++)
                                for (int dz = 0; dz < 3; dz++)
                                    d += A[i + dx, j + dy, dz];
                        // d is rounded half away from zero: -2.5 becomes -3 and 2.5 becomes 3.
                        if (d >= 0)
                            B[i, j] = (short)(d + 0.5F);
                        else
                            B[i, j] = (short)(d - 0.5F);
                    }
                }
        }
        /// <summary>
        /// Median filter on a flat row-major short image indexed x + y*width, done in place through
        /// the scratch array C. Interior pixels take the median of their 3x3 window. Edge pixels
        /// take the mean of the two middle values of their six-pixel window, and corners that of
        /// their 2x2 block, rounded half away from zero. No disk mask is used, and if A.Length
        /// differs from width*height nothing changes.
        /// </summary>
        public static void FilterMedian(short[] A, int width, int height)
        {
            if (A.Length != width * height)
                return;
            float S;

            // C collects every output so that all windows read the original A. For an image of at
            // least 2 by 2, each pixel of C is written by exactly one of the passes below before
            // the copy back.
            short[] C = new short[width * height];		//作成した2次元輝度分布が格納される
            int[] D = new int[9];				//並べ替える値を格納する
            //中央の点以外を処理する
            for (int x = 1; x < width - 1; x++)
                for (int y = 1; y < height - 1; y++) {
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = -1; dy <= 1; dy++)
                            D[dx + 1 + (dy + 1) * 3] = A[(x + dx) + (y + dy) * width];
                    // Sort is asked for ascending order, and D[4], the fifth of nine values, is
                    // then the median: for 3, 9, 1, 7, 5, 2, 8, 6, 4 it is 5.
                    DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                    C[x + y * width] = (short)D[4];
                }
            //y=0,y=width-1の点を処理する
            D = new int[6];
            for (int x = 1; x < width - 1; x++) {
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        D[(dx + 1) + dy * 3] = A[(x + dx) + dy * width];
                DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                // With six sorted values, the mean of the third and fourth is taken: 1, 2, 3, 10,
                // 11, 12 gives 6.5, which rounds to 7.
                S = (D[2] + D[3]) / 2.0F;
                if (S >= 0)
                    C[x] = (short)(S + 0.5F);
                else
                    C[x] = (short)(S - 0.5F);
            }
            for (int x = 1; x < width - 1; x++) {
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        D[dx + 1 + dy * 3] = A[x + dx + (height - dy - 1) * width];
                DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                S = (D[2] + D[3]) / 2.0F;
                if (S >= 0)
                    C[x + (height - 1) * width] = (short)(S + 0.5F);
                else
                    C[x + (height - 1) * width] = (short)(S - 0.5F);
            }
            //x=0,x=wdth-1の点を処理する
            for (int y = 1; y < height - 1; y++) {
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        D[dx + 1 + dy * 3] = A[dy + (y + dx) * width];
                DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                S = (D[2] + D[3]) / 2.0F;
                if (S >= 0)
                    C[y * width] = (short)(S + 0.5F);
                else
                    C[y * width] = (short)(S - 0.5F);
            }
            for (int y = 1; y < height - 1; y++) {
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        D[dx + 1 + dy * 3] = A[(width - dy - 1) + (y + dx) * width];
                DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                S = (D[2] + D[3]) / 2.0F;
                if (S >= 0)
                    C[width - 1 + y * width] = (short)(S + 0.5F);
                else
                    C[width - 1 + y * width] = (short)(S - 0.5F);
            }

            //四つの頂点を処理する
            //(0,0)
            D = new int[4];
            // Corner windows are the 2x2 block in the corner, and the mean of the two middle of
            // the four sorted values is used: 4, 1, 9, 2 gives (2 + 4) / 2 = 3.
            for (int dx = 0; dx <= 1; dx++)
                for (int dy = 0; dy <= 1; dy++)
                    D[dx + dy * 2] = A[dx + dy * width];
            DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
            S = (D[1] + D[2]) / 2.0F;
            if (S >= 0)
                C[0] = (short)(S + 0.5F);
            else
                C[0] = (short)(S - 0.5F);
            //(0,width-1)
            for (int dx = 0; dx <= 1; dx++)
                for (int dy = 0; dy <= 1; dy++)
                    D[dx + dy * 2] = A[dx + (height - dy - 1) * width];
            DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
            S = (D[1] + D[2]) / 2.0F;
            if (S >= 0)
                C[(height - 1) * width] = (short)(S + 0.5F);
            else
                C[(height - 1) * width] = (short)(S - 0.5F);
            //(width-1,0)
            for (int dx = 0; dx <= 1; dx++)
                for (int dy = 0; dy <= 1; dy++)
                    D[dx + dy * 2] = A[(width - dx - 1) + dy * width];
            DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
            S = (D[1] + D[2]) / 2.0F;
            if (S >= 0)
                C[width - 1] = (short)(S + 0.5F);
            else
                C[width - 1] = (short)(S - 0.5F);
            //(width-1,width-1)
            for (int dx = 0; dx <= 1; dx++)
                for (int dy = 0; dy <= 1; dy++)
                    D[dx + dy * 2] = A[(width - dx - 1) + (height - dy - 1) * width];
            DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
            S = (D[1] + D[2]) / 2.0F;
            if (S >= 0)
                C[height * width - 1] = (short)(S + 0.5F);
            else
                C[height * width - 1] = (short)(S - 0.5F);
            //結果をA[]にコピー
            for (int i = 0; i < A.Length; i++)
                A[i] = C[i];
        }
        /// <summary>
        /// In-place median with the default radius 1000.
        /// </summary>
        public static void FilterMedian(short[,] A)
        {
            //メディアンフィルター
            FilterMedian(A, 1000);
        }
        /// <summary>
        /// B is a scratch image of A's shape, so the worker's shape checks pass, and its result
        /// replaces A.
        /// </summary>
        public static void FilterMedian(short[,] A, int radius)
        {
            //メディアンフィルター
            short[,] B = new short[A.GetLength(0), A.GetLength(1)];
            FilterMedian(A, B, radius);
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    A[i, j] = B[i, j];
        }
        /// <summary>
        /// Median of A into B with the default radius 1000.
        /// </summary>
        public static void FilterMedian(short[,] A, short[,] B)
        {
            //メディアンフィルター
            FilterMedian(A, B, 1000);
        }
        /// <summary>
        /// Median filter with a disk mask on a 2-D short array; A is read and B written. Interior
        /// pixels whose 3x3 window lies in the disk take the 3x3 median. Pixels on the four edges
        /// use six-pixel windows and the corners 2x2 blocks, taking the mean of the two middle
        /// values rounded half away from zero. Any pixel whose window touches the outside of the
        /// disk is copied from A.
        /// </summary>
        public static void FilterMedian(short[,] A, short[,] B, int radius)
        {
            //メディアンフィルター
            if (A.GetLength(0) != B.GetLength(0))
                //AとBの配列の長さが異なる
                return;
            if (A.GetLength(1) != B.GetLength(1))
                return;

            float S;
            float r;
            // Same disk mask as the Gaussian worker: a pixel is inside while twice its distance
            // from the centre is at most radius.
            byte[,] m = new byte[A.GetLength(0), A.GetLength(1)];
            PointF cr = new PointF();
            cr.X = (A.GetLength(0) - 1) / 2F;
            cr.Y = (A.GetLength(1) - 1) / 2F;
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++) {
                    r = (float)Math.Sqrt((i - cr.X) * (i - cr.X) + (j - cr.Y) * (j - cr.Y)) * 2;
                    if (r > radius)
                        m[i, j] = 0;
                    else
                        m[i, j] = 1;
                }
            //中央の点以外を処理する
            int[] C = new int[9];				//並べ替える値を格納する
            for (int i = 1; i < A.GetLength(0) - 1; i++)
                for (int j = 1; j < A.GetLength(1) - 1; j++) {
                    //周辺がRadius以内ならメディアンフィルターをかける
                    byte k = 1;
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = -1; dy <= 1; dy++)
                            k *= m[i + dx, j + dy];
                    // k is 1 only when all nine mask values are 1; otherwise the pixel is copied.
                    if (k != 0) {
                        for (int dx = -1; dx <= 1; dx++)
                            for (int dy = -1; dy <= 1; dy++)
                                C[dx + 1 + (dy + 1) * 3] = A[i + dx, j + dy];
                        DataAnalysisLibrary.Sort(ref C, SortOrder.Ascending, SortingTypes.BubbleSort);
                        // C[4] is the fifth of nine sorted values, the median.
                        B[i, j] = (short)C[4];
                    } else
                        B[i, j] = A[i, j];
                }
            //y=0,y=width-1の点を処理する
            C = new int[6];
            // Edge at second index 0. The first index i runs from 1 to length-2, and the window
            // and mask test both cover second index 0 and 1.
            for (int i = 1; i < A.GetLength(0) - 1; i++) {
                //周辺がRadius以内ならメディアンフィルターをかける
                byte k = 1;
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        k *= m[i + dx, dy];
                // A pixel whose six-pixel window touches the outside of the disk is copied
                // instead.
                if (k != 0) {
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = 0; dy <= 1; dy++)
                            C[dx + 1 + dy * 3] = A[i + dx, dy];
                    DataAnalysisLibrary.Sort(ref C, SortOrder.Ascending, SortingTypes.BubbleSort);
                    S = (C[2] + C[3]) / 2.0F;
                    if (S >= 0)
                        B[i, 0] = (short)(S + 0.5F);
                    else
                        B[i, 0] = (short)(S - 0.5F);

                } else
                    B[i, 0] = A[i, 0];
            }
            for (int i = 1; i < A.GetLength(0) - 1; i++) {
                //周辺がRadius以内ならメディアンフィルターをかける
                byte k = 1;
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        k *= m[i + dx, A.GetLength(1) - dy - 1];
                if (k != 0) {
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = 0; dy <= 1; dy++)
                            C[dx + 1 + dy * 3] = A[i + dx, A.GetLength(1) - dy - 1];
                    DataAnalysisLibrary.Sort(ref C, SortOrder.Ascending, SortingTypes.BubbleSort);
                    S = (C[2] + C[3]) / 2.0F;
                    if (S >= 0)
                        B[i, B.GetLength(1) - 1] = (short)(S + 0.5F);
                    else
                        B[i, B.GetLength(1) - 1] = (short)(S - 0.5F);
                } else
                    B[i, B.GetLength(1) - 1] = A[i, A.GetLength(1) - 1];
            }
            //x=0,x=wdth-1の点を処理する
            for (int j = 1; j < A.GetLength(1) - 1; j++) {
                //周辺がRadius以内ならメディアンフィルターをかける
                byte k = 1;
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        k *= m[dy, j + dx];
                if (k != 0) {
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = 0; dy <= 1; dy++)
                            C[dx + 1 + dy * 3] = A[dy, j + dx];
                    DataAnalysisLibrary.Sort(ref C, SortOrder.Ascending, SortingTypes.BubbleSort);
                    S = (C[2] + C[3]) / 2.0F;
                    if (S >= 0)
                        B[0, j] = (short)(S + 0.5F);
                    else
                        B[0, j] = (short)(S - 0.5F);
                } else
                    B[0, j] = A[0, j];
            }
            for (int j = 1; j < A.GetLength(1) - 1; j++) {
                //周辺がRadius以内ならメディアンフィルターをかける
                byte k = 1;
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        k *= m[A.GetLength(0) - dy - 1, j + dx];
                if (k != 0) {
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = 0; dy <= 1; dy++)
                            C[dx + 1 + dy * 3] = A[A.GetLength(0) - dy - 1, j + dx];
                    DataAnalysisLibrary.Sort(ref C, SortOrder.Ascending, SortingTypes.BubbleSort);
                    S = (C[2] + C[3]) / 2.0F;
                    if (S >= 0)
                        B[B.GetLength(0) - 1, j] = (short)(S + 0.5F);
                    else
                        B[B.GetLength(0) - 1, j] = (short)(S - 0.5F);
                } else
                    B[B.GetLength(0) - 1, j] = A[A.GetLength(0) - 1, j];
            }

            //四つの頂点を処理する
            //(0,0)
            C = new int[4];
            // Only m[0,0] is tested for all four corners. The corners lie at the same distance
            // from the centre cr, so their mask values agree, and the other pixels of each block
            // are no farther from it.
            if (m[0, 0] != 0) {
                for (int dx = 0; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        C[dx + dy * 2] = A[dx, dy];
                DataAnalysisLibrary.Sort(ref C, SortOrder.Ascending, SortingTypes.BubbleSort);
                S = (C[1] + C[2]) / 2.0F;
                if (S >= 0)
                    B[0, 0] = (short)(S + 0.5F);
                else
                    B[0, 0] = (short)(S - 0.5F);
                //(0,width-1)
                for (int dx = 0; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        C[dx + dy * 2] = A[dx, A.GetLength(1) - dy - 1];
                DataAnalysisLibrary.Sort(ref C, SortOrder.Ascending, SortingTypes.BubbleSort);
                S = (C[1] + C[2]) / 2.0F;
                if (S >= 0)
                    B[0, B.GetLength(1) - 1] = (short)(S + 0.5F);
                else
                    B[0, B.GetLength(1) - 1] = (short)(S - 0.5F);
                //(width-1,0)
                for (int dx = 0; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        C[dx + dy * 2] = A[A.GetLength(0) - dx - 1, dy];
                DataAnalysisLibrary.Sort(ref C, SortOrder.Ascending, SortingTypes.BubbleSort);
                S = (C[1] + C[2]) / 2.0F;
                if (S >= 0)
                    B[B.GetLength(0) - 1, 0] = (short)(S + 0.5F);
                else
                    B[B.GetLength(0) - 1, 0] = (short)(S - 0.5F);
                //(width-1,width-1)
                for (int dx = 0; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        C[dx + dy * 2] = A[A.GetLength(0) - dx - 1, A.GetLength(1) - dy - 1];
                DataAnalysisLibrary.Sort(ref C, SortOrder.Ascending, SortingTypes.BubbleSort);
                S = (C[1] + C[2]) / 2.0F;
                if (S >= 0)
                    B[B.GetLength(0) - 1, B.GetLength(1) - 1] = (short)(S + 0.5F);
                else
                    B[B.GetLength(0) - 1, B.GetLength(1) - 1] = (short)(S - 0.5F);
            } else {
                // Outside the disk, all four corners are copied from A unchanged.
                B[0, 0] = A[0, 0];
                B[0, B.GetLength(1) - 1] = A[0, A.GetLength(1) - 1];
                B[B.GetLength(0) - 1, 0] = A[A.GetLength(0) - 1, 0];
                B[B.GetLength(0) - 1, B.GetLength(1) - 1] = A[A.GetLength(0) - 1, A.GetLength(1) - 1];
            }
        }
        /// <summary>
        /// Three-plane median into B with the default radius 1000.
        /// </summary>
        public static void FilterMedian(float[, ,] A, short[,] B)
        {
            //メディアンフィルター
            FilterMedian(A, B, 1000);
        }
        /// <summary>
        /// Median over the three planes pooled, with a disk mask, rounded into B. Interior windows
        /// pool 27 values and take the 14th. Edge windows pool 18 values and corners 12, and take
        /// the mean of the two middle values. Pixels not filtered take plane 1, and the float
        /// results in C are rounded half away from zero into B at the end.
        /// </summary>
        public static void FilterMedian(float[, ,] A, short[,] B, int radius)
        {
            //メディアンフィルター
            if (A.GetLength(0) != B.GetLength(0))
                //AとBの配列の長さが異なる
                return;
            if (A.GetLength(1) != B.GetLength(1))
                return;
            // Three planes exactly, because every window pools dz = 0..2; any other depth leaves B
            // untouched.
            if (A.GetLength(2) != 3)
                return;

            float[,] C = new float[A.GetLength(0), A.GetLength(1)];
            float S;
            float r;
            byte[,] m = new byte[A.GetLength(0), A.GetLength(1)];
            PointF cr = new PointF();
            cr.X = (A.GetLength(0) - 1) / 2F;
            cr.Y = (A.GetLength(1) - 1) / 2F;
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++) {
                    r = (float)Math.Sqrt((i - cr.X) * (i - cr.X) + (j - cr.Y) * (j - cr.Y)) * 2;
                    if (r > radius)
                        m[i, j] = 0;
                    else
                        m[i, j] = 1;
                }
            //中央の点以外を処理する
            float[] D = new float[27];		//並べ替える値を格納する
            for (int i = 1; i < A.GetLength(0) - 1; i++)
                for (int j = 1; j < A.GetLength(1) - 1; j++) {
                    //周辺がRadius以内ならメディアンフィルターをかける
                    byte k = 1;
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = -1; dy <= 1; dy++)
                            k *= m[i + dx, j + dy];
                    if (k != 0) {
                        for (int dx = -1; dx <= 1; dx++)
                            for (int dy = -1; dy <= 1; dy++)
                                for (int dz = 0; dz < 3; dz++)
                                    D[dx + 1 + (dy + 1) * 3 + (dz) * 9] = A[i + dx, j + dy, dz];
                        DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                        // D[13] is the 14th of 27 sorted values, the median.
                        C[i, j] = D[13];
                    } else
                        C[i, j] = A[i, j, 1];
                }
            //y=0,y=width-1の点を処理する
            D = new float[18];
            // Edge at second index 0, pooling two positions of the second index over all three
            // planes.
            for (int i = 1; i < A.GetLength(0) - 1; i++) {
                //周辺がRadius以内ならメディアンフィルターをかける
                byte k = 1;
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        k *= m[i + dx, dy];
                if (k != 0) {
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = 0; dy <= 1; dy++)
                            for (int dz = 0; dz < 3; dz++)
                                D[dx + 1 + dy * 3 + dz * 6] = A[i + dx, dy, dz];
                    DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                    // Mean of the 9th and 10th of 18 sorted values, kept as a float until the
                    // final rounding.
                    C[i, 0] = (D[8] + D[9]) / 2.0F;
                } else
                    C[i, 0] = A[i, 0, 1];
            }
            for (int i = 1; i < A.GetLength(0) - 1; i++) {
                //周辺がRadius以内ならメディアンフィルターをかける
                byte k = 1;
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        k *= m[i + dx, A.GetLength(1) - dy - 1];
                if (k != 0) {
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = 0; dy <= 1; dy++)
                            for (int dz = 0; dz < 3; dz++)
                                D[dx + 1 + dy * 3 + dz * 6] = A[i + dx, A.GetLength(1) - dy - 1, dz];
                    DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                    C[i, A.GetLength(1) - 1] = (D[8] + D[9]) / 2.0F;
                } else
                    C[i, A.GetLength(1) - 1] = A[i, A.GetLength(1) - 1, 1];
            }
            //x=0,x=wdth-1の点を処理する
            for (int j = 1; j < A.GetLength(1) - 1; j++) {
                //周辺がRadius以内ならメディアンフィルターをかける
                byte k = 1;
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        k *= m[dy, j + dx];
                if (k != 0) {
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = 0; dy <= 1; dy++)
                            for (int dz = 0; dz < 3; dz++)
                                D[dx + 1 + dy * 3 + dz * 6] = A[dy, j + dx, dz];
                    DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                    C[0, j] = (D[8] + D[9]) / 2.0F;
                } else
                    C[0, j] = A[0, j, 1];
            }
            for (int j = 1; j < A.GetLength(1) - 1; j++) {
                //周辺がRadius以内ならメディアンフィルターをかける
                byte k = 1;
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        k *= m[A.GetLength(0) - dy - 1, j + dx];
                if (k != 0) {
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = 0; dy <= 1; dy++)
                            for (int dz = 0; dz < 3; dz++)
                                D[dx + 1 + dy * 3 + dz * 6] = A[A.GetLength(0) - dy - 1, j + dx, dz];
                    DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                    C[A.GetLength(0) - 1, j] = (D[8] + D[9]) / 2.0F;
                } else
                    C[A.GetLength(0) - 1, j] = A[A.GetLength(0) - 1, j, 1];
            }

            //四つの頂点を処理する
            //(0,0)
            D = new float[4];
            // As in the short overload, the corners are equidistant from the centre, so m[0,0]
            // decides all four.
            if (m[0, 0] != 0) {
                // Corner blocks pool 2 x 2 x 3 = 12 values, in slots dx + dy*2 + dz*4.
                D = new float[12];
                for (int dx = 0; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        for (int dz = 0; dz < 3; dz++)
                            D[dx + dy * 2 + dz * 4] = A[dx, dy, dz];
                DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                // Mean of the 6th and 7th of 12 sorted values.
                C[0, 0] = (D[5] + D[6]) / 2.0F;
                //(0,width-1)
                for (int dx = 0; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        for (int dz = 0; dz < 3; dz++)
                            D[dx + dy * 2 + dz * 4] = A[dx, A.GetLength(1) - dy - 1, dz];
                DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                C[0, A.GetLength(1) - 1] = (D[5] + D[6]) / 2.0F;
                //(width-1,0)
                for (int dx = 0; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        for (int dz = 0; dz < 3; dz++)
                            D[dx + dy * 2 + dz * 4] = A[A.GetLength(0) - dx - 1, dy, dz];
                DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                C[A.GetLength(0) - 1, 0] = (D[5] + D[6]) / 2.0F;
                //(width-1,width-1)
                for (int dx = 0; dx <= 1; dx++)
                    for (int dy = 0; dy <= 1; dy++)
                        for (int dz = 0; dz < 3; dz++)
                            D[dx + dy * 2 + dz * 4] = A[A.GetLength(0) - dx - 1, A.GetLength(1) - dy - 1, dz];
                DataAnalysisLibrary.Sort(ref D, SortOrder.Ascending, SortingTypes.BubbleSort);
                C[A.GetLength(0) - 1, A.GetLength(1) - 1] = (D[5] + D[6]) / 2.0F;
            } else {
                // Outside the disk, each corner takes its plane-1 value.
                C[0, 0] = A[0, 0, 1];
                C[0, A.GetLength(1) - 1] = A[0, A.GetLength(1) - 1, 1];
                C[A.GetLength(0) - 1, 0] = A[A.GetLength(0) - 1, 0, 1];
                C[A.GetLength(0) - 1, B.GetLength(1) - 1] = A[A.GetLength(0) - 1, A.GetLength(1) - 1, 1];
            }
            //結果をB[,]にコピー
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    if (C[i, j] >= 0)
                        B[i, j] = (short)(C[i, j] + 0.5F);
                    else
                        B[i, j] = (short)(C[i, j] - 0.5F);
        }
        /// <summary>
        /// In-place 3x3 mean with the default radius 1000.
        /// </summary>
        public static void FilterAverage(short[,] A)
        {
            //一般化平滑化
            FilterAverage(A, 1000);
        }
        /// <summary>
        /// B is a scratch image of A's shape, and its result replaces A.
        /// </summary>
        public static void FilterAverage(short[,] A, int radius)
        {
            //一般化平滑化
            short[,] B = new short[A.GetLength(0), A.GetLength(1)];
            FilterAverage(A, B, radius);
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    A[i, j] = B[i, j];
        }
        public static void FilterAverage(short[,] A, short[,] B)
        {
            //一般化平滑化
            FilterAverage(A, B, 1000);
        }
        /// <summary>
        /// Plain 3x3 mean for interior pixels whose window lies wholly in the disk, rounded half
        /// away from zero; other interior pixels are copied. The outer rows and columns of B are
        /// then copied from A, whatever the mask says.
        /// </summary>
        public static void FilterAverage(short[,] A, short[,] B, int radius)
        {
            //一般化平滑化
            if (A.GetLength(0) != B.GetLength(0))
                //AとBの配列の長さが異なる
                return;
            if (A.GetLength(1) != B.GetLength(1))
                return;

            float d;
            int n;
            float r;
            // Same disk mask as the Gaussian worker: a pixel is inside while twice its distance
            // from the centre is at most radius.
            byte[,] m = new byte[A.GetLength(0), A.GetLength(1)];
            PointF cr = new PointF();
            cr.X = (A.GetLength(0) - 1) / 2F;
            cr.Y = (A.GetLength(1) - 1) / 2F;
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++) {
                    r = (float)Math.Sqrt((i - cr.X) * (i - cr.X) + (j - cr.Y) * (j - cr.Y)) * 2;
                    if (r > radius)
                        m[i, j] = 0;
                    else
                        m[i, j] = 1;
                }

            for (int i = 1; i < A.GetLength(0) - 1; i++)
                for (int j = 1; j < A.GetLength(1) - 1; j++) {
                    //周辺がRadius以内なら平滑化をかける
                    byte k = 1;
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = -1; dy <= 1; dy++)
                            k *= m[i + dx, j + dy];
                    // n always ends at 9 here. Values 1..9 sum to 45 and give 5, and eight 0s with
                    // one 10 give 1.11, which rounds to 1.
                    if (k != 0) {
                        d = 0;
                        n = 0;
                        for (int dx = -1; dx <= 1; dx++)
                            for (int dy = -1; dy <= 1; dy++) {
                                d += A[i + dx, j + dy];
                                n++;
                            }
                        d /= n;
                        if (d >= 0)
                            B[i, j] = (short)(d + 0.5F);
                        else
                            B[i, j] = (short)(d - 0.5F);
                    } else
                        B[i, j] = A[i, j];
                }
            // Borders are copied after the interior loop, which never writes them, so the two
            // loops together write every pixel of B.
            for (int i = 0; i < B.GetLength(0); i++) {
                B[i, 0] = A[i, 0];
                B[i, B.GetLength(1) - 1] = A[i, A.GetLength(1) - 1];
            }
            // j stops short of both ends because the previous loop has already written the
            // corners.
            for (int j = 1; j < B.GetLength(1) - 1; j++) {
                B[0, j] = A[0, j];
                B[B.GetLength(0) - 1, j] = A[A.GetLength(0) - 1, j];
            }
        }
        /// <summary>
        /// Three-plane mean into B with the default radius 1000.
        /// </summary>
        public static void FilterAverage(float[, ,] A, short[,] B)
        {
            //一般化平滑化
            FilterAverage(A, B, 1000);
        }
        /// <summary>
        /// Mean of all 27 values of the three-plane window, rounded half away from zero, for
        /// interior pixels inside the disk. Pixels outside the disk and the outer ring take plane 1
        /// cast to short, which truncates toward zero: 2.7 becomes 2 and -2.7 becomes -2.
        /// </summary>
        public static void FilterAverage(float[, ,] A, short[,] B, int radius)
        {
            //一般化平滑化

            if (A.GetLength(0) != B.GetLength(0))
                //AとBの配列の長さが異なる
                return;
            if (A.GetLength(1) != B.GetLength(1))
                return;
            if (A.GetLength(2) != 3)
                return;

            float d;
            int n;
            float r;
            byte[,] m = new byte[A.GetLength(0), A.GetLength(1)];
            PointF cr = new PointF();
            cr.X = (A.GetLength(0) - 1) / 2F;
            cr.Y = (A.GetLength(1) - 1) / 2F;
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++) {
                    r = (float)Math.Sqrt((i - cr.X) * (i - cr.X) + (j - cr.Y) * (j - cr.Y)) * 2;
                    if (r > radius)
                        m[i, j] = 0;
                    else
                        m[i, j] = 1;
                }

            for (int i = 1; i < A.GetLength(0) - 1; i++)
                for (int j = 1; j < A.GetLength(1) - 1; j++) {
                    //周辺がRadius以内なら平滑化をかける
                    byte k = 1;
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = -1; dy <= 1; dy++)
                            k *= m[i + dx, j + dy];
                    if (k != 0) {
                        d = 0;
                        n = 0;
                        for (int dx = -1; dx <= 1; dx++)
                            for (int dy = -1; dy <= 1; dy++)
                                for (int dz = 0; dz < A.GetLength(2); dz++) {
                                    d += A[i + dx, j + dy, dz];
                                    // n ends at 27, since the checks above let only a depth of 3
                                    // through.
                                    n++;
                                }
                        d /= n;
                        if (d >= 0)
                            B[i, j] = (short)(d + 0.5F);
                        else
                            B[i, j] = (short)(d - 0.5F);
                    } else
                        B[i, j] = (short)A[i, j, 1];
                }
            // The border takes plane 1, truncated by the cast, after the interior loop has run.
            for (int i = 0; i < B.GetLength(0); i++) {
                B[i, 0] = (short)A[i, 0, 1];
                B[i, B.GetLength(1) - 1] = (short)A[i, A.GetLength(1) - 1, 1];
            }
            for (int j = 1; j < B.GetLength(1) - 1; j++) {
                B[0, j] = (short)A[0, j, 1];
                B[B.GetLength(0) - 1, j] = (short)A[A.GetLength(0) - 1, j, 1];
            }
        }
        /// <summary>
        /// In-place edge-preserving smoothing with the default radius 1000.
        /// </summary>
        public static void FilterEdgeSaveSmoothing(short[,] A)
        {
            //エッジ保存平滑化
            FilterEdgeSaveSmoothing(A, 1000);
        }
        /// <summary>
        /// B is a scratch image of A's shape, and its result replaces A.
        /// </summary>
        public static void FilterEdgeSaveSmoothing(short[,] A, int radius)
        {
            //エッジ保存平滑化
            short[,] B = new short[A.GetLength(0), A.GetLength(1)];
            FilterEdgeSaveSmoothing(A, B, radius);
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    A[i, j] = B[i, j];
        }
        /// <summary>
        /// Edge-preserving smoothing of A into B with the default radius 1000.
        /// </summary>
        public static void FilterEdgeSaveSmoothing(short[,] A, short[,] B)
        {
            //エッジ保存平滑化
            FilterEdgeSaveSmoothing(A, B, 1000);
        }
        /// <summary>
        /// Edge-preserving smoothing with the 3x3 windows of the D2ImageData overload at N = 1:
        /// each of the nine windows holding the pixel gives a plain mean and spread (mean squared
        /// deviation), and the pixel takes the mean of the window with the smallest spread, the
        /// later window on a tie, rounded away from zero. The windows reach 2 pixels, so the two
        /// outer rings and pixels whose 5x5 reach leaves the disk are copied from A.
        /// </summary>
        public static void FilterEdgeSaveSmoothing(short[,] A, short[,] B, int radius)
        {
            //エッジ保存平滑化
            if (A.GetLength(0) != B.GetLength(0))
                //AとBの配列の長さが異なる
                return;
            if (A.GetLength(1) != B.GetLength(1))
                return;

            float s;
            float v;
            float e;
            float smin;
            float vmin;
            float r;
            byte[,] m = new byte[A.GetLength(0), A.GetLength(1)];
            PointF cr = new PointF();
            cr.X = (A.GetLength(0) - 1) / 2F;
            cr.Y = (A.GetLength(1) - 1) / 2F;
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++) {
                    // Same disk mask as the other workers: a pixel is inside while twice its
                    // distance from the centre is at most radius.
                    r = (float)Math.Sqrt((i - cr.X) * (i - cr.X) + (j - cr.Y) * (j - cr.Y)) * 2;
                    if (r > radius)
                        m[i, j] = 0;
                    else
                        m[i, j] = 1;
                }

            // B starts as a copy of A, so skipped pixels keep their input value.
            for (int i = 0; i < A.GetLength(0); i++)
                for (int j = 0; j < A.GetLength(1); j++)
                    B[i, j] = A[i, j];
            // Pixels from index 2 to length-3 are visited, so every candidate window, whose centre
            // is within 1 of the pixel and whose half-width is 1, stays inside the array. The 5x5
            // mask test covers the same reach.
            for (int i = 2; i < A.GetLength(0) - 2; i++)
                for (int j = 2; j < A.GetLength(1) - 2; j++) {
                    //周辺がRadius以内ならエッジ保存平滑化をかける
                    byte k = 1;
                    for (int dx = -2; dx <= 2; dx++)
                        for (int dy = -2; dy <= 2; dy++)
                            k *= m[i + dx, j + dy];
                    if (k == 0)
                        continue;
                    // smin starts at the pixel's own value, but vmin starts at float.MaxValue. The
                    // first window's finite spread therefore always replaces both, and the
                    // starting smin is never used as the output.
                    smin = A[i, j];
                    vmin = float.MaxValue;
                    // Window centres (i+p, j+q), in the same order as the candidate slots of the
                    // D2ImageData overload: p inner, q outer.
                    for (int q = -1; q <= 1; q++)
                        for (int p = -1; p <= 1; p++) {
                            s = 0;
                            for (int dx = -1; dx <= 1; dx++)
                                for (int dy = -1; dy <= 1; dy++)
                                    s += A[i + p + dx, j + q + dy];
                            // Unweighted mean of the nine pixels of the candidate window.
                            s /= 9;
                            v = 0;
                            for (int dx = -1; dx <= 1; dx++)
                                for (int dy = -1; dy <= 1; dy++) {
                                    e = A[i + p + dx, j + q + dy] - s;
                                    v += e * e;
                                }
                            // Spread is the mean squared deviation from the window mean: for six
                            // 0s and three 100s it is 20000 / 9 ≈ 2222.
                            v /= 9;
                            // Take a pixel on the 0 side of a step, where first indices above i
                            // hold 100. The windows with p = -1 hold only 0s, with spread 0; p = 0
                            // has mean 33.3 and p = 1 mean 66.7, both with spread 2222. A spread
                            // of 0 wins and the pixel stays 0, so the edge is not blurred. The <=
                            // makes the last window with the least spread win a tie.
                            if (v <= vmin) {
                                vmin = v;
                                smin = s;
                            }
                        }
                    if (smin >= 0)
                        B[i, j] = (short)(smin + 0.5F);
                    else
                        B[i, j] = (short)(smin - 0.5F);
                }
        }
        /// <summary>
        /// Halves both dimensions by averaging each 2x2 block and rounding half away from zero. An
        /// odd last row or column is dropped, so a 7x5 input gives 3x2. An input under 2 in either
        /// dimension gives null.
        /// </summary>
        public static void FilterCoarseGraining(short[,] data_in, out short[,] data_out)
        {
            //データの粗視化
            int width = data_in.GetLength(0) / 2;
            int height = data_in.GetLength(1) / 2;
            if (width <= 0 || height <= 0) {
                data_out = null;
                return;
            }
            data_out = new short[width, height];
            float d;
            for (int i = 0; i < width; i++)
                for (int j = 0; j < height; j++) {
                    // Block (i, j) covers input indices 2i and 2i+1 along each axis. The values 1,
                    // 2, 3 and 4 average to 2.5, which rounds to 3.
                    d = (data_in[i * 2, j * 2] + data_in[i * 2, j * 2 + 1]
                         + data_in[i * 2 + 1, j * 2] + data_in[i * 2 + 1, j * 2 + 1]) / 4F;
                    if (d >= 0)
                        data_out[i, j] = (short)(d + 0.5F);
                    else
                        data_out[i, j] = (short)(d - 0.5F);
                }
        }
        /// <summary>
        /// Builds a pyramid in which entry 0 is a copy of the input and each later entry is the one
        /// before it coarse-grained, halving both sizes. The smaller side sets the number of
        /// levels: 8 gives 8, 4, 2, 1 (four entries), and 6 gives 6, 3, 1 (three). If the smaller
        /// side is below 2, the list holds only the copy.
        /// </summary>
        public static void FilterHierarchy(short[,] data_in, out ArrayList data_out)
        {
            //データの階層化
            int width = data_in.GetLength(0);
            int height = data_in.GetLength(1);
            //粗視化するレベル
            int min = Math.Min(width, height);
            short[,] wk_in, wk_out;
            //出力用の配列の大きさを取得
            int out_width = width;
            int out_height = height;
            //入力データを出力用の配列にコピー
            wk_in = new short[width, height];
            for (int i = 0; i < width; i++)
                for (int j = 0; j < height; j++)
                    wk_in[i, j] = data_in[i, j];
            data_out = new ArrayList();
            data_out.Add(wk_in);

            // i only counts levels. It halves from min/2, and the loop ends after the step in
            // which it reaches 1.
            for (int i = min / 2; i >= 1; i /= 2) {
                //データを粗視化
                FilterCoarseGraining(wk_in, out wk_out);
                data_out.Add(wk_out);
                // wk_in is released here; each level added to the list has its own array.
                wk_in = null;
                //ループの終了条件
                if (i <= 1) {
                    wk_out = null;
                    return;
                }
                //データの大きさを取得
                out_width = out_width / 2;
                out_height = out_height / 2;
                //入力データをメモリに格納
                wk_in = new short[out_width, out_height];
                for (int s = 0; s < out_width; s++)
                    for (int t = 0; t < out_height; t++)
                        wk_in[s, t] = wk_out[s, t];
                wk_out = null;
            }
        }
        /// <summary>
        /// Builds levels that all keep the input size. Level 0 is a copy, and level s replaces each
        /// 2^s by 2^s block with its rounded mean. A smaller side of 8 gives four levels, with
        /// blocks 1, 2, 4 and 8; a smaller side of 6 gives three, with blocks 1, 2 and 4. An empty
        /// input gives null.
        /// </summary>
        public static void FilterHierarchy(short[,] data_in, out short[][,] data_out)
        {
            int width = data_in.GetLength(0);
            int height = data_in.GetLength(1);

            //最大間引きテーブル幅の取得
            int buf = 2;
            int min = Math.Min(width, height);
            int size = 1;
            // Counts the doublings of buf that keep min / buf positive. For a smaller side of 8,
            // the quotients 8/2, 8/4 and 8/8 are positive and 8/16 is not, so size ends at 4.
            while (min / buf > 0) {
                min = Math.Min(width, height);
                buf *= 2;
                size++;
            }

            data_out = new short[size][,];
            data_out[0] = new short[width, height];

            for (int i = 0; i < width; i++)
                for (int j = 0; j < height; j++)
                    data_out[0][i, j] = data_in[i, j];

            // This check comes after the copy. For an empty input the copy loops do nothing and
            // size is 1, and the whole result is then replaced by null.
            if (width <= 0 || height <= 0) {
                data_out = null;
                return;
            }

            buf = 1;
            // buf doubles once per level, so level s averages blocks of side 2^s.
            for (int s = 1; s < size; s++) {
                data_out[s] = new short[width, height];
                buf *= 2;

                // Blocks at the right and bottom edges are cut to the pixels that remain, and
                // their mean uses only those pixels.
                for (int i = 0; i < width; i = i + buf)
                    for (int j = 0; j < height; j = j + buf) {
                        // For width 5 with block size 2, blocks start at 0, 2 and 4, and the last
                        // one is 1 wide, so its mean covers its own column only.
                        int bw = Math.Min(buf, width - i);
                        int bh = Math.Min(buf, height - j);
                        float d = 0;
                        for (int p = 0; p < bw; p++)
                            for (int q = 0; q < bh; q++)
                                d += data_in[i + p, j + q];
                        if (d >= 0)
                            data_out[s][i, j] = (short)(d / (bw * bh) + 0.5F);
                        else
                            data_out[s][i, j] = (short)(d / (bw * bh) - 0.5F);
                        // Every pixel of the block takes the value just stored at its top-left
                        // corner; y and z are offsets along the first and second index.
                        for (int y = 0; y < bw; y++)
                            for (int z = 0; z < bh; z++)
                                data_out[s][i + y, j + z] = data_out[s][i, j];
                    }
            }
        }
        /// <summary>
        /// Deriche gradient with one parameter used for both gamma and omega.
        /// </summary>
        public static void FilterDeriche(short[,] data_in, out PointF[,] data_out, float alpha)
        {
            //デリシェフィルター
            FilterDeriche(data_in, out data_out, alpha, alpha);
            return;
        }
        /// <summary>
        /// Separable gradient. For X, each line along the first index goes through
        /// RecursiveFilterEdgeDetection, and each resulting line along the second index goes
        /// through RecursiveFilterSmoothing. Y swaps the two directions. gamma and omega are passed
        /// unchanged to both filters, and if either is not positive, data_out stays null.
        /// </summary>
        public static void FilterDeriche(short[,] data_in, out PointF[,] data_out, float gamma, float omega)
        {
            //デリシェフィルター
            data_out = null;
            if (gamma <= 0 || omega <= 0)
                return;

            int width = data_in.GetLength(0);
            int height = data_in.GetLength(1);

            data_out = new PointF[width, height];

            double[] wkd_in_x = new double[width];
            double[] wkd_out_x = new double[width];

            double[] wkd_in_y = new double[height];
            double[] wkd_out_y = new double[height];

            // wkd_out_two holds the image between the two 1-D passes. The Y part overwrites every
            // entry before reading any, so no X value leaks into Y.
            double[,] wkd_out_two = new double[width, height];

            for (int y = 0; y < height; y++) {
                //x方向にデリシェ フィルターを作用させる
                for (int x = 0; x < width; x++)
                    wkd_in_x[x] = data_in[x, y];

                // Edge-detection pass along the first index, for one value of the second index at
                // a time.
                DataAnalysisLibrary.RecursiveFilterEdgeDetection(wkd_in_x, out wkd_out_x, gamma, omega);
                for (int x = 0; x < width; x++)
                    wkd_out_two[x, y] = wkd_out_x[x];
            }

            for (int x = 0; x < width; x++) {
                //y方向 D*x->Dx
                for (int y = 0; y < height; y++)
                    wkd_in_y[y] = wkd_out_two[x, y];

                // Smoothing along the second index of the edge results gives the X component.
                DataAnalysisLibrary.RecursiveFilterSmoothing(wkd_in_y, out wkd_out_y, gamma, omega);
                for (int y = 0; y < height; y++)
                    data_out[x, y].X = (float)wkd_out_y[y];
            }

            //次はy方向にデリシェ フィルターを作用させる
            for (int x = 0; x < width; x++) {
                for (int y = 0; y < height; y++)
                    wkd_in_y[y] = (float)data_in[x, y];
                // The Y part starts from data_in again, not from any X result.
                DataAnalysisLibrary.RecursiveFilterEdgeDetection(wkd_in_y, out wkd_out_y, gamma, omega);
                for (int y = 0; y < height; y++)
                    wkd_out_two[x, y] = wkd_out_y[y];
            }
            //x方向 D*y->Dy
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++)
                    wkd_in_x[x] = wkd_out_two[x, y];
                // Smoothing along the first index of the second-index edge results gives the Y
                // component.
                DataAnalysisLibrary.RecursiveFilterSmoothing(wkd_in_x, out wkd_out_x, gamma, omega);
                for (int x = 0; x < width; x++)
                    data_out[x, y].Y = (float)wkd_out_x[x];
            }
        }
        /// <summary>
        /// Runs the Deriche filter, then lets CorrectionOfLanser adjust data_out in place with the
        /// same single parameter.
        /// </summary>
        public static void FilterLanser(short[,] data_in, out PointF[,] data_out, float alpha)
        {
            //ランサーフィルター
            FilterDeriche(data_in, out data_out, alpha, alpha);
            DataAnalysisLibrary.CorrectionOfLanser(data_out, alpha, alpha);
            return;
        }
        /// <summary>
        /// Runs the Deriche filter, then lets CorrectionOfLanser adjust data_out in place with the
        /// same gamma and omega.
        /// </summary>
        public static void FilterLanser(short[,] data_in, out PointF[,] data_out, float gamma, float omega)
        {
            //ランサーフィルター
            FilterDeriche(data_in, out data_out, gamma, omega);
            DataAnalysisLibrary.CorrectionOfLanser(data_out, gamma, omega);
        }
        /// <summary>
        /// Defaults: sigma 1 and half-width N 1.
        /// </summary>
        public static void FilterGaussian(D2ImageData data_in, D2ImageData data_out)
        {
            //ガウシアンフィルター
            FilterGaussian(data_in, data_out, 1.0F, 1);
        }
        /// <summary>
        /// Half-width N defaults to 1.
        /// </summary>
        public static void FilterGaussian(D2ImageData data_in, D2ImageData data_out, float sigma)
        {
            //ガウシアンフィルター
            FilterGaussian(data_in, data_out, sigma, 1);
        }
        /// <summary>
        /// Gaussian-weighted mean on a flat row-major image with a (2N+1)-square window. N below 1
        /// becomes 1, and an N too big for the image shrinks to (smaller side - 1) / 2, so a 4x20
        /// image with N 3 uses N 1. Ring n, counted from the border, uses half-width n, so the
        /// outermost ring is copied. data_out must match data_in's size, or nothing is written.
        /// </summary>
        public static void FilterGaussian(D2ImageData data_in, D2ImageData data_out, float sigma, int N)
        {
            //ガウシアンフィルター
            int width = data_in.DataSize.Width;
            int height = data_in.DataSize.Height;

            if (data_out.DataSize.Width != width || data_out.DataSize.Height != height)
                return;

            if (N <= 0)
                N = 1;
            if (N * 2 + 1 > width || N * 2 + 1 > height) {
                // A 1- or 2-pixel side gives N 0. The ring loop then does nothing, and the
                // interior pass copies every pixel.
                N = (Math.Min(width, height) - 1) / 2;
            }

            //重なり合った部分については後で計算する
            //1) N行目からy-n-1行目までの上下端N行は局所的にガウシアンフィルタリングする
            float[,] ba;
            float k;
            float k1;
            float k2;
            // One pass per border ring n, with weights rebuilt for half-width n.
            for (int n = 0; n < N; n++) {
                //ガウシアンの係数(n,n)
                ba = new float[n + 1, n + 1];
                // k sums the coefficients applied below, so k1 / k is a weighted mean and a flat
                // image stays flat. It starts at -3 because the v = 0 group names the centre four
                // times; that matches the -3 * ba[0, 0] * centre that starts k1 and k2.
                k = -3;
                for (int v = 0; v <= n; v++) {
                    // The diagonal weight exp(-v*v/sigma^2) equals exp(-(v*v + v*v)/(2*sigma^2)),
                    // the same formula as the off-diagonal weights below.
                    ba[v, v] = (float)Math.Exp(-v * v / (sigma * sigma));
                    k += ba[v, v] * 4;
                    for (int w = v + 1; w <= n; w++) {
                        // For sigma 1 at half-width 1: ba[0,0] = 1, ba[0,1] ≈ 0.607, ba[1,1] ≈
                        // 0.368, and k = -3 + 4 + 8*0.607 + 4*0.368 ≈ 7.32. At n 0, k is 1 and k1
                        // is just the pixel.
                        ba[v, w] = (float)Math.Exp(-(v * v + w * w) / (2 * sigma * sigma));
                        ba[w, v] = ba[v, w];
                        k += ba[v, w] * 8;
                    }
                }

                // Top ring row n and bottom ring row height-n-1, for x from n to width-n-1 so that
                // the half-width-n window stays inside. k1 is for the top pixel and k2 for the
                // bottom one.
                for (int x = n; x < width - n; x++) {

                    k1 = -3 * ba[0, 0] * data_in[x + n * width];
                    k2 = -3 * ba[0, 0] * data_in[x + (height - n - 1) * width];
                    for (int y = 0; y <= n; y++) {
                        // The four corners of the diagonal offset (y, y) around the pixel; for y 0
                        // all four are the centre itself.
                        k1 += ba[y, y] * (data_in[x + y + (n + y) * width] + data_in[x + y + (n - y) * width]
                                          + data_in[x - y + (n + y) * width] + data_in[x - y + (n - y) * width]);
                        k2 += ba[y, y] * (data_in[x + y + (height - n - 1 + y) * width]
                                          + data_in[x + y + (height - n - 1 - y) * width]
                                          + data_in[x - y + (height - n - 1 + y) * width]
                                          + data_in[x - y + (height - n - 1 - y) * width]);
                        for (int z = y + 1; z <= n; z++) {
                            // Each pair (y, z) with z > y adds the eight mirrored offsets (±y, ±z)
                            // and (±z, ±y), all weighted ba[y, z].
                            k1 += ba[y, z] * (data_in[x + y + (n + z) * width] + data_in[x + z + (n + y) * width]
                                              + data_in[x + y + (n - z) * width] + data_in[x + z + (n - y) * width]
                                              + data_in[x - y + (n + z) * width] + data_in[x - z + (n + y) * width]
                                              + data_in[x - y + (n - z) * width] + data_in[x - z + (n - y) * width]);
                            k2 += ba[y, z] * (data_in[x + y + (height - n - 1 + z) * width]
                                              + data_in[x + z + (height - n - 1 + y) * width]
                                              + data_in[x + y + (height - n - 1 - z) * width]
                                              + data_in[x + z + (height - n - 1 - y) * width]
                                              + data_in[x - y + (height - n - 1 + z) * width]
                                              + data_in[x - z + (height - n - 1 + y) * width]
                                              + data_in[x - y + (height - n - 1 - z) * width]
                                              + data_in[x - z + (height - n - 1 - y) * width]);
                        }
                    }
                    // k is positive, so the sign of k1 decides the rounding direction, half away
                    // from zero.
                    if (k1 >= 0)
                        data_out[x + n * width] = (short)(k1 / k + 0.5F);
                    else
                        data_out[x + n * width] = (short)(k1 / k - 0.5F);
                    if (k2 >= 0)
                        data_out[x + (height - n - 1) * width] = (short)(k2 / k + 0.5F);
                    else
                        data_out[x + (height - n - 1) * width] = (short)(k2 / k - 0.5F);
                }
                // Left column n and right column width-n-1, for rows n to height-n-1. The ring's
                // corners are computed again here from the same window and get the same values.
                for (int y = n; y < height - n; y++) {
                    k1 = -3 * ba[0, 0] * data_in[n + y * width];
                    k2 = -3 * ba[0, 0] * data_in[width - n - 1 + y * width];
                    for (int x = 0; x <= n; x++) {
                        k1 += ba[x, x] * (data_in[n + x + (y + x) * width] + data_in[n + x + (y - x) * width]
                                          + data_in[n - x + (y + x) * width] + data_in[n - x + (y - x) * width]);
                        k2 += ba[x, x] * (data_in[width - n - 1 + x + (y + x) * width]
                                          + data_in[width - n - 1 + x + (y - x) * width]
                                          + data_in[width - n - 1 - x + (y + x) * width]
                                          + data_in[width - n - 1 - x + (y - x) * width]);
                        for (int z = x + 1; z <= n; z++) {
                            k1 += ba[x, z] * (data_in[n + x + (y + z) * width] + data_in[n + z + (y + x) * width]
                                              + data_in[n + x + (y - z) * width] + data_in[n + z + (y - x) * width]
                                              + data_in[n - x + (y + z) * width] + data_in[n - z + (y + x) * width]
                                              + data_in[n - x + (y - z) * width] + data_in[n - z + (y - x) * width]);
                            k2 += ba[x, z] * (data_in[width - n - 1 + x + (y + z) * width]
                                              + data_in[width - n - 1 + x + (y - z) * width]
                                              + data_in[width - n - 1 - x + (y + z) * width]
                                              + data_in[width - n - 1 - x + (y - z) * width]
                                              + data_in[width - n - 1 + z + (y + x) * width]
                                              + data_in[width - n - 1 + z + (y - x) * width] +
                                              data_in[width - n - 1 - z + (y + x) * width]
                                              + data_in[width - n - 1 - z + (y - x) * width]);
                        }
                    }
                    if (k1 >= 0)
                        data_out[n + y * width] = (short)(k1 / k + 0.5F);
                    else
                        data_out[n + y * width] = (short)(k1 / k - 0.5F);
                    if (k2 >= 0)
                        data_out[width - n - 1 + y * width] = (short)(k2 / k + 0.5F);
                    else
                        data_out[width - n - 1 + y * width] = (short)(k2 / k - 0.5F);
                }
            }

            //2)-Nから(x-N)×(y-N)の広場の部分を計算する

            ba = new float[N + 1, N + 1];
            // Weights for the full half-width N, built the same way as for the rings.
            k = -3;
            int i;
            int j;
            for (i = 0; i <= N; i++) {
                ba[i, i] = (float)Math.Exp(-i * i / (sigma * sigma));
                k += ba[i, i] * 4;
                for (j = i + 1; j <= N; j++) {
                    ba[i, j] = (float)Math.Exp(-(i * i + j * j) / (2 * sigma * sigma));
                    ba[j, i] = ba[i, j];
                    k += ba[i, j] * 8;
                }
            }
            // Interior pixels from N to size-N-1 in each direction. The rings above cover every
            // pixel nearer the border than N, so each pixel is written once.
            for (i = N; i < width - N; i++) {
                for (j = N; j < height - N; j++) {
                    k1 = -3 * ba[0, 0] * data_in[i + j * width];
                    for (int m = 0; m <= N; m++) {
                        k1 += ba[m, m] * (data_in[i + m + (j + m) * width] + data_in[i + m + (j - m) * width]
                                          + data_in[i - m + (j + m) * width] + data_in[i - m + (j - m) * width]);
                        for (int n = m + 1; n <= N; n++) {
                            k1 += ba[m, n] * (data_in[i + m + (j + n) * width] + data_in[i + n + (j + m) * width]
                                              + data_in[i + m + (j - n) * width] + data_in[i + n + (j - m) * width]
                                              + data_in[i - m + (j + n) * width] + data_in[i - n + (j + m) * width]
                                              + data_in[i - m + (j - n) * width] + data_in[i - n + (j - m) * width]);
                        }
                    }
                    if (k1 >= 0)
                        data_out[i + j * width] = (short)(k1 / k + 0.5F);
                    else
                        data_out[i + j * width] = (short)(k1 / k - 0.5F);
                }
            }
        }
        /// <summary>
        /// Eight neighbours minus 8 times the centre for interior pixels, cast to short into
        /// data_out; the four border lines are then set to 0. data_out must match data_in's size,
        /// or nothing is written. A centre of 10 among neighbours of 12 gives 96 - 80 = 16.
        /// </summary>
        public static void FilterLaplacian(D2ImageData data_in, D2ImageData data_out)
        {
            //ラプラシアンフィルター

            int width = data_in.DataSize.Width;
            int height = data_in.DataSize.Height;

            if (data_out.DataSize.Width != width || data_out.DataSize.Height != height)
                return;

            for (int j = 1; j < width - 1; j++)
                for (int k = 1; k < height - 1; k++)
                    data_out[j + k * width] = (short)(data_in[j - 1 + (k - 1) * width] + data_in[j - 1 + k * width]
                                                      + data_in[j - 1 + (k + 1) * width]
                                                      + data_in[j + 1 + (k - 1) * width] + data_in[j + 1 + k * width]
                                                      + data_in[j + 1 + (k + 1) * width]
                                                      + data_in[j + (k - 1) * width] + data_in[j + (k + 1) * width]
                                                      - data_in[j + k * width] * 8);
            // Border zeroing comes after the interior loop, which never touches these pixels.
            for (int j = 0; j < width; j++) {
                data_out[j] = 0;
                data_out[j + (height - 1) * width] = 0;
            }
            for (int k = 0; k < height; k++) {
                data_out[k * width] = 0;
                data_out[width - 1 + k * width] = 0;
            }
        }
        /// <summary>
        /// Half-width N defaults to 1, a 3x3 window.
        /// </summary>
        public static void FilterMedian(D2ImageData data_in, D2ImageData data_out)
        {
            //メディアンフィルター
            FilterMedian(data_in, data_out, 1);
        }
        /// <summary>
        /// Median over a (2N+1)-square window on a flat image, with N clamped as in the Gaussian
        /// overload. Ring n from the border uses half-width n, so ring 0 is copied, ring 1 uses
        /// 3x3, and so on; the interior uses the full window. The sort is asked for ascending
        /// order, and index num/2, the middle of an odd count, is taken.
        /// </summary>
        public static void FilterMedian(D2ImageData data_in, D2ImageData data_out, int N)
        {
            //メディアンフィルター
            //x方向にN個,y方向にN個の窓幅
            int width = data_in.DataSize.Width;
            int height = data_in.DataSize.Height;

            if (data_out.DataSize.Width != width || data_out.DataSize.Height != height)
                return;

            if (N <= 0)
                N = 1;
            if (N * 2 + 1 > width || N * 2 + 1 > height) {
                N = (Math.Min(width, height) - 1) / 2;
            }

            int s;                                                        //窓の大きさｘ＊ｘ＊
            int num;                                                    //中央値を求める際に使う
            int[] wk1;                                                    //窓で囲まれた部分の値を格納
            int[] wk2;                                                    //窓で囲まれた部分の値を格納
            for (int n = 0; n < N; n++) {
                // s is this ring's window side: 1, 3, 5 and so on.
                s = n * 2 + 1;
                for (int i = n; i < width - n; i++) {
                    // wk1 gathers the top-row window and wk2 the bottom-row one, both new for each
                    // pixel.
                    wk1 = new int[s * s];
                    wk2 = new int[s * s];
                    for (int x = -n; x <= n; x++)
                        for (int y = -n; y <= n; y++) {
                            wk1[x + n + (y + n) * s] = (data_in[i + x + (n + y) * width]);
                            wk2[x + n + (y + n) * s] = (data_in[i + x + (height - n - 1 + y) * width]);
                        }
                    DataAnalysisLibrary.Sort(ref wk1, SortOrder.Ascending, SortingTypes.BubbleSort);
                    DataAnalysisLibrary.Sort(ref wk2, SortOrder.Ascending, SortingTypes.BubbleSort);
                    num = wk1.Length;
                    // For s 3, num is 9, and index 4 is the median.
                    data_out[i + n * width] = (short)wk1[num / 2];
                    data_out[i + (height - n - 1) * width] = (short)wk2[num / 2];
                }
                // Left and right columns. Ring corners written above are rewritten here from the
                // same window.
                for (int i = n; i < height - n; i++) {
                    wk1 = new int[s * s];
                    wk2 = new int[s * s];
                    for (int x = -n; x <= n; x++)
                        for (int y = -n; y <= n; y++) {
                            wk1[x + n + (y + n) * s] = (data_in[n + x + (i + y) * width]);
                            wk2[x + n + (y + n) * s] = (data_in[width - n - 1 + x + (i + y) * width]);
                        }
                    DataAnalysisLibrary.Sort(ref wk1, SortOrder.Ascending, SortingTypes.BubbleSort);
                    DataAnalysisLibrary.Sort(ref wk2, SortOrder.Ascending, SortingTypes.BubbleSort);
                    num = wk1.Length;
                    data_out[n + i * width] = (short)wk1[num / 2];
                    data_out[width - n - 1 + i * width] = (short)wk2[num / 2];
                }
            }

            // Interior window. For N 2 it holds 25 values, and index 12 is taken.
            s = N * 2 + 1;
            for (int i = N; i < width - N; i++)
                for (int j = N; j < height - N; j++) {
                    wk1 = new int[s * s];
                    for (int x = -N; x <= N; x++)
                        for (int y = -N; y <= N; y++)
                            wk1[x + N + (y + N) * s] = (data_in[i + x + (j + y) * width]);
                    DataAnalysisLibrary.Sort(ref wk1, SortOrder.Ascending, SortingTypes.BubbleSort);
                    num = wk1.Length;
                    data_out[i + j * width] = (short)wk1[num / 2];
                }
        }
        /// <summary>
        /// Half-width N defaults to 1.
        /// </summary>
        public static void FilterAverage(D2ImageData data_in, D2ImageData data_out)
        {
            //一般化平滑化
            FilterAverage(data_in, data_out, 1);
        }
        /// <summary>
        /// Weighted mean over a (2N+1)-square window, with N clamped and border rings handled as in
        /// the Gaussian overload, so ring 0 is copied. The divisor n counts the terms the way k1
        /// adds them, so a flat image stays flat. For N 1, n goes from -3 by +4, +8 and +4 and ends
        /// at 13. data_out must match data_in's size.
        /// </summary>
        public static void FilterAverage(D2ImageData data_in, D2ImageData data_out, int N)
        {
            //一般化平滑化
            //x方向にn個、y方向にn個のフィルタの窓幅
            int width = data_in.DataSize.Width;
            int height = data_in.DataSize.Height;

            if (data_out.DataSize.Width != width || data_out.DataSize.Height != height)
                return;

            if (N <= 0)
                N = 1;
            if (N * 2 + 1 > width || N * 2 + 1 > height) {
                N = (Math.Min(width, height) - 1) / 2;
            }

            //平滑化に対して窓の幅Nを与える
            // 重複部分については後で調べる

            //1)上端Nと下端Nの平滑化を行なう
            int n;
            float k1;
            float k2;
            for (int i = 0; i < N; i++) {
                //x=0からあら倒るwidth-1(平滑化用)
                for (int j = i; j < width - i; j++) {
                    // n and k1 start at -3 and -3 times the centre, because the p = 0 group names
                    // the centre four times.
                    n = -3;

                    k1 = -3 * data_in[j + i * width];
                    k2 = -3 * data_in[j + (height - i - 1) * width];
                    for (int p = 0; p <= i; p++) {
                        k1 += (data_in[j + p + (i + p) * width] + data_in[j + p + (i - p) * width]
                               + data_in[j - p + (i + p) * width] + data_in[j - p + (i - p) * width]);
                        k2 += (data_in[j + p + (height - i - 1 + p) * width]
                               + data_in[j + p + (height - i - 1 - p) * width]
                               + data_in[j - p + (height - i - 1 + p) * width]
                               + data_in[j - p + (height - i - 1 - p) * width]);
                        // +4 for each diagonal group and +8 for each mirrored pair keep n in step
                        // with the terms added to k1 and k2.
                        n = n + 4;
                        for (int q = p + 1; q <= i; q++) {
                            k1 += (data_in[j + p + (i + q) * width] + data_in[j + p + (i - q) * width]
                                   + data_in[j - p + (i + q) * width] + data_in[j - p + (i - q) * width]
                                   + data_in[j + q + (i + p) * width] + data_in[j + q + (i - p) * width]
                                   + data_in[j - q + (i + p) * width] + data_in[j - q + (i - p) * width]);
                            k2 += (data_in[j + p + (height - i - 1 + q) * width]
                                   + data_in[j + p + (height - i - 1 - q) * width]
                                   + data_in[j - p + (height - i - 1 + q) * width]
                                   + data_in[j - p + (height - i - 1 - q) * width]
                                   + data_in[j + q + (height - i - 1 + p) * width]
                                   + data_in[j + q + (height - i - 1 - p) * width]
                                   + data_in[j - q + (height - i - 1 + p) * width]
                                   + data_in[j - q + (height - i - 1 - p) * width]);
                            n = n + 8;
                        }
                    }
                    // n is positive, so the sign of k1 decides the rounding direction, half away
                    // from zero.
                    if (k1 >= 0)
                        data_out[j + i * width] = (short)(k1 / n + 0.5F);
                    else
                        data_out[j + i * width] = (short)(k1 / n - 0.5F);
                    if (k2 >= 0)
                        data_out[j + (height - i - 1) * width] = (short)(k2 / n + 0.5F);
                    else
                        data_out[j + (height - i - 1) * width] = (short)(k2 / n - 0.5F);
                }
                //左端Nと右端Nの平滑化を行なう(yの範囲に注意)
                for (int j = i; j < height - i; j++) {
                    // Same scheme for the left and right ring columns, rows i to height-i-1.
                    n = -3;

                    k1 = -3 * data_in[i + j * width];
                    k2 = -3 * data_in[width - i - 1 + j * width];
                    for (int q = 0; q <= i; q++) {
                        k1 += (data_in[i + q + (j + q) * width] + data_in[i + q + (j - q) * width]
                               + data_in[i - q + (j + q) * width] + data_in[i - q + (j - q) * width]);
                        k2 += (data_in[width - i - 1 + q + (j + q) * width]
                               + data_in[width - i - 1 + q + (j - q) * width]
                               + data_in[width - i - 1 - q + (j + q) * width]
                               + data_in[width - i - 1 - q + (j - q) * width]);
                        n = n + 4;
                        for (int p = q + 1; p <= i; p++) {
                            k1 += (data_in[i + q + (j + p) * width] + data_in[i + q + (j - p) * width]
                                   + data_in[i - q + (j + p) * width] + data_in[i - q + (j - p) * width]
                                   + data_in[i + p + (j + q) * width] + data_in[i + p + (j - q) * width]
                                   + data_in[i - p + (j + q) * width] + data_in[i - p + (j - q) * width]);
                            k2 += (data_in[width - i - 1 + q + (j + p) * width]
                                   + data_in[width - i - 1 + q + (j - p) * width]
                                   + data_in[width - i - 1 - q + (j + p) * width]
                                   + data_in[width - i - 1 - q + (j - p) * width]
                                   + data_in[width - i - 1 + p + (j + q) * width]
                                   + data_in[width - i - 1 + p + (j - q) * width]
                                   + data_in[width - i - 1 - p + (j + q) * width]
                                   + data_in[width - i - 1 - p + (j - q) * width]);
                            n = n + 8;
                        }
                    }
                    if (k1 >= 0)
                        data_out[i + j * width] = (short)(k1 / n + 0.5F);
                    else
                        data_out[i + j * width] = (short)(k1 / n - 0.5F);
                    if (k2 >= 0)
                        data_out[width - i - 1 + j * width] = (short)(k2 / n + 0.5F);
                    else
                        data_out[width - i - 1 + j * width] = (short)(k2 / n - 0.5F);
                }
            }

            //2)x方向に左右端Nを残した平滑化 重複部分については後で計算する
            //y方向は最初と最後のNを残した平滑化

            for (int i = N; i < width - N; i++) {
                // Interior pixels use the full half-width N; the rings above cover every pixel
                // nearer the border.
                for (int j = N; j < height - N; j++) {
                    n = -3;
                    k1 = -3 * data_in[i + j * width];
                    for (int p = 0; p <= N; p++) {
                        k1 += (data_in[i + p + (j + p) * width] + data_in[i + p + (j - p) * width]
                               + data_in[i - p + (j + p) * width] + data_in[i - p + (j - p) * width]);
                        n = n + 4;
                        for (int q = p + 1; q <= N; q++) {
                            k1 += (data_in[i + p + (j + q) * width] + data_in[i + p + (j - q) * width]
                                   + data_in[i - p + (j + q) * width] + data_in[i - p + (j - q) * width]
                                   + data_in[i + q + (j + p) * width] + data_in[i + q + (j - p) * width]
                                   + data_in[i - q + (j + p) * width] + data_in[i - q + (j - p) * width]);
                            n = n + 8;
                        }
                    }
                    if (k1 >= 0)
                        data_out[i + j * width] = (short)(k1 / n + 0.5F);
                    else
                        data_out[i + j * width] = (short)(k1 / n - 0.5F);
                }
            }
        }
        /// <summary>
        /// Half-width N defaults to 1.
        /// </summary>
        public static void FilterEdgeSaveSmoothing(D2ImageData data_in, D2ImageData data_out)
        {
            FilterEdgeSaveSmoothing(data_in, data_out, 1);
        }
        /// <summary>
        /// Edge-preserving smoothing on a flat image. Each candidate window whose centre lies
        /// within num of the pixel gets a mean and a spread, and the pixel takes the mean of the
        /// candidate with the least spread, the later one on a tie, rounded half away from zero.
        /// Images under 5 pixels either way, or a data_out of another size, return with nothing
        /// written. N below 1 becomes 1, and N shrinks to (smaller side - 1) / 4 when the 4N+1
        /// extent does not fit.
        /// </summary>
        public static void FilterEdgeSaveSmoothing(D2ImageData data_in, D2ImageData data_out, int N)
        {
            //エッジ保存平滑化

            int width = data_in.DataSize.Width;
            int height = data_in.DataSize.Height;
            int n;
            int num;
            float k;
            // s and w hold, for each pixel, one mean and one spread per candidate window. The ring
            // and interior passes fill them, and the last loop picks from them.
            float[][] s = new float[width * height][];
            float[][] w = new float[width * height][];

            if (data_out.DataSize.Width != width || data_out.DataSize.Height != height)
                return;

            if (width < 5 || height < 5)
                return;
            if (N < 1)
                N = 1;
            if (N * 4 + 1 > width || N * 4 + 1 > height) {
                N = (Math.Min(width, height) - 1) / 4;
            }

            // p = 2N is the full reach of a candidate window from the pixel, so the first p rings
            // need smaller windows.
            int p = N * 2;

            for (int ncount = 0; ncount < p; ncount++) {
                // Ring ncount uses num = ncount / 2, so the reach 2*num never passes the border.
                // Rings 0 and 1 have one candidate, the pixel itself with spread 0, and are
                // copied; rings 2 and 3 use 3x3 windows and 9 candidates.
                num = ncount / 2;
                n = num * 2 + 1;

                for (int x = ncount; x < width - ncount; x++) {

                    s[x + ncount * width] = new float[n * n];
                    s[x + (height - ncount - 1) * width] = new float[n * n];
                    w[x + ncount * width] = new float[n * n];
                    w[x + (height - ncount - 1) * width] = new float[n * n];
                    for (int i = -num; i <= num; i++)
                        for (int j = -num; j <= num; j++) {
                            float avrx, avry, avrz, avrw, ax, vsum;
                            // avrx (top row) and avry (bottom row) follow the weighted-sum scheme
                            // of the FilterAverage overload: -3 times the centre, then four terms
                            // per diagonal offset and eight per mirrored pair, with vsum counting
                            // the same terms.
                            avrx = -3 * data_in[x + i + (ncount + j) * width];
                            avry = -3 * data_in[x + i + (height - ncount - 1 + j) * width];
                            vsum = -3;
                            for (int r = 0; r <= num; r++) {
                                avrx += (data_in[x + i + r + (ncount + j + r) * width]
                                         + data_in[x + i + r + (ncount + j - r) * width]
                                         + data_in[x + i - r + (ncount + j + r) * width]
                                         + data_in[x + i - r + (ncount + j - r) * width]);
                                avry += (data_in[x + i + r + (height - ncount - 1 + j + r) * width]
                                         + data_in[x + i + r + (height - ncount - 1 + j - r) * width]
                                         + data_in[x + i - r + (height - ncount - 1 + j + r) * width]
                                         + data_in[x + i - r + (height - ncount - 1 + j - r) * width]);
                                vsum = vsum + 4;
                                for (int q = r + 1; q <= num; q++) {
                                    avrx += (data_in[x + i + r + (ncount + j + q) * width]
                                             + data_in[x + i + r + (ncount + j - q) * width]
                                             + data_in[x + i - r + (ncount + j + q) * width]
                                             + data_in[x + i - r + (ncount + j - q) * width]
                                             + data_in[x + i + q + (ncount + j + r) * width]
                                             + data_in[x + i + q + (ncount + j - r) * width]
                                             + data_in[x + i - q + (ncount + j + r) * width]
                                             + data_in[x + i - q + (ncount + j - r) * width]);
                                    avry += (data_in[x + i + r + (height - ncount - 1 + j + q) * width]
                                             + data_in[x + i + r + (height - ncount - 1 + j - q) * width]
                                             + data_in[x + i - r + (height - ncount - 1 + j + q) * width]
                                             + data_in[x + i - r + (height - ncount - 1 + j - q) * width]
                                             + data_in[x + i + q + (height - ncount - 1 + j + r) * width]
                                             + data_in[x + i + q + (height - ncount - 1 + j - r) * width]
                                             + data_in[x + i - q + (height - ncount - 1 + j + r) * width]
                                             + data_in[x + i - q + (height - ncount - 1 + j - r) * width]);
                                    vsum = vsum + 8;
                                }
                            }
                            // Candidate slot i + num + (j + num) * n: i, the x offset of the
                            // candidate centre, varies fastest.
                            s[x + ncount * width][i + num + (j + num) * n] = avrx / vsum;
                            s[x + (height - ncount - 1) * width][i + num + (j + num) * n] = avry / vsum;
                            avrz = 0;
                            avrw = 0;
                            ax = 0;
                            // Spread is the sum of squared deviations from the candidate's mean
                            // over its square window, divided by vsum, the same divisor the mean
                            // uses.
                            for (int k1 = -num; k1 <= num; k1++)
                                for (int k2 = -num; k2 <= num; k2++) {
                                    ax = data_in[x + i + k1 + (ncount + j + k2) * width] - avrx / vsum;
                                    avrz = avrz + ax * ax;
                                    ax = data_in[x + i + k1 + (height - ncount - 1 + j + k2) * width] - avry / vsum;
                                    avrw = avrw + ax * ax;
                                }
                            w[x + ncount * width][i + num + (j + num) * n] = avrz / vsum;
                            w[x + (height - ncount - 1) * width][i + num + (j + num) * n] = avrw / vsum;
                        }
                }
                // Left and right ring columns for rows ncount to height-ncount-1, computed the
                // same way; ring corners are rewritten with the same values.
                for (int y = ncount; y < height - ncount; y++) {
                    s[ncount + y * width] = new float[n * n];
                    s[width - ncount - 1 + y * width] = new float[n * n];
                    w[ncount + y * width] = new float[n * n];
                    w[width - ncount - 1 + y * width] = new float[n * n];
                    for (int i = -num; i <= num; i++)
                        for (int j = -num; j <= num; j++) {
                            float avrx, avry, avrz, avrw, ax, vsum;
                            avrx = -3 * data_in[ncount + i + (y + j) * width];
                            avry = -3 * data_in[width - ncount - 1 + i + (y + j) * width];
                            vsum = -3;
                            for (int r = 0; r <= num; r++) {
                                avrx += (data_in[ncount + i + r + (y + j + r) * width]
                                         + data_in[ncount + i + r + (y + j - r) * width]
                                         + data_in[ncount + i - r + (y + j + r) * width]
                                         + data_in[ncount + i - r + (y + j - r) * width]);
                                avry += (data_in[width - ncount - 1 + i + r + (y + j + r) * width]
                                         + data_in[width - ncount - 1 + i + r + (y + j - r) * width]
                                         + data_in[width - ncount - 1 + i - r + (y + j + r) * width]
                                         + data_in[width - ncount - 1 + i - r + (y + j - r) * width]);
                                vsum = vsum + 4;
                                for (int q = r + 1; q <= num; q++) {
                                    avrx += (data_in[ncount + i + r + (y + j + q) * width]
                                             + data_in[ncount + i + r + (y + j - q) * width]
                                             + data_in[ncount + i - r + (y + j + q) * width]
                                             + data_in[ncount + i - r + (y + j - q) * width]
                                             + data_in[ncount + i + q + (y + j + r) * width]
                                             + data_in[ncount + i + q + (y + j - r) * width]
                                             + data_in[ncount + i - q + (y + j + r) * width]
                                             + data_in[ncount + i - q + (y + j - r) * width]);
                                    avry += (data_in[width - ncount - 1 + i + r + (y + j + q) * width]
                                             + data_in[width - ncount - 1 + i + r + (y + j - q) * width]
                                             + data_in[width - ncount - 1 + i - r + (y + j + q) * width]
                                             + data_in[width - ncount - 1 + i - r + (y + j - q) * width]
                                             + data_in[width - ncount - 1 + i + q + (y + j + r) * width]
                                             + data_in[width - ncount - 1 + i + q + (y + j - r) * width]
                                             + data_in[width - ncount - 1 + i - q + (y + j + r) * width]
                                             + data_in[width - ncount - 1 + i - q + (y + j - r) * width]);
                                    vsum = vsum + 8;
                                }
                            }
                            s[ncount + y * width][i + num + (j + num) * n] = avrx / vsum;
                            s[width - ncount - 1 + y * width][i + num + (j + num) * n] = avry / vsum;
                            avrz = 0;
                            avrw = 0;
                            ax = 0;
                            for (int k1 = -num; k1 <= num; k1++)
                                for (int k2 = -num; k2 <= num; k2++) {
                                    ax = data_in[ncount + i + k1 + (y + j + k2) * width] - avrx / vsum;
                                    avrz = avrz + ax * ax;
                                    ax = data_in[width - ncount - 1 + i + k1 + (y + j + k2) * width] - avry / vsum;
                                    avrw = avrw + ax * ax;
                                }
                            w[ncount + y * width][i + num + (j + num) * n] = avrz / vsum;
                            w[width - ncount - 1 + y * width][i + num + (j + num) * n] = avrw / vsum;
                        }
                }
            }

            //計算したこと
            //1)0から(p-1)-2(n-1)*0から(p-1)-2(n-1)のにおける平均値と分散値を求める(nの値を変えていく)
            //2)中央部をエッジ保存平滑化する
            n = N * 2 + 1;
            // Interior pixels, at least p from every border, get (2N+1)^2 candidates of half-width
            // N.
            for (int x = p; x < width - p; x++)
                for (int y = p; y < height - p; y++) {
                    s[x + y * width] = new float[n * n];
                    w[x + y * width] = new float[n * n];
                    for (int i = -N; i <= N; i++)
                        for (int j = -N; j <= N; j++) {
                            float a, b, c;
                            // a and b use the same -3 start and four-plus-eight counting as the
                            // ring passes.
                            a = -3 * data_in[x + i + (y + j) * width];
                            b = -3;
                            for (int q = 0; q <= N; q++) {
                                a = a + data_in[x + i + q + (y + j + q) * width]
                                    + data_in[x + i + q + (y + j - q) * width]
                                    + data_in[x + i - q + (y + j + q) * width]
                                    + data_in[x + i - q + (y + j - q) * width];
                                b = b + 4;
                                for (int r = q + 1; r <= N; r++) {
                                    a = a + data_in[x + i + q + (y + j + r) * width]
                                        + data_in[x + i + q + (y + j - r) * width]
                                        + data_in[x + i - q + (y + j + r) * width]
                                        + data_in[x + i - q + (y + j - r) * width]
                                        + data_in[x + i + r + (y + j + q) * width]
                                        + data_in[x + i + r + (y + j - q) * width]
                                        + data_in[x + i - r + (y + j + q) * width]
                                        + data_in[x + i - r + (y + j - q) * width];
                                    b = b + 8;
                                }
                            }
                            s[x + y * width][i + N + (j + N) * n] = a / b;
                            c = 0;
                            for (int y1 = -N; y1 <= N; y1++)
                                for (int y2 = -N; y2 <= N; y2++) {
                                    // Deviation of each pixel of the candidate's square window
                                    // from its mean a / b.
                                    k = data_in[x + i + y1 + (y + j + y2) * width] - a / b;
                                    c = c + k * k;
                                }
                            w[x + y * width][i + N + (j + N) * n] = c / b;
                        }
                }

            //3)-p*-pから-1*-1の全ての点において 8通り各点で平均値と分散値は取れているので
            //さらに9通り(中央部も含めて)の平均値と分散値を求める
            float temp;
            // Selection over every pixel. Math.Min keeps the running least spread, and temp equals
            // temp1 whenever the new spread ties or beats it, so the later candidate in slot order
            // wins a tie.
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++) {
                    num = w[x + y * width].Length;
                    temp = float.MaxValue;
                    float temp1 = float.NaN;
                    float temp2 = float.NaN;
                    for (int q = 0; q < num; q++) {
                        temp1 = w[x + y * width][q];
                        temp = Math.Min(temp, temp1);
                        if (temp == temp1)
                            temp2 = s[x + y * width][q];
                    }
                    if (temp2 == float.NaN)
                        return;
                    // The chosen mean is rounded half away from zero into data_out.
                    if (temp2 >= 0)
                        data_out[x + y * width] = (short)(temp2 + 0.5F);
                    else
                        data_out[x + y * width] = (short)(temp2 - 0.5F);
                }
        }
        /// <summary>
        /// Same 2x2 averaging as the array overload, on a flat image. x_sz keeps the input width
        /// for indexing the source, while width is the output width.
        /// </summary>
        public static void FilterCoarseGraining(D2ImageData data_in, out D2ImageData data_out)
        {
            //データの粗視化
            int x_sz = data_in.DataSize.Width;
            int width = data_in.DataSize.Width / 2;
            int height = data_in.DataSize.Height / 2;
            if (width <= 0 || height <= 0) {
                data_out = null;
                return;
            }
            data_out = new D2ImageData(new Size(width, height));
            float d;
            for (int i = 0; i < width; i++)
                for (int j = 0; j < height; j++) {
                    // Block (i, j) reads input columns 2i and 2i+1 of rows 2j and 2j+1.
                    d = (data_in[i * 2 + j * 2 * x_sz]
                         + data_in[i * 2 + (j * 2 + 1) * x_sz]
                         + data_in[i * 2 + 1 + j * 2 * x_sz]
                         + data_in[i * 2 + 1 + (j * 2 + 1) * x_sz]) / 4F;
                    if (d >= 0)
                        data_out[i + j * width] = (short)(d + 0.5F);
                    else
                        data_out[i + j * width] = (short)(d - 0.5F);
                }
        }
        /// <summary>
        /// Pyramid as in the ArrayList overload for arrays: entry 0 is a copy, each later entry
        /// halves both sides, and the smaller side sets the number of levels.
        /// </summary>
        public static void FilterHierarchy(D2ImageData data_in, out ArrayList data_out)
        {
            //データの階層化
            int width = data_in.DataSize.Width;
            int height = data_in.DataSize.Height;
            //粗視化するレベル
            int min = Math.Min(width, height);
            D2ImageData wk_in, wk_out;
            //出力用の配列の大きさを取得
            int out_width = width;
            int out_height = height;
            Size out_size;
            //入力データを出力用の配列にコピー
            wk_in = new D2ImageData(new Size(width, height));
            for (int i = 0; i < width * height; i++)
                wk_in[i] = data_in[i];
            data_out = new ArrayList();
            data_out.Add(wk_in);

            int out_num;

            // i only counts levels; the loop ends after the step in which it reaches 1.
            for (int i = min / 2; i >= 1; i /= 2) {
                //データを粗視化
                FilterCoarseGraining(wk_in, out wk_out);
                data_out.Add(wk_out);
                wk_in = null;
                //ループの終了条件
                if (i <= 1) {
                    wk_out = null;
                    return;
                }
                //データの大きさを取得
                out_width = out_width / 2;
                out_height = out_height / 2;
                out_size = new Size(out_width, out_height);
                //入力データをメモリに格納
                wk_in = new D2ImageData(out_size);
                // The coarse image is copied into a new D2ImageData of the halved size, which
                // becomes the next level's input.
                for (out_num = 0; out_num < out_width * out_height; out_num++)
                    wk_in[out_num] = wk_out[out_num];
                wk_out = null;
            }
        }
        /// <summary>
        /// The levels stay at full size, with each 2^s block set to its mean. As in the array
        /// overload, blocks at the edges are cut to the pixels that remain.
        /// </summary>
        public static void FilterHierarchy(D2ImageData data_in, out D2ImageData[] data_out)
        {
            int length = data_in.DataSize.Width * data_in.DataSize.Height;
            int width = data_in.DataSize.Width;
            int height = data_in.DataSize.Height;

            //最大間引きテーブル幅の取得
            int buf = 2;
            int min = Math.Min(width, height);
            int size = 1;
            // Counts the doublings of buf that keep min / buf positive; a smaller side of 8 gives
            // size 4.
            while (min / buf > 0) {
                min = Math.Min(width, height);
                buf *= 2;
                size++;
            }

            data_out = new D2ImageData[size];
            data_out[0] = new D2ImageData(new Size(width, height));

            for (int i = 0; i < length; i++)
                data_out[0][i] = data_in[i];

            // This check comes after the copy, so an empty input gives null.
            if (width <= 0 || height <= 0) {
                data_out = null;
                return;
            }

            buf = 1;
            short d;
            float n;
            for (int s = 1; s < size; s++) {
                data_out[s] = new D2ImageData(new Size(width, height));
                buf *= 2;

                for (int i = 0; i < width; i = i + buf)
                    for (int j = 0; j < height; j = j + buf) {
                        // For width 5 with block size 2, the block at i 4 is 1 wide, and its mean
                        // uses that column alone.
                        int bw = Math.Min(buf, width - i);
                        int bh = Math.Min(buf, height - j);
                        n = 0;
                        for (int p = 0; p < bw; p++)
                            for (int q = 0; q < bh; q++)
                                n += data_in[i + p + (j + q) * width];
                        if (n >= 0)
                            d = (short)(n / (bw * bh) + 0.5F);
                        else
                            d = (short)(n / (bw * bh) - 0.5F);
                        // d fills the whole block; y and z are the x and y offsets.
                        for (int y = 0; y < bw; y++)
                            for (int z = 0; z < bh; z++)
                                data_out[s][i + y + (j + z) * width] = d;
                    }
            }
        }
        /// <summary>
        /// Prewitt gradient of a flat, row-major image: data_out[x + y*width] has X = gx, the
        /// right column minus the left one, and Y = gy, the lower row minus the upper one, over
        /// the 3x3 window with weights 1, 1, 1. Border pixels stay 0.
        /// </summary>
        public static void FilterPrewitt(D2ImageData data_in, out PointF[] data_out)
        {
            //プレウィットフィルター
            int width = data_in.DataSize.Width;
            int height = data_in.DataSize.Height;

            data_out = new PointF[width * height];

            // x and y stop one short of each border so the 3x3 window fits, and the fresh array's
            // border entries keep (0, 0). A step from 0 in column x-1 to 10 in column x+1 gives gx
            // = 3 * 10 = 30 and gy = 0.
            for (int x = 1; x < width - 1; x++)
                for (int y = 1; y < height - 1; y++) {
                    float gx = 0;
                    float gy = 0;
                    for (int d = -1; d <= 1; d++) {
                        gx += data_in[x + 1 + (y + d) * width] - data_in[x - 1 + (y + d) * width];
                        gy += data_in[x + d + (y + 1) * width] - data_in[x + d + (y - 1) * width];
                    }
                    data_out[x + y * width].X = gx;
                    data_out[x + y * width].Y = gy;
                }
        }
        /// <summary>
        /// Sobel gradient, laid out as FilterPrewitt, with weights 1, 2, 1 across the difference.
        /// </summary>
        public static void FilterSobel(D2ImageData data_in, out PointF[] data_out)
        {
            //ソーベルフィルター
            int width = data_in.DataSize.Width;
            int height = data_in.DataSize.Height;

            data_out = new PointF[width * height];

            for (int x = 1; x < width - 1; x++)
                for (int y = 1; y < height - 1; y++) {
                    float gx = 0;
                    float gy = 0;
                    for (int d = -1; d <= 1; d++) {
                        // w is 1, 2, 1 for d = -1, 0, 1, so the same step as in FilterPrewitt
                        // gives gx = 10 + 20 + 10 = 40.
                        int w = 2 - Math.Abs(d);
                        gx += w * (data_in[x + 1 + (y + d) * width] - data_in[x - 1 + (y + d) * width]);
                        gy += w * (data_in[x + d + (y + 1) * width] - data_in[x + d + (y - 1) * width]);
                    }
                    data_out[x + y * width].X = gx;
                    data_out[x + y * width].Y = gy;
                }
        }
        /// <summary>
        /// Deriche gradient with one parameter used for both gamma and omega.
        /// </summary>
        public static void FilterDeriche(D2ImageData data_in, out PointF[] data_out, float alpha)
        {
            //デリシェフィルター
            FilterDeriche(data_in, out data_out, alpha, alpha);
            return;
        }
        /// <summary>
        /// Same two-pass scheme as the short[,] overload, on a flat row-major image indexed x +
        /// y*width. X is the edge pass along x followed by smoothing along y; Y swaps the two
        /// directions. If gamma or omega is not positive, data_out stays null.
        /// </summary>
        public static void FilterDeriche(D2ImageData data_in, out PointF[] data_out, float gamma, float omega)
        {
            //デリシェフィルター
            data_out = null;
            if (gamma <= 0 || omega <= 0)
                return;

            int width = data_in.DataSize.Width;
            int height = data_in.DataSize.Height;

            data_out = new PointF[width * height];

            double[] wkd_in_x = new double[width];
            double[] wkd_out_x = new double[width];

            double[] wkd_in_y = new double[height];
            double[] wkd_out_y = new double[height];

            // Intermediate image between the 1-D passes. The Y part overwrites every entry before
            // reading any.
            double[] wkd_out_two = new double[width * height];

            for (int y = 0; y < height; y++) {
                //x方向にデリシェ フィルターを作用させる
                for (int x = 0; x < width; x++)
                    wkd_in_x[x] = (float)data_in[x + y * width];

                // Edge-detection pass along x for row y.
                DataAnalysisLibrary.RecursiveFilterEdgeDetection(wkd_in_x, out wkd_out_x, gamma, omega);
                for (int x = 0; x < width; x++)
                    wkd_out_two[x + y * width] = wkd_out_x[x];
            }

            for (int x = 0; x < width; x++) {
                //y方向 D*x->Dx
                for (int y = 0; y < height; y++)
                    wkd_in_y[y] = wkd_out_two[x + y * width];

                // Smoothing along y of the x-edge results gives the X component.
                DataAnalysisLibrary.RecursiveFilterSmoothing(wkd_in_y, out wkd_out_y, gamma, omega);
                for (int y = 0; y < height; y++)
                    data_out[x + y * width].X = (float)wkd_out_y[y];
            }

            //次はy方向にデリシェ フィルターを作用させる
            for (int x = 0; x < width; x++) {
                for (int y = 0; y < height; y++)
                    wkd_in_y[y] = (float)data_in[x + y * width];
                // The Y part starts from data_in again, not from any X result.
                DataAnalysisLibrary.RecursiveFilterEdgeDetection(wkd_in_y, out wkd_out_y, gamma, omega);
                for (int y = 0; y < height; y++)
                    wkd_out_two[x + y * width] = wkd_out_y[y];
            }
            //x方向 D*y->Dy
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++)
                    wkd_in_x[x] = wkd_out_two[x + y * width];
                // Smoothing along x of the y-edge results gives the Y component.
                DataAnalysisLibrary.RecursiveFilterSmoothing(wkd_in_x, out wkd_out_x, gamma, omega);
                for (int x = 0; x < width; x++)
                    data_out[x + y * width].Y = (float)wkd_out_x[x];
            }
        }
        /// <summary>
        /// Runs the Deriche filter, then lets CorrectionOfLanser adjust data_out in place with the
        /// same single parameter.
        /// </summary>
        public static void FilterLanser(D2ImageData data_in, out PointF[] data_out, float alpha)
        {
            //ランサーフィルター
            FilterDeriche(data_in, out data_out, alpha, alpha);
            DataAnalysisLibrary.CorrectionOfLanser(data_out, alpha, alpha);
            return;
        }
        /// <summary>
        /// Runs the Deriche filter, then lets CorrectionOfLanser adjust data_out in place with the
        /// same gamma and omega.
        /// </summary>
        public static void FilterLanser(D2ImageData data_in, out PointF[] data_out, float gamma, float omega)
        {
            //ランサーフィルター
            FilterDeriche(data_in, out data_out, gamma, omega);
            DataAnalysisLibrary.CorrectionOfLanser(data_out, gamma, omega);
        }
    }
}
