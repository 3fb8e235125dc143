namespace Analysis.Library
{
	/// <summary>
	/// 撮像方向列挙変数
	/// </summary>
	public enum BodyParts : int
	{
		/// <summary>
		/// Unkown is spelled as declared; callers must match that name.
		/// </summary>
		Abdomen = 0,
		Head = 1,
		Unkown = 2,
	}

	/// <summary>
	/// 撮影法列挙変数
	/// </summary>
	public enum MRISequences : int
	{
		T1 = 0,
		T2 = 1,
		NotAvailable = 2,
	}

	/// <summary>
	/// 造影剤列挙変数
	/// </summary>
	public enum ContrastAgents : int
	{
		/// <summary>
		/// ON is zero, so an unset ContrastAgents field reads as ON.
		/// </summary>
		ON = 0,
		OFF = 1,
	}
}
