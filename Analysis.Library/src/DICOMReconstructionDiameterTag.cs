namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-再構成視野
    /// </summary>
    public class DICOMReconstructionDiameterTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMReconstructionDiameterTag()
            : base(
                "再構成直径",
                new byte[] { 0x00, 0x18, 0x11, 0x00 }, Endian.BigEndian, 1, new DICOMDSRepresentation())
        {
        }
    }
}
