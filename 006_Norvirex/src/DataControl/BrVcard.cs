/*
 * Contracts for address-book entries: a base with id, name and sort string, and a group variant
 * that adds a linked address and a member list.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public interface IBrVcardBase<T> // T : 返却値の型
    {
        int getId();
        T setId(int id);

        /// <summary>
        /// Getters here take a default value as an argument, and setters return T rather than void.
        /// </summary>
        string getName(string defaultName);
        T setName(string name);

        string getSortString(string defaultRubi);
        T setSortString(string newRubi);
    }

    public interface IBrVcardGroup<T> : IBrVcardBase<T>  // T : 返却値の型
    {
        BrGroupLinkedAddress getGroupLinkedAddress(BrGroupLinkedAddress defaultGLA);
        T setGroupLinkedAddress(BrGroupLinkedAddress gla);

        List<BrBaMember> getGroupMembers(List<BrBaMember> defaultMemberList);
        T setGroupMembers(List<BrBaMember> newMemberList);
    }
}
