namespace Analysis.Library{
	/// <summary>
	///  VL値インタフェース
	/// </summary>
	public interface IDICOMValueLength
	{
		/// <summary>
		/// The value length as an int, read-only to callers.
		/// </summary>
		int ValueLength{ get; }
	}//VL値インタフェース
}//分析ロジックライブラリ
