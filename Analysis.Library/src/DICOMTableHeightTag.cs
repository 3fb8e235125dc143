namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-テーブル高さ
    /// </summary>
    public class DICOMTableHeightTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMTableHeightTag()
            : base(
                "テーブル高さ",
                new byte[] { 0x00, 0x18, 0x11, 0x30 }, Endian.BigEndian, 1, new DICOMDSRepresentation())
        {
        }
    }
}
