namespace Analysis.Library {
	/// <summary>
	/// 撮影装置列挙型
	/// </summary>
	public enum Modalitys : int {
		/// <summary>
		/// Unknown is zero, so an unset Modalitys field reads as Unknown.
		/// </summary>
		Unknown = 0,
		CT = 1,
		MRI = 2,
		XR = 3,
		US = 4,
	}
}
