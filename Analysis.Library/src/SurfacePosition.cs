/*
 * Holds one half-width measurement result: a coordinate, a surface flag and a distance, each with
 * a plain get/set and no validation.
 */
namespace Analysis.Library
{
	/// <summary>
	/// 半値幅法の測定結果の座標を格納するクラスです。
	/// </summary>
	public class SurfacePosition
	{
		#region 変数
		private CoordinateF position;
		private bool isSurface;
		private float distance;
		#endregion

		#region constructor
		/// <summary>
		/// Defaults to a new `CoordinateF`, a distance of 0 and not a surface.
		/// </summary>
		public SurfacePosition()
		{
			this.position = new CoordinateF();
			this.distance = 0;
			this.isSurface = false;
		}
		#endregion

		#region property
		/// <summary>
		/// 座標値を表す構造体CoordinateFを格納したり、座標値の呼び出しを行います。
		/// </summary>
		public CoordinateF Position
		{
			get{ return position;}
			set{position = value;}
		}

		/// <summary>
		/// 半値幅法の判定時における輝度値の偏差が正か、負かを判断します。
		/// </summary>
		public bool IsSurface
		{
			get{ return isSurface;}
			set{isSurface = value;}
		}

		/// <summary>
		/// 基準点からの距離(cm)を格納したり、距離の呼び出しを行います。
		/// </summary>
		public float Distance
		{
			get{return distance;}
			set{distance = value;}
		}
		#endregion
	}
}
