using System;
using System.Xml;
using SurgicalSystem;

namespace Analysis.Library {
	/// <summary>
	/// 画像データの情報 (マトリックスサイズ, スライス数, 位相数, 輝度範囲 など)
	/// </summary>
	public partial class DataInformation : IXML_IO, ICloneable {

		#region メンバー変数
		// private member
		private int			matrixSize;		//! マトリックスNサイズ (N*N)
		private int			sliceNumber;	//! スライス数
		private int			phaseNumber;	//! 位相数
		private short		maxValue;		//! 最大輝度
		private short		minValue;		//! 最小輝度
		private Boolean		readOnlyFlag = false;   //! true:ReadOnly
		private double		sliceStep;		//! 断層間距離
		private CoordinateF	pixelSize;		//! ピクセルサイズ 
		private double		sliceThickness;	//! 断層厚
		
		#endregion

		#region XMLクラスで使用するので　キーの文字を絶対に変更するな！

		internal const string XMLElement_DataInformation = "DataInformation";
		private const string XMLLocalName_MatrixSize = "MatrixSize";
		private const string XMLLocalName_SliceNumber = "SliceNumber";
		private const string XMLLocalName_PhaseNumber = "PhaseNumber";
		private const string XMLLocalName_MinValue = "MinValue";
		private const string XMLLocalName_MaxValue = "MaxValue";
		private const string XMLLocalName_SliceStep = "SliceStep";
		private const string XMLLocalName_SliceThickness = "SliceThickness";
		private const string XMLElement_PixelSize = "PixelSize";

		#endregion

		#region コンストラクタ
		/*! @fn public DataInformation(int, int, int, short, short, double, CoordinateF)
			@brief コンストラクタ
			@param int matrix - マトリックスサイズ
			@param int slice  - スライス数	
			@param int phase  - 位相数		
			@param short max  - 最大輝度	
			@param short min  - 最小輝度	
			@param double slicestep - 断層間距離
			@param CoordinateF pixelsize - ピクセルサイズ
			@return ない
			@exception ない
			@note ない
		 */
		public DataInformation(int matrix, int slice, int phase, short max, short min, double slicestep, CoordinateF pixelsize){
			matrixSize =  matrix;
			sliceNumber = slice;
			phaseNumber = phase;
			maxValue = max;
			minValue = min;
			sliceStep = slicestep;
			pixelSize = pixelsize;
			sliceThickness = 0;	//スライス厚
		}

		/// <summary>
		/// An empty DataInformation whose values are set through the properties or ReadXML.
		/// </summary>
		public DataInformation(){
		}
		#endregion

		#region プロパティ
		/*! @property public int MatrixSize
			@brief マトリックスサイズ
			@exception ない
			@note ない 0以上
		 */
		public int MatrixSize{
			get{ return matrixSize; }
			set{
				// When read-only, setters silently ignore the new value; no exception is thrown.
				if(readOnlyFlag != true){
					matrixSize = value;
				}
			}
		}

		/*! @property public int SliceNumber
			@brief スライス数
			@exception ない
			@note 個 0以上
		 */
		public int SliceNumber{
			get{ return sliceNumber; }
			set{
				if(readOnlyFlag != true){
					sliceNumber = value;
				}
			}
		}
		
		/*! @property public int PhaseNumber
			@brief 位相数
			@exception ない
			@note 個 0以上
		 */
		public int PhaseNumber{
			get{ return phaseNumber;}
			set{
				if(readOnlyFlag != true){
					phaseNumber = value;
				}
			}
		}

		/*! @property public short MaxValue
			@brief 輝度値の最大値
			@exception ない
			@note 最大輝度値
		 */
		public short MaxValue{
			get{ return maxValue;}
			set{
				if(readOnlyFlag != true){
					maxValue = value;
				}
			}
		}

		/*! @property public short MinValue
			@brief 輝度値の最小値
			@exception ない
			@note 輝度最小値
		 */
		public short MinValue{
			get{ return minValue;}
			set{
				if(readOnlyFlag != true){
					minValue = value;
				}
			}
		}

		/*! @property public double SliceStep
			@brief スライス間距離
			@exception ない
			@note 断層間距離
		 */
		public double SliceStep{
			get{ return sliceStep;}
			set{
				if(readOnlyFlag != true){
					sliceStep = value;
				}
			}
		}

		/*! @property public CoordinateF PixelSize{
			@brief ピクセルサイズ
			@exception ない
			@note ない
		 */
		public CoordinateF PixelSize{
			// The getter returns a copy, so changing the returned object leaves this instance
			// untouched. The setter stores the given object itself.
			get{ return (CoordinateF)pixelSize.Clone(); }
			set{ 
				if(readOnlyFlag != true){
					pixelSize = value;
				}
			}
		}

		/*! @property public double SliceThickness
			@brief スライス厚
			@exception ない
			@note ない スライス間距離を使用しているかもしれないので、分けた
		 */
		public double SliceThickness
		{
			get{ return sliceThickness; }
			set
			{
				if(readOnlyFlag != true)
					sliceThickness  = value;
			}
		}
		/*! @property public bool IsReadOnly  
			@brief 読み込み専用かどうか
			@exception ない
			@note 読み込み用なら true
		 */
		public bool IsReadOnly
		{
			get{ return readOnlyFlag; }
		}

		#endregion
		#region 静的関数
		/*! @fn public static DataInformation ReadOnly(DataInformation)
			@brief DataInformation クラスをReadOnlyにする
			@exception ない
			@note ない
		 */
		public static DataInformation ReadOnly(DataInformation dataobject){
			// This changes the passed object itself and returns it; no copy is made. The flag is
			// never cleared, and ReadXML and Clone do not check it.
			dataobject.readOnlyFlag = true;
			return dataobject;
		}
		#endregion

		/*! @fn public Threshold MakeThreshold()
			@brief 閾値を作成 (ヒストグラムに使用には最大値+1とかしないといけないのだが・・・)
			@exception ない
			@note ない
		 */
		public Threshold MakeThreshold(){
			Threshold th;
			
			// Width counts both ends: min 0, max 255 gives width 256 and center 128.
			int width = ((maxValue - minValue) + 1 );

			int center ;
			center = ((width) / 2) + minValue;

			th = new Threshold(maxValue, minValue, center, width); 
			return th;
		}

		/*!	@fn	public CoordinateF ConvertImagePixelSize(CoordinateF)
			@brief 引数を画素数に変換する
			@exception ない	
			@note ない			
		*/
		public CoordinateF ConvertImagePixelSize(CoordinateF realposition){
			// Division by pixelSize turns real lengths into pixels; a zero pixel size component
			// makes this divide by zero.
			return realposition / pixelSize;
		}
		/*!	@fn	public CoordinateF ConvertRealPixelSize(CoordinateF)
			@brief 引数を実寸に変換する
			@exception ない	
			@note ない			
		*/
		public CoordinateF ConvertRealPixelSize(CoordinateF imageposition){
			return imageposition * pixelSize;
		}


		#region IXML_IO メンバ
		/*! @fn void WriteXML(XmlTextWriter writer)
			@brief XMLを文字列へ変換する Element Name:DataInformation
			@exception ない
			@note ない
		 */
			public void WriteXML(XmlTextWriter writer)
		{
			// The element names come from the constants above and must stay in step with ReadXML;
			// PixelSize is nested inside its own wrapper element.
			writer.WriteStartElement(XMLElement_DataInformation);
				writer.WriteElementString(XMLLocalName_MatrixSize, matrixSize.ToString());
				writer.WriteElementString(XMLLocalName_SliceNumber, sliceNumber.ToString());
				writer.WriteElementString(XMLLocalName_PhaseNumber, phaseNumber.ToString());
				writer.WriteElementString(XMLLocalName_MaxValue, maxValue.ToString());
				writer.WriteElementString(XMLLocalName_MinValue, minValue.ToString());
				writer.WriteElementString(XMLLocalName_SliceStep, sliceStep.ToString());
				writer.WriteElementString(XMLLocalName_SliceThickness, sliceThickness.ToString());
				writer.WriteStartElement(XMLElement_PixelSize);
					pixelSize.WriteXML(writer);
				writer.WriteEndElement();
			writer.WriteEndElement();
		}

		/*! @fn void ReadXML(XmlTextReader reader)
			@brief XMLから読み込む
			@exception ない
			@note ない
		 */
		public void ReadXML(XmlTextReader reader)
		{
			// Skips forward to the DataInformation element; if it is never found, fields keep
			// their previous values.
			while(reader.Name != XMLElement_DataInformation)
			{
				if(!reader.Read()) return;
			}
			while(reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					// Elements missing from the file keep their current values. Parsing follows
					// the current culture, so decimal separators must match the culture used when
					// writing.
					if(reader.LocalName.Equals(XMLLocalName_MatrixSize)){
						matrixSize = Convert.ToInt32(reader.ReadString());
					}
					else if(reader.LocalName.Equals(XMLLocalName_SliceNumber)){
						sliceNumber = Convert.ToInt32(reader.ReadString());
					}
					else if(reader.LocalName.Equals(XMLLocalName_PhaseNumber)){
						phaseNumber = Convert.ToInt32(reader.ReadString());
					}
					else if(reader.LocalName.Equals(XMLLocalName_MaxValue)){
						maxValue = Convert.ToInt16(reader.ReadString());
					}
					else if(reader.LocalName.Equals(XMLLocalName_MinValue)){
						minValue = Convert.ToInt16(reader.ReadString());
					}
					else if(reader.LocalName.Equals(XMLLocalName_SliceStep)){
						sliceStep = Convert.ToDouble(reader.ReadString());
					}
					else if(reader.LocalName.Equals(XMLLocalName_SliceThickness)){
						sliceThickness = Convert.ToDouble(reader.ReadString());
					}
					// This is checked separately from the chain above, so PixelSize is read even
					// after a LocalName match.
					if(reader.Name == XMLElement_PixelSize){
						pixelSize.ReadXML(reader);
					}
				}
				else if ( reader.NodeType == XmlNodeType.EndElement && reader.Name == XMLElement_DataInformation)
				{
					return ;
				}
			}
		}

		#endregion

		#region ICloneable メンバ

		/// <summary>
		/// The copy keeps the read-only flag. pixelSize is a struct, so the copy holds its own
		/// value.
		/// </summary>
		public object Clone()
		{
			DataInformation clone = new DataInformation();
			clone.matrixSize	=	matrixSize;
			clone.sliceNumber	=	sliceNumber;	
			clone.phaseNumber	=	phaseNumber;
			clone.maxValue		=	maxValue;
			clone.minValue		=	minValue;
			clone.sliceStep		=	sliceStep;
			clone.pixelSize		=	pixelSize;
			clone.sliceThickness=	sliceThickness;
			clone.readOnlyFlag	=	readOnlyFlag;
			return clone; 
		}

		#endregion
	}
}
