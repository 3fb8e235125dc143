/*
 * Holds a three-component float vector as a mutable value type, with the arithmetic and XML
 * reading and writing built on it. The operators work on each component separately. The vector
 * methods build on each other: GetVectorValue takes the square root of the inner product of the
 * vector with itself, GetUnitVector divides by that length, and GetAngle combines both lengths
 * with the inner product. WriteXML emits a Coordinate element with X, Y and Z children. ReadXML
 * scans a reader for that element and fills the fields in place, so it has to be called on a
 * variable rather than on a copy.
 */
using System;
using System.Xml;

namespace Analysis.Library
{
  /// <summary>
  /// CoordinateF の概要の説明です。
  /// </summary>
  [Serializable()]
  public struct CoordinateF : ICloneable, IXML_IO
  {
    #region メンバ変数
    private const string XMLElement_Coordinate = "Coordinate";
    private const string XMLLocalName_X = "X";
    private const string XMLLocalName_Y = "Y";
    private const string XMLLocalName_Z = "Z";

		public float X;
		public float Y;
		public float Z;
		/// <summary>
		/// Never assigned, so it keeps the struct default with all three components 0; IsEmpty
		/// compares against it.
		/// </summary>
		public static readonly CoordinateF Empty;
    #endregion 

    #region コンストラクタ
	  public CoordinateF( float xval, float yval, float zval )
    {
      X = xval;
      Y = yval;
      Z = zval;
    }
    #endregion

    #region プロパティ
    public bool IsEmpty
    {
      get
      {
        // Goes through the exact comparison in Equals, so (0,0,0) and (-0,0,0) count as empty, but
        // a tiny component such as 1e-7 or any NaN component does not.
        return Equals(Empty);
      }
    }
    #endregion 

    #region 演算子
    /// <summary>
    /// Divides component by component; under float rules a zero component in s2 yields infinity or
    /// NaN in that component instead of throwing.
    /// </summary>
    public static CoordinateF operator/( CoordinateF s1, CoordinateF s2 )
    {
      CoordinateF calc;
      calc.X = s1.X / s2.X;
      calc.Y = s1.Y / s2.Y;
      calc.Z = s1.Z / s2.Z;
      return calc;
    }

    /// <summary>
    /// A component-wise product, not the inner or outer product: (1,2,3) times (4,5,6) gives
    /// (4,10,18).
    /// </summary>
    public static CoordinateF operator*( CoordinateF s1, CoordinateF s2 )
    {
      CoordinateF calc;
      calc.X = s1.X * s2.X;
      calc.Y = s1.Y * s2.Y;
      calc.Z = s1.Z * s2.Z;
      return calc;
    }

    public static CoordinateF operator+( CoordinateF s1, CoordinateF s2 )
    {
      CoordinateF calc;
      calc.X = s1.X + s2.X;
      calc.Y = s1.Y + s2.Y;
      calc.Z = s1.Z + s2.Z;
      return calc;
    }

    public static CoordinateF operator-( CoordinateF s1, CoordinateF s2 )
    {
      CoordinateF calc;
      calc.X = s1.X - s2.X;
      calc.Y = s1.Y - s2.Y;
      calc.Z = s1.Z - s2.Z;
      return calc;
    }
    #endregion 

    #region メソッド
    /// <summary>
    /// Format is passed to each float's ToString, so "F1" renders (1.5,2,3) as "[ 1.5, 2.0, 3.0 ]"
    /// when the current culture uses a point as decimal separator.
    /// </summary>
    public string ToString( string Format )
    {
      string str;
      str  = "[ ";
      str += X.ToString(Format);
      str += ", ";
      str += Y.ToString(Format);
      str += ", ";
      str += Z.ToString(Format);
      str += " ]";
      return str;
    }

    public override string ToString()
    {
      string str;
      str  = "[ ";
      str += X.ToString();
      str += ", ";
      str += Y.ToString();
      str += ", ";
      str += Z.ToString();
      str += " ]";
      return str;
    }

    /// <summary>
    /// Each component is compared exactly with no tolerance, so a NaN component makes the result
    /// false even when the instance is compared with itself.
    /// </summary>
    public override bool Equals(object obj)
    {
      bool ret = true;
      CoordinateF s = (CoordinateF)obj;

      if(s.X != X)
      {
        ret = false;
      }

      if(s.Y != Y)
      {
        ret = false;
      }

      if(s.Z != Z)
      {
        ret = false;
      }

      return ret;
    }
    
    public override int GetHashCode()
    {
      return base.GetHashCode ();
    }
    #endregion 

    #region ICloneable メンバ

    /// <summary>
    /// Returns a boxed copy; because the struct holds only value fields, a plain assignment gives
    /// an equal result.
    /// </summary>
    public object Clone()
    {
      CoordinateF o = new CoordinateF(X,Y,Z);
      return o;
    }

    #endregion

    #region IXML_IO Member

    /// <summary>
    /// Writes into the fields of the instance it is called on. Child elements other than X, Y and Z
    /// are skipped, and a missing child leaves that field unchanged.
    /// </summary>
    public void ReadXML(System.Xml.XmlTextReader reader)
    {
      // Skips forward until a node named Coordinate; if none follows, the method returns at the
      // end of input.
      while(reader.Name != XMLElement_Coordinate)
      {
        if(!reader.Read()) return;
      }

      while( reader.Read() )
      {
        if(reader.NodeType == XmlNodeType.Element)
        {
          if(reader.LocalName.Equals(XMLLocalName_X))
          {
            // ReadString returns the element's text, and Convert.ToSingle parses it in the current
            // culture, the same culture that the ToString calls in WriteXML use.
            X = Convert.ToSingle(reader.ReadString());
          }
          else if (reader.LocalName.Equals(XMLLocalName_Y))
          {
            Y = Convert.ToSingle(reader.ReadString());
          }
          else if (reader.LocalName.Equals(XMLLocalName_Z))
          {
            Z = Convert.ToSingle(reader.ReadString());
          }
        }
        else if( reader.NodeType == XmlNodeType.EndElement &&
                 reader.Name     == XMLElement_Coordinate)
        {
          // Returns on the closing Coordinate tag, leaving the reader positioned there for the
          // caller's next read.
          return;
        }
      }
    }

    /// <summary>
    /// Each component is written as text with the current culture's number format, inside one
    /// Coordinate element.
    /// </summary>
    public void WriteXML(System.Xml.XmlTextWriter writer)
    {
      writer.WriteStartElement(XMLElement_Coordinate);

      writer.WriteElementString(XMLLocalName_X, X.ToString());
      writer.WriteElementString(XMLLocalName_Y, Y.ToString());
      writer.WriteElementString(XMLLocalName_Z, Z.ToString());

      writer.WriteEndElement();
    }

    #endregion

    #region Method
    public void Initialize()
    {
      X = 0;
      Y = 0;
      Z = 0;
    }

    /// <summary>
    /// Each component goes through ArithmeticConstant.RoundOff and is then cast to int; the cast
    /// drops any fraction that is left.
    /// </summary>
    public Coordinate RoundOff()
    {
      Coordinate c;

      c.X = (int)ArithmeticConstant.RoundOff(X);
      c.Y = (int)ArithmeticConstant.RoundOff(Y);
      c.Z = (int)ArithmeticConstant.RoundOff(Z);

      return c;
    }

    public void GetCoordinate(out float x, out float y, out float z)
    {
      x = X;
      y = Y;
      z = Z;
    }

    public void SetCoordinate(float x, float y, float z)
    {
      X = x;
      Y = y;
      Z = z;
    }

    /// <summary>
    /// For example, (6,8,0) has length 10 and gives (0.6,0.8,0). When
    /// ArithmeticConstant.EqualsErrorRange treats the length as equal to 0, the method returns the
    /// zero vector instead of dividing.
    /// </summary>
    public CoordinateF GetUnitVector()
    {
      float value = GetVectorValue();
      CoordinateF ret;

      if ( ArithmeticConstant.EqualsErrorRange(value, 0.0) == false )
      {
        ret = new CoordinateF(X / value, Y / value, Z / value);
      }
      else
      {
        ret = new CoordinateF(0, 0, 0);
      }
      return ret;
    }

    public float GetVectorValue()
    {
      // For example, (3,4,0) has an inner product with itself of 25, so its length is 5.
      float ret = (float) Math.Sqrt(GetInnerProduct(this));
      return ret;
    }

    public float GetInnerProduct(CoordinateF vector)
    {
      float ret = X * vector.X + Y * vector.Y + Z * vector.Z;
      return ret;
    }

    /// <summary>
    /// The cross product of this vector and the argument, in that order: (1,0,0) with (0,1,0) gives
    /// (0,0,1), and swapping the operands flips the sign.
    /// </summary>
    public CoordinateF GetOuterProduct(CoordinateF vector)
    {
      CoordinateF ret;

      ret.X = Y * vector.Z - vector.Y * Z;
      ret.Y = Z * vector.X - vector.Z * X;
      ret.Z = X * vector.Y - vector.X * Y;

      return ret;
    }

    public static float GetInnerProduct(CoordinateF vectorA, CoordinateF vectorB)
    {
      float ret = vectorA.X * vectorB.X + vectorA.Y * vectorB.Y + vectorA.Z * vectorB.Z;
      return ret;
    }

    /// <summary>
    /// Gives the same result as the instance method called on vectorA.
    /// </summary>
    public static CoordinateF GetOuterProduct(CoordinateF vectorA, CoordinateF vectorB)
    {
      CoordinateF ret;

      ret.X = vectorA.Y * vectorB.Z - vectorB.Y * vectorA.Z;
      ret.Y = vectorA.Z * vectorB.X - vectorB.Z * vectorA.X;
      ret.Z = vectorA.X * vectorB.Y - vectorB.X * vectorA.Y;

      return ret;
    }

    /// <summary>
    /// For example, (1,0,0) and (0,1,0) have an inner product of 0, so Acos gives pi/2 before
    /// ArithmeticConstant.ToDegree is applied.
    /// </summary>
    public static float GetAngle(CoordinateF vectorA, CoordinateF vectorB)
    {
      float ret;
      float absA = vectorA.GetVectorValue();
      float absB = vectorB.GetVectorValue();
      float inout = GetInnerProduct(vectorA, vectorB);

      // If either vector has zero length the division gives NaN. A ratio pushed past ±1 by
      // rounding is held to ±1, so parallel vectors give 0 and opposite ones 180.
      ret = (float) Math.Acos( Math.Max( -1.0, Math.Min( 1.0, inout / (absA * absB) ) ) );

      if ( ret < 0 )
      {
        ret = -ret;
      }

      ret = ArithmeticConstant.ToDegree(ret);

      return ret;
    }
    #endregion
  }
}
