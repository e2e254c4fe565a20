/*
 * Data shapes that BrPJLParser builds from a PJL reply. A feature is either a single name=value
 * pair, or an array feature whose options came from the indented lines below its header. Each
 * option has a name and an attribute, which is null when the line had none. Consumers check the
 * runtime type before casting.
 */
using System.Collections.Generic;
using System.Linq;

namespace Norvirex.Common.DeviceControl
{
    public abstract class BrPJLFeature
    {
        public string Feature { get; protected set; }
    }

    public class BrPJLOption
    {
        public string Name { get; private set; }

        public string Attribute { get; private set; }

        public BrPJLOption(string name, string attribute=null)
        {
            Name = name;
            // Attribute stays null for options written as a single token.
            Attribute = attribute;
        }

        public override string ToString()
        {
            return string.Format("Option: Name={0}, Attribute={1}", Name, Attribute);
        }
    }

    public class BrPJLSingleValueFeature : BrPJLFeature
    {
        public string Value { get; private set; }

        public BrPJLSingleValueFeature(string feature, string value)
        {
            Feature = feature;
            Value = value;
        }

        public override string ToString()
        {
            return string.Format("SingleValueFeature: Feature={0}, Value={1}", Feature, Value);
        }
    }

    public class BrPJLArrayFeature : BrPJLFeature
    {
        public List<BrPJLOption> Options { get; private set; }

        public BrPJLArrayFeature(string feature, IEnumerable<BrPJLOption> options)
        {
            Feature = feature;
            // Copies the options into a new list, so later changes to the source sequence do not
            // affect this feature. A null sequence throws here.
            Options = options.ToList();
        }

        public override string ToString()
        {
            // string.Join calls each option's ToString, giving comma-separated "Option: Name=...,
            // Attribute=..." entries.
            return string.Format("ArrayFeature: Feature={0}, Options={1}", Feature, string.Join(",", Options));
        }
    }
}
