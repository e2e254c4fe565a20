/*
 * Reads a pair of related copy settings from a capability XML document and records the values each
 * may take. Get finds the IoCopy validation entry whose Logic/Property nodes name both items, maps
 * each property's operator attribute through a static table, and GetItems picks a builder by
 * target type. With equal the listed values are the result; with enable or not_equal the device's
 * full capability is loaded and its default or the listed values are taken out. Subclasses supply
 * the names, and any failure surfaces as ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Norvirex.DataControl
{
	/// <summary>
	/// T1 and T2 must each be a type GetItems recognises; any other type reaches the enlarge/reduce
	/// builder and fails its cast.
	/// </summary>
	public abstract class Validation<T1, T2>
	{
		protected enum OperatorType
		{
			Enable,
			Equal,
			NotEqual
		}
		/// <summary>
		/// Filled once per closed generic type; keys are the exact operator attribute strings, so
		/// any other spelling raises KeyNotFoundException inside Get.
		/// </summary>
		protected static readonly Dictionary<string, OperatorType> operatorTypeDictionary;
		/// <summary>
		/// Overridden by subclasses: Name labels errors, and the other two must equal the name
		/// attributes of the Property nodes to pair.
		/// </summary>
		protected virtual string Name { get; }
		protected virtual string Items1Name { get; }
		protected virtual string Items2Name { get; }
		public bool IsValid { get; set; }
		public T1 Items1 { get; set; }
		public T2 Items2 { get; set; }

		static Validation()
		{
			Dictionary<string, OperatorType> dictionary = new Dictionary<string, OperatorType>();
			dictionary.Add("enable", OperatorType.Enable);
			dictionary.Add("equal", OperatorType.Equal);
			dictionary.Add("not_equal", OperatorType.NotEqual);
			Validation<T1, T2>.operatorTypeDictionary = dictionary;
		}

		/// <summary>
		/// Enumerating the first IoCopy group node walks its children; the first child whose
		/// Logic/Property set names both items wins. Null means none does, and a missing group
		/// throws as soon as null is iterated.
		/// </summary>
		private XmlNodeList GetPropertyList(RemoteCopyCapabilityParseManager parseManager)
		{
			foreach (XmlNode item in parseManager.SelectSingleNode("//ValidationGroup[@name='IoCopy']"))
			{
				XmlNodeList temp = item.SelectNodes("./Logic/Property");
				if (temp.Cast<XmlNode>().Where(e => e.Attributes.GetNamedItem("name").Value == this.Items1Name).Count() != 0 && temp.Cast<XmlNode>().Where(e => e.Attributes.GetNamedItem("name").Value == this.Items2Name).Count() != 0)
				{
					return temp;
				}
			}
			return null;
		}

		public virtual void Get(RemoteCopyCapabilityParseManager parseManager)
		{
			try
			{
				// A missing pair is not an error: IsValid is cleared and both items keep their
				// previous values.
				XmlNodeList propertyList = this.GetPropertyList(parseManager);
				if (propertyList == null)
				{
					this.IsValid = false;
					return;
				}
				this.IsValid = true;
				// First takes the first Property with this name; its operator attribute decides
				// how GetItems builds the value.
				var temp = propertyList.Cast<XmlNode>().Where(e => e.Attributes.GetNamedItem("name").Value == this.Items1Name).First();
				this.Items1 = this.GetItems<T1>(Validation<T1, T2>.operatorTypeDictionary[temp.Attributes.GetNamedItem("operator").Value], temp, parseManager);
				temp = propertyList.Cast<XmlNode>().Where(e => e.Attributes.GetNamedItem("name").Value == this.Items2Name).First();
				this.Items2 = this.GetItems<T2>(Validation<T1, T2>.operatorTypeDictionary[temp.Attributes.GetNamedItem("operator").Value], temp, parseManager);
			}
			catch
			{
				// Any failure here, such as a missing attribute, unknown operator, bad number or
				// unsupported type, becomes this message with the subclass name, and the original
				// exception is not attached.
				throw new ArgumentException("Unsupported format. (" + this.Name + ")");
			}
		}

		/// <summary>
		/// Chooses a builder from typeof(T); the detour through object lets the concrete result be
		/// cast to T, which throws InvalidCastException when T matches none of the listed types.
		/// </summary>
		protected T GetItems<T>(OperatorType type, XmlNode node, RemoteCopyCapabilityParseManager parseManager)
		{
			if (typeof(T) == typeof(List<BrLayout>))
			{
				return (T)(object)this.GetLayoutValidation(type, node, parseManager);
			}
			if (typeof(T) == typeof(List<BrPaperSize>))
			{
				return (T)(object)this.GetPaperSizeValidation(type, node, parseManager);
			}
			if (typeof(T) == typeof(List<BrLayoutOrientation>))
			{
				return (T)(object)this.GetLayoutOrientationValidation(type, node, parseManager);
			}
			if (typeof(T) == typeof(BrValueRange))
			{
				return (T)(object)this.GetValueRangeValidation(type, node, parseManager);
			}
			return (T)(object)this.GetEnlargeReduceValidation(type, node, parseManager);
		}

		protected List<BrLayout> GetLayoutValidation(OperatorType type, XmlNode node, RemoteCopyCapabilityParseManager parseManager)
		{
			if (type == OperatorType.Equal)
			{
				// equal: the child nodes themselves list the allowed layouts, each child's text
				// converted through LayoutTable.
				return node.ChildNodes.Cast<XmlNode>().Select(e => BrTool.ConvertStringToEnum<BrLayout>(BrLayout.UNKNOWN, e.FirstChild.Value, BrEnumDictionaries.LayoutTable)).ToList();
			}
			BrLayoutCapability temp = new BrLayoutCapability();
			temp.Get(parseManager);
			if (type == OperatorType.Enable)
			{
				// enable: everything the device offers except its default, e.g. offered {A, B, C}
				// with default A leaves {B, C}.
				temp.Items.Remove(temp.DefaultValue);
			}
			else
			{
				List<BrLayout> removeItemList = node.ChildNodes.Cast<XmlNode>().Select(e => BrTool.ConvertStringToEnum<BrLayout>(BrLayout.UNKNOWN, e.FirstChild.Value, BrEnumDictionaries.LayoutTable)).ToList();
				// not_equal: the offered layouts minus every listed one.
				temp.Items.RemoveAll(e => removeItemList.Contains(e));
			}
			return temp.Items;
		}

		/// <summary>
		/// Same three operator cases as GetLayoutValidation, over paper sizes.
		/// </summary>
		protected List<BrPaperSize> GetPaperSizeValidation(OperatorType type, XmlNode node, RemoteCopyCapabilityParseManager parseManager)
		{
			if (type == OperatorType.Equal)
			{
				return node.ChildNodes.Cast<XmlNode>().Select(e => BrTool.ConvertStringToEnum<BrPaperSize>(BrPaperSize.UNKNOWN, e.FirstChild.Value, BrEnumDictionaries.PaperSizeTable)).ToList();
			}
			BrPaperSizeCapability temp = new BrPaperSizeCapability();
			temp.Get(parseManager);
			if (type == OperatorType.Enable)
			{
				temp.Items.Remove(temp.DefaultValue);
			}
			else
			{
				List<BrPaperSize> removeItemList = node.ChildNodes.Cast<XmlNode>().Select(e => BrTool.ConvertStringToEnum<BrPaperSize>(BrPaperSize.UNKNOWN, e.FirstChild.Value, BrEnumDictionaries.PaperSizeTable)).ToList();
				temp.Items.RemoveAll(e => removeItemList.Contains(e));
			}
			return temp.Items;
		}

		/// <summary>
		/// Same three operator cases as GetLayoutValidation, over layout orientations.
		/// </summary>
		protected List<BrLayoutOrientation> GetLayoutOrientationValidation(OperatorType type, XmlNode node, RemoteCopyCapabilityParseManager parseManager)
		{
			if (type == OperatorType.Equal)
			{
				return node.ChildNodes.Cast<XmlNode>().Select(e => BrTool.ConvertStringToEnum<BrLayoutOrientation>(BrLayoutOrientation.UNKNOWN, e.FirstChild.Value, BrEnumDictionaries.LayoutOrientationTable)).ToList();
			}
			BrLayoutOrientationCapability temp = new BrLayoutOrientationCapability();
			temp.Get(parseManager);
			if (type == OperatorType.Enable)
			{
				temp.Items.Remove(temp.DefaultValue);
			}
			else
			{
				List<BrLayoutOrientation> removeItemList = node.ChildNodes.Cast<XmlNode>().Select(e => BrTool.ConvertStringToEnum<BrLayoutOrientation>(BrLayoutOrientation.UNKNOWN, e.FirstChild.Value, BrEnumDictionaries.LayoutOrientationTable)).ToList();
				temp.Items.RemoveAll(e => removeItemList.Contains(e));
			}
			return temp.Items;
		}

		protected BrValueRange GetValueRangeValidation(OperatorType type, XmlNode node, RemoteCopyCapabilityParseManager parseManager)
		{
			if (type == OperatorType.Equal)
			{
				// The query is deferred, so the child texts are parsed again for Max, Min and each
				// Contains; a non-number throws FormatException, and no children makes Max throw.
				var list = node.ChildNodes.Cast<XmlNode>().Select(e => int.Parse(e.FirstChild.Value));
				var ret = new BrValueRange(list.Max(), list.Min());
				// Each integer from ret.Min to ret.Max that is not listed becomes an exclusion,
				// e.g. 1, 3, 5 gives range 1 to 5 excluding 2 and 4.
				for (int i = ret.Min; i <= ret.Max; i++)
				{
					if (!list.Contains(i))
					{
						ret.ExcludedValueList.Add(i);
					}
				}
				return ret;
			}
			// The other operators always start from the number-of-copies capability, whatever
			// property is being read, and only add exclusions, leaving the bounds as the device
			// reports them.
			BrNumCopiesCapability temp = new BrNumCopiesCapability();
			temp.Get(parseManager);
			if (type == OperatorType.Enable)
			{
				temp.Items.ExcludedValueList.Add(temp.DefaultValue);
			}
			else
			{
				var removeItemList = node.ChildNodes.Cast<XmlNode>().Select(e => int.Parse(e.FirstChild.Value));
				temp.Items.ExcludedValueList.AddRange(removeItemList);
			}
			return temp.Items;
		}

		protected List<BrEnlargeReduceValidationElement> GetEnlargeReduceValidation(OperatorType type, XmlNode node, RemoteCopyCapabilityParseManager parseManager)
		{
			// Only enable is supported for enlarge/reduce; equal and not_equal both throw.
			if (type == OperatorType.Equal)
			{
				throw new ArgumentException("Unsupported format.");
			}
			if (type == OperatorType.Enable)
			{
				var temp = new BrEnlargeReduceCapability();
				temp.Get(parseManager);
				List<BrEnlargeReduceValidationElement> ret = new List<BrEnlargeReduceValidationElement>();

				// Result order: one element for the ratio range with its default excluded, then
				// each non-default fit-to-page item, then each non-default paper-size scale item.
				temp.RatioCapability.Items.ExcludedValueList.Add(temp.RatioCapability.DefaultValue);
				ret.Add(new BrEnlargeReduceValidationElement(temp.RatioCapability.Items));
				temp.FitToPageCapability.Items.Remove(temp.FitToPageCapability.DefaultValue);
				ret.AddRange(temp.FitToPageCapability.Items.Select(e => new BrEnlargeReduceValidationElement(e)));
				temp.PaperSizeScaleCapability.Items.Remove(temp.PaperSizeScaleCapability.DefaultValue);
				ret.AddRange(temp.PaperSizeScaleCapability.Items.Select(e => new BrEnlargeReduceValidationElement(e)));

				return ret;
			}
			throw new ArgumentException("Unsupported format.");
		}
	}
}
