namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-縦列
    /// </summary>
    public class DICOMColumnsTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMColumnsTag()
            : base(
                "縦列",
                new byte[] { 0x00, 0x28, 0x00, 0x11 }, Endian.BigEndian, 1, new DICOMUSRepresentation())
        {
        }
    }
}
