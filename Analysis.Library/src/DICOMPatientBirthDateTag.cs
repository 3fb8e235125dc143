namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-患者の誕生日
    /// </summary>
    public class DICOMPatientBirthDateTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMPatientBirthDateTag()
            : base(
                "患者の誕生日",
                new byte[] { 0x00, 0x10, 0x00, 0x30 }, Endian.BigEndian, 1, new DICOMDARepresentation())
        {
        }
    }
}
