namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-患者の年齢
    /// </summary>
    public class DICOMPatientAgeTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMPatientAgeTag()
            : base(
                "患者の年齢",
                new byte[] { 0x00, 0x10, 0x10, 0x10 }, Endian.BigEndian, 1, new DICOMASRepresentation())
        {
        }
    }
}
