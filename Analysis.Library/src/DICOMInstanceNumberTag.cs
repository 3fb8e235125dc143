namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-インスタンス番号
    /// </summary>
    public class DICOMInstanceNumberTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMInstanceNumberTag()
            : base(
                "インスタンス番号",
                new byte[] { 0x00, 0x20, 0x00, 0x13 }, Endian.BigEndian, 1, new DICOMISRepresentation())
        {
        }
    }
}
