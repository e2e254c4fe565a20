using System;

namespace Norvirex.Imaging
{
    /// <summary>
    /// Similar structure to System.Drawing.Drawing2D.Matrix but different in its speck
    /// https://msdn.microsoft.com/en-us/library/system.drawing.drawing2d.matrix(v=vs.110).aspx
    /// A Matrix value
    ///
    /// [ a11, a12, 0 ]
    /// [ a21, a22, 0 ]
    /// [ a31, a32, 1 ]
    /// </summary>
    public struct BrAffineMatrix
    {
        /// <summary>
        /// Value of matrix [0, 0]
        /// </summary>
        public float A;

        /// <summary>
        /// Value of matrix [0, 1]
        /// </summary>
        public float B;

        /// <summary>
        /// Value of matrix [1, 0]
        /// </summary>
        public float C;

        /// <summary>
        /// Value of matrix [1, 1]
        /// </summary>
        public float D;

        /// <summary>
        /// Value of matrix [2, 0]
        /// </summary>
        public float Tx;

        /// <summary>
        /// Value of matrix [2, 1]
        /// </summary>
        public float Ty;

        /// <summary>
        /// constructorm, A Matrix value
        ///
        /// [ a11, a12, 0 ]
        /// [ a21, a22, 0 ]
        /// [ a31, a32, 1 ]
        /// </summary>
        /// <param name="a">Value of matrix [0, 0]</param>
        /// <param name="b">Value of matrix [0, 1]</param>
        /// <param name="c">Value of matrix [1, 0]</param>
        /// <param name="d">Value of matrix [1, 1]</param>
        /// <param name="tx">Value of matrix [2, 0]</param>
        /// <param name="ty">Value of matrix [2, 1]</param>
        public BrAffineMatrix(float a, float b, float c, float d, float tx, float ty)
        {
            this.A = a;
            this.B = b;
            this.C = c;
            this.D = d;
            this.Tx = tx;
            this.Ty = ty;
        }

        /// <summary>
        /// set A * b into A.
        /// convenience function to impliment like A *= b 
        /// </summary>
        /// <param name="b">operand B</param>
        public void Append(BrAffineMatrix b)
        {
            // Times(this, b) applies this first, then b, under the row-vector convention.
            this = Times(this, b);
        }

        /// <summary>
        /// set a * A into A.
        /// convenience function to impliment like a *= A 
        /// </summary>
        /// <param name="a">operand a</param>
        public void Prepend(BrAffineMatrix a)
        {
            this = Times(a, this);
        }

        /// <summary>
        /// affine transformation to the arg points
        /// </summary>
        /// <param name="points">array of points to be transformed</param>
        public void TransformPoints(BrPointF[] points)
        {
            for (var i = 0; i < points.Length; i++)
            {
                BrPointF p = points[i];
                float x = this.A * p.X + this.C * p.Y + this.Tx;
                float y = this.B * p.X + this.D * p.Y + this.Ty;

                points[i] = new BrPointF(x, y);
            }
        }

        /// <summary>
        /// affine transformation to the arg points
        /// </summary>
        /// <param name="points">array of points to be transformed</param>
        public void TransformPoints(BrPoint[] points)
        {
            for (var i = 0; i < points.Length; i++)
            {
                BrPoint p = points[i];
                // Results are rounded to the nearest integer, not truncated; e.g. 2.6 becomes 3.
                int x = (int)(Math.Round(this.A * p.X + this.C * p.Y + this.Tx));
                int y = (int)(Math.Round(this.B * p.X + this.D * p.Y + this.Ty));

                points[i] = new BrPoint(x, y);
            }
        }

        /// <summary>
        /// returns a * b
        /// </summary>
        /// <param name="a">operand A</param>
        /// <param name="b">operand B</param>
        public static BrAffineMatrix Times(BrAffineMatrix a, BrAffineMatrix b)
        {
            float x1 = (a.A * b.A) + (a.B * b.C);
            float x2 = (a.A * b.B) + (a.B * b.D);
            float x3 = a.C * b.A + a.D * b.C;
            float x4 = a.C * b.B + a.D * b.D;
            // The translation row combines a's offset transformed by b's linear part plus b's own
            // offset, matching row vectors multiplied on the left.
            float x5 = a.Tx * b.A + (a.Ty * b.C) + b.Tx;
            float x6 = a.Tx * b.B + (a.Ty * b.D) + b.Ty;
            return new BrAffineMatrix(x1, x2, x3, x4, x5, x6);
        }

        /// <summary>
        /// returns a indentity matrix
        /// </summary>
        public static BrAffineMatrix MakeIdentityMatrix()
        {
            return new BrAffineMatrix(1, 0, 0, 1, 0, 0);
        }

        /// <summary>
        /// returns matrix for rotation to plus direction
        /// </summary>
        /// <param name="rad">rotation radian</param>
        public static BrAffineMatrix MakeRotateMatrix(float rad)
        {
            float a = (float)Math.Cos(rad);
            float b = (float)Math.Sin(rad);
            // With row vectors and a y-down image space, a positive angle turns clockwise on
            // screen.
            float c = -(float)Math.Sin(rad);
            float d = (float)Math.Cos(rad);
            return new BrAffineMatrix(a, b, c, d, 0, 0);
        }

        /// <summary>
        /// set current affine transform with the result of rotation radian transform
        /// </summary>
        /// <param name="rad">rotation radian</param>
        public void AppendRotate(float rad)
        {
            this.Append(BrAffineMatrix.MakeRotateMatrix(rad));
        }

        /// <summary>
        /// returns matrix for translation
        /// </summary>
        /// <param name="x">distance to translate to x axis direction</param>
        /// <param name="y">distance to translate to y axis direction</param>
        public static BrAffineMatrix MakeTranslateMatrix(float x, float y)
        {
            return new BrAffineMatrix(1, 0, 0, 1, x, y);
        }

        /// <summary>
        /// set current affine transform with the result of translation transform
        /// </summary>
        /// <param name="x">distance to translate to x axis direction</param>
        /// <param name="y">distance to translate to y axis direction</param>
        public void AppendTranslate(float x, float y)
        {
            this.Append(BrAffineMatrix.MakeTranslateMatrix(x, y));
        }

        /// <summary>
        /// returns matrix for scaling transform
        /// </summary>
        /// <param name="xScale">scale size to x axis direction, 1 is equivalent scale</param>
        /// <param name="yScale">scale size to y axis direction, 1 is equivalent scale</param>
        public static BrAffineMatrix MakeScalingMatrix(float xScale, float yScale)
        {
            return new BrAffineMatrix(xScale, 0, 0, yScale, 0, 0);
        }

        /// <summary>
        /// set current affine transform with the result of scaling transform
        /// </summary>
        /// <param name="xScale">scale size to x axis direction, 1 is equivalent scale</param>
        /// <param name="yScale">scale size to y axis direction, 1 is equivalent scale</param>
        public void AppendScaling(float xScale, float yScale)
        {
            this.Append(BrAffineMatrix.MakeScalingMatrix(xScale, yScale));
        }

        /// <summary>
        /// returns matrix for skewing(TTan angle) transform to x axis direction
        /// </summary>
        /// <param name="rad">skew angle radian</param>
        public static BrAffineMatrix MakeHorizontalSkewMatrix(float rad)
        {
            return new BrAffineMatrix(1, 0, (float)Math.Tan(rad), 1, 0, 0);
        }

        /// <summary>
        /// set current affine transform with the result of skewing(TTan angle) transform to x axis direction
        /// </summary>
        /// <param name="rad">skew angle radian</param>
        public void AppendHorizontalSkew(float rad)
        {
            this.Append(BrAffineMatrix.MakeHorizontalSkewMatrix(rad));
        }

        /// <summary>
        /// returns matrix for skewing(TTan angle) transform to y axis direction
        /// </summary>
        /// <param name="rad">skew angle radian</param>
        public static BrAffineMatrix MakeVerticalSkewMatrix(float rad)
        {
            return new BrAffineMatrix(1, (float)Math.Tan(rad), 0, 1, 0, 0);
        }

        /// <summary>
        /// set current affine transform with the result of skewing(TTan angle) transform to y axis direction
        /// </summary>
        /// <param name="rad">skew angle radian</param>
        public void AppendVerticalSkew(float rad)
        {
            this.Append(BrAffineMatrix.MakeVerticalSkewMatrix(rad));
        }

        /// <summary>
        /// returns inverse matrix of a argument matrix
        /// </summary>
        /// <param name="matrix">a matrix arg</param>
        public static BrAffineMatrix CreateInverseMatrix(BrAffineMatrix matrix)
        {
            // A zero determinant (a singular matrix) produces infinities or NaN instead of an
            // exception.
            var detA = matrix.A * matrix.D - matrix.B * matrix.C;
            var cA = matrix.D / detA;
            var cB = -matrix.B / detA;
            var cC = -matrix.C / detA;
            var cD = matrix.A / detA;
            // The inverse translation is -(Tx, Ty) multiplied by the inverse linear part, written
            // out in closed form.
            var cTx = (matrix.C * matrix.Ty - matrix.D * matrix.Tx) / detA;
            var cTy = (matrix.B * matrix.Tx - matrix.A * matrix.Ty) / detA;
            return new BrAffineMatrix(cA, cB, cC, cD, cTx, cTy);
        }
    }
}
