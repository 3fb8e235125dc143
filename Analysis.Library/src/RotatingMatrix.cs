/*
 * Holds a 3 by 3 rotation as a pair of matrices: normal, built from three axis rotations, and
 * inverse, built from their transposes in the opposite order so that it undoes normal. SetRot
 * rebuilds both from three angles, SetUnit resets both to identity, and MatPro composes another
 * rotation into this one while keeping the pair consistent. After each of these, the optional
 * update callback runs so a view can redraw. Clone copies the pair without the callback. ReadXML
 * and WriteXML store the pair in a RotatingMatrix element with Normal and Inverse children.
 */
using System;
using System.Windows.Forms;

namespace Analysis.Library {
  /// <summary>
  /// 3*3回転行列
  /// </summary>
  public partial class RotatingMatrix : ICloneable, IXML_IO {
    /// <summary>
    /// This is the dimension of every matrix created here; MatrixSize wraps it as a 3 by 3 Size for
    /// the Matrix constructor.
    /// </summary>
    public const int RotatingMatrixSize = 3;
    private const string XMLElement_RotatingMatrix = "RotatingMatrix";
    private const string XMLElement_Normal = "Normal";
    private const string XMLElement_Inverse = "Inverse";

    public readonly System.Drawing.Size MatrixSize = new System.Drawing.Size(RotatingMatrixSize, RotatingMatrixSize);
    private Matrix normal;
    private Matrix inverse;
    /// <summary>
    /// This optional callback runs after SetRot, SetUnit and MatPro change the matrices; null means
    /// no notification.
    /// </summary>
    private MethodInvoker update;

    /// <summary>
    /// A unit rotation.
    /// </summary>
    public RotatingMatrix() : this(null, null) {
      // The chained constructor leaves both fields null, so fresh matrices are made here before
      // SetUnit turns them into identity; update is still null, so no callback fires.
      this.normal = new Matrix(MatrixSize);
      this.inverse = new Matrix(MatrixSize);
      this.SetUnit();
    }

    /// <summary>
    /// Stores the two matrices as given, so the caller supplies a pair in which inverse undoes
    /// normal, as Clone does with copies of an existing pair.
    /// </summary>
    public RotatingMatrix(Matrix normal, Matrix inverse) {
      this.normal = normal;
      this.inverse = inverse;
    }

    /// <summary>
    /// 画像を再描画するためのメソッド
    /// </summary>
    public MethodInvoker Update {
      set { update = value; }
    }
    /// <summary>
    /// 法線ベクトル用回転行列
    /// </summary>
    public Matrix Normal {
      get { return this.normal; }
    }
    /// <summary>
    /// 法線ベクトル以外の回転行列
    /// </summary>
    public Matrix Inverse {
      get { return this.inverse; }
    }

    /// <summary>
    /// 3次元回転行列のセット
    /// </summary>
    /// <param name="alpha">🞤回転角</param>
    /// <param name="gamma">🞦回転角</param>
    /// <param name="beta">🞥回転角</param>
    public void SetRot(float alpha, float gamma, float beta){
      // The parameters come in the order alpha, gamma, beta: alpha turns about the x axis, gamma
      // about y and beta about z, as the matrix entries below show.
      float     rad_a, rad_b, rad_g,
                sin_a, cos_a,
                sin_g, cos_g,
                sin_b, cos_b;
      Matrix    matrix_x = new Matrix(MatrixSize), matrix_y = new Matrix(MatrixSize), matrix_z = new Matrix(MatrixSize), matrix_xy;

      rad_a = ArithmeticConstant.ToRadian(alpha);
      rad_b = ArithmeticConstant.ToRadian(beta);
      rad_g = ArithmeticConstant.ToRadian(gamma);
      sin_a = (float)Math.Sin(rad_a);
      cos_a = (float)Math.Cos(rad_a);
      sin_g = (float)Math.Sin(rad_g);
      cos_g = (float)Math.Cos(rad_g);
      sin_b = (float)Math.Sin(rad_b);
      cos_b = (float)Math.Cos(rad_b);

      // A sine or cosine within ArithmeticConstant's error range of zero is replaced by exactly 0,
      // so floating-point residue, as for the cosine of a right angle, does not carry into the
      // matrices.
      if(ArithmeticConstant.EqualsErrorRange((double)sin_a, 0.0)){
        sin_a = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)cos_a, 0.0)){
        cos_a = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)sin_g, 0.0)){
        sin_g = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)cos_g, 0.0)){
        cos_g = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)sin_b, 0.0)){
        sin_b = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)cos_b, 0.0)){
        cos_b = 0F;
      }

      // Each factor starts as identity, so only its own 2 by 2 block differs: X uses rows and
      // columns 1 and 2, Y uses 0 and 2, and Z uses 0 and 1.
      matrix_x.SetUnit();
      matrix_y.SetUnit();
      matrix_z.SetUnit();
      //行列X(これを大回転行列XTとする)に各回転角からの行列を代入
      matrix_x[1,1] = cos_a;
      matrix_x[1,2] = -sin_a;  
						  
      matrix_x[2,1] = sin_a;		  
      matrix_x[2,2] = cos_a;

      //行列Y(これを大回転行列YTとする)に各回転角からの行列を代入
      matrix_y[0,0] = cos_g;
      matrix_y[0,2] = sin_g;

      // For the y axis the sine signs sit the other way round from X and Z, with +sin at [0,2] and
      // -sin at [2,0], which is the usual form for rotation about y.
      matrix_y[2,0] = -sin_g;
      matrix_y[2,2] = cos_g;

      //行列Z((これを大回転行列ZTとする)に各回転角からの行列を代入
      matrix_z[0,0] = cos_b;
      matrix_z[0,1] = -sin_b;

      matrix_z[1,0] = sin_b;
      matrix_z[1,1] = cos_b;

      //転置行列Tはもちろん逆行列Iを求めるために
      //大回転行列に逆回転させる各回転角度を参考に作った行列を乗じ整理する。
      matrix_xy = matrix_x.MatPro(matrix_z);
      // normal is Y times (X times Z), each product taken by MatPro.
      normal = matrix_y.MatPro(matrix_xy);//大回転行列

      //更に)3dworldObject用に逆回転回帰行列で逆回転させる行列を作る。
      matrix_x.SetUnit();
      matrix_y.SetUnit();
      matrix_z.SetUnit();
      matrix_x[1,1] = cos_a;
      matrix_x[1,2] = sin_a;

      matrix_x[2,1] = -sin_a;
      matrix_x[2,2] = cos_a;

      matrix_y[0,0] = cos_g;
      matrix_y[0,2] = -sin_g;

      matrix_y[2,0] = sin_g;
      matrix_y[2,2] = cos_g;

      matrix_z[0,0] = cos_b;
      matrix_z[0,1] = sin_b;

      matrix_z[1,0] = -sin_b;
      matrix_z[1,1] = cos_b;

      matrix_xy = matrix_x.MatPro(matrix_y);
      // inverse is Z times (X times Y) of those transposes, the reverse of normal's Y, X, Z order,
      // so the pair multiplies to identity up to rounding.
      inverse = matrix_z.MatPro(matrix_xy);

      // The callback runs only after both fields are replaced, so a redraw never sees a new normal
      // with an old inverse.
      if(update != null) {
        update();
      }
    }
    /// <summary>
    /// 3次元回転行列のセット
    /// </summary>
    /// <param name="angle">回転角</param>
    public void SetRot(AngleF angle){
      // Same construction as the float overload, with the angles read from the AngleF value.
      float     rad_a, rad_b, rad_g,
        sin_a, cos_a,
        sin_g, cos_g,
        sin_b, cos_b;
      Matrix    matrix_x = new Matrix(MatrixSize), matrix_y = new Matrix(MatrixSize), matrix_z = new Matrix(MatrixSize), matrix_xy;

      rad_a = ArithmeticConstant.ToRadian(angle.Alpha);
      rad_b = ArithmeticConstant.ToRadian(angle.Beta);
      rad_g = ArithmeticConstant.ToRadian(angle.Gamma);
      sin_a = (float)Math.Sin(rad_a);
      cos_a = (float)Math.Cos(rad_a);
      sin_g = (float)Math.Sin(rad_g);
      cos_g = (float)Math.Cos(rad_g);
      sin_b = (float)Math.Sin(rad_b);
      cos_b = (float)Math.Cos(rad_b);

      if(ArithmeticConstant.EqualsErrorRange((double)sin_a, 0.0)){
        sin_a = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)cos_a, 0.0)){
        cos_a = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)sin_g, 0.0)){
        sin_g = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)cos_g, 0.0)){
        cos_g = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)sin_b, 0.0)){
        sin_b = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)cos_b, 0.0)){
        cos_b = 0F;
      }

      matrix_x.SetUnit();
      matrix_y.SetUnit();
      matrix_z.SetUnit();
      //行列X(これを大回転行列XTとする)に各回転角からの行列を代入
      matrix_x[1,1] = cos_a;
      matrix_x[1,2] = -sin_a;  
						  
      matrix_x[2,1] = sin_a;		  
      matrix_x[2,2] = cos_a;

      //行列Y(これを大回転行列YTとする)に各回転角からの行列を代入
      matrix_y[0,0] = cos_g;
      matrix_y[0,2] = sin_g;

      matrix_y[2,0] = -sin_g;
      matrix_y[2,2] = cos_g;

      //行列Z((これを大回転行列ZTとする)に各回転角からの行列を代入
      matrix_z[0,0] = cos_b;
      matrix_z[0,1] = -sin_b;

      matrix_z[1,0] = sin_b;
      matrix_z[1,1] = cos_b;

      //転置行列Tはもちろん逆行列Iを求めるために
      //大回転行列に逆回転させる各回転角度を参考に作った行列を乗じ整理する。
      matrix_xy = matrix_x.MatPro(matrix_z);
      normal = matrix_y.MatPro(matrix_xy);//大回転行列

      //更に)3dworldObject用に逆回転回帰行列で逆回転させる行列を作る。
      matrix_x.SetUnit();
      matrix_y.SetUnit();
      matrix_z.SetUnit();
      matrix_x[1,1] = cos_a;
      matrix_x[1,2] = sin_a;

      matrix_x[2,1] = -sin_a;
      matrix_x[2,2] = cos_a;

      matrix_y[0,0] = cos_g;
      matrix_y[0,2] = -sin_g;

      matrix_y[2,0] = sin_g;
      matrix_y[2,2] = cos_g;

      matrix_z[0,0] = cos_b;
      matrix_z[0,1] = sin_b;

      matrix_z[1,0] = -sin_b;
      matrix_z[1,1] = cos_b;

      matrix_xy = matrix_x.MatPro(matrix_y);
      inverse = matrix_z.MatPro(matrix_xy);

      if(update != null) {
        update();
      }
    }
    /// <summary>
    /// 3次元回転行列のセット
    /// </summary>
    /// <param name="angle">回転角</param>
    public void SetRot(Angle angle){
      // Same construction again, with the angles read from an Angle value.
      float     rad_a, rad_b, rad_g,
        sin_a, cos_a,
        sin_g, cos_g,
        sin_b, cos_b;
      Matrix    matrix_x = new Matrix(MatrixSize), matrix_y = new Matrix(MatrixSize), matrix_z = new Matrix(MatrixSize), matrix_xy;

      rad_a = ArithmeticConstant.ToRadian(angle.Alpha);
      rad_b = ArithmeticConstant.ToRadian(angle.Beta);
      rad_g = ArithmeticConstant.ToRadian(angle.Gamma);
      sin_a = (float)Math.Sin(rad_a);
      cos_a = (float)Math.Cos(rad_a);
      sin_g = (float)Math.Sin(rad_g);
      cos_g = (float)Math.Cos(rad_g);
      sin_b = (float)Math.Sin(rad_b);
      cos_b = (float)Math.Cos(rad_b);

      if(ArithmeticConstant.EqualsErrorRange((double)sin_a, 0.0)){
        sin_a = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)cos_a, 0.0)){
        cos_a = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)sin_g, 0.0)){
        sin_g = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)cos_g, 0.0)){
        cos_g = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)sin_b, 0.0)){
        sin_b = 0F;
      }
      if(ArithmeticConstant.EqualsErrorRange((double)cos_b, 0.0)){
        cos_b = 0F;
      }

      matrix_x.SetUnit();
      matrix_y.SetUnit();
      matrix_z.SetUnit();
      //行列X(これを大回転行列XTとする)に各回転角からの行列を代入
      matrix_x[1,1] = cos_a;
      matrix_x[1,2] = -sin_a;  
						  
      matrix_x[2,1] = sin_a;		  
      matrix_x[2,2] = cos_a;

      //行列Y(これを大回転行列YTとする)に各回転角からの行列を代入
      matrix_y[0,0] = cos_g;
      matrix_y[0,2] = sin_g;

      matrix_y[2,0] = -sin_g;
      matrix_y[2,2] = cos_g;

      //行列Z((これを大回転行列ZTとする)に各回転角からの行列を代入
      matrix_z[0,0] = cos_b;
      matrix_z[0,1] = -sin_b;

      matrix_z[1,0] = sin_b;
      matrix_z[1,1] = cos_b;

      //転置行列Tはもちろん逆行列Iを求めるために
      //大回転行列に逆回転させる各回転角度を参考に作った行列を乗じ整理する。
      matrix_xy = matrix_x.MatPro(matrix_z);
      normal = matrix_y.MatPro(matrix_xy);//大回転行列

      //更に)3dworldObject用に逆回転回帰行列で逆回転させる行列を作る。
      matrix_x.SetUnit();
      matrix_y.SetUnit();
      matrix_z.SetUnit();
      matrix_x[1,1] = cos_a;
      matrix_x[1,2] = sin_a;

      matrix_x[2,1] = -sin_a;
      matrix_x[2,2] = cos_a;

      matrix_y[0,0] = cos_g;
      matrix_y[0,2] = -sin_g;

      matrix_y[2,0] = sin_g;
      matrix_y[2,2] = cos_g;

      matrix_z[0,0] = cos_b;
      matrix_z[0,1] = sin_b;

      matrix_z[1,0] = -sin_b;
      matrix_z[1,1] = cos_b;

      matrix_xy = matrix_x.MatPro(matrix_y);
      inverse = matrix_z.MatPro(matrix_xy);

      if(update != null) {
        update();
      }
    }
    /// <summary>
    /// 単位行列に初期化
    /// </summary>
    public void SetUnit() {
      // Resets the existing matrix objects, unlike SetRot and MatPro, which assign new ones.
      normal.SetUnit();
      inverse.SetUnit();

      if(update != null) {
        update();
      }
    }
    /// <summary>
    /// 行列同士の積
    /// </summary>
    /// <param name="rotatingmatrix">回転行列</param>
    public void MatPro(RotatingMatrix rotatingmatrix){
      // The new normal is this normal times the other's normal, and the new inverse is the other's
      // inverse times this inverse, the reverse order, because the inverse of A·B is B⁻¹·A⁻¹.
      Matrix matrix = normal.MatPro(rotatingmatrix.normal);
      Matrix matrix2 = rotatingmatrix.inverse.MatPro(inverse);
      // Both products are computed before either field is assigned, so passing this instance
      // itself composes the rotation with its old values.
      this.normal = matrix;
      this.inverse = matrix2;

      if(update != null) {
        update();
      }
    }
    public object Clone() {
      // The copy gets cloned matrices but no update callback, so its changes notify nobody until
      // Update is set.
      RotatingMatrix rotatingmatrix = new RotatingMatrix((Matrix)normal.Clone(), (Matrix)inverse.Clone());
      return rotatingmatrix;
    }

    #region "XMLインターフェイス"
    public void ReadXML(System.Xml.XmlTextReader reader) {
      // Moves forward until the reader is on a node named RotatingMatrix, and returns with nothing
      // changed if the stream ends first.
      while(reader.Name != XMLElement_RotatingMatrix) {
        if(!reader.Read()) return;
      }

      // Normal and Inverse elements go to the existing matrices' own ReadXML, which fills them
      // without replacing the fields; other elements are skipped, and reading stops at the closing
      // RotatingMatrix tag.
      while(reader.Read()) {
        if(reader.NodeType == System.Xml.XmlNodeType.Element) {
          if(reader.Name == XMLElement_Normal) {
            normal.ReadXML(reader);
          }else if(reader.Name == XMLElement_Inverse) {
            inverse.ReadXML(reader);
          }
        }

        if(reader.NodeType == System.Xml.XmlNodeType.EndElement) {
          if(reader.Name == XMLElement_RotatingMatrix) {
            break;
          }
        }
      }
    }

    public void WriteXML(System.Xml.XmlTextWriter writer) {
      // Writes RotatingMatrix with a Normal child and then an Inverse child, each wrapping that
      // matrix's own XML, which is the layout ReadXML looks for.
      writer.WriteStartElement(XMLElement_RotatingMatrix);
      writer.WriteStartElement(XMLElement_Normal);
      normal.WriteXML(writer);
      writer.WriteEndElement();
      writer.WriteStartElement(XMLElement_Inverse);
      inverse.WriteXML(writer);
      writer.WriteEndElement();
      writer.WriteEndElement();
    }
    #endregion
  }
}
