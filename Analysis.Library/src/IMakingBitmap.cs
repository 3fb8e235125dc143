namespace Analysis.Library{
	/// <summary>
	/// MakingBitmapクラスの機能を持つインタフェース
	/// </summary>
	public interface IMakingBitmap
	{
		/// <summary>
		/// Exposes the MakingBitmap that holds this object's bitmap functions.
		/// </summary>
		MakingBitmap Bitmap{get;}
	}//MakingBitmapクラスの機能を持つインタフェース
}//分析ロジックライブラリ
