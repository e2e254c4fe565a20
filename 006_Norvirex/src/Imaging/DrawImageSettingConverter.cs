/*
 * Works out how much to scale an input image to fit a drawing area, and whether to turn it a
 * quarter first. The constructor computes everything, and the public fields hold its results.
 */
using Norvirex.Common.Device;
using Norvirex.Common.DeviceControl;
using Norvirex.Common;

namespace Norvirex.Imaging
{
    class DrawImageSettingConverter {
        public double Scaling;
        public bool FitToVerticalDirection;
        public double SetInputWidth;
        public double SetInputHeight;
		public bool NeedRotation;
		
        public DrawImageSettingConverter(
            double inputWidth,
            double inputHeight,
            double drawWidth,
            double drawHeight,
            BrPrintScale scaling,
			bool checkOrientation = false)
		{
			NeedRotation = false;
			FitToVerticalDirection = false;
			Scaling = 1.0f;
			SetInputWidth = inputWidth;
			SetInputHeight = inputHeight;
			// Rotation applies when the area is upright (height ≥ width) and the input is wider
			// than tall, or the reverse. The input sizes are then swapped.
			if (checkOrientation) {
				if (drawHeight >= drawWidth) {
					if (inputHeight < inputWidth) {
						NeedRotation = true;
					}
				} else {
					if (inputHeight > inputWidth) {
						NeedRotation = true;
					}
				}
			}
			if (NeedRotation) {
				SetInputWidth = inputHeight;
				SetInputHeight = inputWidth;
			}
			// The axis with the larger input-to-area ratio limits the fit, and equal ratios fit
			// height. UniformFillPrintableArea uses the other axis, so the area is covered and the
			// image overflows. For 1000 x 2000 into 500 x 500, the fit scale is 0.25 and the fill
			// scale is 0.5.
			if((SetInputHeight / drawHeight) >= (SetInputWidth / drawWidth)) {
				if(scaling == BrPrintScale.UniformFillPrintableArea) {
					Scaling = drawWidth / SetInputWidth;
					FitToVerticalDirection = false;
				} else {
				Scaling = drawHeight / SetInputHeight;
				FitToVerticalDirection = true;
				}
			} else {
				if(scaling == BrPrintScale.UniformFillPrintableArea) {
					Scaling = drawHeight / SetInputHeight;
					FitToVerticalDirection = true;
				} else {
				Scaling = drawWidth / SetInputWidth;
				FitToVerticalDirection = false;
			}
		}
	}
}
}
