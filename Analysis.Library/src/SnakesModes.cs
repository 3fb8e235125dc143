namespace Analysis.Library{
	/// <summary>
	/// 抽出モード
	/// </summary>
	public enum SnakesModes : int
	{
		/// <summary>
		/// No explicit values: Pen is 0 and Brush is 1.
		/// </summary>
		Pen,
		Brush
	}//抽出モード
}//分析ロジックライブラリ
