/*
 * Holds a two-dimensional mask as a row-major byte array, one value per pixel, where non-zero
 * counts as masked. Regions are added by drawing rectangles, ellipses or polygons in white onto a
 * black 24-bit bitmap of the mask's size and passing that bitmap, the mask value and this array to
 * a native routine; other masks can be merged in, copied over or subtracted. The array can be
 * pinned to give native code a fixed address, and the mask can be written to and read from XML.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Collections;

namespace Analysis.Library
{
	/// <summary>
	/// 二次元マスクデータといった一次元配列のアンマネージ管理の配列を参照します。マスクに必要なメソッドをたくさん用意しました。
	/// XMLセーブには対応していますが、XMLロードには対応していません。
	/// </summary>
	[Serializable()]
    public class D2MaskData : ICloneable, IXML_IO
    {
        private const string XMLElement_MaskData = "MaskData";
        private const string XMLElement_MaskSize = "MaskSize";
        /// <summary>
        /// Element names used by WriteXML; XMLLocalName_Unit separates row and column in each value
        /// element's name and is also what ReadXML looks for.
        /// </summary>
        private const string XMLLocalName_Unit = "_";

        /// <summary>
        /// マスク配列が入っています
        /// </summary>
		private byte[] data;
        /// <summary>
        /// マスクのサイズです。
        /// </summary>
		private Size size;
        /// <summary>
        /// HeadPointer が返すアドレスのため、マスク配列を固定しておくハンドルです。
        /// </summary>
        private GCHandle pin;

		/// <summary>
		/// Native converter used by Add(Bitmap, Color, byte): it gets the locked bitmap's first
		/// scan line, the ARGB color to look for, this mask's array, the value to set, the bitmap's
		/// width and height and its bytes per pixel.
		/// </summary>
		[DllImport("AnalysisProcessing.dll", EntryPoint = "E_PixelDataToMaskData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		private static extern void toMaskData(IntPtr pixeldata, int color, byte[] maskdata, byte maskvalue, int width, int height, int depth);

        /// <summary>
        /// D2MaskDataクラスのコンストラクタです。初期化するマスクサイズを指定してください。
        /// </summary>
        /// <param name="masksize">初期化するマスクサイズを指定してください。</param>
        public D2MaskData(System.Drawing.Size masksize)
        {
            this.size = masksize;
            data = new byte[size.Width * size.Height];
            this.Clear();
        }
        /// <summary>
        /// D2MaskDataクラスのコンストラクタです。初期化するマスクデータと、設定するマスクサイズを指定してください。
        /// </summary>
        /// <param name="maskdata">初期化するマスクデータを入れてください。</param>
        /// <param name="masksize">初期化するマスクサイズを指定してください。</param>
        public D2MaskData(byte[] maskdata, System.Drawing.Size masksize)
        {
            int maskSize = masksize.Width * masksize.Height;
            // A mismatched length throws before any field is set; a matching array is kept as is,
            // so later changes through either reference show in both.
            if (maskSize != maskdata.Length)
            {
                throw new Exception("マスクデータとマスクサイズが一致しません。");
            }
            this.size = masksize;
            this.data = maskdata;
        }

        /// <summary>
        /// 指定したインデックスのマスク値を参照します。
        /// </summary>
        /// <param name="index">マスク値を参照するインデックスを指定します。</param>
        /// <returns>指定したインデックスのマスク値を返します。</returns>
        public byte this[int index]
        {
            // Flat row-major index, y * Width + x; an index outside the array throws from the
            // array access.
            get { return data[index]; }
            set { data[index] = value; }
        }

        /// <summary>
        /// マスクサイズを取得します。
        /// </summary>
        public System.Drawing.Size MaskSize
        {
            get { return size; }
        }
        /// <summary>
        /// マスクデータを取得します。
        /// </summary>
        public byte[] Data
        {
            get { return data; }
        }

        /// <summary>
        /// マスクデータの中で0以外の値を取るインデックス数を返します。
        /// </summary>
        public virtual int Count
        {
            // Recounts on each call with a full pass over the array, so its cost grows with Width
            // * Height.
            get
            {
                int count = 0;
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] != 0)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// マスク配列の先頭ポインタを取得する。
        /// </summary>
        public System.IntPtr HeadPointer
        {
            get { return this.getHeadPointer(); }
        }

        /// <summary>
        /// マスク配列の先頭ポインタを取得する。
        /// </summary>
        /// <returns>マスク配列の先頭ポインタが返ります。</returns>
        private System.IntPtr getHeadPointer()
        {
            // The array is pinned on first use and stays pinned until this mask is collected, so
            // the address that native code receives stays valid.
            if (!this.pin.IsAllocated)
            {
                this.pin = GCHandle.Alloc(data, GCHandleType.Pinned);
            }
            System.IntPtr ptr = this.pin.AddrOfPinnedObject();
            return ptr;
        }

        ~D2MaskData()
        {
            if (this.pin.IsAllocated)
            {
                this.pin.Free();
            }
        }

        /// <summary>
        /// ミラーリバースされたマスクデータを正規化します。（個人的な技術）
        /// </summary>
        public void SortMirrorReversedMask()
        {
            // Reverses each row in place: for width 5, width2 is 2, so columns 0 and 4 and then 1
            // and 3 swap while the middle column stays. Running it twice restores the mask.
            int width2 = this.size.Width / 2;
            int pixel;
            byte tmp;
            for (int i = 0; i < this.size.Height; i++)
            {
                pixel = i * this.size.Width;
                for (int j = 0; j < width2; j++)
                {
                    tmp = this.data[pixel + j];
                    this.data[pixel + j] = this.data[pixel + (this.size.Width - (j + 1))];
                    this.data[pixel + (this.size.Width - (j + 1))] = tmp;
                }
            }
            return;
        }

        /// <summary>
        /// マスクデータを初期化します。全てのマスクデータを0にします。
        /// </summary>
        public void Clear()
        {
            // Zeroes in place rather than allocating, so a pointer already handed out by
            // HeadPointer keeps pointing at this mask.
            for (int i = 0; i < (this.size.Width * this.size.Height); i++)
            {
                this.data[i] = 0;
            }
            return;
        }

        /// <summary>
        /// マスクデータを初期化します。全てのマスクデータを指定したマスク値に初期化します。
        /// </summary>
        /// <param name="setmaskValue">初期化するマスク値を指定してください。</param>
        public void Clear(byte setmaskValue)
        {
            for (int i = 0; i < (size.Width * size.Height); i++)
            {
                this.data[i] = setmaskValue;
            }
            return;
        }

        /// <summary>
        /// ビットマップデータを読み込んで、マスクデータに追加します。ビットマップのピクセルフォーマットは24BITでないと変換できません。
        /// </summary>
        /// <param name="maskbmp">マスクデータに追加するビットマップを指定してください。</param>
        /// <param name="setmaskcolor">マスクに認識させる色を指定してください。</param>
        /// <param name="setmaskValue">増設するマスク値を指定してください。</param>
        public virtual void Add(Bitmap maskbmp, Color setmaskcolor, byte setmaskValue)
        {
            // Only 24-bit RGB bitmaps are accepted, matching the depth of 3 passed to the native
            // routine.
            if (maskbmp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
            {
                throw new Exception("このビットマップは24bitビットマップではありません。");
            }
            // Locked read-only in the bitmap's own format so that Scan0 points at the 24-bit rows
            // the native routine reads; the lock is released after the call.
            BitmapData bmpdata = maskbmp.LockBits(new System.Drawing.Rectangle(0, 0, maskbmp.Width, maskbmp.Height), ImageLockMode.ReadOnly, maskbmp.PixelFormat);
            IntPtr ptr = bmpdata.Scan0;
            toMaskData(ptr, setmaskcolor.ToArgb(), this.data, setmaskValue, maskbmp.Width, maskbmp.Height, 3);
            maskbmp.UnlockBits(bmpdata);
            return;
        }

        public enum RectangleTypes
        {
            Rectangle,
            Ellipse
        }

        /// <summary>
        /// 指定した四角をマスクに増設する。引数で、どのマスクを増設するか、どのタイプ（円、四角）で増設するか決定してください。
        /// </summary>
        /// <param name="maskrectangle">增設する四角を指定してください。</param>
        /// <param name="maskvalue">増設するマスクを指定してください。</param>
        /// <param name="rectangletype">矩形パターン（円、四角）を指定します。</param>
        public virtual void Add(System.Drawing.Rectangle maskrectangle, byte maskvalue, RectangleTypes rectangletype)
        {
            Bitmap bmp;
            Graphics g;
            Brush brush;
            // White is the marker color: the shape is drawn in white on an all-black bitmap of the
            // mask's size, and only that color is then passed on as the one to turn into
            // maskvalue.
            Color color = System.Drawing.Color.FromArgb(255, 255, 255);
            brush = new SolidBrush(color);
            Pen pen = new Pen(color, 1.0f);
            bmp = new Bitmap(this.size.Width, this.size.Height, PixelFormat.Format24bppRgb);
            g = System.Drawing.Graphics.FromImage(bmp);
            g.FillRectangle(Brushes.Black, 0, 0, size.Width, size.Height);
            // The 1-pixel outline is drawn before the fill so that border pixels, which a fill
            // alone can leave out, belong to the shape too. A type not listed leaves the bitmap
            // all black.
            switch (rectangletype)
            {
                case RectangleTypes.Ellipse:
                    g.DrawEllipse(pen, maskrectangle);
                    g.FillEllipse(brush, maskrectangle);
                    break;
                case RectangleTypes.Rectangle:
                    g.DrawRectangle(pen, maskrectangle);
                    g.FillRectangle(brush, maskrectangle);
                    break;
            }
            // Goes through the virtual Add(Bitmap, Color, byte), so a subclass override of that
            // method also sees shapes added here.
            this.Add(bmp, color, maskvalue);
            brush.Dispose();
            pen.Dispose();
            return;
        }

        /// <summary>四角をマスクに増設する。</summary>
        public virtual void Add(System.Drawing.Rectangle[] maskrectangles, byte maskvalue, RectangleTypes rectangletype)
        {
            Bitmap bmp;
            Graphics g;
            Pen pen;
            Brush brush;
            Color color = System.Drawing.Color.FromArgb(255, 255, 255);
            brush = new SolidBrush(color);
            pen = new Pen(color, 1.0f);
            bmp = new Bitmap(this.size.Width, this.size.Height, PixelFormat.Format24bppRgb);
            g = System.Drawing.Graphics.FromImage(bmp);
            g.FillRectangle(Brushes.Black, 0, 0, size.Width, size.Height);
            // All shapes go onto the same bitmap and are converted in one call, so overlapping
            // shapes set the same value once; an empty array leaves the bitmap all black.
            for (int i = 0; i < maskrectangles.Length; i++)
            {
                switch (rectangletype)
                {
                    case RectangleTypes.Ellipse:
                        g.DrawEllipse(pen, maskrectangles[i]);
                        g.FillEllipse(brush, maskrectangles[i]);
                        break;
                    case RectangleTypes.Rectangle:
                        g.DrawRectangle(pen, maskrectangles[i]);
                        g.FillRectangle(brush, maskrectangles[i]);
                        break;
                }
            }
            this.Add(bmp, color, maskvalue);
            brush.Dispose();
            pen.Dispose();
            return;
        }

        /// <summary>
        /// 指定した多角形をマスクに増設する。
        /// </summary>
        /// <param name="maskpoint">增設する多角形の頂点を指定してください。</param>
        /// <param name="maskvalue">増設するマスクを指定してください。</param>
        public virtual void Add(System.Drawing.Point[] maskpoint, byte maskvalue)
        {
            Bitmap bmp;
            Graphics g;
            Brush brush;
            Pen pen;
            Color color = System.Drawing.Color.FromArgb(255, 255, 255);
            brush = new SolidBrush(color);
            pen = new Pen(color, 1.0f);
            bmp = new Bitmap(this.size.Width, this.size.Height, PixelFormat.Format24bppRgb);
            g = System.Drawing.Graphics.FromImage(bmp);
            g.FillRectangle(Brushes.Black, 0, 0, size.Width, size.Height);
            // Polygon outline and fill, for the same border reason as the rectangle overloads; the
            // vertices are in mask pixel coordinates.
            g.DrawPolygon(pen, maskpoint);
            g.FillPolygon(brush, maskpoint);
            this.Add(bmp, color, maskvalue);
            brush.Dispose();
            pen.Dispose();
            return;
        }

        /// <summary>
        /// 指定した多角形をマスクに増設する。
        /// </summary>
        /// <param name="maskpoint">增設する多角形の頂点を指定してください。</param>
        /// <param name="maskvalue">増設するマスクを指定してください。</param>
        public virtual void Add(System.Drawing.PointF[] maskpoint, byte maskvalue)
        {
            Bitmap bmp;
            Graphics g;
            Brush brush;
            Pen pen;
            Color color = System.Drawing.Color.FromArgb(255, 255, 255);
            brush = new SolidBrush(color);
            pen = new Pen(color, 1.0f);
            bmp = new Bitmap(this.size.Width, this.size.Height, PixelFormat.Format24bppRgb);
            g = System.Drawing.Graphics.FromImage(bmp);
            g.FillRectangle(Brushes.Black, 0, 0, size.Width, size.Height);
            // Same steps as the Point[] overload, with fractional vertex coordinates.
            g.DrawPolygon(pen, maskpoint);
            g.FillPolygon(brush, maskpoint);
            this.Add(bmp, color, maskvalue);
            brush.Dispose();
            pen.Dispose();
            return;
        }

        /// <summary>
        /// 他のマスクデータ（D2Mask)クラスのデータを自己クラスに増設します。
        /// </summary>
        /// <param name="addmask">増設するマスクデータを選んでください。</param>
        /// <param name="setmaskvalue">増設するマスク値を選んでください。</param>
        public virtual void Add(D2MaskData addmask, byte setmaskvalue)
        {
            // Masks of a different size are skipped silently. Otherwise every non-zero element of
            // addmask overwrites this mask with setmaskvalue, whatever was there: merging a mask
            // with 1s at indices 3 and 4 using value 5 leaves 5 at both and everything else
            // unchanged.
            if (!this.size.Equals(addmask.size))
            {
                return;
            }
            for (int i = 0; i < (this.size.Width * this.size.Height); i++)
            {
                if (addmask.data[i] != 0)
                {
                    this.data[i] = setmaskvalue;
                }
            }
            return;
        }

        /// <summary>
        /// コピーを行う。
        /// </summary>
        /// <param name="copymask">コピーするマスクデータを選んでください。代入するイメージです。</param>
        public void Copy(D2MaskData copymask)
        {
            if (!this.size.Equals(copymask.size))
            {
                return;
            }
            // Overwrites the existing array instead of replacing it, so the address from
            // HeadPointer stays valid and references taken from Data see the new values.
            copymask.data.CopyTo(this.data, 0);
            return;
        }

        /// <summary>
        /// マスク減算を行うメソッドです。
        /// </summary>
        /// <param name="removemask">減算するマスクを指定してください。</param>
        public virtual void Remove(D2MaskData removemask)
        {
            // A size mismatch returns silently; otherwise each non-zero element of removemask
            // clears the matching element here to 0, whatever its value.
            if (!size.Equals(removemask.size))
            {
                return;
            }
            for (int i = 0; i < (this.size.Width * this.size.Height); i++)
            {
                if (removemask.data[i] != 0)
                {
                    this.data[i] = 0;
                }
            }
            return;
        }

        /// <summary>
        /// 色情報をRGB成分に分解するメソッドです。
        /// </summary>
        /// <param name="color">分解する色情報を指定してください。</param>
        /// <param name="R">R成分が出力されます。</param>
        /// <param name="G">G成分が出力されます。</param>
        /// <param name="B">B成分が出力されます。</param>
        public void ToRGB(int color, out byte R, out byte G, out byte B)
        {
            // Reads the color as 0xRRGGBB in the low 24 bits and drops any alpha byte: 0x123456
            // gives R 0x12, G 0x34, B 0x56.
            R = (byte)((color >> 16) & 255);
            G = (byte)((color >> 8) & 255);
            B = (byte)((color) & 255);
        }

        /// <summary>
        /// 各インデックスが１以上のマスク配列のインデックスのポイントを返します。
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Point[] GetMaskPoints()
        {
            ArrayList points = new System.Collections.ArrayList();
            int index;
            for(int j=0;j<size.Height;j++)
            {
                for (int i = 0; i < size.Width; i++)
                {
                    index = j * size.Width + i;
                    // Points come out row by row, with X the column and Y the row; an all-zero
                    // mask gives an empty array.
                    if (data[index] != 0)
                    {
                        points.Add(new Point(i, j));                        
                    }
                }
            }
            return (Point[])points.ToArray(typeof(Point));
        }

        public object Clone()
        {
            // The copy gets its own array, which isn't pinned until its HeadPointer is read.
            D2MaskData maskdata = new D2MaskData((byte[])this.data.Clone(), size);
            return maskdata;
        }

        /// <summary>
        /// Reads back what WriteXML writes, into this D2MaskData of the size already set: each
        /// D&lt;row&gt;_&lt;column&gt; element gives one value.
        /// </summary>
        public void ReadXML(XmlTextReader reader)
        {
        	while(reader.Name != typeof(D2MaskData).Name) if(!reader.Read()) return;
        	// The loop above stops on the first node named D2MaskData, or returns if the stream
        	// ends first. From there only elements whose name has an underscore after its first
        	// character are read, so Width, Height, MaskSize and MaskData are passed over and the
        	// size is never changed.
        	while(reader.Read())
        	{
        		if(reader.NodeType == XmlNodeType.Element && reader.LocalName.IndexOf(XMLLocalName_Unit) > 0)
        		{
        			// Drops the leading D and splits on the underscore: D012_034 becomes row 12,
        			// column 34, stored at 12 * Width + 34. Coordinates must fit the current size,
        			// and a value above 255 makes Convert.ToByte throw.
        			string[] index = reader.LocalName.Substring(1).Split(XMLLocalName_Unit[0]);
        			data[System.Convert.ToInt32(index[0]) * size.Width + System.Convert.ToInt32(index[1])] = System.Convert.ToByte(reader.ReadString());
        		}
        		// Returns on the closing D2MaskData tag, leaving the reader there for the caller.
        		if(reader.NodeType == XmlNodeType.EndElement && reader.Name == typeof(D2MaskData).Name) return;
        	}
        }

        public void WriteXML(XmlTextWriter writer)
        {
            Type type = typeof(D2MaskData);
            // Writes D2MaskData containing MaskSize with Width and Height, then MaskData with one
            // element per pixel.
            writer.WriteStartElement(type.Name);
            writer.WriteStartElement(XMLElement_MaskSize);
            writer.WriteElementString("Width", size.Width.ToString());
            writer.WriteElementString("Height", size.Height.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement(XMLElement_MaskData);
            string localname;
            for (int i = 0; i < size.Height; i++)
            {
                for (int j = 0; j < size.Width; j++)
                {
                    // Names are D plus the row and column padded to three digits, such as D002_010
                    // for row 2, column 10; PadLeft does not cut longer numbers, so index 1000
                    // simply gives four digits.
                    localname = "D" + i.ToString().PadLeft(3, '0') + XMLLocalName_Unit + j.ToString().PadLeft(3, '0');
                    writer.WriteElementString(localname, data[i * size.Width + j].ToString());
                }
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
