/*
 * Computes one relaxation step for a grid of 2D points. Each previous position in LPP gets a new
 * position in LPN. The new position is built from a weighted sum of its neighbours' previous
 * positions, a force vector sampled at the point's pixel, and a term perpendicular to its
 * neighbours along the path. Points are stored column by column at index column * inout.Length +
 * path. The path direction wraps around, but the column direction does not. The method reads
 * positions only from LPP and writes only LPN, so the blocks can run in any order. There are
 * separate blocks for the first two, middle and last two paths, each split into first two, inner
 * and last three columns, because every edge needs a different neighbour set.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.CSharp;
using System.CodeDom.Compiler;


namespace Analysis.Library
{    
    public partial class DataAnalysisLibrary
    {      
        /// <summary>
        /// LP gives integer sampling positions, and LPP the previous float positions, both relative
        /// to ct. LPN receives the new relative positions at the same indices. inout holds one flag
        /// per path. brightG and edgesignal are indexed by absolute pixel [x, y], and gradE's
        /// dimensions bound the clamp. At least four paths and at least five columns are needed so
        /// that no two blocks touch the same point. With exactly four columns, column 1 is computed
        /// twice and the later value stands. With fewer than four columns, some of the
        /// column-offset indices go negative.
        /// </summary>
        public static void CalculateNextPoints2D(Point[] LP, PointF[] LPP, PointF[] LPN, Point ct, PointF[,] gradE, bool[] inout, float[] alpha, float[] beta, float delta, float omega, float kappa, float gamma, float background, Int16[,] brightG, Byte[,] edgesignal)
        {
            
            // nPoints comes from LPP, while LP and LPN are indexed with the same values, so both
            // must be at least as long as LPP.
            int nPoints = LPP.Length;
            // The number of paths equals the length of inout, because each path reads its own flag
            // at inout[counter].
            int n_points_general = inout.Length; 
            // This is integer division: 23 points over 4 paths gives 5 columns, and elements 20 to
            // 22 are never visited. The highest index touched is nLayers * n_points_general - 1.
            int nLayers = nPoints / n_points_general;
            int counter, startIndex, upIndex, downIndex, column, nyV;
            float alambda, curDelta;
            float Cx = 0, Cy = 0;
            // maxX and maxY are used only for the clamp that keeps each new absolute position
            // between 2 and size - 3 on both axes.
            int maxX = gradE.GetLength(0);
            int maxY = gradE.GetLength(1);
            float lam1, lam3;
            PointF Iden;
            // mymargin is the fixed value passed to every CheckAround call, so all points share
            // the same setting.
            int mymargin = 4;


            /* first path */

            
            counter = 0;
            // The path's flag selects its smoothing regime. True gives lam1 = 1 and no delta, so
            // an inner-column divisor of 4 + 20 = 24. False gives lam1 = 0 and curDelta = delta,
            // so an inner-column divisor of 20 - delta. The same selection is repeated at the top
            // of every path block.
            if (inout[counter])
            {
                curDelta = 0.0F;
                alambda = 1.0F;
            }
            else
            {
                curDelta = delta;
                alambda = 0.0F;
            }
            lam1 = alambda;
            // lam3 is 1 on every path, so only the lam1 weights and the delta in the divisor
            // change with the inout flag.
            lam3 = 1.0F;

            // layer 0
            {
                startIndex = counter;
                // downIndex - 1 equals startIndex + n_points_general - 1, which is the last path
                // of the same column. This makes path 0 wrap to path n - 1. For example, with 10
                // paths and column 3, startIndex = 30 and downIndex - 1 = 39, which is path 9 of
                // column 3.
                downIndex = startIndex + n_points_general;
                //first column

                int rX = (int)LP[startIndex].X + ct.X;
                int rY = (int)LP[startIndex].Y + ct.Y;
                // The sampling pixel is the integer position LP plus ct. That pixel is used both
                // for CheckAround and for indexing edgesignal, so it must lie inside brightG and
                // edgesignal.
                Boolean result = CheckAround(rX, rY, background, brightG, mymargin);
                // The force is zero when CheckAround reports true or when the pixel's edgesignal
                // is 1. Only otherwise is InterpolateGradientOfEnergy called. The checks run in
                // this order, so edgesignal is read only when CheckAround is false.
                if (result) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX, rY] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX, rY, LP, LPP, gradE);

                // Cx and Cy build up the numerator of the new position. The force scaled by omega
                // goes in first, then the perpendicular term, then the neighbour terms. Everything
                // is divided by the divisor together, so omega and kappa are scaled by it as well.
                Cx = -omega * Iden.X;
                // This adds kappa times the central difference between the path neighbours at
                // counter + 1 and counter - 1, rotated by 90 degrees as (-dY, dX), halved. With
                // neighbours at (0,0) and (2,0), dX = 2 and dY = 0, so Cx gets 0 and Cy gets
                // +kappa. It must run before the nyV loop, which reassigns downIndex.
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[downIndex - 1].Y) / 2;
                // Column 0 has no column to its left. Its column-direction neighbours are
                // therefore only startIndex + 2n, with weight -lam3, and startIndex + n, with
                // weight lam1 + 8 lam3.
                Cx = Cx - lam3 * LPP[startIndex + n_points_general * 2].X;
                Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex + n_points_general].X;


                Cy = -omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[downIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex + n_points_general * 2].Y;
                Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex + n_points_general].Y;

                // nyV takes the values -1 and +1 in turn, covering both path-direction sides. For
                // the -1 side, downIndex is set one column ahead, so subtracting 1 or 2 wraps path
                // 0 back onto paths n - 1 and n - 2 of the same column.
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV > 0)
                    {
                        // On the +1 side no wrap is needed, so the offsets start from startIndex
                        // itself: +2 reaches path 2 and +1 reaches path 1.
                        downIndex = startIndex;
                    }
                    else
                    {
                        downIndex = startIndex + n_points_general;
                    }
                    // Per side, the stencil weights are -lam3 for the point two paths away and -2
                    // lam3 for the diagonal in the next column. The point one path away gets lam1
                    // + 8 lam3. With nyV = -1, downIndex + n_points_general - 1 is path n - 1 of
                    // the next column.
                    Cx = Cx - lam3 * LPP[downIndex + nyV * 2].X + -lam3 * 2 * LPP[downIndex + n_points_general + nyV].X + (lam1 + lam3 * 8) * LPP[downIndex + nyV].X;
                    Cy = Cy - lam3 * LPP[downIndex + nyV * 2].Y + -lam3 * 2 * LPP[downIndex + n_points_general + nyV].Y + (lam1 + lam3 * 8) * LPP[downIndex + nyV].Y;
                }
                // A divisor of zero, for example delta = 20 on an outside path, does not throw
                // with float division. It yields infinity or NaN. The clamp below catches
                // infinity, but NaN passes through because both comparisons are false.
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm

                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                // The step is damped by gamma: new = old + gamma * (target - old). With old 10,
                // target 14 and gamma 0.25, the new value is 11. gamma = 1 takes the target
                // outright, and gamma = 0 leaves the point unchanged.
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                // The clamp works on absolute positions but stores a relative one. With maxX = 100
                // and ct.X = 10, Cx must stay in -8..87. A Cx of 95 becomes 87, and -9 becomes -8.
                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                // Only LPN is written, so later points in this call still read the old LPP values
                // of points already updated.
                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;
                

                //second column
                startIndex = n_points_general + counter;
                // upIndex plays the same wrap role as downIndex in column 0. upIndex - 1 lands on
                // path n - 1 of column 1.
                upIndex = startIndex + n_points_general;

                rX = (int)LP[startIndex].X + ct.X;
                rY = (int)LP[startIndex].Y + ct.Y;
                // Column 1 samples its own LP point, with the same CheckAround and edgesignal
                // rules as column 0.
                result = CheckAround(rX, rY, background, brightG, mymargin);
                if (result) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX, rY] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX, rY, LP, LPP, gradE);

                // Column 1 has a column on each side but only one column two steps away. So only
                // startIndex + 2n enters at weight -lam3, and startIndex - 2n, which would be
                // negative, is left out.
                Cx = -omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[upIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex + n_points_general * 2].X;

                Cy = -omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[upIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex + n_points_general * 2].Y;

                // Inside this loop, startIndex + nyV * n_points_general adds the direct column
                // neighbours on both sides, at lam1 + 8 lam3. This is why there is no separate +n
                // term above.
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV > 0)
                    {
                        downIndex = startIndex;
                    }
                    else
                    {
                        downIndex = startIndex + n_points_general;
                    }
                    // With nyV = -1, downIndex - n_points_general - 1 equals startIndex - 1. That
                    // is path n - 1 of column 0, so diagonals are taken from both adjacent
                    // columns, each at weight -2 lam3.
                    Cx = Cx - lam3 * LPP[downIndex + nyV * 2].X + -lam3 * 2 * (LPP[downIndex + n_points_general + nyV].X + LPP[downIndex - n_points_general + nyV].X) + (lam1 + lam3 * 8) * (LPP[downIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                    Cy = Cy - lam3 * LPP[downIndex + nyV * 2].Y + -lam3 * 2 * (LPP[downIndex + n_points_general + nyV].Y + LPP[downIndex - n_points_general + nyV].Y) + (lam1 + lam3 * 8) * (LPP[downIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                }
                // The divisor is the same as for column 0. Only the set of neighbours in the
                // numerator changes between these column blocks.
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm

                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;
                
                
                //intermediate columns
                for (column = 2; column < nLayers - 3; column++)
                {
                    // Columns 2 through nLayers - 4 run here. Columns nLayers - 3, nLayers - 2 and
                    // nLayers - 1 get their own blocks below, so for five columns this loop does
                    // nothing.
                    startIndex = column * n_points_general + counter;
                    downIndex = startIndex + n_points_general;

                    int rX1 = (int)LP[startIndex].X + ct.X;
                    int rY1 = (int)LP[startIndex].Y + ct.Y;
                    Boolean result1 = CheckAround(rX1, rY1, background, brightG, mymargin);
                    // The sample variables rX1 and rY1 are local to each iteration. Every column
                    // reads its own pixel.
                    if (result1) Iden = new PointF(0.0F, 0.0F);
                    else if (edgesignal[rX1, rY1] == 1) Iden = new PointF(0.0F, 0.0F);
                    else Iden = InterpolateGradientOfEnergy(startIndex, rX1, rY1, LP, LPP, gradE);

                    // Inner columns add no column-direction neighbours outside the loop, because
                    // the loop below covers both sides at distances one and two.
                    Cx = -omega * Iden.X;
                    Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[downIndex - 1].Y) / 2;

                    Cy = -omega * Iden.Y;
                    Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[downIndex - 1].X) / 2;

                    for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                    {
                        if (nyV > 0)
                        {
                            downIndex = startIndex;
                        }
                        else
                        {
                            downIndex = startIndex + n_points_general;
                        }
                        // The full inner stencil uses twelve neighbours. There are four direct
                        // neighbours at lam1 + 8 lam3, four diagonals at -2 lam3, and four at
                        // distance two at -lam3. With lam1 = 1 these sum to 36 - 8 - 4 = 24, the
                        // same as the divisor.
                        Cx = Cx - lam3 * (LPP[downIndex + nyV * 2].X + LPP[startIndex + nyV * n_points_general * 2].X) + -lam3 * 2 * (LPP[downIndex + n_points_general + nyV].X + LPP[downIndex - n_points_general + nyV].X)
                            + (lam1 + lam3 * 8) * (LPP[downIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                        Cy = Cy - lam3 * (LPP[downIndex + nyV * 2].Y + LPP[startIndex + nyV * n_points_general * 2].Y) + -lam3 * 2 * (LPP[downIndex + n_points_general + nyV].Y + LPP[downIndex - n_points_general + nyV].Y)
                            + (lam1 + lam3 * 8) * (LPP[downIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                    }
                    // If every neighbour sits at the same relative position p and there is no
                    // force, the target on an inside path is 24p / 24 = p. On an outside path it
                    // is 20p / (20 - delta): delta = 4 gives 1.25p, which moves the point away
                    // from ct.
                    Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                    Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                    // gama controls the speed of algorithm
                    Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                    Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                    if (Cx + ct.X < 2) Cx = 2 - ct.X;
                    else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                    if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                    else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                    LPN[startIndex].X = Cx;
                    LPN[startIndex].Y = Cy;
                }


                //last second column
                startIndex = (nLayers - 3) * n_points_general + counter;
                // Column nLayers - 3 uses the same neighbour set as the inner columns. Its
                // startIndex + 2n still falls in the last column, which exists.
                downIndex = startIndex + n_points_general;

                int rX2 = (int)LP[startIndex].X + ct.X;
                int rY2 = (int)LP[startIndex].Y + ct.Y;
                Boolean result2 = CheckAround(rX2, rY2, background, brightG, mymargin);
                // The force sampling here follows the same rules. Iden is zero on CheckAround or
                // on an edge pixel.
                if (result2) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX2, rY2] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX2, rY2, LP, LPP, gradE);

                Cx = omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[downIndex - 1].Y) / 2;

                Cy = omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[downIndex - 1].X) / 2;

                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV > 0)
                    {
                        downIndex = startIndex;
                    }
                    else
                    {
                        downIndex = startIndex + n_points_general;
                    }

                    // This is the same twelve-neighbour stencil as the inner loop, so the weights
                    // again sum to 24 when lam1 = 1.
                    Cx = Cx - lam3 * (LPP[downIndex + nyV * 2].X + LPP[startIndex + nyV * n_points_general * 2].X) + -lam3 * 2 * (LPP[downIndex + n_points_general + nyV].X + LPP[downIndex - n_points_general + nyV].X)
                        + (lam1 + lam3 * 8) * (LPP[downIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                    Cy = Cy - lam3 * (LPP[downIndex + nyV * 2].Y + LPP[startIndex + nyV * n_points_general * 2].Y) + -lam3 * 2 * (LPP[downIndex + n_points_general + nyV].Y + LPP[downIndex - n_points_general + nyV].Y)
                        + (lam1 + lam3 * 8) * (LPP[downIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //next last column
                startIndex = (nLayers - 2) * n_points_general + counter;
                // Column nLayers - 2 has a column on each side but nothing two columns to the
                // right, so its column-direction terms are written out before the loop.
                downIndex = startIndex + n_points_general;

                int rX23 = (int)LP[startIndex].X + ct.X;
                int rY23 = (int)LP[startIndex].Y + ct.Y;
                Boolean result23 = CheckAround(rX23, rY23, background, brightG, mymargin);
                if (result23) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX23, rY23] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX23, rY23, LP, LPP, gradE);

                Cx = omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[downIndex - 1].Y) / 2;
                // The left side keeps the full pattern: startIndex - 2n at -lam3 and startIndex -
                // n at lam1 + 8 lam3.
                Cx = Cx - lam3 * LPP[startIndex - n_points_general * 2].X;
                Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].X;
                // The right neighbour gets lam1 + 7 lam3, one lam3 less, and there is no +2n term.
                // With lam1 = 1 the weights are 9 + 8 + 9 + 9 - 1 - 1 - 1 - 8 = 24, matching the
                // divisor.
                Cx = Cx + (lam1 + lam3 * 7) * LPP[startIndex + n_points_general].X;


                Cy = omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[downIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex - n_points_general * 2].Y;
                Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].Y;
                Cy = Cy + (lam1 + lam3 * 7) * LPP[startIndex + n_points_general].Y;
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV > 0)
                    {
                        downIndex = startIndex;
                    }
                    else
                    {
                        downIndex = startIndex + n_points_general;
                    }
                    // Here the loop adds only path-direction terms and diagonals from both
                    // adjacent columns. The column-direction terms were added above, so adding
                    // them again here would count them twice.
                    Cx = Cx - lam3 * LPP[downIndex + nyV * 2].X + -lam3 * 2 * (LPP[downIndex + n_points_general + nyV].X + LPP[downIndex - n_points_general + nyV].X) + (lam1 + lam3 * 8) * LPP[downIndex + nyV].X;
                    Cy = Cy - lam3 * LPP[downIndex + nyV * 2].Y + -lam3 * 2 * (LPP[downIndex + n_points_general + nyV].Y + LPP[downIndex - n_points_general + nyV].Y) + (lam1 + lam3 * 8) * LPP[downIndex + nyV].Y;
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //last column
                startIndex = (nLayers-1) * n_points_general + counter;
                // In the last column, downIndex + 1 ... downIndex - 1 again reaches path n - 1 of
                // the same column. Here that is the final element of LPP.
                downIndex = startIndex + n_points_general;

                int rX3 = (int)LP[startIndex].X + ct.X;
                int rY3 = (int)LP[startIndex].Y + ct.Y;
                Boolean result3 = CheckAround(rX3, rY3, background, brightG, mymargin);
                if (result3) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX3, rY3] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX3, rY3, LP, LPP, gradE);

                // The last column has only columns to its left: startIndex - 2n at -lam3 and
                // startIndex - n at lam1 + 8 lam3.
                Cx = omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[downIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex - n_points_general * 2].X;
                Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].X;


                Cy = omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[downIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex - n_points_general * 2].Y;
                Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].Y;

                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV > 0)
                    {
                        downIndex = startIndex;
                    }
                    else
                    {
                        downIndex = startIndex + n_points_general;
                    }
                    // The path-direction neighbours get lam1 + 6 lam3 here, and diagonals come
                    // only from the previous column. For nyV = -1, downIndex - n_points_general -
                    // 1 equals startIndex - 1, which is path n - 1 of column nLayers - 2.
                    Cx = Cx - lam3 * LPP[downIndex + nyV * 2].X + -lam3 * 2 * LPP[downIndex - n_points_general + nyV].X + (lam1 + lam3 * 6) * LPP[downIndex + nyV].X;
                    Cy = Cy - lam3 * LPP[downIndex + nyV * 2].Y + -lam3 * 2 * LPP[downIndex - n_points_general + nyV].Y + (lam1 + lam3 * 6) * LPP[downIndex + nyV].Y;
                }
                // The smaller divisor matches the smaller weight sum. With lam1 = 1 the weights
                // are 7 + 7 + 9 - 1 - 1 - 1 - 2 - 2 = 16 = 3 + 13. With lam1 = 0 they are 13. So
                // uniform neighbours at p give p on inside paths.
                Cx = Cx / (3 * lam1 + lam3 * 13 - curDelta);
                Cy = Cy / (3 * lam1 + lam3 * 13 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                // This ends path 0. Every one of its columns now has an entry in LPN.
                LPN[startIndex].Y = Cy;
            }



            // Path 1 gets its own block because its minus side reaches path 0 directly but needs
            // wrapping to reach two steps back.
            counter = 1;

            if (inout[counter])
            {
                curDelta = 0.0F;
                alambda = 1.0F;
            }
            else
            {
                curDelta = delta;
                alambda = 0.0F;
            }
            lam1 = alambda;
            lam3 = 1.0F;

            // layer 1
            {
                // For path 1, startIndex - 1 is path 0 of the same column, so the perpendicular
                // term reads it with no wrap. Only the distance-two neighbour on the minus side
                // wraps.
                startIndex = counter;
                //first column

                int rX4 = (int)LP[startIndex].X + ct.X;
                int rY4 = (int)LP[startIndex].Y + ct.Y;
                Boolean result4 = CheckAround(rX4, rY4, background, brightG, mymargin);
                if (result4) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX4, rY4] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX4, rY4, LP, LPP, gradE);

                Cx = -omega * Iden.X;
                // The perpendicular term here uses the true neighbours on both sides, paths 2 and
                // 0, with the same rotation and halving as in path 0.
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex + n_points_general * 2].X;
                Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex + n_points_general].X;


                Cy = -omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex + n_points_general * 2].Y;
                Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex + n_points_general].Y;

                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    // downIndex is used only for the distance-two term. For nyV = -1 it is
                    // startIndex + n, so downIndex - 2 is path n - 1 of the same column. With 10
                    // paths and column 0, that is index 9.
                    if (nyV > 0) downIndex = startIndex;
                    else downIndex = startIndex + n_points_general;

                    // Direct and diagonal terms use startIndex, because paths 0 and 2 exist
                    // without wrapping. Only downIndex + nyV * 2 depends on the wrap.
                    Cx = Cx - lam3 * LPP[downIndex + nyV * 2].X + -lam3 * 2 * LPP[startIndex + n_points_general + nyV].X + (lam1 + lam3 * 8) * LPP[startIndex + nyV].X;
                    Cy = Cy - lam3 * LPP[downIndex + nyV * 2].Y + -lam3 * 2 * LPP[startIndex + n_points_general + nyV].Y + (lam1 + lam3 * 8) * LPP[startIndex + nyV].Y;
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //second column
                startIndex = n_points_general + counter;

                // Column 1 of path 1 combines the column-1 neighbour set with path 1's wrap rule.
                int rX5 = (int)LP[startIndex].X + ct.X;
                int rY5 = (int)LP[startIndex].Y + ct.Y;
                Boolean result5 = CheckAround(rX5, rY5, background, brightG, mymargin);
                if (result5) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX5, rY5] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX5, rY5, LP, LPP, gradE);

                Cx = -omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex + n_points_general * 2].X;
                Cy = -omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex + n_points_general * 2].Y;
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV > 0) downIndex = startIndex;
                    else downIndex = startIndex + n_points_general;

                    // The diagonals from both adjacent columns and the direct column neighbours
                    // via startIndex + nyV * n_points_general are added here, just as in column 1
                    // of path 0.
                    Cx = Cx - lam3 * LPP[downIndex + nyV * 2].X + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].X + LPP[startIndex - n_points_general + nyV].X) + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                    Cy = Cy - lam3 * LPP[downIndex + nyV * 2].Y + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].Y + LPP[startIndex - n_points_general + nyV].Y) + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //intermediate columns
                for (column = 2; column < nLayers - 3; column++)
                {
                    // Inner columns of path 1 run over the same column range as the loop for path
                    // 0.
                    startIndex = column * n_points_general + counter;

                    int rX6 = (int)LP[startIndex].X + ct.X;
                    int rY6 = (int)LP[startIndex].Y + ct.Y;
                    Boolean result6 = CheckAround(rX6, rY6, background, brightG, mymargin);
                    if (result6) Iden = new PointF(0.0F, 0.0F);
                    else if (edgesignal[rX6, rY6] == 1) Iden = new PointF(0.0F, 0.0F);
                    else Iden = InterpolateGradientOfEnergy(startIndex, rX6, rY6, LP, LPP, gradE);

                    Cx = -omega * Iden.X;
                    Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;

                    Cy = -omega * Iden.Y;
                    Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;

                    for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                    {
                        if (nyV > 0) downIndex = startIndex;
                        else downIndex = startIndex + n_points_general;

                        // This is the twelve-neighbour stencil, with the distance-two minus-side
                        // point taken through downIndex so that it wraps to path n - 1.
                        Cx = Cx - lam3 * (LPP[downIndex + nyV * 2].X + LPP[startIndex + nyV * n_points_general * 2].X) + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].X + LPP[startIndex - n_points_general + nyV].X)
                            + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                        Cy = Cy - lam3 * (LPP[downIndex + nyV * 2].Y + LPP[startIndex + nyV * n_points_general * 2].Y) + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].Y + LPP[startIndex - n_points_general + nyV].Y)
                            + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                    }
                    Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                    Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                    // gama controls the speed of algorithm
                    Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                    Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                    if (Cx + ct.X < 2) Cx = 2 - ct.X;
                    else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                    if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                    else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                    LPN[startIndex].X = Cx;
                    LPN[startIndex].Y = Cy;
                }


                //last second column
                startIndex = (nLayers - 3) * n_points_general + counter;

                // Column nLayers - 3 of path 1 repeats the inner stencil at its own index.
                int rX7 = (int)LP[startIndex].X + ct.X;
                int rY7 = (int)LP[startIndex].Y + ct.Y;
                Boolean result7 = CheckAround(rX7, rY7, background, brightG, mymargin);
                if (result7) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX7, rY7] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX7, rY7, LP, LPP, gradE);

                Cx = omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;

                Cy = omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;

                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV > 0) downIndex = startIndex;
                    else downIndex = startIndex + n_points_general;

                    // Here startIndex + nyV * n_points_general * 2 reaches both nLayers - 5 and
                    // nLayers - 1. Both exist when there are at least five columns.
                    Cx = Cx - lam3 * (LPP[downIndex + nyV * 2].X + LPP[startIndex + nyV * n_points_general * 2].X) + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].X + LPP[startIndex - n_points_general + nyV].X)
                        + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                    Cy = Cy - lam3 * (LPP[downIndex + nyV * 2].Y + LPP[startIndex + nyV * n_points_general * 2].Y) + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].Y + LPP[startIndex - n_points_general + nyV].Y)
                        + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //next last column
                startIndex = (nLayers - 2) * n_points_general + counter;

                // Column nLayers - 2 of path 1 uses the asymmetric column weights from the
                // matching block of path 0.
                int rX8 = (int)LP[startIndex].X + ct.X;
                int rY8 = (int)LP[startIndex].Y + ct.Y;
                Boolean result8 = CheckAround(rX8, rY8, background, brightG, mymargin);
                if (result8) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX8, rY8] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX8, rY8, LP, LPP, gradE);

                Cx = omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex - n_points_general * 2].X;
                Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].X;
                // Again the right column neighbour gets lam1 + 7 lam3, and there is no +2n term.
                Cx = Cx + (lam1 + lam3 * 7) * LPP[startIndex + n_points_general].X;


                Cy = omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex - n_points_general * 2].Y;
                Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].Y;
                Cy = Cy + (lam1 + lam3 * 7) * LPP[startIndex + n_points_general].Y;
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV > 0) downIndex = startIndex;
                    else downIndex = startIndex + n_points_general;

                    // In the loop, only the distance-two minus-side term comes through downIndex.
                    // The rest index from startIndex, as elsewhere in path 1.
                    Cx = Cx - lam3 * LPP[downIndex + nyV * 2].X + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].X + LPP[startIndex - n_points_general + nyV].X) + (lam1 + lam3 * 8) * LPP[startIndex + nyV].X;
                    Cy = Cy - lam3 * LPP[downIndex + nyV * 2].Y + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].Y + LPP[startIndex - n_points_general + nyV].Y) + (lam1 + lam3 * 8) * LPP[startIndex + nyV].Y;
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //last column
                startIndex = (nLayers-1) * n_points_general + counter;

                // The last column of path 1 has only left-hand columns and uses the lam1 + 6 lam3
                // weights.
                int rX9 = (int)LP[startIndex].X + ct.X;
                int rY9 = (int)LP[startIndex].Y + ct.Y;
                Boolean result9 = CheckAround(rX9, rY9, background, brightG, mymargin);
                if (result9) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX9, rY9] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX9, rY9, LP, LPP, gradE);

                Cx = omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex - n_points_general * 2].X;
                Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].X;


                Cy = omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex - n_points_general * 2].Y;
                Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].Y;
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV > 0) downIndex = startIndex;
                    else downIndex = startIndex + n_points_general;
                    // In the last column, diagonals come only from the previous column, via
                    // startIndex - n_points_general + nyV. These are paths 0 and 2 of column
                    // nLayers - 2.
                    Cx = Cx - lam3 * LPP[downIndex + nyV * 2].X + -lam3 * 2 * LPP[startIndex - n_points_general + nyV].X + (lam1 + lam3 * 6) * LPP[startIndex + nyV].X;
                    Cy = Cy - lam3 * LPP[downIndex + nyV * 2].Y + -lam3 * 2 * LPP[startIndex - n_points_general + nyV].Y + (lam1 + lam3 * 6) * LPP[startIndex + nyV].Y;
                }
                // This uses the same 3 lam1 + 13 lam3 divisor as the last column of path 0, so
                // outside paths reach zero here when delta = 13.
                Cx = Cx / (3 * lam1 + lam3 * 13 - curDelta);
                Cy = Cy / (3 * lam1 + lam3 * 13 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;
            }

            /****** middel paths *************/
            for (counter = 2; counter < n_points_general - 2; counter++)
            {
                // Paths 2 through n - 3 are handled here. Each needs no wrapping because counter -
                // 2 >= 0 and counter + 2 <= n - 1. If there are exactly four paths, this loop does
                // nothing.
                if (inout[counter])
                {
                    curDelta = 0.0F;
                    alambda = 1.0F;
                }
                else
                {
                    curDelta = delta;
                    alambda = 0.0F;
                }
                lam1 = alambda;
                lam3 = 1.0F;


                // layer 0
                {
                    // Each middle path reselects lam1 and curDelta from its own inout flag above.
                    // The column blocks then repeat the column-specific stencils without any wrap
                    // offsets.
                    startIndex = counter;
                    //first column

                    int rX10 = (int)LP[startIndex].X + ct.X;
                    int rY10 = (int)LP[startIndex].Y + ct.Y;
                    Boolean result10 = CheckAround(rX10, rY10, background, brightG, mymargin);
                    if (result10) Iden = new PointF(0.0F, 0.0F);
                    else if (edgesignal[rX10, rY10] == 1) Iden = new PointF(0.0F, 0.0F);
                    else Iden = InterpolateGradientOfEnergy(startIndex, rX10, rY10, LP, LPP, gradE);

                    Cx = -omega * Iden.X;
                    // Both path neighbours lie in the same column, so the perpendicular term reads
                    // startIndex - 1 and startIndex + 1 directly.
                    Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                    Cx = Cx - lam3 * LPP[startIndex + n_points_general * 2].X;
                    Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex + n_points_general].X;


                    Cy = -omega * Iden.Y;
                    Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;
                    Cy = Cy - lam3 * LPP[startIndex + n_points_general * 2].Y;
                    Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex + n_points_general].Y;


                    for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                    {
                        // No downIndex is needed here: startIndex + nyV * 2 and startIndex +
                        // n_points_general + nyV stay within the same column and the next one.
                        Cx = Cx - lam3 * LPP[startIndex + nyV * 2].X + -lam3 * 2 * LPP[startIndex + n_points_general + nyV].X + (lam1 + lam3 * 8) * LPP[startIndex + nyV].X;
                        Cy = Cy - lam3 * LPP[startIndex + nyV * 2].Y + -lam3 * 2 * LPP[startIndex + n_points_general + nyV].Y + (lam1 + lam3 * 8) * LPP[startIndex + nyV].Y;
                    }
                    Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                    Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                    // gama controls the speed of algorithm
                    Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                    Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                    if (Cx + ct.X < 2) Cx = 2 - ct.X;
                    else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                    if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                    else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                    LPN[startIndex].X = Cx;
                    LPN[startIndex].Y = Cy;


                    //second column
                    startIndex = n_points_general + counter;

                    int rX11 = (int)LP[startIndex].X + ct.X;
                    int rY11 = (int)LP[startIndex].Y + ct.Y;
                    Boolean result11 = CheckAround(rX11, rY11, background, brightG, mymargin);
                    if (result11) Iden = new PointF(0.0F, 0.0F);
                    else if (edgesignal[rX11, rY11] == 1) Iden = new PointF(0.0F, 0.0F);
                    else Iden = InterpolateGradientOfEnergy(startIndex, rX11, rY11, LP, LPP, gradE);

                    Cx = -omega * Iden.X;
                    Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                    Cx = Cx - lam3 * LPP[startIndex + n_points_general * 2].X;
                    Cy = -omega * Iden.Y;
                    Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;
                    Cy = Cy - lam3 * LPP[startIndex + n_points_general * 2].Y;
                    for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                    {
                        // In column 1 of a middle path, the direct column neighbours startIndex -
                        // n and startIndex + n come from startIndex + nyV * n_points_general,
                        // alongside the path-direction terms.
                        Cx = Cx - lam3 * LPP[startIndex + nyV * 2].X + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].X + LPP[startIndex - n_points_general + nyV].X) + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                        Cy = Cy - lam3 * LPP[startIndex + nyV * 2].Y + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].Y + LPP[startIndex - n_points_general + nyV].Y) + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                    }
                    Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                    Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                    // gama controls the speed of algorithm
                    Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                    Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                    if (Cx + ct.X < 2) Cx = 2 - ct.X;
                    else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                    if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                    else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                    LPN[startIndex].X = Cx;
                    LPN[startIndex].Y = Cy;


                    //intermediate columns
                    for (column = 2; column < nLayers - 3; column++)
                    {
                        // The inner columns of every middle path run over the same range, 2 to
                        // nLayers - 4.
                        startIndex = column * n_points_general + counter;

                        int rX12 = (int)LP[startIndex].X + ct.X;
                        int rY12 = (int)LP[startIndex].Y + ct.Y;
                        Boolean result12 = CheckAround(rX12, rY12, background, brightG, mymargin);
                        if (result12) Iden = new PointF(0.0F, 0.0F);
                        else if (edgesignal[rX12, rY12] == 1) Iden = new PointF(0.0F, 0.0F);
                        else Iden = InterpolateGradientOfEnergy(startIndex, rX12, rY12, LP, LPP, gradE);

                        Cx = -omega * Iden.X;
                        Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;

                        Cy = -omega * Iden.Y;
                        Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;

                        for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                        {
                            // This is the full twelve-neighbour stencil with plain offsets. With
                            // 10 paths, path 4 and column 3 give startIndex 34, with neighbours
                            // 32, 33, 35, 36, 14, 24, 44, 54 and diagonals 23, 25, 43, 45.
                            Cx = Cx - lam3 * (LPP[startIndex + nyV * 2].X + LPP[startIndex + nyV * n_points_general * 2].X) + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].X + LPP[startIndex - n_points_general + nyV].X)
                                + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                            Cy = Cy - lam3 * (LPP[startIndex + nyV * 2].Y + LPP[startIndex + nyV * n_points_general * 2].Y) + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].Y + LPP[startIndex - n_points_general + nyV].Y)
                                + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                        }
                        Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                        Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                        // gama controls the speed of algorithm
                        Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                        Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                        if (Cx + ct.X < 2) Cx = 2 - ct.X;
                        else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                        if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                        else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                        LPN[startIndex].X = Cx;
                        LPN[startIndex].Y = Cy;
                    }

                    //last second column
                    startIndex = (nLayers - 3) * n_points_general + counter;

                    // Column nLayers - 3 of a middle path has the same neighbours as the inner
                    // loop. It is kept in its own block, like the other paths.
                    int rX13 = (int)LP[startIndex].X + ct.X;
                    int rY13 = (int)LP[startIndex].Y + ct.Y;
                    Boolean result13 = CheckAround(rX13, rY13, background, brightG, mymargin);
                    if (result13) Iden = new PointF(0.0F, 0.0F);
                    else if (edgesignal[rX13, rY13] == 1) Iden = new PointF(0.0F, 0.0F);
                    else Iden = InterpolateGradientOfEnergy(startIndex, rX13, rY13, LP, LPP, gradE);

                    Cx = omega * Iden.X;
                    Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;

                    Cy = omega * Iden.Y;
                    Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;

                    for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                    {
                        Cx = Cx - lam3 * (LPP[startIndex + nyV * 2].X + LPP[startIndex + nyV * n_points_general * 2].X) + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].X + LPP[startIndex - n_points_general + nyV].X)
                            + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                        Cy = Cy - lam3 * (LPP[startIndex + nyV * 2].Y + LPP[startIndex + nyV * n_points_general * 2].Y) + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].Y + LPP[startIndex - n_points_general + nyV].Y)
                            + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                    }
                    Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                    Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                    // gama controls the speed of algorithm
                    Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                    Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                    if (Cx + ct.X < 2) Cx = 2 - ct.X;
                    else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                    if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                    else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                    LPN[startIndex].X = Cx;
                    LPN[startIndex].Y = Cy;


                    //next last column
                    startIndex = (nLayers - 2) * n_points_general + counter;

                    int rX14 = (int)LP[startIndex].X + ct.X;
                    int rY14 = (int)LP[startIndex].Y + ct.Y;
                    Boolean result14 = CheckAround(rX14, rY14, background, brightG, mymargin);
                    if (result14) Iden = new PointF(0.0F, 0.0F);
                    else if (edgesignal[rX14, rY14] == 1) Iden = new PointF(0.0F, 0.0F);
                    else Iden = InterpolateGradientOfEnergy(startIndex, rX14, rY14, LP, LPP, gradE);

                    // Column nLayers - 2 of a middle path. The same 24-sum weights as in path 0
                    // apply, with no +2n neighbour.
                    Cx = omega * Iden.X;
                    Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                    Cx = Cx - lam3 * LPP[startIndex - n_points_general * 2].X;
                    Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].X;
                    Cx = Cx + (lam1 + lam3 * 7) * LPP[startIndex + n_points_general].X;


                    Cy = omega * Iden.Y;
                    Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;
                    Cy = Cy - lam3 * LPP[startIndex - n_points_general * 2].Y;
                    Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].Y;
                    Cy = Cy + (lam1 + lam3 * 7) * LPP[startIndex + n_points_general].Y;
                    for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                    {
                        // Only path-direction and diagonal terms are added in this loop. The three
                        // column-direction terms were added before it.
                        Cx = Cx - lam3 * LPP[startIndex + nyV * 2].X + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].X + LPP[startIndex - n_points_general + nyV].X) + (lam1 + lam3 * 8) * LPP[startIndex + nyV].X;
                        Cy = Cy - lam3 * LPP[startIndex + nyV * 2].Y + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].Y + LPP[startIndex - n_points_general + nyV].Y) + (lam1 + lam3 * 8) * LPP[startIndex + nyV].Y;
                    }
                    Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                    Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                    // gama controls the speed of algorithm
                    Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                    Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                    if (Cx + ct.X < 2) Cx = 2 - ct.X;
                    else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                    if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                    else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                    LPN[startIndex].X = Cx;
                    LPN[startIndex].Y = Cy;

                    //last column
                    startIndex = (nLayers-1) * n_points_general + counter;

                    // The last column of a middle path uses only left-hand columns.
                    int rX15 = (int)LP[startIndex].X + ct.X;
                    int rY15 = (int)LP[startIndex].Y + ct.Y;
                    Boolean result15 = CheckAround(rX15, rY15, background, brightG, mymargin);
                    if (result15) Iden = new PointF(0.0F, 0.0F);
                    else if (edgesignal[rX15, rY15] == 1) Iden = new PointF(0.0F, 0.0F);
                    else Iden = InterpolateGradientOfEnergy(startIndex, rX15, rY15, LP, LPP, gradE);

                    Cx = omega * Iden.X;
                    Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                    Cx = Cx - lam3 * LPP[startIndex - n_points_general * 2].X;
                    Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].X;


                    Cy = omega * Iden.Y;
                    Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;
                    Cy = Cy - lam3 * LPP[startIndex - n_points_general * 2].Y;
                    Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].Y;
                    for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                    {
                        // With lam1 = 0 the weights here sum to 6 + 6 + 8 - 1 - 1 - 1 - 2 - 2 =
                        // 13, matching 13 - delta when delta = 0.
                        Cx = Cx - lam3 * LPP[startIndex + nyV * 2].X + -lam3 * 2 * LPP[startIndex - n_points_general + nyV].X +
                        (lam1 + lam3 * 6) * LPP[startIndex + nyV].X;
                        Cy = Cy - lam3 * LPP[startIndex + nyV * 2].Y + -lam3 * 2 * LPP[startIndex - n_points_general + nyV].Y +
                        (lam1 + lam3 * 6) * LPP[startIndex + nyV].Y;
                    }
                    // This ends one middle path. The outer loop then moves to the next counter and
                    // reselects lam1 and curDelta from its flag.
                    Cx = Cx / (3 * lam1 + lam3 * 13 - curDelta);
                    Cy = Cy / (3 * lam1 + lam3 * 13 - curDelta);

                    // gama controls the speed of algorithm
                    Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                    Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                    if (Cx + ct.X < 2) Cx = 2 - ct.X;
                    else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                    if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                    else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                    LPN[startIndex].X = Cx;
                    LPN[startIndex].Y = Cy;
                }
            }

            /* next last path */
            counter = n_points_general - 2;


            // Path n - 2 is handled on its own because its plus side at distance two must wrap to
            // path 0.
            if (inout[counter])
            {
                curDelta = 0.0F;
                alambda = 1.0F;
            }
            else
            {
                curDelta = delta;
                alambda = 0.0F;
            }
            lam1 = alambda;
            lam3 = 1.0F;

            // layer 0
            {
                // For path n - 2, startIndex + 1 is path n - 1, so the perpendicular term again
                // needs no wrap.
                startIndex = counter;
                //first column
                int rX16 = (int)LP[startIndex].X + ct.X;
                int rY16 = (int)LP[startIndex].Y + ct.Y;
                Boolean result16 = CheckAround(rX16, rY16, background, brightG, mymargin);
                if (result16) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX16, rY16] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX16, rY16, LP, LPP, gradE);

                Cx = -omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex + n_points_general * 2].X;
                Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex + n_points_general].X;


                Cy = -omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex + n_points_general * 2].Y;
                Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex + n_points_general].Y;


                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    // This mirrors path 1. For nyV = +1, upIndex is startIndex - n, so upIndex + 2
                    // is path 0 of the same column. With 10 paths and column 2, startIndex = 28
                    // and upIndex + 2 = 20.
                    if (nyV < 0) upIndex = startIndex;
                    else upIndex = startIndex - n_points_general;

                    // The distance-one and diagonal terms use startIndex, because paths n - 3 and
                    // n - 1 exist without wrapping.
                    Cx = Cx - lam3 * LPP[upIndex + nyV * 2].X + -lam3 * 2 * LPP[startIndex + n_points_general + nyV].X + (lam1 + lam3 * 8) * LPP[startIndex + nyV].X;
                    Cy = Cy - lam3 * LPP[upIndex + nyV * 2].Y + -lam3 * 2 * LPP[startIndex + n_points_general + nyV].Y + (lam1 + lam3 * 8) * LPP[startIndex + nyV].Y;
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //second column
                startIndex = n_points_general + counter;

                int rX24 = (int)LP[startIndex].X + ct.X;
                int rY24 = (int)LP[startIndex].Y + ct.Y;
                Boolean result24 = CheckAround(rX24, rY24, background, brightG, mymargin);
                if (result24) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX24, rY24] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX24, rY24, LP, LPP, gradE);

                Cx = -omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex + n_points_general * 2].X;
                Cy = -omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex + n_points_general * 2].Y;
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    // The same upIndex choice applies to column 1. Only the distance-two term on
                    // the plus side wraps.
                    if (nyV < 0) upIndex = startIndex;
                    else upIndex = startIndex - n_points_general;

                    // The column-direction neighbours on both sides come from startIndex + nyV *
                    // n_points_general, as in column 1 of the other paths.
                    Cx = Cx - lam3 * LPP[upIndex + nyV * 2].X + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].X + LPP[startIndex - n_points_general + nyV].X) + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                    Cy = Cy - lam3 * LPP[upIndex + nyV * 2].Y + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].Y + LPP[startIndex - n_points_general + nyV].Y) + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //intermediate columns
                for (column = 2; column < nLayers - 3; column++)
                {
                    startIndex = column * n_points_general + counter;

                    int rX25 = (int)LP[startIndex].X + ct.X;
                    int rY25 = (int)LP[startIndex].Y + ct.Y;
                    Boolean result25 = CheckAround(rX25, rY25, background, brightG, mymargin);
                    if (result25) Iden = new PointF(0.0F, 0.0F);
                    else if (edgesignal[rX25, rY25] == 1) Iden = new PointF(0.0F, 0.0F);
                    else Iden = InterpolateGradientOfEnergy(startIndex, rX25, rY25, LP, LPP, gradE);

                    Cx = -omega * Iden.X;
                    Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;

                    Cy = -omega * Iden.Y;
                    Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;

                    for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                    {
                        // For inner columns of path n - 2, upIndex again decides only the wrapped
                        // distance-two term.
                        if (nyV < 0) upIndex = startIndex;
                        else upIndex = startIndex - n_points_general;

                        Cx = Cx - lam3 * (LPP[upIndex + nyV * 2].X + LPP[startIndex + nyV * n_points_general * 2].X) + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].X + LPP[startIndex - n_points_general + nyV].X)
                            + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                        Cy = Cy - lam3 * (LPP[upIndex + nyV * 2].Y + LPP[startIndex + nyV * n_points_general * 2].Y) + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].Y + LPP[startIndex - n_points_general + nyV].Y)
                            + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                    }
                    Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                    Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                    // gama controls the speed of algorithm
                    Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                    Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                    if (Cx + ct.X < 2) Cx = 2 - ct.X;
                    else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                    if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                    else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                    LPN[startIndex].X = Cx;
                    LPN[startIndex].Y = Cy;
                }

                //last second column
                startIndex = (nLayers - 3) * n_points_general + counter;

                // Column nLayers - 3 of path n - 2. It uses the same full stencil as the inner
                // loop, with the same upIndex wrap.
                int rX26 = (int)LP[startIndex].X + ct.X;
                int rY26 = (int)LP[startIndex].Y + ct.Y;
                Boolean result26 = CheckAround(rX26, rY26, background, brightG, mymargin);
                if (result26) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX26, rY26] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX26, rY26, LP, LPP, gradE);

                Cx = omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;

                Cy = omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;

                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV < 0) upIndex = startIndex;
                    else upIndex = startIndex - n_points_general;

                    Cx = Cx - lam3 * (LPP[upIndex + nyV * 2].X + LPP[startIndex + nyV * n_points_general * 2].X) + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].X + LPP[startIndex - n_points_general + nyV].X)
                        + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                    Cy = Cy - lam3 * (LPP[upIndex + nyV * 2].Y + LPP[startIndex + nyV * n_points_general * 2].Y) + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].Y + LPP[startIndex - n_points_general + nyV].Y)
                        + (lam1 + lam3 * 8) * (LPP[startIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //next last column
                startIndex = (nLayers - 2) * n_points_general + counter;

                // Column nLayers - 2 of path n - 2 has the asymmetric column weights, written out
                // before the loop.
                int rX27 = (int)LP[startIndex].X + ct.X;
                int rY27 = (int)LP[startIndex].Y + ct.Y;
                Boolean result27 = CheckAround(rX27, rY27, background, brightG, mymargin);
                if (result27) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX27, rY27] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX27, rY27, LP, LPP, gradE);

                Cx = omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex - n_points_general * 2].X;
                Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].X;
                // The right column neighbour weight is lam1 + 7 lam3, and there is no +2n
                // neighbour, as in the matching block of path 0.
                Cx = Cx + (lam1 + lam3 * 7) * LPP[startIndex + n_points_general].X;


                Cy = omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex - n_points_general * 2].Y;
                Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].Y;
                Cy = Cy + (lam1 + lam3 * 7) * LPP[startIndex + n_points_general].Y;
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV < 0) upIndex = startIndex;
                    else upIndex = startIndex - n_points_general;

                    Cx = Cx - lam3 * LPP[upIndex + nyV * 2].X + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].X + LPP[startIndex - n_points_general + nyV].X) + (lam1 + lam3 * 8) * LPP[startIndex + nyV].X;
                    Cy = Cy - lam3 * LPP[upIndex + nyV * 2].Y + -lam3 * 2 * (LPP[startIndex + n_points_general + nyV].Y + LPP[startIndex - n_points_general + nyV].Y) + (lam1 + lam3 * 8) * LPP[startIndex + nyV].Y;
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //last column
                startIndex = (nLayers - 1) * n_points_general + counter;

                // The last column of path n - 2 uses only left-hand columns and the 3 lam1 + 13
                // lam3 divisor.
                int rX28 = (int)LP[startIndex].X + ct.X;
                int rY28 = (int)LP[startIndex].Y + ct.Y;
                Boolean result28 = CheckAround(rX28, rY28, background, brightG, mymargin);
                if (result28) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX28, rY28] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX28, rY28, LP, LPP, gradE);

                Cx = omega * Iden.X;
                Cx = Cx - kappa * (LPP[startIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex - n_points_general * 2].X;
                Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].X;


                Cy = omega * Iden.Y;
                Cy = Cy + kappa * (LPP[startIndex + 1].X - LPP[startIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex - n_points_general * 2].Y;
                Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].Y;
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV < 0) upIndex = startIndex;
                    else upIndex = startIndex - n_points_general;
                    // Diagonals come only from the previous column. upIndex + nyV * 2 wraps to
                    // path 0 on the plus side.
                    Cx = Cx - lam3 * LPP[upIndex + nyV * 2].X + -lam3 * 2 * LPP[startIndex - n_points_general + nyV].X + (lam1 + lam3 * 6) * LPP[startIndex + nyV].X;
                    Cy = Cy - lam3 * LPP[upIndex + nyV * 2].Y + -lam3 * 2 * LPP[startIndex - n_points_general + nyV].Y + (lam1 + lam3 * 6) * LPP[startIndex + nyV].Y;
                }
                Cx = Cx / (3 * lam1 + lam3 * 13 - curDelta);
                Cy = Cy / (3 * lam1 + lam3 * 13 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;

            }
            // The last path, n - 1, wraps on both plus-side offsets: one step reaches path 0 and
            // two steps reach path 1.
            counter = n_points_general - 1;


            if (inout[counter])
            {
                curDelta = 0.0F;
                alambda = 1.0F;
            }
            else
            {
                curDelta = delta;
                alambda = 0.0F;
            }
            lam1 = alambda;
            lam3 = 1.0F;

            // layer 0
            {
                startIndex = counter;
                // downIndex + 1 is path 0 of the same column, which closes the path direction for
                // the perpendicular term. In column 0, downIndex is -1, so downIndex + 1 is index
                // 0.
                downIndex = startIndex - n_points_general;

                int rX17 = (int)LP[startIndex].X + ct.X;
                int rY17 = (int)LP[startIndex].Y + ct.Y;
                Boolean result17 = CheckAround(rX17, rY17, background, brightG, mymargin);
                if (result17) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX17, rY17] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX17, rY17, LP, LPP, gradE);

                Cx = -omega * Iden.X;
                // The perpendicular term uses path 0 (wrapped) and path n - 2 as the two
                // neighbours, with the same rotation and halving.
                Cx = Cx - kappa * (LPP[downIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex + n_points_general * 2].X;
                Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex + n_points_general].X;


                Cy = -omega * Iden.Y;
                Cy = Cy + kappa * (LPP[downIndex + 1].X - LPP[startIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex + n_points_general * 2].Y;
                Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex + n_points_general].Y;


                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    // For nyV = +1, upIndex is startIndex - n. So upIndex + 1 is path 0 and
                    // upIndex + 2 is path 1 of the same column. For nyV = -1 the plain startIndex
                    // offsets apply.
                    if (nyV < 0) upIndex = startIndex;
                    else upIndex = startIndex - n_points_general;
                    // Every term here goes through upIndex. For nyV = +1, upIndex +
                    // n_points_general + 1 equals startIndex + 1, which is path 0 of the next
                    // column.
                    Cx = Cx - lam3 * LPP[upIndex + nyV * 2].X + -lam3 * 2 * LPP[upIndex + n_points_general + nyV].X + (lam1 + lam3 * 8) * LPP[upIndex + nyV].X;
                    Cy = Cy - lam3 * LPP[upIndex + nyV * 2].Y + -lam3 * 2 * LPP[upIndex + n_points_general + nyV].Y + (lam1 + lam3 * 8) * LPP[upIndex + nyV].Y;
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //second column
                startIndex = n_points_general + counter;
                // Column 1 of the last path sets downIndex to startIndex - n again, so the
                // perpendicular term wraps to path 0.
                downIndex = startIndex - n_points_general;

                int rX18 = (int)LP[startIndex].X + ct.X;
                int rY18 = (int)LP[startIndex].Y + ct.Y;
                Boolean result18 = CheckAround(rX18, rY18, background, brightG, mymargin);
                if (result18) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX18, rY18] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX18, rY18, LP, LPP, gradE);

                Cx = -omega * Iden.X;
                Cx = Cx - kappa * (LPP[downIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex + n_points_general * 2].X;
                Cy = -omega * Iden.Y;
                Cy = Cy + kappa * (LPP[downIndex + 1].X - LPP[startIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex + n_points_general * 2].Y;
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV < 0) upIndex = startIndex;
                    else upIndex = startIndex - n_points_general;
                    // In column 1, upIndex - n_points_general + nyV reaches the previous column's
                    // diagonals. For nyV = +1 that is path 0 of column 0.
                    Cx = Cx - lam3 * LPP[upIndex + nyV * 2].X + -lam3 * 2 * (LPP[upIndex + n_points_general + nyV].X + LPP[upIndex - n_points_general + nyV].X) + (lam1 + lam3 * 8) * (LPP[upIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                    Cy = Cy - lam3 * LPP[upIndex + nyV * 2].Y + -lam3 * 2 * (LPP[upIndex + n_points_general + nyV].Y + LPP[upIndex - n_points_general + nyV].Y) + (lam1 + lam3 * 8) * (LPP[upIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //intermediate columns
                for (column = 2; column < nLayers - 3; column++)
                {
                    startIndex = column * n_points_general + counter;
                    // Each inner column recomputes downIndex before the perpendicular term,
                    // because the wrap offset depends on startIndex.
                    downIndex = startIndex - n_points_general;

                    int rX19 = (int)LP[startIndex].X + ct.X;
                    int rY19 = (int)LP[startIndex].Y + ct.Y;
                    Boolean result19 = CheckAround(rX19, rY19, background, brightG, mymargin);
                    if (result19) Iden = new PointF(0.0F, 0.0F);
                    else if (edgesignal[rX19, rY19] == 1) Iden = new PointF(0.0F, 0.0F);
                    else Iden = InterpolateGradientOfEnergy(startIndex, rX19, rY19, LP, LPP, gradE);

                    Cx = -omega * Iden.X;
                    Cx = Cx - kappa * (LPP[downIndex + 1].Y - LPP[startIndex - 1].Y) / 2;

                    Cy = -omega * Iden.Y;
                    Cy = Cy + kappa * (LPP[downIndex + 1].X - LPP[startIndex - 1].X) / 2;

                    for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                    {
                        if (nyV < 0) upIndex = startIndex;
                        else upIndex = startIndex - n_points_general;

                        // This is the full stencil with every path-direction offset taken through
                        // upIndex, so all plus-side offsets wrap to paths 0 and 1.
                        Cx = Cx - lam3 * (LPP[upIndex + nyV * 2].X + LPP[startIndex + nyV * n_points_general * 2].X) + -lam3 * 2 * (LPP[upIndex + n_points_general + nyV].X + LPP[upIndex - n_points_general + nyV].X)
                            + (lam1 + lam3 * 8) * (LPP[upIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                        Cy = Cy - lam3 * (LPP[upIndex + nyV * 2].Y + LPP[startIndex + nyV * n_points_general * 2].Y) + -lam3 * 2 * (LPP[upIndex + n_points_general + nyV].Y + LPP[upIndex - n_points_general + nyV].Y)
                            + (lam1 + lam3 * 8) * (LPP[upIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                    }
                    Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                    Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                    // gama controls the speed of algorithm
                    Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                    Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                    if (Cx + ct.X < 2) Cx = 2 - ct.X;
                    else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                    if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                    else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                    LPN[startIndex].X = Cx;
                    LPN[startIndex].Y = Cy;
                }

                //last second column
                startIndex = (nLayers - 3) * n_points_general + counter;
                // Column nLayers - 3 of the last path uses the same wrapped twelve-neighbour
                // stencil.
                downIndex = startIndex - n_points_general;

                int rX20 = (int)LP[startIndex].X + ct.X;
                int rY20 = (int)LP[startIndex].Y + ct.Y;
                Boolean result20 = CheckAround(rX20, rY20, background, brightG, mymargin);
                if (result20) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX20, rY20] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX20, rY20, LP, LPP, gradE);

                Cx = omega * Iden.X;
                Cx = Cx - kappa * (LPP[downIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cy = omega * Iden.Y;
                Cy = Cy + kappa * (LPP[downIndex + 1].X - LPP[startIndex - 1].X) / 2;
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV < 0) upIndex = startIndex;
                    else upIndex = startIndex - n_points_general;

                    Cx = Cx - lam3 * (LPP[upIndex + nyV * 2].X + LPP[startIndex + nyV * n_points_general * 2].X) + -lam3 * 2 * (LPP[upIndex + n_points_general + nyV].X + LPP[upIndex - n_points_general + nyV].X)
                        + (lam1 + lam3 * 8) * (LPP[upIndex + nyV].X + LPP[startIndex + nyV * n_points_general].X);
                    Cy = Cy - lam3 * (LPP[upIndex + nyV * 2].Y + LPP[startIndex + nyV * n_points_general * 2].Y) + -lam3 * 2 * (LPP[upIndex + n_points_general + nyV].Y + LPP[upIndex - n_points_general + nyV].Y)
                        + (lam1 + lam3 * 8) * (LPP[upIndex + nyV].Y + LPP[startIndex + nyV * n_points_general].Y);
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //next last column
                startIndex = (nLayers - 2) * n_points_general + counter;
                // Column nLayers - 2 of the last path combines the wrap with the asymmetric column
                // weights.
                downIndex = startIndex - n_points_general;

                int rX21 = (int)LP[startIndex].X + ct.X;
                int rY21 = (int)LP[startIndex].Y + ct.Y;
                Boolean result21 = CheckAround(rX21, rY21, background, brightG, mymargin);
                if (result21) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX21, rY21] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX21, rY21, LP, LPP, gradE);

                Cx = omega * Iden.X;
                Cx = Cx - kappa * (LPP[downIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex - n_points_general * 2].X;
                Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].X;
                // With lam1 = 0 and delta = 0, the right column neighbour's lam1 + 7 lam3 keeps
                // the sum at 8 + 7 + 8 + 8 - 3 - 8 = 20, matching the divisor.
                Cx = Cx + (lam1 + lam3 * 7) * LPP[startIndex + n_points_general].X;


                Cy = omega * Iden.Y;
                Cy = Cy + kappa * (LPP[downIndex + 1].X - LPP[startIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex - n_points_general * 2].Y;
                Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].Y;
                Cy = Cy + (lam1 + lam3 * 7) * LPP[startIndex + n_points_general].Y;
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV < 0) upIndex = startIndex;
                    else upIndex = startIndex - n_points_general;

                    // Diagonals from both adjacent columns come through upIndex + n_points_general
                    // + nyV and upIndex - n_points_general + nyV. These wrap to path 0 on the plus
                    // side.
                    Cx = Cx - lam3 * LPP[upIndex + nyV * 2].X + -lam3 * 2 * (LPP[upIndex + n_points_general + nyV].X + LPP[upIndex - n_points_general + nyV].X) + (lam1 + lam3 * 8) * LPP[upIndex + nyV].X;
                    Cy = Cy - lam3 * LPP[upIndex + nyV * 2].Y + -lam3 * 2 * (LPP[upIndex + n_points_general + nyV].Y + LPP[upIndex - n_points_general + nyV].Y) + (lam1 + lam3 * 8) * LPP[upIndex + nyV].Y;
                }
                Cx = Cx / (4 * lam1 + 20 * lam3 - curDelta);
                Cy = Cy / (4 * lam1 + 20 * lam3 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;


                //last column
                startIndex = (nLayers-1) * n_points_general + counter;
                // The last point of the grid: the last column of path n - 1. Its downIndex + 1 is
                // path 0 of column nLayers - 1.
                downIndex = startIndex - n_points_general;

                int rX22 = (int)LP[startIndex].X + ct.X;
                int rY22 = (int)LP[startIndex].Y + ct.Y;
                Boolean result22 = CheckAround(rX22, rY22, background, brightG, mymargin);
                if (result22) Iden = new PointF(0.0F, 0.0F);
                else if (edgesignal[rX22, rY22] == 1) Iden = new PointF(0.0F, 0.0F);
                else Iden = InterpolateGradientOfEnergy(startIndex, rX22, rY22, LP, LPP, gradE);

                Cx = omega * Iden.X;
                Cx = Cx - kappa * (LPP[downIndex + 1].Y - LPP[startIndex - 1].Y) / 2;
                Cx = Cx - lam3 * LPP[startIndex - n_points_general * 2].X;
                Cx = Cx + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].X;


                Cy = omega * Iden.Y;
                Cy = Cy + kappa * (LPP[downIndex + 1].X - LPP[startIndex - 1].X) / 2;
                Cy = Cy - lam3 * LPP[startIndex - n_points_general * 2].Y;
                Cy = Cy + (lam1 + lam3 * 8) * LPP[startIndex - n_points_general].Y;
                for (nyV = -1; nyV <= 1; nyV = nyV + 2)
                {
                    if (nyV < 0) upIndex = startIndex;
                    else upIndex = startIndex - n_points_general;
                    // Only the previous column supplies diagonals. For nyV = +1, upIndex -
                    // n_points_general + 1 is path 0 of column nLayers - 2.
                    Cx = Cx - lam3 * LPP[upIndex + nyV * 2].X + -lam3 * 2 * LPP[upIndex - n_points_general + nyV].X + (lam1 + lam3 * 6) * LPP[upIndex + nyV].X;
                    Cy = Cy - lam3 * LPP[upIndex + nyV * 2].Y + -lam3 * 2 * LPP[upIndex - n_points_general + nyV].Y + (lam1 + lam3 * 6) * LPP[upIndex + nyV].Y;
                }
                // This shares the 3 lam1 + 13 lam3 divisor of the other last-column blocks, so a
                // zero divisor appears here at delta = 13 on outside paths.
                Cx = Cx / (3 * lam1 + lam3 * 13 - curDelta);
                Cy = Cy / (3 * lam1 + lam3 * 13 - curDelta);

                // gama controls the speed of algorithm
                Cx = LPP[startIndex].X + gamma * (Cx - LPP[startIndex].X);
                Cy = LPP[startIndex].Y + gamma * (Cy - LPP[startIndex].Y);

                if (Cx + ct.X < 2) Cx = 2 - ct.X;
                else if (Cx + ct.X > maxX - 3) Cx = maxX - 3 - ct.X;

                if (Cy + ct.Y < 2) Cy = 2 - ct.Y;
                else if (Cy + ct.Y > maxY - 3) Cy = maxY - 3 - ct.Y;

                // After this write, every index from 0 to nLayers * n_points_general - 1 in LPN
                // has been set, given at least four paths and five columns.
                LPN[startIndex].X = Cx;
                LPN[startIndex].Y = Cy;
            }

        }

    }

}
