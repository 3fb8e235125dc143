namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-スキャニングシーケンス
    /// </summary>
    public class DICOMScanningSequenceTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMScanningSequenceTag()
            : base(
                "スキャニングシーケンス",
                new byte[] { 0x00, 0x18, 0x00, 0x20 }, Endian.BigEndian, 1, new DICOMCSRepresentation())
        {
        }
    }
}
