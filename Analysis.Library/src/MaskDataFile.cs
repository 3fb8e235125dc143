/*
 * Reads and writes a mask file whose header is a 32-bit width and a 32-bit height, written by
 * BinaryWriter in little-endian order; the reader takes the bytes that follow as width*height mask
 * values. Read and Write catch every exception inside and return false instead, and Data is
 * replaced only by a read that succeeds.
 */
using System;
using System.IO;
using System.Drawing;
using Analysis.Library;

namespace Analysis.Library
{
	/// <summary>
	/// マスクデータファイルの読み書きを行う。
	/// </summary>
	public class MaskDataFile : FileInformation 
	{
		private D2MaskData data;

		// コンストラクタ
		public MaskDataFile(string filename) : base(filename , FileTypes.MaskData)
		{
			// データをnull
			data = null;
		}

		public D2MaskData Data
		{
			get{ return data; }
			set{ data = value; }
		}

		public override bool Read()
		{
			if(!ReadData()) return false;
			return true;
		}

		public override bool Write()
		{
			// With no data, nothing is opened, so an existing file is left as it was; otherwise
			// FileMode.Create overwrites it.
			if(data == null) return false;
			if(!WriteData()) return false;
			return true;
		}

		private bool WriteData()
		{
			FileStream fs = null;
			BinaryWriter bw = null;

			bool ret  =  true;

			try
			{
				// ファイル出力ストリーム作成
				fs = new FileStream(this.name , FileMode.Create , FileAccess.Write);
				bw = new BinaryWriter(fs);
				
				// ファイルに書込
				bw.Write(data.MaskSize.Width);
				bw.Write(data.MaskSize.Height);
				bw.Write(data.Data);
			}
			catch(Exception)
			{
				ret  =  false;
			}
			finally
			{
				// ここの処理は必ず実行される
				// Closing flushes what is left, which fails on a full disk; that is a failed write.
				try
				{
					if(bw != null) bw.Close();
					if(fs != null) fs.Close();
				}
				catch(Exception)
				{
					ret  =  false;
				}
			}
			return ret;
		}

		private bool ReadData()
		{
			FileStream fs = null;
			BinaryReader br = null;

			bool ret  =  true;
			D2MaskData d2MaskData = null;

			try
			{
				// ファイル入力ストリーム作成
				fs = new FileStream(this.name , FileMode.Open , FileAccess.Read); 
				br = new BinaryReader(fs);
				
				// ファイルから読込
				int width  = br.ReadInt32();
				int height = br.ReadInt32();

				long count = (long)width * height;
				// A 100 by 100 header needs 10000 bytes after the 8-byte header; negative sizes, a
				// product past int range or a shorter file are rejected before the buffer is
				// allocated, and any extra trailing bytes are ignored.
				if(width < 0 || height < 0 || count > int.MaxValue || count > fs.Length - fs.Position)
					throw new InvalidDataException("マスクデータのサイズが不正です。");

				byte[] buff = br.ReadBytes((int)count);
				if(buff.Length != count)
					throw new InvalidDataException("マスクデータのサイズが不正です。");
				d2MaskData = new D2MaskData(buff , new Size(width , height)); 
			}
			catch(Exception)
			{
				// 例外処理
				ret  =  false;
			}
			finally
			{
				// ここの処理は必ず実行される
				if(br != null) br.Close();
				if(fs != null) fs.Close();
			}
			// A failed read keeps the previous Data.
			if( ret ) data = d2MaskData ;
			return ret;
		}
	}
}
