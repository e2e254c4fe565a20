/*
 * Extends the entry contract with indexed contact details plus telephone and email lists.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public interface IBrVcardSpeed<T> : IBrVcardBase<T> // T : 返却値の型
    {
        BrContactInfoBase getContactInfo(int idx1);
        BrContactInfoBase getContactInfoByContactId(BrBaMember.BrContactId cid, BrContactInfoBase defaultValue);
        T setContactInfo(int index1, BrContactInfoBase newInfo);
        /// <summary>
        /// The filter argument is an instance of the element type requested; the two list setters
        /// below return IBrVcardSpeed&lt;T&gt; rather than T.
        /// </summary>
        List<TypeCInfo> getContactInfoList<TypeCInfo>(TypeCInfo filterClass) where TypeCInfo : BrContactInfoBase;
        IBrVcardSpeed<T> setContactInfoList(List<BrContactInfoBase> list);
        IBrVcardSpeed<T> addContactInfoList(List<BrContactInfoBase> list);

        List<BrTel> getTel();
        T setTel(List<BrTel> newList);

        List<BrEmail> getEmail();
        T setEmail(List<BrEmail> newList);
    }
}
