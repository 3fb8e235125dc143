namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-患者位置
    /// </summary>
    public class DICOMPatientPositionTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMPatientPositionTag()
            : base(
                "患者位置",
                new byte[] { 0x00, 0x18, 0x51, 0x00 }, Endian.BigEndian, 1, new DICOMCSRepresentation())
        {
        }
    }
}
