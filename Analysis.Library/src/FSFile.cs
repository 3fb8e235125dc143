using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Analysis.Library {
	/// <summary>
	/// FSファイルを表すクラス
	/// </summary>
	/// <creationdate>2004/09/21</creationdate>
	/// <lastupdate>2004/10/09</lastupdate>
	public class FSFile : FileInformation {

		#region private string 定数
		/// <summary>
		/// 各画像のファイル名の接尾辞
		/// </summary>
		private const string FileNameSuffix = ".dat";

		/// <summary>
		/// 各画像のファイル名の接頭辞
		/// </summary>
		private const string FileNamePrefix = @"\img";
		#endregion

		/// <summary>
		/// ファイルのパス
		/// </summary>
		private readonly string FilePath;
		
		/// <summary>
		/// 画像ファイル数
		/// </summary>
		private int imageValue;

		/// <summary>
		/// FSの値
		/// </summary>
		private double[] fSValue;

		/// <summary>
		/// 各画像ファイルのファイル名
		/// </summary>
		private string[] imageFileName;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="filename">ファイル名</param>
		internal FSFile(string filename):base(filename,FileTypes.FS) {
			imageValue = 0;
			fSValue = null;
			imageFileName = null;
			FilePath = Path.GetDirectoryName(name);
		}

		#region public プロパティ
		/// <summary>
		/// FSの値
		/// </summary>
		public double[] FSValue
		{
			get
			{
				return fSValue;
			}
		}
		
		/// <summary>
		/// 各画像のファイル名
		/// </summary>
		public string[] FSFileName
		{
			get
			{
				return imageFileName;
			}
		}
		#endregion
		#region public プロパティ(代替案のみ)
		/// <summary>
		/// 画像ファイル数
		/// </summary>
		public int FSFileValue
		{
			get
			{
				return imageValue;
			}
		}
		#endregion

		#region public method

		/// <summary>
		/// ファイルの読み込み
		/// </summary>
		/// <returns>成功すればtrue</returns>
		public override bool Read() {
			ArrayList filelines = this.readFileLines();
			if(filelines==null) {
				return false;
			}
			try {
				this.fileLinesToInfomation(ref filelines);
			}
			catch(FormatException) {
				imageValue=0;
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// ファイルが実際に存在するかどうか
		/// </summary>
		/// <returns>ファイルが存在すればtrue</returns>
		public override bool Exists() {
			FileInfo file = new FileInfo(name);
			return file.Exists;
		}
		#endregion

		#region private method
		/// <summary>
		/// ファイルの中身を変換する
		/// </summary>
		/// <param name="filelines">ファイルの中身</param>
		private void fileLinesToInfomation(ref ArrayList filelines) {
			// One line of the list file yields one slice; an empty file gives zero
			// slices and empty arrays.
			imageValue = filelines.Count;
			imageFileName = new string[imageValue];
			fSValue = new double[imageValue];
			string line;
			string imageno;
			double val;
			for(int i=0;i<imageValue;i++) {
				line = (string)filelines[i];
				this.fileLineToInfomation(ref line,out imageno,out val);
				// Slice paths are built as the list file's directory plus the prefix, the number
				// text and the suffix, so the number text is used exactly as written in the file.
				string filename = FilePath + FileNamePrefix + imageno + FileNameSuffix;
				fSValue[i] = val;
				imageFileName[i] = filename;
			}
		}

		/// <summary>
		/// ファイルの一行分を変換する
		/// </summary>
		/// <param name="line">ファイルの一行分</param>
		/// <param name="imageno">画像の番号</param>
		/// <param name="fsvalue">FSの値</param>
		private void fileLineToInfomation(ref string line,out string imageno,out double fsvalue) {
			int index;
			// If no space is found, index equals the line length and the line is rejected
			// as malformed.
			for(index=0;index<line.Length;index++) {
				if(line[index]==' ') {
					break;
				}
			}
			if(index>=line.Length) {
				throw new FormatException();
			}
			imageno=line.Substring(0,index);
			// The scale factor is everything after the first space, parsed with the current
			// culture's number format.
			fsvalue = Convert.ToDouble(line.Substring(index+1,line.Length-(index+1)));
		}

		/// <summary>
		/// FSファイルを読み込む
		/// </summary>
		/// <returns>実際に読み込んだ内容</returns>
		private ArrayList readFileLines() {
			ArrayList buffer = new ArrayList();
			StreamReader sr = null;
			try {
				// Any open or read error yields null, so the caller can report the failure.
				// Blank lines are skipped.
				sr = new StreamReader(System.IO.File.OpenRead(name),Encoding.ASCII);
				sr.BaseStream.Seek(0, SeekOrigin.Begin);
				while(sr.Peek() > -1) {
					string readline = sr.ReadLine();
					if(readline.Trim().Length>0) {
						buffer.Add(readline);
					}
				}
			}
			catch(Exception){
				buffer = null;
			}
			finally {
				if(sr!=null) {
					sr.Close();
				}
			}
			return buffer;
		}
		#endregion
	}
}
