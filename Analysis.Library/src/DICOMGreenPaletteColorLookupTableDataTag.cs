namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-緑パレットカラーＬＵＴデータ
    /// </summary>
    public class DICOMGreenPaletteColorLookupTableDataTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMGreenPaletteColorLookupTableDataTag()
            : base(
                "緑パレットカラーＬＵＴデータ",
                new byte[] { 0x00, 0x28, 0x12, 0x02 }, Endian.BigEndian, 1, new DICOMOWRepresentation())
        {
        }
    }
}
