using System;
using Norvirex.Common.Device;

namespace Norvirex.Imaging
{
    /// <summary>
    /// Places an image on a page: the size, matrix and clip that put it into the page area, and
    /// the straightening and turning of a scanned page in place.
    /// </summary>
    public class BrPageImageCreator
    {
        /// <summary>
        /// Size in whole pixels.
        /// </summary>
        public class BrImageSizeInt
        {
            public int WidthPixel { get; set; }
            public int HeightPixel { get; set; }

            public BrImageSizeInt(int widthPixel, int heightPixel)
            {
                WidthPixel = widthPixel;
                HeightPixel = heightPixel;
            }
        }

        /// <summary>
        /// Size of a source image in pixels.
        /// </summary>
        public class BrImageSize
        {
            public float Width { get; set; }
            public float Height { get; set; }

            public BrImageSize(float width, float height)
            {
                Width = width;
                Height = height;
            }
        }

        /// <summary>
        /// Where and how a source image goes on the page: the area in page pixels, the quarter
        /// turns of the image and its scale from image to page pixels.
        /// </summary>
        public class BrDrawingParam
        {
            public BrRectangleF Area { get; set; }
            public int RotationDegree { get; set; }
            public float Scaling { get; set; }

            /// <summary>
            /// The area is the media size at the page DPI less the offset on each side. Landscape
            /// turns the image a quarter onto the page; AutoRotation turns it when its shape is
            /// opposite to the area's and comes back as the orientation chosen. checkOrientation
            /// also turns the image inside the oriented area when their shapes are opposite.
            /// NoScaling keeps the image's pixels; the other types fit or fill the area.
            /// </summary>
            public static BrDrawingParam Create(BrPageImageParams param, BrImageSize imageSize, bool checkOrientation, ref BrPrintOrientation orientation)
            {
                var offsetX = param.GetOffsetWidth();
                var offsetY = param.GetOffsetHeight();
                var area = new BrRectangleF(offsetX, offsetY,
                    param.MediaSize.Width * param.DPI.Width - offsetX * 2,
                    param.MediaSize.Height * param.DPI.Height - offsetY * 2);

                if (orientation == BrPrintOrientation.AutoRotation)
                {
                    var auto = new DrawImageSettingConverter(imageSize.Width, imageSize.Height, area.Width, area.Height, param.ScalingType, true);
                    orientation = auto.NeedRotation ? BrPrintOrientation.Landscape : BrPrintOrientation.Portrait;
                }
                bool landscape = orientation == BrPrintOrientation.Landscape;

                // The area as the image sees it: a landscape page is the area turned a quarter.
                var converter = new DrawImageSettingConverter(imageSize.Width, imageSize.Height,
                    landscape ? area.Height : area.Width, landscape ? area.Width : area.Height,
                    param.ScalingType, checkOrientation);

                return new BrDrawingParam()
                {
                    Area = area,
                    RotationDegree = (landscape ? 90 : 0) + (converter.NeedRotation ? 90 : 0),
                    Scaling = param.ScalingType == BrPrintScale.NoScaling ? 1.0f : (float)converter.Scaling,
                };
            }
        }

        /// <summary>
        /// Shrinks size uniformly until it fits max; a size that fits already is kept with scale 1.
        /// For example 2000x1000 into 500x500 gives 500x250 and scale 0.25.
        /// </summary>
        public static BrImageSizeInt GetLessThanMaxSize(BrImageSizeInt size, BrImageSizeInt max, out float scale)
        {
            scale = Math.Min(1.0f, Math.Min((float)max.WidthPixel / size.WidthPixel, (float)max.HeightPixel / size.HeightPixel));
            return new BrImageSizeInt((int)(size.WidthPixel * scale), (int)(size.HeightPixel * scale));
        }

        /// <summary>
        /// The matrix from image pixels to page pixels: the image turned by the param's turn plus
        /// rotationDegree (clockwise), scaled by the param's scale times scale, and centred in the
        /// area on each axis asked for, else put at its left or top edge. The rectangle is the area,
        /// for clipping.
        /// </summary>
        public static void CreateMatrixAndRectForDrawing(BrDrawingParam param, BrImageSize imageSize, int rotationDegree,
            bool centerHorizontal, bool centerVertical, float scale, out BrAffineMatrix matrix, out BrRectangle rect)
        {
            var degree = ((param.RotationDegree + rotationDegree) % 360 + 360) % 360;
            var totalScale = param.Scaling * scale;
            bool quarter = degree == 90 || degree == 270;
            var drawnWidth = (quarter ? imageSize.Height : imageSize.Width) * totalScale;
            var drawnHeight = (quarter ? imageSize.Width : imageSize.Height) * totalScale;

            var area = param.Area;
            var centerX = centerHorizontal ? area.X + area.Width / 2 : area.X + drawnWidth / 2;
            var centerY = centerVertical ? area.Y + area.Height / 2 : area.Y + drawnHeight / 2;

            matrix = BrAffineMatrix.MakeTranslateMatrix(-imageSize.Width / 2, -imageSize.Height / 2);
            matrix.AppendRotate((float)(degree * Math.PI / 180));
            matrix.AppendScaling(totalScale, totalScale);
            matrix.AppendTranslate(centerX, centerY);

            rect = new BrRectangle((int)Math.Round(area.X), (int)Math.Round(area.Y), (int)Math.Round(area.Width), (int)Math.Round(area.Height));
        }

        /// <summary>
        /// The bounding rectangle of rect after matrix, widened to whole pixels.
        /// </summary>
        public static BrRectangle TransformRectangle(BrRectangle rect, BrAffineMatrix matrix)
        {
            var corners = new BrPointF[] {
                new BrPointF(rect.X, rect.Y),
                new BrPointF(rect.X + rect.Width, rect.Y),
                new BrPointF(rect.X, rect.Y + rect.Height),
                new BrPointF(rect.X + rect.Width, rect.Y + rect.Height)
            };
            matrix.TransformPoints(corners);
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (var p in corners)
            {
                x0 = Math.Min(x0, p.X); y0 = Math.Min(y0, p.Y);
                x1 = Math.Max(x1, p.X); y1 = Math.Max(y1, p.Y);
            }
            int left = (int)Math.Floor(x0), top = (int)Math.Floor(y0);
            return new BrRectangle(left, top, (int)Math.Ceiling(x1) - left, (int)Math.Ceiling(y1) - top);
        }

        /// <summary>
        /// Straightens the page whose left-top, right-top and left-bottom corners in the image are
        /// points[0..2]: the image becomes that page, upright, as wide as its top edge and as high as
        /// its left edge.
        /// </summary>
        public void DeskewImage(IBrImage image, BrPoint[] points)
        {
            var top = new BrVector(points[1], points[0]);
            var left = new BrVector(points[2], points[0]);
            var width = (int)Math.Round(top.Length);
            var height = (int)Math.Round(left.Length);

            // From the upright page to the image; drawing needs its inverse.
            var pageToImage = new BrAffineMatrix((float)(top.X / width), (float)(top.Y / width),
                (float)(left.X / height), (float)(left.Y / height), points[0].X, points[0].Y);
            DrawOnNewImage(image, width, height, BrAffineMatrix.CreateInverseMatrix(pageToImage));
        }

        /// <summary>
        /// Turns the image clockwise by degree about its centre; a quarter turn swaps its width
        /// and height.
        /// </summary>
        public void RotateImage(IBrImage image, int degree)
        {
            var normalized = (degree % 360 + 360) % 360;
            bool quarter = normalized == 90 || normalized == 270;
            var width = quarter ? image.Height : image.Width;
            var height = quarter ? image.Width : image.Height;

            var matrix = BrAffineMatrix.MakeTranslateMatrix(-image.Width / 2.0f, -image.Height / 2.0f);
            matrix.AppendRotate((float)(normalized * Math.PI / 180));
            matrix.AppendTranslate(width / 2.0f, height / 2.0f);
            DrawOnNewImage(image, width, height, matrix);
        }

        /// <summary>
        /// Draws image through matrix onto a white image of the given size, which then replaces it.
        /// </summary>
        private static void DrawOnNewImage(IBrImage image, int width, int height, BrAffineMatrix matrix)
        {
            var newImage = Norvirex.Environment.Current.ImageFactory.CreateWhiteImageObject(width, height);
            newImage.DrawTransformedImage(image, matrix);
            image.Replace(newImage);
        }
    }
}
