/*
 * Keeps a pixel buffer of unpadded rows, Width * bytes-per-pixel bytes each, next to a GDI+ Bitmap
 * of the same size and format, and copies the buffer into the bitmap on Refresh. The buffer can be
 * filled from an existing bitmap, allocated empty or taken from a caller's array; callers write
 * into PixelData and then call Refresh before drawing MakedBitmap. Blend passes two equal-length
 * buffers to a native routine and wraps the result in a new instance, and addAlphaBlendingImage
 * does a per-pixel blend in managed code.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Analysis.Library
{
	/// <summary>
	/// ビットマップ作成（ピクセルデータ作成）に必要なメソッドが盛り込まれたクラスです。
	/// </summary>
    public class MakingBitmap : ICloneable
    {
        /// <summary>
        /// 画像処理ホワイトボードです。
        /// </summary>
		private byte[] data;
        /// <summary>
        /// 画像の大きさです。
        /// </summary>
		private Size size;
        /// <summary>
        /// ピクセルフォーマットです。これで水増しする配列の大きさを決定する。
        /// </summary>
		private PixelFormat format;
        /// <summary>
        /// コピーするビットマップクラスです。
        /// </summary>
		private Bitmap bitmap;

        /// <summary>
        /// 2枚の画像をアルファブレンドした画像を作成します。
        /// </summary>
        /// <param name="alpha">アルファ値を指定します。</param>
        /// <param name="length">画像データの長さを指定します。</param>
        /// <param name="depth">ピクセルの深さを指定します。</param>
        /// <param name="source">ブレンド元となる画像を指定します。</param>
        /// <param name="addimage">ブレンド先となる画像を指定します。</param>
        /// <param name="transparentr">透過色のR成分を指定します。</param>
        /// <param name="transparentg">透過色のG成分を指定します。</param>
        /// <param name="transparentb">透過色のB成分を指定します。</param>
        /// <param name="blendimgae">ブレンドされた画像が出力されます。</param>
        [DllImport("AnalysisProcessing.dll", EntryPoint = "E_AddAlphaBlendingImage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void blendPixelData(float alpha, int length, int depth, byte[] source, byte[] addimage, byte transparentr, byte transparentg, byte transparentb, byte[] blendimgae);        
        /// <summary>
        /// MakingBitmapクラス（クラスというよりも、画像を作成するクラス）のコンストラクタです、ビットマップを読み込ませてください。
        /// </summary>
        /// <param name="bitmap">ビットマップを指定してください。</param>
        public MakingBitmap(Bitmap bitmap)
        {
            BitmapData bmpdata = null;
            this.size = bitmap.Size;
            this.format = bitmap.PixelFormat;
            // Depth comes from the format; an unsupported format gives depth 0 and so an empty
            // buffer.
            int depth = this.pixelDepth();
            // The data array holds rows of Width * depth bytes with no padding; each row is copied
            // from Scan0 using the locked stride.
            int length = (int)(this.size.Width * this.size.Height * depth);
            int rowlength = this.size.Width * depth;
            this.data = new byte[length];
            try
            {
                // GDI+ pads each scan line to a multiple of four bytes, so Stride can exceed
                // rowlength: a 10-pixel 24-bit row is 30 bytes of data in a 32-byte stride, which
                // is why rows are copied one by one.
                bmpdata = bitmap.LockBits(new Rectangle(0, 0, size.Width, size.Height), ImageLockMode.ReadOnly, this.format);
                for (int y = 0; y < this.size.Height; y++)
                {
                    System.Runtime.InteropServices.Marshal.Copy(new IntPtr(bmpdata.Scan0.ToInt64() + (long)y * bmpdata.Stride), this.data, y * rowlength, rowlength);
                }
            }
            finally
            {
                if (bmpdata != null)
                {
                    bitmap.UnlockBits(bmpdata);
                }
            }
            // The caller's bitmap itself is kept, not a copy, so Refresh later writes the buffer
            // back into it.
            this.bitmap = bitmap;
            return;
        }

        /// <summary>
        /// MakingBitmapクラスのコンストラクタです。色テーブル配列や、マスクなどを初期化します。
        /// </summary>
        /// <param name="pixelsize">ピクセルのサイズを指定します。</param>
        /// <param name="pixelformat">ピクセルフォーマットを指定します。</param>
        public MakingBitmap(Size pixelsize, PixelFormat pixelformat)
        {
            this.size = pixelsize;
            this.format = pixelformat;
            int length, depth = this.pixelDepth();
            // Zeroed buffer and a new bitmap of the same size; the bitmap isn't written until the
            // first Refresh.
            length = pixelsize.Width * pixelsize.Height * (int)depth;
            this.data = new byte[length];
            this.bitmap = new Bitmap(this.size.Width, this.size.Height, this.format);
            return;
        }

        public MakingBitmap(Size pixelsize, byte[] pixeldata, PixelFormat pixelformat)
        {
            // The array is kept rather than copied and must hold Width * Height * depth bytes for
            // Refresh to fill every row; the new bitmap stays blank until Refresh, and Blend and
            // Clone build instances this way.
            this.data = pixeldata;
            this.size = pixelsize;
            this.format = pixelformat;
            this.bitmap = new Bitmap(this.size.Width, this.size.Height, this.format);
            return;
        }

        /// <summary>
        /// 指定したインデックスのピクセル値を参照します。
        /// </summary>
        /// <param name="index">ピクセル値を参照するインデックスを指定します。</param>
        /// <returns>指定したインデックスのピクセル値を返します。</returns>
        public byte this[int index]
        {
            get { return data[index]; }
            set { data[index] = value; }
        }

        /// <summary>
        /// 作成されたビットマップを取得する。画像オブジェクトはMakingBitmapインスタンスが持っておく。
        /// </summary>
        public Bitmap MakedBitmap
        {
            get { return bitmap; }
        }

        /// <summary>
        /// ピクセルデータを取得する。入力ピクセルデータに対して出力として利用するのが目的。
        /// </summary>
        public byte[] PixelData
        {
            get { return data; }
        }

        /// <summary>
        /// ビットマップのフォーマットを取得する。
        /// </summary>
        public PixelFormat Format
        {
            get { return format; }
        }

        public Size PixelSize
        {
            get { return size; }
        }

        /// <summary>
        /// フォーマットからピクセルの深さ(byte)を取得する。
        /// </summary>
        /// <returns>成功したら、ピクセルの深さが返ってくる。対応しないフォーマットなら0が返る。</returns>
        private byte pixelDepth()
        {
            // Bytes per pixel: 3 for 24-bit RGB, so a 640 by 480 buffer needs 921,600 bytes. Every
            // format not listed, including those below 8 bits per pixel, maps to 0.
            byte depth;
            switch (this.format)
            {
                case PixelFormat.Format8bppIndexed:
                    depth = 1;
                    break;
                case PixelFormat.Format16bppRgb555:
                case PixelFormat.Format16bppRgb565:
                case PixelFormat.Format16bppArgb1555:
                case PixelFormat.Format16bppGrayScale:
                    depth = 2;
                    break;
                case PixelFormat.Format24bppRgb:
                    depth = 3;
                    break;
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppPArgb:
                    depth = 4;
                    break;
                default:
                    depth = 0;
                    break;
            }
            return depth;
        }

        /// <summary>
        /// ビットマップピクセルデータ配列のデータラベルを判定する。
        /// </summary>
        /// <returns>ビットマップ配列の実態が適正ならtrue、そうでないならfalseを返す。</returns>
        private bool dataJudge()
        {
            // True only when the buffer exists and its length is exactly depth * Height * Width,
            // for example 3 * 2 * 4 = 24 bytes for a 4 by 2 24-bit image.
            if (this.data == null)
            {
                return false;
            }
            int length;
            byte depth = pixelDepth();
            length = depth * size.Height * size.Width;
            if (this.data.Length != length)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 現在のデータ配列をビットマップに反映させる。
        /// </summary>
        public void Refresh()
        {
            byte depth = pixelDepth();
            BitmapData bmpdata;
            // Locks the buffer and then the bitmap, in that order, so a second Refresh on the same
            // instance waits; other code taking both locks should keep this order.
            lock (this.data)
            {
                bmpdata = null;
                lock (bitmap)
                {
                    try
                    {
                        // ReadWrite in the stored format so the buffer's bytes are laid out as the
                        // bitmap expects; the finally block releases the lock even if a copy
                        // throws.
                        bmpdata = bitmap.LockBits(new Rectangle(0, 0, this.size.Width, this.size.Height), ImageLockMode.ReadWrite, this.format);
                        // Copies the unpadded rows of the data array to Scan0 using the locked
                        // stride.
                        int rowlength = this.size.Width * depth;
                        for (int y = 0; y < this.size.Height; y++)
                        {
                            System.Runtime.InteropServices.Marshal.Copy(this.data, y * rowlength, new IntPtr(bmpdata.Scan0.ToInt64() + (long)y * bmpdata.Stride), rowlength);
                        }
                    }
                    finally
                    {
                        if (bmpdata != null)
                        {
                            bitmap.UnlockBits(bmpdata);
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// 全てのピクセルデータを0にします。
        /// </summary>
        public void Initialize()
        {
            // Clears only the buffer; the bitmap keeps its old pixels until Refresh.
            for (int i = 0; i < this.data.Length; i++)
            {
                this.data[i] = 0;
            }
            return;
        }

        /// <summary>
        /// 画像を描画します。
        /// </summary>
        public virtual void Draw(Graphics g, System.Drawing.Rectangle drawrectangle)
        {
            // Draws whatever the bitmap held at the last Refresh, scaled to drawrectangle.
            g.DrawImage(this.MakedBitmap, drawrectangle);
            return;
        }

        /// <summary>
        /// ブレンディングプロセスを行う。
        /// </summary>
        /// <param name="blendimage">他のブレンド図を指定してください。</param>
        /// <returns>ブレンドしたら、ブレンド後のデータが返ります。</returns>
        public MakingBitmap Blend(MakingBitmap blendimage, System.Drawing.Color transparentcolor)
        {
            // Alpha is fixed at 0 here, so the only inputs that vary are the two images and the
            // transparent color.
            float alpha = 0.0f;
            int length;
            byte[] source = this.data, addimage = blendimage.data;
            // Buffers of different length give null instead of a blend; equal length is the only
            // check, not equal size or format.
            if (source.Length == addimage.Length)
            {
                length = source.Length;
            }
            else
            {
                return null;
            }
            int depth = this.pixelDepth();
            byte[] blendimage_datasource = new byte[length];
            byte transparent_r = transparentcolor.R, transparent_g = transparentcolor.G, transparent_b = transparentcolor.B;
            blendPixelData(alpha, length, depth, source, addimage, transparent_r, transparent_g, transparent_b, blendimage_datasource);
            // The result shares this instance's size and format, but its bitmap stays blank until
            // the caller calls Refresh on it.
            return new MakingBitmap(this.size, blendimage_datasource, this.format);
        }

        /// <summary>
        /// アルファブレンドした画像を作成する。作成した画像はblendimageに格納される。
        /// </summary>
        /// <param name="alpha">アルファ値を指定します。この値は0.0f～1.0fの範囲です。</param>
        /// <param name="length">２枚の画像の大きさを指定してください。２枚の画像の大きさは一致しておく必要があります。</param>
        /// <param name="depth">ピクセルの深さを指定します。</param>
        /// <param name="source">ブレンド元となる画像を指定します。</param>
        /// <param name="addimage">ブレンド先となる画像を指定します。</param>
        /// <param name="transparent_r">画像の透過色のR成分を指定します。</param>
        /// <param name="transparent_g">画像の透過色のG成分を指定します。</param>
        /// <param name="transparent_b">画像の透過色のB成分を指定します。</param>
        /// <param name="blendimage">ブレンドされた画像が出力されます。</param>
        private void addAlphaBlendingImage(float alpha, int length, int depth, byte[] source, byte[] addimage, byte transparent_r, byte transparent_g, byte transparent_b, byte[] blendimage)
        {
            // Works pixel by pixel: count is the number of pixels, and each pixel's first three
            // bytes are read as one color. Where that color differs from the transparent one, each
            // byte becomes source * alpha + addimage * (1 - alpha), for example 200 * 0.25 + 40 *
            // 0.75 = 80; where it matches, the source bytes are copied.
            int count = length / depth, index;
            for (int i = 0; i < count; i++)
            {
                index = i * depth;
                uint _pixel = this.get24BitPixelColor(addimage, index);
                if (_pixel != ((uint)transparent_r << 16) + ((uint)transparent_g << 8) + transparent_b)
                {
                    for (int j = 0; j < depth; j++)
                    {
                        int info = index + j;
                        blendimage[info] = (byte)(source[info] * alpha + addimage[info] * (1.0f - alpha));
                    }
                }
                else
                {
                    for (int j = 0; j < depth; j++)
                    {
                        int info = index + j;
                        blendimage[info] = source[info];
                    }
                }
            }
        }

        /// <summary>
        /// データから24ビットのピクセル色を参照します。
        /// </summary>
        /// <param name="data"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        private uint get24BitPixelColor(byte[] data, int location)
        {
            // Packs the three bytes from location with the first byte highest: bytes 10, 20, 30
            // give 10 * 65536 + 20 * 256 + 30.
            return ((uint)data[location] << 16) + ((uint)data[location + 1] << 8) + (uint)data[location + 2];
        }

        /// <summary>
        /// データから32ビットのピクセル色を参照します。
        /// </summary>
        /// <param name="data"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        private uint get32BitPixelColor(byte[] data, int location)
        {
            // Skips the byte at location and packs the next three, the first of them highest.
            return ((uint)data[location + 1] << 16) + ((uint)data[location + 2] << 8) + (uint)data[location + 3];
        }

        public object Clone()
        {
            // Copies the buffer, then calls Refresh so the new bitmap shows the copied pixels at
            // once rather than staying blank.
            MakingBitmap makingbmp = new MakingBitmap(this.size, (byte[])this.data.Clone(), this.format);
            makingbmp.Refresh();
            return makingbmp;
        }
    }
}
