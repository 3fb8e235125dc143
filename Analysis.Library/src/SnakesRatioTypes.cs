namespace Analysis.Library{
	/// <summary>
	/// 比率種別
	/// </summary>
	public enum SnakesRatioTypes : int
	{
		/// <summary>
		/// Input is zero, the default; the others are preset ratio choices.
		/// </summary>
		Input = 0,
		High = 1,
		Low = 2,
		Middle = 3,
	}//比率種別
}//分析ロジックライブラリ
