/*
 * Exposes the base class's `prugIn` object cast to `ISnakesPlugIn` through `PrugIn`.
 */
using System.Windows.Forms;


namespace Analysis.Library
{
	public class SnakesPlugIn : PlugIn
	{
		public SnakesPlugIn(string assemblypath, string classname) : base(assemblypath, classname) 
		{

		}
		public ISnakesPlugIn PrugIn
		{
			get{ return (ISnakesPlugIn)prugIn;}
		}
	}
}
