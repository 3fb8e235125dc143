namespace Analysis.Library{
	/// <summary>
	/// エンディアン種別
	/// </summary>
	public enum Endian : byte{
		/// <summary>
		/// Backed by byte; UnKnown is zero, the default for an unset field.
		/// </summary>
		UnKnown = 0,
		LittleEndian = 1,
		BigEndian = 2,
	}//エンディアン種別
}//分析ロジックライブラリ
