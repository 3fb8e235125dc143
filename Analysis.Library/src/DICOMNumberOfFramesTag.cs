namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-フレームの数
    /// </summary>
    public class DICOMNumberOfFramesTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMNumberOfFramesTag()
            : base(
                "フレームの数",
                new byte[] { 0x00, 0x28, 0x00, 0x08 }, Endian.BigEndian, 1, new DICOMISRepresentation())
        {
        }
    }
}
