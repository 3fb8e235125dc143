/*
 * Runs an active-contour outline extraction over a range of slices of a 3-D image on a worker
 * thread and writes each slice's traced outline into a 3-D mask. The caller sets the image, mask,
 * edge points, slice range and snake parameters. Initialize then checks them and primes the shared
 * ISnakesProcess object, and Process starts a timed thread. That thread's execute step traces the
 * start slice, then walks down to FirstSliceNo and up to LastSliceNo, rewiring the process object
 * to each slice and its neighbours and running it until it stops. A timer callback reports
 * progress, and the finalize step fires the completed event.
 */
using System;
using System.Threading;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Analysis.Library
{
	public class SliceSnakes : ISnakes, IDisposable
	{
		#region Define delegates.

		/// <summary>
		/// Raised from timerCallback with the progress value computed there.
		/// </summary>
		private SetInt32 updateProgressHandler;

		/// <summary>
		/// Raised with a slice number after that slice's outline has been handled.
		/// </summary>
		private SetInt32 updateSliceHandler;

		/// <summary>
		/// Raised from finalizeThread once the worker thread's work ends.
		/// </summary>
		private MethodInvoker completedHandler;

		private MethodInvoker updateUniUniHandler;

		/// <summary>
		/// Synchronized accessors lock the instance, so concurrent subscriptions from several
		/// threads do not lose handlers.
		/// </summary>
		public event SetInt32 OnUpdateProgressEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.updateProgressHandler += value; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.updateProgressHandler -= value;}
		}

		public event SetInt32 OnUpdateSliceEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.updateSliceHandler += value;}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.updateSliceHandler -= value;}
		}

		public event MethodInvoker OnCompletedEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.completedHandler = (MethodInvoker)Delegate.Combine(this.completedHandler, value); }

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.completedHandler = (MethodInvoker)Delegate.Remove(this.completedHandler, value); }
		}

		public event MethodInvoker OnUpdateUniUniEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.updateUniUniHandler = (MethodInvoker)Delegate.Combine(this.updateUniUniHandler, value); }

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.updateUniUniHandler = (MethodInvoker)Delegate.Remove(this.updateUniUniHandler, value); }
		}
		#endregion

		#region Define fields.

		#region Outline extraction process.

		/// <summary>
		/// The single processing object shared by every slice. It is reassigned its slice,
		/// neighbours and mask before each run, so it must be set before Initialize, Process or
		/// MakeExciudedRegion.
		/// </summary>
		private ISnakesProcess process;

		#endregion

		#region Image information.

		/// <summary>
		/// Image data to extract outline.
		/// </summary>
		private BaseData image;

		/// <summary>
		/// Outline which is extracted.
		/// </summary>
		private D3MaskData mask;

		#endregion
		
		#region Being extracted number.

		/// <summary>
		/// Start slice of the extraction. It stays -1 until a valid value is set through SliceNo.
		/// </summary>
		private int sliceNo;

		/// <summary>
		/// Slice number which is extracted.
		/// </summary>
		private int currentSliceNo;

		/// <summary>
		/// Minimum slice number of extraction target.
		/// </summary>
		private int firstSliceNo;

		/// <summary>
		/// Maximum slice number of extraction target.
		/// </summary>
		private int lastSliceNo;

		#endregion

		#region Thread.

		/// <summary>
		/// Created by Process with 200 passed to its constructor. It is null before that and after
		/// Abort.
		/// </summary>
		private DelegateTimerEventThread thread;

		#endregion

		#region Conditional branching flag.

		/// <summary>
		/// There is extraction left.
		/// </summary>
		private bool extractableFlag;

		/// <summary>
		/// "True" when extraction ends.
		/// </summary>
		private bool extractedFlag;

		#endregion

		/// <summary>
		/// Progress rating.
		/// </summary>
		private int progressValue;

		/// <summary>
		/// Like tension and ratio, copied to the process object by Initialize only when ratioType
		/// is Input.
		/// </summary>
		private float repulsion;

		private float tension;

		private float ratio;

		/// <summary>
		/// Mask value to extract.
		/// </summary>
		private byte maskValue;

		/// <summary>
		/// Ratio type.
		/// </summary>
		private SnakesRatioTypes ratioType;

		/// <summary>
		/// Edge.
		/// </summary>
		private Point[] edgePoints;

		private Modalitys modality;
		#endregion

		#region Constructor

		/// <summary>
		/// Every slice number starts at -1, so Initialize rejects the object until SliceNo,
		/// FirstSliceNo and LastSliceNo are set. The mask value defaults to 1.
		/// </summary>
		public SliceSnakes() : base()
		{
			this.edgePoints = null;

			this.extractableFlag = false;
			this.extractedFlag = false;

			this.ratioType = SnakesRatioTypes.Input;
			this.repulsion = 0.0f;
			this.tension = 0.0f;
			this.ratio = 0.0f;

			this.maskValue = (byte)1;

			this.modality = Modalitys.Unknown;

			this.sliceNo = -1;
			this.currentSliceNo = -1;
			this.firstSliceNo = -1;
			this.lastSliceNo = -1;
		}

		#endregion

		#region Public Property

		#region ISnakes element

		public ISnakesProcess SnakesProcess
		{
			get
			{
				return this.process;
			}
			set
			{
				this.process = value;
			}
		}

		public BaseData SeriesData
		{
			get
			{
				return this.image;
			}
			set
			{
				this.image = value;
			}
		}

		public Modalitys Modality
		{
			get
			{
				return this.modality;
			}
			set
			{
				this.modality = value;
			}
		}

		/// <summary>
		/// Dereferences image without a null check, so SeriesData must be set first.
		/// </summary>
		public DataInformation Data
		{
			get
			{
				return this.image.Information.Data;
			}
		}

		public D3ImageData Image
		{
			get
			{
				return this.image.ImageData;
			}
		}

		public byte MaskValue
		{
			get
			{
				return this.maskValue;
			}
			set
			{
				this.maskValue = value;
			}
		}

		public Point[] EdgePoints
		{
			get
			{
				return this.edgePoints;
			}
			set
			{
				this.edgePoints = value;
			}
		}

		public D3MaskData ExtractedMask
		{
			get
			{
				return this.mask;
			}
			set
			{
				this.mask = value;
			}
		}

		public bool IsExtracted
		{
			get
			{
				return this.extractedFlag;
			}
		}

		/// <summary>
		/// False before Process has created a thread and after Abort has cleared it.
		/// </summary>
		public bool IsProcessing
		{
			get
			{
				if (this.thread == null)
				{
					return false;
				}
				else
				{
					return this.thread.IsProcessing;
				}
			}
		}

		public bool IsExtractive
		{
			get
			{
				return this.extractableFlag;
			}
		}

		public float Repulsion
		{
			get
			{
				return this.repulsion;
			}
			set
			{
				this.repulsion = value;
			}
		}

		public float Tension
		{
			get
			{
				return this.tension;
			}
			set
			{
				this.tension = value;
			}
		}

		public float Ratio
		{
			get
			{
				return this.ratio;
			}
			set
			{
				this.ratio = value;
			}
		}

		public SnakesRatioTypes RatioType
		{
			get
			{
				return this.ratioType;
			}
			set
			{
				this.ratioType = value;
			}
		}

		public bool IsInput
		{
			get
			{
				return (this.ratioType == SnakesRatioTypes.Input);
			}
		}

		/// <summary>
		/// Always reports 10 by 10; assigned values are discarded.
		/// </summary>
		public Size BrushRadius
		{
			get { return new Size(10, 10); }
			set {}
		}
		#endregion

		#region Slice

		public int SliceNo
		{
			get
			{
				return sliceNo;
			}
			// Out-of-range values are ignored silently and the previous value is kept. With 20
			// slices only 1 to 18 are accepted, so both slice-1 and slice+1 exist; 0 and 19 are
			// dropped.
			set
			{
				if (this.image == null)
				{
					return;
				}
				if (value < 1 ||
					value >= this.image.ImageData.D2ImageNumber - 1)
				{
					return;
				}

				this.sliceNo = value;
			}
		}

		public int CurrentSliceNo
		{
			get
			{
				return this.currentSliceNo;
			}
		}

		public int FirstSliceNo
		{
			get
			{
				return this.firstSliceNo;
			}
			// Accepts 0 to D2ImageNumber-1. The ordering against SliceNo is checked later, in
			// Initialize.
			set
			{
				if (this.image == null)
				{
					return;
				}
				if (value < 0 ||
					value >= this.image.ImageData.D2ImageNumber)
				{
					return;
				}

				this.firstSliceNo = value;
			}
		}

		public int LastSliceNo
		{
			get
			{
				return this.lastSliceNo;
			}
			set
			{
				if (this.image == null)
				{
					return;
				}
				if (value < 0 ||
					value >= this.image.ImageData.D2ImageNumber)
				{
					return;
				}

				this.lastSliceNo = value;
			}
		}

		#endregion

		#endregion

		#region Public Method

		/// <summary>
		/// Clearing the field makes IsProcessing report false and lets Process build a fresh
		/// thread.
		/// </summary>
		public void Abort()
		{
			if (this.thread != null)
			{
				this.thread.Abort();
			}
			this.thread = null;
		}

		#region ISnakes element.

		/// <summary>
		/// Any failed check returns silently and leaves extractableFlag as it was. The range must
		/// satisfy first &lt;= sliceNo &lt;= last. For example, with 20 slices, sliceNo 5, first 2
		/// and last 12 pass, but first 6 fails.
		/// </summary>
		public void Initialize()
		{
			// Abort in error case.
			if (this.image == null)
			{
				return;
			}
			if (this.edgePoints == null)
			{
				return;
			}
			if (this.edgePoints.Length == 0)
			{
				return;
			}
			if (this.sliceNo < 1 ||
				this.sliceNo >= this.image.ImageData.D2ImageNumber - 1)
			{
				return;
			}
			if (this.firstSliceNo < 0 ||
				this.firstSliceNo > this.sliceNo)
			{
				return;
			}
			if (this.sliceNo > this.lastSliceNo ||
				this.lastSliceNo >= this.image.ImageData.D2ImageNumber)
			{
				return;
			}

			// Set the information of the processing parts.
			this.process.Snakes = this;

			// Outside Input mode the process object keeps its own repulsion, tension and ratio;
			// RatioType is copied in both cases.
			if (this.IsInput)
			{
				this.process.Repulsion = this.repulsion;
				this.process.Tension = this.tension;
				this.process.Ratio = this.ratio;
			}
			this.process.RatioType = this.ratioType;

			// Set the information of slice.
			this.currentSliceNo = this.sliceNo;
			// Neighbour indices are valid here because sliceNo was checked to lie between 1 and
			// D2ImageNumber-2. SliceMask indexes mask, which must already be set, as it is not
			// null-checked.
			this.process.CurrentSlice = this.image.ImageData[this.currentSliceNo];
			this.process.NextSlice    = this.image.ImageData[this.currentSliceNo + 1];
			this.process.PrevSlice    = this.image.ImageData[this.currentSliceNo - 1];
			this.process.SliceMask    = this.mask[this.currentSliceNo];

			// Initialize the each variable.
			this.extractableFlag = this.process.Initialize();
		}

		/// <summary>
		/// Any running thread is aborted before being replaced. Initialize should run first,
		/// because processSnakes clones process.LatticePoint and reads the edge points.
		/// </summary>
		public void Process()
		{
			// If the thread start up, closes it.
			if (this.thread != null)
			{
				this.thread.Abort();
			}

			// Make the thread class.
			this.thread = new DelegateTimerEventThread(200);
			this.thread.Name = this.GetType().Name;
			this.thread.ThreadInitialize = new MethodInvoker(initializeThread);
			this.thread.ThreadExecute = new MethodInvoker(executeThread);
			this.thread.TimerEvent = new MethodInvoker(timerCallback);
			this.thread.FinalizeEvent = new MethodInvoker(finalizeThread);
			this.thread.Run();
		}
		#endregion

		#region SnakesKernel setting processing.

		/// <summary>
		/// The start slice is traced without ReInitialize, from the lattice left by Initialize. The
		/// downward pass, then the upward pass, each restart every slice from the saved lattice and
		/// centre with re-initialization. A failure ends only that pass, but a failure on the start
		/// slice returns before extractedFlag is set.
		/// </summary>
		private void processSnakes()
		{
			int firstno;
			int lastno;
			ArrayList sliceroute;
			ArrayList trackpoints;
			PointF[] firstpoint;
			PointF[] preparepoint;

			firstno = this.firstSliceNo;
			lastno = this.lastSliceNo;
			sliceroute = new ArrayList();
			PointF[] stepfirstpoint = new PointF[edgePoints.Length];
			D2MaskData extractedEdge = new D2MaskData(this.image.ImageData.ImageSize);
			firstpoint = (PointF[])this.process.LatticePoint.Clone();
			Point meanCenter = new Point();
			// The centre is the rounded mean of the edge points. For example, (10,20), (14,20) and
			// (12,26) sum to (36,66), and dividing by 3 gives (12,22).
			foreach(Point edgeP in this.edgePoints){
				meanCenter.X += edgeP.X;
				meanCenter.Y += edgeP.Y;
			}
			Point center = new Point(
				(int)ArithmeticConstant.RoundOff((float)meanCenter.X / (float)stepfirstpoint.Length),
				(int)ArithmeticConstant.RoundOff((float)meanCenter.Y / (float)stepfirstpoint.Length)
				);

			for (int i = 0; i < stepfirstpoint.Length; ++i)
			{
				stepfirstpoint[i].X = (float)(int)ArithmeticConstant.RoundOff(edgePoints[i].X - center.X);
				stepfirstpoint[i].Y = (float)(int)ArithmeticConstant.RoundOff(edgePoints[i].Y - center.Y);

			}
			// Snapshot of the lattice before the start slice changes it. recursionSnakes
			// overwrites firstpoint with its result, so each neighbouring slice restarts from this
			// copy and the original centre.
			PointF[] originalPoints = (PointF[])this.process.LatticePoint.Clone();
			Point originalCenter = center;

			bool initflag;
			process.CenterOfMass = center;
			initflag = this.recursionSnakes(this.sliceNo,ref firstpoint,false,out trackpoints);
			if(!initflag)
			{
				return;
			}

			// An empty track list adds nothing to the mask, but the slice event still fires and
			// the list is still recorded.
			if(trackpoints.Count!=0)
			{
				// Locking the mask object keeps these additions from interleaving with other code
				// that locks the same mask.
				lock(mask)
				{
					this.mask[this.sliceNo].Add( 
						(Point[])trackpoints.ToArray(typeof(Point)),
						this.maskValue);
				}
			}

			// Event, and renew the display.
			if(this.updateSliceHandler != null)
			{
				this.updateSliceHandler(this.sliceNo);
			}

			sliceroute.Add(trackpoints);

			preparepoint = (PointF[])firstpoint.Clone();

			// Tracking slice:[n=sliceno-1]
			this.currentSliceNo = this.sliceNo - 1;
			// Runs down to firstno inclusive. Inserting at index 0 keeps sliceroute in ascending
			// slice order.
			while(this.currentSliceNo >= firstno)
			{
				firstpoint = (PointF[])originalPoints.Clone();
				process.CenterOfMass = originalCenter;
				initflag = this.recursionSnakes(this.currentSliceNo,ref firstpoint,true,out trackpoints);
				// A failure stops only the downward walk; the upward walk below still runs.
				if(!initflag)
				{
					break;
				}
				if(trackpoints.Count!=0)
				{
					lock(mask)
					{
						this.mask[this.currentSliceNo].Add( 
							(Point[])trackpoints.ToArray(typeof(Point)),
							this.maskValue);
					}
				}
				// Event, and renew the display.
				if(this.updateSliceHandler != null)
				{
					this.updateSliceHandler(this.currentSliceNo);
				}

				sliceroute.Insert(0,trackpoints);

				this.currentSliceNo--;
			}

			// Tracking slice:[n=sliceno+1]
			this.currentSliceNo = this.sliceNo + 1;
			// Mirror of the downward walk, up to lastno inclusive; appending keeps sliceroute
			// ascending.
			while(this.currentSliceNo <= lastno)
			{
				firstpoint = (PointF[])originalPoints.Clone();
				process.CenterOfMass = originalCenter;
				initflag = this.recursionSnakes(this.currentSliceNo,ref firstpoint,true,out trackpoints);
				if(!initflag)
				{
					break;
				}
				if(trackpoints.Count!=0)
				{
					lock(mask)
					{
						this.mask[this.currentSliceNo].Add( 
							(Point[])trackpoints.ToArray(typeof(Point)),
							this.maskValue);
					}
				}
				// Event, and renew the display.
				if(this.updateSliceHandler != null)
				{
					this.updateSliceHandler(this.currentSliceNo);
				}

				sliceroute.Add(trackpoints);

				this.currentSliceNo++;
			}

			// Reached even when one of the walks stopped early.
			this.extractedFlag = true;
		}

		/// <summary>
		/// Builds a 255-entry colour table. Index 0 is black, and indices 1 to 253 get hues from
		/// 252 down to 0 at full saturation and intensity; index 254 keeps the default Color. It
		/// copies edgedata into a mask and overlays it on the image at 0.3 opacity. It then renders
		/// uniuni as an opaque mask over a blank image and blends the two into a local bitmap.
		/// </summary>
		private void convertMask(D2ImageData image, D2ImageData edgedata, Threshold threshold, D2MaskData uniuni)
		{
			int maximum = 255;
			HSI hsi;
			Color[] colorarray;
			hsi = new HSI();
			colorarray = new Color[maximum];
			colorarray[0] = Color.FromArgb(0, 0, 0);
			for(int index=1;index<maximum-1;index++)
			{
				hsi.Hue = (int)(maximum-2-index);
				hsi.Saturation = (int)255;
				hsi.Intensity = (int)255;
				colorarray[index] = hsi.ToColor();
			}
			MaskColorTable maskcolortable = new MaskColorTable(colorarray);

			D2MaskData mask = new D2MaskData(edgedata.DataSize);
			for(int i=0;i<mask.MaskSize.Height;i++)
			{
				for(int j=0;j<mask.MaskSize.Width;j++)
				{
					int address;
					address = mask.MaskSize.Width*i + j;
					// In an unchecked context the byte cast keeps only the low 8 bits, so 300
					// would become 44.
					mask[address] = (byte)edgedata[address];
				}
			}
			D2ImageBitmap d2imagebitmap;
			d2imagebitmap = new D2ImageBitmap(image, threshold, maskcolortable);
			d2imagebitmap.MaskOpacity = 0.3f;
			d2imagebitmap.Mask.Copy(mask);
			d2imagebitmap.Refresh();

			D2ImageBitmap uniunibitmap;
			uniunibitmap = new D2ImageBitmap(new D2ImageData(image.DataSize),new Threshold((short)0,(short)0));
			uniunibitmap.MaskOpacity = 1.0f;
			uniunibitmap.Mask.Copy(uniuni);
			uniunibitmap.Refresh();

			MakingBitmap makingbitmap;
			makingbitmap = d2imagebitmap.Blend(uniunibitmap,Color.FromArgb(0,0,0));
			makingbitmap.Refresh();
		}

		/// <summary>
		/// Points the process object at one slice and runs it until Execute asks for no further
		/// pass, returning false on a ReInitialize failure or when Error is set. On success
		/// latticepoint is replaced with a copy of the final lattice, and pointlist receives the
		/// track points.
		/// </summary>
		private bool recursionSnakes(int currentno, ref PointF[] latticepoint, bool initflag, out ArrayList pointlist)
		{
			bool continueflag;
			bool result;

			pointlist = new ArrayList();

			this.process.LatticePoint = latticepoint;
			this.process.CurrentSlice = this.image.ImageData[currentno];
			// Neighbours are clamped to the volume. With 20 slices, slice 19 uses itself as
			// NextSlice and slice 0 uses itself as PrevSlice.
			this.process.NextSlice = this.image.ImageData[Math.Min(currentno + 1, this.image.ImageData.D2ImageNumber - 1)];
			this.process.PrevSlice = this.image.ImageData[Math.Max(currentno - 1, 0)];
			this.process.SliceMask = this.mask[currentno];

			// Initialize the "Snakes process parts of the tracking destination".
			if(initflag)
			{

				// If the error occurs, processing is interrupted.
				result = this.process.ReInitialize();
				if(!result)
				{
					return false;
				}
			}

			// Process the slice choosing a mask.
			do
			{
				// Initialize the mask to "0".
				this.process.SliceMask.Clear();

				// A true result requests another pass. Error is checked after every pass, and each
				// pass starts from a cleared slice mask.
				continueflag = this.process.Execute();

				// If the error occurs, processing is interrupted.
				result = this.process.Error;
				if(result)
				{
					return false;
				}
			}
			while(continueflag);

			// A copy, so the caller's array does not share storage with the process object's
			// lattice.
			latticepoint = (PointF[])this.process.LatticePoint.Clone();
			// Get the edge as ArrayList.
			pointlist.AddRange((Point[])this.process.Trackpoints.Clone());

			return true;
		}

		/// <summary>
		/// Slice data come from currentSliceNo, the value set by Initialize or last left by
		/// processSnakes. Neighbours are indexed without clamping, so that slice must have one on
		/// each side.
		/// </summary>
		public void MakeExciudedRegion(D2MaskData slicemask, int sliceno)
		{
			this.process.Snakes = this;
			this.process.CurrentSlice = this.image.ImageData[currentSliceNo];
			this.process.NextSlice = this.image.ImageData[currentSliceNo + 1];
			this.process.PrevSlice = this.image.ImageData[currentSliceNo - 1];
			this.process.SliceMask = slicemask;
			this.process.BackgroundMaker();
		}
		#endregion

		#region Delegater processing.

		private void executeThread()
		{
			this.processSnakes();
		}

		private void initializeThread()
		{
			// Clear the progress rating.
			this.progressValue = 0;
		}

		/// <summary>
		/// Each of the two ratios contributes up to 50 points. For example, Transition 3 of 10 and
		/// Count 20 of 40 give (0.3+0.5)*50 = 40.
		/// </summary>
		private void timerCallback()
		{
			int count;
			int maxcount;

			count = this.process.MaxCount;
			maxcount = this.process.MaxTransition;

			this.progressValue = (int)ArithmeticConstant.RoundOff(((float)this.process.Transition/(float)maxcount+(float)this.process.Count/(float)count)*50.0f);

			// Set the progress rating.
			if(this.updateProgressHandler != null)
			{
				this.updateProgressHandler(progressValue);
			}
		}

		/// <summary>
		/// Detaches process_OnTempEvent before firing the completed event.
		/// </summary>
		private void finalizeThread()
		{
			// Unregister from the event.
			this.process.OnTempEvent -= new MethodInvoker(process_OnTempEvent);

			// Fire the "Completed" event.
			if(this.completedHandler != null)
			{
				this.completedHandler();
			}
		}

		private void process_OnTempEvent()
		{
		}
		#endregion

		#region IDisposable

		/// <summary>
		/// Unlike Abort, this leaves the thread field set after aborting it.
		/// </summary>
		public void Dispose()
		{
			// Stop the extraction process.
			if(this.thread != null)
			{
				this.thread.Abort();
			}

			// Unregister from the event.
			if(this.process != null)
			{
				this.process.OnTempEvent -= new MethodInvoker(process_OnTempEvent);
			}
		}
		#endregion

		#endregion

	}
}
