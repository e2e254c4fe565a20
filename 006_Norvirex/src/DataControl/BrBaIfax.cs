/*
 * Holds the quality element of an IFAX address-book entry and converts it to and from a
 * BrVcardQualityType through BrVcardQuality.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
	/// <summary>
	/// Class BrBaIfax
	/// </summary>
	public class BrBaIfax : BrXmlBase, IBrBaQuality<BrBaIfax>  {
		#region プロパティ
		[XmlElement("quality", Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/addressbookschemakeywords")]
		public BrBaQuality baQuality { get; set; }
		#endregion

		/// <summary>
		/// A stored quality that BrVcardQuality.valueOf maps to NONE yields the caller's default
		/// instead.
		/// </summary>
		public BrVcardQualityType getQuality(BrVcardQualityType defaultQualityType) {
			BrVcardQualityType retType = BrVcardQuality.valueOf(this.baQuality);
			if (retType == BrVcardQualityType.NONE) {
				return defaultQualityType;
			}
			return retType;
		}

		/// <summary>
		/// Returns this, so a set can be chained onto the call that made the object.
		/// </summary>
		public BrBaIfax setQuality(BrVcardQualityType qualityType) {
			this.baQuality = BrVcardQuality.createBaQuality(qualityType);
			return this;
		}

	}
}
