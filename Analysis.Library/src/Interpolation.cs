/*
 * Turns a sequence of integer points into a list of pixel positions that fills the gaps between
 * the given vertices, using either cubic splines or straight lines. GetSplinY2prime solves for a
 * spline's second derivatives and GetSplinY evaluates the curve from them, so the former must run
 * on the same knot arrays before the latter is called. MakeSplineInterpolation4 cuts the path into
 * runs that move steadily in x or in y, fits a spline to each run and walks it one pixel at a
 * time. MakeLinearInterpolation4 walks each segment with GetLinear instead. The Circle wrappers
 * close the path back to its first point and use RemoveDoubleCounting to drop consecutive repeats
 * before and after interpolating.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Analysis.Library
{
	/// <summary>
	/// スプライン補間・線形補間により座標データを生成する。
	/// </summary>
	public partial class Interpolation
	{
		/// <summary>
		/// Only static members are shown, and the private constructor keeps code outside the class
		/// from creating instances.
		/// </summary>
		private Interpolation(){}

		/// <summary>
		///	３次スプライン物体曲線を生成する為のスプライン係数を求める。
		///	但し、両端の曲率は０
		/// </summary>
		/// <param name="x">データ点（データ点のxの配列）</param>
		/// <param name="y">データ点（データ点のｙの配列）</param>
		/// <param name="ypi">始点の１階微分係数</param>
		/// <param name="ypf">終点の１階微分係数</param>
		/// <param name="y2">引数が求められたｙ２ダッシュになる。３次区長曲線を生成するのに用いる</param>
		public static void GetSplinY2prime(float [] x,float [] y,float ypi,float ypf,float [] y2)
		{
			// g is the share of the left interval in the two-interval span, b is the pivot of the
			// current row, and e and i are the coefficients of the last row set by the end
			// condition.
			float b,e,g,i;
			// n comes from x, so y and y2 need at least n entries; x is read as increasing, and
			// equal neighbours make the divisions below divide by zero.
			int n=x.GetLength(0);
			// u holds the right-hand side of the tridiagonal system as the forward sweep rewrites
			// it.
			float[]	u=new float [n];
	
			// A start slope above 9.9e+29 selects the natural condition, second derivative zero at
			// the first point; any smaller value is used as the first derivative there.
			if (ypi>9.9e+29)		// 自然スプラインの場合
			{
				y2[0]=u[0]=0.0f;
			}
			else
			{
				y2[0]=-0.5f;
				u[0]=3.0f/(x[1]-x[0])*((y[1]-y[0])/(x[1]-x[0])-ypi);
			}
			// Forward sweep: until the back substitution below, y2[i1] holds an elimination factor
			// rather than a second derivative.
			for (int i1 = 1; i1 < n-1; i1++) 
			{
				g = (float)(x[i1]-x[i1-1])/(x[i1+1]-x[i1-1]);
				b= g*y2[i1-1]+2.0f;
				y2[i1] = (g-1.0f)/b;
				// u starts as the change in chord slope across point i1 before being scaled and
				// eliminated.
				u[i1] = (y[i1+1]-y[i1])/(x[i1+1]-x[i1])
					- (y[i1]-y[i1-1])/(x[i1]-x[i1-1]);
				u[i1]=(6.0f*u[i1]/(x[i1+1]-x[i1-1])-g*u[i1-1])/b;
			}
			// Same test for the last point: a value above 9.9e+29 gives a natural end, otherwise
			// ypf is the end slope.
			if (ypf>9.9e+29)		// 自然スプラインの場合
			{
				e = i = 0.0f;
			}
			else
			{
				e=0.5f;
				i=3.0f/(x[n-1]-x[n-2])*(ypf-(y[n-1]-y[n-2])/(x[n-1]-x[n-2]));
			}
			y2[n-1]=(i-e*u[n-2])/(e*y2[n-2]+1.0f);
			// Back substitution turns the factors into second derivatives; for x={0,1,2},
			// y={0,1,0} with both ends natural, the sweep leaves y2[1]=-0.25 and u[1]=-3, y2[2]
			// becomes 0, and this loop gives y2={0,-3,0}.
			for (int ki = n-2; ki >= 0; ki--)
			{
				y2[ki]=y2[ki]*y2[ki+1]+u[ki];
			}
		}

		
		/// <summary>
		/// ３次スプライン曲線を得る
		/// スプライン係数を得るには GetSplinY2prime関数を使用する。
		/// </summary>
		/// <param name="xa">データ点（データ点のxの配列）</param>
		/// <param name="ya">データ点（データ点のｙの配列）</param>
		/// <param name="y2a">スプライン係数</param>
		/// <param name="x">線を得たい点の値</param>
		/// <returns>算出したｙの点</returns>
		public static float GetSplinY(float[] xa,float[] ya,float[] y2a,float x)
		{
			int n=xa.GetLength(0);
			int k = 0;
			float b,a,h;

			// Points outside the knot range return PositiveInfinity instead of extrapolating.
			if ( x < xa[0] || x > xa[n-1] ) return float.PositiveInfinity;

			if(xa[0]==x)
				return ya[0];
			if(xa[n-1]==x)
				return ya[n-1];

			// Linear search for the first knot at or above x; x is above xa[0] here, so k is at
			// least 1 and k-1 is a valid index.
			for (int i = 0; i < n; i++) 
			{
				if (xa[i] >= x) 
				{
					k=i;
					break;
				}
			}
			// With the arrays traced above and x=0.5: k=1, h=1, a=b=0.5, so the result is 0.5 plus
			// (-0.375 times -3)/6, which is 0.6875.
			h=xa[k]-xa[k-1];
			a=(xa[k]-x)/h;
			b=(x-xa[k-1])/h;
			return a*ya[k-1]+b*ya[k]+((a*a*a-a)*y2a[k-1]+(b*b*b-b)*y2a[k])*(h*h)/6.0f;
		}
		/// <summary>
		/// ３次スプライン曲線を得る(引数が整数バージョン）
		/// （４捨５入して戻される）
		/// スプライン係数を得るには GetSplinY2prime関数を使用する。
		/// </summary>
		/// <param name="xa">データ点（データ点のxの配列）</param>
		/// <param name="ya">データ点（データ点のｙの配列）</param>
		/// <param name="y2a">スプライン係数</param>
		/// <param name="k">線を得たい点の値</param>
		/// <returns>得たいｙの値</returns>
		public static int GetSplinY(float[] xa,float[] ya,float[] y2a,int k)
		{
			float x=(float)k;
			float y=GetSplinY(xa,ya,y2a,x);
			// Rounds half away from zero: 2.5 gives 3 and -2.5 gives -3.
			if ( y >= 0 )
				return (int)(y + 0.5f);
			else
				return (int)(y - 0.5f);

		}


		/// <summary>
		/// マウスイベントの画素情報が重なっている箇所を削除する
		/// </summary>
		/// <param name="indata">マウスイベントの座標</param>
		/// <param name="outdata">重なっている画素の削除により得られた座標</param>
		public static void RemoveDoubleCounting(Point[] indata,ArrayList outdata)
		{

			// indata[0] is read unconditionally, so an empty array throws
			// IndexOutOfRangeException.
			outdata.Add(new Point(indata[0].X,indata[0].Y));

			for(int i=1;i<indata.GetLength(0);i++)
			{
				// Only consecutive repeats are dropped: (1,1),(1,1),(2,1),(1,1) becomes
				// (1,1),(2,1),(1,1).
				if(indata[i].X!=indata[i-1].X || indata[i].Y!=indata[i-1].Y)
						outdata.Add(new Point(indata[i].X,indata[i].Y));
			}

			// The test uses outdata[0], which is this call's first point only when outdata arrives
			// empty; the appended point makes the result end where it began.
			if (((Point)outdata[0]).X != ((Point)outdata[outdata.Count-1]).X 
				|| ((Point)outdata[0]).Y != ((Point)outdata[outdata.Count-1]).Y )
				outdata.Add(new Point(indata[0].X,indata[0].Y));

		}

		/// <summary>
		/// スプライン補間により動きのもとからなる多角形辺を生成する。
		/// x=a or y=cで繋がっている点がある場合はそこは折れ線で結ぶ.
		/// x=pとまたはy=qのような直線は非常に変づら
		/// 両端の傾きを水平にして、動きのもとを構成する点3個で
		/// スプライン補間を行う。始点から終点まで多角形辺の生成する
		/// （正確)
		/// </summary>
		/// <param name="inputdata">(x,y)座標データ</param>
		/// <param name="outputdata">多角形辺を形成する多角形頂点データ</param>
		public static void MakeSplineInterpolatedCircle4(Point[] inputdata,ArrayList outputdata)
		{
			ArrayList tempdata=new ArrayList();
			// Repeats are removed and the path is closed before fitting, so the spline runs end
			// back at the start.
			RemoveDoubleCounting(inputdata,tempdata);

			if (((Point)tempdata[0]).X != ((Point)tempdata[tempdata.Count-1]).X 
				|| ((Point)tempdata[0]).Y != ((Point)tempdata[tempdata.Count-1]).Y )
				tempdata.Add(new Point(inputdata[0].X,inputdata[0].Y));

			// tempdata is emptied and reused to receive the interpolated points.
			Point[] tempD=(Point[])tempdata.ToArray(typeof(Point));
			tempdata.Clear();

			MakeSplineInterpolation4(tempD,tempdata);
			tempD=(Point[])tempdata.ToArray(typeof(Point));
			tempdata.Clear();

			// The final pass drops consecutive repeats from the interpolation and closes the
			// outline in outputdata.
			RemoveDoubleCounting(tempD,outputdata);
		}


		/// <summary>
		/// スプライン補間により動きのもとからなる多角形辺を生成する。
		/// x=a or y=cで繋がっている点がある場合はそこは折れ線で結ぶ.
		/// x=pとまたはy=qのような直線は非常に変づら
		/// 両端の傾きを水平にして、動きのもとを構成する点3個で
		/// スプライン補間を行う。中間に補間点が有れば自動的に補間する
		/// （正確)
		/// </summary>
		/// <param name="inputdata">(x,y)座標データ</param>
		/// <param name="outputdata">多角形辺を形成する多角形頂点データ</param>
		public static void MakeSplineInterpolation4(Point[] inputdata,ArrayList outputdata)
		{
			
			float[] xa;
			float[] ya;
			float[] y2a;

			ArrayList tempdata=new ArrayList();
			// RemoveDoubleCounting also appends the first point when the path is open, so the last
			// run always ends at the start.
			RemoveDoubleCounting(inputdata,tempdata);
			Point[] tempD=(Point[])tempdata.ToArray(typeof(Point));
			// Fewer than three points after that leaves outputdata untouched.
			if (tempD.GetLength(0) <= 2 ) return;

			// spline true means a run is traced with y as a function of x, false with x as a
			// function of y; dir is +1 or -1 for the sense in which that driving coordinate moves;
			// yf carries the start slope of the next run, dy/dx or dx/dy to match; bufNumber is
			// the index of the run's first point.
			float yf;  
			int dir; 
			bool spline;	
			bool eof;		
			bool corner;	

			// Point fields are ints, so the numerator is cast to float before dividing. For
			// example, dy=3 and dx=2 give 1.5.
			if (tempD[1].X != tempD[0].X)
			{
				yf = (float)(tempD[1].Y - tempD[0].Y)/(tempD[1].X - tempD[0].X);
				spline = true;
			}
			else
			{
				// A vertical first segment has dx/dy of 0, so 0 is already the right start slope
				// for an x-of-y run.
				yf=0;
				spline = false;
			}
			corner = false;
			eof = false;
			
			// Consecutive points always differ after RemoveDoubleCounting, so one of the first
			// four branches sets dir.
			if (tempD[1].X > tempD[0].X) 
			{
				dir = 1;
			}
			else if (tempD[1].X < tempD[0].X) 
			{
				dir = -1;
			}
			else if(tempD[1].Y > tempD[0].Y)
			{
				dir = 1;
			}
			else if(tempD[1].Y < tempD[0].Y)
			{
				dir = -1;
			}
			else
			{
				dir = 0;
			}
			
			int bufNumber = 0;

			// i runs one past the last index so the last run is flushed with eof set; a run covers
			// bufNumber..i-1 and closes when the driving coordinate stops moving strictly in dir.
			for(int i = 1; i <= tempD.GetLength(0) ; i++)
			{
				// X方向に増加
				if(spline && dir == 1)
				{
					if(i== tempD.GetLength(0))
					{
						eof = true; 
					}
					else if (tempD[i].X <= tempD[i-1].X)
					{
						corner = true;
					}
					if (eof || corner)
					{
						// A run always holds at least two points, because it starts at the
						// previous corner and the next point moves in dir.
						xa = new float[i - bufNumber];
						ya = new float[i - bufNumber];
						y2a = new float[i - bufNumber];
						for(int j = bufNumber; j < i; j++)
						{
							xa[j - bufNumber] = tempD[j].X;
							ya[j - bufNumber] = tempD[j].Y;
						}
					
						float yi;
						// The end slope is the chord slope of the run's last segment; i-2 is still
						// inside the run since it has at least two points.
						yi = (float)(tempD[i-1].Y - tempD[i-2].Y)/(tempD[i-1].X - tempD[i-2].X);
						GetSplinY2prime(xa,ya,yf,yi,y2a);

						int yj;		// 値
						int yjMin;  // Xjの最小値x時のy座標	
						int yjMax;	// Xjの最大値のとき

						// The knots are whole numbers taken from int Points, so these
						// round-half-away blocks only turn them back into ints.
						if(ya[0] >= 0 )
							yjMin = (int)(ya[0]+0.5f);
						else
							yjMin = (int)(ya[0]-0.5f);

						if(ya[i - 1 - bufNumber] >= 0)
							yjMax = (int)(ya[i - 1 - bufNumber]+0.5f);
						else
							yjMax = (int)(ya[i - 1 - bufNumber]-0.5f);

						int xjMin;	// Xj最小値
						int xjMax;  // Xj最大値

						if(xa[0] >= 0)
							xjMin = (int)(xa[0]+0.5f);
						else
							xjMin = (int)(xa[0]-0.5f);

						if(xa[i - 1 - bufNumber] >= 0)
							xjMax = (int)(xa[i - 1 - bufNumber]+0.5f);
						else
							xjMax = (int)(xa[i - 1 - bufNumber]-0.5f);

						// Xjの値からスプライン補間をとりながら座標を増加し、線を生成
						for(int xj = xjMin; xj <= xjMax ; xj++)
						{
							yj = Interpolation.GetSplinY(xa,ya,y2a,xj);
							
							if(yjMin > yj)
							{
								for(int k = yjMin; k > yj ; k--)
								{
									outputdata.Add(new Point(xj,k));
								}
							}
							else if(yjMin < yj)
							{
								for(int k = yjMin; k < yj ; k++)
								{
									outputdata.Add(new Point(xj,k));
								}
							}

							yjMin = yj;
							
							// The run's last point is not added, because the next run starts on
							// it; at eof it is the closing point, which was already added when the
							// first run began.
							if(xj == xjMax && yj == yjMax)
							{
								break;		// 終点ならループを抜ける
							}
							outputdata.Add(new Point(xj,yj));
						}

						// The corner point is shared, ending this run and starting the next.
						bufNumber = i-1;
						
						if(!eof)
						{
							// 向きが変わる
							if (tempD[i].X < tempD[i-1].X)
							{
								// When x turns back, x still drives the next run, and yi serves as
								// its start slope, since dy/dx keeps its sign when the order of
								// points is reversed.
								yf = yi;
								spline=true;
								dir=-1;
							}
							else
							{
								// When x stalls, y drives the next run, so the slope is inverted
								// to dx/dy, with 1 or -1 when yi is 0.
								spline = false;
								if (tempD[i].Y > tempD[i-1].Y)
								{
									if(yi != 0)
										yf = 1/yi;
									else
										yf = 1;
									dir = 1;
								}
								else
								{
									if(yi != 0)
										yf = 1/yi;
									else
										yf = -1;
									dir = -1;
								}
							}
						}

						corner=false;
					}
					
				}
				// X方向に減少
				else if (spline && dir == -1) 
				{
					if(i== tempD.GetLength(0))
					{
						eof = true; 
					}
					else if (tempD[i].X >= tempD[i-1].X) 
					{
						corner = true;
					}

					if (eof || corner)
					{
						xa = new float[i - bufNumber];
						ya = new float[i - bufNumber];
						y2a = new float[i - bufNumber];
						for(int j = bufNumber; j < i; j++)
						{
							// The run is copied in reverse so xa rises: with bufNumber=0 and i=3,
							// entries 0,1,2 come from tempD[2], tempD[1] and tempD[0].
							xa[j - bufNumber] = tempD[i - 1 + bufNumber - j].X;
							ya[j - bufNumber] = tempD[i - 1 + bufNumber - j].Y;
						}
					
						float yf_buf = yf;		// 方向を逆にするとき前の値を保存

						// The saved yf is the slope at the run's first point, now the reversed
						// arrays' end, and the new yf is the chord slope of the run's last
						// segment, which becomes the reversed start slope and is carried on to the
						// next run.
						yf = (float)(tempD[i-2].Y - tempD[i-1].Y)/(tempD[i-2].X - tempD[i-1].X);
						GetSplinY2prime(xa,ya,yf,yf_buf,y2a);

						int yj;		// 値
						int yjMin;  // Xjの最小値x時のy座標	
						int yjMax;	// Xjの最大値のとき
					
						// The walk starts at the last array entry, which is the run's first point,
						// and steps x down towards xa[0].
						if(ya[i - 1 - bufNumber] >= 0 )
							yjMin = (int)(ya[i - 1 - bufNumber]+0.5f);
						else
							yjMin = (int)(ya[i - 1 - bufNumber]-0.5f);

						if(ya[0] >= 0)
							yjMax = (int)(ya[0]+0.5f);
						else
							yjMax = (int)(ya[0]-0.5f);

						int xjMin;	// Xj最小値
						int xjMax;  // Xj最大値

						if(xa[i - 1 - bufNumber] >= 0)
							xjMin = (int)(xa[i - 1 - bufNumber]+0.5f);
						else
							xjMin = (int)(xa[i - 1 - bufNumber]-0.5f);

						if(xa[0] >= 0)
							xjMax = (int)(xa[0]+0.5f);
						else
							xjMax = (int)(xa[0]-0.5f);

						// Xjの値からスプライン補間をとりながら座標を増加し、線を生成
						for(int xj = xjMin; xj >= xjMax ; xj--)
						{
							yj = Interpolation.GetSplinY(xa,ya,y2a,xj);
							
							if(yjMin > yj)
							{
								for(int k = yjMin; k > yj ; k--)
								{
									outputdata.Add(new Point(xj,k));
								}
							}
							else if(yjMin < yj)
							{
								for(int k = yjMin; k < yj ; k++)
								{
									outputdata.Add(new Point(xj,k));
								}
							}

							yjMin = yj;
						
							if(xj == xjMax && yj == yjMax)
							{
								break;		// 終点ならループを抜ける
							}
							outputdata.Add(new Point(xj,yj));
						}

						bufNumber = i-1;
						
						if(!eof)
						{
							// 向きが変わる
							if (tempD[i].X > tempD[i-1].X) 
							{
								spline=true;
								dir=1;
							}
							else
							{
								spline = false;
								if (tempD[i].Y > tempD[i-1].Y)
								{
									if(yf != 0)
										yf = 1/yf;
									else
										yf = -1;
									dir = 1;
								}
								else
								{
									if(yf != 0)
										yf = 1/yf;
									else
										yf = 1;
									dir = -1;
								}
							
							}
						}

						corner=false;
					}
				}

				// Y方向に増加
				else if (!spline && dir == 1)		// X方向は変わっていない
				{
					if(i== tempD.GetLength(0))
					{
						eof = true; 
					}
					else if (tempD[i].Y <= tempD[i-1].Y) 
					{
						corner = true;
					}


					if (eof||corner)
					{
						xa = new float[i - bufNumber];
						ya = new float[i - bufNumber];
						y2a = new float[i - bufNumber];
						for(int j = bufNumber; j < i; j++)
						{
							// Axes swap for the y-driven runs: xa holds Y, ya holds X, and points
							// are emitted as (x, y) = (k, xj) or (yj, xj).
							xa[j - bufNumber] = tempD[j].Y;
							ya[j - bufNumber] = tempD[j].X;
						}
					
						float yi;
						// The end slope here is dx/dy of the run's last segment.
						yi = (float)(tempD[i-1].X - tempD[i-2].X)/(tempD[i-1].Y - tempD[i-2].Y);
						GetSplinY2prime(xa,ya,yf,yi,y2a);

						int yj;		// 値
						int yjMin;  // Xjの最小値x時のy座標	
						int yjMax;	// Xjの最大値のとき

						if(ya[0] >= 0 )
							yjMin = (int)(ya[0]+0.5f);
						else
							yjMin = (int)(ya[0]-0.5f);

						if(ya[i - 1 - bufNumber] >= 0)
							yjMax = (int)(ya[i - 1 - bufNumber]+0.5f);
						else
							yjMax = (int)(ya[i - 1 - bufNumber]-0.5f);

						int xjMin;	// Xj最小値
						int xjMax;  // Xj最大値

						if(xa[0] >= 0)
							xjMin = (int)(xa[0]+0.5f);
						else
							xjMin = (int)(xa[0]-0.5f);

						if(xa[i - 1 - bufNumber] >= 0)
							xjMax = (int)(xa[i - 1 - bufNumber]+0.5f);
						else
							xjMax = (int)(xa[i - 1 - bufNumber]-0.5f);

						// Xjの値からスプライン補間をとりながら座標を増加し、線を生成
						for(int xj = xjMin; xj <= xjMax ; xj++)
						{
							yj = Interpolation.GetSplinY(xa,ya,y2a,xj);
							
							if(yjMin > yj)
							{
								for(int k = yjMin; k > yj ; k--)
								{
									outputdata.Add(new Point(k,xj));
								}
							}
							else if(yjMin < yj)
							{
								for(int k = yjMin; k < yj ; k++)
								{
									outputdata.Add(new Point(k,xj));
								}
							}

							yjMin = yj;
						
							if(xj == xjMax && yj == yjMax)
							{
								break;		// 終点ならループを抜ける
							}
							outputdata.Add(new Point(yj,xj));
						}

						bufNumber = i-1;
						if(!eof)
						{
							// 向きが変わる
							if (tempD[i].Y < tempD[i-1].Y) 
							{
								yf = yi;
								spline = false;
								dir = -1;
							}
							else
							{
								spline=true; 
								if (tempD[i].X > tempD[i-1].X)
								{
									if(yi != 0)
										yf = 1/yi;
									else
										yf = 1;
									dir = 1;
								}
								else
								{
									if(yi != 0)
										yf = 1/yi;
									else
										yf = -1;
									dir = -1;
								}
							}
						}
						corner=false;
					}
			

				}
				// Y方向に減少
				else if (!spline && dir == -1) 
				{
					if(i== tempD.GetLength(0))
					{
						eof = true; 
					}
					else if (tempD[i].Y >= tempD[i-1].Y)
					{
						corner = true;
					}

					if (eof || corner)
					{
						xa = new float[i - bufNumber];
						ya = new float[i - bufNumber];
						y2a = new float[i - bufNumber];
						for(int j = bufNumber; j < i; j++)
						{
							// Reversed as in the decreasing-x branch, so xa, here the Y values,
							// rises.
							xa[j - bufNumber] = tempD[i - 1 + bufNumber - j].Y;
							ya[j - bufNumber] = tempD[i - 1 + bufNumber - j].X;
						}
					
						float yf_buf = yf;	// 方向を逆にするとき前の値を保存

						// ２階微分を得る
						yf = (float)(tempD[i-2].X - tempD[i-1].X)/(tempD[i-2].Y - tempD[i-1].Y);
						GetSplinY2prime(xa,ya,yf,yf_buf,y2a);

						int yj,yjMin,yjMax;

						if(ya[i - 1 - bufNumber] >= 0 )
							yjMin = (int)(ya[i - 1 - bufNumber]+0.5f);
						else
							yjMin = (int)(ya[i - 1 - bufNumber]-0.5f);

						if(ya[0] >= 0)
							yjMax = (int)(ya[0]+0.5f);
						else
							yjMax = (int)(ya[0]-0.5f);

						int xjMin;
						int xjMax;

						if(xa[i - 1 - bufNumber] >= 0)
							xjMin = (int)(xa[i - 1 - bufNumber]+0.5f);
						else
							xjMin = (int)(xa[i - 1 - bufNumber]-0.5f);

						if(xa[0] >= 0)
							xjMax = (int)(xa[0]+0.5f);
						else
							xjMax = (int)(xa[0]-0.5f);

						// Xjの値からスプライン補間をとりながら座標を増加し、線を生成
						for(int xj = xjMin; xj >= xjMax ; xj--)
						{
							yj = Interpolation.GetSplinY(xa,ya,y2a,xj);
							
							if(yjMin > yj)
							{
								for(int k = yjMin; k > yj ; k--)
								{
									outputdata.Add(new Point(k,xj));
								}
							}
							else 
							{
								for(int k = yjMin; k < yj ; k++)
								{
									outputdata.Add(new Point(k,xj));
								}
							}

							yjMin = yj;
						
							if(xj == xjMax && yj == yjMax)
							{
								break;		// 終点ならループを抜ける
							}
							outputdata.Add(new Point(yj,xj));
						}
		
						bufNumber = i-1;

						if(!eof)
						{
							// 向きが変わる
							if (tempD[i].Y > tempD[i-1].Y)
							{
								spline = false;
								dir = 1;
							}
							else
							{
								spline = true;
								if (tempD[i].X > tempD[i-1].X)
								{
									if(yf != 0)
										yf = 1/yf;
									else
										yf = -1;
									dir = 1;
								}
								else
								{
									if(yf != 0)
										yf = 1/yf;
									else
										yf = 1;
									dir = -1;
								}
							}
						}
						corner=false;
					}

				}
			}
		} 


		/// <summary>
		///座標値を想定する座標の大きさ以内になるように補正する
		/// </summary>
		/// <param name="A">補正する座標</param>
		/// <param name="width">幅</param>
		/// <param name="hight">高さ</param>
		public static void BringToTheBorder(Point[] A,int width , int hight)
		{
			// Clamps in place to 0..width-1 and 0..hight-1; with width 640, X=-3 becomes 0 and
			// X=640 becomes 639.
			int size = A.GetLength(0);
			for(int i = 0 ; i < size ; i++)
			{
				if(A[i].X < 0)
					A[i].X = 0;
				if(A[i].X >= width)
					A[i].X = width - 1;
				if(A[i].Y < 0)
					A[i].Y = 0;
				if(A[i].Y >= hight)
					A[i].Y = hight - 1;
			}
		}

		/// <summary>
		/// 線形補間によりxに対するyの値を得る
		/// （４捨５入して戻される）
		/// </summary>
		/// <param name="xi">始点のx</param>
		/// <param name="xf">終点のx</param>
		/// <param name="yi">始点のy</param>
		/// <param name="yf">終点のy</param>
		/// <param name="x">線を得たい点の値</param>
		/// <returns>得たいｙの値</returns>
		public static int GetLinear(int xi,int xf,int yi,int yf,int x)
		{
			// Example: GetLinear(0,2,0,1,1) computes 1*1/2 = 0.5, which rounds to 1; at x=xi the
			// result is exactly yi.
			if(xi != xf)
			{
				float y = (float)((yf - yi)*(x - xi))/(float)(xf - xi) + yi;
				if ( y >= 0 )
					return (int)(y + 0.5f);
				else
					return (int)(y - 0.5f);
			}
			// With equal end x the line has no slope to follow, so the end y is returned.
			return yf;
		}

		/// <summary>
		/// The linear twin of MakeSplineInterpolation4: each vertex and the 4-connected points up
		/// to the next vertex are appended, the next vertex itself being left to its own segment,
		/// so the last vertex is not added. Each segment steps along its longer axis with
		/// GetLinear; a diagonal step passes through the pixel at the new position on that axis.
		/// </summary>
		/// <param name="inputdata">(x,y)座標データ</param>
		/// <param name="outputdata">多角形辺を形成する多角形頂点データ</param>
		/// <param name="index">When not null, index[k] receives the position of vertex k in outputdata</param>
		public static void MakeLinearInterpolation4(Point[] inputdata,ArrayList outputdata,short[] index)
		{
			// Output is appended, so recorded positions are absolute in outputdata and start marks
			// where this call's first point lands.
			int start = outputdata.Count;

			for(int k = 0; k < inputdata.Length - 1; k++)
			{
				Point p0 = inputdata[k];
				Point p1 = inputdata[k+1];
				int dx = p1.X - p0.X;
				int dy = p1.Y - p0.Y;
				// On a tie such as dx=dy=3, x is treated as the major axis.
				bool xmajor = Math.Abs(dx) >= Math.Abs(dy);
				int n = Math.Max(Math.Abs(dx), Math.Abs(dy));

				// A vertex equal to the next one adds nothing, so both share one position.
				if(index != null && k < index.Length)
					index[k] = (short)outputdata.Count;

				Point prev = p0;
				// Example: p0=(0,0), p1=(2,1) gives n=2; t=0 adds (0,0); t=1 computes (1,1), adds
				// the corner (1,0) and then (1,1); t=2 reaches (2,1) and stops, so (2,1) is left
				// to the next segment.
				for(int t = 0; t <= n; t++)
				{
					Point q;
					if(xmajor)
					{
						q = new Point(p0.X + t * Math.Sign(dx), 0);
						q.Y = GetLinear(p0.X, p1.X, p0.Y, p1.Y, q.X);
					}
					else
					{
						q = new Point(0, p0.Y + t * Math.Sign(dy));
						q.X = GetLinear(p0.Y, p1.Y, p0.X, p1.X, q.Y);
					}
					// A change in both coordinates would be a diagonal step, so the corner pixel
					// is added first.
					if(q.X != prev.X && q.Y != prev.Y)
					{
						if(xmajor)
							outputdata.Add(new Point(q.X, prev.Y));
						else
							outputdata.Add(new Point(prev.X, q.Y));
					}
					if(t == n)
						break;
					outputdata.Add(q);
					prev = q;
				}
			}

			// A position past the end means the closing point, which is the first one.
			if(index != null)
			{
				for(int k = 0; k < index.Length && k < inputdata.Length - 1; k++)
				{
					if(index[k] == outputdata.Count)
						index[k] = (short)start;
				}
			}
		}

		/// <summary>
		/// 線形補間により動きのもとからなる多角形辺を生成する。
		/// 始点から終点まで多角形辺の生成する
		/// </summary>
		/// <param name="inputdata">(x,y)座標データ</param>
		/// <param name="outputdata">多角形辺を形成する多角形頂点データ</param>
		public static void MakeLinearInterpolatedCircle4(Point[] inputdata,ArrayList outputdata)
		{
			ArrayList tempdata=new ArrayList();
			RemoveDoubleCounting(inputdata,tempdata);

			// A closed triangle already gives four entries, such as (0,0),(4,0),(0,4) and the
			// closing (0,0), so fewer means there is no area to outline.
			if(tempdata.Count < 4)
			{
				// Assigning the parameter changes only this method's reference, so the caller's
				// list comes back as it went in.
				outputdata = null;
				return ;
			}

			if (((Point)tempdata[0]).X != ((Point)tempdata[tempdata.Count-1]).X 
				|| ((Point)tempdata[0]).Y != ((Point)tempdata[tempdata.Count-1]).Y )
				tempdata.Add(new Point(inputdata[0].X,inputdata[0].Y));

			Point[] tempD=(Point[])tempdata.ToArray(typeof(Point));
			tempdata.Clear();

			short[] temp2 = null;
			// A null index means no vertex positions are recorded.
			MakeLinearInterpolation4(tempD,tempdata,temp2);
			temp2 = null;

			tempD=(Point[])tempdata.ToArray(typeof(Point));
			tempdata.Clear();

			// MakeLinearInterpolation4 leaves out the last vertex, so this pass adds the start
			// point again to close the outline and drops any consecutive repeats.
			RemoveDoubleCounting(tempD,outputdata);

		}
		/// <summary>
		/// 線形補間により動きのもとからなる多角形辺を生成する。
		/// 始点から終点まで多角形辺の生成する
		/// 輪郭・仲介点の座標インデックスを用いて、滲みの塊か
		/// 仲介点であるかを判断し処理する。
		/// </summary>
		/// <param name="inputdata">(x,y)座標データ</param>
		/// <param name="outputdata">多角形辺を形成する多角形頂点データ</param>
		/// <param name="index">輪郭・仲介点を区別する索引</param>
		public static void MakeLinearInterpolatedCircle4(Point[] inputdata,ArrayList outputdata,short[] index)
		{
			ArrayList tempdata=new ArrayList();

			Point[] tempD=new Point[inputdata.Length+1];
			Array.Copy(inputdata,tempD,inputdata.Length);

			inputdata.CopyTo(tempD,0);
			// Repeating the first point makes the segment from the last vertex back to the first
			// be drawn.
			tempD[inputdata.Length] = inputdata[0];

			// Points go straight into outputdata with no dedupe pass afterwards, so the positions
			// written into index refer to entries of that list.
			MakeLinearInterpolation4(tempD,outputdata,index);
		}
	}
 
}
