/*
 * Holds three float angles named for the X, Y and Z axes. It supports per-axis addition and
 * subtraction, exact value comparison, cloning, and reading and writing an XML Angle element with
 * Alpha, Beta and Gamma children. The constructor, ToString, GetAngle and SetAngle all take or
 * show the values in alpha, gamma, beta order. The XML methods use alpha, beta, gamma order
 * instead, so positional arguments must follow the former. ReadXML reads back what WriteXML
 * writes, parsing each value under the current culture that formatted it.
 */
using System;
using System.Xml;

namespace Analysis.Library
{
    /// <summary>
    /// 角度を格納する構造体．
    /// </summary>
    public struct AngleF : ICloneable, IXML_IO
    {
        /// <summary>
        /// These names are shared by ReadXML and WriteXML; renaming one makes ReadXML skip elements
        /// written under the old name.
        /// </summary>
        private const string XMLElement_Angle = "Angle";						//XML要素名[角度]
        private const string XMLLocalName_Alpha = "Alpha";					//XML内部区分名[X軸角度]
        private const string XMLLocalName_Beta = "Beta";						//XML内部区分名[Y軸角度]
        private const string XMLLocalName_Gamma = "Gamma";					//XML内部区分名[Z軸角度]

        #region フィールド
        /// <summary>X軸角度</summary>
        public float Alpha;
        /// <summary>Z軸角度</summary>
        public float Gamma;
        /// <summary>Y軸角度</summary>
        public float Beta;
        #endregion

        #region 初期化
        /// <summary>
        /// コンストラクタ．
        /// </summary>
        /// <param name="alpha">X軸角度</param>
        /// <param name="gamma">Z軸角度</param>
        /// <param name="beta">Y軸角度</param>
        public AngleF(float alpha, float gamma, float beta)
        {
            // Arguments arrive as alpha, gamma, beta, so new AngleF(10, 20, 30) gives Alpha 10,
            // Gamma 20 and Beta 30.
            this.Alpha = alpha;
            this.Beta = beta;
            this.Gamma = gamma;
        }
        #endregion

        #region 演算子
        /// <summary>
        /// 角度の足し算．
        /// </summary>
        /// <param name="s1">足す値[1]</param>
        /// <param name="s2">足す値[2]</param>
        /// <returns>足した値</returns>
        public static AngleF operator +(AngleF s1, AngleF s2)
        {
            // Left unassigned; it is definitely assigned only because all three fields are set
            // below, so any new field must also be set here.
            AngleF s;

            // Each axis is added on its own with no wrapping into a range: 350 + 20 on Alpha gives
            // 370.
            s.Alpha = s1.Alpha + s2.Alpha;
            s.Beta = s1.Beta + s2.Beta;
            s.Gamma = s1.Gamma + s2.Gamma;

            return (s);
        }
        /// <summary>
        /// 角度の引き算．
        /// </summary>
        /// <param name="s1">引かれる値</param>
        /// <param name="s2">引く値</param>
        /// <returns>引いた値</returns>
        public static AngleF operator -(AngleF s1, AngleF s2)
        {
            AngleF s;

            // Per-axis difference, also without normalization: an Alpha of 10 minus 30 gives −20.
            s.Alpha = s1.Alpha - s2.Alpha;
            s.Beta = s1.Beta - s2.Beta;
            s.Gamma = s1.Gamma - s2.Gamma;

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
            // Printed order is Alpha, Gamma, Beta, matching the constructor rather than the XML
            // order.
            return "[ " + Alpha.ToString(Format) + ", " + Gamma.ToString(Format) + ", " + Beta.ToString(Format) + " ]";
        }
        /// <summary>
        /// このインスタンスの値を等価な文字列に変換します．
        /// </summary>
        /// <returns>現在の Object を表す文字列</returns>
        public override string ToString()
        {
            return "[ " + Alpha.ToString() + ", " + Gamma.ToString() + ", " + Beta.ToString() + " ]";
        }
        /// <summary>
        /// 指定されたオブジェクトが、現在のインスタンスと等価であるかどうかを、値を比較することによって判断します．
        /// </summary>
        /// <param name="obj">現在のインスタンスと比較する値</param>
        /// <returns>obj が現在のインスタンスと等しい場合は true．そうでない場合は false</returns>
        public override bool Equals(object obj)
        {
            bool flg = true;

            // Unboxing cast: obj must be a boxed AngleF, otherwise the cast throws instead of
            // returning false.
            AngleF angle = (AngleF)obj;

            // Each axis is compared exactly as a float, so 0.1f and 0.10001f differ; one mismatch
            // is enough for false, but all three are checked.
            if (angle.Alpha != this.Alpha)
            {
                flg = false;
            }
            if (angle.Beta != this.Beta)
            {
                flg = false;
            }
            if (angle.Gamma != this.Gamma)
            {
                flg = false;
            }

            return flg;
        }
        /// <summary>
        /// 現在のインスタンスのハッシュ コードとして機能する値を返します．
        /// </summary>
        /// <returns>現在のインスタンスのハッシュ コード</returns>
        public override int GetHashCode()
        {
            // Uses the default value-type hash rather than one built from the three angles.
            return (base.GetHashCode());
        }

        #region ICloneable メンバ

        /// <summary>
        /// このオブジェクトのコピーである新しいオブジェクトを生成します．
        /// </summary>
        /// <returns>このインスタンスのコピー</returns>
        public Object Clone()
        {
            // Returned boxed as object; cast back with (AngleF) to use the copy.
            AngleF obj = new AngleF(this.Alpha, this.Gamma, this.Beta);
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
            // Skips forward to a node named Angle and returns with every field unchanged if the
            // stream ends first; because AngleF is a struct, call this on a variable rather than a
            // copy, or the values read are lost.
            while (reader.Name != XMLElement_Angle)
            {
                if (!reader.Read()) return;
            }
            // Child elements with other names are ignored, and any of Alpha, Beta or Gamma that is
            // missing keeps its previous value.
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    #region デフォルトの位置で，XML要素が来たとき
                    case XmlNodeType.Element:
                        if (reader.LocalName.Equals(XMLLocalName_Alpha))
                        {
                            // ReadString returns the element's text, which Convert.ToSingle parses
                            // under the current culture; it throws on malformed text.
                            this.Alpha = Convert.ToSingle(reader.ReadString());
                        }
                        else if (reader.LocalName.Equals(XMLLocalName_Beta))
                        {
                            this.Beta = Convert.ToSingle(reader.ReadString());
                        }
                        else if (reader.LocalName.Equals(XMLLocalName_Gamma))
                        {
                            this.Gamma = Convert.ToSingle(reader.ReadString());
                        }
                        break;
                    #endregion
                    case XmlNodeType.EndElement:
                        // Only the closing Angle tag ends the read, and it leaves the reader
                        // positioned on that tag.
                        if (reader.Name == XMLElement_Angle)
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
            // Values are formatted under the current culture, so 1.5 may be written as 1,5 where
            // the comma is the decimal mark; ReadXML must run under the same culture.
            writer.WriteStartElement(XMLElement_Angle);
            writer.WriteElementString(XMLLocalName_Alpha, this.Alpha.ToString());
            writer.WriteElementString(XMLLocalName_Beta, this.Beta.ToString());
            writer.WriteElementString(XMLLocalName_Gamma, this.Gamma.ToString());
            writer.WriteEndElement();
        }

        #endregion
        /// <summary>
        /// 初期化を行います．
        /// </summary>
        public void Initialize()
        {
            // Resets all three axes to zero, the same state as default(AngleF).
            this.Alpha = 0.0f;
            this.Beta = 0.0f;
            this.Gamma = 0.0f;
        }

        /// <summary>
        /// 角度を取得．
        /// </summary>
        /// <param name="alpha">X軸角度</param>
        /// <param name="gamma">Z軸角度</param>
        /// <param name="beta">Y軸角度</param>
        public void GetAngle(out float alpha, out float gamma, out float beta)
        {
            // Out parameters follow alpha, gamma, beta order, matching the constructor.
            alpha = this.Alpha;
            beta = this.Beta;
            gamma = this.Gamma;
        }
        /// <summary>
        /// 角度を設定．
        /// </summary>
        /// <param name="alpha">X軸角度</param>
        /// <param name="gamma">Z軸角度</param>
        /// <param name="beta">Y軸角度</param>
        public void SetAngle(float alpha, float gamma, float beta)
        {
            // Argument order matches the constructor: alpha, gamma, beta.
            this.Alpha = alpha;
            this.Gamma = gamma;
            this.Beta = beta;
        }
        #endregion
    }
}
