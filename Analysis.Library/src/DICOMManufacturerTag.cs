namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-製造者
    /// </summary>
    public class DICOMManufacturerTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMManufacturerTag()
            : base(
                "製造者",
                new byte[] { 0x00, 0x08, 0x00, 0x70 }, Endian.BigEndian, 1, new DICOMLORepresentation())
        {
        }
    }
}
