/*
 * Converts a page's inch offset into pixels at its resolution, so 0.10 in at 300 dpi is 30. A
 * missing offset or DPI gives 0.
 */
namespace Norvirex.Imaging {
    static class Extentions {
        #region Extentions for printing adjustment
        internal static float GetOffsetWidth(this BrPageImageParams param){
			if(param.Offset == null || param.DPI == null) return 0f;

			return param.Offset.X * param.DPI.Width;
		}

        internal static float GetOffsetHeight(this BrPageImageParams param)
        {
			if(param.Offset == null || param.DPI == null) return 0f;

			return param.Offset.Y * param.DPI.Height;
		}
		#endregion
    }
}
