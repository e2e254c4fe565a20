/*
 * Result contract that pairs a success flag with an Exception accessor.
 */
using System;

namespace Norvirex.DataControl
{
    public interface IBrXmlResponse
    {
        bool isSuccess();
        Exception getException();
    }
}
