namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-内容時刻
    /// </summary>
    public class DICOMContentTimeTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMContentTimeTag()
            : base(
                "内容時刻",
                new byte[] { 0x00, 0x08, 0x00, 0x33 }, Endian.BigEndian, 1, new DICOMTMRepresentation())
        {
        }
    }
}
