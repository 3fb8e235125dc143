/*
 * Exposes a value representation's name, value type, length bounds and reserved flag, all
 * read-only.
 */
using System;

namespace Analysis.Library{
	/// <summary>
	///  VR値インタフェース
	/// </summary>
	public interface IDICOMValueRepresentation
	{
		string Name{ get; }
		Type ValueType{ get; }
		long MaxLength{ get; }
		long MinLength{ get; }
		bool IsReserved{ get; }
	}//VR値インタフェース
}//分析ロジックライブラリ
