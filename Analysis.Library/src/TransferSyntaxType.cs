/*
 * Lists transfer syntaxes by VR encoding and byte order, plus a JPEG baseline entry.
 */
namespace Analysis.Library{
	/// <summary>
	/// 転送構文種列挙変数
	/// </summary>
	public enum TransferSyntaxType : int{
		UnKnown = 0,
		ExplicitVRBigEndian = 1,
		ExplicitVRLittleEndian = 2,
		ImplicitVRLittleEndian = 3,
		JPEGBaselineForLossy8BitImageCompression = 4,
	}//転送構文種列挙変数
}//分析ロジックライブラリ
