namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-シリーズ番号
    /// </summary>
    public class DICOMSeriesNumberTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMSeriesNumberTag()
            : base(
                "シリーズ番号",
                new byte[] { 0x00, 0x20, 0x00, 0x11 }, Endian.BigEndian, 1, new DICOMISRepresentation())
        {
        }
    }
}
