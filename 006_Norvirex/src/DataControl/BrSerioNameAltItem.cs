/*
 * Pairs a name value with an alternate value and a BrConstrained, all fixed at construction, and
 * builds such pairs from the options of a BrPsfFeature. The generic values are structs, so they
 * are never null, and a caller-given UNKNOWN value stands for "no match". The static listOf
 * filters while building. BrSerioNameAltItemList.listOf keeps every option, and its filter methods
 * narrow the list afterwards. Each filter returns a new list only when something was removed;
 * otherwise it returns the same instance.
 */
using System;
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public class BrSerioNameAltItem<T> : IBrCapsBase where T : struct, IFormattable, IComparable
    {
        private const String JSONKEY_NAME = "name";

        private const String JSONKEY_ALT = "alternate";

        /// <summary>
        /// A name or alternate whose ToString is exactly this text is written to JSON as null.
        /// </summary>
        private const String JSONVAL_UNKNOWN = "UNKNOWN";

        private T name;

        private T alternate;

        /// <summary>
        /// Two items are equal when name, alternate and constrained all match through safeEquals.
        /// The first test is a reference comparison.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o == this) { return true; }
            if (o == null) { return false; }
            if (!(o is BrSerioNameAltItem<T>)) { return false; }
            BrSerioNameAltItem<T> b = (BrSerioNameAltItem<T>)o;
            if (!BrUtility.safeEquals(name, b.name)) { return false; }
            if (!BrUtility.safeEquals(alternate, b.alternate)) { return false; }
            if (!BrUtility.safeEquals(constrained, b.constrained)) { return false; }
            return true;
        }

        /// <summary>
        /// XOR is symmetric, so items with name and alternate swapped get the same hash, though
        /// Equals tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            // Built from the same fields that Equals compares.
            return name.GetHashCode() ^ alternate.GetHashCode() ^ constrained.GetHashCode();
        }

        public T getName()
        {
            return this.name;
        }

        public T getAlternate()
        {
            return this.alternate;
        }

        public BrConstrained getConstrained()
        {
            return this.constrained;
        }

        public BrSerioNameAltItem(T name, T alternate) : this(name, alternate, BrConstrained.UNKNOWN)
        {
        }

        /// <summary>
        /// Both constructors assign this field; the two-argument one chains in UNKNOWN.
        /// </summary>
        private BrConstrained constrained = BrConstrained.UNKNOWN;

        public BrSerioNameAltItem(T name, T alternate, BrConstrained constrained) : base()
        {
            this.name = name;
            this.alternate = alternate;
            this.constrained = constrained;
        }

        public BrJsonObject toJsonObject()
        {
            BrJsonObject o = new BrJsonObject();
            // The struct is boxed to test for Enum. Enum values are written by name with UNKNOWN
            // as null, and any other struct is put as it is.
            if ((Object)name is Enum)
            {
                String k = name.ToString();
                o.put(JSONKEY_NAME, JSONVAL_UNKNOWN.Equals(k) ? null : k);
            }
            else
            {
                o.put(JSONKEY_NAME, name);
            }
            if ((Object)alternate is Enum)
            {
                String k = alternate.ToString();
                o.put(JSONKEY_ALT, JSONVAL_UNKNOWN.Equals(k) ? null : k);
            }
            else
            {
                o.put(JSONKEY_ALT, alternate);
            }
            // The key is Type.ToString, which is the namespace-qualified type name, unlike the
            // short Name that jsonKey uses elsewhere.
            o.put(typeof(BrConstrained).ToString(), (!BrConstrained.UNKNOWN.Equals(constrained)) ? getConstrained().ToString() : null);
            return o;
        }

        public override String ToString()
        {
            // If JSON building throws BrJsonException, the text falls back to object's default
            // type-name string.
            try
            {
                return toJsonObject().ToString();
            }
            catch (BrJsonException)
            {
                return base.ToString();
            }
        }


        public static List<BrSerioNameAltItem<S>> listOf<S>(BrPsfFeature psfFeature, bool trueIfWithoutAlternate, S[] values, S _UNKNOWN, Dictionary<S, String> conversionTable) where S : struct, IFormattable, IComparable
        {
            // Same as the full overload with no constrained values excluded.
            return listOf<S>(psfFeature, trueIfWithoutAlternate, null, values, _UNKNOWN, conversionTable);
        }

        public static List<BrSerioNameAltItem<S>> listOf<S>(BrPsfFeature psfFeature, bool trueIfWithoutAlternate, BrConstrained[] withoutConstrainedMaybeNull, S[] values, S _UNKNOWN, Dictionary<S, String> conversionTable) where S : struct, IFormattable, IComparable
        {
            // Any null input gives null, not an empty list, unlike BrSerioNameAltItemList.listOf.
            if (psfFeature == null || values == null || conversionTable == null) { return null; }
            List<BrPsfOption> optionList = psfFeature.getPsfOptionList();
            if (optionList == null) { return null; }
            List<BrConstrained> withoutConstrained = (withoutConstrainedMaybeNull != null) ? new List<BrConstrained>(withoutConstrainedMaybeNull) : null;
            List<BrSerioNameAltItem<S>> list = new List<BrSerioNameAltItem<S>>();
            foreach (BrPsfOption option in optionList)
            {
                S name = option.getNameEnum<S>(values, _UNKNOWN, conversionTable);
                S alternate = option.getBdiAlternateEnum<S>(values, _UNKNOWN, conversionTable);
                // Options whose name converts to _UNKNOWN are dropped.
                if (!name.Equals(_UNKNOWN))
                {
                    // When trueIfWithoutAlternate is set, an option with a known alternate that
                    // differs from its name is skipped. For example, name A with alternate B is
                    // dropped, while alternate A or _UNKNOWN is kept. When the flag is false, this
                    // test never drops anything.
                    if (!(trueIfWithoutAlternate && !alternate.Equals(_UNKNOWN) && !alternate.Equals(name))) {
                        // Options are then dropped if their constrained value is in the exclusion
                        // list.
                        if (withoutConstrained != null && (withoutConstrained.Contains(option.getConstrained()))) { continue; }
                        BrSerioNameAltItem<S> item = new BrSerioNameAltItem<S>(name, alternate, option.getConstrained());
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        public static BrJsonArray createJsonArray<S>(List<BrSerioNameAltItem<S>> list) where S : struct, IFormattable, IComparable
        {
            // Null and empty lists both give null, so callers cannot tell them apart.
            if (list == null) { return null; }
            if (list.Count == 0) { return null; }
            BrJsonArray jsonArray = new BrJsonArray();
            foreach (BrSerioNameAltItem<S> item in list)
            {
                jsonArray.put(item.toJsonObject());
            }
            return jsonArray;
        }

        public static List<S> collectionOfName<S>(List<BrSerioNameAltItem<S>> list) where S : struct, IFormattable, IComparable
        {
            if (list == null) { return null; }
            // Order and duplicates are kept, one name per item.
            List<S> t = new List<S>(list.Count);
            foreach (BrSerioNameAltItem<S> item in list)
            {
                t.Add(item.getName());
            }
            return t;
        }
    }

    public class BrSerioNameAltItemList<T> : List<BrSerioNameAltItem<T>> where T : struct, IFormattable, IComparable
    {
        /// <summary>
        /// Sentinel copied into every filtered list so that withoutAlternate can still tell a
        /// missing alternate.
        /// </summary>
        T T_UNKNOWN;

        public BrSerioNameAltItemList(T UNKNOWN)
        {
            T_UNKNOWN = UNKNOWN;
        }

        public List<T> ofName()
        {
            return BrSerioNameAltItem<T>.collectionOfName<T>(this);
        }

        /// <summary>
        /// Keeps only items whose constrained is UNKNOWN. If nothing was removed the same instance
        /// comes back, so changing the result can change this list.
        /// </summary>
        public BrSerioNameAltItemList<T> withoutConstrained()
        {
            var list = new BrSerioNameAltItemList<T>(T_UNKNOWN);
            foreach (var item in this)
            {
                if (!BrConstrained.UNKNOWN.Equals(item.getConstrained())) { continue; }
                list.Add(item);
            }
            return (list.Count != Count) ? list : this;
        }


        public BrSerioNameAltItemList<T> withoutConstrained(BrConstrained constrained)
        {
            var list = new BrSerioNameAltItemList<T>(T_UNKNOWN);
            foreach (var item in this)
            {
                if (constrained.Equals(item.getConstrained())) { continue; }
                list.Add(item);
            }
            return (list.Count != Count) ? list : this;
        }

        public BrSerioNameAltItemList<T> withoutConstrained(BrConstrained[] withoutConstrainedMaybeNull)
        {
            // A null array means no filtering and returns this list itself.
            if (withoutConstrainedMaybeNull == null) { return this; }
            List<BrConstrained> withoutConstrained = new List<BrConstrained>(withoutConstrainedMaybeNull);
            var list = new BrSerioNameAltItemList<T>(T_UNKNOWN);
            foreach (var item in this)
            {
                if (withoutConstrained != null && (withoutConstrained.Contains(item.getConstrained()))) { continue; }
                list.Add(item);
            }
            return (list.Count != Count) ? list : this;
        }

        /// <summary>
        /// Applies the same rule as trueIfWithoutAlternate in the static listOf. An item survives
        /// when its alternate is the sentinel or equals its name.
        /// </summary>
        public BrSerioNameAltItemList<T> withoutAlternate()
        {
            var list = new BrSerioNameAltItemList<T>(T_UNKNOWN);
            foreach (var item in this)
            {
                T T_alternate = item.getAlternate();
                if (!T_UNKNOWN.Equals(T_alternate))
                {
                    if (!item.getName().Equals(item.getAlternate())) { continue; }
                }
                list.Add(item);
            }
            return (list.Count != Count) ? list : this;
        }

        public BrSerioNameAltItemList<T> withoutName(T name)
        {
            var list = new BrSerioNameAltItemList<T>(T_UNKNOWN);
            foreach (var item in this)
            {
                if (name.Equals(item.getName())) { continue; }
                list.Add(item);
            }
            return (list.Count != Count) ? list : this;
        }

        public BrSerioNameAltItemList<T> withoutName(T[] nameArrays)
        {
            // The List constructor throws ArgumentNullException when nameArrays is null.
            var namesList = new List<T>(nameArrays);
            var list = new BrSerioNameAltItemList<T>(T_UNKNOWN);
            foreach (var item in this)
            {
                if (namesList.Contains(item.getName())) { continue; }
                list.Add(item);
            }
            return (list.Count != Count) ? list : this;
        }

        /// <summary>
        /// Keeps every option, including ones whose name is _UNKNOWN. A null feature or option list
        /// gives an empty list, not null.
        /// </summary>
        public static BrSerioNameAltItemList<FuncType> listOf<FuncType>(BrPsfFeature psfFeature, FuncType[] values, FuncType _UNKNOWN, Dictionary<FuncType, String> conversionTable) where FuncType : struct, IFormattable, IComparable
        {
            var itemList = new BrSerioNameAltItemList<FuncType>(_UNKNOWN);
            if (psfFeature == null) { return itemList; }
            List<BrPsfOption> optionList = psfFeature.getPsfOptionList();
            if (optionList == null) { return itemList; }
            foreach (BrPsfOption option in optionList)
            {
                FuncType name = option.getNameEnum<FuncType>(values, _UNKNOWN, conversionTable);
                FuncType alternate = option.getBdiAlternateEnum<FuncType>(values, _UNKNOWN, conversionTable);
                var item = new BrSerioNameAltItem<FuncType>(name, alternate, option.getConstrained());
                itemList.Add(item);
            }
            return itemList;
        }
    }
}
