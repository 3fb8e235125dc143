namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-検査部位
    /// </summary>
    public class DICOMBodyPartExaminedTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMBodyPartExaminedTag()
            : base(
                "検査部位",
                new byte[] { 0x00, 0x18, 0x00, 0x15 }, Endian.BigEndian, 1, new DICOMCSRepresentation())
        {
        }
    }
}
