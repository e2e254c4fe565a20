/*
 * Region queries; the includeJapan argument of InEastAsia defaults to true.
 */
using System;

using Norvirex.Common;

namespace Norvirex.Environment
{
    public interface IBrRegionInfo
    {
        bool InJapan();
        bool InEastAsia(bool includeJapan = true);
    }
}
