/*
 * Draws overlay graphics onto one wrapped Graphics: gradient ellipses, text, rulers, crosshair
 * axis lines and attention markers. The Graphics is either created from an Image or assigned
 * through GraphicsObject. Every drawing method uses that shared object, so it must be set before
 * any call. Methods make their own pens, brushes and fonts per call and draw in the Graphics'
 * current units. Only the font overload of DrawMessage briefly replaces the transform. Dispose
 * releases the wrapped Graphics, whichever way it was supplied.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace Analysis.Library
{
    /// <summary>
    /// DecoratingGraphics の概要の説明です。
    /// </summary>
    public sealed class DecoratingGraphics : IDisposable
    {
        #region newクラス定義
        //[スペシャル ファンクション]********************************************//

        public enum RulerStyle
        {
            /// <summary>
            /// Values are distinct bits so styles combine with |, e.g. Bottom | Right is 12.
            /// DrawRuler acts only on the Bottom and Right bits.
            /// </summary>
            Left    = 1,
            Top     = 2,
            Right   = 4,
            Bottom  = 8
        }

        /// <summary>
        /// The Graphics is created here and held by this object, so Dispose must be called to
        /// release it.
        /// </summary>
        public DecoratingGraphics(Image image)
        {
            graphicsObject = Graphics.FromImage(image);
        }

        /// <summary>
        /// Leaves no Graphics. GraphicsObject must be assigned before drawing or disposing, or
        /// those calls hit a null reference.
        /// </summary>
        public DecoratingGraphics()
        {
            graphicsObject = null;
        }

        #endregion

        #region defプロパティ定義
        //[プロパティ インターフェース]******************************************//

        public Graphics GraphicsObject
        {
            get
            {
                return graphicsObject;
            }
            // Assigning does not dispose a previously held Graphics, and the newly assigned one is
            // released by this object's Dispose.
            set
            {
                graphicsObject = value;
            }
        }

        #endregion

        #region def操作定義
        //[メソッド インターフェース]********************************************//

        #region 描画
        /// <summary>
        /// グラデーション描画
        /// </summary>
        /// <param name="drawrectangle"></param>
        /// <param name="centerpoint"></param>
        /// <param name="ellipsecolor"></param>
        /// <param name="ellipsecentercolor"></param>
        public void DrawGradationEllipse(Rectangle drawrectangle, Point centerpoint, Color ellipsecolor, Color ellipsecentercolor)
        {
            // The ellipse path shapes the gradient: the centre colour sits at centerpoint and
            // blends out to ellipsecolor at the ellipse edge. centerpoint need not be the
            // rectangle centre, which shifts the bright spot.
            GraphicsPath path = new GraphicsPath();

            path.AddEllipse(drawrectangle);
            PathGradientBrush brush = new PathGradientBrush(path);
            brush.CenterPoint       = centerpoint;
            brush.CenterColor       = ellipsecentercolor;
            brush.SurroundColors    = new Color[]{ellipsecolor};

            graphicsObject.FillRectangle(brush, drawrectangle);
        }

        /// <summary>
        /// テキスト描画
        /// </summary>
        /// <param name="message"></param>
        /// <param name="drawrectangle"></param>
        /// <param name="color"></param>
        public void DrawMessage(string message, Rectangle drawrectangle, Color color)
        {
            SolidBrush  brush   = new SolidBrush(color);
            // The font's pixel height equals the rectangle height. The text starts at the
            // rectangle's top-left corner and is neither wrapped nor clipped to the rectangle.
            Font        font    = new Font("MS UI Gothic", drawrectangle.Height, GraphicsUnit.Pixel);

            graphicsObject.DrawString(message, font, brush, drawrectangle.Left, drawrectangle.Top);
            brush.Dispose();
            font.Dispose();
        }

        /// <summary>
        /// テキスト描画
        /// </summary>
        /// <param name="message"></param>
        /// <param name="drawrectangle"></param>
        /// <param name="color"></param>
        /// <param name="font"></param>
        public void DrawMessage(string message, Rectangle drawrectangle, Color color, Font font)
        {
            // Stretches the text so its measured size fills the rectangle, scaling width and
            // height separately. A 200-pixel-wide rectangle with 50-pixel-wide measured text gives
            // txscale 4.
            SolidBrush  brush   = new SolidBrush(color);
            SizeF       tsize   = graphicsObject.MeasureString(message, font);
            float       txscale = drawrectangle.Width / tsize.Width;
            float       tyscale = drawrectangle.Height / tsize.Height;

            System.Drawing.Drawing2D.Matrix  formerMatrix = graphicsObject.Transform;
            System.Drawing.Drawing2D.Matrix  matrix       = new System.Drawing.Drawing2D.Matrix();

            matrix.Scale(txscale, tyscale);
            // The scale matrix replaces the current transform instead of multiplying into it.
            // formerMatrix puts the old transform back after drawing.
            graphicsObject.Transform = matrix;

            // The position is divided by the scale so it lands back on the rectangle corner once
            // scaled. Left 100 with txscale 4 is drawn at 25 and scaled to 100.
            graphicsObject.DrawString(message, font, brush, drawrectangle.Left/txscale, drawrectangle.Top/tyscale);
            brush.Dispose();
            graphicsObject.Transform = formerMatrix;
        }

        /// <summary>
        /// 目盛の描画
        /// </summary>
        /// <param name="pixelinterval">ピクセル間隔値</param>
        /// <param name="center">中心座標</param>
        /// <param name="centerinterval">中心間隔値</param>
        /// <param name="rulerwidth">水平幅</param>
        /// <param name="rulerheight">垂直幅</param>
        /// <param name="rulerrectangle">描画矩形</param>
        /// <param name="offset">１メモリのオフセット</param>
        /// <param name="color">色</param>
        /// <param name="style"></param>
        public void DrawRuler(float pixelinterval, Point center, PointF centerinterval, int rulerwidth, int rulerheight, Rectangle rulerrectangle, int offset, Color color, RulerStyle style)
        {
            // rulerheight is split into thirds: the top third holds labels, long ticks run from
            // the first third to the bottom, and short ticks start at the second third. The font
            // is one third of rulerheight, so rulerheight must be at least 3 for Font to accept
            // the size.
            Pen         pen     = new Pen(color, 1);
            SolidBrush  brush   = new SolidBrush(color);
            Font        font    = new Font("MS UI Gothic", rulerheight/3, GraphicsUnit.Pixel);
            StringFormat format = new StringFormat();
            Point p0;
            Point p1;
            string centerstr;
            string leftstr;
            string rightstr;
            string unitstr = "[mm]";
            // Inset in pixels kept between the ticks and the band edges, and at the ruler ends.
            int tempoffset = 5;

            int y0;
            int y1;
            int y2;
            int point_y;
            int quantity = 0;
            int i;

            // Counts the tick steps that fit in half the ruler width minus the inset, then rounds
            // down to a multiple of 5 so both ends fall on a long tick. rulerwidth 200 and offset
            // 8 allow 11 steps under 95, rounded to 10. offset must be positive, or this loop
            // never ends.
            for(point_y=0 ; point_y+offset < rulerwidth/2-tempoffset ; point_y+=offset,quantity++);
            quantity = (quantity/5)*5;

            if((style&RulerStyle.Bottom)==RulerStyle.Bottom)
            {
                // rbase is the top of a band rulerheight tall at the bottom of the rectangle. With
                // rulerheight 30, y0 is 10, long ticks span rbase+15 to rbase+25 and short ticks
                // rbase+20 to rbase+25, all ending on the baseline at rbase+25.
                int rbase = rulerrectangle.Bottom-rulerheight;
                centerstr   = centerinterval.X.ToString("F");
                // End labels turn the pixel distance into scale units. With centerinterval.X 12.5,
                // offset 8, quantity 10 and pixelinterval 0.5 they are 12.5 minus 40 and 12.5 plus
                // 40, i.e. -27.5 and 52.5.
                leftstr     = (centerinterval.X-offset*quantity*pixelinterval).ToString("F");
                rightstr    = (centerinterval.X+offset*quantity*pixelinterval).ToString("F");

                y0 = rulerheight/3;
                y1 = rbase+y0+tempoffset;
                y2 = rbase+y0*3-tempoffset;

                p0  = new Point(center.X, y1);
                p1  = new Point(center.X, y2);
                graphicsObject.DrawLine(pen, p0, p1);
                for(i=1 ; i<=quantity ; i++)
                {
                    // Every fifth tick is long, like the centre tick; the rest are short.
                    if(i%5==0)
                    {
                        y1  = rbase+y0+tempoffset;
                        y2  = rbase+y0*3-tempoffset;
                    }
                    else
                    {
                        y1  = rbase+y0*2;
                        y2  = rbase+y0*3-tempoffset;
                    }

                    //中心座標から垂直方向
                        p0  = new Point(center.X+i*offset, y1);
                        p1  = new Point(center.X+i*offset, y2);
                        graphicsObject.DrawLine(pen, p0, p1);

                    //中心座標から逆垂直方向
                    p0  = new Point(center.X-i*offset, y1);
                    p1  = new Point(center.X-i*offset, y2);
                    graphicsObject.DrawLine(pen, p0, p1);
                }

                // The baseline joins the two outermost ticks.
                p0  = new Point(center.X-quantity*offset, rbase+y0*3-tempoffset);
                p1  = new Point(center.X+quantity*offset, rbase+y0*3-tempoffset);
                graphicsObject.DrawLine(pen, p0, p1);

                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Center;
                // The centre label is centred on the centre tick. The right label is far-aligned
                // to end at the rightmost tick, and the left label starts at the leftmost one. The
                // unit text is drawn from its top-left corner at the right end, between the labels
                // and the baseline.
                graphicsObject.DrawString(centerstr, font, brush, center.X, rbase+y0, format);
                format.Alignment = StringAlignment.Far;
                graphicsObject.DrawString(rightstr, font, brush, center.X+quantity*offset, rbase+y0, format);
                format.Alignment = StringAlignment.Near;
                graphicsObject.DrawString(leftstr, font, brush, center.X-quantity*offset, rbase+y0, format);
                graphicsObject.DrawString(unitstr, font, brush, center.X+quantity*offset, rbase+y0*2-tempoffset);
            }

            if((style&RulerStyle.Right)==RulerStyle.Right)
            {
                // Same layout turned on its side. rbase is the left edge of a band rulerheight
                // wide at the right of the rectangle, x takes the place of y, and ticks step along
                // center.Y.
                int rbase = rulerrectangle.Right-rulerheight;
                centerstr   = centerinterval.Y.ToString("F");
                leftstr     = (centerinterval.Y-offset*quantity*pixelinterval).ToString("F");
                rightstr    = (centerinterval.Y+offset*quantity*pixelinterval).ToString("F");

                y0 = rulerheight/3;
                y1 = rbase+y0+tempoffset;
                y2 = rbase+y0*3-tempoffset;

                p0  = new Point(y1, center.Y);
                p1  = new Point(y2, center.Y);
                graphicsObject.DrawLine(pen, p0, p1);

                for(i=1 ; i<=quantity ; i++)
                {
                    if(i%5==0)
                    {
                        y1  = rbase+y0+tempoffset;
                        y2  = rbase+y0*3-tempoffset;
                    }
                    else
                    {
                        y1  = rbase+y0*2;
                        y2  = rbase+y0*3-tempoffset;
                    }

                    //中心座標から垂直方向
                        p0  = new Point(y1, center.Y+i*offset);
                        p1  = new Point(y2, center.Y+i*offset);
                        graphicsObject.DrawLine(pen, p0, p1);

                    //中心座標から逆垂直方向
                    p0  = new Point(y1, center.Y-i*offset);
                    p1  = new Point(y2, center.Y-i*offset);
                    graphicsObject.DrawLine(pen, p0, p1);
                }

                p0  = new Point(rbase+y0*3-tempoffset, center.Y-quantity*offset);
                p1  = new Point(rbase+y0*3-tempoffset, center.Y+quantity*offset);
                graphicsObject.DrawLine(pen, p0, p1);

                format.Alignment = StringAlignment.Far;
                format.LineAlignment = StringAlignment.Center;

                // Labels are right-aligned to x = rbase + 1.5*y0 and centred vertically. The third
                // label sits one step short of the last tick, at center.Y+(quantity-1)*offset.
                graphicsObject.DrawString(centerstr, font, brush, rbase+y0+y0/2, center.Y, format);
                graphicsObject.DrawString(leftstr, font, brush, rbase+y0+y0/2, center.Y-quantity*offset, format);
                graphicsObject.DrawString(rightstr, font, brush, rbase+y0+y0/2, center.Y+(quantity-1)*offset, format);
            }

            pen.Dispose();
            brush.Dispose();
            font.Dispose();
        }

        /// <summary>
        /// 中心座標線の描画
        /// </summary>
        /// <param name="center">中心座標</param>
        /// <param name="xcolor">線色(X座標)</param>
        /// <param name="ycolor">線色(Y座標)</param>
        /// <param name="offset">中心座標から描画座標までの距離</param>
        public void DrawAxisLine(Point center, Color xcolor, Color ycolor, int offset)
        {
            Pen     xPen    = new Pen(xcolor, 1);
            Pen     yPen    = new Pen(ycolor, 1);
            // The clip bounds' Width and Height serve as the far ends of the lines, measured from
            // 0.
            RectangleF  rectangle = graphicsObject.VisibleClipBounds;

            // Leaves a gap of offset pixels on each side of center so the crosshair does not cover
            // the point. Center (100,80) with offset 10 gives vertical pieces 0–70 and 90–bottom.
            // The vertical line uses xcolor and the horizontal line ycolor.
            Point p0 = new Point(center.X, (int)0);
            Point p1 = new Point(center.X, (int)(center.Y-offset));
            Point p2 = new Point(center.X, (int)(center.Y+offset));
            Point p3 = new Point(center.X, (int)(rectangle.Height));

            Point p4 = new Point(0, center.Y);
            Point p5 = new Point((int)(center.X-offset), center.Y);
            Point p6 = new Point((int)(center.X+offset), center.Y);
            Point p7 = new Point((int)(rectangle.Width), center.Y);

            graphicsObject.DrawLine(xPen, p0, p1);
            graphicsObject.DrawLine(xPen, p2, p3);
            graphicsObject.DrawLine(yPen, p4, p5);
            graphicsObject.DrawLine(yPen, p6, p7);

            xPen.Dispose();
            yPen.Dispose();
        }

        /// <summary>
        /// 注視領域描画
        /// </summary>
        /// <param name="center">中心座標</param>
        /// <param name="size"></param>
        /// <param name="color">色</param>
        /// <param name="offset"></param>
        public void DrawAttentionFrame(Point center, int size, int offset, Color color)
        {
            Pen     pen     = new Pen(color, 1);
            // size is the half-width of the square and each corner arm is size-offset long. Size
            // 20 and offset 5 give a 40-pixel square with 15-pixel arms, leaving a 10-pixel gap
            // mid-side. Offset 0 closes the square, and an offset above size turns the arms
            // outward.
            float   lineSize    = size - offset;

            // Each corner starts at a square vertex and runs one arm horizontally and one
            // vertically toward its neighbouring corners.
            PointF  op0     = new PointF(center.X-size,center.Y-size);
            PointF  op1     = new PointF(op0.X+lineSize,op0.Y);
            PointF  op2     = new PointF(op0.X,op0.Y+lineSize);

            PointF  dp0     = new PointF(center.X-size,center.Y+size);
            PointF  dp1     = new PointF(dp0.X+lineSize,dp0.Y);
            PointF  dp2     = new PointF(dp0.X,dp0.Y-lineSize);

            PointF  sp0     = new PointF(center.X+size,center.Y-size);
            PointF  sp1     = new PointF(sp0.X-lineSize,sp0.Y);
            PointF  sp2     = new PointF(sp0.X,sp0.Y+lineSize);

            PointF  epoint  = new PointF(center.X+size,center.Y+size);
            PointF  ep1     = new PointF(epoint.X-lineSize,epoint.Y);
            PointF  ep2     = new PointF(epoint.X,epoint.Y-lineSize);

            //左上
            graphicsObject.DrawLine(pen, op0, op1);
            graphicsObject.DrawLine(pen, op0, op2);

            //左下
            graphicsObject.DrawLine(pen, dp0, dp1);
            graphicsObject.DrawLine(pen, dp0, dp2);

            //右上
            graphicsObject.DrawLine(pen, sp0,  sp1);
            graphicsObject.DrawLine(pen, sp0,   sp2);

            //右下
            graphicsObject.DrawLine(pen, epoint,   ep1);
            graphicsObject.DrawLine(pen, epoint,   ep2);

            pen.Dispose();
        }

        /// <summary>
        /// 注視領域描画
        /// </summary>
        /// <param name="center">中心座標</param>
        /// <param name="size"></param>
        /// <param name="color">色</param>
        public void DrawAttentionStamp(Point center, int size, Color color)
        {
            // The square has side size/2 centred on center, and the dotted cross reaches size
            // pixels each way. Size 20 gives a square from center-5 to center+5 and a cross from
            // -20 to +20. Integer division can shift an odd-sized square by a pixel.
            int     offset  = size/2;
            Pen     pen     = new Pen(color, 1);

            Point   t0 = new Point(center.X-size, center.Y);
            Point   t1 = new Point(center.X, center.Y-size);
            Point   t2 = new Point(center.X+size, center.Y);
            Point   t3 = new Point(center.X, center.Y+size);

            graphicsObject.DrawRectangle(pen, center.X-offset/2, center.Y-offset/2, offset,offset);

            // Dot style is set after the rectangle is drawn, so only the cross is dotted.
            pen.DashStyle = DashStyle.Dot;
            graphicsObject.DrawLine(pen, t0, t2);
            graphicsObject.DrawLine(pen, t1, t3);

            pen.Dispose();
        }

        #endregion

        #endregion

        public void Dispose()
        {
            // Releases the Graphics whether it came from the constructor or from GraphicsObject;
            // no drawing works afterwards. With no Graphics set, this call throws.
            graphicsObject.Dispose();
        }

        #region フィールド
        //[内部フィールド アクセス インターフェース]***************************//
        /// <summary>
        /// 描画対象のグラフィックス
        /// </summary>
        private Graphics graphicsObject;
        #endregion
    }
}
