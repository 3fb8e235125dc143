/*
 * Loads a stack of raw 16-bit slices listed in an FS list file, asks the user for the missing
 * acquisition values, and wraps the result as a BaseData volume with a header. The constructor
 * parses the list through FSFile at once. Read then checks that every listed slice file exists,
 * shows the input dialog, reads each slice as a square of Int16 values, reorders and optionally
 * swaps the volume, scales each slice by its FS value, and builds the header. The one
 * InputInformationControl instance lives as long as this object, so its entries feed both slice
 * reading and header building after the dialog has closed. A failed step returns false before
 * baseData is assigned.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Analysis.Library {
	/// <summary>
	/// FS+3D画像ファイルを表すクラス
	/// </summary>
	/// <creationdate>2004/09/21</creationdate>
	/// <lastupdate>2004/10/09</lastupdate>
	public class FSImageFile : ImageFile {

		#region private field
		/// <summary>
		/// FSファイル
		/// </summary>
		private FSFile fSFile;

		/// <summary>
		/// 入力画面
		/// </summary>
		private InputInformationControl inputControl;

		/// <summary>
		/// 3D画像でのデータ
		/// </summary>
		private D3ImageData volumeData;
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="filename">FSファイル</param>
		public FSImageFile(string filename):base(filename,FileTypes.FSImage) {
			// The list is parsed here and the result of Read is not checked. A read error or a
			// line without a space leaves FSFileValue at 0, which makes Exists, and so Read,
			// return false.
			this.fSFile = new FSFile(name);
			this.fSFile.Read();
			this.inputControl = new InputInformationControl();
			// Presets the swap check box. Read swaps the volume only when the Swap value entered
			// in the dialog is On.
			this.inputControl.CheckedSwap = true;
		}

		#region public プロパティ
		/// <summary>
		/// FSファイル
		/// </summary>
		public FSFile FSFile {
			// Returns the parsed list object itself, so callers see the same slice file names and
			// FS values that Read uses.
			get {
				return fSFile;
			}
		}
		#endregion

		#region public method
		/// <summary>
		/// ファイルの読み込み
		/// </summary>
		/// <returns>成功すればtrue</returns>
		public override bool Read() {
			//存在確認,補完値のチェック,画像の取得
			if(!this.Exists()) {
				return false;
			}
			// The dialog comes after the existence check, so the user is not asked for values when
			// slices are missing. Any result other than OK ends Read with false.
			if(!this.getLackInformation()) {
				return false;
			}
			// Slice size comes from the dialog's ImageDataSize, so this step must follow
			// getLackInformation.
			if(!this.getImageData()) {
				return false;
			}
			//持ってきた画像の中で反転読み込みがあればソート
			this.volumeData.SortMirrorReversedImage();
			//反転読み込みのチェックボックスに沿って反転
			if (this.inputControl.InputData.Swap == InputInformation.Swaps.On) {
				this.volumeData.Swap();
			}
			//FSの値を掛ける
			this.multiplyFSValue();
			//ヘッダ情報、BaseDataを作る
			HeaderInformation header = this.makeHeaderInformation();
			// baseData is assigned only here. When Read returns false at an earlier step, it keeps
			// whatever it held before.
			this.baseData = new BaseData(volumeData,header);
			return true;
		}
		
		/// <summary>
		/// ファイルが実際に存在するかどうか
		/// </summary>
		/// <returns>ファイルが存在すればtrue</returns>
		public override bool Exists() {
			// A list with no lines, or one whose parse failed, counts as missing.
			int fsvalue = fSFile.FSFileValue;
			if(fsvalue<1) {
				return false;
			}
			FileInfo file;
			string[] filenames = fSFile.FSFileName;
			// Every listed slice file must exist. The first missing one makes the whole stack
			// count as missing.
			for (int i=0;i<fsvalue;i++) {
				file = new FileInfo(filenames[i]);
				if (!file.Exists) {
					return false;
				}
			}
			return true;
		}
		#endregion
		
		#region private method
		/// <summary>
		/// 画像にFSの値を掛ける
		/// </summary>
		private void multiplyFSValue() {
			// Slice i is paired with FS value i by position. readData builds exactly one slice per
			// list entry, so the two counts match.
			for(int i=0;i<volumeData.D2ImageNumber;i++) {
				volumeData[i].MultiplyOffsetValue(this.fSFile.FSValue[i]);
			}
		}

		/// <summary>
		/// 補完情報で足りない部分の作成
		/// </summary>
		/// <returns>ヘッダー情報</returns>
		private HeaderInformation makeHeaderInformation() {
			HeaderInformation headerinformation;
			DataInformation datainformation = this.makeDataInformation();
			PatientInformation patientinformation = this.makePatientInformation();
			TomographyInformation tomographyinformation = this.makeTomographyInformation();
			headerinformation = new HeaderInformation(patientinformation,datainformation,tomographyinformation);
			return headerinformation;
		}

		/// <summary>
		/// データ情報からデータ情報を作る
		/// </summary>
		/// <returns>データ情報</returns>
		private DataInformation makeDataInformation() {
			DataInformation datainformation;
			// xsize is the edge length entered in the dialog. Slices are square, so the same value
			// serves for both axes.
			int xsize = this.inputControl.InputData.ImageDataSize;
			int imagenumber = volumeData.D2ImageNumber;
			short maxvalue,minvalue;
			// The extremes are taken from the volume after FS scaling, because Read builds the
			// header last.
			volumeData.GetMaxMinValue(out maxvalue,out minvalue);
			double slicestep = this.inputControl.InputData.SliceStep;
			CoordinateF pixelsize;
			// Pixel spacing spreads the FOV over xsize-1 intervals. For example, FOV 255.0 with
			// 256 pixels gives 1.0 per pixel. The z spacing is the slice step.
			float interval = (float)(this.inputControl.InputData.FOV/(xsize-1));
			pixelsize = new CoordinateF(interval,interval,(float)slicestep);
			datainformation = new DataInformation(xsize,imagenumber,1,maxvalue,minvalue,slicestep,pixelsize);
			return datainformation;
		}

		/// <summary>
		/// 補完情報から患者情報を作る。
		/// </summary>
		/// <returns>患者情報</returns>
		private PatientInformation makePatientInformation() {
			PatientInformation patientinformation = new PatientInformation();
			//入力画面にないので、未設定
			return patientinformation;
		}

		/// <summary>
		/// 検査/再構成情報を作る
		/// </summary>
		/// <returns>検査/再構成情報</returns>
		private TomographyInformation makeTomographyInformation() {
			TomographyInformation tomographyinformation;
			double fov = this.inputControl.InputData.FOV;
			tomographyinformation = new TomographyInformation(fov);
			return tomographyinformation;
		}

		/// <summary>
		/// 画像を取得する
		/// </summary>
		/// <returns>取得できればtrue</returns>
		private bool getImageData() {
			if(this.readData()) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// 画像を取得する
		/// </summary>
		/// <returns>取得できればtrue</returns>
		private bool readData() {
			D2ImageData[] d2imagedata;
			Size size;
			bool readsucceed = true;
			// Each slice is read as a square of ImageDataSize pixels, and the length of the file
			// list sets the slice count.
			size = new Size(inputControl.InputData.ImageDataSize,inputControl.InputData.ImageDataSize);
			d2imagedata = new D2ImageData[fSFile.FSFileValue];
			for(int i=0;i<fSFile.FSFileValue;i++) {
				D2ImageData imagedata = this.oneImageReadData(fSFile.FSFileName[i],size);
				if(imagedata!=null) {
					d2imagedata[i] = imagedata;
				} else {
					// The first unreadable slice stops the loop, and volumeData is not replaced,
					// so Read returns false before using it.
					readsucceed = false;
					break;
				}
			}
			if (readsucceed) {
				this.volumeData = new D3ImageData(d2imagedata,size);
			}
			return readsucceed;
		}

		/// <summary>
		/// Reads Width*Height Int16 pixels from the start of the file, using BinaryReader's
		/// little-endian order. For example, 512x512 needs 524,288 bytes, and any bytes beyond that
		/// are ignored. Any exception, including a file that ends early, is swallowed and null is
		/// returned.
		/// </summary>
		private D2ImageData oneImageReadData(string filename,Size size) {
			FileStream fs = null;
			BinaryReader br = null;
			D2ImageData d2imagedata = null;
			try {
				fs = new FileStream(filename,FileMode.Open,FileAccess.Read);
				br = new BinaryReader(fs);
				short[] pixelvalue = new short[size.Width*size.Height];
				for(int count=0;count<(size.Width*size.Height);count++) {
					pixelvalue[count] = br.ReadInt16();
				}
				d2imagedata = new D2ImageData(pixelvalue,size);
			}
			catch(Exception){}
			finally {
				if(br!=null) {
					br.Close();
				}
				if(fs!=null) {
					fs.Close();
				}
			}
			return d2imagedata;
		}

		/// <summary>
		/// 足りない情報を取得する
		/// </summary>
		/// <returns>取得できればtrue</returns>
		private bool getLackInformation() {
			// Only OK counts as success. Every other dialog result makes Read return false.
			DialogResult result = this.showInputDialog();
			if(result!=DialogResult.OK) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 入力画面を出す
		/// </summary>
		/// <returns>入力画面に選択した内容</returns>
		private DialogResult showInputDialog() {
			// A new host form is built on each call while the same inputControl is reused, so
			// earlier entries are still in it.
			Form form = new Form();
			form.ShowInTaskbar=true;
			form.FormBorderStyle=FormBorderStyle.FixedSingle;
			form.StartPosition=FormStartPosition.CenterParent;
			form.ControlBox=false;
			form.Text="画像情報入力";
			// The form is sized to fit the control: two border widths are added horizontally, and
			// two border heights plus the caption height vertically.
			form.Size = new Size(SystemInformation.BorderSize.Width*2+inputControl.Size.Width,SystemInformation.BorderSize.Height*2+inputControl.Size.Height+SystemInformation.CaptionHeight);
			form.Controls.Add(inputControl);
			DialogResult dr = form.ShowDialog();
			return dr;
		}
		#endregion
	}
}
