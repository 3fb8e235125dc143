/*
 * Holds the information extracted for one DICOM file: its path plus patient, tomography and data
 * information objects, all set together by the constructor. ToStrings flattens the file name and
 * the patient and tomography strings into one array for display. WriteXML and ReadXML store and
 * restore all four parts inside a DICOMInformation element. ReadXML finds child elements by local
 * name, so their order in the XML does not matter, and replaces only the parts it finds.
 */
using System;
using System.Xml;
using System.IO;

namespace Analysis.Library
{
    /// <summary>
    /// DICOMファイルの基本情報を取得するクラスを定義します。
    /// </summary>
    public class DICOMInformation : IXML_IO
    {
        /// <summary>
        /// 定数文字列 DICOMインフォメーション
        /// </summary>
        internal const string XMLElement_DICOMInformation = "DICOMInformation"; // DICOMインフォメーションを示す文字列

        /// <summary>
        /// 定数文字列　画像ファイル名
        /// </summary>
        private const string XMLLocalName_DICOMImageFileName =
                    "DICOMImageFileName"; // 画像ファイル名

        #region メンバ変数

        /// <summary>
        /// ファイル名を代入する文字列フィールドです。
        /// </summary>
        private string fileName;
        /// <summary>
        /// 患者情報のインスタンスフィールドです。
        /// </summary>
        private PatientInformation patientInformation;
        /// <summary>
        /// トモグラフィ情報のインスタンスフィールドです。
        /// </summary>
        private TomographyInformation tomographyInformation;
        /// <summary>
        /// データ情報のインスタンスフィールドです。
        /// </summary>
        private DataInformation dataInformation;

        #endregion メンバ変数

        #region インスタンス生成

        /// <summary>
        /// パラメタ付のコンストラクタです。
        /// 指定したファイル名、患者情報、トモグラフィ情報、データ情報で初期化します。
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <param name="patientinformation">患者情報</param>
        /// <param name="tomographyinformation">トモグラフィ情報</param>
        /// <param name="datainformation">データ情報</param>
        public DICOMInformation(string filename, PatientInformation patientinformation,
                                        TomographyInformation tomographyinformation, DataInformation datainformation)
        {
            // ファイル名を初期化
            fileName = filename;
            // 患者情報を初期化
            patientInformation = patientinformation;
            // トモグラフィ情報を初期化
            tomographyInformation = tomographyinformation;
            // データ情報を初期化
            dataInformation = datainformation;
        }

        #endregion インスタンス生成

        #region プロパティ

        /// <summary>
        /// ファイル名を取得します。
        /// </summary>
        public string FileName
        {
            // The full path as given to the constructor or read from XML; ToStrings strips the
            // directory and extension.
            get { return fileName; }
        }
        /// <summary>
        /// 患者情報のインスタンスを取得します。
        /// </summary>
        public PatientInformation Patient
        {
            get { return patientInformation; }
        }
        /// <summary>
        /// トモグラフィ情報のインスタンスを取得します。
        /// </summary>
        public TomographyInformation Tomography
        {
            // DICOMImageFile.Read sorts slices by this object's InstanceNumber and takes
            // ImagePosition from it for the slice step.
            get { return tomographyInformation; }
        }
        /// <summary>
        /// データ情報のインスタンスを取得します。
        /// </summary>
        public DataInformation Data
        {
            // For objects built by DICOMImageFile, this holds whatever per-slice matrix, pixel
            // size, thickness and spacing values were found in that file.
            get { return dataInformation; }
        }

        #endregion プロパティ

        #region パブリックメソッド

        /// <summary>
        /// 文字列を配列に入れて返します。
        /// </summary>
        public string[] ToStrings()
        {
            // Both part objects must be non-null, since ToStrings is called on each without
            // checks.
            string[] returnStrs, patientStrs, tomoStrs;

            // カウンタ
            int counter = 0;

            patientStrs = patientInformation.ToStrings();
            tomoStrs = tomographyInformation.ToStrings();

            // One slot for the file name plus the two string arrays; with 5 patient strings and 3
            // tomography strings the result has 9 entries. The data information is not included.
            returnStrs = new string[1 + patientStrs.Length + tomoStrs.Length];

            // Entry 0 is the bare file name, for example img001 for a path ending in img001.dcm;
            // counter then continues at 1 with the patient strings, followed by the tomography
            // strings.
            returnStrs[counter++] = System.IO.Path.GetFileNameWithoutExtension(fileName);

            for (int i = 0; i < patientStrs.Length; i++)
            {
                returnStrs[counter++] = patientStrs[i];
            }

            for (int i = 0; i < tomoStrs.Length; i++)
            {
                returnStrs[counter++] = tomoStrs[i];
            }

            return returnStrs;
        }

        #endregion パブリックメソッド

        #region インターフェイスメソッド

        /// <summary>
        /// 各インスタンスの情報をxmlファイルに書き込むメソッドです。
        /// </summary>
        /// <param name="writer">xml書き込みを担当するインスタンスです。</param>
        public void WriteXML(XmlTextWriter writer)
        {
            // スタートエレメント
            writer.WriteStartElement(XMLElement_DICOMInformation);

            // 画像ファイル名
            writer.WriteElementString(XMLLocalName_DICOMImageFileName, fileName);

            // データ情報
            dataInformation.WriteXML(writer);

            // 患者情報
            patientInformation.WriteXML(writer);

            // トモグラフィ情報
            tomographyInformation.WriteXML(writer);

            // エンドエレメント
            writer.WriteEndElement();
        }
        /// <summary>
        /// 各インスタンスの情報をxmlファイルから読み込むメソッドです。
        /// </summary>
        /// <param name="reader">xml読み込みを担当するインスタンスです。</param>
        public void ReadXML(XmlTextReader reader)
        {
            // エレメント"DICOMインフォメーション"の位置まで読み込み位置を移動させます。
            while (reader.Name != XMLElement_DICOMInformation)
            {
                // Skips nodes until one named DICOMInformation is current; if the reader reaches
                // the end first, ReadXML returns and leaves every field unchanged.
                if (!reader.Read())
                {
                    return;
                }
            }

            // "DICOMインフォメーション"内を読み込みます
            while (reader.Read())
            {
                // Only element start nodes are dispatched, and each nested ReadXML gets the reader
                // at its own start element and advances it. The loop stops at the matching
                // DICOMInformation end element or at the end of input. A part missing from the XML
                // keeps its earlier value.
                if (reader.NodeType == XmlNodeType.Element)  // 読み込んでいるのが要素だったら
                {
                    // ローカル名が"画像ファイル名"だったら
                    if (reader.LocalName.Equals(XMLLocalName_DICOMImageFileName))
                    {
                        // ファイル名を読み込みます
                        fileName = reader.ReadString();
                    }
                    // ローカル名が"データインフォメーション"だったら
                    else if (reader.LocalName.Equals(DataInformation.XMLElement_DataInformation))
                    {
                        // データ情報のインスタンスを宣言し
                        dataInformation = new DataInformation();
                        // 読み込み処理を実施させます
                        dataInformation.ReadXML(reader);
                    }
                    // ローカル名が"患者インフォメーション"だったら
                    else if (reader.LocalName.Equals(PatientInformation.XMLElement_PatientInformation))
                    {
                        // 患者情報のインスタンスを宣言し
                        patientInformation = new PatientInformation();
                        // 読み込みを実施させます
                        patientInformation.ReadXML(reader);
                    }
                    // ローカル名が"検査情報"だったら
                    else if (reader.LocalName.Equals(TomographyInformation.XMLElement_TomographyInformation))
                    {
                        // トモグラフィ情報のインスタンスを宣言し
                        tomographyInformation = new TomographyInformation();
                        // 読み込みを実施させます
                        tomographyInformation.ReadXML(reader);
                    }
                }
                // 終了要素であり、要素名が"DICOMインフォメーション"ならば
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XMLElement_DICOMInformation)
                {
                    // 処理を終了させます
                    break;
                }
            }
        }

        #endregion インターフェイスメソッド
    }
}
