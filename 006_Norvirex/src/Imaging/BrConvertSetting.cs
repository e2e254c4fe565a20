/*
 * Works out how an input image is scaled to fit or fill a drawing area, and which part of the
 * input is used. The constructor compares the height and width ratios and picks one scale for both
 * axes. For UniformFillPrintableArea it centers the overflowing side by storing half of the
 * excess, in input pixels, as the origin of inputArea.
 */
using Foundation;
using Norvirex.Imaging;
using Norvirex.IO;
using Norvirex.Environment;

namespace Norvirex.Imaging
{
	public class BrConvertSetting
	{
		//大きい変数をクラス宣言
		public bool rotateFlag = false;			//画像回転フラグ
		public float scale;						//画像スケール
		public bool mLongSideFittingFlag;		//長辺フィットフラグ
		public int mUseInputWidth;
		public int mUseInputHeight;
		public BrRectangle inputArea = new BrRectangle(0, 0, 0, 0);

		public BrConvertSetting(int inputWidth, int inputHeight,
			int drawWidth, int drawHeight, BrPageImageParams param)
		{

			// When rotateFlag is set, the input dimensions are swapped before the aspect ratios
			// are compared.
			if (rotateFlag)
			{
				mUseInputWidth = inputHeight;
				mUseInputHeight = inputWidth;
			}
			else
			{
				mUseInputWidth = inputWidth;
				mUseInputHeight = inputHeight;
			}

			// True when the input is relatively taller than the area. Example: input 1000 by 2000
			// into 500 by 500 compares 4 with 2, so fill scales by width to 0.5 and fit scales by
			// height to 0.25.
			if ((float)mUseInputHeight / (float)drawHeight >=
				(float)mUseInputWidth / (float)drawWidth)
			{
				if (param.ScalingType == Common.Device.BrPrintScale.UniformFillPrintableArea)
				{
					scale = (float)drawWidth / (float)mUseInputWidth;
					mLongSideFittingFlag = false;
				}
				else
				{
					scale = (float)drawHeight / (float)mUseInputHeight;
					mLongSideFittingFlag = true;
				}
			}
			else
			{
				if (param.ScalingType == Common.Device.BrPrintScale.UniformFillPrintableArea)
				{
					scale = (float)drawHeight / (float)mUseInputHeight;
					mLongSideFittingFlag = true;
				}
				else
				{
					scale = (float)drawWidth / (float)mUseInputWidth;
					mLongSideFittingFlag = false;
				}
			}

			if (param.ScalingType == Common.Device.BrPrintScale.UniformFillPrintableArea)
			{
				int aadditional;
				if (mLongSideFittingFlag)
				{
					aadditional = (int)(((float)mUseInputWidth - ((float)drawWidth / scale)) / 2.0f + 0.5);
					if (rotateFlag)
					{
						inputArea.X = 0;
						inputArea.Width = inputWidth;
						inputArea.Y = aadditional;
						inputArea.Height = inputHeight;
					}
					else
					{
						inputArea.X = aadditional;
						inputArea.Width = inputWidth;
						inputArea.Y = 0;
						inputArea.Height = inputHeight;
					}
				}
				else
				{
					// Half of the input pixels that fall outside the area, rounded. In the example
					// above, (2000 - 500 / 0.5) / 2 + 0.5 = 500.5, which gives a Y origin of 500.
					aadditional = (int)(((float)mUseInputHeight - ((float)drawHeight / scale)) / 2.0f + 0.5);
					if (rotateFlag)
					{
						inputArea.X = aadditional;
						inputArea.Width = inputWidth;
						inputArea.Y = 0;
						inputArea.Height = inputHeight;
					}
					else
					{
						inputArea.X = 0;
						inputArea.Width = inputWidth;
						inputArea.Y = aadditional;
						inputArea.Height = inputHeight;
					}
				}
			}
			else
			{
				// Without fill, the whole input is used.
				inputArea.X = 0;
				inputArea.Width = inputWidth;
				inputArea.Y = 0;
				inputArea.Height = inputHeight;
			}
		}
	}
}
