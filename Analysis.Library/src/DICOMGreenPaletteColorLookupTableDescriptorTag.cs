namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-緑パレットカラーＬＵＴ記述子
    /// </summary>
    public class DICOMGreenPaletteColorLookupTableDescriptorTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMGreenPaletteColorLookupTableDescriptorTag()
            : base(
                "緑パレットカラーＬＵＴ記述子",
                new byte[] { 0x00, 0x28, 0x11, 0x02 }, Endian.BigEndian, 3, new DICOMUSRepresentation())
        {
        }
    }
}
