/*
 * Counts short values into bins and keeps the counts together with their value span, mode and
 * statistics, and supports XML I/O and the addition of matching histograms. Bin i stands for the
 * real value minValue + (maxValue-minValue)*i/(range-1). The stored average, dispersion and
 * standard deviation are in bin units, and the Real members map them back to real values.
 * Constructors that take data either count over a value span or first normalize onto range bins,
 * then compute the mode and statistics once. Nothing recomputes these if the array handed out by
 * Data is changed later.
 */
using System;
using System.Collections;
using System.Xml;

namespace Analysis.Library {
	/// <summary>
	/// ヒストグラム情報を扱うクラス
	/// </summary>
	/// <creationdate>2004/09/21</creationdate>
	/// <lastupdate>2004/10/09</lastupdate>
	public class Histogram : ICloneable,IXML_IO {

		#region private string 定数
		private const string XMLElement_Histogram = "HistogramData";
		private const string XMLLocalName_Length = "Length";
		private const string XMLLocalName_Range = "Range";
		private const string XMLLocalName_Min = "Min";
		private const string XMLLocalName_Max = "Max";
		private const string XMLLocalName_Average = "Average";
		private const string XMLLocalName_Dispersion = "Dispersion";
		private const string XMLLocalName_StandardDeviation = "StandardDeviation";
		#endregion

		#region private field
		/// <summary>
		/// 範囲
		/// </summary>
		private int range;

		/// <summary>
		/// ヒストグラム
		/// </summary>
		private int[] histogram;

		/// <summary>
		/// 最小値
		/// </summary>
		private short minValue;
		
		/// <summary>
		/// 最大値
		/// </summary>
		private short maxValue;

		/// <summary>
		/// ヒストグラムの最頻値
		/// </summary>
		private DataAnalysisLibrary.Mode modeValue;

		/// <summary>
		/// 平均値
		/// </summary>
		private float averageValue;

		/// <summary>
		/// 分散
		/// </summary>
		private float dispersionValue;

		/// <summary>
		/// 標準偏差
		/// </summary>
		private float standardDeviation;
		#endregion

		#region constructor
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Histogram() {
			// range starts at 1 and the bin array at null. Constructors that chain here overwrite
			// both.
			range = 1;
			minValue = 0;
			maxValue = 0;
			histogram = null;
			// The mode list starts empty, so the mode accessors find a list even before any data
			// is counted.
			modeValue.Value = new ArrayList();
			modeValue.Count = 0;
			averageValue = 0.0f;
			dispersionValue = 0.0f;
			standardDeviation = 0;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="range">ヒストグラムの長さ</param>
		public Histogram(int range) : this() {
			this.range=range;
			this.minValue = 0;
			// One bin per value from 0 to range-1, so the Real conversions leave values unchanged.
			// For example, with range 256, bin 10 maps to 0+255*10/255 = 10.
			this.maxValue = (short)(range-1);
			histogram = new int[range];
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="minvalue">ヒストグラムで統計をとる最小値</param>
		/// <param name="maxvalue">ヒストグラムで統計をとる最大値</param>
		public Histogram(short minvalue,short maxvalue) : this() {
			this.minValue = minvalue;
			this.maxValue = maxvalue;
			// One bin per integer value, so -1000..1000 gives 2001 bins. The counts and statistics
			// stay zero until something fills them, as operator+ does.
			range = maxvalue - minvalue + 1;
			histogram = new int[range];
		}
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="minvalue">ヒストグラムで統計をとる最小値</param>
		/// <param name="maxvalue">ヒストグラムで統計をとる最大値</param>
		/// <param name="range">			  幅</param>
		public Histogram(short minvalue,short maxvalue,int range) : this() {
			this.minValue = minvalue;
			this.maxValue = maxvalue;
			// The bin count is given separately from the value span, and the Real conversions
			// scale linearly between them.
			this.range = (short)range;
			histogram = new int[this.range];
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">ヒストグラムの素となるデータ</param>
		public Histogram(short[] data) : this() {
			short min,max;
			// The data's own extremes set the span, and range follows the length of the array that
			// CalculateFrequency returns.
			DataAnalysisLibrary.GetMaxMinValue(data,out min,out max);
			this.maxValue = max;
			this.minValue = min;
			DataAnalysisLibrary.CalculateFrequency(data,min,max,out histogram);
			this.range = histogram.Length;
			DataAnalysisLibrary.Mode mode;
			DataAnalysisLibrary.GetModeValue(histogram,out mode);
			this.modeValue.Count = mode.Count;
			this.modeValue.Value = (ArrayList)mode.Value;
			float averagevalue,dispersionvalue,standarddeviation;
			DataAnalysisLibrary.GetStatisticalValue(histogram,out averagevalue,out dispersionvalue,out standarddeviation);
			// Bins start at the minimum, so the bin-index mean is kept as is, like the other
			// constructors, and the Real properties map it back.
			this.averageValue = averagevalue;
			this.dispersionValue = dispersionvalue;
			this.standardDeviation = standarddeviation;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">ヒストグラムの素となるデータ</param>
		/// <param name="range">ヒストグラムの長さ</param>
		public Histogram(short[] data,short range) : this() {
			short minvalue,maxvalue;
			short[] normalize;
			DataAnalysisLibrary.GetMaxMinValue(data,out minvalue,out maxvalue);
			this.range = range;
			this.maxValue = maxvalue;
			this.minValue = minvalue;
			// Normalize is given the target span 0..range-1 and counts are taken over that span.
			// minValue and maxValue keep the data's real extremes so that bin indices can be
			// mapped back.
			DataAnalysisLibrary.Normalize(data,(short)0,(short)(this.range-1),out normalize);
			DataAnalysisLibrary.CalculateFrequency(normalize,0,this.range-1,out histogram);
			DataAnalysisLibrary.Mode mode;
			DataAnalysisLibrary.GetModeValue(histogram,out mode);
			this.modeValue.Count = mode.Count;
			this.modeValue.Value = (ArrayList)mode.Value;
			float averagevalue,dispersionvalue,standarddeviation;
			DataAnalysisLibrary.GetStatisticalValue(histogram,out averagevalue,out dispersionvalue,out standarddeviation);
			this.averageValue = averagevalue;
			this.dispersionValue = dispersionvalue;
			this.standardDeviation = standarddeviation;
		}
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">ヒストグラムの素となるデータ</param>
		/// <param name="minvalue">ヒストグラムで統計をとる最小値</param>
		/// <param name="maxvalue">ヒストグラムで統計をとる最大値</param>
		public Histogram(short[] data,short minvalue,short maxvalue) : this() {
			this.maxValue = maxvalue;
			this.minValue = minvalue;
			// Values are counted only over the given minvalue..maxvalue span, and range follows
			// the length of the returned array.
			DataAnalysisLibrary.CalculateFrequency(data,minValue,maxValue,out histogram);
			this.range = histogram.Length;
			DataAnalysisLibrary.Mode mode;
			DataAnalysisLibrary.GetModeValue(histogram,out mode);
			this.modeValue.Count = mode.Count;
			this.modeValue.Value = (ArrayList)mode.Value;
			float averagevalue,dispersionvalue,standarddeviation;
			DataAnalysisLibrary.GetStatisticalValue(histogram,out averagevalue,out dispersionvalue,out standarddeviation);
			this.averageValue = averagevalue;
			this.dispersionValue = dispersionvalue;
			this.standardDeviation = standarddeviation;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">ヒストグラムの素となるデータ</param>
		/// <param name="minvalue">ヒストグラムで統計をとる最小値</param>
		/// <param name="maxvalue">ヒストグラムで統計をとる最大値</param>
		/// <param name="range">ヒストグラムの長さ</param>
		public Histogram(short[] data,short minvalue,short maxvalue,short range) : this() {
			this.range = range;
			this.maxValue = maxvalue;
			this.minValue = minvalue;
			short[] normalize;
			// This Normalize overload also receives minvalue and maxvalue as the source span,
			// where the data-only constructor passes no span.
			DataAnalysisLibrary.Normalize(data,(short)0,(short)(this.range-1),minvalue,maxvalue,out normalize);
			DataAnalysisLibrary.CalculateFrequency(normalize,0,this.range-1,out histogram);
			DataAnalysisLibrary.Mode mode;
			DataAnalysisLibrary.GetModeValue(histogram,out mode);
			this.modeValue.Count = mode.Count;
			this.modeValue.Value = (ArrayList)mode.Value;
			float averagevalue,dispersionvalue,standarddeviation;
			DataAnalysisLibrary.GetStatisticalValue(histogram,out averagevalue,out dispersionvalue,out standarddeviation);
			this.averageValue = averagevalue;
			this.dispersionValue = dispersionvalue;
			this.standardDeviation = standarddeviation;
		}

		/// <summary>
		/// コピーコンストラクタ
		/// </summary>
		/// <param name="histogram">ヒストグラム</param>
		public Histogram(Histogram histogram) : this() {
			range = histogram.range;
			maxValue = histogram.maxValue;
			minValue = histogram.minValue;
			// The bin array is shared with the source, not copied; Clone copies it instead. Mode
			// and statistics are recomputed from the shared array.
			this.histogram = histogram.histogram;
			DataAnalysisLibrary.Mode mode;
			DataAnalysisLibrary.GetModeValue(this.histogram,out mode);
			modeValue.Count = mode.Count;
			modeValue.Value = (ArrayList)mode.Value;
			float averagevalue,dispersionvalue,standarddeviation;
			DataAnalysisLibrary.GetStatisticalValue(this.histogram,out averagevalue,out dispersionvalue,out standarddeviation);
			this.averageValue = averagevalue;
			this.dispersionValue = dispersionvalue;
			this.standardDeviation = standarddeviation;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="histogram">ヒストグラム</param>
		/// <param name="min">ヒストグラム最小値</param>
		/// <param name="max">ヒストグラム最大値</param>
		/// <param name="range">ヒストグラムの長さ</param>
		/// <param name="averageValue">平均値</param>
		/// <param name="dispersionValue">分散</param>
		/// <param name="standardDeviation">標準偏差</param>
		/// <param name="modeValue">最頻値</param>
		private Histogram(int[] histogram,short min,short max,int range,float averageValue,float dispersionValue,float standardDeviation,DataAnalysisLibrary.Mode modeValue) {
			this.histogram = histogram;
			this.minValue = min;
			this.maxValue = max;
			this.range = range;
			this.averageValue = averageValue;
			this.dispersionValue = dispersionValue;
			this.standardDeviation = standardDeviation;
			this.modeValue = modeValue;
		}
		#endregion

		#region public プロパティ(水平のみ)
		/// <summary>
		/// インデックス指定によるヒストグラムのデータ取得
		/// </summary>
		public int this[int index] {
			get
			{
				// Returns the raw count in the bin at this index, not a real value.
				return histogram[index];
			}
		}

		/// <summary>
		/// ヒストグラムのデータそのもの
		/// </summary>
		public int[] Data {
			get
			{
				// Returns the internal array itself. Edits change the counts but not the cached
				// mode and statistics.
				return histogram;
			}
		}
		#endregion
		#region public プロパティ(値のみ)
		/// <summary>
		/// ヒストグラムの長さ
		/// </summary>
		public int Length {
			get
			{
				// Length is the number of bins, which need not equal maxValue-minValue+1.
				return range;
			}
		}
		
		/// <summary>
		/// ヒストグラムで集計する最大値
		/// </summary>
		public short MaxValue {
			get
			{
				return maxValue;
			}
		}
		
		/// <summary>
		/// ヒストグラムで集計する最小値
		/// </summary>
		public short MinValue {
			get
			{
				return minValue;
			}
		}

		/// <summary>
		/// ヒストグラムの平均値
		/// </summary>
		public float Average {
			get
			{
				return averageValue;
			}
		}

		/// <summary>
		/// ヒストグラムの実際の平均値
		/// </summary>
		public float RealAverage {
			get
			{
				// For example, with min -1000, max 1000 and 201 bins, an average of bin 100
				// becomes -1000+2000*100/200 = 0.
				return (float)this.getRealValue(averageValue);
			}
		}
		
		/// <summary>
		/// ヒストグラムの分散値
		/// </summary>
		public float Dispersion {
			get
			{
				return dispersionValue;
			}
		}

		/// <summary>
		/// 実際のヒストグラムの分散値
		/// </summary>
		public float RealDispersion {
			get
			{
				// Dispersion scales by the square of the bin width. A width of 10 turns a bin-unit
				// dispersion of 4 into 400.
				return this.getRealDispersionValue();
			}
		}

		/// <summary>
		/// ヒストグラムの標準偏差
		/// </summary>
		public float StandardDeviation
		{
			get
			{
				return standardDeviation;
			}
		}
		
		/// <summary>
		/// ヒストグラムの実際の標準偏差
		/// </summary>
		public float RealStandardDeviation
		{
			get
			{
				// The standard deviation scales by the bin width itself, so 2 bins at width 10
				// become 20.
				return this.getRealStandardDeviationValue();
			}
		}
		#endregion

		#region operator
		/// <summary>
		/// 二つのヒストグラムの和
		/// </summary>
		/// <param name="histogram1">ヒストグラム１</param>
		/// <param name="histogram2">ヒストグラム２</param>
		/// <returns></returns>
		public static Histogram operator+(Histogram histogram1,Histogram histogram2) {
			// Two histograms are added only when the bin count and value span match exactly.
			// Otherwise null is returned instead of an exception being thrown.
			if(histogram1.range!=histogram2.range) {
				return null;
			}
			if(histogram1.minValue!=histogram2.minValue) {
				return null;
			}
			if(histogram1.maxValue!=histogram2.maxValue) {
				return null;
			}
			// The new histogram has the same bin layout, with all counts zero.
			Histogram addhistogram = new Histogram(histogram1.minValue,histogram1.maxValue,histogram1.range);
			int length = histogram1.histogram.Length;
			for(int i=0;i<length;i++) {
				// The loop runs over the first histogram's array length and adds the counts bin by
				// bin.
				addhistogram.histogram[i] = histogram1.histogram[i]+histogram2.histogram[i];
			}
			addhistogram.minValue = histogram1.minValue;
			addhistogram.maxValue = histogram1.maxValue;

			float averagevalue,dispersionvalue,standarddeviation;
			// Mode and statistics are recomputed over the summed counts, because the operands'
			// values cannot simply be added.
			DataAnalysisLibrary.GetStatisticalValue(addhistogram.histogram,out averagevalue,out dispersionvalue,out standarddeviation);
			DataAnalysisLibrary.Mode mode;
			DataAnalysisLibrary.GetModeValue(addhistogram.histogram,out mode);
			addhistogram.modeValue.Count = mode.Count;
			addhistogram.modeValue.Value = mode.Value;
			addhistogram.averageValue = averagevalue;
			addhistogram.dispersionValue = dispersionvalue;
			addhistogram.standardDeviation = standarddeviation;
			return addhistogram;
		}
		#endregion
		#region public method
		/// <summary>
		/// 閾値を算出する
		/// </summary>
		/// <returns>算出した閾値</returns>
		public Threshold CalculateThreshold() {
			//２値化しきい値の算出
			int threshold;
			short ct;
			int lowerIndex = 0;
			// The search covers every bin. Copies of the bounds are passed by ref, so the original
			// bounds are still available for mapping the result.
			int upperIndex = range - 1;
			int tmplowerIndex = lowerIndex;
			int tmpupperIndex = upperIndex;
			DataAnalysisLibrary.CalculateThresholdByClassVariance(ref this.histogram,ref tmplowerIndex,ref tmpupperIndex,out threshold);
			int distance = upperIndex-lowerIndex;
			int valueRange = maxValue-minValue;
			// Maps the threshold bin to a real value. For example, min 0, max 1000, 101 bins and
			// threshold bin 40 give 0+round(1000*40/100) = 400.
			ct = (short)(this.minValue+ArithmeticConstant.RoundOff(valueRange*(float)(threshold-lowerIndex)/distance));
			Threshold cls = new Threshold(maxValue,minValue,ct);
			return cls;
		}
		
		/// <summary>
		/// ヒストグラムの最頻値(実際の値)を取得
		/// </summary>
		/// <param name="count">出現回数</param>
		/// <param name="modevalue">最頻値の配列</param>
		public void GetRealModeValue(out long count,out short[] modevalue){
			modevalue = new short[modeValue.Value.Count];
			count = modeValue.Count;
			for(int i=0;i<modevalue.Length;i++) {
				// Each mode bin is mapped to a real value and rounded. For example, bin 100 in the
				// -1000..1000, 201-bin layout becomes 0.
				modevalue[i] =(short)ArithmeticConstant.RoundOff(this.getRealValue(Convert.ToDouble(modeValue.Value[i])));
			}
		}

		/// <summary>
		/// ヒストグラムの最頻値を取得
		/// </summary>
		/// <param name="count">出現回数</param>
		/// <param name="modevalue">最頻値の配列</param>
		public void GetModeValue(out long count,out int[] modevalue){
			count = modeValue.Count;
			// ArrayList.ToArray(typeof(int)) throws InvalidCastException if any stored mode is not
			// a boxed int.
			modevalue = (int[])modeValue.Value.ToArray(typeof(int));
		}

		/// <summary>
		/// 実際の平均値を取得
		/// </summary>
		/// <param name="averagevalue">平均値</param>
		public void GetRealAverageValue(out float averagevalue){
			averagevalue = (float)this.getRealValue(averageValue);
		}

		/// <summary>
		/// 実際の値を取得
		/// </summary>
		/// <param name="argument">ヒストグラム上の値</param>
		/// <returns>実際の値</returns>
		private double getRealValue(double argument){
			// The local range is the value span, while this.range is the bin count.
			short range = (short)(maxValue-minValue);
			return minValue+range*argument/(this.range-1);
		}

		/// <summary>
		/// 実際の分散値を取得
		/// </summary>
		/// <returns>実際の分散値</returns>
		private float getRealDispersionValue() {
			short range = (short)(maxValue-minValue);
			// Bin-unit dispersion times the squared ratio of the value span to range-1.
			return (float)(range*range*dispersionValue/((this.range-1)*(this.range-1)));
		}

		/// <summary>
		/// 実際の標準偏差を取得
		/// </summary>
		/// <returns>実際の標準偏差</returns>
		private float getRealStandardDeviationValue() {
			short range = (short)(maxValue-minValue);
			return (float)(range*standardDeviation/(this.range-1));
		}
		#endregion

		#region ICloneable メンバ
		/// <summary>
		/// インスタンスの複製
		/// </summary>
		/// <returns>複製</returns>
		public object Clone() {
			// Starts from the (min,max) layout and then overwrites every field. Unlike the copy
			// constructor, this copies the bin array. The mode field is assigned directly.
			Histogram histogram = new Histogram(minValue,maxValue);
			histogram.histogram = (int[])this.histogram.Clone();
			histogram.range = this.range;
			histogram.minValue = this.minValue;
			histogram.maxValue = this.maxValue;
			histogram.modeValue = this.modeValue;
			histogram.averageValue = this.averageValue;
			histogram.dispersionValue = this.dispersionValue;
			histogram.standardDeviation = this.standardDeviation;
			return histogram;
		}
		#endregion

		#region IXML_IO メンバ
		/// <summary>
		/// XML形式で書き出し
		/// </summary>
		/// <param name="writer">XMLデータの書き込み先</param>
		public void WriteXML(XmlTextWriter writer) {
			// The element is named after the type. The child order written here is the order
			// ReadXML expects, in particular the mode data directly after StandardDeviation.
			writer.WriteStartElement(typeof(Histogram).Name);
			writer.WriteElementString(XMLLocalName_Range,range.ToString());
			writer.WriteElementString(XMLLocalName_Min,minValue.ToString());
			writer.WriteElementString(XMLLocalName_Max,maxValue.ToString());
			writer.WriteElementString(XMLLocalName_Average,averageValue.ToString());
			writer.WriteElementString(XMLLocalName_Dispersion,dispersionValue.ToString());
			writer.WriteElementString(XMLLocalName_StandardDeviation,standardDeviation.ToString());
			this.modeValue.WriteXML(writer);
			writer.WriteStartElement(Histogram.XMLElement_Histogram);
			string localname;
			// The pad width is the number of digits in the bin count. For example, 256 bins give
			// width 3, so the elements are D000..D255.
			int length = histogram.Length.ToString().Length;
			writer.WriteElementString(XMLLocalName_Length,histogram.Length.ToString());
			for(int i=0;i<histogram.Length;i++) {
				localname = "D"+i.ToString().PadLeft(length,'0');
				writer.WriteElementString(localname,histogram[i].ToString());
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		/// <summary>
		/// XML形式で読み込み
		/// </summary>
		/// <param name="reader">XMLデータの読み込み先</param>
		public void ReadXML(XmlTextReader reader) {
			string localname;
			int length = 0;
			// Skips forward to the Histogram element. If it never appears, the method returns with
			// the values unchanged.
			while(reader.Name!=typeof(Histogram).Name) {
				if(!reader.Read()) {
					return;
				}
			}
			while(reader.Read()) {
				if(reader.NodeType == XmlNodeType.Element) {
					if(reader.LocalName.Equals(XMLLocalName_Range)) {
						range = Convert.ToInt32(reader.ReadString());
					} else if(reader.LocalName.Equals(XMLLocalName_Max)) {
						maxValue = Convert.ToInt16(reader.ReadString());
					} else if(reader.LocalName.Equals(XMLLocalName_Min)) {
						minValue = Convert.ToInt16(reader.ReadString());
					} else if(reader.LocalName.Equals(XMLLocalName_Average)) {
						averageValue = Convert.ToSingle(reader.ReadString());
					} else if(reader.LocalName.Equals(XMLLocalName_Dispersion)) {
						dispersionValue = Convert.ToSingle(reader.ReadString());
					} else if(reader.LocalName.Equals(XMLLocalName_StandardDeviation)) {
						standardDeviation = Convert.ToSingle(reader.ReadString());
						// WriteXML writes the mode data right after StandardDeviation, so it is
						// read at this point.
						this.modeValue.ReadXML(reader);
					}
					
					// After a scalar element is read the reader sits on that element's end tag, so
					// only the bin container element reaches this branch.
					if(reader.Name==XMLElement_Histogram) {
						while(reader.Read()) {
							if(reader.LocalName.Equals(XMLLocalName_Length)) {
								length = Convert.ToInt32(reader.ReadString());
								break;
							}
						}
						// The array is sized by Length, not by range, because the two values are
						// read separately.
						histogram = new int[length];
						for(int i=0;i<length;i++) {
							// The names are rebuilt with the same pad width as the writer used,
							// based on the number of digits in length.
							localname = "D"+i.ToString().PadLeft(length.ToString().Length,'0');
							// Scans forward to this bin's element. If the stream ends first, this
							// bin and all later ones stay 0.
							while(!reader.LocalName.Equals(localname)) {
								if(!reader.Read()) {
									break;
								}
							}
							if(reader.LocalName.Equals(localname)) {
								histogram[i] = Convert.ToInt32(reader.ReadString());
							}
						}
					}
				}
				if(reader.NodeType == XmlNodeType.EndElement) {
					// Returns at the Histogram end tag, which leaves the reader positioned for the
					// caller.
					if(reader.Name == typeof(Histogram).Name) {
						return;
					}
				}
			}
		}
		#endregion
	}
}
