namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-ＫＶＰ
    /// </summary>
    public class DICOMKVPTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMKVPTag()
            : base(
                "ＫＶＰ",
                new byte[] { 0x00, 0x18, 0x00, 0x60 }, Endian.BigEndian, 1, new DICOMDSRepresentation())
        {
        }
    }
}
