using System;
using System.Xml;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    /// <summary>
    /// Class BrBaFunction
    /// </summary>
    public class BrBaFunction : BrXmlBase
    {
        #region プロパティ
        /// <summary>
        /// Both elements use the address book keyword namespace. A different namespace would leave
        /// the property null after deserialisation.
        /// </summary>
        [XmlElement("mail", Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/addressbookschemakeywords")]
        public BrBaMail baMail { get; set; }
        
        [XmlElement("ifax", Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/addressbookschemakeywords")]
        public BrBaIfax baIfax { get; set; }
        #endregion
        #region 等価性の判定

        /// <summary>
        /// 自身と指定オブジェクトの等価性を判定する。
        /// </summary>
        /// <remarks>メールとIFAXを比較する。</remarks>
        /// <param name="o">判定対象のオブジェクト</param>
        /// <returns>等しい場合はtrue。それ以外はfalse。</returns>
        public override bool Equals(object o)
        {
            // Two entries are equal only if mail, IFAX and the base fields all match. Null members
            // compare through safeEquals.
            if (this == o) return true;
            if (o == null) return false;
            // 同一クラス判定
            if (!(o is BrBaFunction)) return false;
            BrBaFunction baFunction = (BrBaFunction)o;

			// メール
			if (!(BrUtility.safeEquals(this.baMail, baFunction.baMail))) return false;
			// IFAX
			if (!(BrUtility.safeEquals(this.baIfax, baFunction.baIfax))) return false;

			return base.Equals(baFunction);
        }

        /// <summary>
        /// ハッシュコード生成
        /// </summary>
        /// <remarks>
        /// BA メール と BA IFAX を使う。
        /// </remarks>
        public override int GetHashCode()
        {
            // A null member adds 0 to the hash. The hash uses the same fields as Equals, so equal
            // objects get equal hashes.
            int mail = baMail != null ? baMail.GetHashCode() : 0;
            int ifax = baIfax != null ? baIfax.GetHashCode() : 0;
			return mail ^ ifax ^ base.GetHashCode();
        }
        #endregion

		/// <summary>
		/// BAメール情報を返却する。
		/// </summary>
		/// <returns>BAメール情報</returns>
		public BrBaMail getMail() {
			return this.baMail;
		}

		/// <summary>
		/// BAメール情報をセットする。
		/// </summary>
		/// <param name="newMail">BAメール情報</param>
		public void setMail(BrBaMail newMail) {
			this.baMail = newMail;
		}


		/// <summary>
		/// BA IFAX情報を返却する。
		/// </summary>
		/// <returns>BA IFAX情報</returns>
		public BrBaIfax getIfax() {
			return this.baIfax;
		}

		/// <summary>
		/// BA IFAX情報をセットする。
		/// /// </summary>
		/// <param name="newIfax">BA IFAX情報</param>
		public void setIfax(BrBaIfax newIfax) {
			this.baIfax = newIfax;
		}
    }
}
