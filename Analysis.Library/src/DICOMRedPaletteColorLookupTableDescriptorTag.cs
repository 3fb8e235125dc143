namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-赤パレットカラーＬＵＴ記述子
    /// </summary>
    public class DICOMRedPaletteColorLookupTableDescriptorTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMRedPaletteColorLookupTableDescriptorTag()
            : base(
                "赤パレットカラーＬＵＴ記述子",
                new byte[] { 0x00, 0x28, 0x11, 0x01 }, Endian.BigEndian, 3, new DICOMUSRepresentation())
        {
        }
    }
}
