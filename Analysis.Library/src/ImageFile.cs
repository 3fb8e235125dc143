namespace Analysis.Library
{
    /// <summary>
    /// 画像ファイルから患者情報、位置情報、データ情報などを取得します。
    /// </summary>
    public class ImageFile : FileInformation
    {
        /// <summary>
        /// 画像ファイルの最大数です。
        /// </summary>
        protected const int ImageFileMax = 512; // 画像ファイルの最大値

        /// <summary>
        /// 基本データクラスのインスタンスフィールドです。
        /// </summary>
        protected BaseData baseData; // 画像情報を取得するメンバ変数

        /// <summary>
        /// パラメタ付のコンストラクタです。
        /// 指定したファイル名とファイルのタイプで初期化します。
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <param name="filetype">ファイルのタイプ</param>
        protected ImageFile(string filename, FileTypes filetype)
            : base(filename, filetype)
        {
            // baseData stays null until a derived Read succeeds, so ImageBaseData returns null
            // before that.
            baseData = null;
        }

        /// <summary>
        /// ベースデータクラスを取得します。
        /// </summary>
        public BaseData ImageBaseData
        {
            get
            {
                return baseData;
            }
        }
        /// <summary>
        /// イメージファイルを読み込みます。
        /// </summary>
        /// <returns>読み込み結果</returns>
        public override bool Read()
        {
            // The base image file cannot read anything; derived types supply the real Read.
            return false;
        }
        /// <summary>
        /// ファイルの存在を確認します。
        /// </summary>
        /// <returns>画像ファイルの存在したかどうか</returns>
        public override bool Exists()
        {
            return base.Exists();
        }
    }
}
