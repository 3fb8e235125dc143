/*
 * Maps mask values to ARGB colours in two steps: searchTable sends a mask value to a palette
 * index, and colorPalette holds each palette colour as an ARGB int. Both start as the identity
 * over the palette, so mask i shows colour i until SetMaskColorTable points a mask value at
 * another palette colour.
 */
using System;
using System.Drawing;

namespace Analysis.Library
{
	/// <summary>
	/// マスクデータで使われているインデックスカラー値をRGB表現に変換するのに用いる。
	/// </summary>
	public class MaskColorTable
	{
		public readonly byte TableValue;
		private int[] colorPalette;
		private byte[] searchTable;

		/// <summary>
		/// マスクカラー値の最大値を指定しないで初期化するのに用いる。
		/// </summary>
		public MaskColorTable() : this(DeflautColors) {}

		/// <summary>
		/// カラーテーブル値を指定して初期化するのに用いる。
		/// </summary>
		/// <param name="palette">カラーテーブルデータ</param>
		public MaskColorTable(Color[] palette)
		{
			// 指定できる最大値をフィールドに保存
			TableValue = (byte)palette.Length;

			// カラーパレット設定
			colorPalette = new int[palette.Length];
			for (int i = 0; i < palette.Length; i++)
			{
				colorPalette[i] = palette[i].ToArgb();
			}

			// ルックアップテーブル設定
			searchTable = new byte[(int)TableValue];
			for (byte i = 0; i < TableValue; i++)
			{
				searchTable[i] = i;
			}
		}
		/// <summary>
		/// 設定しているカラーパレットを返す
		/// </summary>
		public int[] ColorPalette
		{
			get{ return colorPalette; }
		}
		/// <summary>
		/// 設定しているルックアップテーブルを返す
		/// </summary>
		public byte[] SearchTable
		{
			get{ return searchTable; }
		}
		/// <summary>
		/// 指定したマスクカラー値をルックアップテーブル指定色に変換する
		/// </summary>
		/// <param name="maskvalue">マスクカラー値</param>
		/// <returns>変換RGB値</returns>
		public int this[int maskvalue]
		{
			// Mask values outside 0..TableValue-1 fall outside searchTable and throw
			// IndexOutOfRangeException.
			get{ return colorPalette[searchTable[maskvalue]]; }
		}
		/// <summary>
		/// テーブルを任意に設定する
		/// </summary>
		/// <param name="maskvalue">変更するマスク色</param>
		/// <param name="color">マスク色に置き換えるRGB色</param>
		public void SetMaskColorTable(byte maskvalue , Color color)
		{
			int ARGB = color.ToArgb();
			// With the default palette, SetMaskColorTable(3, Color.Red) finds Red at index 2, so
			// mask 3 then shows red.
			byte maskcolor = searchColorIndex(ARGB);
			if (maskcolor >= this.TableValue) throw new Exception("指定したカラーはテーブルに用意されていません。");
			searchTable[maskvalue] = maskcolor;
		}
		/// <summary>
		/// 指定したカラーがCLT配列にあるか調べる
		/// </summary>
		/// <param name="color">色</param>
		/// <returns>あった場合は、その場所のインデックスを返す</returns>
		private byte searchColorIndex(int color)
		{
			byte i;
			// The first matching ARGB wins; when none matches, the loop ends at the palette
			// length, which the caller rejects.
			for(i = 0; i < colorPalette.Length; i++)
			{
				if (colorPalette[i].Equals(color)) break;
			}
			return i;
		}
		/// <summary>
		///デフォルトの１０色のカラーリスト
		/// </summary>
		public static readonly Color[] DeflautColors = {
														   Color.Black , 
														   Color.Blue ,
														   Color.Red ,
														   Color.Yellow ,
														   Color.Green ,
														   Color.Violet ,
														   Color.Pink ,
														   Color.Aqua ,
														   Color.Orange ,
														   Color.Coral
													}  ;   

	}
}
