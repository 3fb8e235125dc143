namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-検査時刻
    /// </summary>
    public class DICOMStudyTimeTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMStudyTimeTag()
            : base(
                "検査時刻",
                new byte[] { 0x00, 0x08, 0x00, 0x30 }, Endian.BigEndian, 1, new DICOMTMRepresentation())
        {
        }
    }
}
