using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Norvirex.DataControl
{
    /// <summary>
    /// A Util class providing deepCopy.
    /// </summary>
    internal static class BrDeepCopyUtil
    {
        /// <summary>
        /// Deep copy by binary serialisation. Every type in the graph must be marked serialisable,
        /// or Serialize throws.
        /// </summary>
        public static T DeepCloneForDataControl<T>( this T origin )
        {
            return CreateDeepCopyProcessor().DeepCopyProcess(origin);
        }

        private static IBrDeepCopyProcessor CreateDeepCopyProcessor()
        {
            return new DeepCopyProcessorImpl();
        }
    }

    internal class DeepCopyProcessorImpl : IBrDeepCopyProcessor
    {
        public T DeepCopyProcess<T>( T origin )
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, origin);
                // The stream must be rewound before reading back what was just written.
                ms.Position = 0;
                return (T)bf.Deserialize(ms);
            } 
        }
    }
}
