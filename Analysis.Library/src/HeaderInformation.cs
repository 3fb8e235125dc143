/*
 * Bundles the data, patient and tomography records of an image header, and writes or reads them as
 * one HeaderInformation XML element. WriteXML nests the three records in a fixed order, data then
 * patient then tomography, and each record writes itself. ReadXML accepts them in any order: for
 * each record found it builds a fresh object and hands the reader to it, and it stops at the
 * closing HeaderInformation tag. Records absent from the XML keep the object already held.
 */
using System;
using System.Xml;

namespace Analysis.Library {
	/// <summary>
	/// XMLヘッダのバフォーマンスに対応した付帯情報を扱うクラスライブラリです。
	/// </summary>
	/// <creationdate>2004/09/21</creationdate>
	/// <lastupdate>2004/10/09</lastupdate>
	public class HeaderInformation : IXML_IO {

		#region private readonly string 定数
		/// <summary>
		/// XMLの項目名
		/// </summary>
		private const string XMLElement_HeaderInformation = "HeaderInformation";
		#endregion

		#region private field
		/// <summary>
		/// 患者情報
		/// </summary>
		private PatientInformation patientInformation;

		/// <summary>
		/// データ情報
		/// </summary>
		private DataInformation dataInformation;

		/// <summary>
		/// 検査/再構成情報
		/// </summary>
		private TomographyInformation tomographyInformation;
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="patientinformation">患者情報</param>
		/// <param name="datainformation">データ情報</param>
		/// <param name="tomographyinformation">検査/再構成の情報</param>
		public HeaderInformation(PatientInformation patientinformation,DataInformation datainformation,TomographyInformation tomographyinformation) {
			// References are stored as given, not copied, so the caller and this header share the
			// same record objects.
			this.patientInformation = patientinformation;
			this.dataInformation = datainformation;
			this.tomographyInformation = tomographyinformation;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public HeaderInformation() {
			// Empty records give WriteXML an object to write for each of the three elements.
			this.patientInformation = new PatientInformation();
			this.dataInformation = new DataInformation();
			this.tomographyInformation = new TomographyInformation();
		}

		#region public プロパティ(値)
		/// <summary>
		/// データ情報
		/// </summary>
		public DataInformation Data {
			get {
				return dataInformation;
			}
			// Assigning null here makes the next WriteXML call throw a NullReferenceException.
			set {
				this.dataInformation = value;
			}
		}
		
		/// <summary>
		/// 患者情報
		/// </summary>
		public PatientInformation Patient {
			get {
				return patientInformation;
			}
			set {
				this.patientInformation = value;
			}
		}

		/// <summary>
		/// 検査/再構成情報
		/// </summary>
		public TomographyInformation Tomography {
			get {
				return tomographyInformation;
			}
			set {
				this.tomographyInformation = value;
			}
		}
		#endregion

		#region IXML_IO メンバ
		/// <summary>
		/// XML形式で書き出し
		/// </summary>
		/// <param name="writer">XMLデータの書き込み先</param>
		public void WriteXML(XmlTextWriter writer) {
			// The write order is data, patient, tomography. ReadXML does not depend on this order.
			writer.WriteStartElement(HeaderInformation.XMLElement_HeaderInformation);
			this.dataInformation.WriteXML(writer);
			this.patientInformation.WriteXML(writer);
			this.tomographyInformation.WriteXML(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// XML形式で読み込み
		/// </summary>
		/// <param name="reader">XMLデータの読み込み先</param>
		public void ReadXML(XmlTextReader reader) {
			// Skips forward to the header element; if it never appears the values already held
			// are kept.
			while(reader.Name!=XMLElement_HeaderInformation) {
				if(!reader.Read()) {
					return;
				}
			}
			while(reader.Read()) {
				if(reader.NodeType == XmlNodeType.Element) {
					if(reader.LocalName.Equals("DataInformation")) {
						// A fresh object takes the record's place before reading, so values from
						// the previously held record are not carried into it.
						dataInformation = new DataInformation();
						dataInformation.ReadXML(reader);
					} else if(reader.LocalName.Equals("PatientInformation")) {
						patientInformation = new PatientInformation();
						this.patientInformation.ReadXML(reader);
					} else if(reader.LocalName.Equals("TomographyInformation")) {
						tomographyInformation = new TomographyInformation();
						this.tomographyInformation.ReadXML(reader);
					}
				} else if(reader.NodeType == XmlNodeType.EndElement) {
					// Only the HeaderInformation end tag stops the loop. End tags of the nested
					// records are passed over.
					if(reader.Name == XMLElement_HeaderInformation) {
						return;
					}
				}
			}
		}
		#endregion
	}
}
