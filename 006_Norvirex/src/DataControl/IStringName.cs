/*
 * Contract for any type that can report itself as a name string.
 */
using System;

namespace Norvirex.DataControl
{
    public interface IStringName
    {
        String getNameString();
    }
}
