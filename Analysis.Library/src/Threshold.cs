/*
 * Keeps a brightness range [lower, upper] inside [minValue, maxValue] in step with a window level
 * and width. Setting the level or width clamps it and recomputes the bounds as level ± width/2,
 * cut to the value range. `Refresh(short, short)` works the other way: it sets the bounds and
 * derives the level and width. Only the level, width, max and min are written to XML, so reading
 * or cloning recomputes the bounds.
 */
using System;
using System.Xml;

namespace Analysis.Library
{
	public class Threshold : System.ICloneable, IXML_IO
	{
		#region constant XML

		private const string XMLElement_Threshold = "Threshold";
		private const string XMLLocalName_WindowLevel = "WindowLevel";
		private const string XMLLocalName_WindowWidth = "WindowWidth";
		private const string XMLLocalName_MaxValue = "MaxValue";
		private const string XMLLocalName_MinValue = "MinValue";
		#endregion

		#region member
		//計算で求めるしきい値
		private short upper;
		private short lower;

		//持ってれば情報
		private int windowLevel;
		private int windowWidth;
		private short maxValue;
		private short minValue;
		#endregion

		#region constructor
		public Threshold(short max, short min)
		{
			this.maxValue = max;
			this.minValue = min;
			// Centres the window over the full range: max 100 and min 0 give width 101, level 50,
			// bounds 0..100.
			this.Initialize();
		}
		public Threshold(short max, short min, int wl, int ww)
		{
			this.windowLevel = wl;
			this.windowWidth = ww;
			this.maxValue = max;
			this.minValue = min;
			// The level and width are stored unclamped; only the resulting bounds are cut to [min,
			// max].
			this.calculateThreshold();
		}
		/// <summary>
		/// A binarization threshold: the range runs from threshold up to max.
		/// </summary>
		public Threshold(short max, short min, short threshold) : this(max, min)
		{
			// Both arguments are short, so this resolves to `Refresh(short, short)`. For example,
			// max 255 and threshold 100 give bounds 100..255, width 156 and level 178.
			this.Refresh(threshold, max);
		}
		public Threshold()
		{
			this.windowLevel = 0;
			// A width of 1 with every other value at 0 leaves bounds 0..0, so `Contains` holds
			// only for 0.
			this.windowWidth = 1;
			this.maxValue = 0;
			this.minValue = 0;
			this.upper = 0;
			this.lower = 0;
		}
		#endregion

		#region property
		/// <summary>
		///    つレベルを格納、取得します。
		/// </summary>
		public int WindowLevel
		{
			get{  return windowLevel;}
			set
			{
				windowLevel = value;
				// Clamps the level to [min, max] before recomputing the bounds.
				if(windowLevel < minValue)
				{
					windowLevel = minValue;
				}
				else if(windowLevel > maxValue)
				{
					windowLevel = maxValue;
				}
				this.calculateThreshold();
			}
		}

		/// <summary>
		///    つ幅を格納、取得します。
		/// </summary>
		public int WindowWidth
		{
			get{  return windowWidth;}
			set
			{
				windowWidth = value;
				// For example, min -1024 and max 3071 give a range of 4096; the width is kept
				// within 1..4096.
				int dynamicrange = maxValue - minValue + 1;
				if(windowWidth < 1 )
				{
					windowWidth = 1;
				}
				else if(windowWidth > dynamicrange)
				{
					windowWidth = dynamicrange;
				}
				this.calculateThreshold();
			}
		}

		/// <summary>
		///    しきい値の最小値を取得します。
		/// </summary>
		public short Lower
		{
			get{ return lower;} 
		}

		/// <summary>
		///    しきい値の最大値を取得します。
		/// </summary>
		public short Upper
		{
			get{ return upper;} 
		}

		/// <summary>
		///    画像の最大輝度値を取得します。
		/// </summary>
		public short MaxValue
		{
			get{return maxValue;}
		}

		/// <summary>
		///    画像の最小輝度値を取得します。
		/// </summary>
		public short MinValue
		{
			get{return minValue;}
		}
		#endregion

		#region Overload
		/// <summary>
		///    しきい値の最大値と最小値を文字列で表したものを返します。
		/// </summary>
		public override string ToString()
		{
			return "Upper = " + upper.ToString() + " Lower = " + lower.ToString();
		}
		#endregion

		#region IXML_IO メンバ
		/// <summary>
		///    XMLドキュメントからプロパティの値を読み込みます。
		/// </summary>
		public void ReadXML( XmlTextReader reader )
		{
			// Skips forward to the Threshold element; if the element is absent nothing is read.
			while( reader.Name != XMLElement_Threshold )
			{
				if( !reader.Read() )
				{
					return;
				}
			}
			// Reads child elements until the closing Threshold tag and ignores unknown names.
			// `Convert` throws on non-numeric or out-of-range text, and values are stored
			// unclamped.
			while( reader.Read() )
			{
				if( reader.NodeType == XmlNodeType.Element )
				{
					if( reader.LocalName.Equals( XMLLocalName_WindowLevel ) )
					{
						windowLevel = Convert.ToInt32( reader.ReadString() );
					}
					else if( reader.LocalName.Equals( XMLLocalName_WindowWidth ) )
					{
						windowWidth = Convert.ToInt32( reader.ReadString() );
					}
					else if( reader.LocalName.Equals( XMLLocalName_MaxValue ) )
					{
						maxValue = Convert.ToInt16( reader.ReadString() );
					}
					else if( reader.LocalName.Equals( XMLLocalName_MinValue ) )
					{
						minValue = Convert.ToInt16( reader.ReadString() );
					}
				}
				else if( reader.NodeType==XmlNodeType.EndElement && reader.Name==XMLElement_Threshold )
				{
					break;
				}
			}
			// The bounds are not stored in XML, so they are rebuilt from what was read.
			this.calculateThreshold();
		}
		/// <summary>
		///    プロパティをXMLドキュメントに出力します。
		/// </summary>
		public void WriteXML( XmlTextWriter writer )
		{
			// Writes the window and range values only; `upper` and `lower` are derived again on
			// read.
			writer.WriteStartElement( XMLElement_Threshold );

			writer.WriteElementString( XMLLocalName_WindowLevel, windowLevel.ToString() );

			writer.WriteElementString( XMLLocalName_WindowWidth, windowWidth.ToString() );

			writer.WriteElementString( XMLLocalName_MaxValue, maxValue.ToString() );

			writer.WriteElementString( XMLLocalName_MinValue, minValue.ToString() );

			writer.WriteEndElement(); // end Threshold.
		}
		#endregion

		#region public method
		/// <summary>
		///    つレベルとつ幅を初期値で設定します。
		/// </summary>
		public void Initialize()
		{
			// For example, min 0 and max 4095 give width 4096 and level 2048; the upper bound of
			// 4096 is cut to 4095, with the lower bound at 0.
			this.windowWidth =  (int)( maxValue - minValue + 1);
			this.windowLevel = this.windowWidth / 2 + minValue;
			this.calculateThreshold();
		}
		public void Copy(Threshold source)
		{
			// Copies all six fields as they are, without recomputing anything.
			windowLevel = source.windowLevel;
			windowWidth = source.windowWidth;
			maxValue = source.maxValue;
			minValue = source.minValue;
			upper = source.upper;
			lower = source.lower;
		}

		/// <summary>
		///    つレベルとつ幅から、しきい値を計算します。
		/// </summary>
		public void Refresh(int WindowLevel, int WindowWidth)
		{
			// Applies the same clamps as the `WindowLevel` and `WindowWidth` setters, but
			// recomputes the bounds only once.
			int dynamicrange = maxValue - minValue + 1;
			windowLevel = WindowLevel;
			windowWidth = WindowWidth;

			if(windowLevel < minValue)
			{
				windowLevel = minValue;
			}
			else if(windowLevel > maxValue)
			{
				windowLevel = maxValue;
			}
			if(windowWidth < 1 )
			{
				windowWidth = 1;
			}
			else if(windowWidth > dynamicrange)
			{
				windowWidth = dynamicrange;
			}
			this.calculateThreshold();
		}

		/// <summary>
		///    しきい値を直接設定します。
		/// </summary>
		public void Refresh(short lower, short upper)
		{

			// Only `upper` is checked against max and only `lower` against min. Then lower 10 and
			// upper 20 give width 11 and level 15.
			this.upper = upper;
			this.lower = lower;

			if(this.upper > maxValue)
			{
				this.upper = maxValue;
			}
			if(this.lower < minValue)
			{
				this.lower = minValue;
			}

			this.windowWidth = this.upper - this.lower +1;
			this.windowLevel = this.lower + windowWidth / 2;
		}

		/// <summary>
		///    つレベルとつ幅から、しきい値を計算します。
		/// </summary>
		private void calculateThreshold()
		{
			// Uses integer division, so widths 10 and 11 at level 50 both give bounds 45..55.
			int upperiValue = windowLevel + windowWidth / 2;
			int loweriValue = windowLevel - windowWidth / 2;
			if(upperiValue > maxValue)
			{
				upperiValue = maxValue;
			}
			if(loweriValue < minValue)
			{
				loweriValue = minValue;
			}

			upper = (short)upperiValue;
			lower = (short)loweriValue;
		}
		#endregion


		#region public method
		/// <summary>
		///    しきい値の範囲内か外かを返します。
		/// </summary>
		public bool Contains(short val)
		{
			// Both bounds are inclusive.
			if(lower <= val &&  val <= upper)
			{
				return true;
			}
			return false;
		}
		#endregion

		#region ICloneable メンバ
		/// <summary>
		///    インスタンスをコピーしたオブジェクトを返します。
		/// </summary>
		public object Clone()
		{
			// Rebuilt through the level/width constructor, so the bounds are recomputed from the
			// level and width rather than copied.
			Threshold threshold = new Threshold((short)maxValue, (short)minValue, windowLevel, windowWidth);

			return threshold;
		}
		#endregion
	}
}
