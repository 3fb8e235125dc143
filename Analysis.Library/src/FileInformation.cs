using System;
using System.IO;

namespace Analysis.Library
{
    /// <summary>
    /// ファイルの情報を提供する基本クラスです。
    /// </summary>
    public class FileInformation
    {
        /// <summary>
        /// ファイルの種類を定義する列挙データです。
        /// </summary>
        [Flags]
        public enum FileTypes
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0,
            /// <summary>
            /// BMPヘッダファイル
            /// </summary>
            BMP = 0x00000001,
            /// <summary>
            /// FSファイル
            /// </summary>
            FS = 0x00000002,
            /// <summary>
            /// FSイメージファイル
            /// </summary>
            FSImage = 0x00000004,
            /// <summary>
            /// DICOMイメージファイル
            /// </summary>
            DICOM = 0x00000008,

            /// <summary>
            /// 非ヘッダファイル
            /// </summary>
            NonHeader = 0x00000010,
            /// <summary>
            /// プリミティブファイル
            /// </summary>
            Primitive = 0x00000020,
            /// <summary>
            /// ポラリス座標変換ファイル
            /// </summary>
            PolarisRigidBody = 0x0000040,
            /// <summary>
            /// 境界線ファイル
            /// </summary>
            Edge = 0x00000080,
            /// <summary>
            /// 歪補正ファイル
            /// </summary>
            DistortionCorrection = 0x00000100,
            /// <summary>
            /// マスクデータファイル
            /// </summary>
            MaskData = 0x00000200,
            /// <summary>
            /// Ｉｎｆファイル
            /// </summary>
            Inf = 0x00000400,
            /// <summary>
            /// Ｉｎｆイメージファイル
            /// </summary>
            InfImage = 0x00000800,

            /// <summary>
            /// 全画像フォルダファイル
            /// </summary>
            AllImageFile = FS | DICOM | NonHeader | Inf,
            /// <summary>
            /// 全てのファイル
            /// </summary>
            All = FS | DICOM | NonHeader | Primitive |
                                Edge | DistortionCorrection | MaskData | Inf
        };
        /// <summary>
        /// ファイル名を表す文字列フィールドです。
        /// ファイルのフルパスを返します。
        /// </summary>
        protected string name; // ファイル名
        /// <summary>
        /// ファイルの種類を表すフィールドです。
        /// </summary>
        protected FileTypes type; // ファイルの種類
        /// <summary>
        /// FileInfoクラスのインスタンスフィールドです。
        /// </summary>
        protected System.IO.FileInfo information;

        /// <summary>
        /// デフォルトコンストラクタです。
        /// </summary>
        protected FileInformation()
        {
            // The parameterless constructor leaves information null, so FileSize, Information and
            // Exists must not be used on an instance built this way.
            name = null;
            type = FileTypes.None;
        }
        /// <summary>
        /// パラメタ付きのコンストラクタです。
        /// 指定したファイル名、ファイルのタイプで初期化します。
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <param name="filetype">ファイルのタイプ</param>
        protected FileInformation(string filename, FileTypes filetype)
        {
            // The path is stored as given; it is a full path only if the caller passed one.
            name = filename;
            type = filetype;
            // FileInfo is created here but not refreshed later, so Exists and Length reflect the
            // file state when first queried, not necessarily the current state.
            information = new FileInfo(name);
        }
        /// <summary>
        /// ファイル名を返します。
        /// ファイルのフルパスを返します。
        /// </summary>
        public string Name
        {  // ゲトメッソド
            get { return name; }
        }
        /// <summary>
        /// ファイルのタイプを返します。
        /// </summary>
        public FileTypes Type
        {  // ゲトメッソド
            get { return type; }
        }
        /// <summary>
        /// ファイルのサイズを返します。
        /// </summary>
        public virtual long FileSize
        {  // ファイルサイズを返します。
            // Throws if the file does not exist, because FileInfo.Length requires an existing
            // file.
            get { return information.Length; }
        }
        /// <summary>
        /// FileInfoのインスタンスを取得します。
        /// </summary>
        public FileInfo Information
        {  // FileInfoクラスのインスタンスを返します。
            get { return information; }
        }
        /// <summary>
        /// ファイルを読み込みます。
        /// </summary>
        /// <returns>　読み込みが成功したかどうか</returns>
        public virtual bool Read() { return false; }
        /// <summary>
        /// ファイルを書き込みます。
        /// </summary>
        /// <returns>書き込みが成功したかどうか</returns>
        public virtual bool Write() { return false; }
        /// <summary>
        /// ファイルの存在を確認します。
        /// </summary>
        /// <returns>ファイルが存在するかどうか</returns>
        public virtual bool Exists()
        {
            // Base behaviour checks only the single file passed to the constructor; derived types
            // that cover several files override this.
            return information.Exists;
        }
    }
}
