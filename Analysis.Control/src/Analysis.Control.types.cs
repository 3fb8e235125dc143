using System;

namespace Analysis.Control
{
	/// <summary>
	/// データの種類
	/// </summary>
	/// <remarks>
	/// 同時に値を指し示さないので、enumを使用する
	/// </remarks>
	[Flags]
	public enum DataTypes
	{
		/// <summary>
		/// Flags values combine bitwise; All is ImageData | MaskData (0x1 | 0x2 = 0x3).
		/// </summary>
		None = 0x0000,
		ImageData = 0x0001,
		MaskData = 0x0002
		//すべて
		,All = 0x0003
	}

	/// <summary>
	/// 表示画面種類
	/// </summary>
	public enum DisplayTypes
	{
		/// <summary>
		/// 表示しない
		/// </summary>
		None = -1
		,A = 0
		, B = 1
	}

	/// <summary>
	/// マウスモード
	/// </summary>
	public enum MouseTypes
	{
		/// <summary>
		/// 未設定
		/// </summary>
		None = -1,
		/// <summary>
		/// WL-WWの調整モード
		/// </summary>
		WLWW = 0
	}

	/// <summary>
	/// 描画モード
	/// </summary>
	public enum OperationModes
	{
		/// <summary>
		/// マウス
		/// </summary>
		Mouse,
		/// <summary>
		/// 鉛筆
		/// </summary>
		Pencil,
		/// <summary>
		/// ツケール
		/// </summary>
		RubberBand,
		/// <summary>
		/// ブラシ
		/// </summary>
		Brush,
		/// <summary>
		/// 消しゴム
		/// </summary>
		Eraser,
		/// <summary>
		/// 抽出
		/// </summary>
		Extract
	}

	/// <summary>
	/// ペンのサイズ
	/// </summary>
	public enum Sizes
	{
		/// <summary>
		/// Declared largest first, so value order runs opposite to declaration order.
		/// </summary>
		Large = 50,
		Medium = 30,
		Small = 10,
		Minimum = 4
	}

	/// <summary>
	/// TaskEvent
	/// </summary>
	public delegate void TaskEvent(AnalysisData sender, TaskTypes tasktype);

	/// <summary>
	/// TaskEventの種類
	/// </summary>
	public enum TaskTypes
	{
		/// <summary>
		/// None is 0, the default value of a TaskTypes field.
		/// </summary>
		None,
		/// <summary>
		/// マスクの合成
		/// </summary>
		SynthesisMask
	}
}
