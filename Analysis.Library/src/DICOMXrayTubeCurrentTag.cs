namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-Ｘ線管電流
    /// </summary>
    public class DICOMXrayTubeCurrentTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMXrayTubeCurrentTag()
            : base(
                "Ｘ線管電流",
                new byte[] { 0x00, 0x18, 0x11, 0x51 }, Endian.BigEndian, 1, new DICOMISRepresentation())
        {
        }
    }
}
