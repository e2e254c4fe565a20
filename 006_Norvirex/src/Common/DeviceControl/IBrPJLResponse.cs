using System.Collections.Generic;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// Turns a PJL reply into its value object; false when the reply can't be parsed.
    /// </summary>
    public interface IBrPJLResponse<T>
    {
        bool GetValueObject(IEnumerable<byte> response, out bool isSupported, out T valueObject);
    }
}
