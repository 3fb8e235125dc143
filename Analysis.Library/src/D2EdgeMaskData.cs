/*
 * Extends the byte mask of D2MaskData with a fixed edge value and a stored count, and can list the
 * positions whose mask value differs from that edge value. The constructors that take an array
 * hand it to the base class, which checks its length against the size and keeps that array rather
 * than a copy. Clone copies the array, the edge value and the stored count.
 */
using System;
using System.Drawing;
using System.Collections;

namespace Analysis.Library
{
	/// <summary>
	/// 二次元エッジマスクデータといった一次元配列のアンマネージ管理の配列を参照します。マスクに必要なメソッドを用意しました。
	/// XMLセーブはしていますが、XMLロードはしていません。
	/// </summary>
    public class D2EdgeMaskData : D2MaskData, ICloneable
    {
        public readonly byte Value;

        /// <summary>
        /// マスク数、この値とマスク値を乗算してマスク数を数えます。0なら0マスク以外、0以上なら、0以上の値を持つマスクの合計数。
        /// </summary>
        private int count;

        /// <summary>
        /// D2EdgeMaskDataクラスのコンストラクタです。初期化するマスクサイズを指定してください。
        /// </summary>
        /// <param name="size">初期化するマスクサイズを指定してください。</param>
        /// <param name="edgevalue">エッジのマスク値を指定してください。</param>
        public D2EdgeMaskData(System.Drawing.Size size, byte edgevalue) : base(size)
        {
            this.Value = edgevalue;
            this.count = 0;
        }

        /// <summary>
        /// D2EdgeMaskDataクラスのコンストラクタです。初期化するマスクデータと、設定するマスクサイズを指定してください。
        /// </summary>
        /// <param name="edgedata">初期化するマスクデータを入れてください。</param>
        /// <param name="size">初期化するマスクサイズを指定してください。</param>
        /// <param name="edgevalue">エッジのマスク値を指定してください。</param>
        public D2EdgeMaskData(byte[] edgedata, System.Drawing.Size size, byte edgevalue) : base(edgedata, size)
        {
            this.Value = edgevalue;
            // Captures the base class's non-zero count once, at construction; later edits to the
            // mask don't update this field.
            this.count = base.Count;
        }

        public D2EdgeMaskData(byte[] edgedata, System.Drawing.Size size, byte edgevalue,int edgecount) : base(edgedata, size)
        {
            this.Value = edgevalue;
            this.count = edgecount;
        }

        /// <summary>
        /// エッジ値と異なる箇所のマスク配列のポイントを返します。
        /// </summary>
        /// <returns>マスク配列のインデックスをPoint型で返します。</returns>
        private System.Drawing.Point[] getEdgePoint()
        {
            ArrayList points = new ArrayList();
            for (int j = 0; j < this.MaskSize.Height; j++)
            {
                for (int i = 0; i < this.MaskSize.Width; i++)
                {
                    // Row-major index: for width 4, the point (2, 1) reads element 1 * 4 + 2 = 6.
                    int index = j * this.MaskSize.Width + i;
                    if (!this[index].Equals(Value))
                    {
                        points.Add(new Point(i, j));
                    }
                }
            }
            return (Point[])points.ToArray(typeof(Point));
        }

        /// <summary>
        /// Hides the base Clone rather than overriding it, so a call through a D2MaskData reference
        /// runs the base version and returns a plain D2MaskData.
        /// </summary>
        public new object Clone()
        {
            D2EdgeMaskData maskdata = new D2EdgeMaskData((byte[])this.Data.Clone(), MaskSize, this.Value, this.count);
            return maskdata;
        }
    }
}
