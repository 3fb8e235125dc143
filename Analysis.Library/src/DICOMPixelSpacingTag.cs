namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-画素間隔
    /// </summary>
    public class DICOMPixelSpacingTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMPixelSpacingTag()
            : base(
                "画素間隔",
                new byte[] { 0x00, 0x28, 0x00, 0x30 }, Endian.BigEndian, 2, new DICOMDSRepresentation())
        {
        }
    }
}
