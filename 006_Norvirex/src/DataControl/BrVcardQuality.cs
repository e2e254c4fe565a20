/*
 * Maps each vcard quality enum to a template BrBaQuality in a static table filled once, and
 * converts in both directions. createBaQuality supplies the quality that BrBaMail.setQuality
 * stores. valueOf finds the enum whose template Equals a stored quality, which BrBaMail.getQuality
 * reads back.
 */
using System;
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public class BrVcardQuality
    {
            static Dictionary<BrVcardQualityType, BrVcardQuality> VcardQualities;

            BrBaQuality baQuality;

            private BrVcardQuality(BrBaQuality quality) {
                this.baQuality = quality;
            }

            /// <summary>
            /// Throws KeyNotFoundException for an enum missing from the table. UNKNOWN's template
            /// is null, so null is returned without calling BrDeepCopyUtil.
            /// </summary>
            public static BrBaQuality createBaQuality(BrVcardQualityType type) {
                BrBaQuality q = VcardQualities[type].baQuality;
                if (q != null) {
                    q = BrDeepCopyUtil.DeepCloneForDataControl<BrBaQuality>(q);
                }
                return q;
            }

        public bool isUnitDpi(){
            String unit = baQuality.getUnit("");
            return unit.Equals( BrBaQuality.QUALITYUNIT_DPI, StringComparison.OrdinalIgnoreCase ) ? true : false;
        }

        private bool Equals(BrBaQuality baQuality) {
            return this.baQuality.Equals(baQuality);
        }

        /// <summary>
        /// Returns UNKNOWN for null or when no template Equals the argument, skipping UNKNOWN's
        /// null template. Matching goes through BrBaQuality.Equals, so a quality with unit dpi and
        /// text 300 is compared with each template, the dpi300 one included.
        /// </summary>
        public static BrVcardQualityType valueOf(BrBaQuality baQuality) {
            if(baQuality == null){
                return BrVcardQualityType.UNKNOWN;
            }

            foreach(KeyValuePair< BrVcardQualityType, BrVcardQuality > item in VcardQualities){
                if(item.Value.baQuality != null && item.Value.baQuality.Equals( baQuality )){
                    return item.Key;
                }
            }
            return BrVcardQualityType.UNKNOWN;
        }

        /// <summary>
        /// Named qualities (fine, super-fine, photo, Auto) have a null unit and the four dpi
        /// qualities have unit dpi; UNKNOWN has no template at all.
        /// </summary>
        static BrVcardQuality() {
            Dictionary<BrVcardQualityType, BrVcardQuality> quality;
            quality = new Dictionary<BrVcardQualityType, BrVcardQuality>();

            quality.Add(BrVcardQualityType.UNKNOWN    , new BrVcardQuality(null));

            quality.Add(BrVcardQualityType.Fine       , new BrVcardQuality(new BrBaQuality(null, BrBaQuality.QUALITYTYPE_FINE)));
            quality.Add(BrVcardQualityType.SuperFine  , new BrVcardQuality(new BrBaQuality(null, BrBaQuality.QUALITYTYPE_SUPER_FINE)));
            quality.Add(BrVcardQualityType.Photo      , new BrVcardQuality(new BrBaQuality(null, BrBaQuality.QUALITYTYPE_PHOTO)));

            quality.Add(BrVcardQualityType.dpi100     , new BrVcardQuality(new BrBaQuality(BrBaQuality.QUALITYUNIT_DPI, BrBaQuality.QUALITYTYPE_DPI_100)));
            quality.Add(BrVcardQualityType.dpi200     , new BrVcardQuality(new BrBaQuality(BrBaQuality.QUALITYUNIT_DPI, BrBaQuality.QUALITYTYPE_DPI_200)));
            quality.Add(BrVcardQualityType.dpi300     , new BrVcardQuality(new BrBaQuality(BrBaQuality.QUALITYUNIT_DPI, BrBaQuality.QUALITYTYPE_DPI_300)));
            quality.Add(BrVcardQualityType.dpi600     , new BrVcardQuality(new BrBaQuality(BrBaQuality.QUALITYUNIT_DPI, BrBaQuality.QUALITYTYPE_DPI_600)));

            quality.Add(BrVcardQualityType.Auto       , new BrVcardQuality(new BrBaQuality(null, BrBaQuality.QUALITYTYPE_AUTO)));

            VcardQualities = quality;
        }

    }
}
