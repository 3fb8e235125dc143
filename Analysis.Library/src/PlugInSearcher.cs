/*
 * Finds plugin classes in a folder. Search lists the files with the configured extension and loads
 * each one as an assembly. For every public, non-abstract class that implements an interface with
 * the same full name as Type, it builds a PlugIn. Each PlugIn loads the file again and creates an
 * instance of the class right away. Type and Extension can be changed between searches. Any
 * exception from loading a file, reading its types or creating an instance ends the whole search
 * with no partial result.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;

namespace Analysis.Library
{
    public class PlugInSearcher
    {
		/// <summary>
		///プラグインを検索するフォルダへのパス
		/// </summary>
        private string plugInFolderPath;
		/// <summary>
		///アセンブリファイルの拡張子
		/// </summary>
        private string extension;
		/// <summary>
		///検索するプラグインクラスの型
		/// </summary>
        private Type interfaceType;

		/// <summary>
		///初期化
		/// </summary>
		/// <param name="pluginfolder">プラグインを検索するフォルダへのパス</param>
		/// <param name="type">検索するプラグインクラスの型</param>
        public PlugInSearcher(string pluginfolder, Type type){
            this.plugInFolderPath = pluginfolder;
            this.interfaceType = type;
            // Without a leading dot: Search adds "*." so the pattern becomes "*.dll".
            this.extension = "dll";
        }
		/// <summary>
		///検索するプラグインクラスの型を取得・設定する
		/// </summary>
        public Type Type{
            get{
                return this.interfaceType;
            }
            // Search reads FullName from this, so setting null makes the next Search throw.
            set{
                this.interfaceType = value;
            }
        }
		/// <summary>
		///アセンブリファイルの拡張子を取得・設定する
		/// </summary>
        public string Extension{
            get{
                return this.extension;
            }
            set{
                this.extension = value;
            }
        }

		/// <summary>
		///プラグインを探す
		/// </summary>
		/// <returns>
		///プラグインクラスを保持したクラスの配列
		///</returns>
		///<exception cref="Exception">
		///検索フォルダが見つからなかった時例外を投げる
		///</exception>
        public PlugIn[] Search(){
			//プラグインクラスを保持したクラスを格納したArrayList
			ArrayList plugInList = new ArrayList();
			//検索するプラグインインタフェース型の完全修飾名
			string typeName = this.interfaceType.FullName;

			// A missing folder raises a plain Exception. An empty folder, or one with no matching
			// classes, returns an empty array instead.
			if(Directory.Exists(this.plugInFolderPath) == false)throw(new Exception("検索フォルダが見つかりませんでした。"));

			//拡張子extensionとして指定された文字列をもつファイル列挙する
			string[] dllfiles = Directory.GetFiles(this.plugInFolderPath, "*."+this.extension);
			// GetInterface matches by full name only. A class implementing a same-named interface
			// from another assembly is still accepted, and the cast in PlugIn then decides whether
			// it is really an IPlugIn.
			foreach(string filename in dllfiles){
				//アセンブリを読み込む
				Assembly assembly = Assembly.LoadFrom(filename);
				//アセンブリ内の全ての型について調べる
				foreach(Type type in assembly.GetTypes()){
					//クラスかつpublicクラスかつ抽象クラスでない型か検査する
					if(type.IsClass && type.IsPublic && !type.IsAbstract){
						//typeがinterfaceTypeを実装したクラスか調べる
						if(type.GetInterface(typeName) != null){
							//プラグインクラスのインスタンスを保持したクラスを作成する
							PlugIn prugIn = new PlugIn(filename, type.FullName);
							//クラスをArrayListに格納
							plugInList.Add(prugIn);
						}
					}
				}
			}
			//ArrayListを配列に変換して返す
			return (PlugIn[])plugInList.ToArray(typeof(PlugIn));
		}
	}
}
