/*
 * Runs an active-contour (snake) extraction on one slice of a 3-D image as a pipeline of boolean
 * steps. Derived classes register `GetBoolean` steps in four lists: initialize, next-step,
 * recursion and background-maker. `Initialize`, `ReInitialize`, `Execute` and `BackgroundMaker`
 * each run one list in insertion order and stop at the first step that returns false. The steps
 * share their state through fields. Edge points from the `ISnakes` object become a linear contour
 * and centre `ct`. Filtered brightness and gradient arrays then feed the tension and the
 * inside/outside statistics, and lattice points are built, copied and redrawn as the contour
 * moves. `Execute` is called once per iteration; when a recursion step stops without setting
 * `error`, `EndProcess` stores the final contour and paints it into the slice mask.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
namespace Analysis.Library
{


	/// <summary>
	///    ヘビアルゴリズムプロセスを処理するクラスです。
	/// </summary>
	public class SnakeProcess : ISnakesProcess
	{
		#region 変数(protected)

		/// <summary>
		///    ラインの幅を定義する定数です。
		/// </summary>
		protected const int wth = 2;

		/// <summary>
		///    ラインの長さを定義する定数です。
		/// </summary>
		protected const int pitch = 5;

		/// <summary>
		///    エネルギー勾配の計算に使う定数です。
		/// </summary>
		protected const float mobility = 0.1f;

		/// <summary>
		///    格子点の移動量の下限値を予定する定数です。
		/// </summary>
		protected const float critical_limit1 = 0.05f;

		/// <summary>
		///    各格子点ごとの移動量が下限値に達したかどうかの判定を行うした点数を指定する定数です。
		/// </summary>
		protected const int critical_limit2 = 4;

		/// <summary>
		/// 膨張力に適用する定数
		/// </summary>
		protected const float delta = 0.12f;

		/// <summary>
		/// 周りの値がこの定数(濃淡差)を超えると、値を上書きする。
		/// </summary>
		protected const float kappa = 0.2f;
		/// <summary>
		/// Cは濃度値|dの経験式による閾値
		/// </summary>
		protected const float gamma = 0.5f;

		/// <summary>
		/// Floor for `im` in `SnakesInitalization` and `SnakesRefresh`, and the first argument
		/// passed to the contour, centre and inner-statistics helpers.
		/// </summary>
		protected const int minLayer = 5;

		#endregion

		#region 変数


		/// <summary>
		/// Backing delegates for the custom event accessors below; each is invoked only when
		/// non-null.
		/// </summary>
		private SetInt32 updateProgressHandler = null;

		private MethodInvoker completedHandler = null;
		private MethodInvoker changeExtractedMaskHandler = null;
		private MethodInvoker recursionHandler = null;
		private MethodInvoker tempHandler = null;



		/// <summary>
		///    撮像装置の種類を格納します。
		/// </summary>
		protected Modalitys modality;

		/// <summary>
		///    撮像部位の種類を格納します。
		/// </summary>
		protected BodyParts bodyPart;

		/// <summary>
		///    造影シーケンスの種類を格納します。
		/// </summary>
		protected MRISequences sequence;

		/// <summary>
		///    造影剤の種類を格納します。
		/// </summary>
		protected ContrastAgents  contrastAgent;

		/// <summary>
		///    抽出領域の倍率の種類を格納します。
		/// </summary>
		protected SnakesRatioTypes ratioType;

		/// <summary>
		///    3次元画像のデータを管理するオブジェクトを格納します。
		/// </summary>
		private D3ImageData image;

		/// <summary>
		/// Mask that `EndProcess` paints the final contour into with `snakes.MaskValue`; the
		/// gradient and background steps also pass it to the library.
		/// </summary>
		protected D2MaskData slicemask;

		/// <summary>
		/// Rebuilt at the size of `brightG` by `SnakesInitalization` and `SnakesRefresh`, from `ct`
		/// and `gradientnorm`.
		/// </summary>
		protected D2ImageData contourdata;

		private DataInformation dataInformation;

		/// <summary>
		///    z方向の後ろのスライス画像の2次元データを管理するオブジェクトを格納します。
		/// </summary>
		protected D2ImageDataF nextSlice;

		/// <summary>
		///    z方向の前のスライス画像の2次元データを管理するオブジェクトを格納します。
		/// </summary>
		protected D2ImageDataF prevSlice;

		/// <summary>
		///    現在のスライス画像の2次元データを管理するオブジェクトを格納します。
		/// </summary>
		protected D2ImageDataF currentSlice;

		/// <summary>
		///    ヘビアルゴリズムで実行する際のパラメータを格納しているオブジェクトを格納します。
		/// </summary>
		protected ISnakes snakes;

		/// <summary>
		///    撮像装置の種類と撮像部位を整数で定義した定数を格納します。
		/// </summary>
		protected int modality_type;

		/// <summary>
		///    視野の中か中でないかをビットで表したデータを格納します。
		/// </summary>
		protected byte[,] FOVflag;

		/// <summary>
		///    2次元画像の横のピクセル数を格納するします。
		/// </summary>
		protected int width;

		/// <summary>
		///    2次元画像の縦のピクセル数を格納します。
		/// </summary>
		protected int height;

		/// <summary>
		///    スネークスが抽出した領域を直線で近似した場合の各頂点の座標を格納します。
		/// </summary>
		protected Point[] trackpoints;

		/// <summary>
		///    中空領域のビットマスクを格納します。
		/// </summary>
		private D2MaskData doughnutMask;

		/// <summary>
		///    中空領域の辺縁の垂直投影にあたるビットマスクを格納します。
		/// </summary>
		private D2MaskData cavityMask;

		/// <summary>
		///    再帰回数を格納します。
		/// </summary>
		protected int count;

		/// <summary>
		///    相転移回数を格納します。
		/// </summary>
		protected int transition;

		/// <summary>
		/// Set to -1 by `RecursionInitialization` and to 1 by `EndProcess`.
		/// </summary>
		protected int changeUp;

		/// <summary>
		///    直線近似した時の直径(ピクセル)を格納します。
		/// </summary>
		protected float diameter;

		/// <summary>
		///    エラーが発生したかどうかのフラグを格納します。
		/// </summary>
		protected bool error;

		/// <summary>
		///    初期化する場合はゼロ,膨張、又は縮小させる場合は+1 -1を格納します。
		/// </summary>
		protected byte preparation;

		/// <summary>
		///    再帰、又は相転移に移行した場合の移動量を格納する配列を格納します。
		/// </summary>
		protected float[] movement;

		/// <summary>
		/// Per-column counters, `jm` entries, zeroed by `RecursionInitialization`.
		/// </summary>
		protected int[] immovability;

		/// <summary>
		/// `LP` is the integer form that `MakeLatticePoint` produces from the float points in
		/// `LPP`; after `MakeContour`, `LPP` holds `N` points.
		/// </summary>
		protected Point[] LP;
		protected PointF[] LPP;

		protected PointF[] LPN;

		/// <summary>
		/// Snapshot of the first `N` entries of `LPP`, taken by `CopyLatticeNet`.
		/// </summary>
		protected PointF[] preLP;

		/// <summary>
		/// Built by `DataAnalysisLibrary.Coefficient` from `alpha`, `beta`, `im` and `jm` in
		/// `RecursionInitialization`.
		/// </summary>
		protected float[,] A;

		/// <summary>
		/// Threshold from `DistinguishBG`; the statistics steps first pass it as a cut-off and
		/// retry with `Single.MinValue` when no histogram results.
		/// </summary>
		protected float background;

		/// <summary>
		/// These four are written only by `CalculateStat` or `CalculateStatZone`.
		/// </summary>
		protected float centerBright;

		protected float standardDeviationInside;

		protected float outsideBright;

		protected float standardDeviationOutside;

		protected float Bound;

		/// <summary>
		/// Per-point weights of length `N`: 1 where `inout` is true for the point's column,
		/// otherwise 0.
		/// </summary>
		protected float[] alpha;

		protected float[] beta;
		/// <summary>
		/// Reset to `tension` by both `CalculateTension` and `RecursionInitialization`.
		/// </summary>
		protected float omega;

		/// <summary>
		/// Indexed as `s % jm`, so it must hold at least `jm` entries before
		/// `RecursionInitialization` runs.
		/// </summary>
		protected bool[] inout;
		protected short[] index;

		/// <summary>
		/// Current linear contour; every step that reads it fails with `error` set when it has
		/// fewer than 4 points.
		/// </summary>
		protected Point[] lineardata;
		/// <summary>
		/// `GetInformation` rejects a centre outside 0..width-1 or 0..height-1.
		/// </summary>
		protected Point ct;

		protected int im;
		protected int jm;
		/// <summary>
		/// Always `im * jm`; recomputed whenever `im` changes.
		/// </summary>
		protected int N;
		/// <summary>
		/// Filtered brightness of size width × height, filled by `FilterProcess`.
		/// </summary>
		protected short[,] brightG;
		protected float[,] gradientnorm;
		protected PointF[,] gradE;
		protected byte[,] edgesignal;
		protected byte[,] bgsignal;

		protected float repulsion;
		protected float tension;
		protected float ratio;

		/// <summary>
		/// Each list holds `GetBoolean` delegates, run in insertion order by its public runner.
		/// </summary>
		private ArrayList initializeProcesses;
		private ArrayList nextStepProcesses;
		protected ArrayList recursionProcesses;
		protected ArrayList backgroundMakerProcesses;

		/// <summary>
		/// `IsConvert` turns true once `count` reaches `maxCount`, and `IsFreeze` once `transition`
		/// reaches `maxTransition`.
		/// </summary>
		protected int minCount = 300;
		protected int maxCount = 600;
		protected int maxTransition = 600;

		/// <summary>
		/// Compared against fractions of `jm` by `IsFreeze` and `IsConvert`.
		/// </summary>
		protected int oscillation = 0;

		#endregion

		#region constructor
		/// <summary>
		/// Only derived classes can construct this; `snakes` stays null until the `Snakes` setter
		/// runs, which must happen before any step.
		/// </summary>
		protected SnakeProcess() 
		{
			snakes = null;
			initializeProcesses = new ArrayList();
			nextStepProcesses = new ArrayList();
			recursionProcesses = new ArrayList();
			backgroundMakerProcesses = new ArrayList();
		}

		#endregion

		#region event
		public event SetInt32 OnUpdateProgressEvent
		{
			add
			{
				// Subscribe and unsubscribe lock on this instance so that concurrent changes to
				// the handler chain are serialized.
				lock(this)
				{
					updateProgressHandler +=value;
				}
			}
			remove
			{
				lock(this)
				{
					updateProgressHandler -= value;
				}
			}
		}
		/// <summary>
		/// Calls subscribers synchronously on the calling thread; it does nothing when none are
		/// attached.
		/// </summary>
		protected void CallProgressEvent(int progress)
		{
			if(updateProgressHandler!=null)
				updateProgressHandler(progress);
		}

		public event MethodInvoker OnCompletedEvent
		{
			add
			{
				lock(this)
				{
					completedHandler = (MethodInvoker)System.Delegate.Combine(completedHandler,value);
				}
			}
			remove
			{
				lock(this)
				{
					completedHandler = (MethodInvoker)System.Delegate.Remove(
						completedHandler,value);
				}
			}
		}
		protected void CallCompletedEvent()
		{
			if(completedHandler!=null)
				completedHandler();
		}

		public event MethodInvoker OnChanegeExtractedMaskEvent
		{
			add
			{
				lock(this)
				{
					changeExtractedMaskHandler = (MethodInvoker)System.Delegate.Combine(
						changeExtractedMaskHandler,value);
				}
			}
			remove
			{
				lock(this)
				{
					changeExtractedMaskHandler = (MethodInvoker)System.Delegate.Remove(
						changeExtractedMaskHandler,value);
				}
			}
		}
		protected void CallExtractedMaskEvent()
		{
			if(changeExtractedMaskHandler!=null)
				changeExtractedMaskHandler();
		}

		public event MethodInvoker OnRecursionEvent
		{
			add
			{
				lock(this)
				{
					recursionHandler = (MethodInvoker)System.Delegate.Combine(
						recursionHandler,value);
				}
			}
			remove
			{
				lock(this)
				{
					recursionHandler = (MethodInvoker)System.Delegate.Remove(
						recursionHandler,value);
				}
			}
		}
		protected void CallRecursionEvent()
		{
			if(recursionHandler!=null)
				recursionHandler();
		}

		public event MethodInvoker OnTempEvent
		{
			add
			{
				lock(this)
				{
					tempHandler = (MethodInvoker)System.Delegate.Combine(
						tempHandler,value);
				}
			}
			remove
			{
				lock(this)
				{
					tempHandler = (MethodInvoker)System.Delegate.Remove(
						tempHandler,value);
				}
			}
		}
		protected void CallOnTempEvent()
		{
			if(tempHandler!=null)
				tempHandler();
		}
		#endregion


		#region public property
		public Modalitys Modality
		{
			get{ return  modality;}
		}
		public BodyParts BodyPart
		{
			get{ return bodyPart;}
		}
		public MRISequences MRISequence
		{
			get{ return  sequence;}
		}
		public ContrastAgents ContrastAgent
		{
			get{ return contrastAgent;}
		}
		public float Repulsion
		{
			get{return repulsion;}
			// An assignment is ignored unless `snakes.IsInput` is true; `snakes` must already be
			// set, or a `NullReferenceException` follows.
			set{ if(snakes.IsInput) {repulsion = value;}}
		}
		public float Tension
		{
			get{return tension;}
			set{ if(snakes.IsInput) {tension = value;}}
		}
		public float Ratio
		{
			get{return ratio;}
			set{ if(snakes.IsInput) {ratio = value;}}
		}
		public SnakesRatioTypes RatioType
		{
			set{ ratioType = value;}
		}
		public D2ImageData NextSlice
		{
			// The getter converts the float slice with `ToRoundOff`, and the setter converts
			// incoming data to `D2ImageDataF`; `FilterProcess` reads all three slices.
			get{ return D2ImageData.ToRoundOff(nextSlice);}
			set{nextSlice = D2ImageDataF.ToD2ImageDataF(value);}
		}
		public D2ImageData PrevSlice
		{
			get{ return D2ImageData.ToRoundOff(prevSlice);}
			set{prevSlice = D2ImageDataF.ToD2ImageDataF(value);}
		}
		public D2ImageData CurrentSlice
		{
			get{ return D2ImageData.ToRoundOff(currentSlice);}
			set{currentSlice = D2ImageDataF.ToD2ImageDataF(value);}
		}
		public D2MaskData SliceMask
		{
			get{ return slicemask;}
			set{slicemask = value;}
		}
		public D2ImageData ContourData
		{
			get{ return contourdata;}
		}

		public PointF[] LatticePoint
		{
			get{ return LPP;}
			set{LPP = value;}
		}
		public Point CenterOfMass
		{
			get{ return ct;}
			set{ct = value;}
		}

		public Point[] Trackpoints
		{
			get{ return trackpoints;}
		}
		private bool  DoTransition
		{ get{ return this.transition >= this.maxTransition;}}
		/// <summary>
		/// With `jm` = 40, this is true when `oscillation` exceeds 38 or `transition` has reached
		/// `maxTransition`.
		/// </summary>
		public virtual bool IsFreeze
		{ get {return oscillation>jm * 0.95 || DoTransition;}}
		private bool IsOverTime
		{ get {return this.count >= this.maxCount;}}
		/// <summary>
		/// With `jm` = 40, this is true when `oscillation` exceeds 32 or `count` has reached
		/// `maxCount`.
		/// </summary>
		public virtual bool IsConvert
		{ get {return oscillation>jm * 0.8 || IsOverTime;}}


		public int Transition
		{
			get{return transition;}
		}
		public int Count
		{
			get{return count;}
		}
		public int MaxTransition
		{
			get{return maxTransition;}
		}
		public int MaxCount
		{
			get{return maxCount;}
		}
		public int ChangeUp
		{
			get{return changeUp;}
		}
		public bool Error
		{
			get{return error;}
		}
		public ISnakes Snakes
		{
			set 
			{
				// Rebuilds only when a different instance is assigned: it takes the image size and
				// allocates a fresh width × height FOV array. Reassigning the same object keeps
				// the existing FOV flags.
				if(snakes!= value)
				{
					snakes = value;
					image = snakes.Image;
					width = image.ImageSize.Width;
					height = image.ImageSize.Height;
					FOVflag = new byte[width,height];
					this.dataInformation = snakes.Data;
				}
			}
		}


		#endregion

		#region protected method
		protected bool GetInformation()
		{
			// Needs at least 4 edge points. They are interpolated into a linear contour bounded by
			// the image, and its centre must fall inside the image; otherwise `error` is set.
			Point[] data = snakes.EdgePoints;
			
			if( data.Length < 4 )
			{
				error = true;	
				return false;
			}
			DataAnalysisLibrary.InterpolateByLinearline4(data,out lineardata, width, height);
			DataAnalysisLibrary.GetCenter(lineardata,out ct);
			if(ct.X<0 || ct.Y<0 || ct.X>=width || ct.Y>=height)
			{
				error = true;
				return false;
			}

			return true;
		}
		/// <summary>
		/// Chooses `modality_type`. CT at 256×256 or any MRI gives 1, another 256×256 image gives
		/// 2, and 512×512 gives 3. Any other size sets `error`; for example, CT at 512×512 gives 3.
		/// `GetFOV` then fills `FOVflag`.
		/// </summary>
		protected bool DecideFOV()
		{
			Size size = image.ImageSize;
			if((snakes.Modality==Modalitys.CT && Equals(size, new Size(256,256))) || snakes.Modality == Modalitys.MRI)
				modality_type = 1;
			else if(Equals(size, new Size(256,256)))
				modality_type = 2;
			else if(Equals(size, new Size(512,512)))
				modality_type = 3;
			else
			{
				error = true;
				return false;
			}
			DataAnalysisLibrary.GetFOV(modality_type, this.FOVflag);
			return true;

		}
		protected bool FilterProcess()
		{
			// Stacks previous, current and next slices as planes 0, 1 and 2, reading pixel (i, j)
			// at flat index i + j*width. `DecideFOV` must run first because `modality_type` and
			// `FOVflag` are used here.
			float[,,] data = new float[width, height, 3];
			for(int i=0 ; i<data.GetLength(0) ; i++)
				for(int j=0 ; j<data.GetLength(1) ; j++)
				{
					data[i,j,0] = this.prevSlice[i+j*width];
					data[i,j,1] = this.currentSlice[i+j*width];
					data[i,j,2] = this.nextSlice[i+j*width];
				}
			// Order matters: the Gaussian filter on all planes, then a median into `brightG`, then
			// the gradient norm and edge flags, and finally the energy gradient `gradE` derived
			// from that norm.
			DataAnalysisLibrary.FilterGaussian(modality_type, data);
			brightG = new short[width,height];
			DataAnalysisLibrary.FilterMedian(modality_type,data,brightG);
			DataAnalysisLibrary.CalculateGradientNorm(modality_type, brightG, FOVflag, snakes.Ratio, out gradientnorm, out edgesignal, this.slicemask,true,snakes.MaskValue);


			DataAnalysisLibrary.CalculateGradientOfEnergy(gradientnorm, out gradE);
			return true;
		}
		protected bool DistinguishBG()
		{
			int bg;
			DataAnalysisLibrary.GetBackgroundThreshold(brightG, FOVflag, out bg);
			// `Int32.MinValue` from `GetBackgroundThreshold` marks that no background threshold
			// was found.
			if(bg == System.Int32.MinValue)
			{
				error = true;
				return false;
			}

			
			this.background = (float)bg;

			DataAnalysisLibrary.RaiseBackgroundFlag(brightG,FOVflag, background, out bgsignal, slicemask, snakes.MaskValue);
			
			return true;
		}

		protected bool CalculateTension()
		{
			// Without user input, repulsion is fixed at `delta` (0.12) and tension is computed
			// from `gradE` and the background and edge flags. With input, the values set through
			// the properties are kept. Either way they are pushed back to `snakes`.
			if(!snakes.IsInput)
			{
				this.repulsion = delta;
				DataAnalysisLibrary.CalculateGradientOfEnergy(this.gradE, bgsignal,edgesignal,FOVflag, out tension);
				
			}
			snakes.Tension = tension;
			omega = tension;
			snakes.Repulsion = repulsion;
			return true;
		}

		protected bool SnakesInitalization()
		{
			if(lineardata.Length < 4)
			{
				error = true;
				return false;
			}

			int ax,ay;
			// `im` is half the horizontal radius plus one, raised to `minLayer`. For example, ax =
			// 6 gives 4, raised to 5, while ax = 20 gives 11; with `jm` = 40, `N` = 11 × 40 = 440.
			DataAnalysisLibrary.GetRadius(lineardata,ct, out ax,out ay);

			this.im = ax/2+1;
			if(this.im < minLayer)
			{
				this.im = minLayer;
			}

			this.jm = 40;
			this.N = im * jm;
			index = new short[jm];
			this.contourdata = new D2ImageData(new Size(brightG.GetLength(0), brightG.GetLength(1)));
			DataAnalysisLibrary.MakeContourData(ct,1024, gradientnorm, contourdata);
			if(im < 5 || jm <= 8)
			{
				error = true;
				return false;
			}
			return true;
		}
		protected bool SnakesRefresh()
		{
			// Rebuilds `LP` from `LPP` and moves `ct` to the lattice centre, then reinterpolates
			// the contour scaled by `diameter`. `ax` is measured on the contour before that
			// reinterpolation.
			DataAnalysisLibrary.MakeLatticePoint(LPP, out LP);
			int ax,ay;
			DataAnalysisLibrary.GetRadius(lineardata,ct, out ax,out ay);
			DataAnalysisLibrary.GetCenter(minLayer,LP,ref ct);

			float delta = this.diameter;
			this.index = null;
			DataAnalysisLibrary.InterpolateContour4(minLayer, delta, LP, ct, out lineardata, index);
			if(lineardata.Length < 4)
			{
				error = true;
				return false;
			}
			DataAnalysisLibrary.CheckContourSize(lineardata, width, height);
			// Rounds ax·diameter/2 and adds one: ax = 10 and diameter = 1.5 give (int)(7.5 + 0.5)
			// + 1 = 9.
			this.im = (int)(ax*delta/2.0f+0.5f)+1;
			if(this.im < minLayer)
			{
				this.im = minLayer;
			}
			this.N = im * jm;
			contourdata = new D2ImageData(new Size(brightG.GetLength(0), brightG.GetLength(1)));
			DataAnalysisLibrary.MakeContourData(ct,1024, gradientnorm, contourdata);
			return true;
		}
		/// <summary>
		///    格子網の初期化処理を行ないます。
		/// </summary>
		protected bool MakeLatticeNet()
		{
			if(lineardata.Length < 4)
			{
				error = true;
				return false;
			}
			Point[]		tempdata;
			// Builds an outer shell around the contour, then spreads `N` lattice points into
			// `LPP`, so `N` must already come from `SnakesInitalization`. The points are kept
			// within the image before `LP` is derived.
			DataAnalysisLibrary.MakeOutsideShell(minLayer,lineardata, this.ct, out tempdata);
			this.index = new short[tempdata.Length];
			DataAnalysisLibrary.MakeContour(N, tempdata, this.ct, out this.LPP);

			DataAnalysisLibrary.CheckContourSize(LPP, ct, width, height);
			DataAnalysisLibrary.MakeLatticePoint(this.LPP, out this.LP);
			return true;
		}

		/// <summary>
		///    格子網の統計量の計算を行ないます。
		///    格子点との関節で正しく統計量が計算されなかった場合はそのまま終了します。
		/// </summary>
		protected bool CalculateStat()
		{

			Histogram histogramInside;
			// The first attempt uses `background` as a cut-off; when no histogram results, it is
			// repeated with `Single.MinValue`, and only a second failure sets `error`.
			DataAnalysisLibrary.CalculateInnerStatistics(minLayer, this.ct, this.LP, background, brightG, out this.centerBright, out this.standardDeviationInside, out histogramInside);

			if(histogramInside==null)
			{
				DataAnalysisLibrary.CalculateInnerStatistics(minLayer,this.ct,this.LP, System.Single.MinValue, brightG, out this.centerBright, out this.standardDeviationInside, out histogramInside);
				
			}
			if( histogramInside == null)
			{
				//失敗すると
				error = true;
				return false;
			}

			Histogram histogram;

			// Outer statistics follow the same two-try rule, using `lineardata` in place of the
			// lattice.
			DataAnalysisLibrary.CalculateOuterStatistics(background, brightG, lineardata, out this.outsideBright, out this.standardDeviationOutside, out histogram);
			if(histogram == null)
			{
				DataAnalysisLibrary.CalculateOuterStatistics(System.Single.MinValue, brightG, lineardata, out this.outsideBright, out this.standardDeviationOutside, out histogram);
			}
			if(histogram == null)
			{
				//失敗すると
				error = true;
				return false;
			}
			return true;
		}
		/// <summary>
		///    格子網の統計量の計算を行ないます。(ブラシを併用する場合)
		///    格子点との関節で正しく統計量が計算されなかった場合はそのまま終了します。
		/// </summary>
		protected bool CalculateStatZone()
		{
			Histogram histogramInside,histogramOutside;

			Size brushradius = snakes.BrushRadius;
			Size measurementwidth = new Size(1,1);

			do
			{
				// Shrinks the brush by 1×1 on each pass until the cavity gives a histogram. A 3×3
				// brush tries 3, 2 and 1. When a side reaches 0, the inner statistics fall back to
				// the lattice with no cut-off and the loop ends.
				DataAnalysisLibrary.GetMaskedRegion(this.lineardata, width, height, brushradius,out cavityMask, out doughnutMask);
				DataAnalysisLibrary.CalculateInnerStatistics(this.brightG, this.background, cavityMask, out this.centerBright, out this.standardDeviationInside,out histogramInside);
				brushradius -= measurementwidth;
				if(brushradius.Width <= 0|| brushradius.Height <= 0)
				{
					DataAnalysisLibrary.CalculateInnerStatistics(minLayer,this.ct,this.LP, System.Single.MinValue, brightG, out this.centerBright, out this.standardDeviationInside, out histogramInside);
					

					break;
				}
			}while(histogramInside==null);
			if( histogramInside == null)
			{
				//失敗すると
				error = true;
				return false;
			}
			

			// Outer statistics come from the last doughnut mask. If the brush ran down to zero,
			// they are replaced with contour-based statistics without a cut-off.
			DataAnalysisLibrary.CalculateOuterStatistics(brightG, background, doughnutMask, out this.outsideBright, out this.standardDeviationOutside, out histogramOutside);
			if(brushradius.Width <= 0|| brushradius.Height <= 0)
			{
				DataAnalysisLibrary.CalculateOuterStatistics(System.Single.MinValue, brightG, lineardata, out outsideBright, out standardDeviationOutside, out histogramOutside);
			}
			if(histogramOutside == null)
			{
				//失敗すると
				error = true;
				return false;
			}
			return true;
		}
		protected bool RecursionInitialization()
		{
			// Resets `preparation`, the per-column arrays and the counters. Point s belongs to
			// column s % jm; for example, with `jm` = 40, s = 85 reads `inout[5]`.
			preparation = 0;

			immovability = new int[jm];
			movement = new float[jm];
			for(int j=0 ; j<jm ; j++)
			{
				movement[j]=0;
				immovability[j]=0;
			}
			alpha  = new float[N];
			beta  = new float[N];
			omega = tension;
			for(int s=0 ; s<N ; s++)
			{
				if(inout[s%jm])
				{
					alpha[s] = 1;
					beta[s] = 1;
				}
				else
				{
					alpha[s] = 0;
					beta[s] = 0;
				}
			}
			A = DataAnalysisLibrary.Coefficient(alpha, beta, im, jm);
			LPN = new PointF[N];
			transition=0;
			count=0;
			changeUp = -1;
			return true;
		}
		/// <summary>
		///    格子点の座標を別の配列に待避させます。
		/// </summary>
		protected bool CopyLatticeNet()
		{
			// Copies the first `N` points of `LPP` into a new `preLP`, then refreshes the existing
			// `LP` array in place from `LPP`.
			this.preLP = new PointF[N];
			for(int i=0 ; i<N ; i++)
			{
				preLP[i].X = LPP[i].X;
				preLP[i].Y = LPP[i].Y;
			}

			DataAnalysisLibrary.MakeLatticePoint(LPP, LP);
			
			return true;
		}
		/// <summary>
		///    格子網から直線近似輪郓の座標を求めます。
		/// </summary>
		protected bool DrawLatticeNet()
		{
			// 40 entries, matching the fixed `jm`.
			index = new short[40];
			DataAnalysisLibrary.InterpolateContour4(minLayer, LP, ct, out lineardata, index);
			if(lineardata.Length < 4)
			{
				error = true;
				return false;
			}
			DataAnalysisLibrary.CheckContourSize(lineardata, width, height);
			return true;
		}
		protected void EndProcess()
		{
			// Copies `lineardata` into `trackpoints` and paints that outline into `slicemask`. It
			// then fires the temp event, clears `error` and sets `changeUp` to 1.
			this.trackpoints = new Point[lineardata.Length];
			for(int i=0 ; i<lineardata.Length ; i++)
			{
				trackpoints[i].X = lineardata[i].X;
				trackpoints[i].Y = lineardata[i].Y;
			}
			DataAnalysisLibrary.PaintOutermostLayer(0,trackpoints, this.slicemask, snakes.MaskValue);
			if(tempHandler!=null)
			{
				tempHandler();
			}
			error = false;
			this.changeUp = 1;
		}
		#endregion

		#region プロパティ
		protected int CountInitializeProcess
		{
			get{ return initializeProcesses.Count;}
		}
		protected int NextStepProcesses
		{
			get{ return nextStepProcesses.Count;}
		}
		protected int CountRecusionProcess
		{
			get{ return recursionProcesses.Count;}
		}
		protected int CountBGProcess
		{
			get{ return backgroundMakerProcesses.Count;}
		}
		#endregion

		#region プロセス管理
		protected int AddInitializeProcess(GetBoolean process)
		{
			// Returns the position given by `ArrayList.Add`.
			return initializeProcesses.Add(process);
		}
		protected int AddNextStepProcess(GetBoolean process)
		{
			return nextStepProcesses.Add(process);
		}
		protected int AddRecursionProcess(GetBoolean process)
		{
			return recursionProcesses.Add(process);
		}
		protected int AddBGProcess(GetBoolean process)
		{
			return backgroundMakerProcesses.Add(process);
		}
		protected void RemoveInitializeProcess(GetBoolean process)
		{
			// Removes only the first equal delegate, then trims capacity.
			initializeProcesses.Remove(process);
			initializeProcesses.TrimToSize();
		}
		protected void RemoveNextStepProcess(GetBoolean process)
		{
			nextStepProcesses.Remove(process);
			nextStepProcesses.TrimToSize();
		}
		protected void RemoveRecursionProcess(GetBoolean process)
		{
			recursionProcesses.Remove(process);
			recursionProcesses.TrimToSize();
		}
		protected int IndexOfRecursionProcess(GetBoolean process)
		{
			return recursionProcesses.IndexOf(process);
		}
		protected int IndexOfRecursionProcess(GetBoolean process, int startindex, int count)
		{
			return recursionProcesses.IndexOf(process, startindex, count);
		}
		protected int IndexOfRecursionProcess(GetBoolean process, int startindex)
		{
			return recursionProcesses.IndexOf(process, startindex);
		}
		protected void RemoveBGProcess(GetBoolean process)
		{
			backgroundMakerProcesses.Remove(process);
			backgroundMakerProcesses.TrimToSize();
		}
		protected void InsertInitializeProcess(int index, GetBoolean process)
		{
			initializeProcesses.Insert(index, process);
		}
		protected void InsertNextStepProcess(int index, GetBoolean process)
		{
			nextStepProcesses.Insert(index, process);
		}
		protected void InsertRecursionProcess(int index, GetBoolean process)
		{
			recursionProcesses.Insert(index, process);
		}
		protected void InsertBGProcess(int index, GetBoolean process)
		{
			backgroundMakerProcesses.Insert(index, process);
		}
		protected void ClearInitializeProcess()
		{
			initializeProcesses.Clear();
			initializeProcesses.TrimToSize();
		}
		protected void ClearNextStepProcess()
		{
			nextStepProcesses.Clear();
			nextStepProcesses.TrimToSize();
		}
		protected void ClearRecursionProcess()
		{
			recursionProcesses.Clear();
			recursionProcesses.TrimToSize();
		}
		protected void ClearBGProcess()
		{
			backgroundMakerProcesses.Clear();
			backgroundMakerProcesses.TrimToSize();
		}
		#endregion

		/// <summary>
		///    入力データ又はスネークス抽出の条件が変更された場合に実行される初期化処理です。
		/// </summary>
		protected virtual void InitializeMethod()
		{

		}

		/// <summary>
		///    実行処理の初期化を行ないます。
		/// </summary>
		public bool Initialize()
		{
			// The `InitializeMethod` hook runs before the list is checked, so overrides can
			// register steps here; an empty list returns false.
			InitializeMethod();
			if(initializeProcesses.Count==0)
			{
				return false;
			}
			error = false;
			for(int i=0 ; i<initializeProcesses.Count ; i++)
			{
				GetBoolean process = (GetBoolean)initializeProcesses[i];
				if(!process())
					return false;
			}
			return true;
		}

		/// <summary>
		///    実行処理の初期化を行ないます。(抽出条件変更時)
		/// </summary>
		public bool ReInitialize()
		{
			if(nextStepProcesses.Count==0)
			{
				return false;
			}
			error = false;
			for(int i=0 ; i<nextStepProcesses.Count ; i++)
			{
				GetBoolean process= (GetBoolean)nextStepProcesses[i];
				if(!process())
					return false;
			}
			return true;
		}

		/// <summary>
		///    ヘビアルゴリズムの再帰処理を1回行います。
		/// </summary>
		public virtual bool Execute()
		{
			// Before the steps run, the temp event fires only while `transition` is 0.
			if(this.transition ==0)
			if(tempHandler!=null)
			{
				tempHandler();
			}
			error = false;
			for(int i=0 ; i<recursionProcesses.Count ; i++)
			{
				GetBoolean process = (GetBoolean)recursionProcesses[i];
				// A false step ends the run. If `error` is unset, this is convergence and
				// `EndProcess` runs; otherwise `error` stays true. Both paths return false, so
				// callers read `Error` to tell them apart.
				bool loop = process();
				if(loop==false)
				{
					if(error==false)
					{
						EndProcess();
						return false;
					}
					error = true;
					return false;
				}
			}

			// Fires when both counters are multiples of 300 (for example 300/0 or 600/600), or at
			// `transition` 5 with `count` 0.
			if(transition%300==0 && count%300==0 || transition==5 && count==0)
			{
				if(tempHandler!=null)
				{
					tempHandler();
				}
			}

			return true;
		}
		/// <summary>
		///    抽出対象領域と背景領域とで輝度の領域が重なり合う場合にヘビアルゴリズムの実行する処理です。
		/// </summary>
		public bool BackgroundMaker()
		{
			// Calls `InitializeMethod` again before running the background-maker list.
			InitializeMethod();
			if(backgroundMakerProcesses.Count==0)
			{
				return false;
			}
			error = false;
			for(int i=0 ; i<backgroundMakerProcesses.Count ; i++)
			{
				GetBoolean process = (GetBoolean)backgroundMakerProcesses[i];
				if(!process())
					return false;
			}
			return true;
		}
	}
}
