namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-画像位置
    /// </summary>
    public class DICOMImagePositionTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMImagePositionTag()
            : base(
                "画像位置",
                new byte[] { 0x00, 0x20, 0x00, 0x32 }, Endian.BigEndian, 3, new DICOMDSRepresentation())
        {
        }
    }
}
