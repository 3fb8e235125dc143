namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-モダリティ
    /// </summary>
    public class DICOMModalityTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMModalityTag()
            : base(
                "モダリティ",
                new byte[] { 0x00, 0x08, 0x00, 0x60 }, Endian.BigEndian, 1, new DICOMCSRepresentation())
        {
        }
    }
}
