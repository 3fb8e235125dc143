namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-スライス厚さ
    /// </summary>
    public class DICOMSliceThicknessTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMSliceThicknessTag()
            : base(
                "スライス厚さ",
                new byte[] { 0x00, 0x18, 0x00, 0x50 }, Endian.BigEndian, 1, new DICOMDSRepresentation())
        {
        }
    }
}
