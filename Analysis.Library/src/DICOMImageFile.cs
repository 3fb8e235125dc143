/*
 * Builds one volume from a set of DICOM slice files. The constructor creates a DICOMFile per path,
 * all sharing one list of tag conversions. Read then parses each file in turn, turns its elements
 * into a DICOMInformation and a D2ImageData, and releases the elements before the next file. The
 * slices that were read are sorted by instance number, and the mean distance between neighbouring
 * image positions becomes the slice step. The slices then form a D3ImageData whose header takes
 * its patient and tomography details from the first sorted slice. The result goes to baseData and
 * the per-slice information to dicomInformations.
 */
using System;
using System.Collections;
using System.IO;

namespace Analysis.Library
{
    /// <summary>
    /// DICOMファイルを処理し、画像を取得できます。
    /// </summary>
    public class DICOMImageFile : ImageFile
    {
        /// <summary>
        /// DICOM画像ファイルから読み込む情報を保持する配列です。
        /// </summary>
        private DICOMInformation[] dicomInformations; // DICOM情報

        /// <summary>
        /// フルパスによるファイル名を保持する配列です。
        /// </summary>
        private DICOMFile[] dicomFiles; // DICOMファイル

        /// <summary>
        /// 現在の進捗率を返します。
        /// </summary>
        private int progress; // 進捗率表示用

        /// <summary>
        /// パラメタ付のコンストラクタです。
        /// 指定したパスからDICOMファイルを読み込みを行います。
        /// </summary>
        /// <param name="filepath">DICOMファイルを読み込むパス</param>
        public DICOMImageFile(string filepath)
            : this(Directory.GetFiles(Path.GetDirectoryName(filepath)))
        {
        }
        /// <summary>
        /// パラメタ付のコンストラクタです。
        /// 指定したDICOMファイル名を保持するファイルを初期化します。
        /// </summary>
        /// <param name="filenames">DICOMファイル名を保持する配列</param>
        public DICOMImageFile(string[] filenames)
            : base(filenames[0], FileTypes.DICOM)
        {
            // One tag array is shared by every DICOMFile in the folder, so each file parses only
            // these twelve elements and those the pixel data depends on, such as rows; fields
            // outside them, such as content time, keep their defaults in the extracted information.
            DICOMValueConversion[] tags = new DICOMValueConversion[12] {
                                    new DICOMStudyDateConversion(),
                                    new DICOMStudyTimeConversion(),
                                    new DICOMModalityConversion(),
                                    new DICOMPatientNameConversion(),
                                    new DICOMPatientIDConversion(),

                                    new DICOMSliceThicknessConversion(),
                                    new DICOMSpacingBetweenSlicesConversion(),
                                    new DICOMReconstructionDiameterConversion(),

                                    new DICOMInstanceNumberConversion(),
                                    new DICOMImagePositionConversion(),

                                    new DICOMPixelSpacingConversion(),
                                    new DICOMPixelDataConversion()
            };
            // One DICOMFile per path, in the order given, and nothing is read yet. Because base
            // receives filenames[0], the array must hold at least one name; the path constructor
            // supplies every file in the folder of filepath.
            dicomFiles = new DICOMFile[filenames.Length];
            for (int i = 0; i < filenames.Length; i++)
            {
                // A file whose Read later returns false is left out of the volume, so other files
                // listed in the folder do not stop loading as long as their Read returns false
                // rather than throwing.
                dicomFiles[i] = new DICOMFile(filenames[i], tags);
            }
        }
        /// <summary>
        /// 生成したDICOMファイルを取得します。
        /// </summary>
        public DICOMFile[] DicomFiles
        {
            get
            {
                // Returns the field itself, not a copy; replacing entries changes what later Read
                // and Exists calls use.
                return dicomFiles;
            }
        }
        /// <summary>
        /// 生成したDICOM情報を取得します。
        /// </summary>
        public DICOMInformation[] DICOMInformation
        {
            get
            {
                // Null until Read has completed. Afterwards it holds only the slices that were
                // read, ordered by ascending instance number, with each index matching the same
                // slice in the built volume.
                return dicomInformations;
            }
        }
        /// <summary>
        /// プログレス情報を取得します。
        /// </summary>
        public int Progress
        {
            get
            {
                // Zero-based index of the file Read attempted most recently, so it ends at
                // dicomFiles.Length - 1 rather than at the file count; Read resets it to 0 when it
                // starts.
                return progress;
            }
        }
        /// <summary>
        /// DICOM画像ファイルの読み込みを行います。
        /// </summary>
        /// <returns>読み込みの結果</returns>
        public override bool Read()
        {
            // 初期化
            progress = 0;

            // HeaderInformation
            HeaderInformation hce;
            // 3次元画像データ
            D3ImageData _ctvalue;
            // データ情報
            DataInformation _datainfromation;

            // ArrayList
            ArrayList arrayList_CT;
            // ArrayList
            ArrayList arrayList_ctVlaue;
            // CTデータ3次元配列
            D2ImageData[] d2imageData;
            // DICOMインフォメーション
            DICOMInformation[] dicomInformation;

            // スライスステップの値を計算
            float sliceStep = 0;

            // 表示用のCT値
            short _max, _min;

            // 読み込めたファイルの数
            int readCount = 0;

            //---------------------
            // 変数の初期化
            //---------------------
            arrayList_CT = new ArrayList();
            // The two lists grow in step: each successful file adds one entry to both, so index i
            // in one matches index i in the other, and readCount equals their length.
            arrayList_ctVlaue = new ArrayList();

            for (int j = 0; j < dicomFiles.Length; j++)
            {
                // A file that fails to read adds nothing to either list, so it leaves no
                // placeholder behind.
                bool temp = dicomFiles[j].Read();

                progress = j;

                // dicomファイル１つずつ読み込む
                if (temp)
                {
                    // Both conversions read the same Elements array, which must be used before
                    // Initialize below sets it to null.
                    arrayList_ctVlaue.Add(getDICOMInformation(dicomFiles[j].Name, dicomFiles[j].Elements));
                    arrayList_CT.Add(getDICOMImageData(dicomFiles[j].Elements));

                    readCount++;

                    // Clearing the element array means the DICOMFile no longer holds this file's
                    // parsed elements, so the collection that follows can reclaim whatever the
                    // converted objects do not still reference before the next file is parsed.
                    dicomFiles[j].Initialize();
                    GC.Collect();
                }
            }

            // Collect, wait for finalizers, then collect again, done twice, so objects freed only
            // after their finalizers have run are also reclaimed before sorting and volume
            // building start.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();


            // ArrayListを配列に入れる
            d2imageData = (D2ImageData[])arrayList_CT.ToArray(typeof(D2ImageData));
            // ArrayListを配列に入れる
            dicomInformation = (DICOMInformation[])arrayList_ctVlaue.ToArray(typeof(DICOMInformation));

            // Bubble sort by ascending InstanceNumber that swaps both arrays together, so each
            // image stays paired with its own information. Each outer pass moves the smallest
            // remaining number down to index k, and strict less-than keeps equal numbers in
            // reading order. Example with numbers 3, 1, 2: pass k=0 swaps 1 below 3, giving 1, 3,
            // 2; pass k=1 swaps 2 below 3, giving 1, 2, 3.
            for (int k = 0; k < readCount - 1; k++)
            {
                for (int l = readCount - 1; l > k; l--)
                {
                    if (dicomInformation[l].Tomography.InstanceNumber < dicomInformation[l - 1].Tomography.InstanceNumber)
                    {
                        DICOMInformation temp = dicomInformation[l];
                        dicomInformation[l] = dicomInformation[l - 1];
                        dicomInformation[l - 1] = temp;

                        // The image array gets the same swap, so index l still refers to the slice
                        // whose information was just moved.
                        D2ImageData t = d2imageData[l];
                        d2imageData[l] = d2imageData[l - 1];
                        d2imageData[l - 1] = t;
                    }
                }
            }


            // Sums the straight-line distances between each pair of neighbouring image positions
            // in sorted order; n slices give n - 1 distances.
            for (int i = 0; i < dicomInformation.Length - 1; i++)
            {
                // コペクタを宣言
                CoordinateF imagepositionA, imagepositionB, imagepositionAB;
                // 現在いるｙCT番号の位置情報
                imagepositionA = dicomInformation[i].Tomography.ImagePosition;
                // 次にいるCT番号の位置情報
                imagepositionB = dicomInformation[i + 1].Tomography.ImagePosition;
                // 現在の位置情報から次の位置情報を減算し
                imagepositionAB = imagepositionB - imagepositionA;
                // ベクトル値(長さ)を計算し
                sliceStep = sliceStep + imagepositionAB.GetVectorValue();
            }

            // 3次元画像データに取得した2次元画像データを入れてあげる
            _ctvalue = new D3ImageData(d2imageData, d2imageData[0].DataSize);

            // 最大値と最小値を取得
            _ctvalue.GetMaxMinValue(out _max, out _min);

            // データ情報を解析
            _datainfromation = new DataInformation();
            // ２番目にDICOMインフォメーションからマトリックス情報を入れる
            _datainfromation.MatrixSize = dicomInformation[0].Data.MatrixSize;
            // ４番目に配列の長さ
            _datainfromation.SliceNumber = dicomInformation.Length;
            // 位相数
            _datainfromation.PhaseNumber = 1;
            // ３番目にピクセルサイズ
            _datainfromation.PixelSize = dicomInformation[0].Data.PixelSize;
            // ５番目に（従来だと）スライスステップの値を　/  スライス枚数　-  1  /  Pixelサイズ
            _datainfromation.SliceStep = (sliceStep / (dicomInformation.Length - 1)) / dicomInformation[0].Data.PixelSize.X;
            // ６番目に最大値と最小値
            _datainfromation.MaxValue = _max;
            // The SliceStep set above is in pixels: the mean gap between positions divided by the
            // X pixel size of the first slice. For positions 0, 2.5 and 5 along one axis the
            // distances sum to 5, and 5 / (3 - 1) = 2.5; with a pixel size X of 0.5 this gives 5.
            // MaxValue and MinValue come from GetMaxMinValue over the whole volume.
            _datainfromation.MinValue = _min;
            // Every field is assigned before ReadOnly is applied, and the returned object is the
            // one HeaderInformation receives below.
            _datainfromation = DataInformation.ReadOnly(_datainfromation);

            // アプリケーション用ヘッダを作成
            hce = new HeaderInformation(dicomInformation [0].Patient, _datainfromation, dicomInformation[0].Tomography);

            // Gives the collector another full pass, with finalizers, before BaseData is created.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();


            // BaseDataを作る
            baseData = new BaseData(_ctvalue, hce);
            // dicomInformationを実体にあてはめる
            dicomInformations = dicomInformation;



            // A final full collection pass after the results have been stored in the fields.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Returns true whenever it gets this far, because unreadable files were skipped
            // earlier. At least one file must have been read, since d2imageData[0] and
            // dicomInformation[0] are used above.
            return true;
        }
        /// <summary>
        /// ファイルの存在を確認します。
        /// </summary>
        /// <returns>ファイルの存在したかどうか</returns>
        public override bool Exists()
        {
            // Checks every path held by dicomFiles, including files Read may have skipped, and
            // returns false at the first missing one; the base Exists, which checks only the first
            // file, is not used.
            FileInfo file;
            for (int i = 0; i < dicomFiles.Length; i++)
            {
                file = new FileInfo(dicomFiles[i].Name);
                if (!file.Exists)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 要素配列を指定して、DICOM情報を取得します。
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <param name="elements">DICOM要素の配列</param>
        private DICOMInformation getDICOMInformation(string filename, DICOMDataElement[] elements)
        {
            // DICOMインフォメーションを宣言
            DICOMInformation dicomInformation;

            // トモグラフィーを宣言
            TomographyInformation tomographyInformation;

            // データ情報の実体を生成
            DataInformation _datainformation = new DataInformation();
            // 患者情報の実体を生成
            PatientInformation _patientinformation = new PatientInformation();

            // トモグラフィーの実体を生成
            tomographyInformation = new TomographyInformation();

            // 要素分繰り返す
            for (int i = 0; i < elements.Length; i++)
            {
                //---------------------
                // 6.射影日付
                //---------------------
                if ((elements[i].Tag) is DICOMStudyDateTag)
                {
                    // ToString("d") gives the short date pattern of the current culture, so the
                    // stored text depends on the culture settings of the machine.
                    _patientinformation.StudyDate = ((DateTime)elements[i].Value).ToString("d");
                }//---------------------
                 // 7.内容日付
                 //---------------------
                else if ((elements[i].Tag) is DICOMContentDateTag)
                {
                }
                else if ((elements[i].Tag) is DICOMStudyTimeTag)
                {
                    // フォーマット済み。
                    _patientinformation.StudyTime = ((TimeSpan)elements[i].Value).ToString();
                }
                else if ((elements[i].Tag) is DICOMContentTimeTag)
                {
                    // int に変換。
                    tomographyInformation.ContentTime =
                                    (int)((TimeSpan)elements[i].Value).TotalMilliseconds;
                }//---------------------
                 // 16.撮影モード
                 //---------------------
                else if ((elements[i].Tag) is DICOMModalityTag)
                {
                    // 文字列　変換済み。
                    string modality = (string)elements[i].Value;

                    // Exact, case-sensitive comparison of the converted string: "CT", "MR" and
                    // "XR" map to their Modalitys values, and any other text, including null,
                    // falls through to Unknown.
                    if (modality == "CT")
                    {
                        tomographyInformation.Modality = Modalitys.CT;
                    }
                    else if (modality == "MR")
                    {
                        tomographyInformation.Modality = Modalitys.MRI;
                    }
                    else if (modality == "XR")
                    {
                        tomographyInformation.Modality = Modalitys.XR;
                    }
                    else
                    {
                        tomographyInformation.Modality = Modalitys.Unknown;
                    }
                }//---------------------
                 // 47.ベンダー（メーカ）
                 //---------------------
                else if ((elements[i].Tag) is DICOMManufacturerTag)
                {
                    // 文字列 変換済み。
                    tomographyInformation.Manufact = (string)elements[i].Value;
                }//---------------------
                 // 87.被験者名
                 //---------------------
                else if ((elements[i].Tag) is DICOMPatientNameTag)
                {
                    // 文字列 変換済み。
                    _patientinformation.PatientName = (string)elements[i].Value;
                }//---------------------
                 // 88.被験者ＩＤコード
                 //---------------------
                else if ((elements[i].Tag) is DICOMPatientIDTag)
                {
                    // 文字列 変換済み。
                    _patientinformation.PatientID = (string)elements[i].Value;
                }//---------------------
                 // 88.被験者誕生日
                 //---------------------
                else if ((elements[i].Tag) is DICOMPatientBirthDateTag)
                {
                    // フォーマット済み。
                    _patientinformation.BirthDate = ((DateTime)elements[i].Value).ToString("d");
                }//---------------------
                 // 88.被験者の性別
                 //---------------------
                else if ((elements[i].Tag) is DICOMPatientSexTag)
                {
                    // 文字列 変換済み。
                    _patientinformation.Sex = (string)elements[i].Value;
                }//---------------------
                 // 89.被験者の年齢
                 //---------------------
                else if ((elements[i].Tag) is DICOMPatientAgeTag)
                {
                    // foarmat済み。
                    _patientinformation.Age =
                                    ((int)elements[i].Value).ToString();
                }//---------------------
                 //  部位
                 //---------------------
                else if ((elements[i].Tag) is DICOMBodyPartExaminedTag)
                {
                }//--------------------
                 // スキャン情報
                 //--------------------
                else if ((elements[i].Tag) is DICOMScanningSequenceTag)
                {
                }//--------------------
                 // スライス間隔
                 //--------------------
                else if ((elements[i].Tag) is DICOMSliceThicknessTag)
                {
                    // double
                    _datainformation.SliceThickness = (double)elements[i].Value;
                }
                else if ((elements[i].Tag) is DICOMSpacingBetweenSlicesTag)
                {
                    // This per-slice SliceStep is the spacing-between-slices value; Read computes
                    // the SliceStep of the volume separately from image positions and does not use
                    // it.
                    _datainformation.SliceStep = (double)elements[i].Value;
                }
                else if ((elements[i].Tag) is DICOMReconstructionDiameterTag)
                {
                    tomographyInformation.FOV = (double)elements[i].Value;
                }//---------------------
                 // シリーズ情報
                 //---------------------
                else if ((elements[i].Tag) is DICOMSeriesInstanceUIDTag)
                {
                    tomographyInformation.SeriesInstanceUID = (string)elements[i].Value;
                }
                else if ((elements[i].Tag) is DICOMSeriesNumberTag)
                {
                    // The integer-string value is unboxed as long first, because unboxing must
                    // name the exact boxed type, and is then narrowed to int.
                    tomographyInformation.SeriesNumber = (int)(long)elements[i].Value;
                }
                else if ((elements[i].Tag) is DICOMAcquisitionNumberTag)
                {
                    tomographyInformation.AcquisitionNumber = (int)(long)elements[i].Value;
                }
                else if ((elements[i].Tag) is DICOMInstanceNumberTag)
                {
                    tomographyInformation.InstanceNumber = (int)(long)elements[i].Value;
                }//--------------------
                 // 画像位置を取得
                 //--------------------
                else if ((elements[i].Tag) is DICOMImagePositionTag)
                {
                    // The image position needs at least three entries; they are narrowed from
                    // double to float for the CoordinateF that Read subtracts between neighbouring
                    // slices.
                    double[] dArray = ((double[])elements[i].Value);
                    tomographyInformation.ImagePosition =
                                new CoordinateF((float)dArray[0], (float)dArray[1], (float)dArray[2]);
                }//--------------------
                 // 画像の向きを取得
                 //--------------------
                else if ((elements[i].Tag) is DICOMImageOrientationTag)
                {
                }//--------------------
                 // マトリクスを取得
                 //--------------------
                else if ((elements[i].Tag) is DICOMRowsTag)
                {
                    // Rows and Columns both write the single MatrixSize, so whichever comes later
                    // in the element array wins; for a 512 by 512 image either gives 512.
                    _datainformation.MatrixSize = (short)elements[i].Value;
                }
                else if ((elements[i].Tag) is DICOMColumnsTag)
                {
                    _datainformation.MatrixSize = (short)elements[i].Value;
                }//--------------------
                 // ピクセルサイズ
                 //--------------------
                else if ((elements[i].Tag) is DICOMPixelSpacingTag)
                {
                    // Pixel spacing supplies X and Y, and Z is set to 0; Read divides by
                    // PixelSize.X of the first sorted slice to express the slice step in pixels.
                    double[] dArray = ((double[])elements[i].Value);
                    _datainformation.PixelSize =
                                new CoordinateF((float)dArray[0], (float)dArray[1], 0.0F);
                }
            }

            // 読み取り専用にする
            _patientinformation = PatientInformation.ReadOnly(_patientinformation);
            // Patient and tomography information are made read-only before being stored; the data
            // information is passed in as built.
            tomographyInformation = TomographyInformation.ReadOnly(tomographyInformation);

            // DICOM情報の実体に設定
            dicomInformation = new DICOMInformation(filename, _patientinformation, tomographyInformation, _datainformation);

            // DICOM情報を返す
            return dicomInformation;
        }
        /// <summary>
        /// 要素の配列を指定して２次元配列データを取得します。
        /// </summary>
        /// <param name="elements">DICOM要素の配列</param>
        private D2ImageData getDICOMImageData(DICOMDataElement[] elements)
        {
            // マトリクスの値
            int row = 0;
            // マトリクスの値
            int col = 0;

            // Stays null if no pixel data element is present; Read still adds that null, so the
            // two lists keep matching indexes.
            D2ImageData imageData = null;

            // 要素分繰り返す
            for (int i = 0; i < elements.Length; i++)
            {
                //--------------------
                // 横行を取得
                //--------------------
                if ((elements[i].Tag) is DICOMRowsTag)
                {
                    // 変換済み
                    row = (short)elements[i].Value;
                }//--------------------
                 // 縦列を取得
                 //--------------------
                else if ((elements[i].Tag) is DICOMColumnsTag)
                {
                    // 変換済み
                    col = (short)elements[i].Value;
                }//--------------------
                 // 画像データ取得
                 //--------------------
                else if ((elements[i].Tag) is DICOMPixelDataTag)
                {
                    // 画像値は変換済み
                    short[] pixelData = (short[])elements[i].Value;
                    // The size uses the row and col values seen so far, so Rows and Columns must
                    // come before the pixel data in the element array; otherwise 0 is used.
                    imageData = new D2ImageData(pixelData, new System.Drawing.Size(row, col));
                }
            }
            return imageData;
        }
    }
}
