/*
 * Holds a single plugin: the constructor loads the assembly from the given path, creates an
 * instance of the named class, and casts it to IPlugIn. The three properties only return what the
 * constructor stored. If the class name is not found, CreateInstance returns null and PrugIn is
 * null. If the class does not implement IPlugIn, the cast throws.
 */
using System.Reflection;

namespace Analysis.Library
{
	/// <summary>
	///プラグインクラス
	/// </summary>
    public class PlugIn
    {
        private string assemblyPath;
        private string className;
		protected IPlugIn prugIn;

		/// <summary>
		///初期化
		/// </summary>
		/// <param name="assemblypath">プラグインを含んでいるアセンブリ(DLLファイル）のパス</param>
		/// <param name="classname">プラグインのクラス名</param>
		public PlugIn(string assemblypath, string classname)
		{
			this.assemblyPath = assemblypath;
			this.className = classname;
			Assembly assem = Assembly.LoadFrom(this.assemblyPath);
			// The class name must be fully qualified, and the class needs a public parameterless
			// constructor.
			this.prugIn = (IPlugIn) assem.CreateInstance(this.className);
		}

		/// <summary>
		///プラグインを含んでいるアセンブリ(DLLファイル）のパスを取得する
		/// </summary>
        public string AssemblyPath{
            get{
                return this.assemblyPath;
            }
        }

		/// <summary>
		///プラグインのクラス名を取得する
		/// </summary>
        public string ClassName{
            get{
                return this.className;
            }
        }

		/// <summary>
		///プラグインのインスタンスを取得する
		/// </summary>
		public IPlugIn PrugIn
		{
			get 
			{
				return this.prugIn;
			}
		}
    }
}
