// Stand-in for the CAD system (not the real SDK): configuration categories of Cad.CyUtil.Configuration, read from and written to plain XML files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Cad.CyUtil.Configuration
{
    public enum CyConfigCategoryType
    {
        UserData
    }

    // File format (one element per category / option, nested as the categories are):
    //   <Category name="Root">
    //     <Category name="Mounting">
    //       <Option name="Name" type="string">text</Option>
    //       <Option name="Offset" type="Cad.CyMath.Vector3">0;0;0.05</Option>
    //       <Option name="Count" type="int">3</Option>
    //     </Category>
    //   </Category>
    // Types: string (default), int, long, double, bool, color ("A;R;G;B"), or a full type name:
    // an enum type (name or number), a type with a constructor taking as many doubles as the
    // ';'-separated numbers given, or a type whose TypeConverter reads the text.
    public partial class CyConfigCategory
    {
        public CyConfigCategory(string itemName)
        {
            ItemName = itemName;
            Categories = new CyConfigCategoryCollection();
            Options = new CyConfigOptionCollection();
        }

        public string ItemName { get; set; }

        public CyConfigCategoryCollection Categories { get; }

        public CyConfigOptionCollection Options { get; }

        public T GetValue<T>(string name, T defaultValue)
        {
            CyConfigOption option = Options[name];
            if (option == null || option.Value == null)
            {
                return defaultValue;
            }

            object converted;
            return CyConfigValueConverter.TryConvert(option.Value, typeof(T), out converted) ? (T)converted : defaultValue;
        }

        public void SetValue<T>(string name, T value)
        {
            CyConfigOption option = Options[name];
            if (option == null)
            {
                Options.Add(new CyConfigOption(name, value));
            }
            else
            {
                option.Value = value;
            }
        }

        public static CyConfigCategory Load(string fileName)
        {
            var document = new XmlDocument();
            document.Load(fileName);
            return document.DocumentElement == null ? new CyConfigCategory(string.Empty) : ReadCategory(document.DocumentElement);
        }

        public void Save(string fileName)
        {
            var document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            document.AppendChild(WriteCategory(document, this));
            var settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                document.Save(writer);
            }
        }

        private static CyConfigCategory ReadCategory(XmlElement element)
        {
            var category = new CyConfigCategory(element.GetAttribute("name"));
            foreach (XmlNode node in element.ChildNodes)
            {
                var child = node as XmlElement;
                if (child == null)
                {
                    continue;
                }

                if (child.Name == "Category")
                {
                    category.Categories.Add(ReadCategory(child));
                }
                else if (child.Name == "Option")
                {
                    string typeName = child.HasAttribute("type") ? child.GetAttribute("type") : "string";
                    category.Options.Add(new CyConfigOption(child.GetAttribute("name"), CyConfigValueConverter.Parse(child.InnerText, typeName)));
                }
            }

            return category;
        }

        private static XmlElement WriteCategory(XmlDocument document, CyConfigCategory category)
        {
            XmlElement element = document.CreateElement("Category");
            element.SetAttribute("name", category.ItemName ?? string.Empty);
            foreach (CyConfigOption option in category.Options)
            {
                XmlElement optionElement = document.CreateElement("Option");
                optionElement.SetAttribute("name", option.ItemName ?? string.Empty);
                string typeName;
                optionElement.InnerText = CyConfigValueConverter.Format(option.Value, out typeName);
                optionElement.SetAttribute("type", typeName);
                element.AppendChild(optionElement);
            }

            foreach (CyConfigCategory child in category.Categories)
            {
                element.AppendChild(WriteCategory(document, child));
            }

            return element;
        }

        public override string ToString()
        {
            return ItemName;
        }
    }

    public partial class CyConfigOption
    {
        public CyConfigOption(string itemName, object value)
        {
            ItemName = itemName;
            Value = value;
        }

        public string ItemName { get; set; }

        public object Value { get; set; }

        public override string ToString()
        {
            return ItemName + "=" + Value;
        }
    }

    public partial class CyConfigCategoryCollection : IEnumerable<CyConfigCategory>
    {
        private readonly List<CyConfigCategory> items = new List<CyConfigCategory>();

        public int Count
        {
            get { return items.Count; }
        }

        public CyConfigCategory this[int index]
        {
            get { return items[index]; }
        }

        public CyConfigCategory this[string name]
        {
            get { return items.FirstOrDefault(item => string.Equals(item.ItemName, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public CyConfigCategory Add(string name)
        {
            return Add(new CyConfigCategory(name));
        }

        public CyConfigCategory Add(CyConfigCategory category)
        {
            items.Add(category);
            return category;
        }

        public bool Remove(CyConfigCategory category)
        {
            return items.Remove(category);
        }

        public IEnumerator<CyConfigCategory> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public partial class CyConfigOptionCollection : IEnumerable<CyConfigOption>
    {
        private readonly List<CyConfigOption> items = new List<CyConfigOption>();

        public int Count
        {
            get { return items.Count; }
        }

        public CyConfigOption this[int index]
        {
            get { return items[index]; }
        }

        public CyConfigOption this[string name]
        {
            get { return items.FirstOrDefault(item => string.Equals(item.ItemName, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public CyConfigOption Add(CyConfigOption option)
        {
            items.Add(option);
            return option;
        }

        public bool Remove(CyConfigOption option)
        {
            return items.Remove(option);
        }

        public IEnumerator<CyConfigOption> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal static partial class CyConfigValueConverter
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        internal static object Parse(string text, string typeName)
        {
            text = text ?? string.Empty;
            switch (typeName.ToLowerInvariant())
            {
                case "string":
                    return text;
                case "int":
                    return int.Parse(text.Trim(), Invariant);
                case "long":
                    return long.Parse(text.Trim(), Invariant);
                case "double":
                    return double.Parse(text.Trim(), Invariant);
                case "bool":
                    return bool.Parse(text.Trim());
                case "color":
                    int[] argb = text.Split(';').Select(part => int.Parse(part.Trim(), Invariant)).ToArray();
                    return argb.Length == 4 ? Color.FromArgb(argb[0], argb[1], argb[2], argb[3]) : Color.FromArgb(argb[0], argb[1], argb[2]);
            }

            Type type = FindType(typeName);
            if (type == null)
            {
                throw new FormatException("Unknown configuration value type '" + typeName + "'.");
            }

            if (type.IsEnum)
            {
                return Enum.Parse(type, text.Trim(), true);
            }

            string[] parts = text.Split(';');
            double[] numbers = new double[parts.Length];
            bool allNumbers = true;
            for (int i = 0; i < parts.Length; i++)
            {
                allNumbers &= double.TryParse(parts[i].Trim(), NumberStyles.Float, Invariant, out numbers[i]);
            }

            if (allNumbers)
            {
                ConstructorInfo constructor = type.GetConstructors().FirstOrDefault(c =>
                    c.GetParameters().Length == numbers.Length && c.GetParameters().All(p => p.ParameterType == typeof(double)));
                if (constructor != null)
                {
                    return constructor.Invoke(numbers.Cast<object>().ToArray());
                }
            }

            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }

        internal static string Format(object value, out string typeName)
        {
            switch (value)
            {
                case null:
                    typeName = "string";
                    return string.Empty;
                case string text:
                    typeName = "string";
                    return text;
                case int number:
                    typeName = "int";
                    return number.ToString(Invariant);
                case long number:
                    typeName = "long";
                    return number.ToString(Invariant);
                case double number:
                    typeName = "double";
                    return number.ToString("R", Invariant);
                case float number:
                    typeName = "double";
                    return ((double)number).ToString("R", Invariant);
                case bool flag:
                    typeName = "bool";
                    return flag ? "true" : "false";
                case Color color:
                    typeName = "color";
                    return string.Format(Invariant, "{0};{1};{2};{3}", color.A, color.R, color.G, color.B);
            }

            Type type = value.GetType();
            typeName = type.FullName;
            if (type.IsEnum)
            {
                return value.ToString();
            }

            // Types made of doubles (vectors): their public double fields, read back through the constructor.
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(double)).ToArray();
            if (fields.Length > 0 && type.GetConstructors().Any(c =>
                c.GetParameters().Length == fields.Length && c.GetParameters().All(p => p.ParameterType == typeof(double))))
            {
                return string.Join(";", fields.Select(f => ((double)f.GetValue(value)).ToString("R", Invariant)));
            }

            return TypeDescriptor.GetConverter(type).ConvertToInvariantString(value);
        }

        internal static bool TryConvert(object value, Type targetType, out object result)
        {
            result = null;
            if (targetType.IsInstanceOfType(value))
            {
                result = value;
                return true;
            }

            try
            {
                if (targetType.IsEnum)
                {
                    result = value is string text ? Enum.Parse(targetType, text, true) : Enum.ToObject(targetType, value);
                    return true;
                }

                if (value is string s)
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(targetType);
                    if (converter.CanConvertFrom(typeof(string)))
                    {
                        result = converter.ConvertFromInvariantString(s);
                        return true;
                    }
                }

                if (targetType == typeof(string))
                {
                    result = Convert.ToString(value, Invariant);
                    return true;
                }

                result = Convert.ChangeType(value, targetType, Invariant);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static Type FindType(string typeName)
        {
            Type type = Type.GetType(typeName, false);
            if (type != null)
            {
                return type;
            }

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName, false);
                if (type != null)
                {
                    return type;
                }
            }

            return null;
        }
    }
}
