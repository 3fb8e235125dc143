using System.Drawing;
using System.Drawing.Imaging;
using Analysis.Library;
using Xunit;

namespace Analysis.Tests
{
	public class NativeProcessingTests
	{
		[Fact]
		public void RefreshWindowsGrayAndBlendsMaskColour()
		{
			short[] image = { 50, 200, 350, 200, 0, 0, 0, 0 };
			// Threshold(300, 100) gives lower 100 and upper 300.
			D2ImageBitmap bmp = new D2ImageBitmap(new D2ImageData(image, new Size(4, 2)), new Threshold(300, 100));
			bmp.Mask[3] = 2; // palette entry 2 is red
			bmp.Refresh();
			byte[] p = bmp.PixelData;
			Assert.Equal(new byte[] { 0, 0, 0 }, new[] { p[0], p[1], p[2] });
			// 255 * (200 - 100) / 200 = 127; mask 0 is black, which means no overlay.
			Assert.Equal(new byte[] { 127, 127, 127 }, new[] { p[3], p[4], p[5] });
			Assert.Equal(new byte[] { 255, 255, 255 }, new[] { p[6], p[7], p[8] });
			// B, G, R: 0.7 * 127 = 88.9 and 88.9 + 0.3 * 255 = 165.4.
			Assert.Equal(new byte[] { 88, 88, 165 }, new[] { p[9], p[10], p[11] });
		}

		[Fact]
		public void AddBitmapMarksPixelsOfTheColour()
		{
			// Width 5 makes 15-byte rows, padded to 16 in the locked bitmap.
			Bitmap bmp = new Bitmap(5, 2, PixelFormat.Format24bppRgb);
			bmp.SetPixel(4, 0, Color.FromArgb(10, 20, 30));
			bmp.SetPixel(1, 1, Color.FromArgb(10, 20, 30));
			bmp.SetPixel(2, 1, Color.FromArgb(30, 20, 10));
			D2MaskData mask = new D2MaskData(new Size(5, 2));
			mask[0] = 3;
			mask.Add(bmp, Color.FromArgb(10, 20, 30), 7);
			Assert.Equal(new byte[] { 3, 0, 0, 0, 7, 0, 7, 0, 0, 0 }, mask.Data);
		}

		[Fact]
		public void BlendKeepsSourceWhereAddImageIsTransparent()
		{
			byte[] source = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
			// Stored B, G, R: pixel 0 is the transparent colour R 10, G 20, B 30; pixel 1 is not.
			byte[] add = { 30, 20, 10, 10, 20, 30, 100, 110, 120, 0, 0, 0 };
			MakingBitmap a = new MakingBitmap(new Size(4, 1), source, PixelFormat.Format24bppRgb);
			MakingBitmap b = new MakingBitmap(new Size(4, 1), add, PixelFormat.Format24bppRgb);
			MakingBitmap blended = a.Blend(b, Color.FromArgb(10, 20, 30));
			Assert.Equal(new byte[] { 1, 2, 3, 10, 20, 30, 100, 110, 120, 0, 0, 0 }, blended.PixelData);
		}
	}
}
