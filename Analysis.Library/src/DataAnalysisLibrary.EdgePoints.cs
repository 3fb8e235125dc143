/*
 * Rescales integer arrays to 0–255, smooths float series with a Gaussian window, picks a histogram
 * threshold by maximizing the ratio of between-class to within-class variance, and chooses one
 * edge point per group of contour candidates. Both MakeEdgepoint overloads read only row 0 of
 * pointdata and graddata. They trim each group's gradient profile, keep up to five candidate
 * indices per group, and choose one per group either by gradient size or by distance to a
 * landmark. The chosen points are then treated as a closed ring in group order, and
 * CalculateCrossVectorAngle is used to swap out points whose corner angle is below 60 degrees.
 * Results go back through the caller's endnum and edgenum arrays.
 */
using System;

namespace Analysis.Library
{
	public partial class DataAnalysisLibrary
	{
		/// <summary>
		/// Rescales A in place so its minimum maps to 0 and its maximum to 255; A must have at
		/// least one element because A[0] seeds both bounds.
		/// </summary>
		public static void MakeNormalization( int[] A )
		{
			int max, min;
			max = A[0];
			min = A[0];
			for ( int i = 0; i < A.GetLength( 0 ); i++ )
			{
				max = Math.Max( A[i], max );
				min = Math.Min( A[i], min );
			}
			// All values are equal: A is left unchanged, which also avoids dividing by zero.
			if ( max - min == 0 ) return;
			// The product and division are integer, so the quotient is truncated before 0.5f is
			// added; with min 10, max 20 and value 15, 5*255/10 gives 127, and the cast of 127.5
			// returns 127.
			for ( int i = 0; i < A.GetLength( 0 ); i++ )
				A[i] = (int)( ( A[i] - min ) * 255 / ( max - min ) + 0.5f );
		}
		
		/// <summary>
		/// Two-dimensional form of the same rescaling over every cell; both dimensions must be
		/// non-zero because A[0, 0] seeds the bounds.
		/// </summary>
		public static void MakeNormalization( int[,] A )
		{
			int max, min;
			max = A[0, 0];
			min = A[0, 0];
			for ( int i = 0; i < A.GetLength( 0 ); i++ )
				for ( int j = 0; j < A.GetLength( 1 ); j++ )
				{
					max = Math.Max( A[i, j], max );
					min = Math.Min( A[i, j], min );
				}
			if ( max - min == 0 ) return;
			for ( int i = 0; i < A.GetLength( 0 ); i++ )
				for ( int j = 0; j < A.GetLength( 1 ); j++ )
					A[i, j] = (int)( ( A[i, j] - min ) * 255 / ( max - min ) + 0.5f );
		}

		// A점좌표의 벡터와 원점좌표의 벡터의 각도를 계산하는 메소드
		public static float CalculateCrossVectorAngle( System.Drawing.Point A, System.Drawing.Point B )
		{
			float RValue;
			// Cosine of the angle between the two vectors: their integer dot product divided by
			// the product of their lengths. For A=(1,0) and B=(0,1) the dot product is 0, so the
			// result is 90 degrees; for B=(-1,0) it is 180. If either vector has zero length the
			// division is 0/0 and the result is NaN, and a NaN angle never tests below the
			// threshold in MakeEdgepoint.
			RValue = (float)( ( A.X * B.X + A.Y * B.Y ) /
								( Math.Sqrt( (double)( A.X * A.X + A.Y * A.Y ) ) *
								Math.Sqrt( (double)( B.X * B.X + B.Y * B.Y ) ) ) );
			// Acos yields radians in 0..π, which are converted to degrees next, so results lie in
			// 0..180.
			RValue = (float)Math.Acos( (double)RValue );
			RValue *= (float)( 180 / Math.PI );
			return RValue;
		}

		// 윤곽점 추출 메소드
		// 가우시안 필터 함수로 미분하여 나온 미분값이 큰 변화량을 가질 때의 윤곽점을 추출한다
		// 추출된 윤곽점에 대한 3차원 벡터를 이용한 잡샘제거등의 작업을 실시한다
		// 윤곽선 후보점을 그룹화 하는 과정을 거침으로써 하나의 객체와 관련된 윤곽선을 추출한다
		public static void MakeEdgepoint( System.Drawing.Point[,][] pointdata, float[,][] graddata, int[] endnum, int[] edgenum )
		{
			// Stays false, so in the proximity test below, any stored candidate within three
			// samples of j turns test_val false.
			bool test_val_1 = false;
			// Minimum corner angle in degrees; a point whose angle to its ring neighbours falls
			// below it is replaced by another candidate.
			int threshold_val = 60;
			// Each column of graddata and pointdata is one group, indexed by the same i as endnum
			// and edgenum.
			int group_number = graddata.GetLength( 1 );
			int edge_pixel_number = graddata.GetLength( 0 );

			//gradation 배열에 담긴 그리던트값이 계속 증가하다가 감소하기 시작하는 점을 윤곽선의 마지막점으로 setting
			for ( int i = 0; i < group_number; i++ )
			{
				// Walks back from the last sample while the previous sample is not larger,
				// stripping the trailing non-decreasing run. For the profile 1,3,5,4,4 with endnum
				// 5, the walk stops at j=3 because 5 > 4, so endnum becomes 4 and the kept samples
				// are 1,3,5,4.
				int j = endnum[i] - 1;
				while ( j >= 1 )
				{
					if ( graddata[0, i][j - 1] - graddata[0, i][j] > 0 )
						break;
					j--;
					if ( j == 0 )
						break;
				}
				endnum[i] = j + 1;
				// When fewer than two samples are left, this group's count is zeroed and the whole
				// method returns at once, so later groups keep their incoming endnum and edgenum
				// is not written at all.
				if ( endnum[i] < 2 )
				{
					endnum[i] = 0;
					return;
				}
			}

			// Working copy of each group's trimmed profile, indices 0 to endnum[i]-1.
			float[][] tempgrad = new float[group_number][];
			// 윤곽선 후보점을 그룹별로 grriden/rad의 윤곽선 마지막 점을 중심으로 값들을 역으로 정배열한다
			for ( int i = 0; i < group_number; i++ )
			{
				tempgrad[i] = new float[endnum[i]];
				for ( int j = endnum[i] - 1; j >= 0; j-- )
					tempgrad[i][j] = graddata[0, i][j];
			}

			// Each group keeps five candidate slots: maxgradvalue[rank, group] holds a gradient
			// and maxindex holds the profile index it came from, both cleared to zero first.
			int topnum = 5;
			float[,] maxgradvalue = new float[topnum, group_number];
			int[,] maxindex = new int[topnum, group_number];

			for ( int i = 0; i < group_number; i++ )
			{
				for ( int j = topnum - 1; j >= 0; j-- )
				{
					maxgradvalue[j, i] = 0;
					maxindex[j, i] = 0;
				}

				// Scans the upper half of the trimmed profile from its second-to-last sample
				// downward, so j+1 always exists and j-1 is at least 0 because endnum[i] is at
				// least 2; with endnum[i] equal to 2 the loop does not run.
				for ( int j = endnum[i] - 2; j >= endnum[i] / 2; j-- )
				{
					// Walks the slots from 4 to 0, carrying the larger of the sample and each
					// slot. While the sample beats a slot, it moves up one place and pushes that
					// slot's entry down, so the slots stay in descending order and the old slot 4
					// entry is dropped. The walk stops at the first slot larger than the sample;
					// with slots 9,5,0,0,0 and sample 7 the result is 9,7,5,0,0.
					float maxvalue = tempgrad[i][j];
					for ( int j2 = topnum - 1; j2 >= 0; j2-- )
					{
						maxvalue = Math.Max( maxgradvalue[j2, i], maxvalue );

						// Reached when a slot is at least the carried value: either a larger slot
						// ends the walk, or the slot ties the sample exactly, as when zero samples
						// meet empty slots.
						if ( maxvalue == maxgradvalue[j2, i] )
						{
							// 윤곽선 후보점의 순서가 k2에 해당하는 윤곽선 후보점과 그 전 순서의 윤곽선 후보점보다 큰 경우
							if ( maxvalue > tempgrad[i][j] )
								break;
							if ( j2 < topnum - 1 )
							{
								// In the tie case, j is kept only if it is a local peak, strictly
								// above one neighbour and not below the other.
								if ( ( tempgrad[i][j] - tempgrad[i][j - 1] > 0 &&
									 tempgrad[i][j] - tempgrad[i][j + 1] >= 0 ) ||
									 ( tempgrad[i][j] - tempgrad[i][j - 1] >= 0 &&
									 tempgrad[i][j] - tempgrad[i][j + 1] > 0 ) )
								{
									bool test_val;
									test_val = true;
									int y3 = 0;
									for ( int j3 = 0; j3 < topnum; j3++ )
									{
										// Any stored index within three samples of j marks this
										// peak as a near duplicate; y3 ends as the last such slot.
										if ( Math.Abs( maxindex[j3, i] - j ) <= 3 )
										{
											test_val &= test_val_1;
											y3 = j3;
										}
									}
									if ( test_val == false )
									{
										// A near duplicate only overwrites that nearby slot, and
										// only when its gradient is at least as large.
										if ( tempgrad[i][j] >= maxgradvalue[y3, i] )
										{
											maxgradvalue[y3, i] = tempgrad[i][j];
											maxindex[y3, i] = j;
										}
									}
									else
									{
										// 윤곽선 후보점을 높이순으로 정리
										for ( int j3 = topnum - 1; j3 >= j2 + 2; j3-- )
										{
											maxgradvalue[j3, i] = maxgradvalue[j3 - 1, i];
											maxindex[j3, i] = maxindex[j3 - 1, i];
										}
										// After the lower slots shift down one place (dropping
										// slot 4), the peak takes the slot just below the tied
										// one.
										maxgradvalue[j2 + 1, i] = maxvalue;
										maxindex[j2 + 1, i] = j;
										break;
									}
								}
							}
							continue;
						}
						// The sample beats this slot, so the slot's entry moves down one place and
						// the sample takes its place for now.
						if ( j2 < topnum - 1 )
						{
							maxgradvalue[j2 + 1, i] = maxgradvalue[j2, i];
							maxindex[j2 + 1, i] = maxindex[j2, i];
						}
						maxgradvalue[j2, i] = maxvalue;
						maxindex[j2, i] = j;
					}
				}
			}

			// Each group's first choice is the index in slot 0, the largest gradient found, or 0
			// when nothing was stored.
			for ( int i = 0; i < group_number; i++ )
				edgenum[i] = maxindex[0, i];

			// Coordinates of each group's current choice. Index i-1 of group 0 wraps to the last
			// group and i+1 of the last group wraps to 0, so the groups form a closed ring. At
			// least three groups are needed because later steps read FP[2] and FP[i + 2].
			System.Drawing.Point[] FP = new System.Drawing.Point[group_number];
			for ( int i = 0; i < group_number; i++ )
			{
				FP[i].X = pointdata[0, i][edgenum[i]].X;
				FP[i].Y = pointdata[0, i][edgenum[i]].Y;
			}
			float[] graddot = new float[group_number]; // 변화점을 기준으로 시계방향과 반시계방향의 벡터들을 구하여 내적계산
			for ( int i = 0; i < group_number; i++ )
			{
				System.Drawing.Point temp1, temp2;
				//첫번째 점일 경우
				if ( i == 0 )
				{
					temp1 = new System.Drawing.Point( FP[group_number - 1].X - FP[i].X,
						FP[group_number - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[i + 1].X - FP[i].X,
						FP[i + 1].Y - FP[i].Y );
				}
				//마지막 점일 경우
				else if ( i == group_number - 1 )
				{
					temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
						FP[i - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[0].X - FP[i].X,
						FP[0].Y - FP[i].Y );
				}
				else
				{
					temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
						FP[i - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[i + 1].X - FP[i].X,
						FP[i + 1].Y - FP[i].Y );
				}
				// Angle in degrees at point i between the vectors to its previous and next ring
				// neighbours.
				graddot[i] = CalculateCrossVectorAngle( temp1, temp2 );
			}


			// Repairs sharp corners. For each point whose angle is below the threshold, the other
			// candidates are tried in its place and the one giving the widest angle is kept.
			// Because moving point i changes the angle at point i+1, that angle is recomputed
			// afterwards.
			for ( int i = 0; i < group_number; i++ )
			{
				short index = 0;
				while ( true )
				{
					if ( graddot[i] < threshold_val )
					{
						// 첫번째 점이면서 마지막 점이 임계값을 못넘거나 뒤에서 2번째인데 마지막 점이 임계값을 못넘을 경우
						if ( i == 0 && graddot[group_number - 1] < threshold_val && index < 1 )
						{
							// When both point 0 and the last point are sharp, the last point is
							// repaired first, which refreshes graddot[0]; the index counter then
							// sends control back to i = 0 for one more check before the for loop
							// moves on to 1.
							i = group_number - 1;
							index++;
							continue;
						}
						// 다시 판별을
						float dotmax = graddot[i];
						// Tries slots 1 to 4 by moving FP[i] to each. On an equal angle the later
						// slot wins, and an empty slot tries profile index 0; edgenum and
						// graddot[i] change only when a candidate reaches at least the current
						// angle.
						for ( int j = 1; j < topnum; j++ )
						{
							FP[i].X = pointdata[0, i][maxindex[j, i]].X;
							FP[i].Y = pointdata[0, i][maxindex[j, i]].Y;
							System.Drawing.Point temp1, temp2;
							if ( i == 0 )
							{
								//첫번째 점일 경우
								temp1 = new System.Drawing.Point( FP[group_number - 1].X - FP[i].X,
									FP[group_number - 1].Y - FP[i].Y );
								temp2 = new System.Drawing.Point( FP[i + 1].X - FP[i].X,
									FP[i + 1].Y - FP[i].Y );
							}
							else if ( i == group_number - 1 )
							{
								//마지막 점일 경우
								temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
									FP[i - 1].Y - FP[i].Y );
								temp2 = new System.Drawing.Point( FP[0].X - FP[i].X,
									FP[0].Y - FP[i].Y );
							}
							else
							{
								temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
									FP[i - 1].Y - FP[i].Y );
								temp2 = new System.Drawing.Point( FP[i + 1].X - FP[i].X,
									FP[i + 1].Y - FP[i].Y );
							}
							float newdotvalue = CalculateCrossVectorAngle( temp1, temp2 );
							dotmax = Math.Max( newdotvalue, dotmax );
							if ( dotmax == newdotvalue )
							{
								edgenum[i] = maxindex[j, i];
								graddot[i] = dotmax;
							}
						}
						// The trial loop leaves FP[i] on the last candidate, so it is reset to the
						// chosen edgenum before the neighbour's angle is recomputed.
						FP[i].X = pointdata[0, i][edgenum[i]].X;
						FP[i].Y = pointdata[0, i][edgenum[i]].Y;
						// Angle at ring point i+1 between points i and i+2, with the same
						// wrap-around, stored at i+1, or at 0 for the last point.
						System.Drawing.Point temp3, temp4;
						if ( i == group_number - 1 )
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[0].X,
								FP[i].Y - FP[0].Y );
							temp4 = new System.Drawing.Point(
								FP[1].X - FP[0].X,
								FP[1].Y - FP[0].Y );
						}
						else if ( i == group_number - 2 )
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[i + 1].X,
								FP[i].Y - FP[i + 1].Y );
							temp4 = new System.Drawing.Point(
								FP[0].X - FP[i + 1].X,
								FP[0].Y - FP[i + 1].Y );
						}
						else
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[i + 1].X,
								FP[i].Y - FP[i + 1].Y );
							temp4 = new System.Drawing.Point(
								FP[i + 2].X - FP[i + 1].X,
								FP[i + 2].Y - FP[i + 1].Y );
						}
						if ( i == group_number - 1 )
						{
							graddot[0] = CalculateCrossVectorAngle( temp3, temp4 );
						}
						else
						{
							graddot[i + 1] = CalculateCrossVectorAngle( temp3, temp4 );
						}
					}
					// index is 1 only right after the jump to the last point, so one extra round
					// runs with i reset to 0; in every other case the while loop ends after one
					// round.
					if ( index != 1 )
						break;
					i = 0;
					index++;

				}
			}
			// The second check uses a wider corner: the angle at point i between the previous
			// point and the point two places ahead, with wrap-around.
			float[] graddot2 = new float[group_number];
			for ( int i = 0; i < group_number; i++ )
			{
				System.Drawing.Point temp1, temp2;
				//첫번째 점일 경우
				if ( i == 0 )
				{
					temp1 = new System.Drawing.Point( FP[group_number - 1].X - FP[i].X,
						FP[group_number - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[i + 2].X - FP[i].X,
						FP[i + 2].Y - FP[i].Y );
				}
				//마지막에서 두번째 점일 경우
				else if ( i == group_number - 2 )
				{
					temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
						FP[i - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[0].X - FP[i].X,
						FP[0].Y - FP[i].Y );
				}
				//마지막 점일 경우
				else if ( i == group_number - 1 )
				{
					temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
						FP[i - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[1].X - FP[i].X,
						FP[1].Y - FP[i].Y );
				}
				else
				{
					temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
						FP[i - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[i + 2].X - FP[i].X,
						FP[i + 2].Y - FP[i].Y );
				}
				graddot2[i] = CalculateCrossVectorAngle( temp1, temp2 );
			}


			// Same repair loop, driven by the wider angles. Here all five slots are tried, each
			// candidate is scored by its angle to the immediate neighbours while dotmax starts
			// from the wider angle, and graddot2[i] itself is not updated.
			for ( int i = 0; i < group_number; i++ )
			{
				short index = 0;
				while ( true )
				{
					if ( graddot2[i] < threshold_val )
					{
						if ( i == 0 && graddot2[group_number - 1] < threshold_val && index < 1 )
						{
							i = group_number - 1;
							index++;
							continue;
						}
						float dotmax = graddot2[i];
						for ( int j = 0; j < topnum; j++ )
						{
							FP[i].X = pointdata[0, i][maxindex[j, i]].X;
							FP[i].Y = pointdata[0, i][maxindex[j, i]].Y;
							System.Drawing.Point temp1, temp2;
							if ( i == 0 )
							{
								//첫번째 점일 경우
								temp1 = new System.Drawing.Point( FP[group_number - 1].X - FP[i].X,
									FP[group_number - 1].Y - FP[i].Y );
								temp2 = new System.Drawing.Point( FP[i + 1].X - FP[i].X,
									FP[i + 1].Y - FP[i].Y );
							}
							else if ( i == group_number - 1 )
							{
								//마지막 점일 경우
								temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
									FP[i - 1].Y - FP[i].Y );
								temp2 = new System.Drawing.Point( FP[0].X - FP[i].X,
									FP[0].Y - FP[i].Y );
							}
							else
							{
								temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
									FP[i - 1].Y - FP[i].Y );
								temp2 = new System.Drawing.Point( FP[i + 1].X - FP[i].X,
									FP[i + 1].Y - FP[i].Y );
							}
							float newdotvalue = CalculateCrossVectorAngle( temp1, temp2 );
							dotmax = Math.Max( newdotvalue, dotmax );
							if ( dotmax == newdotvalue )
							{
								edgenum[i] = maxindex[j, i];
							}
						}
						FP[i].X = pointdata[0, i][edgenum[i]].X;
						FP[i].Y = pointdata[0, i][edgenum[i]].Y;
						// Vectors from point i+1 to point i and to point i+3, with both indices
						// taken modulo the group count, so the wider angle at i+1 is refreshed.
						System.Drawing.Point temp3, temp4;
						if ( i == group_number - 1 )
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[0].X,
								FP[i].Y - FP[0].Y );
							temp4 = new System.Drawing.Point(
								FP[2].X - FP[0].X,
								FP[2].Y - FP[0].Y );
						}
						else if ( i == group_number - 2 )
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[i + 1].X,
								FP[i].Y - FP[i + 1].Y );
							temp4 = new System.Drawing.Point(
								FP[1].X - FP[i + 1].X,
								FP[1].Y - FP[i + 1].Y );
						}
						else if ( i == group_number - 3 )
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[i + 1].X,
								FP[i].Y - FP[i + 1].Y );
							temp4 = new System.Drawing.Point(
								FP[0].X - FP[i + 1].X,
								FP[0].Y - FP[i + 1].Y );
						}
						else
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[i + 1].X,
								FP[i].Y - FP[i + 1].Y );
							temp4 = new System.Drawing.Point(
								FP[i + 3].X - FP[i + 1].X,
								FP[i + 3].Y - FP[i + 1].Y );
						}
						if ( i == group_number - 1 )
						{
							graddot2[0] = CalculateCrossVectorAngle( temp3, temp4 );
						}
						else
						{
							graddot2[i + 1] = CalculateCrossVectorAngle( temp3, temp4 );
						}

					}
					if ( index != 1 )
						break;
					i = 0;
					index++;
				}
			}
		}

		//기계학습의 결과로 나온 Landmark의 좌표에 가장 가까운 각 그룹별 윤곽점을 추출하는 메소드
		public static void MakeEdgepoint( System.Drawing.Point[,][] pointdata, float[,][] graddata, int[] endnum,
			int[] edgenum, System.Drawing.Point[] LP )
		{
			// Same pipeline as the other overload, except that the candidates are the first five
			// local peaks found and the starting choice per group is the candidate nearest a
			// landmark in LP.
			int threshold_val = 60;
			int size = LP.GetLength( 0 );
			int group_number = graddata.GetLength( 1 );
			int edge_pixel_number = graddata.GetLength( 0 );
			// LP is read as blocks of group_number points and only the last block is used; with 12
			// landmarks and 4 groups, size is 3, so group j9 is compared with LP[8 + j9]. LP must
			// hold at least group_number points, or that index becomes negative.
			size /= group_number;

			// graddata(그라디언트 값의 배열)에서 값이 커지다가 작아지기 시작하는 부분의 인덱스를 마지막 엔드포인트로 정한다.
			for ( int i = 0; i < group_number; i++ )
			{
				// Same trailing-run trim as in the other overload.
				int end_pixel = endnum[i] - 1;
				int forgrad = end_pixel;
				while ( forgrad >= 1 )
				{
					if ( graddata[0, i][forgrad - 1] - graddata[0, i][forgrad] > 0 )
						break;
					forgrad--;
					if ( forgrad == 0 )
						break;
				}
				endnum[i] = forgrad + 1;
				// 바닥인 부분도 강인하게 처리하기 위해 잘못된 데이터들을 처리해준다.
				if ( endnum[i] < 2 )
				{
					endnum[i] = 0;
					return;
				}
			}

			float[][] tempgrad = new float[group_number][];
			// 윤곽선 후보점을 그룹별로 grriden/rad의 윤곽선 마지막 점을 중심으로 값들을 역으로 정배열한다
			for ( int i = 0; i < group_number; i++ )
			{
				tempgrad[i] = new float[endnum[i]];
				for ( int j = endnum[i] - 1; j >= 0; j-- )
					tempgrad[i][j] = graddata[0, i][j];
			}


			// 그룹내에서 Landmark의 좌표와 가장 근접한 좌표를 지니는 그라디언트 값을 선정한다.
			int topnum = 5;
			float[,] maxgradvalue = new float[topnum, group_number];
			int[,] maxindex = new int[topnum, group_number];

			// 후보군에서 그 부분이 그라디언트가 vally 혹은 peak 인 곳만을 선정한다.
			for ( int i = 0; i < group_number; i++ )
			{
				// Slots fill in scan order, from the end of the profile downward, with no sorting
				// by gradient. Slot 0 is the peak nearest the trimmed end, and slots that find no
				// peak keep index 0.
				int next_num = 0;
				for ( int j = 0; j < topnum; j++ )
				{
					maxgradvalue[j, i] = 0;
					maxindex[j, i] = 0;
				}
				for ( int j = endnum[i] - 2; j >= endnum[i] / 2; j-- )
				{
					if ( ( tempgrad[i][j] - tempgrad[i][j - 1] > 0 &&
						tempgrad[i][j] - tempgrad[i][j + 1] >= 0 ) ||
						( tempgrad[i][j] - tempgrad[i][j - 1] >= 0 &&
						tempgrad[i][j] - tempgrad[i][j + 1] > 0 ) )
					{
						maxgradvalue[next_num, i] = tempgrad[i][j];
						maxindex[next_num, i] = j;
						next_num++;
						// 후보군의 개수가 설정한 개수만큼 되면 추가하지 않는다.
						if ( next_num >= topnum )
							break;
					}
				}
			}

			int min, minindex, k, j9;
			for ( j9 = 0; j9 < group_number; j9++ )
			{
				// Picks the slot whose point has the smallest squared distance to the group's
				// landmark; on equal distances the later slot wins, and empty slots compete as
				// profile index 0.
				minindex = 0;
				// 최소 거리를 정하는 초기값으로는 그룹에서 첫 번째 이전에 Landmark와 가장 가까운 점으로 한다.
				min = ( LP[( size - 1 ) * group_number + j9].X - pointdata[0, j9][maxindex[0, j9]].X )
						* ( LP[( size - 1 ) * group_number + j9].X - pointdata[0, j9][maxindex[0, j9]].X )
						+ ( LP[( size - 1 ) * group_number + j9].Y - pointdata[0, j9][maxindex[0, j9]].Y )
						* ( LP[( size - 1 ) * group_number + j9].Y - pointdata[0, j9][maxindex[0, j9]].Y );
				// 이전 Landmark와의 거리를 구하여 거리가 최소인 지점에 대한 인덱스를 찾는다.
				for ( k = 1; k < topnum; k++ )
				{
					int temp = ( LP[( size - 1 ) * group_number + j9].X - pointdata[0, j9][maxindex[k, j9]].X )
						* ( LP[( size - 1 ) * group_number + j9].X - pointdata[0, j9][maxindex[k, j9]].X )
						+ ( LP[( size - 1 ) * group_number + j9].Y - pointdata[0, j9][maxindex[k, j9]].Y )
						* ( LP[( size - 1 ) * group_number + j9].Y - pointdata[0, j9][maxindex[k, j9]].Y );
					min = Math.Min( min, temp );
					if ( min == temp )
						minindex = k;
				}

				// 과정을 통해 최소 거리인 지점을 선택한다.
				edgenum[j9] = maxindex[minindex, j9];
			}

			// From here the ring-angle repair matches the other overload. Its first pass tries
			// slots 1 to 4, which here are peaks further from the trimmed end rather than smaller
			// gradients.
			System.Drawing.Point[] FP = new System.Drawing.Point[group_number];
			for ( int i = 0; i < group_number; i++ )
			{
				FP[i].X = pointdata[0, i][edgenum[i]].X;
				FP[i].Y = pointdata[0, i][edgenum[i]].Y;
			}

			// 점간의 각도 차이를 구하여 다음 Landmark과의 변화량을 구한다.
			float[] graddot = new float[group_number];
			for ( int i = 0; i < group_number; i++ )
			{
				System.Drawing.Point temp1, temp2;
				//첫번째 점일 경우
				if ( i == 0 )
				{
					temp1 = new System.Drawing.Point( FP[group_number - 1].X - FP[i].X,
						FP[group_number - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[i + 1].X - FP[i].X,
						FP[i + 1].Y - FP[i].Y );
				}
				//마지막 점일 경우
				else if ( i == group_number - 1 )
				{
					temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
						FP[i - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[0].X - FP[i].X,
						FP[0].Y - FP[i].Y );
				}
				else
				{
					temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
						FP[i - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[i + 1].X - FP[i].X,
						FP[i + 1].Y - FP[i].Y );
				}
				graddot[i] = CalculateCrossVectorAngle( temp1, temp2 );
			}


			//임계값보다 작으면 임계값보다 높은 값을 택한다
			for ( int i = 0; i < group_number; i++ )
			{
				short index = 0;
				while ( true )
				{
					if ( graddot[i] < threshold_val )
					{
						if ( i == 0 && graddot[group_number - 1] < threshold_val && index < 1 )
						{
							i = group_number - 1;
							index++;
							continue;
						}

						float dotmax = graddot[i];
						for ( int j4 = 1; j4 < topnum; j4++ )
						{
							FP[i].X = pointdata[0, i][maxindex[j4, i]].X;
							FP[i].Y = pointdata[0, i][maxindex[j4, i]].Y;
							System.Drawing.Point temp1, temp2;
							if ( i == 0 )
							{
								//첫번째 점일 경우
								temp1 = new System.Drawing.Point( FP[group_number - 1].X - FP[i].X,
									FP[group_number - 1].Y - FP[i].Y );
								temp2 = new System.Drawing.Point( FP[i + 1].X - FP[i].X,
									FP[i + 1].Y - FP[i].Y );
							}
							else if ( i == group_number - 1 )
							{
								//마지막 점일 경우
								temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
									FP[i - 1].Y - FP[i].Y );
								temp2 = new System.Drawing.Point( FP[0].X - FP[i].X,
									FP[0].Y - FP[i].Y );
							}
							else
							{
								temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
									FP[i - 1].Y - FP[i].Y );
								temp2 = new System.Drawing.Point( FP[i + 1].X - FP[i].X,
									FP[i + 1].Y - FP[i].Y );
							}
							float newdotvalue = CalculateCrossVectorAngle( temp1, temp2 );
							dotmax = Math.Max( newdotvalue, dotmax );
							if ( dotmax == newdotvalue )
							{
								edgenum[i] = maxindex[j4, i];
								graddot[i] = dotmax;
							}
						}
						FP[i].X = pointdata[0, i][edgenum[i]].X;
						FP[i].Y = pointdata[0, i][edgenum[i]].Y;
						System.Drawing.Point temp3, temp4;
						if ( i == group_number - 1 )
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[0].X,
								FP[i].Y - FP[0].Y );
							temp4 = new System.Drawing.Point(
								FP[1].X - FP[0].X,
								FP[1].Y - FP[0].Y );
						}
						else if ( i == group_number - 2 )
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[i + 1].X,
								FP[i].Y - FP[i + 1].Y );
							temp4 = new System.Drawing.Point(
								FP[0].X - FP[i + 1].X,
								FP[0].Y - FP[i + 1].Y );
						}
						else
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[i + 1].X,
								FP[i].Y - FP[i + 1].Y );
							temp4 = new System.Drawing.Point(
								FP[i + 2].X - FP[i + 1].X,
								FP[i + 2].Y - FP[i + 1].Y );
						}
						if ( i == group_number - 1 )
						{
							graddot[0] = CalculateCrossVectorAngle( temp3, temp4 );
						}
						else
						{
							graddot[i + 1] = CalculateCrossVectorAngle( temp3, temp4 );
						}
					}
					if ( index != 1 )
						break;
					i = 0;
					index++;

				}
			}
			// Wider-corner angles between points i-1 and i+2, as in the other overload.
			float[] graddot2 = new float[group_number];
			for ( int i = 0; i < group_number; i++ )
			{
				System.Drawing.Point temp1, temp2;
				//첫번째 점일 경우
				if ( i == 0 )
				{
					temp1 = new System.Drawing.Point( FP[group_number - 1].X - FP[i].X,
										FP[group_number - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[i + 2].X - FP[i].X,
										FP[i + 2].Y - FP[i].Y );
				}
				//마지막에서 두번째 점일 경우
				else if ( i == group_number - 2 )
				{
					temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
										FP[i - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[0].X - FP[i].X,
										FP[0].Y - FP[i].Y );
				}
				//마지막 점일 경우
				else if ( i == group_number - 1 )
				{
					temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
										FP[i - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[1].X - FP[i].X,
										FP[1].Y - FP[i].Y );
				}
				else
				{
					temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
										FP[i - 1].Y - FP[i].Y );
					temp2 = new System.Drawing.Point( FP[i + 2].X - FP[i].X,
										FP[i + 2].Y - FP[i].Y );
				}
				graddot2[i] = CalculateCrossVectorAngle( temp1, temp2 );
			}

			//임계값 보다 작으면 임계값보다 높은 값을 택한다
			for ( int i = 0; i < group_number; i++ )
			{
				short index = 0;
				while ( true )
				{
					if ( graddot2[i] < threshold_val )
					{
						if ( i == 0 && graddot2[group_number - 1] < threshold_val && index < 1 )
						{
							i = group_number - 1;
							index++;
							continue;
						}
						float dotmax = graddot2[i];
						// All five slots are scored by their immediate-neighbour angle; only
						// edgenum changes, not graddot2[i].
						for ( int j = 0; j < topnum; j++ )
						{
							FP[i].X = pointdata[0, i][maxindex[j, i]].X;
							FP[i].Y = pointdata[0, i][maxindex[j, i]].Y;
							System.Drawing.Point temp1, temp2;
							if ( i == 0 )
							{
								//첫번째 점일 경우
								temp1 = new System.Drawing.Point( FP[group_number - 1].X - FP[i].X,
										FP[group_number - 1].Y - FP[i].Y );
								temp2 = new System.Drawing.Point( FP[i + 1].X - FP[i].X,
										FP[i + 1].Y - FP[i].Y );
							}
							else if ( i == group_number - 1 )
							{
								//마지막 점일 경우
								temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
											FP[i - 1].Y - FP[i].Y );
								temp2 = new System.Drawing.Point( FP[0].X - FP[i].X,
											FP[0].Y - FP[i].Y );
							}
							else
							{
								temp1 = new System.Drawing.Point( FP[i - 1].X - FP[i].X,
											FP[i - 1].Y - FP[i].Y );
								temp2 = new System.Drawing.Point( FP[i + 1].X - FP[i].X,
											FP[i + 1].Y - FP[i].Y );
							}
							float newdotvalue = CalculateCrossVectorAngle( temp1, temp2 );
							dotmax = Math.Max( newdotvalue, dotmax );
							if ( dotmax == newdotvalue )
							{
								edgenum[i] = maxindex[j, i];
							}
						}
						FP[i].X = pointdata[0, i][edgenum[i]].X;
						FP[i].Y = pointdata[0, i][edgenum[i]].Y;
						System.Drawing.Point temp3, temp4;
						if ( i == group_number - 1 )
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[0].X,
								FP[i].Y - FP[0].Y );
							temp4 = new System.Drawing.Point(
								FP[2].X - FP[0].X,
								FP[2].Y - FP[0].Y );
						}
						else if ( i == group_number - 2 )
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[i + 1].X,
								FP[i].Y - FP[i + 1].Y );
							temp4 = new System.Drawing.Point(
								FP[1].X - FP[i + 1].X,
								FP[1].Y - FP[i + 1].Y );
						}
						else if ( i == group_number - 3 )
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[i + 1].X,
								FP[i].Y - FP[i + 1].Y );
							temp4 = new System.Drawing.Point(
								FP[0].X - FP[i + 1].X,
								FP[0].Y - FP[i + 1].Y );
						}
						else
						{
							temp3 = new System.Drawing.Point(
								FP[i].X - FP[i + 1].X,
								FP[i].Y - FP[i + 1].Y );
							temp4 = new System.Drawing.Point(
								FP[i + 3].X - FP[i + 1].X,
								FP[i + 3].Y - FP[i + 1].Y );
						}
						if ( i == group_number - 1 )
						{
							graddot2[0] = CalculateCrossVectorAngle( temp3, temp4 );
						}
						else
						{
							graddot2[i + 1] = CalculateCrossVectorAngle( temp3, temp4 );
						}

					}
					if ( index != 1 )
						break;
					i = 0;
					index++;
				}
			}
		}

		/// <summary>
		/// 입력된 배열 값에 가우시안 가중치를 적용하여 평활화한다.
		/// </summary>
		/// <param name="sigma">가우시안 가중치를 적용할 이웃 범위</param>
		/// <param name="val">필터링하고자 하는 값을 배열로 입력한다</param>
		public static void PutThroughGaussFilter( int sigma, float[] val )
		{
			int i, j;
			int num = val.GetLength( 0 );
			float rad0, src0, sum_rad0;
			// Output goes to a separate buffer so each weighted sum reads only unfiltered input;
			// the result is copied back into val at the end.
			float[] dst = new float[num];

			for ( i = 0; i < num; i++ )
				dst[i] = val[i];
			// The first and last sigma samples keep their values; if val has no more than 2*sigma
			// samples, nothing is filtered.
			for ( i = sigma; i < num - sigma; i++ )
			{
				sum_rad0 = 0;
				for ( j = -sigma; j <= sigma; j++ )
				{
					// The weight is the unit-variance normal density at offset j, so sigma sets
					// only the window half-width, not the spread. The weights are not rescaled to
					// sum to 1: with sigma 1 they are about 0.399, 0.242 and 0.242, so a constant
					// run of 10 becomes about 8.83.
					rad0 = (float)( Math.Exp( -j * j / 2.0 ) / Math.Sqrt( 2.0 * 3.14159265358979323 ) );
					src0 = val[i - j];
					sum_rad0 += rad0 * src0;
				}
				dst[i] = sum_rad0;
			}

			for ( i = 0; i < num; i++ )
				val[i] = dst[i];
		}

		/// <summary>
		/// Trnas배열에 3개의 피크를 가지는 히스토그램 정보를 배열로 받아 이진화의 Threshold값을 구하는 메소드
		/// </summary>
		/// <param name="pmin">Trans배열에서 유효한 픽셀(색이 있는)의 처리순서를 시작하는 부분을 미리 알려준다</param>
		/// <param name="pmax">Trans배열에서 유효한 픽셀(색이 있는)의 처리순서를 끝내는 부분을 미리 알려준다</param>
		/// <param name="bound">Thumbnail Cropping 영역을 찾기 위한 이진화 threshold 값</param>
		/// <param name="trans">콜라보레이션 필터에서 구한 배열 값을 참조해서 이진변환 하기 위한 pixel 값을 찾는다.</param>
		/// <returns>solve가 정상적으로 이진화의 Threshold값을 구했는지 성공여부를 Return</returns>
		public static bool InClassVariance( short pmin, short pmax, ref short bound,
			short[] trans )
		{
			short i, t, n = 0;
			int numCount;
			short x = 0;
			short y = 0;
			numCount = 0;
			n = 0;
			float num, w, mu, mu0, mu1, varw, varb, varv, var_max, ratio;
			mu = 0;
			num = 0;
			ratio = -1;
			// The first scan over pmin..pmax finds the first and last non-empty bins x and y,
			// counts the non-empty bins in n and sums their counts in mu.
			for ( i = pmin; i <= pmax; i++ )
			{
				float density;
				if ( ( density = trans[i] ) != 0 )
				{
					if ( numCount == 0 )
					{
						x = i;
						numCount = 1;
					}
					else
						y = i;
					mu += density;
					n++;
				}
			}
			// The search below covers only x..y; pmin and pmax are value parameters, so the
			// caller's values do not change.
			pmin = x;
			pmax = y;
			if ( n == 0 ) return false;
			// With one non-empty bin, that bin becomes the bound; with two, the bound is their
			// integer midpoint, so 10 and 20 give 15.
			if ( n == 1 )
			{
				bound = x;
				return true;
			}
			if ( n == 2 )
			{
				bound = (short)( ( y + x ) / 2 );
				return true;
			}
			// num becomes the count-weighted mean bin over x..y.
			num = 0;
			for ( i = pmin; i <= pmax; i++ )
				num += i * trans[i];
			num /= mu;
			var_max = 0;
			// Tries each split t strictly between x and y, with bins x..t as the lower class and
			// t+1..y as the upper class. For counts of 1 at bins 0, 1, 5 and 6 the mean is 3.
			// There t=1 gives class means 0.5 and 5.5, between-class variance 6.25 and
			// within-class variance 0.25, a ratio of 25. The splits t=2 to 4 give the same 25 and
			// t=5 only about 0.86, so bound is 1.
			for ( t = (short)( pmin + 1 ); t <= (short)( pmax - 1 ); t++ )
			{
				float count, temp_count;
				mu0 = count = 0;
				for ( i = pmin; i <= t; i++ )
				{
					mu0 += i * trans[i];
					count += trans[i];
				}
				// Class means are set to 0 when a class has no weight.
				mu0 = ( ( count <= 0.0000001 ) ? 0 : mu0 / count );
				mu1 = temp_count = 0;
				for ( i = (short)( t + 1 ); i <= pmax; i++ )
				{
					mu1 += i * trans[i];
					temp_count += trans[i];
				}
				mu1 = ( ( temp_count <= 0.0000001 ) ? 0 : mu1 / temp_count );
				// varb holds the lower class's variance and varw the upper class's, each divided
				// by its own class weight.
				varb = 0;
				for ( i = pmin; i <= t; i++ )
					varb += trans[i] * ( i - mu0 ) * ( i - mu0 );
				varb = ( ( count <= 0.0000001 ) ? 0 : varb / count );
				varw = 0;
				for ( i = (short)( t + 1 ); i <= pmax; i++ )
					varw += trans[i] * ( i - mu1 ) * ( i - mu1 );
				varw = ( ( count <= 0.0000001 ) ? 0 : varw / temp_count );
				// Weighted spread of the two class means around the overall mean, which becomes
				// the between-class variance after division by the total weight.
				varv = count * ( mu0 - num ) * ( mu0 - num ) + temp_count * ( mu1 - num ) * ( mu1 - num );
				if ( count + temp_count <= 0.0000001 ) continue;
				varv /= count + temp_count;
				// w is the weighted mean of the two class variances; splits with near-zero
				// within-class variance are skipped to avoid dividing by zero.
				w = count * varb + temp_count * varw;
				if ( count + temp_count <= 0.0000001 ) continue;
				w /= count + temp_count;
				if ( w <= 0.0000001 ) continue;
				ratio = (float)( varv / w );
				// Only a strictly larger ratio moves bound, so ties keep the lowest t; if no ratio
				// exceeds 0, bound keeps the caller's value.
				if ( var_max < ratio )
				{
					var_max = ratio;
					bound = t;
				}
			}
			// ratio stays -1 only when every split was skipped, which is reported as failure.
			if ( ratio == -1 ) return false;
			return true;
		}
	}
}
