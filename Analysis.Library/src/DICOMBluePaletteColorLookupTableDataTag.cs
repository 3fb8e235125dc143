namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-青パレットカラーＬＵＴデータ
    /// </summary>
    public class DICOMBluePaletteColorLookupTableDataTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMBluePaletteColorLookupTableDataTag()
            : base(
                "青パレットカラーＬＵＴデータ",
                new byte[] { 0x00, 0x28, 0x12, 0x03 }, Endian.BigEndian, 1, new DICOMOWRepresentation())
        {
        }
    }
}
