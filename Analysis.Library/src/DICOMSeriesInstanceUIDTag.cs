namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-シリーズインスタンスUID
    /// </summary>
    public class DICOMSeriesInstanceUIDTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMSeriesInstanceUIDTag()
            : base(
                "シリーズインスタンスUID",
                new byte[] { 0x00, 0x20, 0x00, 0x0E }, Endian.BigEndian, 1, new DICOMUIRepresentation())
        {
        }
    }
}
