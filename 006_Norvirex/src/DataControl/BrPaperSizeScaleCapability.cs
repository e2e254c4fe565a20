/*
 * PaperSizeScale capability, one of the three items EnlargeReduce combines. Unlike the base, Get
 * reads Combination and Enumeration nodes instead of xs:element and xs:simpleType nodes. It then
 * maps each string through the paper size scale table, and any string whose lookup throws becomes
 * UNKNOWN.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norvirex.DataControl
{
    public class BrPaperSizeScaleCapability : BrCapabilityElement<List<BrPaperSizeScale>, BrPaperSizeScale>, IPaperSizeScale
    {
        public BrPaperSizeScaleCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "PaperSizeScale";

        public override void Get(RemoteCopyCapabilityParseManager parseManager)
        {
            try
            {
                // Combination and Enumeration carry no prefix, so in XPath they match only
                // elements outside any namespace. A missing node gives a null default, which is
                // converted like any other string.
                var defaultValue = parseManager.SelectSingleNode($"//Combination[@name='{Name}']")?.Attributes.GetNamedItem("default")?.Value;
                DefaultValue = (BrPaperSizeScale)GetEnumFromString(defaultValue);

                var enumerations = parseManager.SelectNodes($"//Combination[@name='{Name}']/Enumeration");
                // With no Enumeration children, Items becomes an empty list and no error is
                // raised.
                Items = enumerations.Select(e => (BrPaperSizeScale)GetEnumFromString(e.Attributes?.GetNamedItem("value")?.Value)).ToList();
            }
            catch
            {
                throw new ArgumentException($"Unsupported format. ({Name})");
            }
        }

        protected override object GetEnumFromString(string value)
        {
            BrPaperSizeScale enumValue;
            try
            {
                enumValue = BrTool.GetEnumFromString<BrPaperSizeScale>(value, BrEnumDictionaries.PaperSizeScaleTable);
            }
            catch
            {
                enumValue = BrPaperSizeScale.UNKNOWN;
            }
            return enumValue;
        }

        #endregion
    }
}
