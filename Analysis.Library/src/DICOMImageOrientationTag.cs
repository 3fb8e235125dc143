namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-画像方向
    /// </summary>
    public class DICOMImageOrientationTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMImageOrientationTag()
            : base(
                "画像方向",
                new byte[] { 0x00, 0x20, 0x00, 0x37 }, Endian.BigEndian, 6, new DICOMDSRepresentation())
        {
        }
    }
}
