using System;
using System.Drawing;
using System.Xml;

namespace Analysis.Library
{
	/// <summary>
	/// 全ての行列クラスの代理クラス
	/// </summary>
	public class Matrix : ICloneable, IXML_IO
	{
		private const string XMLElement_Matrix = "Matrix";
		private const string XMLLocalName_Unit = "M_";

		private float[,] matrix;
		private Size size;
		/// <summary>
		/// Storage is [Height, Width], so the first index is the row.
		/// </summary>
		public Matrix(Size size)
		{
			matrix = new float[size.Height , size.Width];
			this.size = size;
		}
		public float this[int RankIndex , int RowIndex]
		{
			get
			{
				return matrix[RankIndex,RowIndex];
			}
			set
			{
				matrix[RankIndex,RowIndex] = value;
			}
		}
		public Size MatrixSize
		{
			get { return size;}
		}
		public float[,] Data
		{
			get { return matrix;}
		}
		/// <summary>
		/// 行列のユニットを作る
		/// </summary>
		public void SetUnit()
		{
			// ユニットを作る前にすべてゼロにする
			for(int I = 0 ; I < size.Height ; I++)
			{
				for(int q = 0 ; q < size.Width ; q ++)
					matrix[I,q] = 0;
			}

			// 右下がりのラインを１にする
			for(int i = 0 ; i < size.Height ; i++)
			{
				matrix[i,i] = 1;
			}
		}
		/// <summary>
		/// 行列のかけ算を行う。
		/// <code>
		///		A			:this
		///		B			:mtx
		///		C = A * B	:Cが戻り値となる
		/// </code>
		/// </summary>
		/// <param name="mtx">掛ける行列</param>
		/// <returns>積の行列</returns>
		public Matrix MatPro(Matrix mtx)
		{
			double temp;			// 行列の計算を補佐する一時的な値保存に使う
			// 2x2行列か3x3行列であること
			// ただしwidth = heightであること

			int size = this.size.Width;				// 行列のサイズは幅か高さだけでよくて,
													// かつ行列は正方行列でなければならない

			Matrix temp2 = new Matrix(this.size);
			for(int I = 0 ; I < size ; I++)
			{
				for(int i = 0 ; i < size ; i++)
				{
					temp = 0;
					for(int q = 0 ; q < size ; q++)
					{
						// Sums in double before the result is narrowed to float.
						temp += matrix[I,q]*mtx[q,i];
					}
					temp2[I,i] = (float)temp;
				}
			}
			return temp2;
		}

		/// <summary>
		/// 行列を使って、dataを座標変換する
		/// 座標変換後は、(X,Y,Z) --> (rx,ry,rz)に変換される。<para />
		/// ここでmatrixは３次元行列を想定している
		/// </summary>
		/// <param name="x">変換前x座標値</param>
		/// <param name="y">変換前y座標値</param>
		/// <param name="z">変換前z座標値</param>
		/// <param name="rx">変換座標x座標値</param>
		/// <param name="ry">変換座標y座標値</param>
		/// <param name="rz">変換座標z座標値</param>
		public void ScreenToWorld(float x , float y , float z , out float rx , out float ry , out float rz)
		{
			// x , y , z に行列をかけたものがそれぞれ rx , ry , rz となる
			rx = x * this.matrix[0,0] + y * this.matrix[0,1] + z * this.matrix[0,2];
			ry = x * this.matrix[1,0] + y * this.matrix[1,1] + z * this.matrix[1,2];
			rz = x * this.matrix[2,0] + y * this.matrix[2,1] + z * this.matrix[2,2];
		}
		/// <summary>
		/// 座標変換した座標値を返す
		/// </summary>
		/// <param name="coordinate">変換元点座標</param>
		/// <returns>変換後の点座標</returns>
		public CoordinateF ScreenToWorld ( CoordinateF coordinate )
		{
			float X = coordinate.X * matrix[0,0] + coordinate.Y * matrix[0,1] + coordinate.Z * matrix[0,2];
			float Y = coordinate.X * matrix[1,0] + coordinate.Y * matrix[1,1] + coordinate.Z * matrix[1,2];
			float Z = coordinate.X * matrix[2,0] + coordinate.Y * matrix[2,1] + coordinate.Z * matrix[2,2];
			return new CoordinateF ( X , Y , Z );
		}

		/// <summary>
		/// クローンを作る
		/// </summary>
		/// <returns>複製</returns>
		public Object Clone()
		{
			Matrix matrix = new Matrix( this.size );
			for(int i = 0 ; i < size.Height ; i++)
			{
				for(int q = 0 ; q < size.Width ; q++)
				{
					matrix[i,q] = this.matrix[i,q];
				}
			}
			return matrix;
		}
		/// <summary>
		/// XMLファイルから構成情報を読み込む
		/// </summary>
		/// <param name="reader">XMLReader</param>
		public void ReadXML(XmlTextReader reader)
		{
			// Element_Matrix 要素を見つけるまで読み込み
			while(reader.Name != XMLElement_Matrix) 
			{
				if(!reader.Read()) return;
			}
			while(reader.Read())
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					for(int i = 0 ; i < size.Height ; i++)
					{
						for(int q = 0 ; q < size.Width ; q++)
						{
							// Element names join the row and column digits, so indices of 10 or
							// more become ambiguous. For example, M_111 could be (1,11) or (11,1).
							if(reader.LocalName.Equals(XMLLocalName_Unit+i.ToString()+q.ToString()))
							{
								matrix[i,q] = Convert.ToSingle(reader.ReadString());
								reader.Read();
							}
						}
					}
				}
				// Element_Matrix 要素の終了を見つけたらループを抜ける
				if(reader.NodeType == XmlNodeType.EndElement && reader.Name == XMLElement_Matrix)
				{
					return;
				}
			}
		}

		/// <summary>
		/// XMLファイルへ構成情報を書き出す
		/// </summary>
		/// <param name="writer">XMLWriter</param>
		public void WriteXML(XmlTextWriter writer)
		{
			// Element_Matrix 要素を開始する
			writer.WriteStartElement(XMLElement_Matrix);
			// Element_Matrix 要素に対して行列を構成する各値をセットする

			for(int i = 0 ; i < size.Height ; i++)
			{
				for(int q = 0 ; q < size.Width ; q++)
				{
					// Values use the current culture's format. ReadXML parses them with the same
					// culture.
					writer.WriteElementString(XMLLocalName_Unit + i.ToString() + q.ToString(),
																					matrix[i,q].ToString());
				}
			}
			// Element_Matrix 要素を終了する
			writer.WriteEndElement();
		}
	}

}
