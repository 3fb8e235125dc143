namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-横行
    /// </summary>
    public class DICOMRowsTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMRowsTag()
            : base(
                "横行",
                new byte[] { 0x00, 0x28, 0x00, 0x10 }, Endian.BigEndian, 1, new DICOMUSRepresentation())
        {
        }
    }
}
