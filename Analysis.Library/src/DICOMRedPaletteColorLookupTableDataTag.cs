namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-赤パレットカラーＬＵＴデータ
    /// </summary>
    public class DICOMRedPaletteColorLookupTableDataTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMRedPaletteColorLookupTableDataTag()
            : base(
                "赤パレットカラーＬＵＴデータ",
                new byte[] { 0x00, 0x28, 0x12, 0x01 }, Endian.BigEndian, 1, new DICOMOWRepresentation())
        {
        }
    }
}
