using System.Drawing;

namespace Analysis.Library{
	/// <summary>
	/// 真偽値イベントハンドラ
	/// </summary>
	public delegate void BooleanEventHandler(bool flag);

	/// <summary>
	/// ビットマップ取得デリゲート
	/// </summary>
	public delegate Bitmap GetBitmap();

	/// <summary>
	/// 真偽値取得デリゲート
	/// </summary>
	public delegate bool GetBoolean();

	/// <summary>
	/// 16ビット整数取得デリゲート
	/// </summary>
	public delegate short GetInt16();

	/// <summary>
	/// 32ビット整数取得デリゲート
	/// </summary>
	public delegate int GetInt32();

	/// <summary>
	/// 座標取得デリゲート
	/// </summary>
	public delegate Point GetPoint();

	/// <summary>
	/// 浮動小数点座標取得デリゲート
	/// </summary>
	public delegate PointF GetPointF();

	/// <summary>
	/// 単精度浮動小数点取得デリゲート
	/// </summary>
	public delegate float GetSingle();

	/// <summary>
	/// サイズ取得デリゲート
	/// </summary>
	public delegate Size GetSize();

	/// <summary>
	/// 文字列取得デリゲート
	/// </summary>
	public delegate string GetString();

	/// <summary>
	/// 16ビット整数設定デリゲート
	/// </summary>
	public delegate void SetInt16(short data);

	/// <summary>
	/// 32ビット整数設定デリゲート
	/// </summary>
	public delegate void SetInt32(int data);

	/// <summary>
	/// オブジェクト設定デリゲート
	/// </summary>
	public delegate void SetObject(object data);

	/// <summary>
	/// 座標設定デリゲート
	/// </summary>
	public delegate void SetPoint(Point point);

	/// <summary>
	/// 浮動小数点座標設定デリゲート
	/// </summary>
	public delegate void SetPointF(PointF point);

	/// <summary>
	/// 単精度浮動小数点設定デリゲート
	/// </summary>
	public delegate void SetSingle(float data);

	/// <summary>
	/// サイズ設定デリゲート
	/// </summary>
	public delegate void SetSize(Size size);

	/// <summary>
	/// 文字列設定デリゲート
	/// </summary>
	public delegate void SetString(string str);
}//分析ロジックライブラリ
