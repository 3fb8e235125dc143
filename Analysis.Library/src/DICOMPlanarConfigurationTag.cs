namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-面構成
    /// </summary>
    public class DICOMPlanarConfigurationTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMPlanarConfigurationTag()
            : base(
                "面構成",
                new byte[] { 0x00, 0x28, 0x00, 0x06 }, Endian.BigEndian, 1, new DICOMUSRepresentation())
        {
        }
    }
}
