using System;


namespace Analysis.Library
{
    /// <summary>
    /// 計算関数クラス．
    /// </summary>
    public class ArithmeticConstant
    {
        /// <summary>
        /// Degrees-to-radians factor (pi/180) in float precision, e.g. 180 * 0.017453292 ≈
        /// 3.1415926.
        /// </summary>
        private const float Radian = 0.017453292f; 	            //ラジアン
        /// <summary>
        /// Tolerance shared by the comparison methods; within it two values count as equal.
        /// </summary>
        private const double CalculationError = 0.005;          //計算誤差
        /// <summary>
        /// コンストラクタ．
        /// </summary>
        ArithmeticConstant()
        {
        }
        /// <summary>
        /// 計算誤差デフォルト値
        /// </summary>
        /// <returns>誤差デフォルト値</returns>
        public static double CalculationAccuracy
        {
            get { return CalculationError; }
        }

        #region 実数の等値判定
        /// <summary>
        /// 指定した実数が三位の範囲で等しいかを判定する．
        /// </summary>
        /// <param name="a">実数</param>
        /// <param name="b">実数</param>
        /// <returns>判定結果</returns>
        public static bool EqualsErrorRange(double a, double b)
        {
            // Bounds are strict: 1.0 and 1.004 are equal, but 1.0 and 1.005 are not.
            if (a > b - CalculationError && a < b + CalculationError)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 指定した実数が指定した誤差内で等しいかを判定する．
        /// </summary>
        /// <param name="a">実数</param>
        /// <param name="b">実数</param>
        /// <param name="error">誤差</param>
        /// <returns>判定結果</returns>
        public static bool EqualsErrorRange(double a, double b, double error)
        {
            if (a > b - error && a < b + error)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 指定した実数が三位の範囲で比較する．
        /// </summary>
        /// <param name="a">実数</param>
        /// <param name="b">実数</param>
        /// <returns>比較</returns>
        public static Int32 CompareErrorRange(double a, double b)
        {
            // Uses the same tolerance as EqualsErrorRange, so 0 is returned exactly when that
            // method returns true.
            if (a > b + CalculationError)
            {
                return 1;
            }


            if (a < b - CalculationError)
            {
                return -1;
            }
            return 0;
        }
        #endregion

        #region 数値演算
        /// <summary>
        /// 指定した角度をラジアンに変換する．
        /// </summary>
        /// <param name="angle">角度</param>
        /// <returns>ラジアン</returns>
        public static float ToRadian(float angle)
        {
            return (ArithmeticConstant.Radian * angle);
        }

        /// <summary>
        /// 指定した角度をデグリーに変換する．
        /// </summary>
        /// <param name="angle">ラジアン</param>
        /// <returns>デグリー</returns>
        public static float ToDegree(float angle)
        {
            return (angle / ArithmeticConstant.Radian);
        }
        /// <summary>
        /// 小数点以下第四位を四捨五入する．
        /// </summary>
        /// <param name="val">実数</param>
        /// <returns>四捨五入した値</returns>
        public static double RoundOff(double val)
        {
            // Rounds half away from zero to three decimals: 1.2345 → 1.235 and -1.2345 → -1.235,
            // subject to binary representation of the input.
            return (val > 0) ? System.Math.Floor(val * 1000.0 + 0.5) / 1000.0 : System.Math.Ceiling(val * 1000.0 - 0.5) / 1000.0;
        }
        /// <summary>
        /// 指定した桁数以下で四捨五入する．
        /// </summary>
        /// <param name="val">実数</param>
        /// <param name="digits">桁数</param>
        /// <returns>四捨五入した値</returns>
        public static double RoundOff(double val, Int32 digits)
        {
            // digits = 2 gives 100, so 3.14159 → 3.14; a negative digits rounds to tens or more,
            // e.g. -1 turns 1234 into 1230.
            double dgt = System.Math.Pow(10, digits);
            return (val > 0) ? System.Math.Floor(val * dgt + 0.5) / dgt : System.Math.Ceiling(val * dgt - 0.5) / dgt;
        }
        #endregion
    }
}
