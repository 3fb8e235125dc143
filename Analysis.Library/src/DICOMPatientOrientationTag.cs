namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-患者方向
    /// </summary>
    public class DICOMPatientOrientationTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMPatientOrientationTag()
            : base(
                "患者方向",
                new byte[] { 0x00, 0x20, 0x00, 0x20 }, Endian.BigEndian, 1, new DICOMCSRepresentation())
        {
        }
    }
}
