using System;

namespace Analysis.Library {
	/// <summary>
	/// プラグイン規格に則っているか確認するためのインタフェース
	/// </summary>
	public interface IPlugIn
	{
		/// <summary>
		/// Members a type must supply to count as a plug-in.
		/// </summary>
		string Name{get;}

		Version Version{get;}

		string Remarks{get;}
	}//プラグイン規格に則っているか確認するためのインタフェース
}//分析ロジックライブラリ
