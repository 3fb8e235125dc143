namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-患者の名前
    /// </summary>
    public class DICOMPatientNameTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMPatientNameTag()
            : base(
                "患者の名前",
                new byte[] { 0x00, 0x10, 0x00, 0x10 }, Endian.BigEndian, 1, new DICOMPNRepresentation())
        {
        }
    }
}
