/*
 * Writes a BrScanImage with DataContractSerializer to a new file in the temporary directory, named
 * namebody, an underscore and a random name, and returns its path for BrScanImage.Deserialize.
 */
using System.IO;
using System.Runtime.Serialization;
namespace Norvirex.Common.DeviceControl
{
    public static class BrScanImageExtension
    {
        public static string Serialize(this BrScanImage obj, string namebody = "BrScanImage")
        {
            var filename = namebody + "_" + Path.GetRandomFileName();
            var filepath = Path.Combine(Path.GetTempPath(), filename);
            // CreateNew throws if a file with that name already exists rather than overwriting it.
            using (var stream = new FileStream(filepath, FileMode.CreateNew, FileAccess.ReadWrite))
            {
                var serializer = new DataContractSerializer(typeof(BrScanImage));
                serializer.WriteObject(stream, obj);
            }
            return filepath;
        }
    }
}
