/*
 * Loads a volume described by an InfFile. Each listed slice file is read as raw 16-bit values into
 * a D2ImageData, and the slices together form a D3ImageData. That volume is then mirrored, swapped
 * and scaled by each slice's scalar, and is finally wrapped with header information in baseData.
 * The constructor already parses the description file, so Exists and Read rely on it. Read opens
 * no slice until Exists has passed.
 */
using System;
using System.Drawing;
using System.IO;

namespace Analysis.Library
{
	/// <summary>
	/// InfImageFile の概要の説明です。
	/// </summary>
	public class InfImageFile : ImageFile
	{
		private InfFile infFile;
		private D3ImageData volumeData;

		public InfImageFile( string filename ) :
			base( filename, FileTypes.InfImage )
		{
			// The description is read here, before Read, because Exists needs its file count and
			// names.
			infFile = new InfFile( name );
			infFile.Read();
		}

		public InfFile InfFile
		{
			get
			{
				return infFile;
			}
		}


		// InfImageファイルを読む
		// ここでエラーが出る状態は、書き込み権限がない場合を除けば通常ない
		public override bool Read()
		{
			// 適切なファイルか確認
			if ( !Exists() )
			{
				return false;
			}

			// ファイル読み取り
			if ( !getImageData() )
			{
				return false;
			}

			// Mirror
			volumeData.SortMirrorReversedImage();

			// Swap
			volumeData.Swap();

			// スカラー値を乗算
			multiplyScalarValue();

			// ヘッダ情報作る
			HeaderInformation header = makeHeaderInformation();

			// The header is built after multiplyScalarValue, so the max and min it records come
			// from the scaled data.
			baseData = new BaseData( volumeData, header );

			return true;
		}


		// ファイルが存在するか判定
		public override bool Exists()
		{
			// InfFileの構造に依存している

			// 指定ファイルの数
			int fileValue = infFile.ImageFileValue;

			// ImageFileValueが0以下の場合
			if ( fileValue < 1 )
			{
				// A zero or negative count fails here, so Read never builds an empty volume.
				return false;
			}

			FileInfo info;
			string[] filename = infFile.ImageFileName;
			for ( int value = 0; value < fileValue; value++ )
			{
				info = new FileInfo( filename[value] );
				// Every listed slice file must exist; the first missing one ends the check.
				if ( !info.Exists )
				{
					return false;
				}
			}

			return true;
		}


		//スカラー値を乗算する
		private void multiplyScalarValue()
		{
			for ( int value = 0; value < volumeData.D2ImageNumber; value++ )
			{
				// The slice at each index is multiplied by the scalar from the description line
				// with the same index, after mirroring and swapping have run.
				volumeData[value].MultiplyOffsetValue( infFile.ScalarValue[value] );
			}
		}


		// ヘッダー情報作る
		private HeaderInformation makeHeaderInformation()
		{
			HeaderInformation header;

			// データ情報作る
			DataInformation data = makeDataInformation();

			// 患者情報作る
			PatientInformation patient = makePatientInformation();

			// 断層情報作る
			TomographyInformation tomography = makeTomographyInformation();

			header = new HeaderInformation( patient, data, tomography );

			return header;
		}


		// データ情報作る
		private DataInformation makeDataInformation()
		{
			DataInformation data;

			int matrixSize = infFile.MatrixSize;
			int imageValue = infFile.ImageFileValue;
			short max;
			short min;
			volumeData.GetMaxMinValue( out max, out min );
			double thickness = infFile.SliceStep;
			CoordinateF pixelDistance;
			// FOV 240 with matrix 512 gives 240/511, about 0.47 per pixel; a matrix size of 1
			// divides by zero and gives an infinite or NaN spacing.
			float xy = (float)( infFile.FOV / ( matrixSize - 1 ) );
			pixelDistance = new CoordinateF( xy, xy, (float)thickness );

			data = new DataInformation( matrixSize, imageValue, 1, max, min, thickness, pixelDistance );

			return data;
		}


		// 患者情報作る
		private PatientInformation makePatientInformation()
		{
			PatientInformation patient = new PatientInformation();

			return patient;
		}


		// 断層情報作る
		private TomographyInformation makeTomographyInformation()
		{
			TomographyInformation tomography;

			double dSidv = infFile.FOV;

			tomography = new TomographyInformation( dSidv );

			return tomography;
		}


		// 画像データ取る
		private bool getImageData()
		{
			if ( readData() )
			{
				return true;
			}

			return false;
		}

		//画像データ読み込み
		private bool readData()
		{
			D2ImageData[] d2s;
			Size size;
			bool success = true;


			// Every slice is read as a square of MatrixSize by MatrixSize.
			size = new Size( infFile.MatrixSize, infFile.MatrixSize );
			d2s = new D2ImageData[infFile.ImageFileValue];
			for ( int index = 0; index < infFile.ImageFileValue; index++ )
			{
				// Reading stops at the first slice that fails; volumeData is then not replaced,
				// and Read returns false before using it.
				D2ImageData d2 = oneImageReadData( infFile.ImageFileName[index], size );
				if ( d2 != null )
				{
					d2s[index] = d2;
				}
				else
				{
					success = false;
					break;
				}
			}

			//格納
			if ( success )
			{
				volumeData = new D3ImageData( d2s, size );
			}

			return success;
		}


		//１枚分のデータ読み込み
		private D2ImageData oneImageReadData( string filename, Size size )
		{
			FileStream fp = null;
			BinaryReader b = null;
			D2ImageData d2 = null;

			try
			{
				fp = new FileStream( filename, FileMode.Open, FileAccess.Read );

				b = new BinaryReader( fp ); //ストリームから読む

				// Reads Width*Height little-endian Int16 values; a shorter file throws
				// EndOfStreamException, which the catch turns into a null result, and bytes past
				// that count are ignored.
				short[] data = new short[size.Width * size.Height];
				//１枚分格納
				for ( int index = 0; index < size.Width * size.Height; index++ )
				{
					data[index] = b.ReadInt16();
				}

				d2 = new D2ImageData( data, size );
			}
			catch ( Exception )
			{
			}
			finally
			{
				if ( b != null )
				{
					b.Close();
				}
				if ( fp != null )
				{
					fp.Close();
				}
			}

			return d2;
		}
	}
}
