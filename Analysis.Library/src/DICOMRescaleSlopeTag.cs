namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-リスケール傾斜
    /// </summary>
    public class DICOMRescaleSlopeTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMRescaleSlopeTag()
            : base(
                "リスケール傾斜",
                new byte[] { 0x00, 0x28, 0x10, 0x53 }, Endian.BigEndian, 1, new DICOMDSRepresentation())
        {
        }
    }
}
