using System.Windows.Forms;

namespace Analysis.Library {
	/// <summary>
	/// Snakesプラグインインタフェース
	/// </summary>
	public interface ISnakesPlugIn : IPlugIn {
		/// <summary>
		/// Every Snakes plug-in also carries the IPlugIn name, version and remarks.
		/// </summary>
		ISnakesProcess Process{get;}
	}//Snakesプラグインインタフェース
}//分析ロジックライブラリ
