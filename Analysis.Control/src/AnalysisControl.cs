/*
 * Builds a two-display workbench for image series and their 3D masks, all held in one Analysis
 * object. Series and masks are listed in two list views and dragged onto display A or B to show an
 * image or link a mask. Mouse input on the selected display goes through one MouseDown/Move/Up
 * delegate set, which setControlMouseEvent swaps per tool. Window/level dragging, pencil, rubber
 * band, brush, eraser and extraction tracing therefore share targetData, targetPictureBox,
 * startPoint, trackPoints and mouseDownFlag. Edits write into the working mask's current slice,
 * mark it unsaved, rebuild the mask list and repaint both boxes. Extraction runs a SliceSnakes
 * worker whose events are marshalled back with Invoke while a modal progress dialog blocks the
 * Start handler.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Analysis.Library;

namespace  Analysis.Control
{
	public partial class AnalysisControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// The two picture boxes are the drawing surfaces of displays A and B; every handler tells
        /// the displays apart by comparing sender with these two fields.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBox_A;
		private System.Windows.Forms.PictureBox pictureBox_B;
		private System.Windows.Forms.Panel panel_Image;
        /// <summary>
        /// The tool buttons form one radio group; radioButton_Operation_Click maps whichever one is
        /// checked to an OperationModes value.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButton_Mouse;
        private System.Windows.Forms.RadioButton radioButton_Pencil;
		private System.Windows.Forms.RadioButton radioButton_Brush;
		private System.Windows.Forms.RadioButton radioButton_Eraser;
		private System.Windows.Forms.Panel panel_Information;
		private System.Windows.Forms.Panel panel_Operation;
		private System.Windows.Forms.ImageList imageList_Operation;
		private System.Windows.Forms.TabControl tabControl_Information;
		private System.Windows.Forms.TabPage tabPage_Volume;
		private System.Windows.Forms.ImageList imageList_Information;
		private System.Windows.Forms.TabPage tabPage_ImageData;
		/// <summary>
		/// Row order in both list views follows the order of the matching collections in analysis,
		/// so a row index is used directly as a collection index.
		/// </summary>
		private System.Windows.Forms.ListView listView_Image;
        private System.Windows.Forms.ColumnHeader columnHeader_Modality;
        private System.Windows.Forms.ColumnHeader columnHeader_PatientName;
        private System.Windows.Forms.ColumnHeader columnHeader_PatientID;
		private System.Windows.Forms.ColumnHeader columnHeader_MatrixSize;
		private System.Windows.Forms.ColumnHeader columnHeader_FOV;
		private System.Windows.Forms.TabPage tabPage_MaskData;
		private System.Windows.Forms.ColumnHeader columnHeader_ImageNo;
		private System.Windows.Forms.ColumnHeader columnHeader_MaskName;
		private System.Windows.Forms.ColumnHeader columnHeader_MaskNo;
		private System.Windows.Forms.ColumnHeader columnHeader_LinkImageNo;
		private System.Windows.Forms.ColumnHeader columnHeader_MaskSize;
		private System.Windows.Forms.ColumnHeader columnHeader_MaskValue;
		private System.Windows.Forms.Panel panel_MaskDataManipulation;
		private System.Windows.Forms.ListView listView_Mask;
		private System.Windows.Forms.Label label_ImageDelete;
		private System.Windows.Forms.ColumnHeader columnHeader_Name;
        private System.Windows.Forms.Panel panel_ImageDataManipulation;
        /// <summary>
        /// One context menu serves each tool family; setContextMenu attaches the one that fits the
        /// current operation mode to both picture boxes.
        /// </summary>
        private System.Windows.Forms.ContextMenu contextMenu_Mouse;
        private System.Windows.Forms.MenuItem menuItem_Function;
		private System.Windows.Forms.MenuItem menuItem_SaveBitmap;
		private MenuItem menuItem_WLWW;
        private System.Windows.Forms.ContextMenu contextMenu_Pencil;
		private System.Windows.Forms.ContextMenu contextMenu_Brush;
		private System.Windows.Forms.MenuItem menuItem_Interpolation;
        private System.Windows.Forms.MenuItem menuItem_Shapes;
		private System.Windows.Forms.MenuItem menuItem_Sizes;
        private System.Windows.Forms.MenuItem menuItem_Circle;
        private System.Windows.Forms.MenuItem menuItem_Rectangle;
        private System.Windows.Forms.MenuItem menuItem_Large;
        private System.Windows.Forms.MenuItem menuItem_Medium;
        private System.Windows.Forms.MenuItem menuItem_Small;
        private System.Windows.Forms.RadioButton radioButton_RubberBand;
		private System.Windows.Forms.Label label_MaskDelete;
		private System.Windows.Forms.ImageList imageList_MaskColor;
		private System.Windows.Forms.Button button_SaveMask;
		private System.Windows.Forms.Button button_LoadMask;
		private System.Windows.Forms.MenuItem menuItem_ClearLinkMask;
		private System.Windows.Forms.TabPage tabPage_DisplayA;
		private System.Windows.Forms.TabPage tabPage_DisplayB;
		private System.Windows.Forms.MenuItem menuItem_Minimum;
		private MenuItem menuItem_AllForwardSlice;
		private Button button_NewMask;
		private ColumnHeader columnHeader_EntryDisplay;
		private ColumnHeader columnHeader_SavedMask;
		private RadioButton radioButton_Extract;
		private Label label4;
		private Label label3;
		private Label label2;
		/// <summary>
		/// These pickers hold the upper, lower and base slice for extraction;
		/// OperationModeExtract_MouseDown sets their ranges and values, and button_Start_Click
		/// reads them.
		/// </summary>
		private NumericUpDown numericUpDown_Max;
		private NumericUpDown numericUpDown_Min;
		private NumericUpDown numericUpDown_Base;
		private Panel panel_SelectSlice;
		private RadioButton radioButton_Low;
		private RadioButton radioButton_Middle;
		private RadioButton radioButton_High;
		private GroupBox groupBox1;
		/// <summary>
		/// The selected index of this combo box is used directly as an index into plugins when an
		/// extraction starts.
		/// </summary>
		private ComboBox comboBox_PlugIn;
		private Label label1;
		private Panel panel_Method;
		private Button button_Stop;
		private Button button_Start;
		
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// This is the single data model: image and mask collections plus one AnalysisData per
		/// display, indexed by (int)DisplayTypes.
		/// </summary>
		private Analysis analysis = null;
		/// <summary>
		/// Set by listView_ItemDrag to say whether the dragged row index refers to an image or a
		/// mask, and reset to None after each completed drop.
		/// </summary>
		private DataTypes dropDataType = DataTypes.None;
		/// <summary>
		/// This is the display that receives slice paging, key commands and tool input; it is only
		/// set to a display that has an image.
		/// </summary>
		private DisplayTypes selectDisplay = DisplayTypes.None;
		/// <summary>
		/// This is the clipboard for Ctrl+C / Ctrl+V, holding one slice copied from a working mask;
		/// it stays null until the first copy.
		/// </summary>
		private D2MaskData bufferMask = null;

		private PlugInSearcher searcher = null;
		/// <summary>
		/// Indexed by comboBox_PlugIn.SelectedIndex in button_Start_Click, so it must hold one
		/// entry per combo item in the same order.
		/// </summary>
		private PlugIn[] plugins = null;

		/// <summary>
		/// The running extraction worker is non-null only while a run is set up or in progress;
		/// button_Start_Click and button_Stop_Click set it back to null.
		/// </summary>
		private SliceSnakes snakes = null;

		/// <summary>
		/// The current tool starts as Mouse, matching the initially checked radio button, and
		/// decides which handlers and context menu are attached.
		/// </summary>
		private OperationModes operationMode = OperationModes.Mouse;

		/// <summary>
		/// The enum value is cast to int and used as the brush half-size, both in the paint preview
		/// and in the mask rectangle.
		/// </summary>
		private Sizes brushSize = Sizes.Medium;
		/// <summary>
		/// This shape is passed to D2MaskData.Add for brush and eraser stamps and also selects
		/// rectangle or ellipse for the preview.
		/// </summary>
		private D2MaskData.RectangleTypes brushShape = D2MaskData.RectangleTypes.Ellipse;

		private MouseTypes mouseType = MouseTypes.None;
		/// <summary>
		/// These hold the delegates currently attached to both picture boxes, so
		/// setControlMouseEvent can detach exactly these before attaching new ones.
		/// </summary>
		private MouseEventHandler mouseDown = null;
		private MouseEventHandler mouseMove = null;
		private MouseEventHandler mouseUp = null;
		/// <summary>
		/// This is true while a drag or trace is in progress; it blocks wheel paging and display
		/// switching by click, and tells each tool whether a press starts or ends an operation.
		/// </summary>
		private bool mouseDownFlag = false;

		/// <summary>
		/// The traced outline in picture box client coordinates; pencil and extraction append on
		/// every move, and the rubber band keeps a replaceable live point at the end.
		/// </summary>
		private ArrayList trackPoints = null;

		/// <summary>
		/// This is the press position for window/level dragging, and the current cursor position
		/// for the brush and eraser preview and stamp.
		/// </summary>
		private Point startPoint;
		/// <summary>
		/// The picture box and display data that the current operation writes to are set when an
		/// operation starts and cleared when it ends (extraction keeps them for Start).
		/// </summary>
		private PictureBox targetPictureBox = null;
		private AnalysisData targetData = null;

		/// <summary>
		/// Entry i is the colour of mask value i + 1, so it is always indexed with MaskValue - 1.
		/// </summary>
		private Color[] colorPalette = null;

		/// <summary>
		/// When set by the context menu, a wheel step pages every display that has an image instead
		/// of only the selected one.
		/// </summary>
		private bool allForwardFlag = false;

		/// <summary>
		/// These are the window level and width captured at mouse-down; the drag offsets are added
		/// to these, not to the values after each step.
		/// </summary>
		private int startWindowLevel;
		private int startWindowWidth;

		/// <summary>
		/// Width scales horizontal drag into window width and Height scales vertical drag into
		/// window level.
		/// </summary>
		private Size variation;
		private DisplayControl displayControl_A;
		private DisplayControl displayControl_B;
		private VolumeAnalysisControl volumeAnalysisControl;
		/// <summary>
		/// A single progress dialog is reused for every extraction run and is shown modally by
		/// button_Start_Click.
		/// </summary>
		private ProgressMessageDialogForm dialogForm;
		
		/// <summary>
		/// Controls are wired in a set order: designer layout, image list padding, the model and
		/// palette, then the child controls bound to the model, and finally the mouse handlers and
		/// context menu for the starting tool.
		/// </summary>
		public AnalysisControl()
		{
			InitializeComponent();

			// The icons of the tool bar, the tabs and the delete labels are blank placeholders.
			for(int i=0;i<8;i++)
			{
				// Eight blank bitmaps of the list's image size are appended to each list, so the
				// image indices up to 7 used by the tabs, buttons and labels resolve to a valid
				// image.
				this.imageList_Operation.Images.Add(new Bitmap(this.imageList_Operation.ImageSize.Width, this.imageList_Operation.ImageSize.Height));
				this.imageList_Information.Images.Add(new Bitmap(this.imageList_Information.ImageSize.Width, this.imageList_Information.ImageSize.Height));
			}

			this.analysis = new Analysis();
			this.trackPoints = new ArrayList();
			// マスク値 1～5 の色は、マスク画像のカラーテーブルと同じ色
			this.colorPalette = new Color[AnalysisInformation.MaxMaskValue];
			// The loop fills both the palette and a 16x16 solid swatch per mask value, so list
			// icon index and palette index stay in step; DeflautColors[0] is skipped. For example,
			// mask value 3 uses palette[2], which is DeflautColors[3].
			for(int i=0;i<this.colorPalette.Length;i++)
			{
				this.colorPalette[i] = MaskColorTable.DeflautColors[i + 1];
				Bitmap swatch = new Bitmap(this.imageList_MaskColor.ImageSize.Width, this.imageList_MaskColor.ImageSize.Height);
				Graphics graphics = Graphics.FromImage(swatch);
				graphics.Clear(this.colorPalette[i]);
				graphics.Dispose();
				this.imageList_MaskColor.Images.Add(swatch);
			}
			// WL/WW の１ピクセルあたりの変化量
			this.variation = new Size(2, 2);

			// Each display control is bound to the AnalysisData slot and picture box of its
			// display, and raises task events that reciveTaskEvent handles.
			this.displayControl_A = new DisplayControl(this.analysis[(int)DisplayTypes.A], this.pictureBox_A);
			this.displayControl_A.Dock = System.Windows.Forms.DockStyle.Fill;
			this.displayControl_A.OnTaskEvent += new TaskEvent(this.reciveTaskEvent);
			this.tabPage_DisplayA.Controls.Add(this.displayControl_A);
			this.displayControl_B = new DisplayControl(this.analysis[(int)DisplayTypes.B], this.pictureBox_B);
			this.displayControl_B.Dock = System.Windows.Forms.DockStyle.Fill;
			this.displayControl_B.OnTaskEvent += new TaskEvent(this.reciveTaskEvent);
			this.tabPage_DisplayB.Controls.Add(this.displayControl_B);

			// The volume view reads masks from the same Analysis object, which is why every mask
			// add, delete or rename calls RefreshMask on it.
			this.volumeAnalysisControl = new VolumeAnalysisControl();
			this.volumeAnalysisControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.volumeAnalysisControl.Analysis = this.analysis;
			this.tabPage_Volume.Controls.Add(this.volumeAnalysisControl);

			this.dialogForm = new ProgressMessageDialogForm();

			// Both lists share one handler, which picks the image or mask collection by comparing
			// sender.
			this.listView_Image.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView_AfterLabelEdit);
			this.listView_Mask.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView_AfterLabelEdit);

			// 初期の操作モード（マウス）
			this.setControlMouseEvent();
			// Handlers go in before the context menu, and both read operationMode, which is Mouse
			// at this point.
			this.setContextMenu();
		}

		/// <summary>
		/// Any running extraction is aborted here first, because its events call back into this
		/// control.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// A running extraction is aborted before the components are disposed.
			if(snakes != null)
			{
				if(snakes.IsProcessing)
				{
					snakes.Abort();
				}
			}
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Builds the designer layout: the tool bar at the top, the two 512x512 picture boxes side
		/// by side, and the information tab control filling the rest. The control is left disabled;
		/// only the last step of LoadImage enables it.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AnalysisControl));
            this.pictureBox_A = new System.Windows.Forms.PictureBox();
            this.panel_Operation = new System.Windows.Forms.Panel();
            this.radioButton_Extract = new System.Windows.Forms.RadioButton();
            this.imageList_Operation = new System.Windows.Forms.ImageList(this.components);
            this.radioButton_RubberBand = new System.Windows.Forms.RadioButton();
            this.radioButton_Eraser = new System.Windows.Forms.RadioButton();
            this.radioButton_Brush = new System.Windows.Forms.RadioButton();
            this.radioButton_Pencil = new System.Windows.Forms.RadioButton();
            this.radioButton_Mouse = new System.Windows.Forms.RadioButton();
            this.pictureBox_B = new System.Windows.Forms.PictureBox();
            this.panel_Image = new System.Windows.Forms.Panel();
            this.panel_Information = new System.Windows.Forms.Panel();
            this.tabControl_Information = new System.Windows.Forms.TabControl();
            this.tabPage_ImageData = new System.Windows.Forms.TabPage();
            this.listView_Image = new System.Windows.Forms.ListView();
            this.columnHeader_Name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_ImageNo = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_EntryDisplay = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_PatientName = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_PatientID = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Modality = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_MatrixSize = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_FOV = new System.Windows.Forms.ColumnHeader();
            this.panel_ImageDataManipulation = new System.Windows.Forms.Panel();
            this.button_NewMask = new System.Windows.Forms.Button();
            this.label_ImageDelete = new System.Windows.Forms.Label();
            this.imageList_Information = new System.Windows.Forms.ImageList(this.components);
            this.tabPage_MaskData = new System.Windows.Forms.TabPage();
            this.listView_Mask = new System.Windows.Forms.ListView();
            this.columnHeader_MaskName = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_MaskNo = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_LinkImageNo = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_MaskValue = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_MaskSize = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_SavedMask = new System.Windows.Forms.ColumnHeader();
            this.imageList_MaskColor = new System.Windows.Forms.ImageList(this.components);
            this.panel_MaskDataManipulation = new System.Windows.Forms.Panel();
            this.button_LoadMask = new System.Windows.Forms.Button();
            this.button_SaveMask = new System.Windows.Forms.Button();
            this.label_MaskDelete = new System.Windows.Forms.Label();
            this.tabPage_DisplayA = new System.Windows.Forms.TabPage();
            this.tabPage_DisplayB = new System.Windows.Forms.TabPage();
            this.tabPage_Volume = new System.Windows.Forms.TabPage();
            this.contextMenu_Mouse = new System.Windows.Forms.ContextMenu();
            this.menuItem_Function = new System.Windows.Forms.MenuItem();
            this.menuItem_WLWW = new System.Windows.Forms.MenuItem();
            this.menuItem_SaveBitmap = new System.Windows.Forms.MenuItem();
            this.menuItem_ClearLinkMask = new System.Windows.Forms.MenuItem();
            this.menuItem_AllForwardSlice = new System.Windows.Forms.MenuItem();
            this.contextMenu_Pencil = new System.Windows.Forms.ContextMenu();
            this.menuItem_Interpolation = new System.Windows.Forms.MenuItem();
            this.contextMenu_Brush = new System.Windows.Forms.ContextMenu();
            this.menuItem_Shapes = new System.Windows.Forms.MenuItem();
            this.menuItem_Rectangle = new System.Windows.Forms.MenuItem();
            this.menuItem_Circle = new System.Windows.Forms.MenuItem();
            this.menuItem_Sizes = new System.Windows.Forms.MenuItem();
            this.menuItem_Large = new System.Windows.Forms.MenuItem();
            this.menuItem_Medium = new System.Windows.Forms.MenuItem();
            this.menuItem_Small = new System.Windows.Forms.MenuItem();
            this.menuItem_Minimum = new System.Windows.Forms.MenuItem();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDown_Max = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_Min = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_Base = new System.Windows.Forms.NumericUpDown();
            this.panel_SelectSlice = new System.Windows.Forms.Panel();
            this.radioButton_Low = new System.Windows.Forms.RadioButton();
            this.radioButton_Middle = new System.Windows.Forms.RadioButton();
            this.radioButton_High = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBox_PlugIn = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel_Method = new System.Windows.Forms.Panel();
            this.button_Stop = new System.Windows.Forms.Button();
            this.button_Start = new System.Windows.Forms.Button();
            this.panel_Operation.SuspendLayout();
            this.panel_Image.SuspendLayout();
            this.panel_Information.SuspendLayout();
            this.tabControl_Information.SuspendLayout();
            this.tabPage_ImageData.SuspendLayout();
            this.panel_ImageDataManipulation.SuspendLayout();
            this.tabPage_MaskData.SuspendLayout();
            this.panel_MaskDataManipulation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Base)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox_A
            // 
            this.pictureBox_A.BackColor = System.Drawing.Color.Black;
            this.pictureBox_A.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox_A.Location = new System.Drawing.Point(0, 0);
            this.pictureBox_A.Name = "pictureBox_A";
            this.pictureBox_A.Size = new System.Drawing.Size(512, 512);
            this.pictureBox_A.TabIndex = 0;
            this.pictureBox_A.TabStop = false;
            this.pictureBox_A.Click += new System.EventHandler(this.pictureBox_Click);
            this.pictureBox_A.DragEnter += new System.Windows.Forms.DragEventHandler(this.pictureBox_DragEnter);
            this.pictureBox_A.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);
            this.pictureBox_A.DragDrop += new System.Windows.Forms.DragEventHandler(this.pictureBox_DragDrop);
            // 
            // panel_Operation
            // 
            this.panel_Operation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel_Operation.Controls.Add(this.radioButton_Extract);
            this.panel_Operation.Controls.Add(this.radioButton_RubberBand);
            this.panel_Operation.Controls.Add(this.radioButton_Eraser);
            this.panel_Operation.Controls.Add(this.radioButton_Brush);
            this.panel_Operation.Controls.Add(this.radioButton_Pencil);
            this.panel_Operation.Controls.Add(this.radioButton_Mouse);
            this.panel_Operation.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_Operation.Location = new System.Drawing.Point(0, 0);
            this.panel_Operation.Name = "panel_Operation";
            this.panel_Operation.Size = new System.Drawing.Size(1032, 56);
            this.panel_Operation.TabIndex = 1;
            // 
            // radioButton_Extract
            // 
            this.radioButton_Extract.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Extract.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.radioButton_Extract.ImageIndex = 5;
            this.radioButton_Extract.ImageList = this.imageList_Operation;
            this.radioButton_Extract.Location = new System.Drawing.Point(320, 0);
            this.radioButton_Extract.Name = "radioButton_Extract";
            this.radioButton_Extract.Size = new System.Drawing.Size(64, 56);
            this.radioButton_Extract.TabIndex = 7;
            this.radioButton_Extract.Text = "抽出";
            this.radioButton_Extract.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.radioButton_Extract.Visible = false;
            this.radioButton_Extract.Click += new System.EventHandler(this.radioButton_Operation_Click);
            // 
            // imageList_Operation
            // 
            this.imageList_Operation.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList_Operation.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList_Operation.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Operation.ImageStream")));
            this.imageList_Operation.TransparentColor = System.Drawing.Color.White;
            // 
            // radioButton_RubberBand
            // 
            this.radioButton_RubberBand.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_RubberBand.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.radioButton_RubberBand.ImageIndex = 4;
            this.radioButton_RubberBand.ImageList = this.imageList_Operation;
            this.radioButton_RubberBand.Location = new System.Drawing.Point(128, 0);
            this.radioButton_RubberBand.Name = "radioButton_RubberBand";
            this.radioButton_RubberBand.Size = new System.Drawing.Size(64, 56);
            this.radioButton_RubberBand.TabIndex = 6;
            this.radioButton_RubberBand.Text = "バンド";
            this.radioButton_RubberBand.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.radioButton_RubberBand.CheckedChanged += new System.EventHandler(this.radioButton_Operation_Click);
            // 
            // radioButton_Eraser
            // 
            this.radioButton_Eraser.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Eraser.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.radioButton_Eraser.ImageIndex = 3;
            this.radioButton_Eraser.ImageList = this.imageList_Operation;
            this.radioButton_Eraser.Location = new System.Drawing.Point(256, 0);
            this.radioButton_Eraser.Name = "radioButton_Eraser";
            this.radioButton_Eraser.Size = new System.Drawing.Size(64, 56);
            this.radioButton_Eraser.TabIndex = 5;
            this.radioButton_Eraser.Text = "消しゴム";
            this.radioButton_Eraser.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.radioButton_Eraser.Click += new System.EventHandler(this.radioButton_Operation_Click);
            // 
            // radioButton_Brush
            // 
            this.radioButton_Brush.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Brush.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.radioButton_Brush.ImageIndex = 2;
            this.radioButton_Brush.ImageList = this.imageList_Operation;
            this.radioButton_Brush.Location = new System.Drawing.Point(192, 0);
            this.radioButton_Brush.Name = "radioButton_Brush";
            this.radioButton_Brush.Size = new System.Drawing.Size(64, 56);
            this.radioButton_Brush.TabIndex = 4;
            this.radioButton_Brush.Text = "ブラシ";
            this.radioButton_Brush.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.radioButton_Brush.Click += new System.EventHandler(this.radioButton_Operation_Click);
            // 
            // radioButton_Pencil
            // 
            this.radioButton_Pencil.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Pencil.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.radioButton_Pencil.ImageIndex = 1;
            this.radioButton_Pencil.ImageList = this.imageList_Operation;
            this.radioButton_Pencil.Location = new System.Drawing.Point(64, 0);
            this.radioButton_Pencil.Name = "radioButton_Pencil";
            this.radioButton_Pencil.Size = new System.Drawing.Size(64, 56);
            this.radioButton_Pencil.TabIndex = 3;
            this.radioButton_Pencil.Text = "鉛筆";
            this.radioButton_Pencil.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.radioButton_Pencil.Click += new System.EventHandler(this.radioButton_Operation_Click);
            // 
            // radioButton_Mouse
            // 
            this.radioButton_Mouse.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Mouse.Checked = true;
            this.radioButton_Mouse.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.radioButton_Mouse.ImageIndex = 0;
            this.radioButton_Mouse.ImageList = this.imageList_Operation;
            this.radioButton_Mouse.Location = new System.Drawing.Point(0, 0);
            this.radioButton_Mouse.Name = "radioButton_Mouse";
            this.radioButton_Mouse.Size = new System.Drawing.Size(64, 56);
            this.radioButton_Mouse.TabIndex = 2;
            this.radioButton_Mouse.TabStop = true;
            this.radioButton_Mouse.Text = "マウス";
            this.radioButton_Mouse.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.radioButton_Mouse.Click += new System.EventHandler(this.radioButton_Operation_Click);
            // 
            // pictureBox_B
            // 
            this.pictureBox_B.BackColor = System.Drawing.Color.Black;
            this.pictureBox_B.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox_B.Location = new System.Drawing.Point(512, 0);
            this.pictureBox_B.Name = "pictureBox_B";
            this.pictureBox_B.Size = new System.Drawing.Size(512, 512);
            this.pictureBox_B.TabIndex = 2;
            this.pictureBox_B.TabStop = false;
            this.pictureBox_B.Click += new System.EventHandler(this.pictureBox_Click);
            this.pictureBox_B.DragEnter += new System.Windows.Forms.DragEventHandler(this.pictureBox_DragEnter);
            this.pictureBox_B.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);
            this.pictureBox_B.DragDrop += new System.Windows.Forms.DragEventHandler(this.pictureBox_DragDrop);
            // 
            // panel_Image
            // 
            this.panel_Image.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel_Image.Controls.Add(this.pictureBox_B);
            this.panel_Image.Controls.Add(this.pictureBox_A);
            this.panel_Image.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_Image.Location = new System.Drawing.Point(0, 56);
            this.panel_Image.Name = "panel_Image";
            this.panel_Image.Size = new System.Drawing.Size(1032, 512);
            this.panel_Image.TabIndex = 3;
            // 
            // panel_Information
            // 
            this.panel_Information.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel_Information.Controls.Add(this.tabControl_Information);
            this.panel_Information.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Information.Location = new System.Drawing.Point(0, 568);
            this.panel_Information.Name = "panel_Information";
            this.panel_Information.Size = new System.Drawing.Size(1032, 136);
            this.panel_Information.TabIndex = 5;
            // 
            // tabControl_Information
            // 
            this.tabControl_Information.Controls.Add(this.tabPage_ImageData);
            this.tabControl_Information.Controls.Add(this.tabPage_MaskData);
            this.tabControl_Information.Controls.Add(this.tabPage_DisplayA);
            this.tabControl_Information.Controls.Add(this.tabPage_DisplayB);
            this.tabControl_Information.Controls.Add(this.tabPage_Volume);
            this.tabControl_Information.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_Information.ImageList = this.imageList_Information;
            this.tabControl_Information.Location = new System.Drawing.Point(0, 0);
            this.tabControl_Information.Name = "tabControl_Information";
            this.tabControl_Information.SelectedIndex = 0;
            this.tabControl_Information.Size = new System.Drawing.Size(1028, 132);
            this.tabControl_Information.TabIndex = 0;
            // 
            // tabPage_ImageData
            // 
            this.tabPage_ImageData.AutoScroll = true;
            this.tabPage_ImageData.AutoScrollMinSize = new System.Drawing.Size(500, 0);
            this.tabPage_ImageData.Controls.Add(this.listView_Image);
            this.tabPage_ImageData.Controls.Add(this.panel_ImageDataManipulation);
            this.tabPage_ImageData.ImageIndex = 0;
            this.tabPage_ImageData.Location = new System.Drawing.Point(4, 39);
            this.tabPage_ImageData.Name = "tabPage_ImageData";
            this.tabPage_ImageData.Size = new System.Drawing.Size(1020, 89);
            this.tabPage_ImageData.TabIndex = 1;
            this.tabPage_ImageData.Text = "画像データ";
            // 
            // listView_Image
            // 
            this.listView_Image.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Name,
            this.columnHeader_ImageNo,
            this.columnHeader_EntryDisplay,
            this.columnHeader_PatientName,
            this.columnHeader_PatientID,
            this.columnHeader_Modality,
            this.columnHeader_MatrixSize,
            this.columnHeader_FOV});
            this.listView_Image.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_Image.FullRowSelect = true;
            this.listView_Image.GridLines = true;
            this.listView_Image.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView_Image.LabelEdit = true;
            this.listView_Image.Location = new System.Drawing.Point(0, 0);
            this.listView_Image.MultiSelect = false;
            this.listView_Image.Name = "listView_Image";
            this.listView_Image.Size = new System.Drawing.Size(780, 89);
            this.listView_Image.TabIndex = 0;
            this.listView_Image.View = System.Windows.Forms.View.Details;
            this.listView_Image.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView_ItemDrag);
            // 
            // columnHeader_Name
            // 
            this.columnHeader_Name.Text = "画像名";
            this.columnHeader_Name.Width = 130;
            // 
            // columnHeader_ImageNo
            // 
            this.columnHeader_ImageNo.Text = "画像番号";
            this.columnHeader_ImageNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_ImageNo.Width = 70;
            // 
            // columnHeader_EntryDisplay
            // 
            this.columnHeader_EntryDisplay.Text = "登録画面";
            this.columnHeader_EntryDisplay.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_EntryDisplay.Width = 80;
            // 
            // columnHeader_PatientName
            // 
            this.columnHeader_PatientName.Text = "患者名";
            this.columnHeader_PatientName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_PatientName.Width = 100;
            // 
            // columnHeader_PatientID
            // 
            this.columnHeader_PatientID.Text = "患者ＩＤ";
            this.columnHeader_PatientID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_PatientID.Width = 100;
            // 
            // columnHeader_Modality
            // 
            this.columnHeader_Modality.Text = "モダリティ";
            this.columnHeader_Modality.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_Modality.Width = 90;
            // 
            // columnHeader_MatrixSize
            // 
            this.columnHeader_MatrixSize.Text = "マトリックスサイズ";
            this.columnHeader_MatrixSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_MatrixSize.Width = 110;
            // 
            // columnHeader_FOV
            // 
            this.columnHeader_FOV.Text = "FOV";
            this.columnHeader_FOV.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_FOV.Width = 70;
            // 
            // panel_ImageDataManipulation
            // 
            this.panel_ImageDataManipulation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel_ImageDataManipulation.Controls.Add(this.button_NewMask);
            this.panel_ImageDataManipulation.Controls.Add(this.label_ImageDelete);
            this.panel_ImageDataManipulation.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_ImageDataManipulation.Location = new System.Drawing.Point(780, 0);
            this.panel_ImageDataManipulation.Name = "panel_ImageDataManipulation";
            this.panel_ImageDataManipulation.Size = new System.Drawing.Size(240, 89);
            this.panel_ImageDataManipulation.TabIndex = 1;
            // 
            // button_NewMask
            // 
            this.button_NewMask.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_NewMask.ImageIndex = 2;
            this.button_NewMask.Location = new System.Drawing.Point(96, 8);
            this.button_NewMask.Name = "button_NewMask";
            this.button_NewMask.Size = new System.Drawing.Size(136, 32);
            this.button_NewMask.TabIndex = 5;
            this.button_NewMask.Text = "マスクデータ新規作成...";
            this.button_NewMask.Click += new System.EventHandler(this.button_NewMask_Click);
            // 
            // label_ImageDelete
            // 
            this.label_ImageDelete.AllowDrop = true;
            this.label_ImageDelete.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_ImageDelete.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label_ImageDelete.ImageIndex = 3;
            this.label_ImageDelete.ImageList = this.imageList_Information;
            this.label_ImageDelete.Location = new System.Drawing.Point(8, 8);
            this.label_ImageDelete.Name = "label_ImageDelete";
            this.label_ImageDelete.Size = new System.Drawing.Size(80, 64);
            this.label_ImageDelete.TabIndex = 1;
            this.label_ImageDelete.Text = "画像削除";
            this.label_ImageDelete.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.label_ImageDelete.DragEnter += new System.Windows.Forms.DragEventHandler(this.label_Delete_DragEnter);
            this.label_ImageDelete.DragDrop += new System.Windows.Forms.DragEventHandler(this.label_Delete_DragDrop);
            // 
            // imageList_Information
            // 
            this.imageList_Information.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList_Information.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList_Information.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Information.ImageStream")));
            this.imageList_Information.TransparentColor = System.Drawing.Color.White;
            // 
            // tabPage_MaskData
            // 
            this.tabPage_MaskData.AutoScroll = true;
            this.tabPage_MaskData.AutoScrollMinSize = new System.Drawing.Size(200, 0);
            this.tabPage_MaskData.Controls.Add(this.listView_Mask);
            this.tabPage_MaskData.Controls.Add(this.panel_MaskDataManipulation);
            this.tabPage_MaskData.ImageIndex = 5;
            this.tabPage_MaskData.Location = new System.Drawing.Point(4, 39);
            this.tabPage_MaskData.Name = "tabPage_MaskData";
            this.tabPage_MaskData.Size = new System.Drawing.Size(1020, 89);
            this.tabPage_MaskData.TabIndex = 2;
            this.tabPage_MaskData.Text = "マスクデータ";
            // 
            // listView_Mask
            // 
            this.listView_Mask.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_MaskName,
            this.columnHeader_MaskNo,
            this.columnHeader_LinkImageNo,
            this.columnHeader_MaskValue,
            this.columnHeader_MaskSize,
            this.columnHeader_SavedMask});
            this.listView_Mask.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_Mask.FullRowSelect = true;
            this.listView_Mask.GridLines = true;
            this.listView_Mask.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView_Mask.LabelEdit = true;
            this.listView_Mask.Location = new System.Drawing.Point(0, 0);
            this.listView_Mask.MultiSelect = false;
            this.listView_Mask.Name = "listView_Mask";
            this.listView_Mask.SmallImageList = this.imageList_MaskColor;
            this.listView_Mask.Size = new System.Drawing.Size(780, 89);
            this.listView_Mask.TabIndex = 1;
            this.listView_Mask.View = System.Windows.Forms.View.Details;
            this.listView_Mask.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView_ItemDrag);
            // 
            // columnHeader_MaskName
            // 
            this.columnHeader_MaskName.Text = "マスク名";
            this.columnHeader_MaskName.Width = 130;
            // 
            // columnHeader_MaskNo
            // 
            this.columnHeader_MaskNo.Text = "マスク番号";
            this.columnHeader_MaskNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_MaskNo.Width = 70;
            // 
            // columnHeader_LinkImageNo
            // 
            this.columnHeader_LinkImageNo.Text = "登録画面";
            this.columnHeader_LinkImageNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_LinkImageNo.Width = 80;
            // 
            // columnHeader_MaskValue
            // 
            this.columnHeader_MaskValue.Text = "マスク枚数";
            this.columnHeader_MaskValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_MaskValue.Width = 100;
            // 
            // columnHeader_MaskSize
            // 
            this.columnHeader_MaskSize.Text = "マスクサイズ";
            this.columnHeader_MaskSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_MaskSize.Width = 100;
            // 
            // columnHeader_SavedMask
            // 
            this.columnHeader_SavedMask.Text = "変更状態";
            this.columnHeader_SavedMask.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_SavedMask.Width = 80;
            // 
            // imageList_MaskColor
            // 
            this.imageList_MaskColor.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList_MaskColor.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList_MaskColor.TransparentColor = System.Drawing.Color.White;
            // 
            // panel_MaskDataManipulation
            // 
            this.panel_MaskDataManipulation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel_MaskDataManipulation.Controls.Add(this.button_LoadMask);
            this.panel_MaskDataManipulation.Controls.Add(this.button_SaveMask);
            this.panel_MaskDataManipulation.Controls.Add(this.label_MaskDelete);
            this.panel_MaskDataManipulation.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_MaskDataManipulation.Location = new System.Drawing.Point(780, 0);
            this.panel_MaskDataManipulation.Name = "panel_MaskDataManipulation";
            this.panel_MaskDataManipulation.Size = new System.Drawing.Size(240, 89);
            this.panel_MaskDataManipulation.TabIndex = 2;
            // 
            // button_LoadMask
            // 
            this.button_LoadMask.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_LoadMask.ImageIndex = 2;
            this.button_LoadMask.Location = new System.Drawing.Point(96, 8);
            this.button_LoadMask.Name = "button_LoadMask";
            this.button_LoadMask.Size = new System.Drawing.Size(136, 32);
            this.button_LoadMask.TabIndex = 4;
            this.button_LoadMask.Text = "マスクデータ読込み...";
            this.button_LoadMask.Click += new System.EventHandler(this.button_LoadMask_Click);
            // 
            // button_SaveMask
            // 
            this.button_SaveMask.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_SaveMask.ImageIndex = 2;
            this.button_SaveMask.Location = new System.Drawing.Point(96, 40);
            this.button_SaveMask.Name = "button_SaveMask";
            this.button_SaveMask.Size = new System.Drawing.Size(136, 32);
            this.button_SaveMask.TabIndex = 3;
            this.button_SaveMask.Text = "マスクデータ保存";
            this.button_SaveMask.Click += new System.EventHandler(this.button_SaveMask_Click);
            // 
            // label_MaskDelete
            // 
            this.label_MaskDelete.AllowDrop = true;
            this.label_MaskDelete.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_MaskDelete.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label_MaskDelete.ImageIndex = 3;
            this.label_MaskDelete.ImageList = this.imageList_Information;
            this.label_MaskDelete.Location = new System.Drawing.Point(8, 8);
            this.label_MaskDelete.Name = "label_MaskDelete";
            this.label_MaskDelete.Size = new System.Drawing.Size(80, 64);
            this.label_MaskDelete.TabIndex = 2;
            this.label_MaskDelete.Text = "マスク削除";
            this.label_MaskDelete.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.label_MaskDelete.DragEnter += new System.Windows.Forms.DragEventHandler(this.label_Delete_DragEnter);
            this.label_MaskDelete.DragDrop += new System.Windows.Forms.DragEventHandler(this.label_Delete_DragDrop);
            // 
            // tabPage_DisplayA
            // 
            this.tabPage_DisplayA.ImageIndex = 6;
            this.tabPage_DisplayA.Location = new System.Drawing.Point(4, 39);
            this.tabPage_DisplayA.Name = "tabPage_DisplayA";
            this.tabPage_DisplayA.Size = new System.Drawing.Size(1020, 89);
            this.tabPage_DisplayA.TabIndex = 3;
            this.tabPage_DisplayA.Text = "画面Ａ";
            // 
            // tabPage_DisplayB
            // 
            this.tabPage_DisplayB.ImageIndex = 7;
            this.tabPage_DisplayB.Location = new System.Drawing.Point(4, 39);
            this.tabPage_DisplayB.Name = "tabPage_DisplayB";
            this.tabPage_DisplayB.Size = new System.Drawing.Size(1020, 89);
            this.tabPage_DisplayB.TabIndex = 4;
            this.tabPage_DisplayB.Text = "画面Ｂ";
            // 
            // tabPage_Volume
            // 
            this.tabPage_Volume.AutoScroll = true;
            this.tabPage_Volume.AutoScrollMinSize = new System.Drawing.Size(200, 0);
            this.tabPage_Volume.ImageIndex = 1;
            this.tabPage_Volume.Location = new System.Drawing.Point(4, 39);
            this.tabPage_Volume.Name = "tabPage_Volume";
            this.tabPage_Volume.Size = new System.Drawing.Size(1020, 89);
            this.tabPage_Volume.TabIndex = 0;
            this.tabPage_Volume.Text = "体積";
            // 
            // contextMenu_Mouse
            // 
            this.contextMenu_Mouse.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem_Function,
            this.menuItem_SaveBitmap,
            this.menuItem_ClearLinkMask,
            this.menuItem_AllForwardSlice});
            // 
            // menuItem_Function
            // 
            this.menuItem_Function.Index = 0;
            this.menuItem_Function.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem_WLWW});
            this.menuItem_Function.Text = "機能";
            // 
            // menuItem_WLWW
            // 
            this.menuItem_WLWW.Checked = true;
            this.menuItem_WLWW.Index = 0;
            this.menuItem_WLWW.RadioCheck = true;
            this.menuItem_WLWW.Text = "WL/WW設定";
            // 
            // menuItem_SaveBitmap
            // 
            this.menuItem_SaveBitmap.Index = 1;
            this.menuItem_SaveBitmap.Text = "ビットマップに保存";
            this.menuItem_SaveBitmap.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // menuItem_ClearLinkMask
            // 
            this.menuItem_ClearLinkMask.Index = 2;
            this.menuItem_ClearLinkMask.Text = "リンクマスククリア";
            this.menuItem_ClearLinkMask.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // menuItem_AllForwardSlice
            // 
            this.menuItem_AllForwardSlice.Index = 3;
            this.menuItem_AllForwardSlice.Text = "両画面スライス送り";
            this.menuItem_AllForwardSlice.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // contextMenu_Pencil
            // 
            this.contextMenu_Pencil.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem_Interpolation});
            // 
            // menuItem_Interpolation
            // 
            this.menuItem_Interpolation.Checked = true;
            this.menuItem_Interpolation.Index = 0;
            this.menuItem_Interpolation.Text = "補間";
            // 
            // contextMenu_Brush
            // 
            this.contextMenu_Brush.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem_Shapes,
            this.menuItem_Sizes});
            // 
            // menuItem_Shapes
            // 
            this.menuItem_Shapes.Index = 0;
            this.menuItem_Shapes.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem_Rectangle,
            this.menuItem_Circle});
            this.menuItem_Shapes.Text = "形状";
            // 
            // menuItem_Rectangle
            // 
            this.menuItem_Rectangle.Index = 0;
            this.menuItem_Rectangle.RadioCheck = true;
            this.menuItem_Rectangle.Text = "矩形";
            this.menuItem_Rectangle.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // menuItem_Circle
            // 
            this.menuItem_Circle.Checked = true;
            this.menuItem_Circle.Index = 1;
            this.menuItem_Circle.RadioCheck = true;
            this.menuItem_Circle.Text = "円形";
            this.menuItem_Circle.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // menuItem_Sizes
            // 
            this.menuItem_Sizes.Index = 1;
            this.menuItem_Sizes.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem_Large,
            this.menuItem_Medium,
            this.menuItem_Small,
            this.menuItem_Minimum});
            this.menuItem_Sizes.Text = "大きさ";
            // 
            // menuItem_Large
            // 
            this.menuItem_Large.Index = 0;
            this.menuItem_Large.RadioCheck = true;
            this.menuItem_Large.Text = "大";
            this.menuItem_Large.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // menuItem_Medium
            // 
            this.menuItem_Medium.Checked = true;
            this.menuItem_Medium.Index = 1;
            this.menuItem_Medium.RadioCheck = true;
            this.menuItem_Medium.Text = "中";
            this.menuItem_Medium.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // menuItem_Small
            // 
            this.menuItem_Small.Index = 2;
            this.menuItem_Small.RadioCheck = true;
            this.menuItem_Small.Text = "小";
            this.menuItem_Small.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // menuItem_Minimum
            // 
            this.menuItem_Minimum.Index = 3;
            this.menuItem_Minimum.RadioCheck = true;
            this.menuItem_Minimum.Text = "極小";
            this.menuItem_Minimum.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Location = new System.Drawing.Point(8, 56);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(136, 24);
            this.label4.TabIndex = 7;
            this.label4.Text = "下限スライス番号";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Location = new System.Drawing.Point(8, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 24);
            this.label3.TabIndex = 6;
            this.label3.Text = "上限スライス番号";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Location = new System.Drawing.Point(8, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 24);
            this.label2.TabIndex = 4;
            this.label2.Text = "基準スライス番号";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // numericUpDown_Max
            // 
            this.numericUpDown_Max.Location = new System.Drawing.Point(152, 8);
            this.numericUpDown_Max.Name = "numericUpDown_Max";
            this.numericUpDown_Max.Size = new System.Drawing.Size(152, 19);
            this.numericUpDown_Max.TabIndex = 2;
            // 
            // numericUpDown_Min
            // 
            this.numericUpDown_Min.Location = new System.Drawing.Point(152, 56);
            this.numericUpDown_Min.Name = "numericUpDown_Min";
            this.numericUpDown_Min.Size = new System.Drawing.Size(152, 19);
            this.numericUpDown_Min.TabIndex = 1;
            // 
            // numericUpDown_Base
            // 
            this.numericUpDown_Base.Location = new System.Drawing.Point(152, 32);
            this.numericUpDown_Base.Name = "numericUpDown_Base";
            this.numericUpDown_Base.Size = new System.Drawing.Size(152, 19);
            this.numericUpDown_Base.TabIndex = 0;
            // 
            // panel_SelectSlice
            // 
            this.panel_SelectSlice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_SelectSlice.Location = new System.Drawing.Point(320, 0);
            this.panel_SelectSlice.Name = "panel_SelectSlice";
            this.panel_SelectSlice.Size = new System.Drawing.Size(316, 89);
            this.panel_SelectSlice.TabIndex = 1;
            // 
            // radioButton_Low
            // 
            this.radioButton_Low.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Low.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButton_Low.Location = new System.Drawing.Point(152, 24);
            this.radioButton_Low.Name = "radioButton_Low";
            this.radioButton_Low.Size = new System.Drawing.Size(64, 56);
            this.radioButton_Low.TabIndex = 1;
            this.radioButton_Low.Text = "小さめに　抽出";
            this.radioButton_Low.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // radioButton_Middle
            // 
            this.radioButton_Middle.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Middle.Checked = true;
            this.radioButton_Middle.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButton_Middle.Location = new System.Drawing.Point(8, 24);
            this.radioButton_Middle.Name = "radioButton_Middle";
            this.radioButton_Middle.Size = new System.Drawing.Size(64, 56);
            this.radioButton_Middle.TabIndex = 0;
            this.radioButton_Middle.TabStop = true;
            this.radioButton_Middle.Text = "標準";
            this.radioButton_Middle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // radioButton_High
            // 
            this.radioButton_High.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_High.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButton_High.Location = new System.Drawing.Point(80, 24);
            this.radioButton_High.Name = "radioButton_High";
            this.radioButton_High.Size = new System.Drawing.Size(64, 56);
            this.radioButton_High.TabIndex = 0;
            this.radioButton_High.Text = "大きめに　抽出";
            this.radioButton_High.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox1
            // 
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(636, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(224, 89);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "抽出方法";
            // 
            // comboBox_PlugIn
            // 
            this.comboBox_PlugIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_PlugIn.Location = new System.Drawing.Point(152, 16);
            this.comboBox_PlugIn.Name = "comboBox_PlugIn";
            this.comboBox_PlugIn.Size = new System.Drawing.Size(160, 20);
            this.comboBox_PlugIn.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "画像種類";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel_Method
            // 
            this.panel_Method.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_Method.Location = new System.Drawing.Point(0, 0);
            this.panel_Method.Name = "panel_Method";
            this.panel_Method.Size = new System.Drawing.Size(320, 89);
            this.panel_Method.TabIndex = 2;
            // 
            // button_Stop
            // 
            this.button_Stop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Stop.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_Stop.Location = new System.Drawing.Point(8, 40);
            this.button_Stop.Name = "button_Stop";
            this.button_Stop.Size = new System.Drawing.Size(144, 32);
            this.button_Stop.TabIndex = 1;
            this.button_Stop.Text = "領域抽出停止";
            this.button_Stop.Visible = false;
            this.button_Stop.Click += new System.EventHandler(this.button_Stop_Click);
            //
            // button_Start
            // 
            this.button_Start.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Start.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_Start.Location = new System.Drawing.Point(8, 8);
            this.button_Start.Name = "button_Start";
            this.button_Start.Size = new System.Drawing.Size(144, 32);
            this.button_Start.TabIndex = 0;
            this.button_Start.Text = "領域抽出開始";
            this.button_Start.Click += new System.EventHandler(this.button_Start_Click);
            // 
            // AnalysisControl
            // 
            this.Controls.Add(this.panel_Information);
            this.Controls.Add(this.panel_Image);
            this.Controls.Add(this.panel_Operation);
            this.Enabled = false;
            this.Name = "AnalysisControl";
            this.Size = new System.Drawing.Size(1032, 704);
            this.panel_Operation.ResumeLayout(false);
            this.panel_Image.ResumeLayout(false);
            this.panel_Information.ResumeLayout(false);
            this.tabControl_Information.ResumeLayout(false);
            this.tabPage_ImageData.ResumeLayout(false);
            this.panel_ImageDataManipulation.ResumeLayout(false);
            this.tabPage_MaskData.ResumeLayout(false);
            this.panel_MaskDataManipulation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Base)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion Component Designer generated code


		/// <summary>
		/// Each read returns a new delegate; since delegates compare by target and method, a host
		/// can also detach with a fresh value from this property.
		/// </summary>
		public MouseEventHandler MouseWheelEvent
		{ get{ return new System.Windows.Forms.MouseEventHandler(this.AnalysisControl_MouseWheel); } }

		/// <summary>
		/// The host form attaches this to its own key events so Ctrl+C, Ctrl+V and Ctrl+D act on
		/// the selected display.
		/// </summary>
		public KeyEventHandler AnalysisKeyDown
		{ get{ return new System.Windows.Forms.KeyEventHandler(this.AnalysisControl_KeyDown); } }

		/// <summary>
		/// This property can only be set. It sets the flag on display A's data, rebinds A's display
		/// control and repaints both boxes.
		/// </summary>
		public bool MaskVisibleA
		{ set{ int disp = (int)DisplayTypes.A; this.analysis[disp].IsMaskVisible = value; this.displayControl_A.RefreshAnalysisData();  this.refreshImage();} }

		public bool MaskVisibleB
		{ set{ int disp = (int)DisplayTypes.B; this.analysis[disp].IsMaskVisible = value; this.displayControl_B.RefreshAnalysisData();  this.refreshImage();} }

		
		/// <summary>
		/// Loading goes in this order: check capacity, ask for a file, pick a reader by the chosen
		/// type, read, then register through entryImage. A failure at any step returns before the
		/// control is enabled.
		/// </summary>
		public void LoadImage()
		{
			// ロードする前に終了
			if(this.analysis.ImageData.Count == this.analysis.ImageData.Capacity)
			{
				MessageBox.Show("画像データは" + this.analysis.ImageData.Capacity + "つまでしか読み込むことはできません。", "インフォメーション", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// Assigned on every branch below that does not return.
			ImageFile imagefile;
			DialogFileInformation dialog = new DialogFileInformation(FileInformation.FileTypes.DICOM);
			dialog.SelectedFileType = FileInformation.FileTypes.DICOM;
			System.Windows.Forms.DialogResult result = dialog.ShowDialog();
			if(result != DialogResult.OK)
			{
				return;
			}
			// メモリの開放をする
			System.GC.Collect();
			// An unrecognised file type returns silently, without any message.
			if(dialog.SelectedFileType == FileInformation.FileTypes.DICOM)
			{
				imagefile = new MultiSeriesDICOMImageFile(dialog.FileName);
			}
			else if(dialog.SelectedFileType == FileInformation.FileTypes.FSImage)
			{
				imagefile = new FSImageFile(dialog.FileName);
			}
			else if(dialog.SelectedFileType == FileInformation.FileTypes.InfImage)
			{
				imagefile = new InfImageFile(dialog.FileName);
			}
			else if(dialog.SelectedFileType == FileInformation.FileTypes.NonHeader)
			{
				imagefile = new NonHeaderImageFile(dialog.FileName);
			}
			else
			{
				return;
			}
			// Read reports failure by returning false; nothing is registered in that case.
			if(!imagefile.Read())
			{
				MessageBox.Show("この画像データファイルを読み込むことはできません。", "読込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// メモリの開放をする
			System.GC.Collect();
			entryImage(imagefile);
			// Dropping onto the displays only becomes possible once at least one image exists.
			this.pictureBox_A.AllowDrop = true;
			this.pictureBox_B.AllowDrop = true;
			this.Enabled = true;
		}


		/// <summary>
		/// Builds a Parameter whose header is the series header and which holds one DataParameter
		/// per slice, named after the source files. It then registers the series and may offer an
		/// empty mask for it.
		/// </summary>
		private void entryImage(ImageFile imagefile)
		{
			BaseData data = imagefile.ImageBaseData;
			Parameter parameter = new Parameter();
			parameter.Header = data.Information;
			if(imagefile.GetType().Equals(typeof(MultiSeriesDICOMImageFile)))
			{
				MultiSeriesDICOMImageFile imagedata = (MultiSeriesDICOMImageFile)imagefile;
				// Only the first series of a multi-series DICOM file supplies slice names.
				DICOMInformationList dicominfolist = imagedata.DicomInformations[0];
				for(int i=0;i<dicominfolist.Count;i++)
				{
					DICOMInformation dicominfo = (DICOMInformation)dicominfolist[i];
					string name = Path.GetFileName(dicominfo.FileName);
					DataParameter dataparameter = new DataParameter(name);
					parameter.Add(dataparameter);
				}
			}
			else if(imagefile.GetType().Equals(typeof(FSImageFile)))
			{
				FSImageFile imagedata = (FSImageFile)imagefile;
				// Each slice file name gives a slice name without its extension.
				foreach(string fs in imagedata.FSFile.FSFileName)
				{
					string name = Path.GetFileNameWithoutExtension(fs);
					DataParameter dataparameter = new DataParameter(name);
					parameter.Add(dataparameter);
				}
			}
			else if(imagefile.GetType().Equals(typeof(InfImageFile)))
			{
				InfImageFile imagedata = (InfImageFile)imagefile;
				foreach(string inf in imagedata.InfFile.ImageFileName)
				{
					string name = Path.GetFileNameWithoutExtension(inf);
					DataParameter dataparameter = new DataParameter(name);
					parameter.Add(dataparameter);
				}
			}
			else if(imagefile.GetType().Equals(typeof(NonHeaderImageFile)))
			{
				NonHeaderImageFile imagedata = (NonHeaderImageFile)imagefile;
				string firstname = Path.GetFileNameWithoutExtension(imagedata.Name);
				// Headerless data has no per-slice file names, so one name per slice is made from
				// SliceNumber.
				for(int i=0;i<data.Information.Data.SliceNumber;i++)
				{
					// For headerless files, slice names are the base name plus a 3-digit index,
					// for example "scan007".
					string name = firstname + i.ToString().PadLeft(3, '0');
					DataParameter dataparameter = new DataParameter(name);
					parameter.Add(dataparameter);
				}
			}
			// ここで登録された順番にしないと、結果がおかしくなる!!!
			this.analysis.AddImage(data, parameter);
            this.refreshImageListInformation();
			// A new mask is offered only while the mask collection has room; refusing the prompt
			// leaves the image registered without a mask.
			if(this.analysis.MaskData.Count < this.analysis.MaskData.Capacity)
			{
				DialogResult result = MessageBox.Show("新規にマスクを作成しますか？", "画像データの登録が完了しました。", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				if(result == DialogResult.OK)
				{
					// マスククラスを作成
					D3MaskData d3data = new D3MaskData();
					// The mask gets one empty 2D slice per image slice, each at the image size, so
					// it matches the series it is made for.
					for(int i=0;i<data.ImageData.D2ImageNumber;i++)
					{
						d3data.Add(new D2MaskData(data.ImageData.ImageSize));
					}
					// ここも登録された順番にしないと、結果がおかしくなる
					this.analysis.AddMask(d3data, parameter);
					this.refreshMaskListInformation();
					// Volume
					this.volumeAnalysisControl.RefreshMask();
				}
			}
		}


		/// <summary>
		/// Rebuilds the image list from analysis.ImageData in collection order. The display column
		/// reads "A", "B", "AB" or "None", found by comparing the data pack No with the image shown
		/// on each display; an image shown on both gives "AB".
		/// </summary>
		private void refreshImageListInformation()
		{
			this.listView_Image.SuspendLayout();
			this.listView_Image.Items.Clear();
			// One array, sized to the column count, is refilled for every row.
			string[] subitem = new string[this.listView_Image.Columns.Count];
			int dispA = (int)DisplayTypes.A;
			int dispB = (int)DisplayTypes.B;
			// Data
			for(int i=0;i<this.analysis.ImageData.Count;i++)
			{
				DataInformation dataInfo = this.analysis.ImageData[i];
				ImageDataPack dataPack = (ImageDataPack)dataInfo.Data;
				HeaderInformation header = dataPack.Image.Information;
				string entryeddisplay = "";
				if(this.analysis[dispA].Image != null)
				{
					if(analysis[dispA].Image.Data.No == dataPack.No)
					{
						entryeddisplay += DisplayTypes.A.ToString();
					}
				}	
				if(this.analysis[dispB].Image != null)
				{
					if(analysis[dispB].Image.Data.No == dataPack.No)
					{
						entryeddisplay += DisplayTypes.B.ToString();
					}
				}
				if(entryeddisplay.Equals(""))
				{
					entryeddisplay = DisplayTypes.None.ToString();
				}
				subitem[0] = dataInfo.Name;
				subitem[1] = dataPack.No.ToString();
				subitem[2] = entryeddisplay;
				subitem[3] = header.Patient.PatientName;
				subitem[4] = header.Patient.PatientID;
                subitem[5] = header.Tomography.Modality.ToString();
                subitem[6] = header.Data.MatrixSize.ToString();
				// FOV is shown with two decimals.
				subitem[7] = header.Tomography.FOV.ToString("F2");
				ListViewItem item = new ListViewItem(subitem);
				this.listView_Image.Items.Add(item);
			}
			this.listView_Image.ResumeLayout(false);
			this.listView_Image.Refresh();
		}


		/// <summary>
		/// Shows image row imageindex on a display. Dropping the image already shown there returns
		/// early, so its linked masks are kept.
		/// </summary>
		private void loadDisplayImage(DisplayTypes display, int imageindex)
		{
			int disp = (int)display;
			ImageDataPack imageDataPack = (ImageDataPack)this.analysis.ImageData[imageindex].Data;
			if(analysis[disp].Image != null)
			{
				ImageDataPack existsDataPack = (ImageDataPack)this.analysis[disp].Image.Data;
				if(existsDataPack.No == imageDataPack.No)
				{
					return;
				}
			}
			// The display takes the image first; the link clearing, display control rebinding,
			// list rebuild and redraw after it all depend on the new image.
			this.analysis[disp].EntryImage(this.analysis.ImageData[imageindex]);
			// A new image drops all masks linked to that display, because they belong to the
			// previous series.
			this.analysis[disp].ClearLinkMask();
			this.setDisplayControl();
            this.refreshImageListInformation();
			this.drawDisplayImage(display);
			this.refreshImage();
		}

		/// <summary>
		/// Rebinds both display controls to the current AnalysisData, so each call that changes
		/// images, masks or names goes through here.
		/// </summary>
		private void setDisplayControl()
		{
			this.displayControl_A.RefreshAnalysisData();
			this.displayControl_B.RefreshAnalysisData();
		}

		/// <summary>
		/// Removes the image at the list index, then rebuilds both lists and rebinds both displays,
		/// since the image and mask link columns may both change.
		/// </summary>
		private void deleteImage(int imageindex)
		{
			// Clear Image
			this.analysis.RemoveAtImage(imageindex);
			// Refresh
            this.refreshImageListInformation();
			this.refreshMaskListInformation();
			this.setDisplayControl();
			this.refreshImage();
		}


		/// <summary>
		/// Links mask row maskindex to a display. The display needs an image, and only a mask whose
		/// header matches it is linked.
		/// </summary>
		private void loadDisplayMask(DisplayTypes display, int maskindex)
		{
			int disp = (int)display;
			// 画像データが読み込まれているかどうかをチェック
			if(this.analysis[disp].Image == null)
			{
				MessageBox.Show("画像データが設定されていません。", "インフォメーション", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// 読みこもうとするマスクがマトリックスサイズ・スライス枚数に矛盾があれば処理をしない
			HeaderInformation header_image = this.analysis[disp].Image.Parameter.Header;
			HeaderInformation header_mask = this.analysis.MaskData[maskindex].Parameter.Header;
			// A mask links only when its matrix size and slice count match the shown image.
			if(header_image.Data.MatrixSize != header_mask.Data.MatrixSize)
			{
				MessageBox.Show("マトリックスサイズが一致していません。", "インフォメーション", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			if(header_image.Data.SliceNumber != header_mask.Data.SliceNumber)
			{
				MessageBox.Show("スライス枚数が一致していません。", "インフォメーション", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// Only after both checks pass is the mask linked, the mask list rebuilt (to show the
			// new link), and the display redrawn.
			this.analysis[disp].LinkMask(this.analysis.MaskData[maskindex]);
			this.setDisplayControl();
			this.refreshMaskListInformation();
			this.drawDisplayImage(display);
			this.refreshImage();
		}


		/// <summary>
		/// Removes the mask at the list index, then refreshes both lists, the display bindings, the
		/// volume view and the pictures.
		/// </summary>
		private void deleteMask(int maskindex)
		{
			// Clear Image
			this.analysis.RemoveAtMask(maskindex);
			// Refresh
            this.refreshImageListInformation();
			this.refreshMaskListInformation();
			this.setDisplayControl();
			// Volume
			this.volumeAnalysisControl.RefreshMask();
			this.refreshImage();
		}

		/// <summary>
		/// 新規にマスクを作成する。
		/// </summary>
		public void NewMask()
		{
			// マスクの最大数を超えていないかをチェック
			if(this.analysis.MaskData.Count == this.analysis.MaskData.Capacity)
			{
				MessageBox.Show("マスクデータは" + this.analysis.MaskData.Capacity + "つまでしか保持することはできません。", "インフォメーション", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// A new mask is always built for the row selected in the image list. It needs a
			// selected row, because without one there is no series to take the slice count and
			// size from.
			if(listView_Image.SelectedIndices.Count == 0)
			{
				MessageBox.Show("画像が選択されていません。\n画像データを選択して下さい。", "画像データの未選択", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// The selected row index is used directly as the ImageData index, which holds because
			// refreshImageListInformation adds rows in collection order.
			int imageindex = listView_Image.SelectedIndices[0];
			D3MaskData d3data;
			DataInformation info = this.analysis.ImageData[imageindex];
			BaseData data = ((ImageDataPack)info.Data).Image;
			// The new mask is registered with the image's own Parameter object, so it carries the
			// image's header and slice names.
			Parameter parameter = info.Parameter;
			d3data = new D3MaskData();
			for(int i=0;i<data.ImageData.D2ImageNumber;i++)
			{
				d3data.Add(new D2MaskData(data.ImageData.ImageSize));
			}
			this.analysis.AddMask(d3data, parameter);
			this.refreshMaskListInformation();
			// Volume
			this.volumeAnalysisControl.RefreshMask();
		}

		/// <summary>
		/// マスクを読み込む。
		/// </summary>
		public void LoadMask()
		{
			// マスクの最大数を超えていないかをチェック
			if(this.analysis.MaskData.Count == this.analysis.MaskData.Capacity)
			{
				MessageBox.Show("マスクデータは" + this.analysis.MaskData.Capacity + "つまでしか読み込むことはできません。", "インフォメーション", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// Only files with the .mask extension are offered.
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "マスクファイル(*.mask)|*.mask";
			DialogResult result = dialog.ShowDialog();
			if(result != DialogResult.OK)
			{
				return;
			}
			// This method does not rebuild the mask list; button_LoadMask_Click does so after it
			// returns.
			string filename = dialog.FileName;
			// マスク読み込み
			this.analysis.LoadMask(filename);
		}


		/// <summary>
		/// マスクを保存する。
		/// </summary>
		public void SaveMask()
		{
			// 選択して保存する
			// リストから選択項目を取得
			if(this.listView_Mask.SelectedIndices.Count == 0)
			{
				// Saving needs a selected row, and it uses that row index as the mask index.
				MessageBox.Show("マスクが選択されていません。\nマスクデータを選択して下さい。", "マスクデータの未選択", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			int maskindex = this.listView_Mask.SelectedIndices[0];

			// Dialog表示
			SaveFileDialog dialog;
			string filename;
			DialogResult result;
			// まずはダイアログの表示
			dialog = new SaveFileDialog();
			// No filter is set, so any name may be chosen; its extension is dropped below.
			result = dialog.ShowDialog();
			if(result != DialogResult.OK)
			{
				return;
			}
			filename = dialog.FileName;
			// The chosen name loses its extension and becomes a path without one; for example
			// "D:\\work\\run1.msk" becomes "D:\\work\\run1", which goes to Analysis.SaveMask.
			string directoryname = Path.GetDirectoryName(filename)+ "\\" + Path.GetFileNameWithoutExtension(filename);

			this.analysis.SaveMask(directoryname, maskindex);
			// The list is rebuilt so the state column shows whatever IsSaved holds after the save.
			this.refreshMaskListInformation();
		}


		/// <summary>
		/// Rebuilds the mask list in collection order. Its columns are the link display ("A", "B",
		/// "AB" or "None"), the slice count, the mask width, and "Changed" or "UnChanged" from
		/// IsSaved.
		/// </summary>
		private void refreshMaskListInformation()
		{
			this.listView_Mask.SuspendLayout();
			this.listView_Mask.Items.Clear();
			string[] subitem = new string[this.listView_Mask.Columns.Count];
			int dispA = (int)DisplayTypes.A;
			int dispB = (int)DisplayTypes.B;
			// Data
			for(int i=0;i<this.analysis.MaskData.Count;i++)
			{
				DataInformation dataInfo = this.analysis.MaskData[i];
				MaskDataPack dataPack = (MaskDataPack)dataInfo.Data;
				D3MaskData d3data = dataPack.Mask;
				string linkDisplay = "";
				if(analysis[dispA].LinkedNoMaskList(dataPack.No))
				{
					linkDisplay += DisplayTypes.A.ToString();
				}
				if(analysis[dispB].LinkedNoMaskList(dataPack.No))
				{
					linkDisplay += DisplayTypes.B.ToString();
				}
				if(linkDisplay.Equals(""))
				{
					linkDisplay = DisplayTypes.None.ToString();
				}
				string saved;
				if(dataPack.IsSaved)
				{
					saved = "UnChanged";
				}
				else
				{
					saved = "Changed";
				}
				subitem[0] = dataInfo.Name;
				subitem[1] = dataPack.No.ToString();
				subitem[2] = linkDisplay;
				subitem[3] = d3data.D2MaskNumber.ToString();
				// Only the width of the mask size is shown in the size column.
				subitem[4] = d3data.MaskSize.Width.ToString();
				subitem[5] = saved;
				ListViewItem item = new ListViewItem(subitem);
				// Mask values start at 1, so value - 1 indexes the colour image list; the palette
				// below is indexed the same way.
				item.ImageIndex = dataPack.MaskValue - 1;
				this.listView_Mask.Items.Add(item);
			}
			this.listView_Mask.ResumeLayout(false);
			this.listView_Mask.Refresh();
		}


		/// <summary>
		/// マスクの書き込みをする。
		/// </summary>
		/// <param name="point"></param>
		private void setBrushMask(Point point)
		{
			Rectangle r;
			MaskDataPack margin;
			// This runs only after startBrush has set targetData and targetPictureBox and checked
			// that the display has an image and a working mask.
			BaseData image = ((ImageDataPack)this.targetData.Image.Data).Image;
			// This is the scale from screen pixels to image matrix pixels. With a matrix of 256
			// and a 512-pixel box, inter is 0.5.
			float interX = (float)image.Information.Data.MatrixSize / this.targetPictureBox.Size.Width;
			float interY = (float)image.Information.Data.MatrixSize / this.targetPictureBox.Size.Height;
			// The numeric value of brushSize is the brush radius in screen pixels, converted to
			// matrix pixels. With radius 10 and inter 0.5, varX is 5.
			int varX = (int)((float)this.brushSize * interX);
			int varY = (int)((float)this.brushSize * interY);
			// The top-left corner is offset by the radius, so the rectangle of width 2*varX is
			// centred on the cursor. A click at (100, 60) gives x=45, y=25 and a 10x10 rectangle.
			int x = (int)((float)point.X * interX - varX);
			int y = (int)((float)point.Y * interY - varY);
			r = new Rectangle(new Point(x, y), new Size(varX * 2, varY * 2));
			// The stamp goes into the current slice of the working mask with that mask's own
			// value, so the colour drawn matches the palette entry for MaskValue.
			margin = (MaskDataPack)this.targetData.WorkingMask.Data;
			margin.Mask[this.targetData.SliceNo].Add(r, margin.MaskValue, this.brushShape);
			// The list is rebuilt only on the first edit after a save, not on every brush stroke.
			if(margin.IsSaved)
			{
				margin.IsSaved = false;
				this.refreshMaskListInformation();
			}
		}

		/// <summary>
		/// Uses the same screen-to-matrix conversion and rectangle as setBrushMask; only the value
		/// written differs.
		/// </summary>
		private void eraseBrushMask(Point point)
		{
			Rectangle r;
			MaskDataPack margin;
			BaseData image = ((ImageDataPack)this.targetData.Image.Data).Image;
			float interX = (float)image.Information.Data.MatrixSize / this.targetPictureBox.Size.Width;
			float interY = (float)image.Information.Data.MatrixSize / this.targetPictureBox.Size.Height;
			int varX = (int)((float)this.brushSize * interX);
			int varY = (int)((float)this.brushSize * interY);
			int x = (int)((float)point.X * interX - varX);
			int y = (int)((float)point.Y * interY - varY);
			r = new Rectangle(new Point(x, y), new Size(varX * 2, varY * 2));
			margin = (MaskDataPack)this.targetData.WorkingMask.Data;
			// Erasing paints mask value 0 with the same shape and size the brush would use.
			margin.Mask[this.targetData.SliceNo].Add(r, (byte)0, this.brushShape);
			if(margin.IsSaved)
			{
				margin.IsSaved = false;
				this.refreshMaskListInformation();
			}
		}


		/// <summary>
		/// 鉛筆・バンドでなぞった輪郭の内側を、作業マスクの現在のスライスに書き込む。
		/// </summary>
		private void setPencilMask()
		{
			// The outline is first mapped from picture box coordinates to bitmap coordinates, then
			// filled into the current slice with the working mask's value.
			Point[] outline = this.convertDataOutLinePoints();
			MaskDataPack margin = (MaskDataPack)this.targetData.WorkingMask.Data;
			margin.Mask[this.targetData.SliceNo].Add(outline, margin.MaskValue);
			if(margin.IsSaved)
			{
				margin.IsSaved = false;
				this.refreshMaskListInformation();
			}
		}


		/// <summary>
		/// 画像を更新。
		/// </summary>
		private void refreshImage()
		{
			// Refresh repaints each box at once through pictureBox_Paint, so the bitmap, selection
			// frame and tool preview are all redrawn.
			this.pictureBox_A.Refresh();
			this.pictureBox_B.Refresh();
		}


		/// <summary>
		/// 指定したディスプレイを更新。
		/// </summary>
		private void drawDisplay()
		{
			// The loop relies on DisplayTypes.A and B being 0 and 1.
			for(int i=0;i<2;i++)
			{
				// Asks each display that has an image to rebuild its bitmap; displays without an
				// image are skipped by drawDisplayImage.
				this.drawDisplayImage((DisplayTypes)i);
			}
		}


		private void clearDisplay()
		{
			for(int i=0;i<2;i++)
			{
				this.clearDisplayImage((DisplayTypes)i);
			}
		}


		private void drawDisplayImage(DisplayTypes type)
		{
			// Rebuilding is skipped when the display has no image, since there is nothing to
			// render.
			int disp = (int)type;
			if(this.analysis[disp].Image == null)
			{
				return;
			}
			this.analysis[disp].RefreshImage();
		}


		/// <summary>
		/// This replaces the display's slot in analysis with null.
		/// </summary>
		private void clearDisplayImage(DisplayTypes type)
		{
			int disp = (int)type;
			this.analysis[disp] = null;
		}

		/// <summary>
		/// マウスの動作を設定する。
		/// </summary>
		private void setControlMouseEvent()
		{
			// 既存の操作モードを解除
			this.pictureBox_A.MouseDown -= this.mouseDown;
			// The old delegates must be detached before makeControlMouseEvent replaces the fields,
			// or the previous tool's handlers would stay attached. On the first call the fields
			// are null and removing null does nothing.
			this.pictureBox_A.MouseUp -= this.mouseUp;
			this.pictureBox_A.MouseMove -= this.mouseMove;
			this.pictureBox_B.MouseDown -= this.mouseDown;
			this.pictureBox_B.MouseUp -= this.mouseUp;
			this.pictureBox_B.MouseMove -= this.mouseMove;
			// 現在の操作モードを生成
			this.makeControlMouseEvent();
			// 現在の操作モードを設定
			this.pictureBox_A.MouseDown += this.mouseDown;
			// The same three delegates go on both boxes, so each handler works out the display
			// from sender.
			this.pictureBox_A.MouseUp += this.mouseUp;
			this.pictureBox_A.MouseMove += this.mouseMove;
			this.pictureBox_B.MouseDown += this.mouseDown;
			this.pictureBox_B.MouseUp += this.mouseUp;
			this.pictureBox_B.MouseMove += this.mouseMove;
		}


		/// <summary>
		/// 現在の操作モードによって、イベントを生成。
		/// </summary>
		private void makeControlMouseEvent()
		{
			// Brush and Eraser differ only in the method that changes the mask; both go through
			// startBrush, moveBrush and refreshWorkingMask.
			switch(this.operationMode)
			{
				case OperationModes.Mouse:
					this.mouseDown = new System.Windows.Forms.MouseEventHandler(this.OperationModeMouse_MouseDown);
					this.mouseMove = new System.Windows.Forms.MouseEventHandler(this.OperationModeMouse_MouseMove);
					this.mouseUp = new System.Windows.Forms.MouseEventHandler(this.OperationModeMouse_MouseUp);
					break;
				case OperationModes.Brush:
					this.mouseDown = new System.Windows.Forms.MouseEventHandler(this.OperationModeBrush_MouseDown);
					this.mouseMove = new System.Windows.Forms.MouseEventHandler(this.OperationModeBrush_MouseMove);
					this.mouseUp = new System.Windows.Forms.MouseEventHandler(this.OperationModeBrush_MouseUp);
					break;
				case OperationModes.Pencil:
					this.mouseDown = new System.Windows.Forms.MouseEventHandler(this.OperationModePencil_MouseDown);
					this.mouseMove = new System.Windows.Forms.MouseEventHandler(this.OperationModePencil_MouseMove);
					this.mouseUp = new System.Windows.Forms.MouseEventHandler(this.OperationModePencil_MouseUp);
					break;
				case OperationModes.Eraser:
					this.mouseDown = new System.Windows.Forms.MouseEventHandler(this.OperationModeEraser_MouseDown);
					this.mouseMove = new System.Windows.Forms.MouseEventHandler(this.OperationModeEraser_MouseMove);
					this.mouseUp = new System.Windows.Forms.MouseEventHandler(this.OperationModeEraser_MouseUp);
					break;
				case OperationModes.RubberBand:
					this.mouseDown = new System.Windows.Forms.MouseEventHandler(this.OperationModeRubberBand_MouseDown);
					this.mouseMove = new System.Windows.Forms.MouseEventHandler(this.OperationModeRubberBand_MouseMove);
					this.mouseUp = new System.Windows.Forms.MouseEventHandler(this.OperationModeRubberBand_MouseUp);
					break;
				case OperationModes.Extract:
					this.mouseDown = new System.Windows.Forms.MouseEventHandler(this.OperationModeExtract_MouseDown);
					this.mouseMove = new System.Windows.Forms.MouseEventHandler(this.OperationModeExtract_MouseMove);
					this.mouseUp = new System.Windows.Forms.MouseEventHandler(this.OperationModeExtract_MouseUp);
					break;
			}
		}


		/// <summary>
		/// Returns true when every mask is saved or the user agrees to quit anyway. The prompt
		/// appears at most once, since the loop breaks after the first unsaved mask is confirmed.
		/// </summary>
		public bool JudgeEnd()
		{
			for(int i=0;i<this.analysis.MaskData.Count;i++)
			{
				if(!((MaskDataPack)this.analysis.MaskData[i].Data).IsSaved)
				{
					DialogResult result = MessageBox.Show("未保存のマスクデータがあります。\n終了してもよろしいですか？", "終了確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
					if(result != DialogResult.OK)
					{
						return false;
					}
					break;
				}
			}
			return true;
		}


		/// <summary>
		/// Only SynthesisMask is handled: the sender's masks are merged into one new mask, if the
		/// mask collection has room, and the list and volume view are refreshed.
		/// </summary>
		private void reciveTaskEvent(AnalysisData sender, TaskTypes tasktype)
		{
			switch(tasktype)
			{
				case TaskTypes.SynthesisMask:
					if(this.analysis.MaskData.Count == this.analysis.MaskData.Capacity)
					{
						MessageBox.Show("マスクデータは" + this.analysis.MaskData.Capacity + "つまでしか保持することはできません。", "インフォメーション", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					this.analysis.MergeMask(sender);
					this.refreshMaskListInformation();
					// Volume
					this.volumeAnalysisControl.RefreshMask();
					break;
			}
		}

		private void setContextMenu()
		{
			// Both menus are cleared first, so in Pencil, RubberBand and Extract mode a right
			// click shows no menu and reaches only the MouseDown handlers, which use it to cancel
			// a trace.
			this.pictureBox_A.ContextMenu = null;
			this.pictureBox_B.ContextMenu = null;
			switch(this.operationMode)
			{
				case OperationModes.Mouse:
					this.pictureBox_A.ContextMenu = this.contextMenu_Mouse;
					this.pictureBox_B.ContextMenu = this.contextMenu_Mouse;
					break;
				case OperationModes.Pencil:
					break;
				case OperationModes.Brush:
					this.pictureBox_A.ContextMenu = this.contextMenu_Brush;
					this.pictureBox_B.ContextMenu = this.contextMenu_Brush;
					break;
				// The eraser shares the brush menu because shape and size apply to both.
				case OperationModes.Eraser:
					this.pictureBox_A.ContextMenu = this.contextMenu_Brush;
					this.pictureBox_B.ContextMenu = this.contextMenu_Brush;
					break;
			}
		}

		private void enableControlState(bool enabled)
		{
			// Locks or unlocks the information tabs, the tool bar and each top-level item of the
			// parent form's menu, so this control must be hosted on a form whose Menu is set.
			this.tabControl_Information.Enabled = enabled;
			this.panel_Operation.Enabled = enabled;
			for(int i=0;i<this.ParentForm.Menu.MenuItems.Count;i++)
			{
				this.ParentForm.Menu.MenuItems[i].Enabled = enabled;
			}
		}

		/// <summary>
		/// Keeps only the characters that Char.IsDigit accepts, in order. For example, "a1b-2"
		/// becomes "12"; an empty or all-letter string gives "".
		/// </summary>
		private string removeNonDigit(string data)
		{
			// The result is built one character at a time. completedExtract uses it to strip
			// separators from the current time before putting it in a file name.
			string returnValue = "";
			for(int i=0;i<data.Length;i++)
			{
				if(Char.IsDigit(data, i))
				{
					returnValue += data[i];
				}
			}
			return returnValue;
		}

		private void snakes_OnCompletedEvent()
		{
			// The snakes events arrive on the worker thread, so UI work is marshalled to the
			// control's thread with Invoke.
			if(this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.completedExtract));
				return;
			}
			this.completedExtract();
		}

		/// <summary>
		/// Runs on the UI thread when the worker reports completion. It stops the worker, shows the
		/// finished state in the dialog, saves the working mask under the Logs folder, then hides
		/// the dialog.
		/// </summary>
		private void completedExtract()
		{
			// 抽出プロキシのアボート
			this.snakes.Abort();
			// ダイアログボックス
			this.dialogForm.Message = "指定したスライス間での領域抽出が完了しました。";
			this.dialogForm.SubTitle = "抽出中";
			this.dialogForm.ProcessMessage = "完了";
			this.dialogForm.Progress = 100;
			this.dialogForm.Refresh();
			// ファイル保存 
			string file = Application.StartupPath + "\\Logs\\LOG" + this.targetData.Image.Name + removeNonDigit(DateTime.Now.ToString());
			this.analysis.SaveMask(file, this.targetData.WorkingMask.Data.No);
			// Hiding the modal dialog returns control to the ShowDialog call in
			// button_Start_Click.
			dialogForm.Hide();
		}

		/// <summary>
		/// The progress value is boxed into an argument array because Invoke passes parameters as
		/// object[].
		/// </summary>
		private void snakes_OnUpdateProgressEvent(int data)
		{
			// 例外なので。スレッドで実行している為
			object[] sender = new object[] { data };
			if(this.InvokeRequired)
			{
				this.Invoke(new SetInt32(this.setProgress), sender);
				return;
			}
			this.setProgress(data);
		}

		private void setProgress(int progressvalue)
		{
			// Late progress events after Stop or completion are ignored.
			if(this.snakes == null)
			{
				return;
			}
			if(!this.snakes.IsProcessing)
			{
				return;
			}
			this.dialogForm.Progress = progressvalue;
			this.dialogForm.Refresh();
		}

		/// <summary>
		/// A slice-finished event moves the target display to that slice, via updateSliceMask on
		/// the UI thread.
		/// </summary>
		private void snakes_OnUpdateSliceEvent(int data)
		{
			// 例外なので。スレッドで実行している為
			object[] sender = new object[] { data };
			if(this.InvokeRequired)
			{
				this.Invoke(new SetInt32(this.updateSliceMask), sender);
				return;
			}
			this.updateSliceMask(data);
		}

		private void snakes_OnUpdateUniUniEvent()
		{
			// 例外なので。スレッドで実行している為
			object[] sender = new object[] { this.snakes.CurrentSliceNo };
			if(this.InvokeRequired)
			{
				this.Invoke(new SetInt32(this.updateUniUniMask), sender);
				return;
			}
			this.updateUniUniMask(this.snakes.CurrentSliceNo);
		}

		/// <summary>
		/// The target display jumps to the slice just extracted and is repainted, so the user can
		/// watch the extraction advance slice by slice.
		/// </summary>
		private void updateSliceMask(int data)
		{
			this.dialogForm.ProcessMessage = "SliceNo " + data.ToString() + " の抽出を完了しました。";
			this.targetData.SliceNo = data;
			this.targetData.RefreshImage();
			this.refreshImage();
		}

		/// <summary>
		/// Same as updateSliceMask without the dialog message, for intermediate updates of the
		/// current slice.
		/// </summary>
		private void updateUniUniMask(int data)
		{
			this.targetData.SliceNo = data;
			this.targetData.RefreshImage();
			this.refreshImage();
		}

		private global::System.Drawing.Point[] convertDataOutLinePoints()
		{
			if(this.trackPoints == null)
			{
				return null;
			}
			global::System.Drawing.Point[] data = new Point[this.trackPoints.Count];
			global::System.Drawing.SizeF inter;
			// The bitmap size, not the image matrix, is the target space here, so the outline
			// lands in the same pixels the display shows.
			global::System.Drawing.Size bitmapsize = this.targetData.Bitmap.Size;
			global::System.Drawing.Size ratiosize = this.targetPictureBox.ClientSize;
			// This scale goes from the picture box client area to the bitmap. With a 256 bitmap in
			// a 512 box it is 0.5, so the screen point (100, 41) maps to (50, 20.5), which is
			// rounded.
			inter = new SizeF((float)bitmapsize.Width / (float)ratiosize.Width, (float)bitmapsize.Height / (float)ratiosize.Height);
			for(int i=0;i<this.trackPoints.Count;i++)
			{
				Point temp = (Point)this.trackPoints[i];
				// Each coordinate is scaled and rounded on its own; ArithmeticConstant.RoundOff
				// decides how halves round.
				data[i].X = (int)ArithmeticConstant.RoundOff(temp.X * inter.Width);
				data[i].Y = (int)ArithmeticConstant.RoundOff(temp.Y * inter.Height);
			}
			return data;
		}

		/// <summary>
		/// Acts on the current slice of the selected display's working mask. Ctrl+C copies it,
		/// Ctrl+V merges the buffer into it, and Ctrl+D clears it.
		/// </summary>
		private void AnalysisControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Copy, paste and delete require the Ctrl key, a selected display, an image and a
			// working mask.
			if(!e.Control)
			{
				return;
			}
			if(this.selectDisplay == DisplayTypes.None)
			{
				return;
			}
			int disp = (int)this.selectDisplay;
			if(this.analysis[disp].Image == null)
			{
				return;
			}
			int slice = this.analysis[disp].SliceNo;
			if(this.analysis[disp].WorkingMask == null)
			{
				return;
			}
			MaskDataPack maskdatapack = (MaskDataPack)this.analysis[disp].WorkingMask.Data;
			D2MaskData data = maskdatapack.Mask[slice];
			byte maskvalue = maskdatapack.MaskValue;
			// dat is the slice's own array, so the paste and delete loops below change the mask in
			// place.
			byte[] dat = data.Data;
			switch(e.KeyCode)
			{
				case Keys.C:
					// Copy
					this.bufferMask = new D2MaskData((byte[])dat.Clone() , data.MaskSize);
					break;
				case Keys.V:
					// Paste
					if(this.bufferMask == null)
					{
						return;
					}
					byte[] maskdatas = this.bufferMask.Data;
					// A buffer from a different matrix size is not pasted.
					if(maskdatas.Length != dat.Length)
					{
						return;
					}
					for(int i=0;i<dat.Length;i++)
					{
						// Paste only adds pixels. Every non-zero source pixel takes the current
						// mask value, and existing pixels are never cleared.
						if(maskdatas[i] != 0)
						{
							// For example, a buffer copied from a mask of value 2 pasted into a
							// mask of value 4 turns those pixels into 4.
							dat[i] = maskvalue;
						}
					}
					// A pasted slice is marked unsaved, then the list and both displays are
					// refreshed, because the other display may show the same mask and slice.
					maskdatapack.IsSaved = false;
					this.refreshMaskListInformation();
					this.drawDisplay();
					this.refreshImage();
					break;
				case Keys.D:
					// Delete
					for(int i=0;i<dat.Length;i++)
					{
						// Ctrl+D clears every pixel of the current slice of the working mask.
						dat[i] = 0;
					}
					maskdatapack.IsSaved = false;
					this.refreshMaskListInformation();
					this.drawDisplay();
					this.refreshImage();
					break;
			}
		}

		/// <summary>
		/// Pages slices by one per wheel event. Only the selected display moves unless
		/// allForwardFlag is set, and nothing happens during a drag.
		/// </summary>
		private void AnalysisControl_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// マウスボタン押している時は、処理をしない
			if(this.mouseDownFlag)
			{
				return;
			}

			// 通常
			if(!this.allForwardFlag)
			{
				if(this.selectDisplay == DisplayTypes.None)
				{
					return;
				}
				int disp = (int)this.selectDisplay;
				if(this.analysis[disp].Image == null)
				{
					return;
				}
				int slice;
				int max;
				ImageDataPack dataPack = (ImageDataPack)this.analysis[disp].Image.Data;
				max = dataPack.Image.Information.Data.SliceNumber;
				slice = this.analysis[disp].SliceNo;
				// Only the sign of Delta counts, so one wheel event moves exactly one slice
				// however far the wheel turns.
				if(e.Delta < 0)
				{
					slice --;
				}
				else if(e.Delta > 0)
				{
					slice ++;
				}
				else
				{
					return;
				}
				// Slice paging wraps around. With 40 slices, stepping forward from 39 goes to 0,
				// and stepping back from 0 goes to 39.
				if(max - 1 < slice)
				{
					slice = 0;
				}
				else if(0 > slice)
				{
					slice = max - 1;
				}
				this.analysis[disp].SliceNo = slice;
				this.analysis[disp].RefreshImage();
			}
			else// 両画面スライス送り
			{
				// In linked mode each display steps and wraps against its own slice count. For
				// example, A at 39 of 40 and B at 10 of 20 step forward to A 0 and B 11.
				int dispA = (int)DisplayTypes.A;
				if(this.analysis[dispA].Image != null)
				{
					ImageDataPack dataPack = (ImageDataPack)this.analysis[dispA].Image.Data;
					int max = dataPack.Image.Information.Data.SliceNumber;
					int slice = this.analysis[dispA].SliceNo;
					// マウスホイールの回転量で変化量を決定
					int var;
					if(e.Delta < 0)
					{
						var = -1;
					}
					else if(e.Delta > 0)
					{
						var =  1;
					}
					else
					{
						return;
					}
					// 範囲外のスライスを修正
					slice += var;
					if(max - 1 < slice)
					{
						slice = 0;
					}
					else if(0 > slice)
					{
						slice = max - 1;
					}
					this.analysis[dispA].SliceNo = slice;
					this.analysis[dispA].RefreshImage();
				}
				// Display B is paged even when A has no image, so linked paging works with either
				// display alone.
				int dispB = (int)DisplayTypes.B;
				if(this.analysis[dispB].Image != null)
				{
					ImageDataPack dataPack = (ImageDataPack)this.analysis[dispB].Image.Data;
					int max = dataPack.Image.Information.Data.SliceNumber;
					int slice = this.analysis[dispB].SliceNo;
					// マウスホイールの回転量で変化量を決定
					int var;
					if(e.Delta < 0)
					{
						var = -1;
					}
					else if(e.Delta > 0)
					{
						var =  1;
					}
					else
					{
						return;
					}
					// 範囲外のスライスを修正
					slice += var;
					if(max - 1 < slice)
					{
						slice = 0;
					}
					else if(0 > slice)
					{
						slice = max - 1;
					}
					this.analysis[dispB].SliceNo = slice;
					this.analysis[dispB].RefreshImage();
				}
				
			}
			// Both boxes are repainted in either mode, after the AnalysisData bitmaps have been
			// rebuilt.
			this.refreshImage();
			return;
		}

		/// <summary>
		/// Changes the selected display on a click. The click that ends a drag is ignored, and
		/// clicking the already selected display does nothing.
		/// </summary>
		private void pictureBox_Click(object sender, System.EventArgs e)
		{
			// 変更するようがない時は処理しない
			DisplayTypes type;
			//　マウスの状態
			if(this.mouseDownFlag)
			{
				return;
			}
			if(this.pictureBox_A == sender)
			{
				type = DisplayTypes.A;
			}
			else if(this.pictureBox_B == sender)
			{
				type = DisplayTypes.B;
			}
			else
			{
				return;
			}
			// 現在の選択中と同じならば処理をしない
			if(this.selectDisplay == type)
			{
				return;
			}
			// 画像データが設定されていればそれを設定
			int disp = (int)type;
			// A display without an image cannot stay selected; selection falls back to None.
			if(this.analysis[disp].Image == null)
			{
				this.selectDisplay = DisplayTypes.None;
			}
			else
			{
				this.selectDisplay = type;
			}
			// Both boxes repaint because the selection frame moves from one to the other.
			this.refreshImage();
		}

		/// <summary>
		/// Starts extraction from the closed outline left by Extract mode. It needs a target
		/// display, at least three points, no run in progress, a valid slice range and a slice size
		/// choice.
		/// </summary>
		private void button_Start_Click(object sender, System.EventArgs e)
		{
			// targetData is still set here because OperationModeExtract_MouseDown does not clear
			// it when it closes the outline.
			if(this.targetData == null)
			{
				return;
			}
			if(this.trackPoints == null)
			{
				return;
			}
			// An outline needs at least three points to enclose an area, so shorter traces do not
			// start an extraction.
			if(this.trackPoints.Count < 3)
			{
				return;
			}
			if(this.snakes != null)
			{
				if(this.snakes.IsProcessing)
				{
					return;
				}
			}
			int baseslice = (int)this.numericUpDown_Base.Value;
			int firstslice = (int)this.numericUpDown_Min.Value;
			int lastslice = (int)this.numericUpDown_Max.Value;
			// The range must satisfy lower <= base <= upper; any other combination is silently
			// ignored.
			if(baseslice < firstslice || lastslice < baseslice || lastslice < firstslice)
			{
				return;
			}
			this.snakes = new SliceSnakes();
			// The plugin is chosen by the combo box's position, so plugins must line up with the
			// combo items.
			PlugIn plugin = this.plugins[this.comboBox_PlugIn.SelectedIndex];
			// The outline is converted to bitmap coordinates before being handed to the worker.
			Point[] edgepoint = convertDataOutLinePoints();
			SnakesRatioTypes ratio;
			if(this.radioButton_Middle.Checked)
			{
				ratio = SnakesRatioTypes.Middle;
			}
			else if(this.radioButton_Low.Checked)
			{
				ratio = SnakesRatioTypes.Low;
			}
			else if(this.radioButton_High.Checked)
			{
				ratio = SnakesRatioTypes.High;
			}
			else
			{
				return;
			}
			this.snakes.SnakesProcess = ((ISnakesPlugIn)plugin.PrugIn).Process;
			this.snakes.RatioType = ratio;
			this.snakes.EdgePoints = edgepoint;
			this.snakes.MaskValue = ((MaskDataPack)this.targetData.WorkingMask.Data).MaskValue;
			this.snakes.SeriesData = ((ImageDataPack)this.targetData.Image.Data).Image;
			// The worker writes directly into the working mask's 3D data, so the display shows
			// results as its events trigger redraws.
			this.snakes.ExtractedMask = ((MaskDataPack)this.targetData.WorkingMask.Data).Mask;
			// Modality is always set to CT here, whatever the series header says.
			this.snakes.Modality = Modalitys.CT;
			this.snakes.SliceNo = baseslice;
			this.snakes.FirstSliceNo = firstslice;
			this.snakes.LastSliceNo = lastslice;
			// Events are hooked before Initialize and Process, so no event raised by the run is
			// missed.
			this.snakes.OnCompletedEvent += new global::System.Windows.Forms.MethodInvoker(this.snakes_OnCompletedEvent);
			this.snakes.OnUpdateSliceEvent += new SetInt32(this.snakes_OnUpdateSliceEvent);
			this.snakes.OnUpdateProgressEvent += new SetInt32(this.snakes_OnUpdateProgressEvent);
			this.snakes.OnUpdateUniUniEvent += new MethodInvoker(this.snakes_OnUpdateUniUniEvent);
			this.dialogForm.ProcessMessage = "";
			this.dialogForm.SubTitle = "抽出中";
			this.dialogForm.Message = "自動で領域を抽出しています。";
			// Initialize must run after every property and event above is set; Process only starts
			// when Initialize reports the data as extractable.
			this.snakes.Initialize();
			if(this.snakes.IsExtractive)
			{
				this.snakes.Process();
				// ShowDialog blocks here until completedExtract hides the dialog or the user
				// closes it. If the worker is still running on return, it is aborted and disposed,
				// and the field is cleared in every case.
				this.dialogForm.ShowDialog();
				if(this.snakes.IsProcessing)
				{
					this.snakes.Abort();
					this.snakes.Dispose();
				}
				// The reference is dropped after every run, so the next Start creates a new
				// SliceSnakes instance.
				this.snakes = null;
			}
		}

		/// <summary>
		/// Aborts and disposes a running worker and clears the field; when no run is active it does
		/// nothing.
		/// </summary>
		private void button_Stop_Click(object sender, System.EventArgs e)
		{
			if(this.snakes == null)
			{
				return;
			}
			if(this.snakes.IsProcessing)
			{
				this.snakes.Abort();
				this.snakes.Dispose();
				this.snakes = null;
			}
		}

		/// <summary>
		/// Draws the display bitmap stretched to the box. The selected display also gets a frame
		/// and, when it has a working mask, the preview for the current tool, drawn in that mask's
		/// colour.
		/// </summary>
		private void pictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// 送られてきたイメージがどっちか
			DisplayTypes disp;
			if(this.pictureBox_A == sender)
			{
				disp = DisplayTypes.A;
			}
			else if(this.pictureBox_B == sender)
			{
				disp = DisplayTypes.B;
			}
			else
			{
				return;
			}

			Bitmap bitmap;
			int index = (int)disp;
			if(this.analysis[index].Image == null)
			{
				return;
			}
			AnalysisData imagedata = this.analysis[index];
			if(imagedata.Bitmap == null)
			{
				return;
			}
			bitmap = imagedata.Bitmap;
			// The bitmap is always stretched to the full box size, which is why the coordinate
			// conversions scale by box size.
			e.Graphics.DrawImage(bitmap, 0, 0, ((PictureBox)(sender)).Size.Width, ((PictureBox)(sender)).Size.Height);
			if(this.selectDisplay == disp)
			{
				Pen pen;
				int border = 5;
				pen = new Pen(Color.RoyalBlue, border);
				// The highlight frame is inset by the pen width, so the 5-pixel border stays
				// inside the box.
				e.Graphics.DrawRectangle(pen, 0, 0, ((PictureBox)(sender)).Size.Width-border-1, ((PictureBox)(sender)).Size.Height-border-2);
				if(imagedata.WorkingMask != null)
				{
					MaskDataPack maskinfo = (MaskDataPack)imagedata.WorkingMask.Data;
					// The palette is indexed by MaskValue - 1, the same offset as the list icons.
					Color color = colorPalette[maskinfo.MaskValue - 1];
					// The brush or eraser outline follows startPoint, which moveBrush updates on
					// every move even with no button held, so the preview tracks the cursor.
					if(this.operationMode == OperationModes.Brush || this.operationMode == OperationModes.Eraser)
					{
						int size = (int)this.brushSize;
						Pen targetPen;
						if(this.operationMode == OperationModes.Brush)
						{
							targetPen = new Pen(color);
						}
						else
						{
							targetPen = new Pen(Color.White);
						}
						SolidBrush targetBrush;
						if(this.operationMode == OperationModes.Brush)
						{
							// An alpha of 50 makes the preview fill translucent so the image stays
							// visible; the eraser draws only a white outline.
							targetBrush = new SolidBrush(Color.FromArgb(50, color));
						}
						else
						{
							targetBrush = null;
						}
						// The brush preview uses brushSize directly in screen pixels, centred on
						// startPoint.
						Rectangle drawingSquare = new Rectangle(new Point(startPoint.X - size, startPoint.Y- size), new Size(size * 2, size * 2));
						if(this.brushShape == D2MaskData.RectangleTypes.Rectangle)
						{
							if(targetBrush != null)
							{
								e.Graphics.FillRectangle(targetBrush, drawingSquare);
							}
							e.Graphics.DrawRectangle(targetPen, drawingSquare);
						}
						else
						{
							if(targetBrush != null)
							{
								e.Graphics.FillEllipse(targetBrush, drawingSquare);
							}
							e.Graphics.DrawEllipse(targetPen, drawingSquare);
						}
					}
					else if(this.operationMode == OperationModes.Pencil || this.operationMode == OperationModes.Extract)
					{
						Pen targetPen;
						targetPen = new Pen(color);
						// Pencil and extraction draw the trace as an open polyline; at least two
						// points are needed for DrawLines.
						if(this.trackPoints.Count != 0)
						{
							Point[] data = (Point[])this.trackPoints.ToArray(typeof(Point));
							if(data.Length > 1)
							{
								e.Graphics.DrawLines(targetPen, data);
							}
						}
					}
					else if(this.operationMode == OperationModes.RubberBand)
					{
						Pen targetPen;
						targetPen = new Pen(color);
						SolidBrush targetBrush;
						targetBrush = new SolidBrush(Color.White);
						if(this.trackPoints.Count != 0)
						{
							Point[] data = (Point[])this.trackPoints.ToArray(typeof(Point));
							if(data.Length > 1)
							{
								e.Graphics.DrawLines(targetPen, data);
							}
							// Each rubber band vertex, the live end point included, gets a 4x4
							// white square with a coloured edge centred on it.
							for(int i=0;i<data.Length;i++)
							{
								e.Graphics.FillRectangle(targetBrush, data[i].X - 2, data[i].Y - 2, 4, 4);
								e.Graphics.DrawRectangle(targetPen, data[i].X - 2, data[i].Y - 2, 4, 4);
							}
						}
					}
				}
			}
			// メッセージ表示
			if(imagedata.IsInformationVisible)
			{
				this.drawInformation(e.Graphics, imagedata);
			}
		}

		/// <summary>
		/// Writes image, mask, slice and window values in the top-left corner, header values along
		/// the bottom and linked masks at the top right. All positions are fixed pixel positions
		/// that assume the 512x512 box.
		/// </summary>
		private void drawInformation(Graphics graphics, AnalysisData data)
		{
			DecoratingGraphics dg = new DecoratingGraphics();
			dg.GraphicsObject = graphics;
			Color LawnGreen = Color.LawnGreen;
			HeaderInformation info = ((ImageDataPack)data.Image.Data).Image.Information;

			string imagename = data.Image.Name;
			string maskname;
			if(data.WorkingMask == null)
			{
				maskname = "None";
			}
			else
			{
				maskname = data.WorkingMask.Name;
			}
			string slice = data.SliceNo.ToString();
			string windowlevel = data.Threshold.WindowLevel.ToString();
			string windowwidth = data.Threshold.WindowWidth.ToString();

			string matrixsize = info.Data.MatrixSize.ToString();
			string maxvalue = info.Data.MaxValue.ToString();
			string minvalue = info.Data.MinValue.ToString();
			string pixelsize = info.Data.PixelSize.ToString();
			// The slice step shown is SliceStep times the X pixel size; for example step 2 with
			// pixel size 0.5 shows 1.
			string slicestep = (info.Data.SliceStep * info.Data.PixelSize.X).ToString();

			string patientname = info.Patient.PatientName;
			string patientid = info.Patient.PatientID;
			string studydate = info.Patient.StudyDate;
			string studytime = info.Patient.StudyTime;

            string modality = info.Tomography.Modality.ToString();
			string fov = info.Tomography.FOV.ToString();
	
			dg.DrawMessage("Image Name  ", new Rectangle(10, 10, 50, 10), LawnGreen);
			dg.DrawMessage("Mask Name   ", new Rectangle(10, 20, 50, 10), LawnGreen);
			dg.DrawMessage("Slice No    ", new Rectangle(10, 30, 50, 10), LawnGreen);
			dg.DrawMessage("Window Level", new Rectangle(10, 40, 50, 10), LawnGreen);
			dg.DrawMessage("Window Width", new Rectangle(10, 50, 50, 10), LawnGreen);

			dg.DrawMessage(" : " + imagename, new Rectangle(80, 10, 50, 10), LawnGreen);
			dg.DrawMessage(" : ", new Rectangle(80, 20, 50, 10), LawnGreen);
			// ここはマスク色を表示
			byte maskvalue;
			Color maskcolor;
			if(data.WorkingMask == null)
			{
				maskcolor = Color.Black;
			}
			else
			{
				maskvalue = ((MaskDataPack)data.WorkingMask.Data).MaskValue;
				maskcolor = this.colorPalette[maskvalue-1];
			}
			// The 8x8 swatch sits between the " : " at x=80 and the mask name at x=100.
			graphics.FillRectangle(new SolidBrush(maskcolor), new Rectangle(91, 21, 8, 8));
			dg.DrawMessage(maskname, new Rectangle(100, 20, 50, 10), LawnGreen);

			dg.DrawMessage(" : " + slice, new Rectangle(80, 30, 50, 10), LawnGreen);
			dg.DrawMessage(" : " + windowlevel, new Rectangle(80, 40, 50, 10), LawnGreen);
			dg.DrawMessage(" : " + windowwidth, new Rectangle(80, 50, 50, 10), LawnGreen);

			dg.DrawMessage("Matrix Size", new Rectangle(10, 450, 50, 10), LawnGreen);
			dg.DrawMessage("Max Value  ", new Rectangle(10, 460, 50, 10), LawnGreen);
			dg.DrawMessage("Min Value  ", new Rectangle(10, 470, 50, 10), LawnGreen);
			dg.DrawMessage("Pixel Size ", new Rectangle(10, 480, 50, 10), LawnGreen);
			dg.DrawMessage("Slice Step ", new Rectangle(10, 490, 50, 10), LawnGreen);

			dg.DrawMessage(" : " + matrixsize, new Rectangle(80, 450, 50, 10), LawnGreen);
			dg.DrawMessage(" : " + maxvalue, new Rectangle(80, 460, 50, 10), LawnGreen);
			dg.DrawMessage(" : " + minvalue, new Rectangle(80, 470, 50, 10), LawnGreen);
			dg.DrawMessage(" : " + pixelsize, new Rectangle(80, 480, 50, 10), LawnGreen);
			dg.DrawMessage(" : " + slicestep, new Rectangle(80, 490, 50, 10), LawnGreen);

			dg.DrawMessage("Patient Name", new Rectangle(190, 450, 50, 10), LawnGreen);
			dg.DrawMessage("Patient ID  ", new Rectangle(190, 460, 50, 10), LawnGreen);
			dg.DrawMessage("Study Date  ", new Rectangle(190, 470, 50, 10), LawnGreen);
			dg.DrawMessage("Study Time  ", new Rectangle(190, 480, 50, 10), LawnGreen);

			dg.DrawMessage(" : " + patientname, new Rectangle(260, 450, 50, 10), LawnGreen);
			dg.DrawMessage(" : " + patientid, new Rectangle(260, 460, 50, 10), LawnGreen);
			dg.DrawMessage(" : " + studydate, new Rectangle(260, 470, 50, 10), LawnGreen);
			dg.DrawMessage(" : " + studytime, new Rectangle(260, 480, 50, 10), LawnGreen);

			dg.DrawMessage("Modality    ", new Rectangle(370, 450, 50, 10), LawnGreen);
			dg.DrawMessage("FOV         ", new Rectangle(370, 460, 50, 10), LawnGreen);

			dg.DrawMessage(" : " + modality, new Rectangle(440, 450, 50, 10), LawnGreen);
			dg.DrawMessage(" : " + fov, new Rectangle(440, 460, 50, 10), LawnGreen);

			// Each linked mask adds one row with its index, a colour swatch and its name.
			for(int i=0;i<data.LinkMaskList.Count;i++)
			{
				MaskDataPack linkmask = (MaskDataPack)data.LinkMaskList[i].Data;
				Color linkcolor = this.colorPalette[linkmask.MaskValue-1];
				// Linked mask rows start at y=10 and step 10 pixels per mask.
				dg.DrawMessage("Entry Mask [ " + (i+1).ToString() + " ]", new Rectangle(350, (i + 1) * 10, 50, 10), LawnGreen);
				dg.DrawMessage(" : ", new Rectangle(420, (i + 1) * 10, 50, 10), LawnGreen);
				// ここは登録しているマスク色を表示
				graphics.FillRectangle(new SolidBrush(linkcolor), new Rectangle(431, (i+1) * 10 + 1, 8, 8));
				dg.DrawMessage(data.LinkMaskList[i].Name, new Rectangle(440, (i + 1) * 10, 50, 10), LawnGreen);
			}
		}

		private void button_NewMask_Click(object sender, System.EventArgs e)
		{
			this.NewMask();
		}

		private void button_SaveMask_Click(object sender, System.EventArgs e)
		{
			this.SaveMask();
		}

		/// <summary>
		/// The mask list and volume view are refreshed even when the file dialog was cancelled.
		/// </summary>
		private void button_LoadMask_Click(object sender, System.EventArgs e)
		{
			this.LoadMask();
			this.refreshMaskListInformation();
			// Volume
			this.volumeAnalysisControl.RefreshMask();
		}

		/// <summary>
		/// Handles a row dropped from either list. The payload is the row index as text, and
		/// dropDataType says whether it is loaded as an image or linked as a mask.
		/// </summary>
		private void pictureBox_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(string)))
			{
				DisplayTypes targetDisplay;
				int listindex;
				PictureBox f = (PictureBox)sender;
				if(this.pictureBox_A == f)
				{
					targetDisplay = DisplayTypes.A;
				}
				else if(this.pictureBox_B == f)
				{
					targetDisplay = DisplayTypes.B;
				}
				else
				{
					return;
				}
				// The row index is parsed from the dragged string.
				listindex = Convert.ToInt32(e.Data.GetData(typeof(string)));
				if(this.dropDataType == DataTypes.ImageData)
				{
					this.loadDisplayImage(targetDisplay, listindex);
					// dropDataType is reset after each drop, so a later string dropped from
					// elsewhere is not taken as a list row.
					this.dropDataType = DataTypes.None;
				}
				else if(this.dropDataType == DataTypes.MaskData)
				{
					this.loadDisplayMask(targetDisplay, listindex);
					this.dropDataType = DataTypes.None;
				}
				else
				{
					return;
				}
				this.radioButton_Mouse.Focus();
			}
		}

		/// <summary>
		/// The copy cursor is allowed only while a list drag is in progress, which is known from
		/// dropDataType; any other string drag is refused.
		/// </summary>
		private void pictureBox_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(string)))
			{
				// ドロップされたデータの型をチェック
				if(this.dropDataType != DataTypes.None)
				{
					// Copyを許可する
					e.Effect = DragDropEffects.Copy;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Starts a drag with the dragged row's index as the payload, but only for the left mouse
		/// button.
		/// </summary>
		private void listView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// 左ボタンで動いた時だけ処理をする
			if(e.Button == MouseButtons.Left)
			{
				System.Windows.Forms.ListViewItem item = (ListViewItem)e.Item;
				string listindex = item.Index.ToString();
				if(this.listView_Image == sender)
				{
					// 読み込みと、読込み形態の指示
					this.dropDataType = DataTypes.ImageData;
				}
				else if(this.listView_Mask == sender)
				{
					// 読み込みと、読込み形態の指示
					this.dropDataType = DataTypes.MaskData;
				}
				else
				{
					return;
				}
				// The payload is only the row index as a string. The list it came from is held in
				// dropDataType, which the drop targets read to know whether it is an image or a
				// mask.
				this.listView_Image.DoDragDrop((Object)listindex, DragDropEffects.Copy);
			}
		}

		/// <summary>
		/// Deletes the dropped image or mask row. An image is removed without asking; an unsaved
		/// mask needs confirmation.
		/// </summary>
		private void label_Delete_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(string)))
			{
				int listindex = Convert.ToInt32(e.Data.GetData(typeof(string)));
				if(this.dropDataType == DataTypes.ImageData)
				{
					this.deleteImage(listindex);
					this.dropDataType = DataTypes.None;
				}
				else if(this.dropDataType == DataTypes.MaskData)
				{
					// The saved state is read before deletion. The type is cleared before the
					// prompt, so a cancelled delete also ends the drag.
					bool mask = !((MaskDataPack)this.analysis.MaskData[listindex].Data).IsSaved;
					this.dropDataType = DataTypes.None;
					if(mask)
					{
						DialogResult result = MessageBox.Show("未保存のマスクデータです。\n削除してもよろしいですか？", this.analysis.MaskData[listindex].Name + "の削除確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
						if(result != DialogResult.OK)
						{
							return;
						}
					}
					this.deleteMask(listindex);
				}
				this.radioButton_Mouse.Focus();
			}
		}

		/// <summary>
		/// Any string is accepted here, whatever its source; the drop handler does nothing when
		/// dropDataType is None.
		/// </summary>
		private void label_Delete_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(string)))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}



		/// <summary>
		/// Renames the edited row's image or mask. A null label means the edit was cancelled, and
		/// nothing is changed.
		/// </summary>
		private void listView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			int imageindex = e.Item;
			string name = e.Label;
			// Labelチェック
			if(name == null)
			{
				return;
			}
			// Nameの設定
			if(this.listView_Image == sender)
			{
				// リネーム
				this.analysis.ImageData[imageindex].Name = name;
			}
			else if(this.listView_Mask == sender)
			{
				// リネーム
				this.analysis.MaskData[imageindex].Name = name;
			}
			else
			{
				return;
			}
			// Display controls, the volume view and the overlays all show names, so all of them
			// are refreshed after a rename.
			this.setDisplayControl();
			// Volume
			this.volumeAnalysisControl.RefreshMask();
			this.refreshImage();
		}


		/// <summary>
		/// Switches tool mode from the checked radio button. The order is fixed: record the mode,
		/// drop any trace, swap the mouse handlers, attach the matching menu, then repaint to
		/// remove the old preview.
		/// </summary>
		private void radioButton_Operation_Click(object sender, System.EventArgs e)
		{
			OperationModes newMode;

			// 現在のラジオボタンがチェックされた時
			if(this.radioButton_Mouse.Checked)
			{
				newMode = OperationModes.Mouse;
			}
			else if(this.radioButton_Pencil.Checked)
			{
				newMode = OperationModes.Pencil;
			}
			else if(this.radioButton_RubberBand.Checked)
			{
				newMode = OperationModes.RubberBand;
			}
			else if(this.radioButton_Brush.Checked)
			{
				newMode = OperationModes.Brush;
			}
			else if(this.radioButton_Eraser.Checked)
			{
				newMode = OperationModes.Eraser;
			}
			else if(this.radioButton_Extract.Checked)
			{
				newMode = OperationModes.Extract;
			}
			else
			{
				return;
			}
			// 設定しようとするモードが現在のモードならば、処理をしない。
			if(this.operationMode == newMode)
			{
				return;
			}
			// 操作モードを更新
			this.operationMode = newMode;
			// 操作のためのポイントを除去
			this.trackPoints.Clear();
			// マウスイベントの生成
			this.setControlMouseEvent();
			// マウスの右ボタンを設定
			this.setContextMenu();
			// 更新
			this.refreshImage();
		}

		/// <summary>
		/// Starts a window/level drag with a single left press on the selected display that has an
		/// image.
		/// </summary>
		private void OperationModeMouse_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			if(e.Clicks != 1)
			{
				return;
			}
			DisplayTypes target;
			if(this.pictureBox_A == sender)
			{
				target = DisplayTypes.A;
			}
			else if(this.pictureBox_B == sender)
			{
				target = DisplayTypes.B;
			}
			else
			{
				return;
			}
			// 選択された面ではなかったら処理を終了: the press on another display is its click to
			// select it, which pictureBox_Click skips while mouseDownFlag is set.
			if(this.selectDisplay != target)
			{
				return;
			}
			AnalysisData data = this.analysis[(int)target];
			if(data.Image == null)
			{
				return;
			}
			// The drag measures from here, against the WL/WW in force at this press.
			this.targetPictureBox = (PictureBox)sender;
			this.targetData = data;
			this.startPoint = new Point(e.X, e.Y);
			this.startWindowLevel = data.Threshold.WindowLevel;
			this.startWindowWidth = data.Threshold.WindowWidth;
			this.mouseDownFlag = true;
			this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.SizeAll;
		}

		/// <summary>
		/// Sets the window from the total offset since the press; with variation (2, 2), moving 10
		/// right and 5 up from WL 40 / WW 400 gives WL 50 and WW 420.
		/// </summary>
		private void OperationModeMouse_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!this.mouseDownFlag)
			{
				return;
			}
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			int threshold_WL;
			int threshold_WW;
			// Dragging right widens the window and dragging up raises the level, both measured
			// from the values at mouse-down. With variation (2, 3), moving 10 right and 5 up gives
			// WW +20 and WL +15.
			int dx = (e.X - this.startPoint.X) * this.variation.Width;
			int dy = (this.startPoint.Y - e.Y) * this.variation.Height;
			threshold_WL = this.startWindowLevel + dy;
			threshold_WW = this.startWindowWidth + dx;
			// Only the target display is re-rendered and repainted during the drag.
			this.targetData.Threshold.Refresh(threshold_WL, threshold_WW);
			this.targetData.RefreshImage();
			this.targetPictureBox.Refresh();
		}

		private void OperationModeMouse_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!this.mouseDownFlag)
			{
				return;
			}

			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			// A double-click's second press has Clicks == 2 and is ignored, so only a single click
			// ends the drag.
			if(e.Clicks != 1)
			{
				return;
			}
			// Ending the drag clears the target fields so the next operation starts fresh.
			this.mouseDownFlag = false;
			this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
			this.targetData = null;
			this.targetPictureBox = null;		
		}

		/// <summary>
		/// Pencil uses two clicks: the first left click opens a trace and locks other controls,
		/// moving adds points, and the next left click fills the traced area into the mask. A right
		/// click cancels an open trace.
		/// </summary>
		private void OperationModePencil_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DisplayTypes target;
			if(this.pictureBox_A == sender)
			{
				target = DisplayTypes.A;
			}
			else if(this.pictureBox_B == sender)
			{
				target = DisplayTypes.B;
			}
			else
			{
				return;
			}
			int disp = (int)target;
			// 選択された面ではなかったら処理を終了
			if(this.selectDisplay != target)
			{
				return;
			}
			// 右ボタンで処理を中止
			if(e.Button == MouseButtons.Right)
			{
				// A right click cancels an open trace and then falls through to the left-button
				// check below, which returns.
				if(this.mouseDownFlag)
				{
					this.trackPoints.Clear();
					this.mouseDownFlag = false;
					this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
					this.targetData = null;
					this.targetPictureBox = null;		
					this.refreshImage();
					this.enableControlState(true);
				}
			}
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			if(e.Clicks != 1)
			{
				return;
			}
			// The second left click commits the traced line to the mask; the first one starts the
			// trace.
			if(this.mouseDownFlag)
			{
				// The fill uses the points gathered so far; setPencilMask fills the inside of the
				// outline.
				this.setPencilMask();
				this.trackPoints.Clear();
				// 更新
				this.targetData.RefreshImage();
				// ターゲットでないディスプレイ
				DisplayTypes linkdisplay;
				if(this.pictureBox_A == sender)
				{
					linkdisplay = DisplayTypes.B;
				}
				else if(this.pictureBox_B == sender)
				{
					linkdisplay = DisplayTypes.A;
				}
				else
				{
					return;
				}
				int linkDisp = (int)linkdisplay;
				// The other display is redrawn only when it links the same mask and shows the same
				// slice, because only then does it show the change.
				if(this.analysis[linkDisp].LinkedNoMaskList(this.targetData.WorkingMask.Data.No) && this.analysis[linkDisp].SliceNo == this.targetData.SliceNo)
				{
					// 更新
					this.analysis[linkDisp].RefreshImage();
				}
				this.mouseDownFlag = false;
				this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
				this.targetData = null;
				this.targetPictureBox = null;		
				// 画像を再描画
				this.refreshImage();
				// 諸処理を可能にする
				this.enableControlState(true);
			}
			else
			{
				// A new trace needs the display's image and a working mask; without them the
				// target fields are reset and nothing starts.
				this.targetPictureBox = (PictureBox)sender;
				this.targetData = this.analysis[disp];
				if(this.targetData.Image == null)
				{
					this.targetData = null;
					this.targetPictureBox = null;
					return;
				}
				if(this.targetData.WorkingMask == null)
				{
					MessageBox.Show("この画像にはマスクが設定されていません。\nマスクデータをリンクして下さい。", "マスクデータの未設定", MessageBoxButtons.OK, MessageBoxIcon.Information);
					this.targetData = null;
					this.targetPictureBox = null;
					return;
				}
				// While a trace is open, enableControlState(false) locks the tabs, tool buttons
				// and parent menu, so the target cannot change mid-stroke.
				this.mouseDownFlag = true;
				this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
				this.trackPoints.Clear();
				this.trackPoints.Add(new Point(e.X, e.Y));
				// 画像更新
				this.refreshImage();
				// 諸処理をできなくする
				this.enableControlState(false);
			}
		}

		/// <summary>
		/// Every move while a trace is open adds a point, so the outline is freehand.
		/// </summary>
		private void OperationModePencil_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.mouseDownFlag)
			{
				DisplayTypes target;
				if(this.pictureBox_A == sender)
				{
					target = DisplayTypes.A;
				}
				else if(this.pictureBox_B == sender)
				{
					target = DisplayTypes.B;
				}
				else
				{
					return;
				}
				// 選択された面ではなかったら処理を終了
				if(this.selectDisplay != target)
				{
					return;
				}
				this.trackPoints.Add(new Point(e.X, e.Y));
				this.refreshImage();
			}
		}

		/// <summary>
		/// Button release does nothing in this mode; the trace continues until the next click.
		/// </summary>
		private void OperationModePencil_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Rubber band: the first left click opens a polygon, each later click pins a vertex, a
		/// double click fills it and a right click cancels.
		/// </summary>
		private void OperationModeRubberBand_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DisplayTypes target;
			if(this.pictureBox_A == sender)
			{
				target = DisplayTypes.A;
			}
			else if(this.pictureBox_B == sender)
			{
				target = DisplayTypes.B;
			}
			else
			{
				return;
			}
			int disp = (int)target;
			// 選択された面ではなかったら処理を終了
			if(this.selectDisplay != target)
			{
				return;
			}
			// 右ボタンで処理を中止
			if(e.Button == MouseButtons.Right)
			{
				if(this.mouseDownFlag)
				{
					this.trackPoints.Clear();
					this.mouseDownFlag = false;
					this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
					// A new delegate instance can remove the earlier one because delegate equality
					// compares the target and the method.
					this.targetPictureBox.DoubleClick -= new System.EventHandler(this.OperationModeRubberBand_DoubleClick);
					this.targetData = null;
					this.targetPictureBox = null;		
					this.refreshImage();
					this.enableControlState(true);
				}
			}
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			if(e.Clicks != 1)
			{
				return;
			}
			// Only a press with no band open starts one; later presses fall to the vertex branch
			// below.
			if(!this.mouseDownFlag)
			{
				this.targetPictureBox = (PictureBox)sender;
				this.targetData = this.analysis[disp];
				if(this.targetData.Image == null)
				{
					this.targetData = null;
					this.targetPictureBox = null;
					return;
				}
				if(this.targetData.WorkingMask == null)
				{
					MessageBox.Show("この画像にはマスクが設定されていません。\nマスクデータをリンクして下さい。", "マスクデータの未設定", MessageBoxButtons.OK, MessageBoxIcon.Information);
					this.targetData = null;
					this.targetPictureBox = null;
					return;
				}
				this.mouseDownFlag = true;
				this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
				this.trackPoints.Clear();
				this.trackPoints.Add(new Point(e.X, e.Y));
				this.refreshImage();
				// DoubleClick is hooked only while a rubber band is open and unhooked when it
				// ends, so double-clicks in other modes do nothing here.
				this.targetPictureBox.DoubleClick += new System.EventHandler(this.OperationModeRubberBand_DoubleClick);
				this.enableControlState(false);
			}
			else
			{
				// While the band is open, every further left click pins a vertex.
				this.trackPoints.Add(new Point(e.X, e.Y));
				this.refreshImage();
			}
		}

		/// <summary>
		/// Moving keeps a live last point at the cursor, so the band preview runs from the last
		/// pinned vertex to the pointer.
		/// </summary>
		private void OperationModeRubberBand_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.mouseDownFlag)
			{
				DisplayTypes target;
				if(this.pictureBox_A == sender)
				{
					target = DisplayTypes.A;
				}
				else if(this.pictureBox_B == sender)
				{
					target = DisplayTypes.B;
				}
				else
				{
					return;
				}
				// 選択された面ではなかったら処理を終了
				if(this.selectDisplay != target)
				{
					return;
				}
				// The last point is a live preview that each move replaces. Clicks add fixed
				// points, so the band always ends at the cursor.
				if(this.trackPoints.Count > 1)
				{
					this.trackPoints.RemoveAt(this.trackPoints.Count - 1);
				}
				this.trackPoints.Add(new Point(e.X, e.Y));
				this.refreshImage();
			}
		}

		/// <summary>
		/// Release does nothing; vertices come from presses and the double click ends the band.
		/// </summary>
		private void OperationModeRubberBand_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Fills the polygon into the working mask and ends the band. The first click of the double
		/// click has already pinned a vertex through MouseDown; its second press has Clicks 2 and
		/// is ignored there.
		/// </summary>
		private void OperationModeRubberBand_DoubleClick(object sender, System.EventArgs e)
		{
			if(this.mouseDownFlag)
			{
				this.setPencilMask();
				this.trackPoints.Clear();
					// 更新
					this.targetData.RefreshImage();
					// ターゲットでないディスプレイ
					DisplayTypes linkdisplay;
					if(this.pictureBox_A == sender)
					{
						linkdisplay = DisplayTypes.B;
					}
					else if(this.pictureBox_B == sender)
					{
						linkdisplay = DisplayTypes.A;
					}
					else
					{
						return;
					}
					int linkDisp = (int)linkdisplay;
					if(this.analysis[linkDisp].LinkedNoMaskList(this.targetData.WorkingMask.Data.No) && this.analysis[linkDisp].SliceNo == this.targetData.SliceNo)
					{
						// 更新
						this.analysis[linkDisp].RefreshImage();
					}
				// Ending the band unhooks DoubleClick, clears the target and unlocks the other
				// controls.
				this.mouseDownFlag = false;
				this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
				this.targetPictureBox.DoubleClick -= new System.EventHandler(this.OperationModeRubberBand_DoubleClick);
				this.targetData = null;
				this.targetPictureBox = null;		
				// 画像を再描画
				this.refreshImage();
				// 諸処理を可能にする
				this.enableControlState(true);
			}
		}

		/// <summary>
		/// A press stamps once at the press point, so a click without movement still paints.
		/// </summary>
		private void OperationModeBrush_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.startBrush(sender, e))
			{
				this.setBrushMask(this.startPoint);
				this.refreshWorkingMask();
			}
		}

		/// <summary>
		/// Each move with the left button held stamps again at the new cursor position.
		/// </summary>
		private void OperationModeBrush_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.moveBrush(sender, e))
			{
				this.setBrushMask(this.startPoint);
				this.refreshWorkingMask();
			}
		}

		/// <summary>
		/// Same flow as the brush but clears pixels to value 0.
		/// </summary>
		private void OperationModeEraser_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.startBrush(sender, e))
			{
				this.eraseBrushMask(this.startPoint);
				this.refreshWorkingMask();
			}
		}

		private void OperationModeEraser_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.moveBrush(sender, e))
			{
				this.eraseBrushMask(this.startPoint);
				this.refreshWorkingMask();
			}
		}

		/// <summary>
		/// ブラシ・消しゴムの開始。左ボタンで選択中の画面を押した時、作業マスクがあれば true
		/// </summary>
		private bool startBrush(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Returns true only for a single left press on the selected display with an image and
			// a working mask; on success the target fields, mouseDownFlag and startPoint are set.
			DisplayTypes target;
			if(this.pictureBox_A == sender)
			{
				target = DisplayTypes.A;
			}
			else if(this.pictureBox_B == sender)
			{
				target = DisplayTypes.B;
			}
			else
			{
				return false;
			}
			// 選択された面ではなかったら処理を終了
			if(this.selectDisplay != target)
			{
				return false;
			}
			if(e.Button != MouseButtons.Left)
			{
				return false;
			}
			if(e.Clicks != 1)
			{
				return false;
			}
			this.targetPictureBox = (PictureBox)sender;
			this.targetData = this.analysis[(int)target];
			if(this.targetData.Image == null)
			{
				this.targetData = null;
				this.targetPictureBox = null;
				return false;
			}
			if(this.targetData.WorkingMask == null)
			{
				MessageBox.Show("この画像にはマスクが設定されていません。\nマスクデータをリンクして下さい。", "マスクデータの未設定", MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.targetData = null;
				this.targetPictureBox = null;
				return false;
			}
			this.mouseDownFlag = true;
			this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
			this.startPoint = new Point(e.X, e.Y);
			return true;
		}

		/// <summary>
		/// ブラシ・消しゴムの移動。プレビューはカーソルに付いて行き、左ボタンを押したままなら true
		/// </summary>
		private bool moveBrush(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// startPoint is updated before the button check, so the preview follows the cursor
			// even when nothing is drawn.
			DisplayTypes target;
			if(this.pictureBox_A == sender)
			{
				target = DisplayTypes.A;
			}
			else if(this.pictureBox_B == sender)
			{
				target = DisplayTypes.B;
			}
			else
			{
				return false;
			}
			if(this.selectDisplay != target)
			{
				return false;
			}
			this.startPoint = new Point(e.X, e.Y);
			// Without a held left button the box is only repainted to move the preview, and false
			// tells the caller not to stamp.
			if(!this.mouseDownFlag || e.Button != MouseButtons.Left)
			{
				((PictureBox)sender).Refresh();
				return false;
			}
			return true;
		}

		/// <summary>
		/// 作業マスクを書き換えた後、その画面と、同じマスクの同じスライスを表示している画面を更新
		/// </summary>
		private void refreshWorkingMask()
		{
			// Re-renders the edited display, then the other display if it links the same mask and
			// shows the same slice, then repaints both boxes.
			this.targetData.RefreshImage();
			DisplayTypes linkdisplay;
			if(this.pictureBox_A == this.targetPictureBox)
			{
				linkdisplay = DisplayTypes.B;
			}
			else
			{
				linkdisplay = DisplayTypes.A;
			}
			int linkDisp = (int)linkdisplay;
			if(this.analysis[linkDisp].LinkedNoMaskList(this.targetData.WorkingMask.Data.No) && this.analysis[linkDisp].SliceNo == this.targetData.SliceNo)
			{
				this.analysis[linkDisp].RefreshImage();
			}
			this.refreshImage();
		}

		/// <summary>
		/// Ends the stroke on a single left release and clears the target fields.
		/// </summary>
		private void OperationModeBrush_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!this.mouseDownFlag)
			{
				return;
			}
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			if(e.Clicks != 1)
			{
				return;
			}
			this.mouseDownFlag = false;
			this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
			this.targetData = null;
			this.targetPictureBox = null;		
		}

		/// <summary>
		/// Same cleanup as the brush release.
		/// </summary>
		private void OperationModeEraser_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!this.mouseDownFlag)
			{
				return;
			}
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			if(e.Clicks != 1)
			{
				return;
			}
			this.mouseDownFlag = false;
			this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
			this.targetData = null;
			this.targetPictureBox = null;		
		}

		/// <summary>
		/// Extraction tracing: the first left click opens a freehand outline, the next left click
		/// closes it and prepares the slice pickers, and a right click cancels. The target fields
		/// are kept for button_Start_Click.
		/// </summary>
		private void OperationModeExtract_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DisplayTypes target;
			if(this.pictureBox_A == sender)
			{
				target = DisplayTypes.A;
			}
			else if(this.pictureBox_B == sender)
			{
				target = DisplayTypes.B;
			}
			else
			{
				return;
			}
			int disp = (int)target;
			// 選択された面ではなかったら処理を終了
			if(this.selectDisplay != target)
			{
				return;
			}
			// 右ボタンで処理を中止
			if(e.Button == MouseButtons.Right)
			{
				if(this.mouseDownFlag)
				{
					this.trackPoints.Clear();
					this.mouseDownFlag = false;
					this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
					this.targetData = null;
					this.targetPictureBox = null;		
					this.refreshImage();
					this.enableControlState(true);
				}
			}
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			if(e.Clicks != 1)
			{
				return;
			}
			if(this.mouseDownFlag)
			{
				if(this.trackPoints.Count != 0)
				{
					// Appending the first point again closes the traced outline, so the extraction
					// receives a closed contour.
					this.trackPoints.Add(this.trackPoints[0]);
				}
				// スライス範囲の設定
				BaseData data = ((ImageDataPack)this.targetData.Image.Data).Image;
				// Minimum must be set before Maximum and Value so the assignments below fall
				// within the range.
				numericUpDown_Base.Minimum = 1;
				// The slice pickers run from 1 to D2ImageNumber - 2, so the first and last slice
				// can never be chosen as base, lower or upper slice. With 30 slices the allowed
				// range is 1..28.
				numericUpDown_Base.Maximum = data.ImageData.D2ImageNumber - 2;
				numericUpDown_Min.Minimum = 1;
				numericUpDown_Min.Maximum = data.ImageData.D2ImageNumber - 2;
				numericUpDown_Max.Minimum = 1;
				numericUpDown_Max.Maximum = data.ImageData.D2ImageNumber - 2;
				// データの値
				int baseslice = targetData.SliceNo;
				// The default range is the current slice plus or minus 5, clamped into the picker
				// range. With 30 slices and current slice 2, this gives base 2, lower 1 and upper
				// 7. The clamping must happen before the Value assignments below, because
				// NumericUpDown throws on a value outside Minimum..Maximum.
				int minslice = targetData.SliceNo - 5;
				int maxslice = targetData.SliceNo + 5;
				if(baseslice < 1)
				{
					baseslice = 1;
				}
				if(baseslice > data.ImageData.D2ImageNumber - 2)
				{
					baseslice = data.ImageData.D2ImageNumber - 2;
				}
				if(minslice < 1)
				{
					minslice = 1;
				}
				if(minslice > data.ImageData.D2ImageNumber - 2)
				{
					minslice = data.ImageData.D2ImageNumber - 2;
				}
				if(maxslice < 1)
				{
					maxslice = 1;
				}
				if(maxslice > data.ImageData.D2ImageNumber - 2)
				{
					maxslice = data.ImageData.D2ImageNumber - 2;
				}
				numericUpDown_Base.Value = baseslice;
				numericUpDown_Min.Value = minslice;
				numericUpDown_Max.Value = maxslice;
				// 処理
				this.mouseDownFlag = false;
				this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
				// 画像を再描画
				this.refreshImage();
				// 諸処理を可能にする
				this.enableControlState(true);
			}
			else
			{
				// Starting a trace needs an image and a working mask on the display, as in the
				// other drawing tools.
				this.targetPictureBox = (PictureBox)sender;
				this.targetData = this.analysis[disp];
				if(this.targetData.Image == null)
				{
					this.targetData = null;
					this.targetPictureBox = null;
					return;
				}
				if(this.targetData.WorkingMask == null)
				{
					MessageBox.Show("この画像にはマスクが設定されていません。\nマスクデータをリンクして下さい。", "マスクデータの未設定", MessageBoxButtons.OK, MessageBoxIcon.Information);
					this.targetData = null;
					this.targetPictureBox = null;
					return;
				}
				this.mouseDownFlag = true;
				this.targetPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
				this.trackPoints.Clear();
				this.trackPoints.Add(new Point(e.X, e.Y));
				// 画像更新
				this.refreshImage();
				// 諸処理をできなくする
				this.enableControlState(false);
			}
		}

		/// <summary>
		/// While an extraction trace is open, each move adds a freehand point.
		/// </summary>
		private void OperationModeExtract_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.mouseDownFlag)
			{
				DisplayTypes target;
				if(this.pictureBox_A == sender)
				{
					target = DisplayTypes.A;
				}
				else if(this.pictureBox_B == sender)
				{
					target = DisplayTypes.B;
				}
				else
				{
					return;
				}
				// 選択された面ではなかったら処理を終了
				if(this.selectDisplay != target)
				{
					return;
				}
				this.trackPoints.Add(new Point(e.X, e.Y));
				this.refreshImage();
			}
		}

		/// <summary>
		/// Release does nothing; the outline is closed by the next click.
		/// </summary>
		private void OperationModeExtract_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Handles every context menu item. The display is found from the menu's source control,
		/// then the item either toggles linked paging, exports a bitmap, clears links, or sets the
		/// brush shape or size.
		/// </summary>
		private void menuItem_Click(object sender, System.EventArgs e)
		{
			// sendecがどっちから命令が送られてきたかを示す
			MenuItem menu = (MenuItem)sender;
			// SourceControl is the picture box the menu was opened on, which tells which display
			// the command is for.
			PictureBox picturebox = (PictureBox)((ContextMenu)menu.GetContextMenu()).SourceControl;
			// どっちの画像から送られてきたかを判断する
			DisplayTypes displaytype;
			if(this.pictureBox_A == picturebox)
			{
				displaytype = DisplayTypes.A;
			}
			else if(this.pictureBox_B == picturebox)
			{
				displaytype = DisplayTypes.B;
			}
			else
			{
				return;
			}
			int index = (int)displaytype;
			// 両画面スライス送り
			if(this.menuItem_AllForwardSlice == menu)
			{
				// This toggles linked paging of both displays; the check mark mirrors the flag.
				this.allForwardFlag = !this.allForwardFlag;
				this.menuItem_AllForwardSlice.Checked = this.allForwardFlag;
			}
			else if(this.menuItem_SaveBitmap == menu)
			{
				// The dialog is created before the bitmap check, but it is only shown once the
				// render is done.
				SaveFileDialog saveFile = new SaveFileDialog();
				saveFile.Filter = "ビットマップ(*.bmp)|*.bmp";
				AnalysisData data = this.analysis[index];
				// The export is rendered at picture box size in 24-bit RGB, with the overlay text
				// when it is visible.
				Bitmap bitmap = new Bitmap(picturebox.Size.Width, picturebox.Size.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				Graphics graphics = Graphics.FromImage(bitmap);
				// When there is no bitmap, nothing is exported and no dialog opens.
				if(data.Bitmap == null)
				{
					return;
				}
				graphics.DrawImage(data.Bitmap, 0, 0, picturebox.Size.Width, picturebox.Size.Height);
				if(data.IsInformationVisible)
				{
					this.drawInformation(graphics, data);
				}
				DialogResult dialogresult = saveFile.ShowDialog();
				if(dialogresult == DialogResult.OK)
				{
					bitmap.Save(saveFile.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
				}
			}
			else if(this.menuItem_ClearLinkMask == menu)
			{
				// Clears every mask link on this display; the display controls are rebound, but
				// the mask list is not rebuilt here.
				this.analysis[index].ClearLinkMask();
				this.setDisplayControl();
			}
			else if(this.menuItem_Rectangle == menu || this.menuItem_Circle == menu)
			{
				// Shapes
				this.menuItem_Circle.Checked = false;
				this.menuItem_Rectangle.Checked = false;
				if(this.menuItem_Circle == menu)
				{
					this.brushShape = D2MaskData.RectangleTypes.Ellipse;
					this.menuItem_Circle.Checked = true;
				}
				else if(this.menuItem_Rectangle == menu)
				{
					this.brushShape = D2MaskData.RectangleTypes.Rectangle;
					this.menuItem_Rectangle.Checked = true;
				}
			}
			else if(this.menuItem_Small == menu || this.menuItem_Medium == menu || this.menuItem_Large == menu || this.menuItem_Minimum == menu)
			{
				// Sizes
				this.menuItem_Small.Checked = false;
				this.menuItem_Medium.Checked = false;
				this.menuItem_Large.Checked = false;
				this.menuItem_Minimum.Checked = false;
				if(this.menuItem_Small == menu)
				{
					this.brushSize = Sizes.Small;
					this.menuItem_Small.Checked = true;
				}
				else if(this.menuItem_Medium == menu)
				{
					this.brushSize = Sizes.Medium;
					this.menuItem_Medium.Checked = true;
				}
				else if(this.menuItem_Large == menu)
				{
					this.brushSize = Sizes.Large;
					this.menuItem_Large.Checked = true;
				}
				else if(this.menuItem_Minimum == menu)
				{
					this.brushSize = Sizes.Minimum;
					this.menuItem_Minimum.Checked = true;
				}
			}
			else
			{
				return;
			}
			// Repainting the source box shows the new brush preview or menu state at once.
			picturebox.Refresh();
		}



    }
}
