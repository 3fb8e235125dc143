namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-リスケール切片
    /// </summary>
    public class DICOMRescaleInterceptTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMRescaleInterceptTag()
            : base(
                "リスケール切片",
                new byte[] { 0x00, 0x28, 0x10, 0x52 }, Endian.BigEndian, 1, new DICOMDSRepresentation())
        {
        }
    }
}
