namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-割り当てビット
    /// </summary>
    public class DICOMBitsAllocatedTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMBitsAllocatedTag()
            : base(
                "割り当てビット",
                new byte[] { 0x00, 0x28, 0x01, 0x00 }, Endian.BigEndian, 1, new DICOMUSRepresentation())
        {
        }
    }
}
