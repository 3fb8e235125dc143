using System.Drawing;

namespace Analysis.Library {
	/// <summary>
	/// Snake用データインタフェース
	/// </summary>
	public interface ISnakes{
		#region プロパティ
		/// <summary>
		/// 基データ取得
		/// </summary>
		D3ImageData Image{get;}

		/// <summary>
		/// 各種処理に用いるデータを格納するためのクラス
		/// </summary>
		DataInformation Data{get;}

		Modalitys Modality{get;set;}

		byte MaskValue{get;set;}

		/// <summary>
		/// Points may be replaced whole through the setter.
		/// </summary>
		Point[] EdgePoints{get;set;}
		
		float Repulsion{get;set;}

		float Tension{get;set;}

		float Ratio{get;set;}

		Size BrushRadius{get;set;}

		/// <summary>
		/// Read-only; tells whether this data is in the Input state.
		/// </summary>
		bool IsInput{get;}
		#endregion
	}//Snake用データインタフェース
}//分析ロジックライブラリ
