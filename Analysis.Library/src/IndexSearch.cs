/*
 * Builds a two-way lookup between element numbers and positions on a line of number elements
 * spaced interval apart and centred near zero. Positions are stored as integers scaled by
 * Accuracy. The constructor sizes both tables and fills them through computeIndex. After that,
 * Number maps a physical position to the element whose interval contains it, and Position maps an
 * element back to the start of its interval.
 */
using System;
namespace Analysis.Library
{
	/// <summary>
	/// IndexSearch の概要の説明です。
	/// </summary>
	public class IndexSearch
	{
		private const int AccuracyStep = 1;	//加算の値
		/// <summary>
		/// Scale factor: a physical position p is held as about p*Accuracy, so each whole unit is
		/// split into Accuracy slots.
		/// </summary>
		private readonly int Accuracy;
		private int number;
		/// <summary>
		/// Count of whole-unit rows in numberSearch; each row has 2*Accuracy slots so negative and
		/// positive remainders both fit.
		/// </summary>
		private int range;
		private double interval;
		private int[] positionSearch;
		private int[] numberSearch;

		public IndexSearch(int number, double interval, int accuracy)
		{
			this.Accuracy = accuracy;
			this.number = number;
			this.interval = interval;

			// Example: number 4, interval 2.5 and accuracy 10 give range 11, a 220-slot
			// numberSearch and positionSearch {-50,-25,0,25,50}.
			range = (int)( this.interval * this.number ) + 1;

			numberSearch = new int[range * Accuracy * 2];
			positionSearch = new int[this.number + 1];

			computeIndex();
		}

		public int Range
		{
			get
			{
				return range;
			}
		}

		public int MaxPosition
		{
			get
			{
				// Start of the last element's interval in whole units, truncated by integer
				// division; in the example 25/10 gives 2.
				return positionSearch[number - 1] / Accuracy;
			}
		}

		public int MinPosition
		{
			get
			{
				return positionSearch[0] / Accuracy;
			}
		}

		public int[] PositionSearch
		{
			get
			{
				return positionSearch;
			}
		}

		public int[] NumberSearch
		{
			get
			{
				return numberSearch;
			}
		}

		public int Number( float position )
		{
			int intpart;				//整数部
			int floatpart;				//少数部
			int gamma;
			int result;

			gamma = range / 2;

			intpart = (int)position;				//小数点以下切り捨て
			// floatpart falls in 0..2*Accuracy-1, with Accuracy as the zero column. For example,
			// -2.5 gives intpart -2, floatpart 5 and slot (5-2)*20+5 = 65, which holds element 1.
			floatpart = Accuracy + (int)( Accuracy * ( position - intpart ) );

			// Slots never written by computeIndex hold -1; a position far enough outside about
			// range/2 units indexes outside the array and throws.
			result = numberSearch[(gamma + intpart) * Accuracy * 2 + floatpart];

			return result;
		}

		public float Position( int number )
		{
			float result;

			// In the example, Position(1) gives -25/10 = -2.5.
			result = (float)positionSearch[number] / (float)Accuracy;

			return result;
		}

		public void computeIndex()
		{
			int value;
			int tmp;
			int position;
			int index;
			int datapoint;

			//初期化
			positionSearch[0] = -(int)( interval * Accuracy * number / 2 );
			for ( value = 1; value <= number; value++ )
			{
				// Each step adds the truncated scaled spacing, so rounding loss adds up from
				// element to element.
				positionSearch[value] = positionSearch[value - 1] + (int)( interval * Accuracy );
			}

			for ( value = 0; value < range; value++ )
			{
				for ( index = 0; index < Accuracy * 2; index++ )
				{
					datapoint = value * Accuracy * 2 + index;
					numberSearch[datapoint] = -1;
				}
			}

			//最小値をポインタのデザインポイントにする
			tmp = range / 2;

			for ( value = 0; value < number; value++ )			//範囲内
			{
				// Every scaled position between the outer bounds is tested against each element's
				// half-open interval [start, next start), so each position gets one element.
				for ( position = positionSearch[0]; position < positionSearch[number]; position++ )
				{
					if ( positionSearch[value] <= position && position < positionSearch[value + 1] )
					{
						//位置を小数点以下切り捨てて整数に(物理量 → 整数)
						int row = position / Accuracy;
						// C# division and remainder truncate toward zero, and adding Accuracy
						// keeps col positive: -23 gives row -2 and col 7.
						int col = Accuracy + (position % Accuracy);
						//整数の値を、deformedpointからの距離を参照する配列の
						//添字入れる
						datapoint = (tmp + row) * Accuracy * 2 + col;
						numberSearch[datapoint] = value;
					}
				}
			}

			//範囲外は、最大値をポインタのデザインポイントにする
			tmp = positionSearch[number] / Accuracy;

			for ( value = 0; value < Accuracy; value++ )
			{
				// The top bound lies outside every half-open interval, so the slots from it up to
				// the next whole unit are set to the last element; in the example these are slots
				// 210 to 219.
				datapoint = ( tmp + range / 2 ) * Accuracy * 2 + Accuracy + value;
				numberSearch[datapoint] = number - 1;
			}

			return;
		}
	}
}
