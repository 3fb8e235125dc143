namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-患者ＩＤ
    /// </summary>
    public class DICOMPatientIDTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMPatientIDTag()
            : base(
                "患者ＩＤ",
                new byte[] { 0x00, 0x10, 0x00, 0x20 }, Endian.BigEndian, 1, new DICOMLORepresentation())
        {
        }
    }
}
