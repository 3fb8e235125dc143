namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-画素あたりサンプル
    /// </summary>
    public class DICOMSamplesPerPixelTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMSamplesPerPixelTag()
            : base(
                "画素あたりサンプル",
                new byte[] { 0x00, 0x28, 0x00, 0x02 }, Endian.BigEndian, 1, new DICOMUSRepresentation())
        {
        }
    }
}
