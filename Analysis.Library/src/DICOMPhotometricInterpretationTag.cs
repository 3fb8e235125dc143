namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-光度測定解釈
    /// </summary>
    public class DICOMPhotometricInterpretationTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMPhotometricInterpretationTag()
            : base(
                "光度測定解釈",
                new byte[] { 0x00, 0x28, 0x00, 0x04 }, Endian.BigEndian, 1, new DICOMCSRepresentation())
        {
        }
    }
}
