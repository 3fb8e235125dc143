namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-スライス間隔
    /// </summary>
    public class DICOMSpacingBetweenSlicesTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMSpacingBetweenSlicesTag()
            : base(
                "スライス間間隔",
                new byte[] { 0x00, 0x18, 0x00, 0x88 }, Endian.BigEndian, 1, new DICOMDSRepresentation())
        {
        }
    }
}
