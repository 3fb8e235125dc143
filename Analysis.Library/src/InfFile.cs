/*
 * Reads a small ASCII description file and derives from it the slice count, matrix size, field of
 * view, slice spacing, one scalar per slice and the path of each slice's image file. Read loads
 * the lines through readFileLines, then fileLinesToInfomation parses four header lines followed by
 * one line per slice. All properties stay zero or null until Read has run.
 */
using System;
using System.IO;
using System.Collections;

namespace Analysis.Library
{
	/// <summary>
	/// InfFile の概要の説明です。
	/// </summary>
	public class InfFile : FileInformation
	{
		private const string FileNameSuffix = ".img";
		private readonly string FilePath;
		private readonly string FileNamePrefix;

		private int imageValue;
		private double[] scalarValue;
		private string[] imageFileName;
		private int matrixSize;
		private double sliceStep;
		private double fov;

		internal InfFile( string filename ) :
			base( filename, FileTypes.Inf )
		{
			imageValue = 0;
			matrixSize = 0;
			fov = 0;
			sliceStep = 0;
			scalarValue = null;
			imageFileName = null;

			FilePath = Path.GetDirectoryName( name );
			// Slice files sit beside the description file: for a file named scan.inf, slice 1 is
			// the same directory plus \scan_1.img.
			FileNamePrefix = @"\" + Path.GetFileNameWithoutExtension( name ) + "_";
		}

		public double[] ScalarValue
		{
			get
			{
				return scalarValue;
			}
		}

		public string[] ImageFileName
		{
			get
			{
				return imageFileName;
			}
		}

		public int ImageFileValue
		{
			get
			{
				return imageValue;
			}
		}

		public int MatrixSize
		{
			get
			{
				return matrixSize;
			}
		}

		public double FOV
		{
			get
			{
				return fov;
			}
		}

		public double SliceStep
		{
			get
			{
				return sliceStep;
			}
		}


		// InfFileを読む
		// ここでエラーが出る状態は、書き込み権限がない場合を除けば通常ない
		public override bool Read()
		{
			// Whenever Read returns it reports true; bad or missing content shows up instead as an
			// exception from parsing or indexing the line list.
			ArrayList filelines = readFileLines();
			fileLinesToInfomation( ref filelines );

			return true;
		}


		// ファイルが存在するか判定
		public override bool Exists()
		{
			FileInfo info = new FileInfo( name );

			return info.Exists;
		}


		// 得られた文字列からInf情報を得る
		private void fileLinesToInfomation( ref ArrayList filelines )
		{
			// The first four lines must be, in order, the slice count, matrix size, FOV and slice
			// step; Convert parses them with the current culture.
			imageValue = Convert.ToInt32( filelines[0] );
			matrixSize = Convert.ToInt32( filelines[1] );
			fov = Convert.ToDouble( filelines[2] );
			sliceStep = Convert.ToDouble( filelines[3] );

			// The arrays are sized from the first line, so a count larger than the number of slice
			// lines makes filelines[value + 4] throw.
			imageFileName = new string[imageValue];
			scalarValue = new double[imageValue];
			for ( int value = 0; value < imageValue; value++ )
			{
				// Slice lines start at index 4; file names are numbered from 1 while array indices
				// start at 0.
				string infinfo = (string)filelines[value + 4];
				double scalar;
				short max;

				fileLineToInfomation( ref infinfo, out scalar, out max );
				string file = FilePath + FileNamePrefix + ( value+1 ).ToString() + FileNameSuffix;
				scalarValue[value] = scalar;
				imageFileName[value] = file;
			}
		}

		// 一行分の情報を文字列から取る
		private void fileLineToInfomation( ref string line, out double scalarvalue, out short maxvalue )
		{
			int code;

			// ","を探す
			for ( code = 0; code < line.Length; code++ )
			{
				if ( line[code] == ',' )
				{
					break;
				}
			}

			// code stops on the first comma, or at line.Length when there is none, in which case
			// the next Substring gets a negative length and throws.
			scalarvalue = Convert.ToDouble( line.Substring( 0, code ) );
			// Skips the comma and the one character after it, so "1.5, 2000" yields 1.5 and 2000.
			maxvalue = Convert.ToInt16( line.Substring( code + 2, line.Length - ( code + 2 ) ) );
		}


		// InfFileを読み込む
		private ArrayList readFileLines()
		{
			StreamReader infFile = null;
			ArrayList readdata = new ArrayList();

			// Any exception while opening or reading is caught below, so a missing or unreadable
			// file yields an empty or partial list rather than an error from this method.
			try
			{
				infFile = new StreamReader( File.OpenRead( name ), System.Text.Encoding.ASCII );
				infFile.BaseStream.Seek( 0, SeekOrigin.Begin );

				// Peek returns -1 only at end of stream, so a last line without a newline is still
				// added.
				while ( infFile.Peek() > -1 )
				{
					readdata.Add( infFile.ReadLine() );
				}
			}
			catch ( Exception )
			{
			}
			finally
			{
				if ( infFile != null )
				{
					infFile.Close();
				}
			}

			return readdata;
		}
	}
}
