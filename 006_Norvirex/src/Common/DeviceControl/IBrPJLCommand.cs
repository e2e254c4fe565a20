using System.Collections.Generic;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// The text of a PJL command, without the UEL framing and line end that BrPJLClient adds.
    /// </summary>
    public interface IBrPJLCommand
    {
        IEnumerable<byte> GetCommand();
    }
}
