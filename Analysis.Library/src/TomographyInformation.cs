/*
 * Holds the acquisition details of one tomography image, including image origin, instance and
 * acquisition numbers, time, field of view, modality and scanner settings. Every property setter
 * silently does nothing once the static ReadOnly method has set the shared read-only flag; the
 * flag is never cleared. WriteXML and ReadXML serialize only modality, image position, instance
 * number, content time, acquisition number and field of view. Series number, manufacturer, tube
 * voltage, tube current and series UID are neither written nor read. Clone copies every field,
 * including the read-only flag.
 */
using System;
using System.Xml;

namespace Analysis.Library {
	/// <summary>
	/// CT, MRI等の画像情報
	/// </summary>
	public class TomographyInformation : IXML_IO, ICloneable {
		/// <summary>
		/// 画像情報の要素名
		/// </summary>
		internal const string XMLElement_TomographyInformation = "TomographyInformation";
		/// <summary>
		/// 画像原点位置の要素名
		/// </summary>
		private const string XMLElement_ImagePosition = "ImagePosition";
		/// <summary>
		/// 画像位置番号のXMLローカル名
		/// </summary>
		private const string XMLLocalName_InstanceNumber = "InstanceNumber";
		/// <summary>
		/// 撮影時刻のXMLローカル名
		/// </summary>
		private const string XMLLocalName_ContentTime = "ContentTime";
		/// <summary>
		/// 撮影番号のXMLローカル名
		/// </summary>
		private const string XMLLocalName_AcquisitionNumber = "AcquisitionNumber";
		/// <summary>
		/// 撮影スケール(視野)のXMLローカル名
		/// </summary>
		private const string XMLLocalName_FieldOfView = "FieldOfView";
		/// <summary>
		/// モダリティのXMLローカル名
		/// </summary>
		private const string XMLLocalName_Modality = "Modality";
		/// <summary>
		/// 画像原点位置
		/// </summary>
		private CoordinateF imagePosition;
		/// <summary>
		/// 像位置番号
		/// </summary>
		private int instanceNumber;
		/// <summary>
		/// 撮影時刻
		/// </summary>
		private int contentTime;
		/// <summary>
		/// 撮影番号
		/// </summary>
		private int acquisitionNumber;
		/// <summary>
		/// 撮影スケール（視野）
		/// </summary>
		private double fieldOfView;
		/// <summary>
		/// モダリティ
		/// </summary>
		private Modalitys modality;
		/// <summary>
		/// シリーズ番号
		/// </summary>
		private int seriesNumber;
		/// <summary>
		/// 製造社情報
		/// </summary>
		private string manufact;
		/// <summary>
		/// 管電圧
		/// </summary>
		private double tubeVoltage;
		/// <summary>
		/// 管電流
		/// </summary>
		private int tubeCurrent;
		/// <summary>
		/// Series Instance UID
		/// </summary>
		private string seriesInstanceUID;
		/// <summary>
		/// ReadOnlyフラグ
		/// </summary>
		private bool readOnlyFlag = false;

		/// <summary>
		/// 初期化つきコンストラクタ
		/// </summary>
		/// <param name="imageposition">画像原点位置</param>
		/// <param name="instancenumber">画像位置番号</param>
		/// <param name="contenttime">撮影時刻</param>
		/// <param name="acquisitionnumber">撮影番号</param>
		/// <param name="fieldofview">撮影スケール（視野）. mm </param>
		/// <param name="seriesnumber">シリーズ番号</param>
		/// <param name="modality">モダリティ</param>
		public TomographyInformation( CoordinateF imageposition, int instancenumber, int contenttime, int acquisitionnumber, double fieldofview, int seriesnumber, Modalitys modality ) {
			this.imagePosition      = imageposition;
			this.instanceNumber     = instancenumber;
			this.contentTime        = contenttime;
			this.acquisitionNumber  = acquisitionnumber;
			this.fieldOfView        = fieldofview;
			this.seriesNumber       = seriesnumber;
			this.modality           = modality;
		}
		
		/// <summary>
		/// 初期化つきコンストラクタ
		/// </summary>
		public TomographyInformation( CoordinateF imageposition, int instancenumber, int contenttime, int acquisitionnumber, double fieldofview, int seriesnumber ) {
			this.imagePosition      = imageposition;
			this.instanceNumber     = instancenumber;
			this.contentTime        = contenttime;
			this.acquisitionNumber  = acquisitionnumber;
			this.fieldOfView        = fieldofview;
			this.seriesNumber       = seriesnumber;
			// Same as the seven-argument constructor but with Modality left as Unknown; manufact,
			// tubeVoltage, tubeCurrent and seriesInstanceUID keep their defaults of null or 0 in
			// every constructor.
			this.modality           = Modalitys.Unknown;
		}

		/// <summary>
		/// 初期化つきコンストラクタ
		/// </summary>
		public TomographyInformation( double fieldofview ) {
			// Only the field of view is given; the image origin is a fresh CoordinateF and all
			// numbers are zero.
			this.imagePosition           = new CoordinateF();
			this.instanceNumber     = 0;
			this.contentTime        = 0;
			this.acquisitionNumber  = 0;
			this.fieldOfView        = fieldofview;
			this.seriesNumber       = 0;
			this.modality           = Modalitys.Unknown;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TomographyInformation() {
			this.imagePosition           = new CoordinateF();
			this.instanceNumber     = 0;
			this.contentTime        = 0;
			this.acquisitionNumber  = 0;
			this.fieldOfView        = 0;
			this.seriesNumber       = 0;
			this.modality           = Modalitys.Unknown;
		}
		#region プロパティ

		/// <summary>
		/// 画像原点位置
		/// </summary>
		public CoordinateF ImagePosition {
			get { return this.imagePosition; }
			set {
				// Once read-only, an assignment is dropped without an exception, so callers cannot
				// tell whether a set took effect except by reading it back or checking IsReadOnly.
				if( !this.readOnlyFlag ) {
					this.imagePosition = value;
				}
				return;
			}
		}

		/// <summary>
		/// 画像位置番号
		/// </summary>
		public int InstanceNumber {
			get { return this.instanceNumber; }
			set {
				if( !this.readOnlyFlag ) {
					this.instanceNumber = value;
				}
				return;
			}
		}

		/// <summary>
		/// 撮影時刻
		/// </summary>
		public int ContentTime {
			get { return this.contentTime; }
			set {
				if( !this.readOnlyFlag ) {
					this.contentTime = value;
				}
				return;
			}
		}

		/// <summary>
		/// 撮影番号
		/// </summary>
		public int AcquisitionNumber {
			get { return this.acquisitionNumber; }
			set {
				if( !this.readOnlyFlag ) {
					this.acquisitionNumber = value;
				}
				return;
			}
		}

		/// <summary>
		/// field of view. 撮影スケール（視野）
		/// </summary>
		public double FOV {
			get { return this.fieldOfView; }
			set {
				if( !this.readOnlyFlag ) {
					this.fieldOfView = value;
				}
				return;
			}
		}
		
		/// <summary>
		/// シリーズ番号
		/// </summary>
		public int SeriesNumber {
			get { return this.seriesNumber; }
			set {
				if( !this.readOnlyFlag ) {
					this.seriesNumber = value;
				}
				return;
			}
		}

		/// <summary>
		/// モダリティ
		/// </summary>
		public Modalitys Modality {
			get { return this.modality; }
			set {
				if( !this.readOnlyFlag ) {
					this.modality = value;
				}
				return;
			}
		}

		/// <summary>
		/// 製造社情報
		/// </summary>
		public string Manufact {
			get { return this.manufact; }
			set {
				if( !this.readOnlyFlag ) {
					this.manufact = value;
				}
				return;
			}
		}

		/// <summary>
		/// 管電圧
		/// </summary>
		public double TubeVoltage {
			get { return this.tubeVoltage; }
			set {
				if( !this.readOnlyFlag ) {
					this.tubeVoltage = value;
				}
				return;
			}
		}

		/// <summary>
		/// 管電流
		/// </summary>
		public int TubeCurrent {
			get { return this.tubeCurrent; }
			set {
				if( !this.readOnlyFlag ) {
					this.tubeCurrent = value;
				}
				return;
			}
		}
		
		/// <summary>
		/// SeriesInstanceUID
		/// </summary>
		public string SeriesInstanceUID {
			get { return this.seriesInstanceUID; }
			set {
				if( !this.readOnlyFlag ) {
					this.seriesInstanceUID = value;
				}
				return;
			}
		}

		/// <summary>
		/// ReadOnlyかどうか
		/// </summary>
		public bool IsReadOnly {
			get { return this.readOnlyFlag; }
		}
		#endregion

		/// <summary>
		/// ある画像情報を、変更不可能な画像情報に変更します。
		/// </summary>
		public static TomographyInformation ReadOnly( TomographyInformation dataobject ) {
			// Marks the given instance itself and returns the same instance, so every holder of
			// that reference sees it become read-only.
			dataobject.readOnlyFlag = true;
			return( dataobject );
		}

		/// <summary>
		/// プロパティを文字列にして表示する。
		/// </summary>
		public string[] ToStrings() {
			// The order here, acquisition number first, differs from the XML order; for
			// acquisition 2, instance 15 and time 0 the array starts with "2", "15", the position
			// text, then "0".
			string[] strings = new string[] {
							 this.acquisitionNumber.ToString(),
							 this.instanceNumber.ToString(),
							 this.imagePosition.ToString(),
							 this.contentTime.ToString(),
							 this.fieldOfView.ToString()
						 };
			return( strings );
		}
		
		#region IXML_IO メンバ

		/// <summary>
		/// XMLライタ
		/// </summary>
		
		public void WriteXML( XmlTextWriter writer ) {
			writer.WriteStartElement( XMLElement_TomographyInformation );
			// Modality is written by its enum name, which is the text ReadXML matches when reading
			// it back.
			writer.WriteElementString( XMLLocalName_Modality, this.modality.ToString() );
			writer.WriteStartElement( XMLElement_ImagePosition );
			this.imagePosition.WriteXML( writer );
			writer.WriteEndElement();
			writer.WriteElementString( XMLLocalName_InstanceNumber,    this.instanceNumber.ToString() );
			writer.WriteElementString( XMLLocalName_ContentTime,       this.contentTime.ToString() );
			writer.WriteElementString( XMLLocalName_AcquisitionNumber, this.acquisitionNumber.ToString() );
			writer.WriteElementString( XMLLocalName_FieldOfView,       this.fieldOfView.ToString() );
			writer.WriteEndElement();
			return;
		}

		/// <summary>
		/// XMLリーダ
		/// </summary>
		
		public void ReadXML( XmlTextReader reader ) {
			// Skips forward to the TomographyInformation element; if the stream has none, the
			// method returns at end of input without changing any field.
			while( (reader.Name != XMLElement_TomographyInformation) ) {
				if( !reader.Read() ) {
					return;
				}
			}
			// Reads child nodes until the matching end tag or end of input; the fields are
			// assigned directly, so this fills them even on a read-only instance.
			while( reader.Read() ){
				if ( (reader.NodeType == XmlNodeType.Element) ){
					if( reader.LocalName.Equals( XMLLocalName_InstanceNumber ) ) {
						// Convert.ToInt32 throws FormatException for text that is not an integer,
						// including an empty element.
						this.instanceNumber = Convert.ToInt32( reader.ReadString() );
					}
					else if( reader.LocalName.Equals( XMLLocalName_ContentTime ) ){
						this.contentTime = Convert.ToInt32( reader.ReadString() );
					}
					else if( reader.LocalName.Equals( XMLLocalName_AcquisitionNumber ) ){
						this.acquisitionNumber = Convert.ToInt32( reader.ReadString() );
					}
					else if( reader.LocalName.Equals( XMLLocalName_FieldOfView ) ){
						this.fieldOfView = Convert.ToDouble( reader.ReadString() );
					}
					else if( reader.LocalName.Equals( XMLLocalName_Modality ) ){
						// Only the names CT, MRI and XR are recognised; any other text, including
						// "Unknown" or a different spelling, maps to Unknown.
						string temp = reader.ReadString();

						if( Modalitys.CT.ToString() == temp ){
							this.modality = Modalitys.CT;
						}
						else if( Modalitys.MRI.ToString() == temp ){
							this.modality = Modalitys.MRI;
						}
						else if( Modalitys.XR.ToString() == temp ) {
							this.modality = Modalitys.XR;
						}
						else {
							this.modality = Modalitys.Unknown;
						}
					}
					// This check stands apart from the else-if chain and uses Name rather than
					// LocalName; a new CoordinateF replaces the old origin and reads its own
					// content from the reader.
					if( reader.Name == XMLElement_ImagePosition ) {
						this.imagePosition = new CoordinateF();
						this.imagePosition.ReadXML( reader );
					}
				}
				else if ( reader.NodeType == XmlNodeType.EndElement && reader.Name == XMLElement_TomographyInformation ) {
					// Stops at the closing TomographyInformation tag, leaving the reader there for
					// the caller.
					return;
				}
			}
		}
		#endregion

		#region ICloneable メンバ

		/// <summary>
		/// Clone()
		/// </summary>
		public object Clone() {
			
			// The default constructor's CoordinateF and Unknown modality are overwritten field by
			// field below.
			TomographyInformation clone        = new TomographyInformation();
			// imagePosition is assigned by reference or by value depending on what CoordinateF is.
			clone.imagePosition      = this.imagePosition;
			clone.instanceNumber     = this.instanceNumber;
			clone.contentTime        = this.contentTime;
			clone.acquisitionNumber  = this.acquisitionNumber;
			clone.fieldOfView        = this.fieldOfView;
			clone.seriesNumber       = this.seriesNumber;
			clone.modality           = this.modality;
			clone.manufact           = this.manufact;
			clone.tubeVoltage        = this.tubeVoltage;
			clone.tubeCurrent        = this.tubeCurrent;
			clone.seriesInstanceUID  = this.seriesInstanceUID;
			// Copying the flag makes a clone of a read-only instance read-only as well, and
			// nothing shown can clear it.
			clone.readOnlyFlag       = this.readOnlyFlag;
			return( clone );
		}

		#endregion
	}
}
