namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-画像データ
    /// </summary>
    public class DICOMPixelDataTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMPixelDataTag()
            : base(
                "画像データ",
                new byte[] { 0x7F, 0xE0, 0x00, 0x10 }, Endian.BigEndian, 1, new DICOMOWRepresentation())
        {
        }
    }
}
