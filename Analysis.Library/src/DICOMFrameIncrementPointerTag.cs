namespace Analysis.Library
{
    /// <summary>
    /// DICOMヘッダ-フレーム増分ポインタ
    /// </summary>
    public class DICOMFrameIncrementPointerTag : DICOMElementTag
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DICOMFrameIncrementPointerTag()
            : base(
                "フレーム増分ポインタ",
                new byte[] { 0x00, 0x28, 0x00, 0x09 }, Endian.BigEndian, -1, new DICOMATRepresentation())
        {
        }
    }
}
