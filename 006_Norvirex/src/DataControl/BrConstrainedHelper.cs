/*
 * Prunes and annotates a serializable object graph by reflection, following only properties that
 * carry an attribute from System.Xml.Serialization. removeConstrainedNodes goes down through those
 * properties and through lists. It removes list elements whose "constrained" string holds one of
 * the given values, and it sets such an object to null when a property holds it directly.
 * updateChild walks the same kind of graph from the top down, copying each ancestor's non-empty
 * constrained value into descendants whose own value is empty. Nothing records visited objects, so
 * an object reachable by two paths is processed once on each path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrConstrainedHelper
    {
        /// <summary>
        /// A property counts as the constrained one only when an XmlAttributeAttribute constructor
        /// argument equals one of these names, as in [XmlAttribute("constrained")]; a named
        /// AttributeName argument is not read.
        /// </summary>
        private static List<string> CONSTRAINED_KEYS = new List<string> { "constrained" };

        /// <summary>
        /// Returns the node with constrained descendants removed, or null when the node itself is
        /// constrained. Lists are edited in place and properties are reset on the original objects,
        /// so the caller's graph changes too. ArgumentException and MemberAccessException from
        /// reflection are rethrown as BrIllegalFormatException; a BrIllegalFormatException raised
        /// further down passes through without being wrapped.
        /// </summary>
        public static T removeConstrainedNodes<T>(T node, List<string> constrainedValueList) where T : class
        {
            try
            {
                return doRemoveConstrainedNodes(node, constrainedValueList);
            }
            catch (ArgumentException ex)
            {
                throw new BrIllegalFormatException(ex);
            }
            catch (System.MemberAccessException ex)
            {
                throw new BrIllegalFormatException(ex);
            }
        }

        /// <summary>
        /// Recursive step. Null comes back as is, arrays are rejected, lists are pruned in place
        /// and returned as the same instance, and a constrained object yields null. Any other
        /// object has each XML-serialized, non-null property processed in turn. Child values arrive
        /// with T as object, so strings and boxed primitives also pass through here and come back
        /// as the same reference.
        /// </summary>
        private static T doRemoveConstrainedNodes<T>(T node, List<string> constrainedValueList) where T : class
        {
            if (node == null)
            {
                return node;
            }
            if (node.GetType().IsArray)
            {
                throw new BrIllegalFormatException("not supported type");
            }
            // Because lists are handled before isConstrained, a list object is never tested itself
            // and its own properties are never walked; only its elements are.
            if (node is IList) // Listで最初に判定をつかう
            {
                removeHaveConstrainedCollection(node as IList, constrainedValueList);
                return node;
            }

            if (isConstrained(node, constrainedValueList))
            {
                return default(T); // nullを返すことで、上記メソッドの中でremoveしてもらう
            }

            // Collects properties from the runtime type and then from each base type, so an
            // inherited property may appear more than once.
            var properties = getAllPropertyInfo(node);
            foreach (var each in properties)
            {
                if (HasXmlAttribute(each) == false)
                {
                    continue;
                }

                var fieldValue = each.GetValue(node);
                if (fieldValue == null)
                {
                    continue;
                }

                // newValue differs from fieldValue only when the child was constrained and came
                // back null, so the property is then written as null; a pruned list comes back as
                // the same instance and needs no write.
                var newValue = doRemoveConstrainedNodes(fieldValue, constrainedValueList);
                if (newValue != fieldValue)
                {
                    each.SetValue(node, newValue);
                }
            }
            return node;
        }

        private static PropertyInfo[] getAllPropertyInfo<T>(T node) where T : class
        {
            List<PropertyInfo> fieldList = new List<PropertyInfo>();
            getAllPropertyInfo(fieldList, node.GetType());
            return fieldList.ToArray();
        }

        // クラスで継承した場合、getProperties() では継承したクラスのメソッドを全て取得できないため
        private static List<PropertyInfo> getAllPropertyInfo(List<PropertyInfo> fieldList, Type clazz)
        {
            // Ends the base-type recursion after System.Object, whose BaseType is null.
            if (clazz == null)
            {
                return fieldList;
            }

            var array = clazz.GetRuntimeProperties();
            fieldList.AddRange(array);
            var baseClass = clazz.GetTypeInfo().BaseType;
            getAllPropertyInfo(fieldList, baseClass);
            return fieldList;
        }

        /// <summary>
        /// Removal waits for a second loop because changing the list inside foreach would break its
        /// enumerator. IList.Remove deletes the first equal element, so Equals overrides decide
        /// which entry goes. Returns how many elements were marked for removal.
        /// </summary>
        private static int removeHaveConstrainedCollection(IList col, List<string> constrainedValueList)
        {
            int count = 0;
            List<object> removeCandidate = new List<object>();
            foreach (var eachItem in col)
            {
                var result = doRemoveConstrainedNodes(eachItem, constrainedValueList);
                // A null element also comes back null, so nulls in a list are removed together
                // with constrained elements, even when constrainedValueList is null.
                if (result == null)
                {
                    removeCandidate.Add(eachItem);
                    count++;
                    continue;
                }
                // An element must come back either as itself or as null; any other result is
                // rejected as an unsupported format.
                if (result != eachItem)
                {
                    throw new BrIllegalFormatException("not supported type");
                }
            }

            foreach (var each in removeCandidate)
            {
                col.Remove(each);
            }
            return count;
        }

        /// <summary>
        /// Returns the first attribute whose type is exactly the given type, or null when none
        /// matches or attrs is null; derived attribute types do not match.
        /// </summary>
        private static CustomAttributeData GetSpecifiedAttributeData(IEnumerable<CustomAttributeData> attrs, Type type)
        {
            CustomAttributeData item = null;
            if (attrs != null)
            {
                foreach (var each in attrs)
                {
                    if (each.AttributeType == type)
                    {
                        item = each;
                        break;
                    }
                }
            }
            return item;
        }

        private static bool GetSpecifiedArgument(
            IList<CustomAttributeNamedArgument> args, string name, out CustomAttributeTypedArgument item)
        {
            item = new CustomAttributeTypedArgument();

            foreach (var each in args)
            {
                if (name.Equals(each.MemberName))
                {
                    item = each.TypedValue;
                    return true;
                }
            }
            return false;

        }
        /// <summary>
        /// True when any string-typed argument equals a name in attrNames; arguments of other types
        /// are skipped.
        /// </summary>
        private static bool IsMatchedAttribute(
        IList<CustomAttributeTypedArgument> list,
        List<string> attrNames)
        {
            foreach (var each in list)
            {
                if (each.ArgumentType.Equals(typeof(string)))
                {
                    if (attrNames.Contains(each.Value as string))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// An object is constrained when a string property marked with the constrained XmlAttribute
        /// holds a non-empty value found in constrainedValueList. Only the properties returned for
        /// the runtime type are checked. Example: with the list {"A"}, a node whose constrained
        /// property is "A" is removed, while a node holding "" or "B" is kept. A null list makes
        /// nothing constrained.
        /// </summary>
        private static bool isConstrained(object obj, List<string> constrainedValueList)
        {
            if (obj == null || constrainedValueList == null)
            {
                return false;
            }

            var methods = obj.GetType().GetRuntimeProperties();

            foreach (var eachMethod in methods)
            {
                var item = GetSpecifiedAttributeData(eachMethod.CustomAttributes,
                    typeof(XmlAttributeAttribute));
                if (item == null || !IsMatchedAttribute(item.ConstructorArguments, CONSTRAINED_KEYS))
                {
                    continue;
                }

                if (eachMethod.PropertyType.Equals(typeof(string)))
                {
                    // property is 'getter'
                    string value = (string)eachMethod.GetValue(obj);
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (constrainedValueList.Contains(value))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        //-----------

        public static void updateChild(object obj)
        {
            // The root starts with no parent value, so an empty constrained property on the root
            // is set to null.
            updateChild(obj, null);
        }

        /// <summary>
        /// Sets this object's constrained value from its parent, then recurses into each
        /// XML-serialized property, passing down the value that update returned. Arrays and lists
        /// are not nodes themselves; that value goes to each of their elements. Example: a root
        /// holding "A" has a child with an empty value and a grandchild holding "B". The child is
        /// set to "A", and the grandchild keeps "B", which its own children then inherit.
        /// </summary>
        private static void updateChild(object obj, string parentConstrainedMaybeNull)
        {
            if (obj == null)
            {
                return;
            }

            try
            {
                string constrained = update(obj, parentConstrainedMaybeNull);
                var properties = obj.GetType().GetRuntimeProperties();

                foreach (var eachProperty in properties)
                {
                    if (HasXmlAttribute(eachProperty) == false)
                    {
                        continue;
                    }
                    var fieldValue = eachProperty.GetValue(obj);
                    if (fieldValue == null)
                    {
                        continue;
                    }
                    if (fieldValue.GetType().IsArray)
                    {
                        var array = fieldValue as object[];
                        foreach (var obj2 in array)
                        {
                            updateChild(obj2, constrained);
                        }
                        continue;
                    }
                    if (fieldValue is IList)
                    {
                        IList list = (IList)fieldValue;
                        foreach (var obj3 in list)
                        {
                            updateChild(obj3, constrained);
                        }
                        continue;
                    }

                    updateChild(fieldValue, constrained);
                }
            }
            catch (ArgumentException ex)
            {
                // Either exception silently ends the walk of this object's remaining properties.
                // Because each recursive call has its own handler, the parent and sibling objects
                // carry on.
                _ = ex.Message;
            }
            catch (System.MemberAccessException ex)
            {
                _ = ex.Message;
            }
        }

        /// <summary>
        /// Only the attribute's namespace is compared, so XmlElement, XmlArray, XmlAttribute and
        /// XmlIgnore all qualify.
        /// </summary>
        private static bool HasXmlAttribute(PropertyInfo propertyInfo)
        {
            return propertyInfo.CustomAttributes.Any<CustomAttributeData>(
                customAttributeData => customAttributeData.AttributeType.Namespace == "System.Xml.Serialization");
        }

        /// <summary>
        /// Returns the value to pass to descendants. That is this object's own non-empty
        /// constrained value, or else the parent's value after writing it into the empty property.
        /// The loop stops at the first string property marked constrained. An object with no such
        /// property passes the parent's value through unchanged.
        /// </summary>
        private static string update(object obj, string parentConstrainedMaybeNull)
        {
            if (obj == null)
            {
                return parentConstrainedMaybeNull;
            }

            var methods = getAllHierarchyDeclaredPropertyInfos(obj);

            string me = parentConstrainedMaybeNull;

            foreach (var eachMethod in methods)
            {
                var item = GetSpecifiedAttributeData(eachMethod.CustomAttributes,
                    typeof(XmlAttributeAttribute));

                // property is 'getter'
                if (item != null && IsMatchedAttribute(item.ConstructorArguments, CONSTRAINED_KEYS))
                {
                    if (eachMethod.PropertyType.Equals(typeof(string)))
                    {
                        // Since it is constrained, I use the Value ( Constrained value ).
                        string value = (string)eachMethod.GetValue(obj);
                        if (string.IsNullOrEmpty(value))
                        {
                            // インスタンスにConstrainedの値がない => 上位の値をそのまま設定する
                            eachMethod.SetValue(obj, me);
                            break;
                        }
                        else
                        {
                            // インスタンスにConstrained を設定する
                            me = value;
                            break;
                        }
                    }
                }
            }
            return me;
        }

        /// <summary>親クラスの情報も取得する</summary>
        private static PropertyInfo[] getAllHierarchyDeclaredPropertyInfos(object obj)
        {
            var list = new List<PropertyInfo>();
            getAllHierarchyDeclaredPropertyInfos(list, obj.GetType());
            return list.ToArray();
        }

        // 親クラスの情報も取得する
        private static void getAllHierarchyDeclaredPropertyInfos(List<PropertyInfo> list, Type clazz)
        {
            var properties = clazz.GetRuntimeProperties();
            list.AddRange(properties);
            var baseClass = clazz.GetTypeInfo().BaseType;
            if (baseClass != null)
            {
                getAllHierarchyDeclaredPropertyInfos(list, baseClass);
            }
        }
    }

    /// <summary>
    /// Signals an unsupported graph shape or a reflection failure; the constructor that takes only
    /// an exception reuses that exception's message.
    /// </summary>
    public class BrIllegalFormatException : Exception
    {
        public BrIllegalFormatException(string arg0, Exception arg1)
            : base(arg0, arg1)
        {
        }

        public BrIllegalFormatException(string arg0)
            : base(arg0)
        {
        }

        public BrIllegalFormatException(Exception arg0)
            : base(arg0.Message, arg0)
        {
        }
    }
}
