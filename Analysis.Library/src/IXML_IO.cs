using System.Xml;

namespace Analysis.Library{
	/// <summary>
	/// XMLファイルI/Oインタフェース
	/// </summary>
	public interface IXML_IO
	{
		/// <summary>
		/// Reads this object's state from the given reader's current position.
		/// </summary>
		void ReadXML(System.Xml.XmlTextReader reader);

		void WriteXML(System.Xml.XmlTextWriter writer);
	}//XMLファイルI/Oインタフェース
}//分析ロジックライブラリ
