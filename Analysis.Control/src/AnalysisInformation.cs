/*
 * Keeps the images and masks used for analysis in two DataLists and two AnalysisData slots, which
 * refer to images and masks by their No. Adding an entry picks the lowest free No, and a mask also
 * gets the lowest free mask value from 1 to 5. Removing an entry first unlinks or clears every
 * AnalysisData slot that refers to the same No, and only then removes it from the list. A mask is
 * saved as a directory holding an XML .mask file and one .mdat file per slice, and it is loaded
 * back from the same layout. Per-pixel work on masks goes to AnalysisProcessing.dll as arrays of
 * per-slice pointers.
 */
using System;
using System.Text;
using Analysis.Library;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

namespace Analysis.Control
{
    /// <summary>
    /// 解析に使用する画像と領域の情報を記憶するクラス
    /// </summary>
    public partial class AnalysisInformation
    {
        /// <summary>
        /// The lookups scan 0..MaxImageValue-1 for image numbers, 0..MaxMaskValue-1 for mask
        /// numbers and 1..MaxMaskValue for mask values, so changing a limit changes which numbers
        /// can be handed out.
        /// </summary>
        public const int MaxImageValue = 3;
        public const int MaxMaskValue = 5;
        public const int MaxAnalysisDataValue = 2;

        /// <summary>領域データ保存用のヘッダ情報</summary>
        private const string xmlElementMask = "Mask"; // ＭａｓｋElement
        /// <summary>領域データ保存用の領域名保存情報</summary>
        private const string xmlLocalNameMaskName = "Name"; // Ｎａｍｅ
        /// <summary>領域データ保存用の領域値保存情報</summary>
        private const string xmlLocalNameMaskValue = "Value"; // Ｖａｌｕｅ
        /// <summary>領域データ保存用の領域サイズ保存情報</summary>
        private const string xmlElementMaskSize = "Size"; // Ｓｉｚｅ
        /// <summary>領域データ保存用の領域幅保存情報</summary>
        private const string xmlLocalNameMaskWidth = "Width"; // Ｗｉｄｔｈ
        /// <summary>領域データ保存用の領域高さ保存情報</summary>
        private const string xmlLocalNameMaskHeight = "Height"; // Ｈｅｉｇｈｔ
        /// <summary>領域データ保存用のスライス名保存情報</summary>
        private const string xmlElementSliceFileName = "FileName"; // ＦｉｌｅＮａｍｅ
        /// <summary>領域データ保存用のファイル分離締めタグ</summary>
        private const string xmlElementHeader = "Header"; // Ｈｅａｄｅｒ

        /// <summary>画像データへの参照クラス</summary>
        private DataList image;
        /// <summary>領域データへの参照クラス</summary>
        private DataList mask;
        /// <summary>
        /// One slot per MaxAnalysisDataValue, all filled in the constructor. RemoveAtImage and
        /// RemoveAtMask dereference every slot, so a slot set to null through the indexer makes
        /// them throw.
        /// </summary>
        private AnalysisData[] analysisData;

        /// <summary>
        /// Receives one pointer per slice, along with the shared slice width and height and the
        /// slice count.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("AnalysisProcessing.dll", EntryPoint = "E_SetEqualMaskValue", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern void E_SetEqualMaskValue(IntPtr[] maskdata, byte maskvalue, Int32 width, Int32 height, Int32 slicevalue);
        /// <summary>
        /// The first array holds one address per input mask, each pointing at that mask's array of
        /// slice pointers; number is how many inputs there are; the second array holds the output
        /// mask's own slice pointers.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("AnalysisProcessing.dll", EntryPoint = "E_MergeMaskVolume", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern void E_MergeMaskVolume(IntPtr[] volumemasklist, IntPtr[] volumemask, Byte maskvalue, Int32 number, Int32 width, Int32 height, Int32 slicevalue);

        //----------------------------------------------------------
        /// <summary>
        /// 解析情報の初期化を行うコンストラクタ
        /// </summary>
        // ----------------------------------------------------------
        public AnalysisInformation()
        {
            this.image = new DataList(MaxImageValue);
            this.mask = new DataList(MaxMaskValue);

            // Every slot is filled, so later code can call AnalysisData members without null
            // checks on the slot itself.
            this.analysisData = new AnalysisData[AnalysisInformation.MaxAnalysisDataValue];
            for (int i = 0; i < AnalysisInformation.MaxAnalysisDataValue; i++)
            {
                this.analysisData[i] = new AnalysisData();
            }
        }

        //----------------------------------------------------------
        /// <summary> AnalysisDataを取得・設定するためのプロパティ ( Read / Write )</summary>
        // ----------------------------------------------------------
        public AnalysisData this[int index]
        {
            // An index outside 0..MaxAnalysisDataValue-1 throws IndexOutOfRangeException from the
            // array.
            get { return analysisData[index]; }
            set { analysisData[index] = value; }
        }

        //------------------------------------------------------------
        /// <summary> 画像データを公開するプロパティ ( Read Only ) </summary>
        // ------------------------------------------------------------
        public DataList ImageData
        {
            get { return this.image; }
        }

        //------------------------------------------------------------
        /// <summary> 領域データを公開するプロパティ ( Read Only )</summary>
        // ------------------------------------------------------------
        public DataList MaskData
        {
            get { return this.mask; }
        }

        //------------------------------------------------------------
        /// <summary> 画像データを追加するメソッド </summary>
        /// <param name="basedata"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        // ------------------------------------------------------------
        public int AddImage(BaseData basedata, Parameter parameter)
        {
            // The number is chosen before the image is added, so the new image is not counted in
            // the scan. With all three numbers taken it is -1, and the image is still added with
            // No -1.
            int imageno = this.getSettableImageNo();
            ImageDataPack datapack = new ImageDataPack(basedata);
            datapack.No = imageno;

            DataInformation information = new DataInformation();
            information.Data = datapack;
            information.Name = "NewImage";
            information.Parameter = parameter;

            // The returned value is whatever DataList.Add returns for the new entry.
            return this.image.Add(information);
        }

        //------------------------------------------------------------
        /// <summary> 有効な画像データ番号の取得 </summary>
        /// <returns></returns>
        // ------------------------------------------------------------
        private int getSettableImageNo()
        {
            // Tries candidates 0, 1 and 2 in order and returns the first one that no stored image
            // uses as its No. For example, images numbered 0 and 2 give 1. When all three are
            // taken the result stays -1.
            int result = -1;
            for (int j = 0; j < AnalysisInformation.MaxImageValue; j++)
            {
                bool designated = false;
                for (int i = 0; i < this.image.Count; i++)
                {
                    ImageDataPack datapack = (ImageDataPack)this.image[i].Data;
                    if (datapack.No == j)
                    {
                        designated = true;
                        break;
                    }
                }

                if (!designated)
                {
                    result = j;
                    break;
                }
            }
            return result;
        }

        //------------------------------------------------------------
        /// <summary> 有効な領域データ番号の取得</summary>
        /// <returns></returns>
        // ------------------------------------------------------------
        private int getSettableMaskNo()
        {
            // Works the same way as getSettableImageNo over 0..4. For example, masks numbered 0, 1
            // and 3 give 2, and the result is -1 when all five are taken.
            int result = -1;
            for (int j = 0; j < AnalysisInformation.MaxMaskValue; j++)
            {
                bool designated = false;
                for (int i = 0; i < this.mask.Count; i++)
                {
                    MaskDataPack datapack = (MaskDataPack)this.mask[i].Data;
                    if (datapack.No == j)
                    {
                        designated = true;
                        break;
                    }
                }

                if (!designated)
                {
                    result = j;
                    break;
                }
            }
            return result;
        }

        //------------------------------------------------------------
        /// <summary> 画像データを削除するメソッド </summary>
        /// <param name="index"></param>
        // ------------------------------------------------------------
        public void RemoveAtImage(int index)
        {
            // Links are matched by No rather than by position, because positions in the list shift
            // after a removal. Every slot showing this image is cleared before the entry leaves
            // the list.
            ImageDataPack datapack = (ImageDataPack)this.image[index].Data;
            for (int i = 0; i < AnalysisInformation.MaxAnalysisDataValue; i++)
            {
                if (this.analysisData[i].Image != null)
                {
                    ImageDataPack linkdatapack = (ImageDataPack)this.analysisData[i].Image.Data;
                    if (linkdatapack.No == datapack.No)
                    {
                        this.analysisData[i].ClearImage();
                    }
                }
            }

            this.image.RemoveAt(index);
        }

        /// <summary>
        /// マスクデータを新たな領域データとして追加します。
        /// </summary>
        /// <param name="maskdata"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public int AddMask(D3MaskData maskdata, Parameter parameter)
        {
            // The No and the mask value are both chosen before the mask is added, so the scans
            // only see the masks that are already stored.
            int maskno = this.getSettableMaskNo();
            byte maskvalue = this.getSettableMaskValue();

            MaskDataPack datapack = new MaskDataPack(maskdata, maskvalue);
            datapack.No = maskno;

            DataInformation information = new DataInformation();
            information.Data = datapack;
            information.Name = "NewMask";

            // Runs the native value-setting routine on the mask's slices with the value chosen for
            // this mask, after the pack has been built around the same D3MaskData variable.
            this.setEqualMaskValueIntel(ref maskdata, maskvalue);

            information.Parameter = parameter;
            return this.mask.Add(information);
        }

        /// <summary>
        /// 接続領域を統合して新たなマスクを生成します。
        /// </summary>
        /// <param name="data"></param>
        public void MergeMask(AnalysisData data)
        {
            // A merge needs a linked image and at least one linked mask; otherwise no mask is
            // created.
            if ( data.Image == null )
            {
                return;
            }
            if ( data.LinkMaskList.Count == 0 )
            {
                return;
            }

            DataList linklist = data.LinkMaskList;
            ImageDataPack imagedata = (ImageDataPack)data.Image.Data;
            D3MaskData[] maskdata = new D3MaskData[linklist.Count];
            for (int i = 0; i < linklist.Count; i++)
            {
                maskdata[i] = ((MaskDataPack)linklist[i].Data).Mask;
            }

            // The output gets one blank slice per slice of the linked image, sized like the image,
            // so its slice count follows the image and not the input masks.
            D3MaskData volumemaskdata = new D3MaskData();
            for (int i = 0; i < imagedata.Image.ImageData.D2ImageNumber; i++)
            {
                volumemaskdata.Add(new D2MaskData(imagedata.Image.ImageData.ImageSize));
            }

            // The merge writes value 1; AddMask then runs setEqualMaskValueIntel with the first
            // free mask value for the new mask.
            this.setMergeMaskVolumeIntel(maskdata, ref volumemaskdata, 1);

            // The value that AddMask returns (the DataList.Add result) is used as the index for
            // flagging the new mask unsaved; a later successful SaveMask sets IsSaved back to
            // true.
            int maskno = this.AddMask(volumemaskdata, data.Image.Parameter);
            ((MaskDataPack)this.mask[maskno].Data).IsSaved = false;
        }

        /// <summary>
        /// For three input masks, masklist_p holds three addresses. Each address points at a pinned
        /// IntPtr array with that mask's slice pointers, and number is 3. Width, height and slice
        /// count are taken from the output mask, so the native side reads the inputs with those
        /// dimensions.
        /// </summary>
        private void setMergeMaskVolumeIntel(D3MaskData[] masklist, ref D3MaskData maskdata, Byte maskvalue)
        {
            IntPtr[] mask = maskdata.HeadPointer();
            IntPtr[] masklist_p = new IntPtr[masklist.Length];
            System.Runtime.InteropServices.GCHandle[] pins = new System.Runtime.InteropServices.GCHandle[masklist.Length];
            for (int i = 0; i < masklist.Length; i++)
            {
                D3MaskData data = masklist[i];
                IntPtr[] maskdata_p = data.HeadPointer();
                // Each input's pointer array is pinned, and so kept alive and in place, until the
                // native call has returned.
                pins[i] = System.Runtime.InteropServices.GCHandle.Alloc(maskdata_p, System.Runtime.InteropServices.GCHandleType.Pinned);
                masklist_p[i] = pins[i].AddrOfPinnedObject();
            }
            Size size = maskdata.MaskSize;
            int value = maskdata.D2MaskNumber;
            E_MergeMaskVolume(masklist_p, mask, maskvalue, masklist.Length, size.Width, size.Height, value);
            // The handles are freed only after the native call has returned, so the pointer arrays
            // stay in place for the whole merge.
            for (int i = 0; i < pins.Length; i++)
            {
                pins[i].Free();
            }
        }

        /// <summary>
        /// Tries values 1..MaxMaskValue in order and returns the first one no stored mask uses. For
        /// example, masks with values 1 and 3 give 2. When all five are in use the result stays 0.
        /// </summary>
        private byte getSettableMaskValue()
        {
            byte result = 0;
            for (byte i = 0; i < MaxMaskValue; i++)
            {
                bool flag = false;
                for (int j = 0; j < this.mask.Count; j++)
                {
                    MaskDataPack datapack = (MaskDataPack)this.mask[j].Data;
                    if (datapack.MaskValue == i + 1)
                    {
                        flag = true;
                    }
                }

                if (!flag)
                {
                    result = (byte)(i + 1);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Overwrites every nonzero byte of every slice with maskvalue and leaves zeros as they
        /// are. Bytes are addressed row by row: with a width of 256, row 2 and column 5 give index
        /// 2*256+5 = 517.
        /// </summary>
        private void setEqualMaskValue(ref D3MaskData maskdata, Byte maskvalue)
        {
            for (int i = 0; i < maskdata.D2MaskNumber; i++)
            {
                D2MaskData mask = maskdata[i];
                for (int j = 0; j < mask.MaskSize.Height; j++)
                {
                    for (int k = 0; k < mask.MaskSize.Width; k++)
                    {
                        int index = j * mask.MaskSize.Width + k;
                        if (mask[index] != 0)
                        {
                            mask[index] = maskvalue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// C++ DLL used
        /// </summary>
        /// <param name="maskdata"></param>
        /// <param name="maskvalue"></param>
        private void setEqualMaskValueIntel(ref D3MaskData maskdata, Byte maskvalue)
        {
            // Width and height come from the D3MaskData as a whole and are passed once, so every
            // slice is handled with the same dimensions.
            IntPtr[] mask = maskdata.HeadPointer();
            Size size = maskdata.MaskSize;
            int value = maskdata.D2MaskNumber;
            E_SetEqualMaskValue(mask, maskvalue, size.Width, size.Height, value);
        }

        //------------------------------------------------------------
        /// <summary> 領域データを追加するメソッド </summary>
        /// <param name="mask"></param>
        /// <returns></returns>
        // ------------------------------------------------------------
        public int AddMask(DataInformation mask)
        {
            // Adds the entry as it is, without choosing a No or a mask value; LoadMask relies on
            // loadMaskData having set both already.
            return this.mask.Add(mask);
        }

        //------------------------------------------------------------
        /// <summary> 領域情報をクリアするメソッド</summary>
        /// <param name="index"></param>
        // ------------------------------------------------------------
        public void RemoveAtMask(int index)
        {
            // The mask's No is read before removal; each slot that links it drops the link and
            // refreshes its image, and any slot whose working mask has that No cancels it.
            MaskDataPack maskdatapack = (MaskDataPack)this.mask[index].Data;
            int maskno = maskdatapack.No;
            for (int i = 0; i < AnalysisInformation.MaxAnalysisDataValue; i++)
            {
                if (this.analysisData[i].LinkedNoMaskList(maskno))
                {
                    this.analysisData[i].RemoveMaskNoLinkMaskList(maskno);
                    this.analysisData[i].RefreshImage();
                }
                if (this.analysisData[i].WorkingMask != null)
                {
                    if (this.analysisData[i].WorkingMask.Data.No == maskno)
                    {
                        this.analysisData[i].CancelCurrentWorkingMask();
                    }
                }
            }

            this.mask.RemoveAt(index);
        }

        //--------------------------------------------------------------
        /// <summary> 領域データをロードするメソッド</summary>
        /// <param name="maskfilename"></param>
        // --------------------------------------------------------------
        public void LoadMask(string maskfilename)
        {
            // Loading runs in two phases: the XML gives the name, slice count, size, header and
            // slice names, and then the slice files are read from the directory that holds the
            // .mask file.
            DataInformation maskdata;
            string directoryname;
            int maskvalue;
            Size masksize;

            this.loadMaskInformation(maskfilename, out maskdata, out masksize, out maskvalue); //取得情報にマスク情報を格納する。

            directoryname = System.IO.Path.GetDirectoryName(maskfilename);
            this.loadMaskData(directoryname, ref maskdata, masksize, maskvalue);//マスク情報にマスクデータを格納する。

            // A mask whose slices could not be read has no Data and is not added.
            if (maskdata.Data != null)
            {
                this.AddMask(maskdata);
            }
        }

        /// <summary>
        /// Reads the .mask XML that saveMaskInformation writes: the name, the slice count (the
        /// Value element), the size, the header and one slice file name per slice.
        /// </summary>
        private void loadMaskInformation(string maskfilename, out DataInformation maskdata, out Size masksize, out int maskvalue)
        {
            // Defaults apply to anything the file lacks: an empty size, 0 slices, and a fresh
            // Parameter with an empty header.
            maskdata = new DataInformation();
            masksize = Size.Empty;
            maskvalue = 0;
            Parameter parameter = new Parameter();
            parameter.Header = new HeaderInformation();
            maskdata.Parameter = parameter;

            // Every element is visited in document order; ReadString returns the element's text
            // content.
            XmlTextReader reader = new XmlTextReader(maskfilename);
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    string name = reader.LocalName;
                    if (name.Equals(AnalysisInformation.xmlLocalNameMaskName))
                    {
                        maskdata.Name = reader.ReadString();
                    }
                    else if (name.Equals(AnalysisInformation.xmlLocalNameMaskValue))
                    {
                        // Text that is not numeric makes Convert.ToInt32 throw FormatException;
                        // the finally block still closes the reader.
                        maskvalue = Convert.ToInt32(reader.ReadString());
                    }
                    else if (name.Equals(AnalysisInformation.xmlLocalNameMaskWidth))
                    {
                        masksize.Width = Convert.ToInt32(reader.ReadString());
                    }
                    else if (name.Equals(AnalysisInformation.xmlLocalNameMaskHeight))
                    {
                        masksize.Height = Convert.ToInt32(reader.ReadString());
                    }
                    else if (name.Equals(typeof(HeaderInformation).Name))
                    {
                        parameter.Header.ReadXML(reader);
                    }
                    else if (name.StartsWith(AnalysisInformation.xmlElementSliceFileName) && name.Length > AnalysisInformation.xmlElementSliceFileName.Length)
                    {
                        // This matches FileName000, FileName001 and so on, but not the enclosing
                        // FileName element, whose name is not longer than the prefix. Names are
                        // added to the parameter in document order, and loadMaskData and
                        // saveMaskData index them in that order.
                        parameter.Add(new DataParameter(reader.ReadString()));
                    }
                }
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Slice i is read from directory\name.mdat, where name is the i-th slice name. For
        /// example, directory C:\m and name s000 give C:\m\s000.mdat. The parameter must hold at
        /// least maskvalue names.
        /// </summary>
        private void loadMaskData(String directoryname, ref DataInformation maskdata, Size masksize, Int32 maskvalue)
        {
            D3MaskData masklist = new D3MaskData();
            Parameter parameter = maskdata.Parameter;

            HeaderInformation header = parameter.Header;

            for (int i = 0; i < maskvalue; i++)
            {
                string filename = (directoryname + "\\");
                filename += ((DataParameter)parameter[i]).FileName + ".mdat";
                MaskDataFile file = new MaskDataFile(filename);
                bool read = file.Read();
                if (!read)
                {
                    MessageBox.Show("指定したマスクは読み込むことができません。", "マスクデータファイル読込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // When a slice fails to read, the method returns without setting Data, and
                    // LoadMask then adds nothing.
                    return;
                }

                masklist.Add(file.Data);
            }

            // The mask value and No are computed from the masks already stored, before LoadMask
            // adds this one, so they do not collide with existing masks.
            byte maskvalue_ = this.getSettableMaskValue();
            this.setEqualMaskValueIntel(ref masklist, maskvalue_);
            int maskno = this.getSettableMaskNo();
            MaskDataPack datapack = new MaskDataPack(masklist, maskvalue_);
            datapack.No = maskno;
            maskdata.Data = datapack;
        }

        //------------------------------------------------------------
        /// <summary> 複数枚のマスクデータを軸方向に積み上げて、マスクファイルを作る</summary>
        /// <param name="directorypath"></param>
        // ------------------------------------------------------------
        public void SaveMaskNonCheck(string directorypath, int maskno)
        {
            // The last part of directorypath names both the directory and the .mask file:
            // C:\data\Liver gives C:\data\Liver\Liver.mask plus one .mdat per slice. If that
            // directory already exists the method returns without writing anything or showing a
            // message. It never sets IsSaved.
            string path = directorypath;

            // GetDirectories returns full sibling paths and throws DirectoryNotFoundException when
            // the parent does not exist.
            string[] directory = System.IO.Directory.GetDirectories(System.IO.Path.GetDirectoryName(directorypath));
            if (directory.Length > 0)
            {
                for (int i = 0; i < directory.Length; i++)
                {
                    string d = directory[i];
                    if (d.Equals(path))
                    {
                        return;
                    }
                }
            }

            System.IO.Directory.CreateDirectory(path);
            DataInformation maskdata = this.mask[maskno];
            bool success = this.saveMaskInformation((path + "\\" + System.IO.Path.GetFileNameWithoutExtension(directorypath) + ".mask"), maskdata);
            if (success)
            {
                this.saveMaskData(path, maskdata);
            }
        }

        /// <summary>
        /// Uses the same layout as SaveMaskNonCheck, but it compares each sibling against the full
        /// path, so a relative directorypath still matches an existing directory, and it tells the
        /// user when the name is taken.
        /// </summary>
        public void SaveMask(string directorypath, int maskno)
        {
            string path = directorypath;
            string[] directory = System.IO.Directory.GetDirectories(System.IO.Path.GetDirectoryName(directorypath));
            if (directory.Length > 0)
            {
                for (int i = 0; i < directory.Length; i++)
                {
                    string d = directory[i];
                    if (d.Equals(System.IO.Path.GetFullPath(path)))
                    {
                        System.Windows.Forms.MessageBox.Show("既存のディレクトリに同じ名前のディレクトリ名があり、\n保存できません。", "既存のディレクトリ名と一致", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
            }

            // The directory is created before any file is written, so a failed write leaves the
            // directory and whatever was written behind.
            System.IO.Directory.CreateDirectory(path);
            DataInformation maskdata = this.mask[maskno];
            bool success = this.saveMaskInformation((path + "\\" + System.IO.Path.GetFileNameWithoutExtension(directorypath) + ".mask"), maskdata);
            // Because of the &&, slice files are written only after the XML succeeds, and IsSaved
            // becomes true only when both steps succeed.
            if (success && this.saveMaskData(path, maskdata))
            {
                ((MaskDataPack)maskdata.Data).IsSaved = true;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("マスクデータを書き込めず、保存できませんでした。", "マスクデータの保存失敗", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Writes a Mask root that holds a comment, Name, Value (the slice count), Size with Width
        /// and Height, the header's own XML, and a FileName element containing numbered slice-name
        /// elements. The file is encoded with Encoding.Unicode.
        /// </summary>
        private bool saveMaskInformation(string filename, DataInformation maskdata)
        {
            XmlTextWriter writer = null;
            bool result = false;

            MaskDataPack datapack = (MaskDataPack)maskdata.Data;
            D3MaskData mask = datapack.Mask;
            Parameter parameter = maskdata.Parameter;

            HeaderInformation header = parameter.Header;

            try
            {
                writer = new XmlTextWriter(filename, System.Text.Encoding.Unicode);//Unicode

                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument(true);
                writer.WriteStartElement(AnalysisInformation.xmlElementMask);
                writer.WriteComment("《 " + maskdata.Name + " マスクファイル 》");
                writer.WriteElementString(AnalysisInformation.xmlLocalNameMaskName, maskdata.Name);
                writer.WriteElementString(AnalysisInformation.xmlLocalNameMaskValue, mask.D2MaskNumber.ToString());

                // サイズの記述
                writer.WriteStartElement(AnalysisInformation.xmlElementMaskSize);
                writer.WriteElementString(AnalysisInformation.xmlLocalNameMaskWidth, mask.MaskSize.Width.ToString());
                writer.WriteElementString(AnalysisInformation.xmlLocalNameMaskHeight, mask.MaskSize.Height.ToString());
                writer.WriteEndElement();

                // ヘッダ情報の記述
                header.WriteXML(writer);

                // parameter の記述
                writer.WriteStartElement(AnalysisInformation.xmlElementSliceFileName);
                for (int i = 0; i < parameter.Count; i++)
                {
                    // PadLeft only pads, so i = 7 gives FileName007 and i = 1000 gives
                    // FileName1000; loadMaskInformation accepts any name longer than the prefix.
                    string elementno = AnalysisInformation.xmlElementSliceFileName + i.ToString().PadLeft(3, '0');      // パラメータのリストを3桁に整形して文字列にする
                    string slicename = ((DataParameter)parameter[i]).FileName;
                    writer.WriteElementString(elementno, slicename);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                // result becomes true only when every write succeeded, and goes back to false if
                // the flush on closing fails; on false no slice files are written.
                result = true;
            }
            catch (Exception)
            {
                
            }
            finally
            {
                // Closing flushes what is left, which fails on a full disk; that is a failed write.
                try
                {
                    if (writer != null)
                    {
                        writer.Close();
                    }
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Slice i is written to directory\name.mdat using the i-th slice name, so the parameter
        /// needs at least as many names as the mask has slices. A failed slice does not stop the
        /// loop; the method returns false if any slice failed.
        /// </summary>
        private bool saveMaskData(string directoryname, DataInformation maskdata)
        {
            bool result = true;
            D3MaskData mask;
            Parameter parameter;

            MaskDataPack datapack = (MaskDataPack)maskdata.Data;
            mask = datapack.Mask;
            parameter = maskdata.Parameter;
            HeaderInformation header = parameter.Header;

            for (int i = 0; i < mask.D2MaskNumber; i++)
            {
                string filename = (directoryname + "\\");
                filename += ((DataParameter)parameter[i]).FileName + ".mdat";
                MaskDataFile file = new MaskDataFile(filename);
                file.Data = mask[i];
                if (!file.Write())
                {
                    result = false;
                }
            }
            return result;
        }

        //------------------------------------------------------------
        /// <summary> データリストからマスクデータを取得するメソッド</summary>
        /// <param name="maskno"></param>
        /// <returns></returns>
        // ------------------------------------------------------------
        protected DataInformation GetMaskDataInformation(int maskno)
        {
            // The lookup goes by No, not by position, and returns the first match, or null when no
            // stored mask has that No.
            for (int i = 0; i < this.mask.Count; i++)
            {
                if (this.mask[i].Data.No == maskno)
                {
                    return this.mask[i];
                }
            }
            return null;
        }

    }
}
