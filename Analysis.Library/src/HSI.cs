/*
 * Converts between RGB and a hue/saturation/intensity triple. Hue is in degrees 0..359, saturation
 * and intensity are 0..255, and intensity is the largest channel. The constructors check the
 * channels and derive all three values at once through toHSI, while the property setters ignore
 * out-of-range values instead of throwing. ToColor maps back by splitting the hue circle into six
 * 60-degree sectors. Integer truncation can shift a round trip slightly: (255,128,0) becomes hue
 * 30 and comes back as (255,127,0).
 */
using System;
using System.Drawing;

namespace Analysis.Library {
	/// <summary>
	/// 色相(Hue),彩度(Saturation),明度(Intensity)
	/// </summary>
	public struct HSI {
		/// <summary>
		/// 色相
		/// </summary>
		private int hue;

		/// <summary>
		/// 彩度
		/// </summary>
		private int saturation;

		/// <summary>
		/// 明度
		/// </summary>
		private int intensity;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="color">色</param>
		public HSI(Color color) : this(color.R,color.G,color.B) {
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="r">赤</param>
		/// <param name="g">緑</param>
		/// <param name="b">青</param>
		public HSI(int r,int g,int b) {
			// A struct constructor must assign every field before it calls an instance method, so
			// the fields are zeroed before toHSI runs.
			hue = 0;
			saturation = 0;
			intensity = 0;
			this.toHSI(r,g,b);
		}

		/// <summary>
		/// 色相
		/// </summary>
		public int Hue {
			get {
				return hue;
			}
			set {
				// An out-of-range hue is dropped silently and the previous value is kept. The same
				// holds in the two setters below.
				if(0>value || value>359) {
					return;
				}
				hue = value;
			}
		}

		/// <summary>
		/// 彩度
		/// </summary>
		public int Saturation {
			get {
				return saturation;
			}
			set {
				if(0>value || value>255) {
					return;
				}
				saturation = value;
			}
		}

		/// <summary>
		/// 明度
		/// </summary>
		public int Intensity {
			get {
				return intensity;
			}
			set {
				if(0>value || value>255) {
					return;
				}
				intensity = value;
			}
		}

		/// <summary>
		/// Colorに変換
		/// </summary>
		/// <returns>sRGB空間における色</returns>
		public Color ToColor() {
			int r,g,b;
			// Zero saturation is grey: all channels equal the intensity, and hue plays no part.
			if(saturation == 0) {
				r = intensity;
				g = intensity;
				b = intensity;
			} else {
				double alpha;
				// section/360 picks sector 0..5, and alpha is the position inside that sector
				// scaled to 0..359. For example, hue 30 gives section 180, which is sector 0 with
				// alpha 180.
				int section = hue*6;
				alpha = section%360;
				// v0 is the lowest channel, u falls across a sector and v rises. For example,
				// intensity 255, saturation 255 and alpha 180 give v = 127.
				int v0 = (int)(intensity*(255-saturation)/(double)255);
				int u = (int)(intensity*(255-saturation*alpha/360)/(double)255);
				int v = (int)(intensity*(255-saturation*(360-alpha)/360)/(double)255);
				switch(section/360) {
				case 0:
					r = intensity;
					g = v;
					b = v0;
					break;
				case 1:
					r = u;
					g = intensity;
					b = v0;
					break;
				case 2:
					r = v0;
					g = intensity;
					b = v;
					break;
				case 3:
					r = v0;
					g = u;
					b = intensity;
					break;
				case 4:
					r = v;
					g = v0;
					b = intensity;
					break;
				// Sector 5 covers hues 300..359. The hue setter and toHSI keep hue below 360, so
				// no higher sector occurs.
				default:
					r = intensity;
					g = v0;
					b = u;
					break;
				}
			}
			return Color.FromArgb(r,g,b);
		}

		/// <summary>
		/// HSIに変換
		/// </summary>
		/// <param name="r">赤</param>
		/// <param name="g">緑</param>
		/// <param name="b">青</param>
		private void toHSI(int r,int g,int b) {
			// Channels outside 0..255 throw, so every constructed HSI starts within range.
			if(0>r || r>255) {
				throw new ArgumentOutOfRangeException("r","赤は0～255の範囲でなければなりません。");
			}
			if(0>g || g>255) {
				throw new ArgumentOutOfRangeException("g","緑は0～255の範囲でなければなりません。");
			}
			if(0>b || b>255) {
				throw new ArgumentOutOfRangeException("b","青は0～255の範囲でなければなりません。");
			}
			int max,min;
			min = this.getSmallestValue(r,g,b);
			max = this.getGreatestValue(r,g,b);
			double len = max - min;
			// Intensity is the largest channel, and saturation is the spread relative to it. For
			// example, (255,128,0) gives intensity 255 and saturation 255.
			intensity = max;
			if(len==0) {
				saturation = 0;
			} else {
				saturation = (int)(len*255/(double)max);
			}

			if(saturation == 0) {
				hue = 0;
				return;
			}

			// Each dist is max minus the channel scaled so that a full spread equals 60. The
			// difference of the two other channels' dists gives the offset from the dominant
			// channel's base hue. For example, (255,128,0) gives gdist 225 and bdist 255, so hue
			// is 30.
			int rdist = max - (int)(r*60/(double)len);
			int gdist = max - (int)(g*60/(double)len);
			int bdist = max - (int)(b*60/(double)len);
			
			if(r==max) {
				hue = bdist - gdist;
			} else if(g==max) {
				hue = 120 + rdist - bdist;
			} else {
				hue = 240 + gdist - rdist;
			}
			// Wraps negative hues. For example, (255,0,255) takes the red branch with bdist 195
			// and gdist 255, giving -60, which becomes 300.
			if(hue < 0) {
				hue += 360;
			}
		}

		/// <summary>
		/// x,y,zの中で最も大きい値
		/// </summary>
		/// <param name="x">int</param>
		/// <param name="y">int</param>
		/// <param name="z">int</param>
		/// <returns>x,y,zの中で最も大きい値</returns>
		private int getGreatestValue(int x,int y,int z) {
			if(x<y) {
				if(y<z) {
					return z;
				} else {
					return y;
				}
			} else {
				if(x<z) {
					if(z<y) {
						return y;
					} else {
						return z;
					}
				} else {
					return x;
				}
			}
		}

		/// <summary>
		/// x,y,zの中で最も小さい値
		/// </summary>
		/// <param name="x">int</param>
		/// <param name="y">int</param>
		/// <param name="z">int</param>
		/// <returns>x,y,zの中で最も小さい値</returns>
		private int getSmallestValue(int x,int y,int z) {
			if(y<x) {
				if(z<y) {
					return z;
				} else {
					return y;
				}
			} else {
				if(z<x) {
					if(y<z) {
						return y;
					} else {
						return z;
					}
				} else {
					return x;
				}
			}
		}
	}
}
