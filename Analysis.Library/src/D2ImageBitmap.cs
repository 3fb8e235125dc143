/*
 * Turns a two-dimensional image of short values into a 24-bit RGB bitmap for display, mapping
 * brightness through a lower/upper threshold and tinting pixels by an overlaid mask and a mask
 * color table. Each constructor sets up the image, threshold, a mask of the image size, opacity
 * 0.3 and a color table, then calls Refresh. Refresh fills the base class's pixel buffer through
 * setPixelData, which by default hands every input array to a native routine, and then copies that
 * buffer into the bitmap. Setting Mask or ImageData refreshes at once; a changed threshold or
 * opacity only shows after the next Refresh.
 */
using System;
using System.Runtime.InteropServices;

namespace Analysis.Library
{
	/// <summary>
	/// D2Imageデータをラップするビットマップデータのラップクラスです。
	/// </summary>
    public class D2ImageBitmap : MakingBitmap
    {
        /// <summary>
        ///描画するビットマップと画像の大きさを比較してください。画像が反転したり、回転すると変更します。 
        /// </summary>
        public readonly System.Drawing.Size ImageSize;
        /// <summary>
        /// この画像をビットマップで表示のが目的なので、この画像ビットマップが保持しておく画像のインスタンスです。
        /// </summary>
        private D2ImageData imageData;
        /// <summary>
        /// 輝度コントラストを調整するクラスです。
        /// </summary>
        private Threshold threshold;
        /// <summary>
        /// この画像の上に重ねる事ができるマスクデータのクラスです。表示されるマスクは画像の大きさと一致している事。
        /// </summary>
        private D2MaskData maskData;
        /// <summary>
        /// 画像の透明度ですね、カラー表示される画像の薄れる度合いが0～1の範囲で設定できます。
        /// </summary>
        private float maskOpacity;
        /// <summary>
        /// このクラスは排他的に働くインスタンスを持つ。こちらはマスクの色のテーブルになります。
        /// </summary>
        private MaskColorTable maskColor;

        /// <summary>
        /// アルファブレンディングによって表示された画像を作成する。
        /// </summary>
        /// <param name="image">画像の先頭ポインタを指定します。</param>
        /// <param name="width">画像の横幅を指定してください。</param>
        /// <param name="height">画像の縦幅を指定します。</param>
        /// <param name="mask">マスクの先頭ポインタを指定します。</param>
        /// <param name="colortable">カラーテーブルの先頭ポインタを指定します。</param>
        /// <param name="masksearch">マスクのインデックスを作成するテーブルの先頭ポインタを指定します。</param>
        /// <param name="maskopacity">画像の透明度を指定します。</param>
        /// <param name="upper">輝度値の上限値を指定してください。</param>
        /// <param name="lower">輝度値の下限値を指定します。</param>
        /// <param name="pixel">出力するピクセルデータの先頭ポインタを指定します。</param>
        [DllImport("AnalysisProcessing.dll", EntryPoint = "E_MakePixelData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void makePixelData(IntPtr image, int width, int height, byte[] mask, int[] colortable, byte[] masksearch, float maskopacity, short upper, short lower, byte [] pixel);        
        /// <summary>
        /// 画像を表示するbitmapをつくるクラスです。
        /// </summary>
        /// <param name="size">画像サイズを指定します。</param>
        public D2ImageBitmap(System.Drawing.Size size) : base(size, System.Drawing.Imaging.PixelFormat.Format24bppRgb)
        {
            // ImageSize is fixed here; the Mask and ImageData setters later reject any value whose
            // size differs from it.
            ImageSize = size;
            imageData = new D2ImageData(size);
            threshold = new Threshold();
            maskData = new D2MaskData(size);
            maskOpacity = 0.3f;
            maskColor = new MaskColorTable();
            this.Refresh();
        }
        /// <summary>
        /// 画像を表示するbitmapクラスのコンストラクタです。
        /// </summary>
        /// <param name="d2imagedata">表示するbitmapクラスが参照する元となる画像を指定します。</param>
        /// <param name="threshold">画像を表示するために必要な輝度コントラストを調節するクラスを指定してください。</param>
        public D2ImageBitmap(D2ImageData d2imagedata, Threshold threshold) : base(d2imagedata.DataSize, System.Drawing.Imaging.PixelFormat.Format24bppRgb)
        {
            ImageSize = d2imagedata.DataSize;
            imageData = d2imagedata;
            this.threshold = threshold;
            maskData = new D2MaskData(imageData.DataSize);
            maskOpacity = 0.3f;
            maskColor = new MaskColorTable();
            this.Refresh();
        }
        /// <summary>
        /// 画像を表示するbitmapクラスのコンストラクタです。設定した色でExitしている画像が表示できます。
        /// </summary>
        /// <param name="d2imagedata">表示するbitmapクラスが参照する元となる画像を指定します。</param>
        /// <param name="threshold">画像を表示するために必要な輝度コントラストを調節するクラスを指定してください。</param>
        /// <param name="maskcolor">マスクの色テーブルを指定しましょう。すでに所有している色テーブルを変更できます。</param>
        public D2ImageBitmap(D2ImageData d2imagedata, Threshold threshold, MaskColorTable maskcolor) : base(d2imagedata.DataSize, System.Drawing.Imaging.PixelFormat.Format24bppRgb)
        {
            ImageSize = d2imagedata.DataSize;
            imageData = d2imagedata;
            this.threshold = threshold;
            maskData = new D2MaskData(imageData.DataSize);
            maskOpacity = 0.3f;
            this.maskColor = maskcolor;
            this.Refresh();
        }

        /// <summary>
        /// 選択を切り替えることで、重ねる事ができるマスク画像を変更できます。
        /// </summary>
        public D2MaskData Mask
        {
            get { return maskData; }
            set
            {
                D2MaskData mask = value;
                // A mask of another size is ignored with no error and no refresh, so the old mask
                // stays shown; a caller can compare MaskSize with ImageSize to tell.
                if (!ImageSize.Equals(mask.MaskSize))
                {
                    return;
                }
                maskData = mask;
                this.Refresh();
                return;
            }
        }

        /// <summary>
        /// この画像データを取得または設定します。
        /// </summary>
        public D2ImageData ImageData
        {
            get { return imageData; }
            set
            {
                // Same rule as Mask: only an image whose DataSize equals ImageSize is taken,
                // otherwise the setter returns silently.
                if (!ImageSize.Equals(value.DataSize))
                {
                    return;
                }
                imageData = value;
                this.Refresh();
                return;
            }
        }
        /// <summary>
        /// この画像の輝度コントラストを取得または設定します。
        /// </summary>
        public Threshold ImageThreshold
        {
            get { return threshold; }
            set
            {
                // No Refresh here, so the new threshold only shows on the bitmap after Refresh is
                // next called.
                threshold = value;
                return;
            }
        }
        /// <summary>
        /// 画像の透明度を取得または設定します。透明度は0以上1以下で設定してください。
        /// </summary>
        public float MaskOpacity
        {
            get { return maskOpacity; }
            set
            {
                // Stored without a range check or a refresh; values outside 0 to 1 reach the pixel
                // calculation unchanged.
                maskOpacity = value;
                return;
            }
        }

        /// <summary>
        /// 画像のマスク色テーブルを参照します。
        /// </summary>
        public MaskColorTable MaskColor
        {
            get { return maskColor; }
        }

        private int getMaskColor(int index)
        {
            // Looks up the color table by the mask value at this index, so each mask value selects
            // one packed color with red in bits 16-23, green in 8-15 and blue in 0-7, as
            // setPixelDataNormal decodes it.
            return maskColor[maskData[index]];
        }

        /// <summary>
        /// Bitmap上のデータを更新します。
        /// </summary>
        public new void Refresh()
        {
            // Pixels are recomputed first so that the base Refresh copies the current image,
            // threshold and mask into the bitmap. This method hides MakingBitmap.Refresh rather
            // than overriding it, so a call through a MakingBitmap reference only copies the
            // existing buffer.
            this.setPixelData();
            base.Refresh();
            return;
        }

        /// <summary>
        /// ピクセルデータを設定します。呼び出し用。
        /// </summary>
        protected virtual void setPixelData()
        {
            // Virtual so that a subclass can replace how the pixel buffer is filled; the default
            // fills this instance's own buffer through the native path.
            this.setPixelDataIntel(this);
        }

        private void setPixelDataIntel(MakingBitmap makebmp)
        {
            // Serializes calls into the native routine for this instance; the base Refresh that
            // follows runs outside this lock and takes its own locks.
            lock (this)
            {
                IntPtr imagedata = this.imageData.HeadPointer;
                byte[] mask = this.maskData.Data;
                byte[] pixeldata = makebmp.PixelData;
                short upper = threshold.Upper, lower = threshold.Lower;
                int height = ImageSize.Height, width = ImageSize.Width;
                int[] maskcolor = this.maskColor.ColorPalette;
                byte[] masksearch = this.maskColor.SearchTable;
                float maskopacity = this.maskOpacity;
                // The image goes in by pointer and the mask, palette, search table and output
                // buffer as managed arrays; the output buffer is the width * height * 3 byte array
                // that the 24-bit base constructor allocated.
                makePixelData(imagedata, width, height, mask, maskcolor, masksearch, maskopacity, upper, lower, pixeldata);
            }
        }

        /// <summary>
        /// ビットマップ画像のピクセル配列に0～255の値をセットします。
        /// </summary>
        private void setPixelDataNormal(MakingBitmap makebmp)
        {
            DateTime now = DateTime.Now;
            int thresholddif, weight;
            float maskop_1, maskop;
            D2ImageData imagedata;
            byte[] pixel = makebmp.PixelData;
            imagedata = this.imageData;
            byte[] mask = this.maskData.Data;
            // Weights for the blend below: the grey value keeps 1 - opacity of the result and the
            // mask color supplies the opacity share.
            maskop_1 = 1.0f - maskOpacity;
            maskop = this.maskOpacity;
            short upper = threshold.Upper, lower = threshold.Lower;
            thresholddif = upper - lower;
            int height, width;
            width = this.ImageSize.Width;
            height = this.ImageSize.Height;
            for (int jj = 0; jj < height; jj++)
            {
                weight = jj * width;
                for (int ii = 0; ii < width; ii++)
                {
                    int index, pixelindex;
                    index = weight + ii;
                    // Three bytes per pixel because the base buffer was made as 24-bit RGB with
                    // rows packed without padding.
                    pixelindex = index * 3;
                    short data = imagedata[index];
                    byte maskvalue = mask[index];
                    byte pixelvalue;
                    int maskcolor = this.getMaskColor(index);
                    // Linear contrast stretch: for lower 100, upper 300 and data 200, 255 * 100 /
                    // 200 gives 127 with integer division. The division only runs when lower <
                    // data < upper, so its divisor is always positive, even if upper <= lower.
                    if (data <= lower)
                    {
                        pixelvalue = 0;
                    }
                    else if (data >= upper)
                    {
                        pixelvalue = 255;
                    }
                    else
                    {
                        pixelvalue = (byte)(255 * (data - lower) / thresholddif);
                    }
                    // Mask color 0 leaves the pixel as plain grey in all three channels.
                    if (maskcolor == 0)
                    {
                        pixel[pixelindex] = pixelvalue;
                        pixel[pixelindex + 1] = pixelvalue;
                        pixel[pixelindex + 2] = pixelvalue;
                        continue;
                    }
                    byte maskvalue_r = (byte)((maskcolor >> 16) & 255);
                    byte maskvalue_g = (byte)((maskcolor >> 8) & 255);
                    byte maskvalue_b = (byte)((maskcolor) & 255);
                    // Blended per channel and stored blue, green, red from pixelindex upward; with
                    // opacity 0.3, grey 100 and a pure red mask color, red becomes 0.7 * 100 + 0.3
                    // * 255 = 146.5, truncated to 146, while green and blue become 70.
                    float weight_0 = maskop_1 * pixelvalue;
                    pixel[pixelindex] = (byte)(weight_0 + maskop * maskvalue_b);
                    pixel[pixelindex + 1] = (byte)(weight_0 + maskop * maskvalue_g);
                    pixel[pixelindex + 2] = (byte)(weight_0 + maskop * maskvalue_r);
                    continue;
                }
            }
        }
    }
}
