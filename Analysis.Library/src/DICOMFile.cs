/*
 * Reads one DICOM file into memory and extracts a chosen set of elements from it. The tag
 * conversions are fixed at construction, either the default list or one given by the caller. Read
 * hands them to a DICOMStream built over an in-memory copy of the file. On success the parsed
 * elements are kept in elements and exposed through Elements until the next Read or Initialize
 * clears them. Construction only stores the path and the tags; nothing is opened until Read is
 * called.
 */
using System.IO;

namespace Analysis.Library
{
    /// <summary>
    /// DICOMファイルから画像情報、患者情報などを読み込みます。
    /// </summary>
    public class DICOMFile : FileInformation
    {
        /// <summary>
        /// DICOMファイルを読み込むためのストリームです。
        /// </summary>
        private DICOMStream stream; // ヘッダーファイルを読み込むストリーム
        /// <summary>
        /// DICOMファイルから読み込むタグの配列です
        /// </summary>
        private DICOMValueConversion[] tags;
        /// <summary>
        /// DICOMファイルからDICOMElementを配列データで保持するフィールドです。
        /// </summary>
        private DICOMDataElement[] elements;

        /// <summary>
        /// DICOMファイルを読み込みます。
        /// あらかじめデフォルトで用意されている、タグの配列を読み込み
        /// 指定したファイル名でDICOMストリームを初期化します。
        /// </summary>
        /// <param name="filename">DICOMファイル名</param>
        public DICOMFile(string filename)
            : this(
                    filename,
                    new DICOMValueConversion[] {
                                        // 検査の日付
                                        new DICOMStudyDateConversion(),
                                        // 内容の日付
                                        new DICOMContentDateConversion(),
                                        // 検査時刻
                                        new DICOMStudyTimeConversion(),
                                        // 内容時刻
                                        new DICOMContentTimeConversion(),
                                        // モダリティ
                                        new DICOMModalityConversion(),
                                        // 製造者
                                        new DICOMManufacturerConversion(),
                                        // 患者の名前
                                        new DICOMPatientNameConversion(),
                                        // 患者ＩＤ
                                        new DICOMPatientIDConversion(),
                                        // 患者の誕生日
                                        new DICOMPatientBirthDateConversion(),
                                        // 患者の性別
                                        new DICOMPatientSexConversion(),
                                        // 患者の年齢
                                        new DICOMPatientAgeConversion(),
                                        // 検査部位
                                        new DICOMBodyPartExaminedConversion(),
                                        // スキャニングシーケンス
                                        new DICOMScanningSequenceConversion(),

                                        // スライス厚さ
                                        new DICOMSliceThicknessConversion(),
                                        // スライス間隔
                                        new DICOMSpacingBetweenSlicesConversion(),
                                        // 再構成直径
                                        new DICOMReconstructionDiameterConversion(),

                                        // シリーズインスタンスUID
                                        new DICOMSeriesInstanceUIDConversion(),
                                        // シリーズ番号
                                        new DICOMSeriesNumberConversion(),
                                        // 収集番号
                                        new DICOMAcquisitionNumberConversion(),
                                        // インスタンス番号
                                        new DICOMInstanceNumberConversion(),
                                        // 画像位置
                                        new DICOMImagePositionConversion(),
                                        // 画像方向
                                        new DICOMImageOrientationConversion(),

                                        // 横行
                                        new DICOMRowsConversion(),
                                        // 縦列
                                        new DICOMColumnsConversion(),
                                        // 画素間隔
                                        new DICOMPixelSpacingConversion(),
                                        // 画像データ
                                        new DICOMPixelDataConversion()
                                }
            )
        {
        }

        /// <summary>
        /// DICOMファイルを読み込みます。
        /// 指定したファイル名とタグの配列でDICOMストリームを初期化します。
        /// </summary>
        /// <param name="filename">DICOMファイル名</param>
        /// <param name="tags">DICOMタグの配列</param>
        public DICOMFile(string filename, DICOMValueConversion[] tags)
            : base(filename, FileTypes.DICOM)
        {
            // tagsを初期化
            this.tags = tags;
        }

        /// <summary>
        /// DICOMElementのオブジェクトを配列として得ます。
        /// </summary>
        public DICOMDataElement[] Elements
        {
            // Null before the first Read, after a failed Read and after Initialize; otherwise the
            // array that DICOMStream.DataElements returned on the last successful Read.
            get { return elements; }
        }

        /// <summary>
        /// DICOM画像データを読み込みます。
        /// </summary>
        /// <returns>読み込みが成功したかどうか</returns>
        public override bool Read()
        {
            // elementsを初期化
            elements = null;

            // すべての読み込んだ要素を取得
            bool result = false;

            //-------------------------------
            // 指定したファイル名のファイルを開く
            //-------------------------------
            // メモリストリーム
            MemoryStream overallMS = null;
            // ファイルストリームの実体
            FileStream overallFS = null;

            // 全てのファイルを読み込む(byte)
            byte[] overallbyte;
            // byte配列に読み込んだ要素と、ストリームから受け取ったバイトを照合するフラグ
            int readOverall = 0;

            // The whole file goes into one byte array through a single Read call sized to the file
            // length. If that call returns fewer bytes, Read returns false and the finally block
            // still closes the FileStream. Exceptions from opening or parsing are not caught here;
            // they reach the caller after the cleanup below.
            try
            {
                //-------------------------------
                // ファイルを開く
                //-------------------------------
                overallFS = new FileStream(name, FileMode.Open, FileAccess.Read);
                // byteを初期化
                overallbyte = new byte[overallFS.Length];
                // ストリームの先頭位置を指定
                overallFS.Seek(0, SeekOrigin.Begin);

                // 読み込んだ要素とストリームの要素を照合
                readOverall = overallFS.Read(overallbyte, 0, (int)(overallFS.Length));

                // 照合してなかったらfalseを返す
                if (readOverall != overallFS.Length)
                {
                    // 読み込みに失敗したのでfalseを返す
                    return result;
                }

                //-------------------------------
                // DICOMストリームを初期化
                //-------------------------------
                // メモリストリームを初期化
                overallMS = new MemoryStream(overallbyte, false);
                // ストリームを生成
                stream = new DICOMStream(overallMS);

                // タグを解析し配列に登録
                for (int i = 0; i < tags.Length; i++)
                {
                    // タグを配列に追加
                    stream.Add(tags[i]);
                }

                // ストリームから各タグを読み取る
                result = stream.Read();

                // elements is published only when stream.Read reports success, so a failed parse
                // leaves it null as set at the top of Read rather than holding a partial array.
                if (result)
                {
                    // 読み込んだelementを配列に入れる
                    elements = stream.DataElements;
                }

            }
            finally
            {
                //-------------------------------
                // 全て正常終了されていたらファイルを閉じる
                //-------------------------------
                if (stream != null)
                {
                    // Dropping the DICOMStream reference lets it be collected once its
                    // DataElements result has been taken; after this the parsed elements stay
                    // reachable only through elements.
                    stream = null;
                }
                // メモリストリームを閉じる
                if (overallMS != null)
                {
                    // The MemoryStream wraps the byte array read above and was created with
                    // writable set to false, so closing it only releases it; it is still null when
                    // the read was short or opening the file threw.
                    overallMS.Close();
                }
                // ファイルストリームを閉じる
                if (overallFS != null)
                {
                    // Closed after the MemoryStream; it is null only when opening the file threw.
                    overallFS.Close();
                }

            }

            // True only when the whole file was read and the DICOMStream parse succeeded.
            return result;
        }

        /// <summary>
        /// 読み込んだ要素を初期化します。
        /// </summary>
        public void Initialize()
        {
            // elementsを初期化
            elements = null;
        }

    }
}
