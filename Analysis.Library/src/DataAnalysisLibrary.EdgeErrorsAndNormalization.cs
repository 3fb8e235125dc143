/*
 * Runs a batch comparison of the Sobel, Deriche and Lanser edge operators on synthetic edges, and
 * supplies min-max rescaling helpers. Each of the two output methods sweeps sigma from 1 to 10.
 * For each sigma it sweeps the edge angle from 0 to 90 in steps of 5, redrawing one shared image
 * per angle before calling the Error and Center variant of each operator. Results come back
 * through four shared ref buffers and are written at once to per-operator .dat files and a
 * ZError_data.txt summary, in an ErrorEstimate folder and a Center folder for each sigma. The
 * Normalization overloads map an array's minimum to 0 and its maximum to 255 or 2^n-1, unless all
 * values are equal.
 */
using System;
using System.Drawing;
using System.IO;

namespace Analysis.Library
{
	public partial class DataAnalysisLibrary
	{
		#region 演算結果を保存

		/// <summary>
		/// ランプ型のエッジを作成し、エッジ検出結果を出力する。
		/// </summary>
		public static void OutputRampEdgeError(float gamma, float omega, string folderName)
		{
			// Ave divides only the Sobel strength results below, for both the Error and the Center
			// run; Deriche, Lanser and every angle result are written as returned. size (128) is
			// passed as both dimensions to edge creation and to the Center calls.
			float Ave = 4;
			int num_Method = 6;
			int size = 128;
			// The index order of save_file fixes which writer each operator uses: even slots take
			// strength and odd slots take angle, in pairs Sobel 0-1, Deriche 2-3 and Lanser 4-5.
			// Each name starts with a backslash because it is appended straight onto a folder
			// path.
			string[] save_file = new string[num_Method];
			save_file[0] = "\\SobelStrength.dat";	save_file[1] = "\\SobelAngle.dat";
			save_file[2] = "\\DericheStrength.dat";	save_file[3] = "\\DericheAngle.dat";
			save_file[4] = "\\LanserStrength.dat";	save_file[5] = "\\LanserAngle.dat";
			

			// エッジ検出対象のイメージ.

			D2ImageData Image = new D2ImageData( new Size( MAX_DENSITY, MAX_DENSITY ));

			// 各手法による推定値のバッファ
			float ErrorStrength = 0, ErrorStrengthA = 0;
			// These four buffers are shared by every Calculate call through ref and are read right
			// after each call, so each write must come before the next call reuses them.
			float ErrorAngle = 0, ErrorAngleA = 0;	

			//--- データのスケールを変化してループ ---
			for(int sigma = 1; sigma <= 10; sigma ++)
			{


				//--- 出力パスの作成
				string folderPath1 = folderName + "\\Ramp_Edge\\ErrorEstimate\\sigma";
				string folderPath2 = folderName + "\\Ramp_Edge\\Center\\sigma";
				// Pads a single-digit sigma with a leading zero so the folders sort in order:
				// sigma 3 gives sigma03, while sigma 10 stays sigma10.
				if( sigma.ToString().Length ==1)
				{
					folderPath1 +="0";
					folderPath2 +="0";
				}
					folderPath1 +=sigma.ToString();	//名称作成
					folderPath2 +=sigma.ToString();	//名称作成

				// Both directories are created for each sigma before any file is opened, since
				// FileStream does not create missing folders.
				if (!Directory.Exists(folderPath1))
					Directory.CreateDirectory(folderPath1);
				if (!Directory.Exists(folderPath2))
					Directory.CreateDirectory(folderPath2);

				// データ出力のためのストリームを作成(Peak).
				FileStream[] fs_Peak = new FileStream[num_Method];
				FileStream[] fs_Peak_Center = new FileStream[num_Method];
				StreamWriter[] sw_Peak = new StreamWriter[num_Method];
				StreamWriter[] sw_Center_Peak = new StreamWriter[num_Method];
					
				// 各エッジ検出演算子用にファイルをオープン
				for( int i = 0; i < num_Method; i ++)
				{
					// FileMode.Create overwrites any file left from an earlier run, so each sigma
					// folder holds only this run's results.
					fs_Peak[i] = new FileStream( folderPath1 + save_file[i],FileMode.Create);
					sw_Peak[i] = new StreamWriter(fs_Peak[i]);

					fs_Peak_Center[i] = new FileStream( folderPath2 + save_file[i], FileMode.Create);
					sw_Center_Peak[i] = new StreamWriter(fs_Peak_Center[i]);
				}

				// 総合スコアを記録するためのファイルをオープン
				FileStream	fileScore = new FileStream( folderPath1 + "\\ZError_data.txt", FileMode.Create), 
							fileScore_Center = new FileStream( folderPath2 + "\\ZError_data.txt", FileMode.Create);
				// StreamWriter wraps each FileStream, and closing the writer at the end of the
				// sigma loop also closes the stream beneath it.
				StreamWriter writeScore = new StreamWriter(fileScore), 
							 writeScore_Center = new StreamWriter(fileScore_Center);
			


				//--- エッジの角度を変化してループ ---
				for( int cnt_angle = 0; cnt_angle <= 18; cnt_angle ++)
				{
					// cnt_angle 0 to 18 gives 19 angles, from 0 to 90 degrees in steps of 5.
					int angle = 5 * cnt_angle;

					// ランプ型のエッジを作成(角度0からスタート。).
					writeScore.WriteLine("*************************************************");
					writeScore_Center.WriteLine("*************************************************");
					writeScore.WriteLine("phi = " + angle);
					writeScore_Center.WriteLine("phi = " + angle);
					// The image is redrawn here for every angle and sigma, so all six Calculate
					// calls below see the same edge; moving this call would mix edges between
					// operators.
					CreateRampEdge( Image, size, size, angle, sigma );

					//--- ErrorEstimate法
					// Sobel
					CalculateSobelError(Image, angle, ref ErrorStrength, ref ErrorStrengthA, 
						ref ErrorAngle, ref ErrorAngleA);

					// Scales the Sobel strength down by Ave (4); for example, a returned 8.0 is
					// written as 2.0.
					ErrorStrength = ErrorStrength  /Ave;
					ErrorStrengthA = ErrorStrengthA /Ave;		
					// The x column is shifted by -0.5 for Sobel and by +0.5 for Lanser, while
					// Deriche keeps the plain angle, so at angle 45 the three rows sit at 44.5, 45
					// and 45.5.
					sw_Peak[0].WriteLine((angle-0.5f) + "\t" +  ErrorStrength + "\t" + ErrorStrengthA);
					sw_Peak[1].WriteLine((angle-0.5f) + "\t" +  ErrorAngle + "\t" + ErrorAngleA);

					writeScore.WriteLine("Sobel's Result");
					writeScore.WriteLine("Strength\n" + angle + "\t" + ErrorStrength +"\t"
						+ ErrorStrengthA);
					writeScore.WriteLine("Angle\n" + angle + "\t" + ErrorAngle + "\t"
						+ ErrorAngleA + "\n");
					

					// Center法
					CalculateSobelCenter(Image, angle, size, size, ref ErrorStrength, ref ErrorStrengthA, 
						ref ErrorAngle, ref ErrorAngleA);

					// The Center call overwrote the same buffers, so the Ave scaling is applied
					// again, this time to the new Center values rather than the Error ones.
					ErrorStrength = ErrorStrength  /Ave;
					ErrorStrengthA = ErrorStrengthA /Ave;		
					sw_Center_Peak[0].WriteLine((angle-0.5f) + "\t" +  ErrorStrength + "\t" + ErrorStrengthA);
					sw_Center_Peak[1].WriteLine((angle-0.5f) + "\t" +  ErrorAngle + "\t" + ErrorAngleA);
					
					writeScore_Center.WriteLine("Sobel's Result");
					writeScore_Center.WriteLine("Strength\n" + angle + "\t" + ErrorStrength +"\t"
						+ ErrorStrengthA );
					writeScore_Center.WriteLine("Angle\n" + angle + "\t" + ErrorAngle + "\t"
						+ ErrorAngleA + "\n");
					

					//---------------------

					// Deriche
					CalculateDericheError(Image, angle, ref ErrorStrength, ref ErrorStrengthA, 
						ref ErrorAngle, ref ErrorAngleA, gamma, omega);
					// Deriche values are written without dividing by Ave.
					sw_Peak[2].WriteLine(angle + "\t" +  ErrorStrength + "\t" + ErrorStrengthA);
					sw_Peak[3].WriteLine(angle + "\t" +  ErrorAngle + "\t" + ErrorAngleA);

					writeScore.WriteLine("Deriche's Result");
					writeScore.WriteLine("Strength\n" + angle + "\t" + ErrorStrength +"\t"
						+ ErrorStrengthA );
					writeScore.WriteLine("Angle\n" + angle + "\t" + ErrorAngle + "\t"
						+ ErrorAngleA + "\n");


					// Center法
										
					CalculateDericheCenter(Image, angle, size, size, ref ErrorStrength, ref ErrorStrengthA, 
						ref ErrorAngle, ref ErrorAngleA, gamma, omega);
					sw_Center_Peak[2].WriteLine(angle + "\t" +  ErrorStrength + "\t" + ErrorStrengthA);
					sw_Center_Peak[3].WriteLine(angle + "\t" +  ErrorAngle + "\t" + ErrorAngleA);

					writeScore_Center.WriteLine("Deriche's Result");
					writeScore_Center.WriteLine("Strength\n" + angle + "\t" + ErrorStrength +"\t"
						+ ErrorStrengthA);
					writeScore_Center.WriteLine("Angle\n" + angle + "\t" + ErrorAngle + "\t"
						+ ErrorAngleA + "\n");
					
					//--- Lanserの手法
				
					// Error法
					CalculateLanserError(Image, angle, ref ErrorStrength, ref ErrorStrengthA, 
						ref ErrorAngle, ref ErrorAngleA, gamma, omega);
					sw_Peak[4].WriteLine((angle+0.5f) + "\t" +  ErrorStrength + "\t" + ErrorStrengthA);
					sw_Peak[5].WriteLine((angle+0.5f) + "\t" +  ErrorAngle + "\t" + ErrorAngleA);

					writeScore.WriteLine("Lanser's Result");
					writeScore.WriteLine("Strength\n" + angle + "\t" + ErrorStrength + "\t"
						+ ErrorStrengthA);
					writeScore.WriteLine("Angle\n" + angle + "\t" + ErrorAngle + "\t"
						+ ErrorAngleA + "\n");					

				
					// Center法
					CalculateLanserCenter(Image, angle, size, size, ref ErrorStrength, ref ErrorStrengthA, 
						ref ErrorAngle, ref ErrorAngleA, gamma, omega);
					sw_Center_Peak[4].WriteLine((angle+0.5f) + "\t" +  ErrorStrength + "\t" + ErrorStrengthA);
					sw_Center_Peak[5].WriteLine((angle+0.5f) + "\t" +  ErrorAngle + "\t" + ErrorAngleA);

					writeScore_Center.WriteLine("Lanser's Result");
					writeScore_Center.WriteLine("Strength\n" + angle + "\t" + ErrorStrength + "\t"
						+ ErrorStrengthA);
					writeScore_Center.WriteLine("Angle\n" + angle + "\t" + ErrorAngle + "\t"
						+ ErrorAngleA + "\n");					

			

					// Every angle block is followed by blank separator lines except the one for
					// cnt_angle 10, which is angle 50.
					if(cnt_angle != 10)
					{
						writeScore.WriteLine("\n\n\n");
						writeScore_Center.WriteLine("\n\n\n");
					}
				}// End of angle loop.
			
				// 書き込みストリームを閉じる(Peak)
				for( int num =0; num < num_Method; num++)
				{
					// Flushing and closing at the end of each sigma releases the twelve .dat
					// handles before the next sigma opens files in new folders.
					sw_Peak[num].Flush();
					sw_Peak[num].Close();
					sw_Center_Peak[num].Flush();
					sw_Center_Peak[num].Close();
				}
				// The two summary writers close last, after all 19 angle blocks are written.
				writeScore.Flush();
				writeScore.Close();
				writeScore_Center.Flush();
				writeScore_Center.Close();
			}// End of sigma loop.
		}//End of function()

		/// <summary>
		/// PeakEdgeを作成し、エッジ検出結果を出力する。
		/// </summary>
		public static void OutputPeakEdgeError(float gamma, float omega, string folderName)
		{
			// Mirrors the ramp sweep with the same constants, file names, buffers and output
			// layout; it differs only in writing under the Peak_Edge folder and in drawing the
			// edge with CreatePeakEdge.
			float Ave = 4;
			int num_Method = 6;
			int size = 128;
			string[] save_file = new string[num_Method];
			save_file[0] = "\\SobelStrength.dat";	save_file[1] = "\\SobelAngle.dat";
			save_file[2] = "\\DericheStrength.dat";	save_file[3] = "\\DericheAngle.dat";
			save_file[4] = "\\LanserStrength.dat";	save_file[5] = "\\LanserAngle.dat";
			

			// エッジ検出対象のイメージ.

			D2ImageData Image = new D2ImageData( new Size( MAX_DENSITY, MAX_DENSITY ));

			// 各手法による推定値のバッファ
			float ErrorStrength = 0, ErrorStrengthA = 0;
			float ErrorAngle = 0, ErrorAngleA = 0;	

			//--- データのスケールを変化してループ ---
			for(int sigma = 1; sigma <= 10; sigma ++)
			{


				//--- 出力パスの作成
				string folderPath1 = folderName + "\\Peak_Edge\\ErrorEstimate\\sigma";
				string folderPath2 = folderName + "\\Peak_Edge\\Center\\sigma";
				if( sigma.ToString().Length ==1)
				{
					folderPath1 +="0";
					folderPath2 +="0";
				}
					folderPath1 +=sigma.ToString();	//名称作成
					folderPath2 +=sigma.ToString();	//名称作成

				if (!Directory.Exists(folderPath1))
					Directory.CreateDirectory(folderPath1);
				if (!Directory.Exists(folderPath2))
					Directory.CreateDirectory(folderPath2);

				// データ出力のためのストリームを作成(Peak).
				FileStream[] fs_Peak = new FileStream[num_Method];
				FileStream[] fs_Peak_Center = new FileStream[num_Method];
				StreamWriter[] sw_Peak = new StreamWriter[num_Method];
				StreamWriter[] sw_Center_Peak = new StreamWriter[num_Method];
					
				// 各エッジ検出演算子用にファイルをオープン
				for( int i = 0; i < num_Method; i ++)
				{
					fs_Peak[i] = new FileStream( folderPath1 + save_file[i],FileMode.Create);
					sw_Peak[i] = new StreamWriter(fs_Peak[i]);

					fs_Peak_Center[i] = new FileStream( folderPath2 + save_file[i], FileMode.Create);
					sw_Center_Peak[i] = new StreamWriter(fs_Peak_Center[i]);
				}

				// 総合スコアを記録するためのファイルをオープン
				FileStream	fileScore = new FileStream( folderPath1 + "\\ZError_data.txt", FileMode.Create), 
					fileScore_Center = new FileStream( folderPath2 + "\\ZError_data.txt", FileMode.Create);
				StreamWriter writeScore = new StreamWriter(fileScore), 
					writeScore_Center = new StreamWriter(fileScore_Center);
			


				//--- エッジの角度を変化してループ ---
				for( int cnt_angle = 0; cnt_angle <= 18; cnt_angle ++)
				{
					int angle = 5 * cnt_angle;

					// ピーク型のエッジを作成(角度0からスタート。).
					writeScore.WriteLine("*************************************************");
					writeScore_Center.WriteLine("*************************************************");
					writeScore.WriteLine("phi = " + angle);
					writeScore_Center.WriteLine("phi = " + angle);
					// The peak edge replaces the image content for each angle before the six
					// operator calls read it.
					CreatePeakEdge( Image, size, size, angle, sigma );

					//--- ErrorEstimate法
					// Sobel
					CalculateSobelError(Image, angle, ref ErrorStrength, ref ErrorStrengthA, 
						ref ErrorAngle, ref ErrorAngleA);

					// As in the ramp sweep, only the Sobel strength is divided by Ave.
					ErrorStrength = ErrorStrength  /Ave;
					ErrorStrengthA = ErrorStrengthA /Ave;		
					sw_Peak[0].WriteLine((angle-0.5f) + "\t" +  ErrorStrength + "\t" + ErrorStrengthA);
					sw_Peak[1].WriteLine((angle-0.5f) + "\t" +  ErrorAngle + "\t" + ErrorAngleA);

					writeScore.WriteLine("Sobel's Result");
					writeScore.WriteLine("Strength\n" + angle + "\t" + ErrorStrength +"\t"
						+ ErrorStrengthA);
					writeScore.WriteLine("Angle\n" + angle + "\t" + ErrorAngle + "\t"
						+ ErrorAngleA + "\n");
					

					// Center法
					CalculateSobelCenter(Image, angle, size, size, ref ErrorStrength, ref ErrorStrengthA, 
						ref ErrorAngle, ref ErrorAngleA);

					ErrorStrength = ErrorStrength  /Ave;
					ErrorStrengthA = ErrorStrengthA /Ave;		
					sw_Center_Peak[0].WriteLine((angle-0.5f) + "\t" +  ErrorStrength + "\t" + ErrorStrengthA);
					sw_Center_Peak[1].WriteLine((angle-0.5f) + "\t" +  ErrorAngle + "\t" + ErrorAngleA);
					
					writeScore_Center.WriteLine("Sobel's Result");
					writeScore_Center.WriteLine("Strength\n" + angle + "\t" + ErrorStrength +"\t"
						+ ErrorStrengthA );
					writeScore_Center.WriteLine("Angle\n" + angle + "\t" + ErrorAngle + "\t"
						+ ErrorAngleA + "\n");
					

					//---------------------

					// Deriche
					CalculateDericheError(Image, angle, ref ErrorStrength, ref ErrorStrengthA, 
						ref ErrorAngle, ref ErrorAngleA, gamma, omega);
					sw_Peak[2].WriteLine(angle + "\t" +  ErrorStrength + "\t" + ErrorStrengthA);
					sw_Peak[3].WriteLine(angle + "\t" +  ErrorAngle + "\t" + ErrorAngleA);

					writeScore.WriteLine("Deriche's Result");
					writeScore.WriteLine("Strength\n" + angle + "\t" + ErrorStrength +"\t"
						+ ErrorStrengthA );
					writeScore.WriteLine("Angle\n" + angle + "\t" + ErrorAngle + "\t"
						+ ErrorAngleA + "\n");


					// Center法
										
					CalculateDericheCenter(Image, angle, size, size, ref ErrorStrength, ref ErrorStrengthA, 
						ref ErrorAngle, ref ErrorAngleA, gamma, omega);
					sw_Center_Peak[2].WriteLine(angle + "\t" +  ErrorStrength + "\t" + ErrorStrengthA);
					sw_Center_Peak[3].WriteLine(angle + "\t" +  ErrorAngle + "\t" + ErrorAngleA);

					writeScore_Center.WriteLine("Deriche's Result");
					writeScore_Center.WriteLine("Strength\n" + angle + "\t" + ErrorStrength +"\t"
						+ ErrorStrengthA);
					writeScore_Center.WriteLine("Angle\n" + angle + "\t" + ErrorAngle + "\t"
						+ ErrorAngleA + "\n");
					
					//--- Lanserの手法
				
					// Error法
					CalculateLanserError(Image, angle, ref ErrorStrength, ref ErrorStrengthA, 
						ref ErrorAngle, ref ErrorAngleA, gamma, omega);
					sw_Peak[4].WriteLine((angle+0.5f) + "\t" +  ErrorStrength + "\t" + ErrorStrengthA);
					sw_Peak[5].WriteLine((angle+0.5f) + "\t" +  ErrorAngle + "\t" + ErrorAngleA);

					writeScore.WriteLine("Lanser's Result");
					writeScore.WriteLine("Strength\n" + angle + "\t" + ErrorStrength + "\t"
						+ ErrorStrengthA);
					writeScore.WriteLine("Angle\n" + angle + "\t" + ErrorAngle + "\t"
						+ ErrorAngleA + "\n");					

				
					// Center法
					CalculateLanserCenter(Image, angle, size, size, ref ErrorStrength, ref ErrorStrengthA, 
						ref ErrorAngle, ref ErrorAngleA, gamma, omega);
					sw_Center_Peak[4].WriteLine((angle+0.5f) + "\t" +  ErrorStrength + "\t" + ErrorStrengthA);
					sw_Center_Peak[5].WriteLine((angle+0.5f) + "\t" +  ErrorAngle + "\t" + ErrorAngleA);

					writeScore_Center.WriteLine("Lanser's Result");
					writeScore_Center.WriteLine("Strength\n" + angle + "\t" + ErrorStrength + "\t"
						+ ErrorStrengthA);
					writeScore_Center.WriteLine("Angle\n" + angle + "\t" + ErrorAngle + "\t"
						+ ErrorAngleA + "\n");					

			

					if(cnt_angle != 10)
					{
						writeScore.WriteLine("\n\n\n");
						writeScore_Center.WriteLine("\n\n\n");
					}
				}// End of angle loop.
			
				// 書き込みストリームを閉じる(Peak)
				for( int num =0; num < num_Method; num++)
				{
					sw_Peak[num].Flush();
					sw_Peak[num].Close();
					sw_Center_Peak[num].Flush();
					sw_Center_Peak[num].Close();
				}
				writeScore.Flush();
				writeScore.Close();
				writeScore_Center.Flush();
				writeScore_Center.Close();
			}// End of sigma loop.
		}//End of function()
		#endregion

		#region Utility Function
		
		#region 規格化関数
		/// <summary>
		/// 配列A に含まれる最大値と最小値をAmax, Aminとして 0から2のn乗-1まで配分する。
		/// </summary>
		/// <param name="A">規格化対象</param>
		/// <param name="B">Aを規格化したもの</param>
		/// <param name="Amax">配列Aに含まれる最大値</param>
		/// <param name="Amin">配列Aに含まれる最小値</param>
		/// <param name="n">規格化する範囲を指数で表示</param>
		private static void Normalization(float[] A, out short[] B, out float Amax, out float Amin, int n)
		{
			// Amax and Amin are set here but then overwritten by GetMaxMinValue, which is called
			// with min before max. val is 2^n-1: n = 8 gives 255, and n up to 15 keeps every
			// result within short.
			Amax = Single.MinValue;
			Amin = Single.MaxValue;
			int val =(int)(System.Math.Pow(2,n) -1);

			// B is allocated before the equality check, so when every value in A is the same, B is
			// returned all zero.
			B = new short[A.Length];
			DataAnalysisLibrary.GetMaxMinValue(A, out Amin, out Amax);
			 
			if( Amax == Amin)	return;
	
			for( int j = 0; j < A.Length; j ++)
			{
				// Maps Amin to 0 and Amax to val, adding 0.5 before the cast to round. For
				// example, with A = {2, 4, 6} and n = 8, the middle value gives (4-2)*255/4 =
				// 127.5, plus 0.5 is 128.
				B[j] = (short)( (A[j] - Amin) * (val) / (Amax - Amin)+0.5f );
			}
		}	//End of Function.

		/// <summary>
		/// 配列Aを0から255に規格化する。
		/// </summary>
		private static void Normalization( float[] A, out short[] B)
		{
			// Fixed-range form of the overload above: the top of the range is always 255, and the
			// extremes are not returned.
			float Amax = Single.MinValue;
			float Amin = Single.MaxValue;
			
			// An all-equal input yields an all-zero B.
			B = new short[A.Length];
			DataAnalysisLibrary.GetMaxMinValue(A, out Amin, out Amax);
			 
			if( Amax == Amin)	return;
	
			for( int j = 0; j < A.Length; j ++)
			{
				B[j] = (short)( (A[j] - Amin) * (255) / (Amax - Amin)+0.5f );
			}
			return;
		}	//End of Function.

		/// <summary>
		/// D2ImageDataFをD2ImageDataに規格化する。
		/// </summary>
		private static void Normalization( D2ImageDataF A, out D2ImageData B)
		{
			float Amax = Single.MinValue;
			float Amin = Single.MaxValue;
			// B takes A's width and height, and the flat index loop below covers Width*Height
			// elements through each image's indexer.
			B = new D2ImageData( new Size( A.DataSize.Width, A.DataSize.Height));

		DataAnalysisLibrary.GetMaxMinValue(A, out Amin, out Amax);
			if( Amax == Amin)	return;

			for( int j = 0; j < A.DataSize.Width * A.DataSize.Height; j ++)
			{
				// Same float mapping as above; for example, A values 0, 0.5 and 1 give 0, 128
				// (127.5+0.5) and 255.
				B[j] = (short)( (A[j] - Amin) * (255) / (Amax - Amin)+0.5f );
			}
		}	//End of Function.

		/// <summary>
		/// 配列Aの最大値と最小値でAを規格化(０～255)して Aに戻す。
		/// </summary>
		/// <param name="A">規格化する配列</param>
		private static void Normalization( short[] A)
		{
			// Works in place: A's own contents are replaced, and an all-equal array is left
			// untouched.
			short Amax = Int16.MinValue;
			short Amin = Int16.MaxValue;

			DataAnalysisLibrary.GetMaxMinValue(A, out Amin, out Amax);
			if( Amax == Amin)	return;

			for( int j = 0; j < A.Length; j ++)
			{
				// Amin maps to 0 and Amax maps to 255.
				A[j] = (short)( (A[j] - Amin) * (255) / (Amax - Amin)+0.5f );
			}
		}	//End of Function.

		/// <summary>
		/// 配列Aの最大値と最小値でAを規格化(０～255)して Aに戻す。
		/// </summary>
		/// <param name="A">規格化する配列</param>
		private static void Normalization( short[] A, ref int Amax, ref int Amin)
		{
			// Scans A itself instead of calling GetMaxMinValue, widening each short to int. The
			// extremes it finds stay in Amax and Amin, so the caller sees the values from before
			// scaling. For an empty A, the Int32 starting values come back unchanged.
			Amax = Int32.MinValue;
			Amin = Int32.MaxValue;
			for( int i =0 ; i < A.Length ; i ++)
			{
				Amax = Math.Max( (int)A[i], Amax);
				Amin = Math.Min( (int)A[i], Amin);
			}

			// An all-equal array keeps its values, and Amax equals Amin on return.
			if( Amax == Amin)	return;

			for( int j = 0; j < A.Length; j ++)
			{
				A[j] = (short)( (A[j] - Amin) * (255) / (Amax - Amin)+0.5f );
			}
		}	//End of Function.


		/// <summary>
		/// ２次元配列Ａの最大値と最小値でAを規格化(０～255)して２次元配列Ａに戻す。
		/// </summary>
		private static void Normalization( short[,] A)
		{
			// Scans both dimensions with GetLength, so any rectangular shape works; starting from
			// the Int16 limits means the first element sets both extremes.
			short Amax = Int16.MinValue;
			short Amin = Int16.MaxValue;
			for( int i = 0; i < A.GetLength(0); i ++)
			{
				for( int j = 0; j < A.GetLength(1); j ++)
				{
					Amax = Math.Max( A[i,j], Amax);
					Amin = Math.Min( A[i,j], Amin);
				}
			}

			// An all-equal array returns unchanged here; an empty one is also unchanged, since
			// both loops run zero times.
			if( Amax == Amin)	return;


			for( int i = 0; i < A.GetLength(0); i ++)
			{
				for( int j = 0; j < A.GetLength(1); j ++)
				{
					// Each element is rewritten in place, with Amin becoming 0 and Amax becoming
					// 255.
					A[i,j] = (short)( (A[i,j] - Amin) * (255) / (Amax - Amin)+0.5f );;
				}
			}
		}	//End of Function.

		/// <summary>
		/// ２次元配列Ａの最大値と最小値(Amax, Amin)でAを規格化(０～255)して２次元配列Ａに戻す。
		/// </summary>
		private static void Normalization( short[,] A, ref int Amax, ref int Amin)
		{
			// Like the overload above, but the extremes from before scaling are passed back
			// through Amax and Amin. The starting values are the Int16 limits even though the
			// parameters are int, so an empty array returns Amax -32768 and Amin 32767.
			Amax = Int16.MinValue;
			Amin = Int16.MaxValue;
			for( int i = 0; i < A.GetLength(0); i ++)
			{
				for( int j = 0; j < A.GetLength(1); j ++)
				{
					Amax = Math.Max( A[i,j], Amax);
					Amin = Math.Min( A[i,j], Amin);
				}
			}

			if( Amax == Amin)	return;


			for( int i = 0; i < A.GetLength(0); i ++)
			{
				for( int j = 0; j < A.GetLength(1); j ++)
				{
					// The scaling does not touch Amax and Amin, so they still hold the original
					// extremes after A is rewritten.
					A[i,j] = (short)( (A[i,j] - Amin) * (255) / (Amax - Amin)+0.5f );;
				}
			}
		}	//End of Function.

		#endregion 規格化関数

		#endregion
	}
}
