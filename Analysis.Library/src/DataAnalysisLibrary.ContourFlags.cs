/*
 * These routines decide, for each ray of a ring-shaped lattice of points laid over a 2-D
 * brightness image, whether that ray is flagged, and then move the lattice using those flags.
 * Thresholds come from brightness histograms split by InClassVariance: a background level, the
 * bound between low and high groups along a line, or a bound for mottled areas. The per-ray flags
 * in inout are set from the outermost layer's brightness or from clusters cut along a line.
 * FreeFromBindingEnergy then turns the flags into stiffness weights and builds the matrix through
 * Coefficient. SolveEvolutionEquation takes one relaxed Jacobi-style step from LPP into LPN, and
 * StopOscillation afterwards copies frozen rays back. Images are indexed brightG[x, y], masks use
 * the linear index x + y*width, and lattice arrays hold layer after layer, with one point per ray
 * in each layer, as offsets from the centre ct.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SurgicalSystem;
	
namespace Analysis.Library{
	/// <summary>
	/// DataAnalysisLibrary Summary
	/// </summary>
	public partial class DataAnalysisLibrary
	{
		/// <summary>
		/// 外縁部での統計情報
		/// 結果はoutで返す
		/// </summary>
		public static void CalculateOuterStatistics(short[,] brightG, float background, D2MaskData doughnutMask, out float outsideBright, out float standardDeviationOutside, out Histogram outerHist){

			// Outputs start at zero so the early return below still assigns every out parameter.
			outsideBright = 0;
			standardDeviationOutside = 0;
			short[] B_array;
			short b;

			int im = brightG.GetLength(0); 
			int jm = brightG.GetLength(1);
			
			//動的配列
			ArrayList B_list = new ArrayList();
			
			for(int i=0; i<im; i++){
				for(int j=0; j<jm; j++){
					// The mask is read with the first image dimension varying fastest, so pixel
					// (i, j) sits at i + j*im.
					if(doughnutMask.Data[i + j*im] == 1){
						
						b = brightG[i, j];
						// 注目座標の値がしきい値より大きい場合
						if(b > background){ 
							outsideBright = outsideBright + b;
							B_list.Add(b);
						}
					}
				}
			}
			
			// With 20 or fewer samples above background no histogram is built. outsideBright then
			// still holds the raw sum, and the deviation stays 0.
			if(B_list.Count <= 20){
				outerHist = null;
				return;
			}
			B_array = (short[])B_list.ToArray(typeof(short));
			
			// The sum becomes a mean only from here on, after the sample-size check.
			outsideBright = (float)outsideBright / (float)B_list.Count;
			
			// 分散σ^2 を求める
			for(int n=0; n<B_list.Count; n++){
				standardDeviationOutside = standardDeviationOutside + (B_array[n] - outsideBright) * (B_array[n] - outsideBright); 
			}
			// Dividing by count-1 gives the sample variance. For values 10, 12 and 14 the mean is
			// 12, the squared deviations sum to 8, and 8/2 = 4 gives a deviation of 2.
			standardDeviationOutside = standardDeviationOutside / (B_list.Count - 1); // for standard deviaition

			// 標準偏差σを求める
			standardDeviationOutside = (float)Math.Sqrt(standardDeviationOutside);
			
			// <大津の手法による二値化処理>
			outerHist = new Histogram(B_array, MAX_DENSITY);
			
			return;
		}


		/// <summary>
		/// 背景の閾値を求める関数(制限があるVer.)
		/// 制限：　Int16.MinValue, Int16.MaxValue
		/// </summary>
		public static void GetBackgroundThreshold(short[,] brightG, byte[,] FOVflag, out int bribound){

			// The limits span the whole short range, so every field-of-view pixel takes part in
			// the threshold.
			short par1 = short.MinValue; // 下限
			short par2 = short.MaxValue; // 上限

			GetBackgroundThresholdLimited(par1, par2, brightG, FOVflag, out bribound);
			
			return;
		}


		/// <summary>
		/// 低い側の閾値を反復的に制限を調整して求める
		/// </summary>
		public static void GetLowThreshold(short upper, short[,] brightG, byte[,] FOVflag, out int bribound, int N){

			//initial output
			bribound = int.MinValue;

			//bad input!
			if(N <= 0){
				// For a non-positive N the result stays int.MinValue, the same value used to
				// report failure.
				return;
			}

			short par1 = (short)upper; // 上限
			short par2 = (short)short.MinValue; // 下限
			
			int temp = int.MinValue;

			// 制限値の調整してN回繰り返す
			for(int n=1; n<=N; n++){

				// bribound keeps the previous pass's threshold so it can be compared with the new
				// one. On the first pass it is int.MinValue.
				bribound = temp;
				// Each pass keeps only values from short.MinValue up to the last threshold, so the
				// split moves down into the darker part. If the first pass fails it returns
				// int.MinValue, matches the start value and stops the loop.
				GetBackgroundThresholdLimited(par2, par1, brightG, FOVflag, out temp);
				
				//これ以上は収束しない
				if(bribound == temp){
					break;
				}
				else{
					// The new threshold becomes the upper limit of the next pass. The loop ends
					// once two passes agree or after N passes.
					par1 = (short)temp;
				}
			}

			bribound = temp;

			return;
		}


		/// <summary>
		/// 背景の閾値を求める関数(制限があるVer.)
		/// 制限：　lowerLimit, upperLimit
		/// </summary>
		public static void GetBackgroundThresholdLimited(int lower, int upper, short[,] brightG, byte[,] FOVflag, out int bribound){

			// The int limits are narrowed to short, so values outside the short range wrap instead
			// of clamping. Because par1 and par2 are short, the call below resolves to the short
			// overload.
			short par1 = (short)lower; // 下限
			short par2 = (short)upper; // 上限

			GetBackgroundThresholdLimited(par1, par2, brightG, FOVflag, out bribound);

			return;
		}


		/// <summary>
		/// 背景の閾値を求める関数(制限があるVer.)
		/// 制限：　lowerLimit, upperLimit
		/// </summary>
		public static void GetBackgroundThresholdLimited(short lower, short upper, short[,] brightG, byte[,] FOVflag, out int bribound){

			int im = brightG.GetLength(0); 
			int jm = brightG.GetLength(1);
			// int.MinValue is the failure value, returned when no pixel qualifies or when the bin
			// falls at either end of the histogram.
			bribound = int.MinValue; 
			short rlim, llim, b;
			int[] histB;
			short[] B_array;
			Histogram hist;
			
			//動的配列
			ArrayList B_list = new ArrayList();
			
			for(int i=0; i<im; i++){
				for(int j=0; j<jm; j++){
					// Only field-of-view pixels whose brightness lies within lower..upper
					// inclusive are collected.
					if(FOVflag[i, j] == 1){
						b = brightG[i, j];
							
						//configure the lower and upper limit value of binalization
						if(b >= lower && b <= upper){
							B_list.Add(b);
						}
					}
				}
			}
			B_array = (short[])B_list.ToArray(typeof(short));

			// An empty selection returns before a histogram is built.
			if(B_array.Length == 0){
				return;
			}
			
			// <大津の手法による二値化処理>
			hist = new Histogram(B_array, MAX_DENSITY);
			
			// The histogram counts are copied because InClassVariance takes the array by ref.
			histB = new int[MAX_DENSITY];
			for(int i=0; i<MAX_DENSITY; i++){
				histB[i] = hist.Data[i];
			}
			// These bounds map the chosen bin back to brightness as bin*(max-min)/255 + min, with
			// 0.5 added before the int cast. For bin 128, min 100 and max 610: 128*510/255 = 256,
			// plus 100.5 gives 356.
			rlim = hist.MaxValue;
			llim = hist.MinValue;

			// 差分最大化静分離法により閾値を算出
			InClassVariance(0, 255, ref bribound, ref histB);

			// 大津の手法により背景の閾値を計算
			if(bribound == Int32.MinValue){
				// This fallback runs only when the class-variance split left the sentinel
				// untouched.
				bribound = BackgroundEstimator(histB, im);
			}

			//bad value
			if(bribound <= 0 || bribound >= 255){
				// A bin of 0 or 255 or beyond is rejected as a threshold and reported as
				// int.MinValue.
				bribound = int.MinValue;
				return;
			}
			
			// 真の閾値に変換
			bribound = (int)(((float)bribound * (float)(rlim - llim))/255.0F + (float)llim + 0.5F); 
			
			return;
		}
		


		/// <summary>
		/// 背景指標RF（Ridge Flag）の形成（暗斑フラグの形成）
		/// </summary>
		public static void RaiseBackgroundFlag(short[,] brightG, byte[,] FOVflag, float background, out byte[,] bgsignal, D2MaskData slicemask, byte maskValue){
			
			// Each pixel gets 1 when it lies in the field of view and is no brighter than
			// background, and 0 otherwise. Equality counts as background.
			int im = brightG.GetLength(0); 
			int jm = brightG.GetLength(1);
			bgsignal = new byte[im, jm];
			
			for(int i=0; i<im; i++){
				for(int j=0; j<jm; j++){
					// Thresholding processing
					if(brightG[i,j] <= background && FOVflag[i,j] == 1)   
						bgsignal[i,j] = 1;
					else
						bgsignal[i,j] = 0;
				}
			}
			return;
		}


		/// <summary>
		/// 格子点を描く
		/// </summary>
		public static void PaintInnerLattice(int pitch, Point[] LP, Point ct, D2MaskData slicemask, byte maskValue){
			int Nmax = slicemask.MaskSize.Width * slicemask.MaskSize.Height;
			// Each layer of LP holds pitch*8 points, and jm is the number of whole layers.
			int ig = pitch * 8;
			int jm = LP.Length / ig;
			
			// The loop covers every layer except the last, which PaintOutermostLayer draws
			// separately.
			for(int i=0; i<(jm-1)*ig; i++){
				// Points are shifted by the centre ct. Only the linear index is tested against
				// 0..Nmax-1.
				int num = LP[i].X + ct.X + (LP[i].Y + ct.Y) * slicemask.MaskSize.Width;
				if(num >=0 && num < Nmax){
					slicemask[num] = maskValue;
				}
			}
			
			return;
		}


		/// <summary>
		/// マスクの最外層を描く
		/// </summary>
		public static void PaintOutermostLayer(int n, Point[] lineardata, D2MaskData slicemask, byte maskValue){
			int Nmax = slicemask.MaskSize.Width * slicemask.MaskSize.Height;

			for(int i=0; i<lineardata.Length; i++){
				// Unlike the inner lattice, these coordinates are used as absolute positions, with
				// no centre offset.
				int num = lineardata[i].X + lineardata[i].Y * slicemask.MaskSize.Width;
				if(num >=0 && num < Nmax){
					// The layer number n is added to maskValue, and the byte cast wraps sums above
					// 255.
					slicemask[num] = (byte)(maskValue + n);
				}
			}
			return;
		}


		/// <summary>
		///  本研究の T1 Flag を表示する
		///  距離相関（Distance Function）で推定
		/// </summary>
		public static void ShowTheT1Flag(int state, Point[] lineardata, D2MaskData slicemask, ref bool[] inout, byte maskValue){
			
			// State 1 clears every flag and state 2 sets every flag. Any other state leaves inout
			// untouched.
			int im = inout.Length;
			
			//初期化
			if(state == 1){
				for(int i=0; i<im; i++){
					inout[i] = false;
				}
			}
			//判定が終了し与件を満たしていない
			else if(state == 2){
				for(int i=0; i<im; i++){
					inout[i] = true;
				}
			}
			
			return;
		}


		/// <summary>
		///  本研究の T2 Flag を表示する
		/// </summary>
		public static void ShowTheT2Flag(int state, Point[] lineardata, D2MaskData slicemask, ref bool[] inout, byte maskValue){
			
			// This is the reverse of ShowTheT1Flag: state 1 sets every flag and state 2 clears
			// every flag.
			int im = inout.Length;
			
			//初期化
			if(state == 1){
				for(int i=0; i<im; i++){
					inout[i] = true;
				}
			}
			//判定が終了し与件を満たしていない
			else if(state == 2){
				for(int i=0; i<im; i++){
					inout[i] = false;
				}
			}
			
			return;
		}


		/// <summary>
		/// 境界点（境界標高値）の決定
		///　(out)average_low:低密度群の平均値
		///　(out)average_high:高密度群の平均値 
      /// </summary>
		public static void CalculateBranchingPoint(float background, short[,] brightG, Point[] lineardata, out float Bound, out float averageLow, out float averageHigh){
			
			// The low/high group means and the bound are found in 0..255 bin space and converted
			// back to brightness at the end.
			int th = 0;
			int lim1 = 0;
			int lim2 = 0;
			int N1 = 0; 
			int N2 = 0;
			averageLow = 0;
			averageHigh = 0;
			Bound = 0;
			
			ArrayList list;
			short[] B_array;
			int[] histB = new int[MAX_DENSITY];
			
			short b;
			
			//動的配列
			list = new ArrayList();
			
			//学習データ選出(Threshold Processing)
			for(int i=0; i<lineardata.Length; i++){
				// lineardata is read as brightG[X, Y], with no centre offset.
				b = brightG[lineardata[i].X, lineardata[i].Y];
				if(b > background){
					list.Add(b);
				}
			}
			
			//与えた基底面が樹状面とたまたま切れた場合
			if(list.Count == 0){
				// When no point on the line is above background, every point on the line is used
				// so the histogram is not empty.
				for(int i=0; i<lineardata.Length; i++){
					list.Add(brightG[lineardata[i].X, lineardata[i].Y]);
				}
			}
			B_array = (short[])list.ToArray(typeof(short));
			
			// Discrete processing of data for 256 brightness level
			Normalization(B_array, ref lim1, ref lim2);
			// From the mapping back below, lim2 is the brightness of bin 0 and lim1 that of bin
			// 255.
			CalculateFrequency(B_array.Length, B_array, histB);

			// 差分最大化静分離法により閾値を算出
			InClassVariance(0, 255, ref th, ref histB);
			
			//結果取得
			for(int i=0; i<=th; i++){
				// The low group covers bins 0..th inclusive.
				averageLow = averageLow + i * histB[i];
				N1 = N1 + histB[i];
			}
			averageLow = averageLow / (float)N1; // 低密度群の平均値を求める
			// The high group starts again at th, so bin th counts toward both means.
			for(int i=th; i<MAX_DENSITY; i++){
				averageHigh = averageHigh + i * histB[i];
				N2 = N2 + histB[i];
			}
			averageHigh = averageHigh / (float)N2; // 高密度群の平均値を求める

			// Bin th maps back linearly. For th 102, lim2 200 and lim1 710: 102*510/255 + 200 =
			// 404.
			Bound = (float)th * (float)(lim1 - lim2) / 255.0F + (float)lim2; 
			averageLow = averageLow * (float)(lim1 - lim2) /255.0F + (float)lim2; 
			averageHigh = averageHigh * (float)(lim1 - lim2) /255.0F + (float)lim2; 
			
			return;
		}


		/// <summary>
		/// 輝度値を取得する
		/// </summary>
		private static short GetBrightness(short[,] brightG, Point[] lineardata, int number){
			// An out-of-range index returns short.MaxValue, so the loops below treat positions
			// past the end as brighter than any bound.
			if(number >= 0 && number < lineardata.Length){
				return brightG[lineardata[number].X, lineardata[number].Y];
			}
			else{
				return short.MaxValue;
			}
		}


		/// <summary>
		/// クラスタに切り分ける
		/// </summary>
		private static void DecomposeToCluster(short[,] brightG, Point[] lineardata, float Bound, float standardDeviationInside, out int[] clusterNumber, out float[] clusterAverage, out float[] clusterSD, ref int Nm, short[] index){
			
			// This small offset is added to an integer Bound so that no point equals it exactly
			// afterwards.
			float temp = 0.000001F;	// 補正値
			
			// 整数値、かつぴったり境界値の場合
			int start = 0;
			// For an integer Bound, the code first looks for a point exactly equal to it. If none
			// exists, start falls back to 0 and the search below begins at the first point.
			if(Bound == (int)Bound && GetBrightness(brightG, lineardata, 0) != Bound){
				while(GetBrightness(brightG, lineardata, start) != Bound){
					start ++;
					if(start >= lineardata.Length){
						start = 0;
						break;	// exit from while
					}
				}
			}
			// 整数値の場合
			if(start != 0)
				Bound = Bound + temp; 

			// ピッタリ境界値に一致した場合の、最初のピッタリ値
			if(GetBrightness(brightG, lineardata, start) == Bound){
				// From start, the code skips the run of points on the same side of Bound as the
				// start point, or equal to it. start thus lands on the first point where the line
				// crosses the bound. Running off the end resets start to 0.
				while(GetBrightness(brightG, lineardata, start) == Bound){
					start ++;
					if(start >= lineardata.Length){
						start = 0;
						break;	// exit from while
					}
				}
			}
			// 一致しない場合、境界値よりちょっと上の最初のところ
			else if(GetBrightness(brightG, lineardata, start) > Bound){
				while(GetBrightness(brightG, lineardata, start) > Bound){
					start ++;
					if(start >= lineardata.Length){
						start = 0;
						break;	// exit from while
					}
				}
			}
			// 一致しない場合、境界値よりちょっと下の最初のところ
			else if(GetBrightness(brightG, lineardata, start) < Bound){
				while(GetBrightness(brightG, lineardata, start) < Bound){
					start ++;
					if(start >= lineardata.Length){
						start = 0;
						break;	// exit from while
					}
				}
			}

			// start順にラインを並び替える結果の格納用
			Point[] lineardata1 = new Point[lineardata.Length];
			
			// With start 0, lineardata1 is the same array as lineardata. Otherwise it is a rotated
			// copy. For 5 points and start 2 the order is 2,3,4,0,1.
			if(start == lineardata.Length || start == 0){
				start = 0;
				lineardata1 = lineardata;
			}
			else{
				// Indices at or past the end wrap to the beginning of lineardata.
				for(int i=start; i<(lineardata.Length + start); i++){
					if(i < lineardata.Length){
						lineardata1[i - start] = lineardata[i];
					}
					else{
						lineardata1[i - start] = lineardata[i - lineardata.Length];
					}
				}
			}
			
			// 動的配列
			ArrayList n = new ArrayList();
			ArrayList average = new ArrayList();
			ArrayList sd = new ArrayList();
			
			// Startポインタに沿って、一オクターブ上から順に生長点追跡
			for(int i=0; i<lineardata1.Length; i++){
				
				// number marks the first point of the current cluster. num counts its points and
				// starts at 1 for that point.
				int number = i;
				int num = 1;
				
				// 始まりの座標成分情報（Cluster上も同じ）
				int sumInitial = GetBrightness(brightG, lineardata1, i);
				
				// Scan Pointer の起点情報（Cluster上も同じ）
				float averageForward = sumInitial;
				float sdForward = 0;
				
				// Scan Pointer の終点情報（Cluster上も同じ）
				float averageBackward = 0;
				float sdBackward = 0;
				
				// クラスタ開始位置
				n.Add(i + start);
				
				// クラスタ切り出しルーチン
				do{
					// 終点を確認
					if(Nm == -1){
						// While Nm is -1, every visited position, in unrotated numbering, is
						// looked up in index. The first index slot holding it becomes Nm and is
						// returned through ref to the caller.
						for(int j=0; j<index.Length; j++){
							if(index[j] == i + start || index[j] == i + start - lineardata.Length){
								// ここは相関ゼロ点の検出なので、一応setup
								if(j == 0 && index[0] == index[index.Length - 1]){
									// If the match is slot 0 and index starts and ends with the
									// same value, Nm moves to the first slot of that trailing run
									// of equal entries.
									j = index.Length - 1;
									while (index[j] == index[j-1]){
										j = j - 1;
										if(j <= 0){
											j = 0;
											break;
										}
									}
								}
								
								Nm = j;
								break;
							}
						}
					}
					
					// Cluster上のScan Pointer の起点を、終点情報として格納
					averageBackward = averageForward;
					sdBackward = sdForward;
					
					// Cluster上のScan Pointer の終点を、起点に上書き
					i ++;
					num ++;
					
					// 最大値ラインを超えた場合終了
					if(i == lineardata1.Length)
						break;
					
					// Scan Pointer の起点(i)において
					sumInitial = sumInitial + GetBrightness(brightG, lineardata1, i);
					
					// 閾値を超え、かつ収束が起きつつ、塊が切り出されはじめた場合は終了
					if((GetBrightness(brightG, lineardata1, i) - Bound) * (GetBrightness(brightG, lineardata1, number) - Bound) < 0 && num > 5){
						// A cluster of more than 5 points ends when the new point lies on the
						// other side of Bound from the cluster's first point. That point is not
						// included in the stored statistics.
						break;
					}
					
					// Scan Pointer の起点を中心とした平均値群を求める
					averageForward = (float)sumInitial / (float)num;
					
					// Scan PointerのCluster上の起点を中心とした标准偏差を求める
					sdForward = 0;
					// This is the population deviation over points number..i, dividing by num.
					for(int j=1; j<=num; j++){
						float temp2 = GetBrightness(brightG, lineardata1, number + j -1) - averageForward;
						sdForward = sdForward + temp2 * temp2;
					}
					// A cluster also ends once this deviation reaches standardDeviationInside/√2
					// with more than 5 points. The point that raised it is left out of the stored
					// values.
					sdForward = sdForward / num;
					sdForward = (float)Math.Sqrt(sdForward);
					
					// 停止条件
				}while(!(sdForward >= standardDeviationInside / Math.Sqrt(2.0) && num > 5));
				
				// i は iをインクリメントしたあとなので、以下のi も同じ
				i = i - 1;
				
				// 各クラスタの平均値、標準偏差 登録
				average.Add(averageBackward);
				// Stepping i back makes the point that ended this cluster the first point of the
				// next one.
				sd.Add(sdBackward);
				
			} // i ループ終了
			
			// 切り出し終了点
			n.Add(start + lineardata.Length);
			
			// clusterNumber has one more entry than there are clusters. Its last entry, start +
			// length, closes the final cluster, and entries past the length wrap back in the loops
			// that use them.
			clusterNumber = (int[])n.ToArray(typeof(int));
			clusterAverage = (float[])average.ToArray(typeof(float));
			clusterSD = (float[])sd.ToArray(typeof(float));
			
		}


		/// <summary>
      /// クラスタに対し統計処理する
      /// </summary>
		private static void TakeStatisticForLineT1(int Nm, short[,] brightG, int[] clusterNumber, float[] clusterAverage, Point[] lineardata, Point[] LP, Point ct, short[] index, ref bool[] inout, D2MaskData slicemask, byte maskValue){
			
			// The flags are filled in ring order, starting from index slot Nm.
			int Nmax = slicemask.MaskSize.Width * slicemask.MaskSize.Height;
			int im = inout.Length;
			int jm = LP.Length / im;
			
			int num;
			int numReal;
			int count1 = 0;
			
			// clusterNumber はクラスターの始まりと終わりの番号を格納
			for(int i=0; i<clusterNumber.Length-1; i++){
				
				// 多峰性がない場合はこれで終了
				for(int j=clusterNumber[i]; j<clusterNumber[i+1]; j++){
					
					// Cluster positions at or past the line length wrap back to the start of the
					// line.
					if(j < lineardata.Length){
						num = j;
					}
					else{
						num = j - lineardata.Length;
					}
					
					// A point outside the mask's linear range ends the scan of that cluster.
					numReal = lineardata[num].X + lineardata[num].Y * slicemask.MaskSize.Width;
					
					// 画像の解像度以内かつ、指標となる平均値より大きい場合
					if(numReal >= 0 && numReal < Nmax){
						if(GetBrightness(brightG, lineardata, num) >= clusterAverage[i]){
							// A slot is assigned only when the walk reaches the position stored at
							// index[Nm], then Nm moves on cyclically. A point at or above its
							// cluster mean sets the flag true, a darker point sets it false.
							// Several slots may share one position.
							while(num == index[Nm]){
								inout[Nm] = true;
								count1++;
								if(Nm == im-1){
									Nm = 0;
								}
								else{
									Nm ++;
								}
							}
						}
						// 画像の解像度以内かつ、指標となる平均値より小さい場合
						else{
							while(num == index[Nm]){
								inout[Nm] = false;
								count1++;
								if(Nm == im-1){
									Nm = 0;
								}
								else{
									Nm ++;
								}
							}
						}
					}
					else{
						break;
					}
				}
			}
			// If fewer slots were assigned than inout holds, the caller's array reference is
			// replaced with null.
			if(count1 < im){
				inout = null;
			}
		}


		/// <summary>
		/// クラスタに対し統計処理する
		/// </summary>
		private static void TakeStatisticForLineT2(int Nm, short[,] brightG, int[] clusterNumber, float[] clusterAverage, Point[] lineardata, Point[] LP, Point ct, short[] index, ref bool[] inout, D2MaskData slicemask, byte maskValue){
			
			// This is the same walk as the T1 version with the flags reversed: points at or above
			// the cluster mean clear the flag, and darker points set it.
			int Nmax = slicemask.MaskSize.Width * slicemask.MaskSize.Height;
			int im = inout.Length;
			int jm = LP.Length / im;
			
			int num;
			int numReal;
			int count1 = 0;
			
			// clusterNumber はクラスターの始まりと終わりの番号を格納
			for(int i=0; i<clusterNumber.Length-1; i++){
				
				// 多峰性がない場合はこれで終了
				for(int j=clusterNumber[i]; j<clusterNumber[i+1]; j++){
					
					if(j < lineardata.Length){
						num = j;
					}
					else{
						num = j - lineardata.Length;
					}
					
					numReal = lineardata[num].X + lineardata[num].Y * slicemask.MaskSize.Width;
					
					// 画像の解像度以内かつ、指標となる平均値より大きい場合
					if(numReal >= 0 && numReal < Nmax){
						if(GetBrightness(brightG, lineardata, num) >= clusterAverage[i]){
							while(num == index[Nm]){
								inout[Nm] = false;
								count1++;
								if(Nm == im-1){
									Nm = 0;
								}
								else{
									Nm ++;
								}
							}
						}
						// 画像の解像度以内かつ、指標となる平均値より小さい場合
						else{
							while(num == index[Nm]){
								inout[Nm] = true;
								count1++;
								if(Nm == im-1){
									Nm = 0;
								}
								else{
									Nm ++;
								}
							}
						}
					}
					else{
						break;
					}
				}
			}
			if(count1 < im){
				inout = null;
			}
		}
		

		/// <summary>
		/// 本研究の T1 Flag を表示する
		/// Flatを用いて推定
		/// </summary>
		public static void ShowTheT1Flag1(float highbound, short[,] brightG, Point[] lineardata, Point[] LP, Point ct, ref bool[] inout, D2MaskData slicemask, byte maskValue){
			
			int im_My = slicemask.MaskSize.Width; 
			int jm_My = slicemask.MaskSize.Height;
			int im = inout.Length;
			// jm is the number of layers, so (jm-1)*im + i picks ray i in the outermost layer.
			int jm = LP.Length / im;
			
			int x, y;

			//高密度側にあるかどうか
			for(int i=0; i<im; i++){
				x = LP[(jm-1) * im + i].X + ct.X;
				y = LP[(jm-1) * im + i].Y + ct.Y;
				
				// A ray whose outermost point falls outside the image keeps its previous flag.
				if(x >= 0 && x < im_My && y >= 0 && y < jm_My){
					// The comparison is strict, so a point equal to highbound is flagged false.
					if(brightG[x, y] > highbound){
						inout[i] = true;
					}
					else{
						inout[i] = false;
					}
				}
			}

			return;
		}


		/// <summary>
		/// 本研究の T2 Flag を表示する
		/// Flatを用いて推定
		/// </summary>
		public static void ShowTheT2Flag1(float highbound, short[,] brightG, Point[] lineardata, Point[] LP, Point ct, ref bool[] inout, D2MaskData slicemask, byte maskValue){
			
			int im_My = slicemask.MaskSize.Width; 
			int jm_My = slicemask.MaskSize.Height;
			int im = inout.Length;
			int jm = LP.Length / im;
			
			int x, y;

			//低密度側にあるかどうか
			for(int i=0; i<im; i++){
				x = LP[(jm-1) * im + i].X + ct.X;
				y = LP[(jm-1) * im + i].Y + ct.Y;
				
				if(x >= 0 && x < im_My && y >= 0 && y < jm_My){
					// Only points strictly darker than highbound are flagged. A point equal to it
					// is flagged false, as in the T1 version.
					if(brightG[x, y] < highbound){
						inout[i] = true;
					}
					else{
						inout[i] = false;
					}
				}
			}

			return;
		}


		/// <summary>
		/// 本研究の T1 Flag を表示する
		/// Clusterを用いて推定
		/// </summary>
		public static void ShowTheT1Flag2(float Bound, float standardDeviationInside, short[,] brightG, Point[] lineardata, Point[] LP, Point ct, short[] index, ref bool[] inout, D2MaskData slicemask, byte maskValue){
			
			int im = inout.Length;
			int jm = LP.Length / im;
			
			// Starting at -1 makes DecomposeToCluster look up the first index slot, which is then
			// passed on as the starting slot.
			int clusterCount = -1; //クラスター数計算
			
			int[] clusterNumber;
			float[] clusterAverage;
			float[] clusterSD;
			
			DecomposeToCluster(brightG, lineardata, Bound, standardDeviationInside, out clusterNumber, out clusterAverage, out clusterSD, ref clusterCount, index);
			
			// This may set inout to null when not every slot gets assigned.
			TakeStatisticForLineT1(clusterCount, brightG, clusterNumber, clusterAverage, lineardata, LP, ct, index, ref inout, slicemask, maskValue);
			
			return;
		}
		

		/// <summary>
		/// 本研究の T2 Flag を表示する
		/// Clusterを用いて推定
		/// </summary>
		public static void ShowTheT2Flag2(float Bound, float standardDeviationInside, short[,] brightG, Point[] lineardata, Point[] LP, Point ct, short[] index, ref bool[] inout, D2MaskData slicemask, byte maskValue){
			
			int im = inout.Length;
			int jm = LP.Length / im;
			
			int clusterCount = -1; //クラスター数計算
			
			int[] clusterNumber;
			float[] clusterAverage;
			float[] clusterSD;
			
			DecomposeToCluster(brightG, lineardata, Bound, standardDeviationInside, out clusterNumber, out clusterAverage, out clusterSD, ref clusterCount, index);
			
			TakeStatisticForLineT2(clusterCount, brightG, clusterNumber, clusterAverage, lineardata, LP, ct, index, ref inout, slicemask, maskValue);
			
			return;
		}


		/// <summary>
		/// 本研究の contrast flag_F を表示する
		/// 距離相関で推定
		/// </summary>
		public static void ShowTheContrastFlag1(Point[] lineardata, ref bool[] inout, D2MaskData slicemask, byte maskValue){
			
			int Nmax = slicemask.MaskSize.Width * slicemask.MaskSize.Height;
			int im = inout.Length;

			// Every flag is set true, whatever the input.
			for(int i=0; i<im; i++){
				inout[i] = true;
			}

			return;
		}

		
		/// <summary>
		/// 本研究の anticontrast flag_F を表示する
		/// 距離相関で推定
		/// </summary>
		public static void ShowTheAntiContrastFlag1(Point[] lineardata, ref bool[] inout, D2MaskData slicemask, byte maskValue){
			
			int Nmax = slicemask.MaskSize.Width * slicemask.MaskSize.Height;
			int im = inout.Length;

			// Every flag is set true, just as in ShowTheContrastFlag1.
			for(int i=0; i<im; i++){
				inout[i] = true;
			}

			return;
		}


		/// <summary>
		/// 本研究の contrast flag_T を表示する
		/// 距離相関で推定
		/// </summary>
		public static void ShowTheContrastFlag2(Point[] lineardata, ref bool[] inout, D2MaskData slicemask, short[,] brightG, Point[] LP, Point ct, byte maskValue, ref float highbound){
			
			int im = inout.Length;
			int jm = LP.Length / im;
			
			// float.MinValue means no bound has been computed yet. The computed value is written
			// back through ref, so later calls reuse it.
			if(highbound == float.MinValue){
				// jm is passed as the layer count and im as the number of points per layer, which
				// is the order SeparateMottledAppearance reads them.
				highbound = SeparateMottledAppearance(jm, im, brightG, LP, ct);
			}
			
			// Contrast flags are set for rays whose outermost point is darker than highbound.
			ShowTheT2Flag1(highbound, brightG, lineardata, LP, ct, ref inout, slicemask, maskValue);
			
			return;
		}


		/// <summary>
		/// 本研究の anticontrast flag_T を表示する
		/// 距離相関で推定
		/// </summary>
		public static void ShowTheAntiContrastFlag2(Point[] lineardata, ref bool[] inout, D2MaskData slicemask, short[,] brightG, Point[] LP, Point ct, byte maskValue, ref float highbound){
			
			int im = inout.Length;
			int jm = LP.Length / im;
			
			if(highbound == float.MinValue){
				highbound = SeparateMottledAppearance(jm, im, brightG, LP, ct);
			}
			
			// Anti-contrast flags are set for rays whose outermost point is brighter than
			// highbound.
			ShowTheT1Flag1(highbound, brightG, lineardata, LP, ct, ref inout, slicemask, maskValue);
			
			return;
		}

		
		/// <summary>
		/// ridge or highedge 上の点の除去
		/// </summary>
		public static void RemoveBGandHighedge(Point[] LP, Point ct, Point[] lineardata, byte[,] edgesignal, byte[,] bgsignal, ref bool[] inout, D2MaskData slicemask, byte maskValue){
			
			int im_My = slicemask.MaskSize.Width; 
			int jm_My = slicemask.MaskSize.Height;
			int im = inout.Length;
			int jm = LP.Length / im;
			
			Point D;
			
			//高密度側にあるかどうか
			for(int i=0; i<im; i++){
				D = new Point(LP[(jm-1) * im + i].X + ct.X, LP[(jm-1) * im + i].Y + ct.Y);
				
				if(D.X >= 0 && D.X < im_My && D.Y >= 0 && D.Y < jm_My){
					// Rays whose outermost point sits on an edge or background pixel are forced
					// true. Other rays keep their flags, since this code never clears one.
					if(edgesignal[D.X, D.Y] == 1 || bgsignal[D.X, D.Y] == 1){
						inout[i] = true;
					}
				}
			}

			return;
			
		}
		

		/// <summary>
		/// バックグラウンド近傍の特定
		/// </summary>
		private static bool CheckAround(int X, int Y, float background, short[,] brightG, int N){
			
			int im_work = brightG.GetLength(0);
			int jm_work = brightG.GetLength(1);
			
			// The window is (2N+1)×(2N+1) around (X, Y), so N = 1 checks 3×3. With a negative N
			// nothing is checked and the result is false.
			for(int i=-N; i<=N; i++){
				for(int j=-N; j<=N; j++){
                    //制限の時は bright であると判定する
					if(X+i < 0 || X+i >= im_work || Y+j < 0 || Y+j >= jm_work){
						// Part of the window lying outside the image counts as background, so the
						// method returns true.
						return true;
					}
					else if(brightG[X+i, Y+j] <= background){
						return true; 
					}
				}
			}
			return false;
			
		}
		

		/// <summary>
		/// オペレータ作り　暗斑と境界値を反映させる
		/// </summary>
		public static void FreeFromBindingEnergy(bool[] inout, float[] alpha, float[] beta, out float[,] A){
			// alpha and beta hold one weight per lattice point, layer after layer, so jm is the
			// layer count.
			int im = inout.Length;
			int jm = alpha.Length / im;
			
			// 暗領域では 0、明領域では 1を影響規模として与える
			for(int i=0; i<jm*im; i++){
				// Every layer of ray i%im gets the same weights: alpha is 1 for a flagged ray and
				// 0 otherwise, and beta is always 1. The caller's arrays are overwritten.
				if(inout[i % im] == true){
					alpha[i] = 1;
					beta[i] = 1;
				}
				else {
					alpha[i] = 0;
					beta[i] = 1;
				}
			}
			
			A = Coefficient(alpha, beta, jm, im);
			
			return;
		}

		
		/// <summary>
		/// 係数行列(剛性行列)の作成
		/// Point i = layer*points + p of the lattice net; each layer is a closed ring along p.
		/// Row i holds the stencil of CalculateNextPoints2D with a = alpha[i] (membrane) and
		/// b = beta[i] (thin plate): 4a+20b on the diagonal, -(a+8b) for the four direct
		/// neighbours, 2b for the four diagonal ones and b for the points two steps away, so
		/// SolveEvolutionEquation is its implicit form. Inward of layer 0 lies the centre, whose
		/// offset is 0, so those entries drop out. The outermost layer is a free edge: 3a+13b on
		/// the diagonal and -(a+6b) along the ring, and the layer next to it takes -(a+7b) outward.
		/// </summary>
		public static float[,] Coefficient(float[] alpha, float[] beta, int layers, int points){
			// Rows and columns follow alpha.Length, so layers*points must equal it.
			int N = alpha.Length;
			float[,] A = new float[N, N];
			
			for(int c=0; c<layers; c++){
				for(int p=0; p<points; p++){
					int i = c*points + p;
					float a = alpha[i];
					float b = beta[i];
					// 同じ層の前後の点(環状)
					int pm1 = c*points + (p + points - 1) % points;
					int pp1 = c*points + (p + 1) % points;
					int pm2 = c*points + (p + points - 2) % points;
					int pp2 = c*points + (p + 2) % points;
					
					// += keeps the weights right when a short ring makes neighbours coincide.
					if(c == layers-1){
						A[i,i] += 3*a + 13*b;
						A[i,pm1] -= a + 6*b;
						A[i,pp1] -= a + 6*b;
					}
					else{
						A[i,i] += 4*a + 20*b;
						A[i,pm1] -= a + 8*b;
						A[i,pp1] -= a + 8*b;
					}
					// The two-step ring neighbours get +b in every layer, the free edge included.
					A[i,pm2] += b;
					A[i,pp2] += b;
					
					// 内側の層
					if(c >= 1){
						// Each row uses only its own point's a and b, so A is not symmetric where
						// weights differ between neighbouring points.
						A[i,i-points] -= a + 8*b;
						A[i,pm1-points] += 2*b;
						A[i,pp1-points] += 2*b;
					}
					if(c >= 2){
						A[i,i-2*points] += b;
					}
					// 外側の層
					if(c+1 < layers){
						if(c+1 == layers-1)
							A[i,i+points] -= a + 7*b;
						else
							A[i,i+points] -= a + 8*b;
						A[i,pm1+points] += 2*b;
						A[i,pp1+points] += 2*b;
					}
					if(c+2 < layers){
						A[i,i+2*points] += b;
					}
				}
			}
			
			return A;
		}

		
		/// <summary>
		/// 多峰性分布の分離
		/// </summary>
		public static float SeparateMottledAppearance(int im, int jm, short[,] brightG, Point[] LP, Point ct){
			// The histogram uses 32 bins, so InClassVariance searches bins 0..31.
			int val = 32;
			
			// work変数
			ArrayList brightlist = new ArrayList();
			// The last two layers are left out; LP holds jm points per layer, and points lying
			// outside the image are skipped.
			for(int j=0; j<im-2; j++){
				for(int k=0; k<jm; k++){
					int x = LP[j*jm + k].X + ct.X;
					int y = LP[j*jm + k].Y + ct.Y;
					if(x >= 0 && x < brightG.GetLength(0) && y >= 0 && y < brightG.GetLength(1)){
						brightlist.Add(brightG[x, y]);
					}
				}
			}
			short[] brightarray = (short[])brightlist.ToArray(typeof(short));
			
			//ヒストグラムの取得
			Histogram hist = new Histogram(brightarray, (short)val);
			
			//森山法の利用
			int[] histB = new int[(Int16)val];
			for(int i=0; i<(Int16)val; i++){
				histB[i] = hist.Data[i];
			}
			int Bound = 0;

			//森山法の利用　推奨されている最初の初期値を　0　として計算。判別不能な場合は 0 にしておく
			bool flag = InClassVariance(0, (Int16)val-1, ref Bound, ref histB);
			// If no split is found, bin 0 is used, which maps back to the histogram minimum.
			// Otherwise a bin maps as bin*(max-min)/31 + min. For bin 16, min 100 and max 410 that
			// gives 260.
			if(!flag){
				Bound = 0;
			}
			
			//離散点を実数値に変換
			float boundOut = (float)Bound  * (float)(hist.MaxValue - hist.MinValue) / (float)((Int16)val -1) + hist.MinValue; 
			
			return boundOut;
		}
		
		
		/// <summary>
		/// 多峰性分布の分離
		/// </summary>
		public static float SeparateMottledAppearanceMask(Point[] lineardata, short[,] brightG){
			int val = 32;
			
			int im = brightG.GetLength(0);
			int jm = brightG.GetLength(1);

			Size mask_size = new Size(im, jm);
			// A fresh image-sized mask holds only the region marked from lineardata with value 1.
			D2MaskData slicemask = new D2MaskData(mask_size);
			
			ArrayList list = new ArrayList();
			
			slicemask.Add(lineardata, 1);
			for(int j=0; j<im; j++){
				for(int k=0; k<jm; k++){
					// The mask index j + k*im again lets the first image dimension vary fastest.
					if(slicemask[j + k*im] == 1){
						list.Add(brightG[j, k]);
					}
				}
			}

			//小面積では認識しない
			if(list.Count <= 20)
			{
				// Regions of 20 pixels or fewer return float.MaxValue instead of a bound.
				return float.MaxValue;
			}
			short[] brightarray = (short[])list.ToArray(typeof(short));
			
			//ヒストグラムの取得
			Histogram hist = new Histogram(brightarray, (short)val);
			
			//森山法の利用
			int[] histB = new int[(Int16)val];
			for(int i=0; i<(Int16)val; i++){
				histB[i] = hist.Data[i];
			}
			int Bound = 0;

			//森山法の利用　推奨されている最初の初期値を　0　として計算。判別不能な場合は 0 にしておく
			bool flag = InClassVariance(0, (Int16)val-1, ref Bound, ref histB);
			if(!flag){
				Bound = 0;
			}
			
			//離散点を実数値に変換
			float boundOut = (float)Bound  * (float)(hist.MaxValue - hist.MinValue) / (float)((Int16)val -1) + hist.MinValue; 
			
			return boundOut;
		}

		/// <summary>
		/// 樹状面を求める方程式
		/// </summary>
		public static void SolveEvolutionEquation(bool[] inout, PointF[] LPP, PointF[] LPN, PointF[] gradNF, float[,] A, float delta, float omega, float kappa, float gamma, float[] alpha, float[] beta){
			int ig = LPP.Length;
			int im = inout.Length;
			// jm is the layer count. Point i belongs to ray i % im in layer i / im.
			int jm = ig / im;
			
			// ラグランジュ点の時間更新
			for(int i=0; i<ig; i++){
				
				// The step starts from the gradient term scaled by -omega.
				LPN[i].X = -omega * gradNF[i].X; // 散逸の項
				LPN[i].Y = -omega * gradNF[i].Y; // 散逸の項
				
				// For points in the outermost three layers that term changes sign.
				if(i >= (jm-3)*im){ 
					LPN[i].X = LPN[i].X * (-1.0F);
					LPN[i].Y = LPN[i].Y * (-1.0F);
				}

				// Only the previous positions LPP are read, so each point is solved independently
				// in a Jacobi-style update, costing ig*ig per call.
				for(int j=0; j<ig; j++){
					if(i != j){
						LPN[i].X = LPN[i].X - A[i,j] * LPP[j].X; 
						LPN[i].Y = LPN[i].Y - A[i,j] * LPP[j].Y; 
					}
				}

				// The kappa term adds the edge from the previous ring point turned by 90°. The
				// first point of a layer wraps to the last point of that layer. For an edge from
				// (0,0) to (1,0), Y increases by kappa.
				if(i % im == 0){
					LPN[i].X = LPN[i].X - kappa * (LPP[i].Y - LPP[i+im-1].Y);  
					LPN[i].Y = LPN[i].Y + kappa * (LPP[i].X - LPP[i+im-1].X);  
				}
				else{
					LPN[i].X = LPN[i].X - kappa * (LPP[i].Y - LPP[i-1].Y); 
					LPN[i].Y = LPN[i].Y + kappa * (LPP[i].X - LPP[i-1].X); 
				}
				
				// 自分自身の符号を調整
				if(inout[i % im] == true ){
					// Dividing by the diagonal solves row i. Unflagged rays divide by A[i,i]-delta
					// instead.
					LPN[i].X = LPN[i].X / A[i,i];
					LPN[i].Y = LPN[i].Y / A[i,i];
				}
				else {
					LPN[i].X = LPN[i].X / (A[i,i] - delta);
					LPN[i].Y = LPN[i].Y / (A[i,i] - delta);
				}
				
				// gamma relaxes the step: 1 takes the full solved position, and 0.5 moves halfway
				// from LPP.
				LPN[i].X = LPP[i].X + gamma * (LPN[i].X - LPP[i].X);
				LPN[i].Y = LPP[i].Y + gamma * (LPN[i].Y - LPP[i].Y);
				
			}
			
   		}

		/// <summary>
		///　ラグランジュ点の振動を停止させる関数。
		/// </summary>
		public static void StopOscillation(float[] movement, int[] immovability, PointF[] LPP, PointF[] LPN, float critical_limit1, int critical_limit2){

			// movement and immovability hold one value per ray, and LPP holds one layer after
			// another.
			int im = movement.Length;
			int jm = LPP.Length / im;
			int j;

			for(int i=0; i<im; i++){
				// A ray whose movement or immovability passes its limit gets every layer copied
				// back from LPP. This overwrites what SolveEvolutionEquation put in LPN, so it has
				// to run after that step.
				if(movement[i] > critical_limit1 || immovability[i] > critical_limit2){
					for(j=0; j<jm; j++){
						LPN[j * im + i] = LPP[j * im + i];
					}
				}
			}
			return;
		}
		
	}
}
