namespace Analysis.Library{
	/// <summary>
	/// 汎用デリゲート
	/// </summary>
	public delegate float GetObject();
}//分析ロジックライブラリ
