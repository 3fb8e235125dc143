/*
 * Holds an integer X, Y, Z point with per-axis addition and subtraction, exact equality, cloning
 * and conversion to the float CoordinateF. It also reads and writes an XML Coordinate element with
 * X, Y and Z children. ReadXML scans forward to that element and fills fields from its children
 * until the closing tag, so it reads back what WriteXML writes. IsEmpty compares against the
 * static Empty, which is never assigned and so holds zero on every axis.
 */
using System;
using System.Xml;
using SurgicalSystem;


namespace Analysis.Library
{
    /// <summary>
    /// 絶対デカルト座標を表す，整数型の構造体．
    /// </summary>
    public struct Coordinate: ICloneable,IXML_IO
    {
        /// <summary>
        /// These names are shared by ReadXML and WriteXML; renaming one makes ReadXML skip elements
        /// written under the old name.
        /// </summary>
        private const string XMLElement_Coordinate = "Coordinate";				//XML要素名[座標]
        private const string XMLLocalName_X = "X";								//XML内部区分名[X座標]
        private const string XMLLocalName_Y = "Y";								//XML内部区分名[Y座標]
        private const string XMLLocalName_Z = "Z";								//XML内部区分名[Z座標]

        #region フィールド
        /// <summary>全ての座標を0に初期化されたデータ</summary>
        public readonly static Coordinate Empty;
        /// <summary>X座標</summary>
        public int X;
        /// <summary>Y座標</summary>
        public int Y;
        /// <summary>Z座標</summary>
        public int Z;
        #endregion

        #region 初期化
        /// <summary>
        /// 座標の絶対値を設定し，データを初期化したコンストラクタ．
        /// </summary>
        /// <param name="xval">X座標</param>
        /// <param name="yval">Y座標</param>
        /// <param name="zval">Z座標</param>
		public Coordinate(int xval, int yval, int zval)
        {
            this.X = xval;
            this.Y = yval;
            this.Z = zval;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 全ての座標が0かどうか．
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Goes through Equals, so (0, 0, 0) is empty while any nonzero axis, as in (0, 0,
                // 1), is not.
                return (Equals(Coordinate.Empty));
            }
        }
        #endregion

        #region 演算子

        /// <summary>
        /// 三次元座標データs1に，s2データを加算．
        /// </summary>
        /// <param name="s1">Coordinateのデータ</param>
        /// <param name="s2">Coordinateのデータ</param>
        /// <returns>s1に加算されたCoordinateのデータ</returns>
        public static Coordinate operator +(Coordinate s1, Coordinate s2)
        {
            // Unassigned local; it compiles only because all three fields are set before the
            // return.
            Coordinate s;

            // Plain int arithmetic per axis: (1, 2, 3) + (10, 20, 30) gives (11, 22, 33).
            s.X = s1.X + s2.X;
            s.Y = s1.Y + s2.Y;
            s.Z = s1.Z + s2.Z;

            return (s);
        }
        /// <summary>
        /// 三次元座標データs1から，s2データを減算．
        /// </summary>
        /// <param name="s1">Coordinateのデータ</param>
        /// <param name="s2">Coordinateのデータ</param>
        /// <returns>s1から減算されたCoordinateのデータ</returns>
        public static Coordinate operator -(Coordinate s1, Coordinate s2)
        {
            Coordinate s;

            // (5, 5, 5) − (1, 2, 3) gives (4, 3, 2); results may be negative.
            s.X = s1.X - s2.X;
            s.Y = s1.Y - s2.Y;
            s.Z = s1.Z - s2.Z;

            return (s);
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 表現形式が指定された文字列を使って，このインスタンスの値を等価な文字列に変換します．
        /// </summary>
        /// <param name="Format">数値の形式指定子文字列</param>
        /// <returns>指定した形式でフォーマットされた文字列</returns>
        public string ToString(string Format)
		{
            // Format applies to each integer, so D3 on (1, 2, 3) gives [ 001, 002, 003 ].
            return ("[ " + X.ToString(Format) + ", " + Y.ToString(Format) + ", " + Z.ToString(Format) + " ]");
			
		}

        /// <summary>
        /// このインスタンスの値を等価な文字列に変換します．
        /// </summary>
        /// <returns>現在の Object を表す文字列</returns>
        public override string ToString()
        {
            return ("[ " + X.ToString() + ", " + Y.ToString() + ", " + Z.ToString() + " ]");
        }
        /// <summary>
        /// 指定されたオブジェクトが、現在のインスタンスと等価であるかどうかを、値を比較することによって判断します．
        /// </summary>
        /// <param name="obj">現在のインスタンスと比較する値</param>
        /// <returns>objが現在のインスタンスと等しい場合は true．そうでない場合は false</returns>
        public override bool Equals(object obj)
        {
            bool flg = true;

            // Unboxing cast: obj must be a boxed Coordinate, otherwise the cast throws rather than
            // returning false.
            Coordinate coord = (Coordinate)obj;

            // Every axis is compared; one mismatch is enough for false, but all three are checked.
            if (coord.X != this.X)
            {
                flg = false;
            }
            if (coord.Y != this.Y)
            {
                flg = false;
            }
            if (coord.Z != this.Z)
            {
                flg = false;
            }

            return flg;
        }

        /// <summary>
        /// 現在のインスタンスのハッシュコードとして機能する値を返します．
        /// </summary>
        /// <returns>現在のインスタンスのハッシュコード</returns>
        public override int GetHashCode()
        {
            // Uses the default value-type hash rather than one built from X, Y and Z.
            return (base.GetHashCode());
        }


        #region ICloneable メンバ

        /// <summary>
        /// このオブジェクトのコピーである新しいオブジェクトを生成します．
        /// </summary>
        /// <returns>このインスタンスのコピー</returns>
        public Object Clone()
        {
            // Returned boxed as object; cast back with (Coordinate) to use the copy.
            Coordinate obj = new Coordinate(this.X, this.Y, this.Z);
            return (obj);
        }

        #endregion
        #region IXML_IO メンバ

        /// <summary>
        /// このコンポーネントのXML情報を読み上げる．
        /// </summary>
        /// <param name="reader">読み上げるReader</param>
        public void ReadXML(XmlTextReader reader)
        {
            // Advances to a node named Coordinate and returns with fields unchanged if the stream
            // ends first. Because this is a struct, call it on a variable rather than a copy, or
            // the values read are lost.
            while (reader.Name != XMLElement_Coordinate)
            {
                if (!reader.Read()) return;
            }
            // Child elements with other names are ignored, and any of X, Y or Z that is missing
            // keeps its previous value.
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    #region デフォルトの位置で，XML要素が来たとき
                    case XmlNodeType.Element:
                        if (reader.LocalName.Equals(XMLLocalName_X))
                        {
                            // Convert.ToInt32 parses the element text under the current culture
                            // and throws on empty or non-integer text such as 1.5.
                            this.X = Convert.ToInt32(reader.ReadString());
                        }
                        else if (reader.LocalName.Equals(XMLLocalName_Y))
                        {
                            this.Y = Convert.ToInt32(reader.ReadString());
                        }
                        else if (reader.LocalName.Equals(XMLLocalName_Z))
                        {
                            this.Z = Convert.ToInt32(reader.ReadString());
                        }
                        break;
                    #endregion
                    case XmlNodeType.EndElement:
                        // The closing Coordinate tag ends the read and leaves the reader
                        // positioned on it.
                        if (reader.Name == XMLElement_Coordinate)
                        {
                            return;
                        }
                        break;
                }

            }
        }


        /// <summary>
        /// このコンポーネントのXML情報を書き込む．
        /// </summary>
        /// <param name="writer">書き込むWriter</param>
        public void WriteXML(XmlTextWriter writer)
        {
            // Writes a Coordinate element with X, Y and Z children in that order, each holding the
            // integer as text; ReadXML accepts the children in any order.
            writer.WriteStartElement(XMLElement_Coordinate);
            writer.WriteElementString(XMLLocalName_X, this.X.ToString());
            writer.WriteElementString(XMLLocalName_Y, this.Y.ToString());
            writer.WriteElementString(XMLLocalName_Z, this.Z.ToString());
            writer.WriteEndElement();
        }

        #endregion
        /// <summary>
        /// 初期化を行います．
        /// </summary>
        public void Initialize()
        {
            // Gives the same zero state as Empty, so IsEmpty is true afterwards.
            this.X = 0;
            this.Y = 0;
            this.Z = 0;
        }

        /// <summary>
        /// 座標を取得する．
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <param name="z">Z座標</param>
        public void GetCoordinate(out Int32 x, out Int32 y ,out Int32 z)
        {
            // Out parameters come in X, Y, Z order.
            x = this.X;
            y = this.Y;
            z = this.Z;
        }

        /// <summary>
        /// 座標を指定する．
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <param name="z">Z座標</param>
        public void SetCoordinate(Int32 x, Int32 y, Int32 z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        /// <summary>
        /// 少数型の座標に変換する．
        /// </summary>
        /// <returns>変換した座標</returns>
        public CoordinateF ToSingle()
        {
            CoordinateF s;

            // Each int converts to the nearest float, so magnitudes above 2^24 can lose precision:
            // 16777217 becomes 16777216.
            s.X = (float)this.X;
            s.Y = (float)this.Y;
            s.Z = (float)this.Z;

            return (s);
        }
        
        #endregion
    }
}
