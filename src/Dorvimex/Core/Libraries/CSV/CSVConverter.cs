/*
 * Fills objects of any class from the cells of a CSVFile by reflection. GetBindings scans a class
 * once for fields and properties carrying CSVDataAttribute, resolves each named translator through
 * NewBinding, and caches the bindings per type. CSVToObjects then creates one object per data row
 * and, for each binding, passes the cell through Translate, fits the result to the member type
 * with ConvertValue and stores it with SetValue. The public translators turn trimmed cell text
 * into ints, floats, int lists, booleans, time spans and enum values, and read an empty cell as
 * the type's zero value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Dorvimex.Core.Libraries.CSV
{
    /// <summary>
    /// Turns CSV rows into objects. A member marked [CSVData("column")] takes the cell of that column;
    /// with Translator = "Name" the cell goes through the translator of that name first: a method
    /// Name(string) of the object's own class (returning object), or one of the translators below
    /// (StringToEnumObject also gets the attribute's EnumType).
    /// </summary>
    public static class CSVConverter
    {
        /// <summary>
        /// How converted data is encoded when written to a binary file.
        /// </summary>
        public enum CryptOption
        {
            None,
            Base64,
        }

        /// <summary>
        /// Encoding used by the converters by default: plain binary.
        /// </summary>
        public static readonly CryptOption DefaultCryption = CryptOption.None;

        #region Translators
        /// <summary>
        /// "12" to 12; an empty cell is 0.
        /// </summary>
        public static object StringToInt(string str)
        {
            // Clean turns a null cell into an empty one and trims whitespace, so " 12 " reads as
            // 12.
            str = Clean(str);
            if (str.Length == 0)
            {
                return 0;
            }

            int value;
            if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }

            // spreadsheets may write whole numbers as "12.0"
            double d;
            // Only a whole value inside the int range passes, so "12.0" gives 12 while "12.5" or
            // "3e10" reaches the exception below.
            if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d == Math.Floor(d)
                && d >= int.MinValue && d <= int.MaxValue)
            {
                return (int)d;
            }
            throw new FormatException("not an integer: \"" + str + "\"");
        }

        /// <summary>
        /// "1.5" to 1.5f; an empty cell is 0.
        /// </summary>
        public static object StringToFloat(string str)
        {
            str = Clean(str);
            if (str.Length == 0)
            {
                return 0f;
            }
            return float.Parse(str, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// ".1.2.3." to a list {1, 2, 3}; an empty cell is an empty list.
        /// </summary>
        public static object StringToIntList(string str)
        {
            List<int> output = new List<int>();
            // Leading and trailing dots, spaces and single quotes are stripped first, so ".1.2.3."
            // becomes "1.2.3" before the split.
            str = Clean(str).Trim('.', ' ', '\'');
            if (str.Length == 0)
            {
                return output;
            }

            string[] parts = str.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i].Trim();
                // Empty pieces are skipped, so "1..3" gives {1, 3}; a piece that is not an integer
                // makes int.Parse throw.
                if (part.Length > 0)
                {
                    output.Add(int.Parse(part, NumberStyles.Integer, CultureInfo.InvariantCulture));
                }
            }
            return output;
        }

        /// <summary>
        /// "T" to true and "F" to false (also TRUE/FALSE, 1/0); an empty cell is false.
        /// </summary>
        public static object StringToTFBool(string str)
        {
            // Upper-casing lets "t" and "true" match the cases below; any other text throws.
            str = Clean(str).ToUpperInvariant();
            switch (str)
            {
                case "T":
                case "TRUE":
                case "1":
                    return true;
                case "":
                case "F":
                case "FALSE":
                case "0":
                    return false;
            }
            throw new FormatException("not T or F: \"" + str + "\"");
        }

        /// <summary>
        /// "[d.]hh:mm:ss" to a TimeSpan; an empty cell is zero.
        /// </summary>
        public static object StringToTimeSpan(string str)
        {
            str = Clean(str);
            if (str.Length == 0)
            {
                return TimeSpan.Zero;
            }
            // Invariant culture keeps the separators fixed, so "1.02:30:00" is one day, two hours
            // and thirty minutes.
            return TimeSpan.Parse(str, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A member name (or number) of enumType to that value; an empty cell is the enum's default.
        /// </summary>
        public static object StringToEnumObject(string str, Type enumType)
        {
            if (enumType == null || !enumType.IsEnum)
            {
                throw new ArgumentException("StringToEnumObject needs an enum type");
            }

            str = Clean(str);
            if (str.Length == 0)
            {
                // The enum's zero value, the same value a default enum field holds.
                return Activator.CreateInstance(enumType);
            }

            // An exact, case-sensitive name match is tried first; only then does the
            // case-insensitive Parse below run, which also accepts numeric text such as "2".
            foreach (string name in Enum.GetNames(enumType))
            {
                if (name == str)
                {
                    return Enum.Parse(enumType, name);
                }
            }
            return Enum.Parse(enumType, str, true);
        }
        #endregion

        #region Rows to objects
        /// <summary>
        /// One [CSVData] member of a class: its column, the member as a Property or a Field (one of
        /// the two is set), and the translator found by NewBinding. TranslatorTakesType marks a
        /// translator of shape (string, Type) that must also get EnumType or the member type.
        /// </summary>
        private class ColumnBinding
        {
            public string Column;
            public string MemberName;
            public Type MemberType;
            public PropertyInfo Property;
            public FieldInfo Field;
            public string TranslatorName;
            public Type EnumType;
            public MethodInfo Translator;
            public bool TranslatorTakesType;
        }

        /// <summary>
        /// Bindings per class, built on first use and shared by all callers; s_bindingsLock guards
        /// both the lookup and the building.
        /// </summary>
        private static readonly Dictionary<Type, List<ColumnBinding>> s_bindings = new Dictionary<Type, List<ColumnBinding>>();
        private static readonly object s_bindingsLock = new object();

        /// <summary>
        /// One object of type T per data row of the file, its [CSVData] members filled from the row.
        /// A cell that cannot be converted is logged and leaves the member at its default.
        /// </summary>
        public static List<T> CSVToObjects<T>(CSVFile file, string tableName)
        {
            List<T> result = new List<T>();
            if (file == null)
            {
                return result;
            }

            List<ColumnBinding> bindings = GetBindings(typeof(T));
            foreach (ColumnBinding binding in bindings)
            {
                // A missing column is reported once here, then skipped without a message on every
                // row below.
                if (!file.HasColumn(binding.Column))
                {
                    DorvimexLogger.LogWarning(string.Format("CSV {0}: no column \"{1}\" for {2}.{3}", tableName, binding.Column, typeof(T).Name, binding.MemberName));
                }
            }

            int rows = file.Rows;
            for (int row = 0; row < rows; row++)
            {
                // The true argument allows a non-public parameterless constructor; a type without
                // one throws here, outside the per-cell try.
                T obj = (T)Activator.CreateInstance(typeof(T), true);
                foreach (ColumnBinding binding in bindings)
                {
                    if (!file.HasColumn(binding.Column))
                    {
                        continue;
                    }

                    string cell = file.GetGrid(row, binding.Column);
                    // Each cell has its own try, so one bad cell leaves only that member at its
                    // value after construction and the rest of the row is still filled.
                    try
                    {
                        object value = Translate(binding, obj, cell);
                        SetValue(binding, obj, ConvertValue(value, binding.MemberType));
                    }
                    catch (Exception e)
                    {
                        // Translators run through MethodInfo.Invoke, which wraps their exceptions,
                        // so the inner exception holds the useful message.
                        if (e is TargetInvocationException && e.InnerException != null)
                        {
                            e = e.InnerException;
                        }
                        // row + 1 turns the 0-based data row into a 1-based count after the
                        // header.
                        DorvimexLogger.LogError(string.Format("CSV {0} row {1} column \"{2}\": cannot read \"{3}\" ({4})", tableName, row + 1, binding.Column, cell, e.Message));
                    }
                }
                result.Add(obj);
            }
            return result;
        }

        private static object Translate(ColumnBinding binding, object target, string cell)
        {
            // Without a translator the raw cell text goes on to ConvertValue.
            if (binding.Translator == null)
            {
                return cell;
            }

            if (binding.TranslatorTakesType)
            {
                // The attribute's EnumType wins; otherwise the member's own type is passed, which
                // suits an enum member.
                Type enumType = binding.EnumType != null ? binding.EnumType : binding.MemberType;
                return binding.Translator.Invoke(null, new object[] { cell, enumType });
            }
            // An instance translator runs on the object being filled; a static one gets no target.
            return binding.Translator.Invoke(binding.Translator.IsStatic ? null : target, new object[] { cell });
        }

        private static void SetValue(ColumnBinding binding, object target, object value)
        {
            // NewBinding's callers set exactly one of Property and Field.
            if (binding.Property != null)
            {
                binding.Property.SetValue(target, value, null);
            }
            else
            {
                binding.Field.SetValue(target, value);
            }
        }

        /// <summary>
        /// Fits a translated value to the member's type (e.g. a raw cell to int, an int to an enum).
        /// </summary>
        private static object ConvertValue(object value, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            // A null value, or an empty string for a non-string member, becomes the zero value of
            // a plain value type (0, false) and null for a reference or Nullable type, e.g. ""
            // into int? gives null.
            if (value == null || (value is string && ((string)value).Length == 0 && type != typeof(string)))
            {
                return (type.IsValueType && underlying == null) ? Activator.CreateInstance(type) : null;
            }
            // A translator result that already fits, such as a List<int> from StringToIntList, is
            // stored as it is.
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            // From here a Nullable<T> member is converted as T, e.g. "5" into int? goes through
            // int.
            if (underlying != null)
            {
                type = underlying;
            }

            // Enum members take names through StringToEnumObject and numbers through
            // Enum.ToObject, e.g. the int 2 from StringToInt gives the enum value 2.
            if (type.IsEnum)
            {
                if (value is string)
                {
                    return StringToEnumObject((string)value, type);
                }
                return Enum.ToObject(type, value);
            }
            // TimeSpan and bool members read raw cells by the same rules as their translators, so
            // "1.02:30:00" and "T" work without naming a Translator.
            if (type == typeof(TimeSpan) && value is string)
            {
                return StringToTimeSpan((string)value);
            }
            if (type == typeof(bool) && value is string)
            {
                return StringToTFBool((string)value);
            }
            if (value is string)
            {
                value = Clean((string)value);
            }
            // Any other type goes through Convert.ChangeType with invariant culture, e.g. "1.5"
            // into a double member; text it cannot convert throws and is logged by CSVToObjects.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static List<ColumnBinding> GetBindings(Type type)
        {
            lock (s_bindingsLock)
            {
                List<ColumnBinding> bindings;
                // A cached list is returned as it is, so every call for one type shares the same
                // List object.
                if (s_bindings.TryGetValue(type, out bindings))
                {
                    return bindings;
                }

                bindings = new List<ColumnBinding>();
                // Only instance members, public or not, are scanned; static members are never
                // bound.
                BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

                foreach (PropertyInfo property in type.GetProperties(flags))
                {
                    CSVDataAttribute attr = (CSVDataAttribute)Attribute.GetCustomAttribute(property, typeof(CSVDataAttribute), true);
                    if (attr == null)
                    {
                        continue;
                    }
                    // A property with no setter at all, not even a private one, cannot be filled,
                    // so it is logged and left out.
                    if (property.GetSetMethod(true) == null)
                    {
                        DorvimexLogger.LogError(string.Format("CSVConverter: {0}.{1} has no setter", type.Name, property.Name));
                        continue;
                    }

                    ColumnBinding binding = NewBinding(type, attr, property.Name, property.PropertyType);
                    binding.Property = property;
                    bindings.Add(binding);
                }

                foreach (FieldInfo field in type.GetFields(flags))
                {
                    CSVDataAttribute attr = (CSVDataAttribute)Attribute.GetCustomAttribute(field, typeof(CSVDataAttribute), true);
                    if (attr == null)
                    {
                        continue;
                    }

                    ColumnBinding binding = NewBinding(type, attr, field.Name, field.FieldType);
                    binding.Field = field;
                    bindings.Add(binding);
                }

                // Properties come first in the list, then fields; CSVToObjects fills members in
                // this order.
                s_bindings[type] = bindings;
                return bindings;
            }
        }

        private static ColumnBinding NewBinding(Type type, CSVDataAttribute attr, string memberName, Type memberType)
        {
            ColumnBinding binding = new ColumnBinding();
            binding.Column = attr.Column;
            binding.MemberName = memberName;
            binding.MemberType = memberType;
            binding.TranslatorName = attr.Translator;
            binding.EnumType = attr.EnumType;

            if (!string.IsNullOrEmpty(attr.Translator))
            {
                BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
                // First choice is a method Name(string) on the class itself, of any visibility,
                // static or instance.
                MethodInfo method = type.GetMethod(attr.Translator, any, null, new Type[] { typeof(string) }, null);
                if (method == null)
                {
                    // Next come CSVConverter's public static (string, Type) translators such as
                    // StringToEnumObject; only a match here sets TranslatorTakesType.
                    method = typeof(CSVConverter).GetMethod(attr.Translator, BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string), typeof(Type) }, null);
                    binding.TranslatorTakesType = method != null;
                }
                if (method == null)
                {
                    // Last come CSVConverter's public static (string) translators such as
                    // StringToInt.
                    method = typeof(CSVConverter).GetMethod(attr.Translator, BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string) }, null);
                }

                if (method == null)
                {
                    DorvimexLogger.LogError(string.Format("CSVConverter: translator \"{0}\" of {1}.{2} not found, the raw text is used", attr.Translator, type.Name, memberName));
                }
                binding.Translator = method;
            }
            return binding;
        }

        private static string Clean(string str)
        {
            // Null becomes empty and surrounding whitespace is trimmed, so every translator can
            // test Length without a null check.
            return str == null ? string.Empty : str.Trim();
        }
        #endregion
    }
}
