/*
 * Shows a checkable list of DICOM entries, with a bar above it showing the folder of the first
 * entry's file. The column headers are built once, in either constructor. The rows and the address
 * are rebuilt from the current DICOMInformationList each time setControl runs. Row positions in
 * the ListView match positions in that list, and GetCheckedDICOMInformationList relies on this to
 * map checked rows back to entries. A click or double-click on the list works out whether every
 * row is checked and passes the result to the single callback set through ChangeCheckBox.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Analysis.Library {
	// check = all 状態で、リストの項目を１つでもクリックするとイベントが発生する。
	// none = check状態で、リストのチェックをする項目を１つでもクリックするとイベントが発生する。
	public class DICOMInformationListControl : System.Windows.Forms.UserControl {

		private System.Windows.Forms.ListView listView_DICOMInformationList;
		private System.Windows.Forms.Panel panel_Address;
		private System.Windows.Forms.Label label_AddressTitle;
		private System.Windows.Forms.Label label_Address;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		/// <summary>
		/// Source of the rows, read by position. Each row index in the ListView refers to the same
		/// index here, as long as the rows were rebuilt after the last assignment.
		/// </summary>
		private DICOMInformationList dicomInformationList;
		private System.String addressString;
		private System.String[] columnStrings;
		/// <summary>
		/// One string array per entry, in list order, taken from DICOMInformation.ToStrings and
		/// used as the cells of one ListView row.
		/// </summary>
		private System.String[][] dicomStrings;
		public delegate void ChangeListCheckBoxEventHandler(ListCheckBoxKindEventArgs e);
		private ChangeListCheckBoxEventHandler changeCheckBox;
		private System.ComponentModel.Container components = null;

		public enum ListCheckBoxKindEventArgs {
			AllChecked,
			None
		}

		public DICOMInformationListControl() {
			// この呼び出しはデザイナで必要です。
			InitializeComponent();

			dicomInformationList = new DICOMInformationList();

			initializeControl();
			setControl();
		}

		public DICOMInformationListControl(DICOMInformationList dicominformationlist) {
			// この呼び出しはデザイナで必要です。
			InitializeComponent();

			dicomInformationList = dicominformationlist;

			initializeControl();
			setControl();
		}

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.listView_DICOMInformationList = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.panel_Address = new System.Windows.Forms.Panel();
			this.label_Address = new System.Windows.Forms.Label();
			this.label_AddressTitle = new System.Windows.Forms.Label();
			this.panel_Address.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView_DICOMInformationList
			// 
			this.listView_DICOMInformationList.BackColor = System.Drawing.SystemColors.Window;
			this.listView_DICOMInformationList.CheckBoxes = true;
			this.listView_DICOMInformationList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																											 this.columnHeader1});
			this.listView_DICOMInformationList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView_DICOMInformationList.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.listView_DICOMInformationList.ForeColor = System.Drawing.SystemColors.WindowText;
			this.listView_DICOMInformationList.FullRowSelect = true;
			this.listView_DICOMInformationList.GridLines = true;
			this.listView_DICOMInformationList.Location = new System.Drawing.Point(0, 24);
			this.listView_DICOMInformationList.Name = "listView_DICOMInformationList";
			this.listView_DICOMInformationList.Size = new System.Drawing.Size(880, 488);
			this.listView_DICOMInformationList.TabIndex = 1;
			this.listView_DICOMInformationList.View = System.Windows.Forms.View.Details;
			this.listView_DICOMInformationList.Click += new System.EventHandler(this.listView_DICOMInformationList_Click);
			this.listView_DICOMInformationList.DoubleClick += new System.EventHandler(this.listView_DICOMInformationList_DoubleClick);
			// 
			// panel_Address
			// 
			this.panel_Address.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel_Address.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.label_Address,
																						this.label_AddressTitle});
			this.panel_Address.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_Address.Location = new System.Drawing.Point(0, 0);
			this.panel_Address.Name = "panel_Address";
			this.panel_Address.Size = new System.Drawing.Size(880, 24);
			this.panel_Address.TabIndex = 2;
			// 
			// label_Address
			// 
			this.label_Address.BackColor = System.Drawing.SystemColors.Window;
			this.label_Address.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_Address.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label_Address.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_Address.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_Address.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label_Address.Location = new System.Drawing.Point(100, 0);
			this.label_Address.Name = "label_Address";
			this.label_Address.Size = new System.Drawing.Size(776, 20);
			this.label_Address.TabIndex = 1;
			this.label_Address.Text = "C:data\\user";
			this.label_Address.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label_AddressTitle
			// 
			this.label_AddressTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_AddressTitle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_AddressTitle.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.label_AddressTitle.Location = new System.Drawing.Point(0, 0);
			this.label_AddressTitle.Name = "label_AddressTitle";
			this.label_AddressTitle.Size = new System.Drawing.Size(100, 20);
			this.label_AddressTitle.TabIndex = 0;
			this.label_AddressTitle.Text = "アドレス";
			this.label_AddressTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// DICOMInformationListControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.listView_DICOMInformationList,
																		  this.panel_Address});
			this.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.Name = "DICOMInformationListControl";
			this.Size = new System.Drawing.Size(880, 512);
			this.panel_Address.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Replaces any earlier handler rather than adding to it, so only one listener is kept.
		/// Assigning null stops the notifications.
		/// </summary>
		public ChangeListCheckBoxEventHandler ChangeCheckBox {
			set {
				this.changeCheckBox = value;
			}
		}

		public DICOMInformationList DICOMDataList {
			get {
				return this.dicomInformationList;
			}
			// The field is stored first, then the rows are rebuilt on the control's own thread.
			// When the caller is on another thread, Invoke blocks until setControl has finished
			// there.
			set {
				this.dicomInformationList = value;

				// 他のスレッドから呼び出されている場合
				if( this.InvokeRequired ) {
					this.Invoke( new MethodInvoker( this.setControl ) );
				} else {
					this.setControl();
				}

			}
		}

		/// <summary>
		/// Builds the header text: "File Name", then the English patient titles, then the English
		/// tomography titles. For example, 3 patient titles and 4 tomography titles give 1+3+4 = 8
		/// columns.
		/// </summary>
		private String[] ToStrings() {
			String[] strings1 = PatientInformationControl.ToStrings(PatientInformationControl.TitleLanguages.English);
			String[] strings2 = TomographyInformationControl.ToStrings(TomographyInformationControl.TitleLanguages.English);

			String[] strings = new String[1 + strings1.Length + strings2.Length];
			int index = 0;

			strings[index++] = ("File Name");

			for (int i = 0; i < strings1.Length; i++) {
				strings[index++] = (strings1[i]);
			}

			for (int j = 0; j < strings2.Length; j++) {
				strings[index++] = (strings2[j]);
			}

			return strings;
		}

		/// <summary>
		/// Called only from the constructors, so later assignments to DICOMDataList refresh the
		/// rows but leave the columns unchanged.
		/// </summary>
		private void initializeControl() {
			setColumnStrings();
			columnRefresh();
		}

		private void setControl() {
			this.SuspendLayout();

			dicomInformationListRefresh();

			this.ResumeLayout(false);
			this.Refresh();
			this.listView_DICOMInformationList.Select();
		}

		/// <summary>
		/// setDicomStrings must run before listRefresh, because listRefresh reads the dicomStrings
		/// array that it fills.
		/// </summary>
		private void dicomInformationListRefresh() {
			setDicomStrings();
			setAddressString();
			addressRefresh();
			listRefresh();
		}

		private void addressRefresh() {
			label_Address.Text = addressString;
		}

		private void columnRefresh() {
			// リストのカラムをすべてクリア
			listView_DICOMInformationList.Columns.Clear();

			// カラム数分のカラムを作成
			int count = columnStrings.Length;
			for (int index = 0; index < count; index++) {
				// A width of -2 makes the ListView size each column to fit its header text.
				listView_DICOMInformationList.Columns.Add(columnStrings[index], -2, System.Windows.Forms.HorizontalAlignment.Left);
			}
			// The last column gets a fixed width of 100. columnStrings always contains at least
			// "File Name", so the index is never negative.
			listView_DICOMInformationList.Columns[columnStrings.Length - 1].Width = 100;
		}

		private void listRefresh() {
			// リストをすべてクリア
			listView_DICOMInformationList.Items.Clear();

			for (int rowIndex = 0; rowIndex < dicomStrings.Length; rowIndex++) {
				ListViewItem item = new ListViewItem(dicomStrings[rowIndex]);
				listView_DICOMInformationList.Items.Add(item);
			}
		}

		private void setColumnStrings() {
			this.columnStrings = ToStrings();
		}
		private void setDicomStrings() {
			// An empty source list gives an empty array, so listRefresh just clears the rows.
			dicomStrings = new String[dicomInformationList.Count][];
			for (int rowIndex = 0; rowIndex < dicomInformationList.Count; rowIndex++) {
				DICOMInformation dicomInformation = (DICOMInformation)dicomInformationList[rowIndex];
				dicomStrings[rowIndex] = dicomInformation.ToStrings();
			}
		}

		/// <summary>
		/// Only the first entry is used, on the view that all entries share one folder. An empty
		/// list shows an empty address.
		/// </summary>
		private void setAddressString() {
			// DICOMが指定されていない場合
			if (dicomInformationList.Count == 0) {
				addressString = "";
				return;
			}

			DICOMInformation dicomInformation = (DICOMInformation)dicomInformationList[0];
			addressString = Path.GetDirectoryName(dicomInformation.FileName);
		}

		/// <summary>
		/// Builds a new list holding only the checked entries, in ascending row order. The entries
		/// are taken from dicomInformationList by the checked row indices.
		/// </summary>
		public DICOMInformationList GetCheckedDICOMInformationList() {
			DICOMInformationList destList = new DICOMInformationList();

			ListView.CheckedIndexCollection checkedIndices = listView_DICOMInformationList.CheckedIndices;
			for (int indexIndex = 0; indexIndex < checkedIndices.Count; indexIndex++) {
				int checkedIndex = checkedIndices[indexIndex];
				destList.Add(dicomInformationList[checkedIndex]);
			}

			return destList;
		}

		public void ListAllCheck() {
			{
				int itemCount = listView_DICOMInformationList.Items.Count;
				for (int indexIndex = 0; indexIndex < itemCount; indexIndex++) {
					listView_DICOMInformationList.Items[indexIndex].Checked = true;
				}
			}
			this.listView_DICOMInformationList.Refresh();
		}

		/// <summary>
		/// Reports AllChecked only when the checked count equals the row count, which includes an
		/// empty list (0 == 0). A partial selection also reports None.
		/// </summary>
		private ListCheckBoxKindEventArgs getListCheckBoxKind() {
			ListView.CheckedIndexCollection checkedIndices;

			// アイテム数
			int itemCount = listView_DICOMInformationList.Items.Count;

			// チェックされたアイテム数
			checkedIndices = listView_DICOMInformationList.CheckedIndices;
			int checkedItemCount = checkedIndices.Count;

			// allである場合
			if (itemCount == checkedItemCount) {
				return ListCheckBoxKindEventArgs.AllChecked;
			}

			return ListCheckBoxKindEventArgs.None;
		}

		private void listView_DICOMInformationList_Click(object sender, System.EventArgs e) {
			ListCheckBoxKindEventArgs e2 = getListCheckBoxKind();

			// デリゲートを実行する
			if (changeCheckBox != null) {
				changeCheckBox(e2);
			}
		}

		/// <summary>
		/// Handled the same way as a single click, so the listener hears about both.
		/// </summary>
		private void listView_DICOMInformationList_DoubleClick(object sender, System.EventArgs e) {
			ListCheckBoxKindEventArgs e2 = getListCheckBoxKind();

			// デリゲートを実行する
			if (changeCheckBox != null) {
				changeCheckBox(e2);
			}
		}
	}
}
