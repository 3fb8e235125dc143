namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-青パレットカラーＬＵＴ記述子
    /// </summary>
    public class DICOMBluePaletteColorLookupTableDescriptorTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMBluePaletteColorLookupTableDescriptorTag()
            : base(
                "青パレットカラーＬＵＴ記述子",
                new byte[] { 0x00, 0x28, 0x11, 0x03 }, Endian.BigEndian, 3, new DICOMUSRepresentation())
        {
        }
    }
}
