/*
 * Base for every schema-backed copy capability. Get picks a parsing path from TItems, reads the
 * element's default attribute and its allowed values through the shared
 * RemoteCopyCapabilityParseManager, and stores them in DefaultValue and Items. Subclasses supply
 * Name and, for enumerations, GetEnumFromString, which maps each schema string to an enum value.
 */
using System;
using System.Linq;

namespace Norvirex.DataControl
{
    public abstract class BrCapabilityElement<TItems, TVal>
    {
        #region Property

        /// <summary>
        /// Matched against both the xs:element name and the xs:simpleType name, so the schema must
        /// use the same name for both.
        /// </summary>
        protected abstract string Name { get; }

        #endregion

        #region Public

        /// <summary>
        /// 指定された名前のCapability要素がxsd:complexType:enumerationである場合の値を返却します。
        /// </summary>
        public TItems Items { get; set; }

        /// <summary>
        /// 指定された名前のCapability要素のデフォルト値を返却します。
        /// </summary>
        public TVal DefaultValue { get; set; }

        /// <summary>
        /// 指定した名前のCapability
        /// </summary>
        /// <param name="parseManager"></param>
        public virtual void Get(RemoteCopyCapabilityParseManager parseManager)
        {
            try
            {
                // BrValueRange selects the integer min/max path. Any other TItems is read as an
                // enumeration, and the casts there succeed only when TItems is List<TVal>.
                if (typeof(TItems).Equals(typeof(BrValueRange)))
                {
                    GetForValueRange(parseManager);
                }
                else
                {
                    GetForEnum(parseManager);
                }
            }
            catch
            {
                // Every exception, including NotSupportedException from the base
                // GetEnumFromString, is replaced by this one, which names the element that failed.
                throw new ArgumentException($"Unsupported format. ({Name})");
            }
        }
        #endregion

        #region private
        /// <summary>
        /// 指定された名前のCapability要素がxsd:simpleType:enumerationである場合の値を取得します。
        /// </summary>
        /// <param name="parseManager"></param>
        private void GetForEnum(RemoteCopyCapabilityParseManager parseManager)
        {
            var defaultValue = parseManager.SelectSingleNode($"//xs:element[@name='{Name}']")?.Attributes.GetNamedItem("default")?.Value;
            // A missing element or default attribute passes null to GetEnumFromString, and the
            // returned object is unboxed, so it must be exactly TVal.
            DefaultValue = (TVal)GetEnumFromString(defaultValue);

            var enumerations = parseManager.SelectNodes($"//xs:simpleType[@name='{Name}']/xs:restriction/xs:enumeration");
            // Values keep schema order, and an enumeration with no entries yields an empty list
            // rather than an error.
            Items = (TItems)(object)enumerations.Select(e => (TVal)GetEnumFromString(e.Attributes?.GetNamedItem("value")?.Value)).ToList();
        }

        protected virtual object GetEnumFromString(string value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 指定された名前のCapability要素がxsd:simpleType:maxInclusive/minInclusiveである場合の値を取得します。
        /// </summary>
        /// <param name="parseManager"></param>
        private void GetForValueRange(RemoteCopyCapabilityParseManager parseManager)
        {
            var defaultValue = parseManager.SelectSingleNode("//xs:element[@name='" + Name + "']")?.Attributes.GetNamedItem("default")?.Value;
            // int.Parse throws on a missing attribute (null) or non-integer text, and this
            // unboxing cast needs TVal to be int.
            DefaultValue = (TVal)(object)int.Parse(defaultValue);

            var maxInclusive = parseManager.SelectSingleNode("//xs:simpleType[@name='" + Name + "']/xs:restriction/xs:maxInclusive")?.Attributes.GetNamedItem("value")?.Value;
            var max = int.Parse(maxInclusive);

            var minInclusive = parseManager.SelectSingleNode("//xs:simpleType[@name='" + Name + "']/xs:restriction/xs:minInclusive")?.Attributes.GetNamedItem("value")?.Value;
            var min = int.Parse(minInclusive);

            // Arguments go in as max then min, so maxInclusive 400 and minInclusive 25 give new
            // BrValueRange(400, 25).
            Items = (TItems)(object)new BrValueRange(max, min);
        }
        #endregion
    }
}
