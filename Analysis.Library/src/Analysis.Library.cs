/*
 * Static helpers for numeric and image analysis. They sort int and float arrays, rescale value
 * ranges, and take the mode, statistics and a two-class threshold from value-indexed histograms.
 * They also find value ranges, compute Roberts-cross gradients inside a centred disk and select
 * bands of them, correlate two equal-sized images over a grid of shifts, and grow seed particles
 * from a point list by moment analysis. The methods keep no shared state: every result goes back
 * through the array passed in, an out parameter or a ref parameter. The sort front ends, the
 * gradient overloads and the high-gradient selectors hand their data on to the core routines below
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SurgicalSystem;
using System.Drawing;

namespace Analysis.Library
{
	public partial class DataAnalysisLibrary
	{
		#region private変数
		private const int MAX_DENSITY=256;
		private const float edgeForceNormalization=32.0F;
		#endregion

		#region constructor,destructor
		/// <summary>
		/// The private constructor keeps callers from creating instances. Every member shown here
		/// is static.
		/// </summary>
		private DataAnalysisLibrary()
		{
		}
		#endregion

		#region Sort
			#region Sort by specification of Sort type
			/// <summary>
			/// Picks the algorithm by type and sorts the array in place. The ref array itself is
			/// never replaced, so callers keep the same array object.
			/// </summary>
			public static void Sort(ref int[] data,
				SortOrder order,
				SortingTypes type)
			{
				switch(type)
				{
				case SortingTypes.BubbleSort:
					BubbleSort(ref data,order);
					break;
				case SortingTypes.QuickSort:
					QuickSort(ref data,order);
					break;
				case SortingTypes.ShellSort:
					break;
				default:
					break;
				}
			}

			/// <summary>
			/// Float counterpart of the dispatch above, with the same cases.
			/// </summary>
			public static void Sort(ref float[] data,
				SortOrder order,
				SortingTypes type)
			{
				switch(type)
				{
					case SortingTypes.BubbleSort:
						BubbleSort(ref data,order);
						break;
					case SortingTypes.QuickSort:
						QuickSort(ref data,order);
						break;
					case SortingTypes.ShellSort:
						break;
					default:
						break;
				}
					
			}
			#endregion

			#region BubbleSort
			/// <summary>
			/// Any order other than Ascending falls through to the descending sort.
			/// </summary>
			public static void BubbleSort(ref int[] data,
				SortOrder order)
			{
				if(order==SortOrder.Ascending)
				{
					BubbleSortAscending(ref data);
				}
				else
				{
					BubbleSortDescending(ref data);
				}
			}

			public static void BubbleSort(ref float[] data,
				SortOrder order)
			{
				if(order==SortOrder.Ascending)
				{
					BubbleSortAscending(ref data);
				}
				else
				{
					BubbleSortDescending(ref data);
				}

			}
			#endregion

			#region BubbleSort Ascending
			/// <summary>
			/// Each outer pass carries the smallest value of the unsorted tail down to index i.
			/// After pass i, slots 0..i hold their final values. Only strictly smaller elements are
			/// swapped, so equal values keep their relative order. An array of length 0 or 1 skips
			/// the loop.
			/// </summary>
			public static void BubbleSortAscending(ref int[] data)
			{
				int count=data.Length;
				int tmp;
				for(int i=0;i<count-1;i++)
				{
					// Walking from the end downward lets one pass move a small value across the
					// whole unsorted part.
					for(int j=count-1;j>i;j--)
					{
						if(data[j]<data[j-1])
						{
							tmp=data[j];
							data[j]=data[j-1];
							data[j-1]=tmp;
						}
					}
				}
			}

			public static void BubbleSortAscending(ref float[] data)
			{
				int count=data.Length;
				float tmp;
				for(int i=0;i<count-1;i++)
				{
					for(int j=count-1;j>i;j--)
					{
						if(data[j]<data[j-1])
						{
							tmp=data[j];
							data[j]=data[j-1];
							data[j-1]=tmp;
						}
					}
				}
			}
			#endregion

			#region BubbleSort Descending
			/// <summary>
			/// Mirror of the ascending pass: each pass carries the largest remaining value down to
			/// index i. Ties are not swapped.
			/// </summary>
			public static void BubbleSortDescending(ref int[] data)
			{
				int count=data.Length;
				int tmp;
				for(int i=0;i<count-1;i++)
				{
					for(int j=count-1;j>i;j--)
					{
						if(data[j]>data[j-1])
						{
							tmp=data[j];
							data[j]=data[j-1];
							data[j-1]=tmp;
						}
					}
				}
			}

			public static void BubbleSortDescending(ref float[] data)
			{
				int count=data.Length;
				float tmp;
				for(int i=0;i<count-1;i++)
				{
					for(int j=count-1;j>i;j--)
					{
						if(data[j]>data[j-1])
						{
							tmp=data[j];
							data[j]=data[j-1];
							data[j-1]=tmp;
						}
					}
				}
			}
			#endregion

			#region QuickSort
			/// <summary>
			/// Sorts the whole array from 0 to Length-1. For an empty array rightindex is -1 and
			/// getPivotValue returns -1, so nothing happens.
			/// </summary>
			public static void QuickSort(ref int[] data,
				SortOrder order)
			{
				if(order==SortOrder.Ascending)
				{
					QuickSortAscending(ref data,0,data.Length-1);
				}
				else
				{
					QuickSortDescending(ref data,0,data.Length-1);
				}

			}

			public static void QuickSort(ref float[] data,
				SortOrder order)
			{
				if(order==SortOrder.Ascending)
				{
					QuickSortAscending(ref data,0,data.Length-1);
				}
				else
				{
					QuickSortDescending(ref data,0,data.Length-1);
				}

			}

			/// <summary>
			/// Recursive quicksort on data[leftindex..rightindex]. The pivot is the larger of two
			/// distinct values, so partitioning leaves at least one element on each side. Both
			/// recursive ranges are therefore non-empty and shorter than the current one, and
			/// recursion ends at single elements or at ranges of equal values.
			/// </summary>
			public static void QuickSortAscending(ref int[] data,
				int leftindex,
				int rightindex)
			{
				int pivotpos,partitionpos;

				if(leftindex==rightindex)
				{
					return;
				}

				// -1 means every element in the range equals the first one, so the range is
				// already sorted.
				pivotpos=getPivotValue(ref data,leftindex,rightindex);

				if(pivotpos!=-1)
				{
					partitionpos=partitionAscending(ref data,leftindex,rightindex,data[pivotpos]);

					// Example {3,1,2}: the pivot is 3 and partitioning gives {2,1,3} with split 2.
					// Then [0..1] and [2..2] are sorted.
					QuickSortAscending(ref data,leftindex,partitionpos-1);
					QuickSortAscending(ref data,partitionpos,rightindex);
				}
			}

			public static void QuickSortAscending(ref float[] data,
				int leftindex,
				int rightindex)
			{
				int pivotpos,partitionpos;

				if(leftindex==rightindex)
				{
					return;
				}

				pivotpos=getPivotValue(ref data,leftindex,rightindex);

				if(pivotpos!=-1)
				{
					partitionpos=partitionAscending(ref data,leftindex,rightindex,data[pivotpos]);

					QuickSortAscending(ref data,leftindex,partitionpos-1);
					QuickSortAscending(ref data,partitionpos,rightindex);
				}
			}

			/// <summary>
			/// Skips the run of values equal to data[leftindex], then returns the index of
			/// whichever is larger: the first element or the first differing element. Example
			/// {4,4,7,1} returns 2, the index of 7.
			/// </summary>
			private static int getPivotValue(ref int[] data,
				int leftindex,
				int rightindex)
			{
				int currentpos;

				//先頭の要素と同じ値の間を走査
				for(currentpos=leftindex+1;
					currentpos<=rightindex&&data[leftindex]==data[currentpos];
					currentpos++)
				{
				}

				// currentpos ran past the range, so no value differs from the first.
				if(currentpos>rightindex)
				{
					//先頭の要素と等しくない要素がない
					return -1;
				}
				else if(data[leftindex]>=data[currentpos])
				{
					return leftindex;
				}
				else
				{
					return currentpos;
				}
			}

			private static int getPivotValue(ref float[] data,
				int leftindex,
				int rightindex)
			{
				int currentpos;

				//先頭の要素と同じ値の間を走査
				for(currentpos=leftindex+1;
					currentpos<=rightindex&&data[leftindex]==data[currentpos];
					currentpos++)
				{
				}

				if(currentpos>rightindex)
				{
					//先頭の要素と等しくない要素がない
					return -1;
				}
				else if(data[leftindex]>=data[currentpos])
				{
					return leftindex;
				}
				else
				{
					return currentpos;
				}
			}

			/// <summary>
			/// Hoare-style split around pivotvalue. Values below the pivot end up left of the
			/// returned index i, and values at or above it from i onward. The scans are bounded by
			/// the range ends, so they cannot leave the array.
			/// </summary>
			private static int partitionAscending(ref int[] data,
				int leftindex,
				int rightindex,
				int pivotvalue)
			{
				int i,j,k;

				i=leftindex;
				j=rightindex;

				// Each round moves i past small values and j past large ones. It then swaps a
				// misplaced pair and continues until the indices cross.
				while(i<=j)
				{
					while(i<=rightindex&&data[i]<pivotvalue)i++;
					while(j>=leftindex&&data[j]>=pivotvalue)j--;

					if(i<=j)
					{
						k=data[i];
						data[i]=data[j];
						data[j]=k;
						i++;
						j--;
					}
				}

				// i is the first index of the >= pivot part and becomes the start of the
				// right-hand recursion.
				return i;

			}

			private static int partitionAscending(ref float[] data,
				int leftindex,
				int rightindex,
				float pivotvalue)
			{
				int i,j;
				float k;

				i=leftindex;
				j=rightindex;

				while(i<=j)
				{
					while(i<=rightindex&&data[i]<pivotvalue)i++;
					while(j>=leftindex&&data[j]>=pivotvalue)j--;

					if(i<=j)
					{
						k=data[i];
						data[i]=data[j];
						data[j]=k;
						i++;
						j--;
					}
				}

				return i;
			}

			/// <summary>
			/// Same recursion as the ascending sort, but partitionDescending places values at or
			/// above the pivot first. The larger-value pivot still leaves both sides non-empty.
			/// </summary>
			public static void QuickSortDescending(ref int[] data,
				int leftindex,
				int rightindex)
			{
				int pivotpos,partitionpos;

				if(leftindex==rightindex)
				{
					return;
				}

				pivotpos=getPivotValue(ref data,leftindex,rightindex);

				if(pivotpos!=-1)
				{
					partitionpos=partitionDescending(ref data,leftindex,rightindex,data[pivotpos]);

					QuickSortDescending(ref data,leftindex,partitionpos-1);
					QuickSortDescending(ref data,partitionpos,rightindex);
				}
			}

			public static void QuickSortDescending(ref float[] data,
				int leftindex,
				int rightindex)
			{
				int pivotpos,partitionpos;

				if(leftindex==rightindex)
				{
					return;
				}

				pivotpos=getPivotValue(ref data,leftindex,rightindex);

				if(pivotpos!=-1)
				{
					partitionpos=partitionDescending(ref data,leftindex,rightindex,data[pivotpos]);

					QuickSortDescending(ref data,leftindex,partitionpos-1);
					QuickSortDescending(ref data,partitionpos,rightindex);
				}
			}

			/// <summary>
			/// Values &gt;= pivotvalue go left of the returned index and smaller ones right. This
			/// is the reverse of partitionAscending.
			/// </summary>
			private static int partitionDescending(ref int[] data,
				int leftindex,
				int rightindex,
				int pivotvalue)
			{
				int i,j,k;

				i=leftindex;
				j=rightindex;

				while(i<=j)
				{
					while(i<=rightindex&&data[i]>=pivotvalue)i++;
					while(j>=leftindex&&data[j]<pivotvalue)j--;

					if(i<=j)
					{
						k=data[i];
						data[i]=data[j];
						data[j]=k;
						i++;
						j--;
					}
				}

				return i;

			}

			private static int partitionDescending(ref float[] data,
				int leftindex,
				int rightindex,
				float pivotvalue)
			{
				int i,j;
				float k;

				i=leftindex;
				j=rightindex;

				while(i<=j)
				{
					while(i<=rightindex&&data[i]>=pivotvalue)i++;
					while(j>=leftindex&&data[j]<pivotvalue)j--;

					if(i<=j)
					{
						k=data[i];
						data[i]=data[j];
						data[j]=k;
						i++;
						j--;
					}
				}

				return i;
			}
			#endregion

		#endregion
		
		#region Normalization
		/// <summary>
		/// Linearly maps the data's own min..max onto minvalue..maxvalue, rounding each result
		/// through ArithmeticConstant.RoundOff. The array is rewritten in place.
		/// </summary>
		public static void Normalize(int[] data,int minvalue,int maxvalue)
		{		
			int maxdata,mindata;

			int count=data.Length;

			maxdata=int.MinValue;
			mindata=int.MaxValue;

			int range=maxvalue-minvalue;
			for(int i=0;i<count;i++)
			{		
				maxdata=Math.Max(data[i],maxdata);
				mindata=Math.Min(data[i],mindata);
			}
			// With every value equal there is no span to scale, so the data is left unchanged.
			if(maxdata-mindata==0) return;
			float drange=maxdata-mindata;
			for(int i=0;i<count;i++)
			{
				// Example: data {10,20,30} mapped to 0..100 gives drange 20. The value 20 becomes
				// 0 + 100*10/20 = 50, giving {0,50,100}.
				data[i]=(int)(minvalue + (int)ArithmeticConstant.RoundOff((double)((float)range*(data[i]-mindata)/drange)));
			}
		}

		public static void Normalize(short[] data,short minvalue,short maxvalue)
		{		
			short maxdata,mindata;

			int count=data.Length;

			maxdata=short.MinValue;
			mindata=short.MaxValue;

			int range=maxvalue-minvalue;
			for(int i=0;i<count;i++)
			{		
				maxdata=Math.Max(data[i],maxdata);
				mindata=Math.Min(data[i],mindata);
			}
			if(maxdata-mindata==0) return;
			float drange=maxdata-mindata;
			for(int i=0;i<count;i++)
			{
				data[i]=(short)(minvalue + ArithmeticConstant.RoundOff((double)((float)range*(data[i]-mindata)/drange)));
			}
		}

		/// <summary>
		/// Uses the caller's mindata..maxdata in place of scanning the data. Several arrays can
		/// share one scale this way, and values outside that range map beyond minvalue..maxvalue.
		/// </summary>
		public static void Normalize(short[] data,short minvalue,short maxvalue,short mindata,short maxdata)
		{		

			int count=data.Length;

			int range=maxvalue-minvalue;

			if(maxdata-mindata==0) return;
			float drange=maxdata-mindata;
			for(int i=0;i<count;i++)
			{
				data[i]=(short)(minvalue + ArithmeticConstant.RoundOff((double)((float)range*(data[i]-mindata)/drange)));
			}
		}

		/// <summary>
		/// Writes the scaled values to a new array and leaves data untouched. If all inputs are
		/// equal, normalizedata is returned filled with zeros.
		/// </summary>
		public static void Normalize(short[] data,short minvalue,short maxvalue,out short[] normalizedata)
		{		
			short maxdata,mindata;

			int count=data.Length;

			maxdata=short.MinValue;
			mindata=short.MaxValue;

			normalizedata=new short[count];

			int range=maxvalue-minvalue;
			for(int i=0;i<count;i++)
			{		
				maxdata=Math.Max(data[i],maxdata);
				mindata=Math.Min(data[i],mindata);
			}
			if(maxdata-mindata==0) return;
			float drange=maxdata-mindata;
			for(int i=0;i<count;i++)
			{
				normalizedata[i]=(short)(minvalue + ArithmeticConstant.RoundOff((double)((float)range*(data[i]-mindata)/drange)));
			}
		}

		/// <summary>
		/// Combines the caller-given source range with output to a new array. An empty source range
		/// also leaves the output at zeros.
		/// </summary>
		public static void Normalize(short[] data,short minvalue,short maxvalue,short mindata,short maxdata,out short[] normalizedata)
		{

			int count=data.Length;
			normalizedata=new short[count];

			int range=maxvalue-minvalue;

			if(maxdata-mindata==0) return;
			float drange=maxdata-mindata;
			for(int i=0;i<count;i++)
			{
				normalizedata[i]=(short)(minvalue + ArithmeticConstant.RoundOff((double)((float)range*(data[i]-mindata)/drange)));
			}
		}

		/// <summary>
		/// Two-dimensional form: scans both dimensions for the range, then rescales every cell in
		/// place.
		/// </summary>
		public static void Normalize(int[,] data,short minvalue,short maxvalue)
		{		
			int maxdata,mindata;

			maxdata=int.MinValue;
			mindata=int.MaxValue;

			int width,hight,range;

			range=maxvalue-minvalue;
			width=data.GetLength(0);
			hight=data.GetLength(1);
			for(int x=0;x<width;x++)
			{		
				for(int y=0;y<hight;y++)
				{
					maxdata=Math.Max(data[x,y],maxdata);
					mindata=Math.Min(data[x,y],mindata);
				}
			}
			if(maxdata-mindata==0) return;
			float drange=maxdata-mindata;
			for(int x=0;x<width;x++)
			{
				for(int y=0;y<hight;y++)
				{
					data[x,y]=(short)(minvalue + ArithmeticConstant.RoundOff((double)((float)range*(data[x,y]-mindata)/drange)));
				}
			}
		}


		#endregion

		#region ImageData Statistical Mode-value
		/// <summary>
		/// Finds every index whose count equals the largest count in the histogram. A new strictly
		/// larger count discards the indices saved so far, and ties are appended in index order.
		/// Example {2,5,5,1}: Count is 5 and Value is [1,2].
		/// </summary>
		public static void GetModeValue(int[] histogram,out Mode modeValue)
		{
			long maxcount=long.MinValue;
			long temp=long.MinValue;
			ArrayList savevalue=new ArrayList();
			modeValue.Value=new ArrayList();

			for(int i=0;i<histogram.Length;i++)
			{
				temp=Math.Max(maxcount,histogram[i]);
				if(temp==histogram[i])//Countの値が最高値かどうか
				{
					if(maxcount!=histogram[i])//最高値が一つ前と違ったら、一つ前のModeValueを削除
					{
						savevalue.Clear();
						savevalue.Add(i);
					}
					else savevalue.Add(i);//あったのでModeValueにValueを足す
					maxcount=temp;
				}
			}
			// temp holds the last maximum computed, which equals the highest count. For an empty
			// histogram it stays long.MinValue and Value stays empty.
			modeValue.Count=temp;//値の出現回数
			for(int i=0;i<savevalue.Count;i++)
			{
				modeValue.Value.Add(savevalue[i]);
			}
		}
		#endregion

		#region ImageData Statistical Data
		/// <summary>
		/// Treats each index i as a value occurring histogram[i] times. Sums are kept in ulong so
		/// large images do not overflow the weighted total. An all-zero histogram returns 0 for all
		/// three results.
		/// </summary>
		public static void GetStatisticalValue(int[] histogram,out float average,out float dispersion,out float SD)
		{
			ulong sum=0,count=0;
			double temp=0;
			for(int i=0;i<histogram.Length;i++)
			{
				sum+=(ulong)i*(ulong)histogram[i];//各値ヒストグラムの合計
				count+=(ulong)histogram[i];//全ピクセル数
			}

			if(count==0)
			{
				average=dispersion=SD=0.0f;
				return;
			}

			//平均値
			average=(float)((double)sum/count);

			//分散
			for(int i=0;i<histogram.Length;i++)
			{
				temp+=histogram[i]*(i-average)*(i-average);
			}
			// Divides by count-1, giving the sample variance rather than the population variance.
			dispersion=(float)(temp/(count-1));

			//標準偏差
			SD=(float)Math.Sqrt(dispersion);
		}

		/// <summary>
		/// histogram[v-min] counts the values v of data, so it has max-min+1 bins. Values outside
		/// min..max are not counted.
		/// </summary>
		public static void CalculateFrequency(short[] data,int min,int max,out int[] histogram)
		{
			histogram=new int[max-min+1];
			for(int i=0;i<data.Length;i++)
			{
				if(data[i]>=min&&data[i]<=max)
				{
					histogram[data[i]-min]++;
				}
			}
		}

		/// <summary>
		/// Counts data[0..count) into the given histogram, which is cleared first and indexed by
		/// the value itself. Values beyond its bins are not counted.
		/// </summary>
		public static void CalculateFrequency(int count,short[] data,int[] histogram)
		{
			Array.Clear(histogram,0,histogram.Length);
			for(int i=0;i<count;i++)
			{
				if(data[i]>=0&&data[i]<histogram.Length)
				{
					histogram[data[i]]++;
				}
			}
		}
		#endregion

		#region Calculate threshold
		///<summary>
		///大津の判別分析法を改善したアルゴリズムで、ヒストグラムによる２値化の閾値を計算
		///</summary>
		public static bool CalculateThresholdByClassVariance(ref int[] histogram,
			ref int minindex,
			ref int maxindex,
			out int threshold)
		{
			// Narrows the range to the occupied bins, then tries every split j strictly inside it.
			// Each split is scored by between-class variance divided by within-class variance, and
			// the best-scoring j is kept.
			bool istrue=false;
			int tempindex=0,saveindex=0,count=0;
			float a0=0;
			float a_count=0;
			float var=0;

			//平滑化
			FilterAnalysisLibrary.FilterGaussian(histogram,2);

			// int.MinValue marks that no split has been scored yet.
			threshold=int.MinValue;

			// tempindex records the first nonzero bin and saveindex the last nonzero bin after it.
			// a_count totals the frequencies and count counts the occupied bins.
			for(int i=minindex;i<=maxindex;i++)
			{
				int frequency=histogram[i];
				if(frequency!=0)
				{
					if(!istrue)
					{
						tempindex=i;
						istrue=true;
					}
					else
					{
						saveindex=i;
					}
					a_count+=frequency;
					count++;
				}
			}
			// The narrowed bounds go back to the caller through ref. With only one occupied bin,
			// saveindex is never set and maxindex becomes 0.
			minindex=tempindex;
			maxindex=saveindex;
			// No occupied bin in the range, so there is nothing to threshold.
			if(count==0)
			{
				return false;
			}

			// a0 is the overall mean value, weighted by frequency.
			for(int i=minindex;i<=maxindex;i++)
			{
				a0+=(float)i*histogram[i];
			}
			a0/=a_count;

			// Class 1 is minindex..j and class 2 is j+1..maxindex. a1 and a2 are the class means,
			// and a3 and a4 are the class variances.
			for(int j=minindex+1;j<maxindex;j++)
			{
				int b_count_tmp=0;
				int a_count_tmp=0;
				float a1_tmp=0;
				float a2_tmp=0;
				float a3_tmp=0;
				float a4_tmp=0;
				float b_v1,a_v1,a_v;

				for(int i=minindex;i<=j;i++)
				{
					a1_tmp+=(float)i*histogram[i];
					b_count_tmp+=histogram[i];
				}
				a1_tmp=(b_count_tmp==0 ? 0 : a1_tmp/b_count_tmp);

				for(int i=j+1;i<=maxindex;i++)
				{
					a2_tmp+=(float)i*histogram[i];
					a_count_tmp+=histogram[i];
				}
				a2_tmp=(a_count_tmp==0 ? 0 : a2_tmp/a_count_tmp);

				for(int i=minindex;i<=j;i++)
				{
					a3_tmp+=histogram[i]*(i-a1_tmp)*(i-a1_tmp);
				}
				a3_tmp=(b_count_tmp==0 ? 0 : a3_tmp/b_count_tmp);

				for(int i=j+1;i<=maxindex;i++)
				{
					a4_tmp+=histogram[i]*(i-a2_tmp)*(i-a2_tmp);
				}
				a4_tmp=(b_count_tmp==0 ? 0 : a4_tmp/a_count_tmp);

				// Between-class variance is the frequency-weighted squared distance of each class
				// mean from a0, divided by the total frequency.
				b_v1=b_count_tmp*(a1_tmp-a0)*(a1_tmp-a0)+a_count_tmp*(a2_tmp-a0)*(a2_tmp-a0);
				if(b_count_tmp+a_count_tmp!=0)
				{
					b_v1/=(b_count_tmp+a_count_tmp);
					a_v1=b_count_tmp*a3_tmp+a_count_tmp*a4_tmp;
					if(b_count_tmp+a_count_tmp!=0)
					{
						a_v1/=(b_count_tmp+a_count_tmp);
						// A within-class variance near zero is skipped so the ratio is not divided
						// by zero.
						if(a_v1>0.0000001)
						{
							a_v=b_v1/a_v1;
							if(var<a_v)
							{
								var=a_v;
								threshold=j;
							}
						}
					}
				}
			}
			// true only says the range held data. threshold stays int.MinValue if no split scored
			// above 0.
			return true;
		}
		#endregion

		#region Get Max/Min Value
		/// <summary>
		/// Scans the Width*Height pixels through the linear indexer. With no pixels, min stays
		/// float.MaxValue and max stays float.MinValue.
		/// </summary>
		public static void GetMaxMinValue(D2ImageDataF data,
			out float minvalue,
			out float maxvalue)
		{
			float tmp;
			int imagesize=data.DataSize.Width*data.DataSize.Height;
			minvalue=float.MaxValue;
			maxvalue=float.MinValue;
			for(int i=0;i<imagesize;i++)
			{
				tmp=data[i];
				maxvalue=Math.Max(tmp,maxvalue);
				minvalue=Math.Min(tmp,minvalue);
			}
		}

		public static void GetMaxMinValue(D2ImageData data,
			out short minvalue,
			out short maxvalue)
		{
			short tmp;
			int imagesize=data.DataSize.Width*data.DataSize.Height;
			minvalue=short.MaxValue;
			maxvalue=short.MinValue;
			for(int i=0;i<imagesize;i++)
			{
				tmp=data[i];
				maxvalue=Math.Max(tmp,maxvalue);
				minvalue=Math.Min(tmp,minvalue);
			}
		}

		public static void GetMaxMinValue(short[] data,
			out short minvalue,
			out short maxvalue)
			{		
				int imagesize=data.Length;
				minvalue=short.MaxValue;
				maxvalue=short.MinValue;
				for(int i=0;i<imagesize;i++)
				{
					maxvalue=Math.Max(data[i],maxvalue);
					minvalue=Math.Min(data[i],minvalue);
				}
			}

		public static void GetMaxMinValue(float[] data,
			out float minvalue,
			out float maxvalue)
		{		
			int imagesize=data.Length;
			float tmp;
			minvalue=float.MaxValue;
			maxvalue=float.MinValue;
			for(int i=0;i<imagesize;i++)
			{
				tmp=data[i];
				maxvalue=Math.Max(tmp,maxvalue);
				minvalue=Math.Min(tmp,minvalue);
			}
		}

		#endregion

		#region Gradient Caluculation
		/// <summary>
		/// Perform the Roberts cross algorithm.
		/// </summary>
		/// <param name="data">Input image</param>
		/// <param name="width">Width of the image</param>
		/// <param name="hight">Hight of the image</param>
		public static void CalculateGradient(short[] data,
			int width,
			int hight,
			out float min,
			out float max,
			out float[] gradient)
		{
			int i,j;
			// Rebuilds the row-major buffer, pixel x + y*width, as a [x,y] array for the
			// two-dimensional core.
			short[,] temp=new short[width,hight];

			for(i=0;i<width;i++)
			{
				for(j=0;j<hight;j++)
				{
					temp[i,j]=data[i+j*width];
				}
			}

			CalculateGradient(temp,width,hight,out min,out max,out gradient);

		}

		public static void CalculateGradient(short[] data,
			int width,
			int hight,
			out float min,
			out float max,
			out float[] gradient,
			int radius)
		{
			int i,j;
			short[,] temp=new short[width,hight];

			for(i=0;i<width;i++)
			{
				for(j=0;j<hight;j++)
				{
					temp[i,j]=data[i+j*width];
				}
			}

			CalculateGradient(temp,width,hight,out min,out max,out gradient,radius);

		}

		public static void CalculateGradient(short[,] data,
			int width,
			int hight,
			out float min,
			out float max,
			out float[] gradient)
		{
			// Radius 1000 compares against twice the distance, so every pixel within 500 of the
			// centre passes the mask.
			CalculateGradient(data,width,hight,out min,out max,out gradient,1000);
		}

		/// <summary>
		/// Roberts cross: pixel (x,y) takes the length of the two diagonal differences of its 2x2
		/// block to the lower right. gradient is row-major, x + y*width, and min and max are its
		/// range. The last row and column stay 0, and so do blocks that reach outside the disk of
		/// the short[,] filters (twice the distance from the centre compared with radius).
		/// </summary>
		public static void CalculateGradient(short[,] data,
			int width,
			int hight,
			out float min,
			out float max,
			out float[] gradient,
			int radius)
		{
			int i,j;
			float r,d1,d2;
			byte[,] m=new byte[width,hight];
			PointF cr=new PointF((width-1)/2F,(hight-1)/2F);
			for(i=0;i<width;i++)
			{
				for(j=0;j<hight;j++)
				{
					// Example: in a 5x5 image the centre is (2,2). Pixel (0,0) gives r = 2*sqrt(8)
					// ≈ 5.66, so it is excluded when radius is 5.
					r=(float)Math.Sqrt((i-cr.X)*(i-cr.X)+(j-cr.Y)*(j-cr.Y))*2;
					if(r>radius)
					{
						m[i,j]=0;
					}
					else
					{
						m[i,j]=1;
					}
				}
			}

			gradient=new float[width*hight];
			for(i=0;i<width-1;i++)
			{
				for(j=0;j<hight-1;j++)
				{
					// A gradient is computed only when all four pixels of the 2x2 block lie inside
					// the mask.
					if(m[i,j]*m[i+1,j]*m[i,j+1]*m[i+1,j+1]!=0)
					{
						d1=data[i,j]-data[i+1,j+1];
						d2=data[i+1,j]-data[i,j+1];
						gradient[i+j*width]=(float)Math.Sqrt(d1*d1+d2*d2);
					}
				}
			}
			// The range covers the whole gradient array, including the cells left at 0.
			GetMaxMinValue(gradient,out min,out max);
		}

		/// <summary>
		/// Marks with 1 the values above a cut placed ratio percent of the way from min to max.
		/// Example: min 0, max 200 and ratio 25 give a cut of 50. An out-of-range ratio or an empty
		/// range returns all zeros.
		/// </summary>
		public static void GetHighGradient(float[] gradient,
			float min,
			float max,
			float ratio,
			out byte[] result)
		{
			result=new byte[gradient.Length];
			if(ratio<=0.0F||ratio>=100.0F)
			{
				return;
			}
			if(max<=min)
			{
				return;
			}
			float threshold=(max-min)*ratio/100.0F+min;
			for(int i=0;i<gradient.Length;i++)
			{
				if(gradient[i]<=threshold)
				{
					result[i]=0;
				}
				else
				{
					result[i]=1;
				}
			}
		}

		/// <summary>
		/// Band form: marks with 1 only the values strictly between the ratio1 and ratio2 cuts.
		/// Invalid ratios, an empty range or ratio1 &gt;= ratio2 leave the result all zeros.
		/// </summary>
		public static void GetHighGradient(float[] gradient,
			float min,
			float max,
			float ratio1,
			float ratio2,
			out byte[] result)
		{
			result=new byte[gradient.Length];
			if(ratio1<=0.0F||ratio1>=100.0F)
			{
				return;
			}
			if(ratio2<=0.0F||ratio2>=100.0F)
			{
				return;
			}
			if(max<=min)
			{
				return;
			}
			if(ratio1>=ratio2)
			{
				return;
			}
			float threshold1=(max-min)*ratio1/100.0F+min;
			float threshold2=(max-min)*ratio2/100.0F+min;
			for(int i=0;i<gradient.Length;i++)
			{
				if(gradient[i]<=threshold1||gradient[i]>=threshold2)
				{
					result[i]=0;
				}
				else
				{
					result[i]=1;
				}
			}
		}
		#endregion

		#region Calculate Cross Correlation
		/// <summary>
		/// For each pixel whose (2N+1)-square window lies fully inside image 1, correlates that
		/// window with the same-sized window of image 2 shifted by (dx,dy), for every shift in
		/// -N..N. Images of different size return null. The work grows with width*height*(2N+1)^4.
		/// </summary>
		public static void CalculateCorrelation(D2ImageData data1_in,
			D2ImageData data2_in,
			out D2ImageDataF[] data_out,
			int N)
		{
			int i,j;
			int k,l;
			int m,n,dx,dy;
			int x,y;
			float ave1,ave2;
			float temp1,temp2;
			float sqare1,sqare2;
			float correlation,temp;

			int width,hight;
			width=data1_in.DataSize.Width;
			hight=data1_in.DataSize.Height;
			if(data2_in.DataSize.Width!=width||data2_in.DataSize.Height!=hight)
			{
				data_out=null;
				return;
			}

			// One output image per shift. For example N=1 gives 9 images, and shift (0,0) is image
			// 4.
			int size=(N*2+1);
			data_out=new D2ImageDataF[size*size];
			for(m=0;m<(size*size);m++)
			{
				data_out[m]=new Analysis.Library.D2ImageDataF(new System.Drawing.Size(width,hight));
			}

			float[] avearrey1=new float[width*hight];
			float[] avearrey2=new float[width*hight];
			// Local means are taken over the part of each window inside the image. Correlations
			// stay 0 for pixels within N of a border.
			for(i=0;i<width;i++)
			{
				for(j=0;j<hight;j++)
				{
					temp1=0;
					temp2=0;
					int cnt=0;
					for(k=-N;k<=N;k++)
					{
						for(l=-N;l<=N;l++)
						{
							if(i+k<0||i+k>=width||j+l<0||j+l>=hight)
							{
								continue;
							}
							temp1+=data1_in[(i+k)+(j+l)*width];
							temp2+=data2_in[(i+k)+(j+l)*width];
							cnt++;
						}
					}
					avearrey1[i+j*width]=temp1/cnt;
					avearrey2[i+j*width]=temp2/cnt;
				}
			}
			
			// x and y stay N away from each border, so image 1's window and the centre of the
			// shifted window always fall inside the image.
			for(x=N;x<width-N;x++)
			{
				for(y=N;y<hight-N;y++)
				{
					ave1=avearrey1[x+y*width];
					for(dx=-N;dx<=N;dx++)
					{
						for(dy=-N;dy<=N;dy++)
						{

							sqare1=0;
							sqare2=0;
							correlation=0;
							// Image 2's mean is taken at the shifted centre, not at (x,y).
							ave2=avearrey2[x+dx+(y+dy)*width];
							for(i=-N;i<=N;i++)
							{
								for(j=-N;j<=N;j++)
								{
									// Only image 2's shifted coordinates can leave the image here,
									// and those terms are skipped.
									if(x+dx+i<0
										||x+dx+i>=width
										||y+dy+j<0
										||y+dy+j>=hight)
									{
										continue;
									}
									temp1=data1_in[(x+i)+(y+j)*width]-ave1;
									temp2=data2_in[(x+dx+i)+(y+dy+j)*width]-ave2;
									sqare1+=temp1*temp1;
									sqare2+=temp2*temp2;
									correlation+=temp1*temp2;
								}
							}
							sqare1=(float)Math.Sqrt(sqare1);
							sqare2=(float)Math.Sqrt(sqare2);
							// Normalised by the product of both window norms, which puts the
							// result in -1..1. A flat window has no norm and keeps 0.
							if(sqare1*sqare2!=0)
							{
								correlation/=(sqare1*sqare2);
							}
							// Output index (dx+N)+(dy+N)*size; the pixel index is x+y*width.
							data_out[(dx+N)+(dy+N)*size][x+y*width]=correlation;
						}
					}
				}
			}		
		}
		#endregion

		#region Make Seed
		/// <summary>
		/// Grows particles from the point list. Each particle starts at one point and repeatedly
		/// absorbs its nearest points while the intensity-weighted spread stays roughly isotropic.
		/// Moments are kept per particle as: [0] total intensity, [1..3] first moments, [4..6]
		/// second moments, [7..9] cross moments, [10] point count. When a particle can grow no
		/// more, the nearest remaining point seeds the next one. The method ends when fewer than 8
		/// points remain or the cubic has no three real roots.
		/// </summary>
		public static void EstimateSeedPoints(D3ImageData image,
			out double[,] moment,
			out CoordinateF[] centers,
			ref Coordinate[] points,
			float ratio)
		{
			int width=image.ImageSize.Width;
			int hight=image.ImageSize.Height;//未使用変数
			// particlenumber grows as new particles are seeded, which extends the outer loop.
			int particlenumber=1;
			const int moment_number=11;
			int pointnumber=points.Length;
			int particle_min_number=8;

			//初期化
			centers=new CoordinateF[1];
			// The first particle starts at points[0], with all moments zero.
			centers[0]=points[0].ToSingle();
			moment=new double[1,moment_number];
			for(int i=0;i<moment_number;i++)
			{
				moment[0,i]=0;
			}

			double[,] moment_tmp;
			CoordinateF[] centers_tmp;
			ArrayList revised_point=new ArrayList();
			revised_point.AddRange(points);
			Coordinate[] pointarray=new Coordinate[particle_min_number];
			double[] momenttmp=new double[moment_number];

			double a,b,c;
			float a1=0,a2=0,a3=0;

			// i always works on the newest particle. An accepted growth step decrements i, so the
			// same particle is tried again.
			for(int i=0;i<particlenumber;i++)
			{
				CoordinateF diff;
				short intensity;
				//全ての点の近傍８個以内の粒子数が最小値を下回ったら終了
				if(revised_point.Count<particle_min_number)
				{
					return;
				}

				// Tries absorbing the 8 nearest points first, then 7, and so on down to 1, taking
				// the largest group that passes the shape test.
				for(int j=0;j<particle_min_number;j++)
				{
					//近傍８個以内の近傍粒子番号を取得
					revised_point.Sort(new SortPoints(centers[i]));//粒子を距離順にソート
					for(int k=0;k<particle_min_number-j;k++)
					{
						pointarray[k]=(Coordinate)revised_point[k];
					}

					// Starts from the particle's stored moments, so a rejected trial leaves them
					// unchanged.
					for(int k=0;k<moment_number;k++)
					{
						momenttmp[k]=moment[i,k];
					}
					//８個以内の粒子のモーメントを計算
					for(int k=0;k<particle_min_number-j;k++)
					{
						// Offsets are measured from the particle's current centre and weighted by
						// the voxel intensity at the point.
						diff=pointarray[k].ToSingle()-centers[i];
						intensity=image[pointarray[k].Z][pointarray[k].X+pointarray[k].Y*width];
						momenttmp[0]+=intensity;
						momenttmp[10]+=1;
						momenttmp[1]+=diff.X*intensity;
						momenttmp[2]+=diff.Y*intensity;
						momenttmp[3]+=diff.Z*intensity;
						momenttmp[4]+=diff.X*diff.X*intensity;
						momenttmp[5]+=diff.Y*diff.Y*intensity;
						momenttmp[6]+=diff.Z*diff.Z*intensity;
						momenttmp[7]+=diff.X*diff.Y*intensity;
						momenttmp[8]+=diff.Y*diff.Z*intensity;
						momenttmp[9]+=diff.Z*diff.X*intensity;
					}
					// temp is the weighted centroid offset from the current centre.
					CoordinateF temp=new CoordinateF((float)(momenttmp[1]/momenttmp[0]),(float)(momenttmp[2]/momenttmp[0]),(float)(momenttmp[3]/momenttmp[0]));
					// Shifts the moments to the new centroid by the parallel-axis rule. The first
					// moments become zero, and the second and cross moments become central
					// moments.
					momenttmp[1]=momenttmp[1]-temp.X*momenttmp[0];
					momenttmp[2]=momenttmp[2]-temp.Y*momenttmp[0];
					momenttmp[3]=momenttmp[3]-temp.Z*momenttmp[0];
					momenttmp[4]=momenttmp[4]-temp.X*temp.X*momenttmp[0];
					momenttmp[5]=momenttmp[5]-temp.Y*temp.Y*momenttmp[0];
					momenttmp[6]=momenttmp[6]-temp.Z*temp.Z*momenttmp[0];
					momenttmp[7]=momenttmp[7]-temp.X*temp.Y*momenttmp[0];
					momenttmp[8]=momenttmp[8]-temp.Y*temp.Z*momenttmp[0];
					momenttmp[9]=momenttmp[9]-temp.Z*temp.X*momenttmp[0];
					// a, b and c are the coefficients of λ³+aλ²+bλ+c for the 3x3 central-moment
					// matrix. a is minus the trace, b is the sum of the principal 2x2 minors, and
					// c is minus the determinant.
					a=-(momenttmp[4]+momenttmp[5]+momenttmp[6]);
					b=-(momenttmp[7]*momenttmp[7]+momenttmp[8]*momenttmp[8]+momenttmp[9]*momenttmp[9]-momenttmp[4]*momenttmp[5]-momenttmp[5]*momenttmp[6]-momenttmp[6]*momenttmp[4]);
					c=-(momenttmp[4]*momenttmp[5]*momenttmp[6]+2*momenttmp[7]*momenttmp[8]*momenttmp[9]-momenttmp[4]*momenttmp[8]*momenttmp[8]-momenttmp[5]*momenttmp[9]*momenttmp[9]-momenttmp[6]*momenttmp[7]*momenttmp[7]);
					double A,B,phi;
					// Depressed-cubic terms for the trigonometric solution: A is -p/3 and B is
					// q/2.
					A=-(b-a*a/3)/3;
					B=(c+2*a*a*a/27-a*b/3)/2;
					if(A*A*A<B*B) return;//角度が180°を越す
					// A^(3/2), then its cube root sqrt(A), feed the three trigonometric roots -a/3
					// + 2·sqrt(A)·cos(phi + 2πk/3), written out with cos and sin.
					A=Math.Pow(A,3.0/2.0);
					phi=Math.Acos(-B/A)/3;
					A=Math.Pow(A,1.0/3.0);
					a1=(float)(-a/3+A*Math.Cos(phi)*2);
					a2=(float)(-a/3+A*(-Math.Cos(phi)-Math.Sqrt(3)*Math.Sin(phi)));
					a3=(float)(-a/3+A*(-Math.Cos(phi)+Math.Sqrt(3)*Math.Sin(phi)));

					// All eigenvalues must be positive. Their square roots give the spreads along
					// the three principal axes.
					if(a1>0&&a2>0&&a3>0)
					{
						a1=(float)Math.Sqrt(a1);
						a2=(float)Math.Sqrt(a2);
						a3=(float)Math.Sqrt(a3);
  						// Each pair of axis spreads must differ by less than a factor of ratio.
  						// Example: with ratio 2, spreads 3, 2 and 1.6 give ratios 1.5, 1.25 and
  						// 0.53, which all pass.
  						if(a1/a2 < ratio && a1/a2 > 1/ratio&&
							a2/a3 < ratio && a2/a3 > 1/ratio&&
							a3/a1 < ratio && a3/a1 > 1/ratio)
						{
							// Accepted: the absorbed points leave the pool, the centre moves to
							// the centroid, and the central moments are stored.
							revised_point.RemoveRange(0,particle_min_number-j);
							centers[i]=centers[i]+temp;
							for(int k=0;k<moment_number;k++)
							{
								moment[i,k]=momenttmp[k];
							}
							// Together with the loop's i++, this repeats growth on the same
							// particle with the updated centre.
							i--;
							break;
						}
					}
				}
				// No group of 1 to 8 points passed, so a new particle is started.
				if(i==particlenumber-1)
				{
					moment_tmp=new double[particlenumber+1,moment_number];
					for(int count=0;count<particlenumber;count++)
					{
						for(int count2=0;count2<moment_number;count2++)
						{
							moment_tmp[count,count2]=moment[count,count2];
						}
					}
					// The new particle's moments describe a single point: its intensity as mass,
					// count 1, and zero spread.
					moment_tmp[particlenumber,0]=image[((Coordinate)revised_point[0]).Z][((Coordinate)revised_point[0]).X+((Coordinate)revised_point[0]).Y*width];
					for(int k=1;k<moment_number-1;k++)
					{
						moment_tmp[particlenumber,k]=0;
					}
					moment_tmp[particlenumber,10]=1;
					moment=new double[particlenumber+1,moment_number];
					for(int k=0;k<particlenumber+1;k++)
					{
						for(int l=0;l<moment_number;l++)
						{
							moment[k,l]=moment_tmp[k,l];
						}
					}

					centers_tmp=new CoordinateF[particlenumber+1];
					centers.CopyTo(centers_tmp,0);
					centers_tmp[particlenumber]=((Coordinate)revised_point[0]).ToSingle();
					centers=new CoordinateF[particlenumber+1];
					centers_tmp.CopyTo(centers,0);

					// revised_point[0] is the point nearest the last particle's centre from the
					// final sort. It becomes the new centre and leaves the pool.
					revised_point.RemoveAt(0);
					particlenumber++;
				}
			}
			return;
		}
		#endregion
	}
}
