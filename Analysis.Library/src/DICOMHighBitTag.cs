namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-高位ビット
    /// </summary>
    public class DICOMHighBitTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMHighBitTag()
            : base(
                "高位ビット",
                new byte[] { 0x00, 0x28, 0x01, 0x02 }, Endian.BigEndian, 1, new DICOMUSRepresentation())
        {
        }
    }
}
