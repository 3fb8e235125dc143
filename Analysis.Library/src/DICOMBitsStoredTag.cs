namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-格納ビット
    /// </summary>
    public class DICOMBitsStoredTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMBitsStoredTag()
            : base(
                "格納ビット",
                new byte[] { 0x00, 0x28, 0x01, 0x01 }, Endian.BigEndian, 1, new DICOMUSRepresentation())
        {
        }
    }
}
