namespace Norvirex.Imaging
{
    /// <summary>
    /// Preferences about color conversion of a image.<br/>
    /// </summary>
    public class BrColorEffect
    {
        /// <summary>
        /// value of contrast with a range from -50 to 50.<br/>
        /// 0: source image as it is.<br/>
        /// Plus: Contrast Up.<br/>
        /// Minus: Contrast Down.
        /// </summary>
        /// <value>contrast value from -50 to 50</value>
        public float Contrast { get; set; }

        /// <summary>
        /// value of brightness with a range from -50 to 50.<br/>
        /// 0: source image as it is.<br/>
        /// Plus: Brightness Up.<br/>
        /// Minus: Brightness Down.
        /// </summary>
        /// <value>brightness value from -50 to 50</value>
        public float Brightness { get; set; }
    }
}
