namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-患者の性別
    /// </summary>
    public class DICOMPatientSexTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMPatientSexTag()
            : base(
                "患者の性別",
                new byte[] { 0x00, 0x10, 0x00, 0x40 }, Endian.BigEndian, 1, new DICOMCSRepresentation())
        {
        }
    }
}
