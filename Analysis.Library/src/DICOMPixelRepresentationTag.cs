namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-画素表現
    /// </summary>
    public class DICOMPixelRepresentationTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMPixelRepresentationTag()
            : base(
                "画素表現",
                new byte[] { 0x00, 0x28, 0x01, 0x03 }, Endian.BigEndian, 1, new DICOMUSRepresentation())
        {
        }
    }
}
