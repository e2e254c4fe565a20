using System;

namespace Norvirex.Imaging
{
    /// <summary>
    /// Apple Mac specific class.<br/>
    /// The image used in AppleCGImageContext (such as CGBitmapCotext,
    /// NSGraphicsContext)
    /// cannot use a color matrix, so converts this to CIColorMatrix and
    /// synthesizes if need color conversion or filter is requested.<br/>
    /// Instances of this class holds four five-element row vector of
    /// values used a CIColorMatrix.<br/>
    /// Each vector holds values for a matrix row.
    /// </summary>
    public class BrColorMatrix
    {
        /// <summary>
        /// color matrix converted to CIColorMatrix Red vector
        /// </summary>
        public float[] VectorR { get; private set; }

        /// <summary>
        /// color matrix converted to CIColorMatrix Green vector
        /// </summary>
        public float[] VectorG { get; private set; }

        /// <summary>
        /// color matrix converted to CIColorMatrix Blue vector
        /// </summary>
        public float[] VectorB { get; private set; }

        /// <summary>
        /// color matrix converted to CIColorMatrix Alpha vector
        /// </summary>
        public float[] VectorA { get; private set; }

        /// <summary>
        /// returns unit matrix
        /// </summary>
        public static BrColorMatrix IdentityMatrix
        {
            get
            {
                // Each row holds four colour coefficients then a bias; the identity has zero bias.
                var vR = new float[] { 1.0f, 0.0f, 0.0f, 0.0f, 0.0f };
                var vG = new float[] { 0.0f, 1.0f, 0.0f, 0.0f, 0.0f };
                var vB = new float[] { 0.0f, 0.0f, 1.0f, 0.0f, 0.0f };
                var vA = new float[] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f };
                return new BrColorMatrix(vR, vG, vB, vA);
            }
        }

        /// <summary>
        /// creates a Norvirex.Imaging.BrColorMatrix instance with specified param vectors
        /// </summary>
        /// <param name="vR">color matrix converted to CIColorMatrix Red vector</param>
        /// <param name="vG">color matrix converted to CIColorMatrix Green vector</param>
        /// <param name="vB">color matrix converted to CIColorMatrix Blue vector</param>
        /// <param name="vA">color matrix converted to CIColorMatrix Alpha vector</param>
        /// <exception cref="System.ArgumentException">thrown when a vector is null or its length is not 5</exception>
        public BrColorMatrix(float[] vR, float[] vG, float[] vB, float[] vA = null)
        {
            // A missing alpha vector defaults to passing alpha through unchanged.
            if (vA == null) { vA = new float[] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f }; }

            // vA is tested only after the default has been filled in, so a null vA never throws
            // here, while a null vR, vG or vB does.
            if (vA.Length != 5 ||
                    vR == null || vR.Length != 5 ||
                    vG == null || vG.Length != 5 ||
                    vB == null || vB.Length != 5)
            {
                throw new ArgumentException("A vector's length must be 5.");
            }

            // The arrays are stored without copying, so changes the caller makes later are seen by
            // this matrix.
            this.VectorR = vR;
            this.VectorG = vG;
            this.VectorB = vB;
            this.VectorA = vA;
        }

    }
}
