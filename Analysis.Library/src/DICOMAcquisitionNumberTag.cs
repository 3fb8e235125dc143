namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-収集番号
    /// </summary>
    public class DICOMAcquisitionNumberTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMAcquisitionNumberTag()
            : base(
                "収集番号",
                new byte[] { 0x00, 0x20, 0x00, 0x12 }, Endian.BigEndian, 1, new DICOMISRepresentation())
        {
        }
    }
}
