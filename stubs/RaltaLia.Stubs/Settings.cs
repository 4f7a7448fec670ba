// Stand-in for the maker's RaltaLia.Settings library: settings objects whose public properties are items
// (value, visibility, translated name and category, range, step, allowed enum values) shown in a PropertyGrid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace RaltaLia.Settings
{
    #region Types

    public enum StartStopStatus
    {
        Stop,
        Start,
        Stopped = Stop
    }

    public delegate void SettingsHandler(object sender, SettingEventArgs args);

    public class SettingEventArgs : EventArgs
    {
        private SettingItem setting;

        public SettingEventArgs(SettingItem setting)
        {
            this.setting = setting;
        }

        // The item that changed
        public SettingItem Setting
        {
            get { return this.setting; }
        }
    }

    #endregion

    #region Attributes

    [AttributeUsage(AttributeTargets.Property)]
    public class TranslationAttribute : Attribute
    {
        private string resourceType;
        private int order;
        private string categoryKey;
        private string displayNameKey;
        private string descriptionKey;

        public TranslationAttribute(string resourceType, int order, string categoryKey, string displayNameKey, string descriptionKey)
        {
            this.resourceType = resourceType;
            this.order = order;
            this.categoryKey = categoryKey;
            this.displayNameKey = displayNameKey;
            this.descriptionKey = descriptionKey;
        }

        // Base name of the resources (manifest name without ".resources")
        public string ResourceType
        {
            get { return this.resourceType; }
        }

        public int Order
        {
            get { return this.order; }
        }

        public string CategoryKey
        {
            get { return this.categoryKey; }
        }

        public string DisplayNameKey
        {
            get { return this.displayNameKey; }
        }

        public string DescriptionKey
        {
            get { return this.descriptionKey; }
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class StepAttribute : Attribute
    {
        private float step;
        private float fineStep;

        public StepAttribute(float step, float fineStep)
        {
            this.step = step;
            this.fineStep = fineStep;
        }

        public float Step
        {
            get { return this.step; }
        }

        public float FineStep
        {
            get { return this.fineStep; }
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ValidationAttribute : Attribute
    {
        private Type type;
        private float min;
        private float max;
        private string format;
        private bool flag;

        public ValidationAttribute(Type type, float min, float max, string format, bool flag)
        {
            this.type = type;
            this.min = min;
            this.max = max;
            this.format = format;
            this.flag = flag;
        }

        public Type Type
        {
            get { return this.type; }
        }

        public float Min
        {
            get { return this.min; }
        }

        public float Max
        {
            get { return this.max; }
        }

        // Display format of the value, e.g. "0.0"
        public string Format
        {
            get { return this.format; }
        }

        // The last argument (false everywhere in LVSvc; kept as given)
        public bool Flag
        {
            get { return this.flag; }
        }
    }

    #endregion

    #region Setting

    public abstract class Setting : ICustomTypeDescriptor
    {
        private Dictionary<string, SettingItem> items = new Dictionary<string, SettingItem>();
        private Dictionary<string, ResourceManager> resources = new Dictionary<string, ResourceManager>();
        private object itemsLock = new object();

        // One item per public property, made on first use and kept
        public SettingItem this[string propertyName]
        {
            get
            {
                lock (this.itemsLock)
                {
                    SettingItem item;
                    if (!this.items.TryGetValue(propertyName, out item))
                    {
                        PropertyInfo property = this.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
                        if (property == null || !property.CanRead || property.GetIndexParameters().Length > 0)
                        {
                            throw new ArgumentException("No setting named '" + propertyName + "' in " + this.GetType().Name + ".", "propertyName");
                        }
                        item = new SettingItem(this, property);
                        this.items.Add(propertyName, item);
                    }
                    return item;
                }
            }
        }

        public virtual void WriteSetting(string name)
        {
        }

        public virtual void WriteAllSettings()
        {
        }

        // The text of a resource key in the current UI culture, or null when there is none
        internal string Translate(string resourceType, string key)
        {
            if (string.IsNullOrEmpty(resourceType) || string.IsNullOrEmpty(key))
            {
                return null;
            }
            ResourceManager manager;
            lock (this.itemsLock)
            {
                if (!this.resources.TryGetValue(resourceType, out manager))
                {
                    manager = new ResourceManager(resourceType, this.GetType().Assembly);
                    this.resources.Add(resourceType, manager);
                }
            }
            try
            {
                string text = manager.GetString(key, CultureInfo.CurrentUICulture);
                return string.IsNullOrEmpty(text) ? null : text;
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        #region ICustomTypeDescriptor

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return ((ICustomTypeDescriptor)this).GetProperties(null);
        }

        // The visible items only, as the grid must show them
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
            foreach (PropertyInfo property in this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                SettingItem item = this[property.Name];
                if (!item.Visible)
                {
                    continue;
                }
                SettingPropertyDescriptor descriptor = new SettingPropertyDescriptor(item);
                if (SettingPropertyDescriptor.Matches(descriptor, attributes))
                {
                    descriptors.Add(descriptor);
                }
            }
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        #endregion
    }

    #endregion

    #region SettingItem

    public class SettingItem
    {
        private Setting owner;
        private PropertyInfo property;
        private TranslationAttribute translation;
        private bool visible;
        private bool readOnly;
        private string displayName;
        private string categoryText;
        private string categoryKey;
        private float bottom = float.MinValue;
        private float up = float.MaxValue;
        private float fineStep;
        private object[] allowedEnumValues;

        public event SettingsHandler SettingsChanged;

        internal SettingItem(Setting owner, PropertyInfo property)
        {
            this.owner = owner;
            this.property = property;
            this.translation = (TranslationAttribute)Attribute.GetCustomAttribute(property, typeof(TranslationAttribute));
            BrowsableAttribute browsable = (BrowsableAttribute)Attribute.GetCustomAttribute(property, typeof(BrowsableAttribute));
            this.visible = browsable == null || browsable.Browsable;
            ReadOnlyAttribute readOnlyAttribute = (ReadOnlyAttribute)Attribute.GetCustomAttribute(property, typeof(ReadOnlyAttribute));
            this.readOnly = readOnlyAttribute != null ? readOnlyAttribute.IsReadOnly : !property.CanWrite;
            ValidationAttribute validation = (ValidationAttribute)Attribute.GetCustomAttribute(property, typeof(ValidationAttribute));
            if (validation != null)
            {
                this.bottom = validation.Min;
                this.up = validation.Max;
            }
            StepAttribute step = (StepAttribute)Attribute.GetCustomAttribute(property, typeof(StepAttribute));
            if (step != null)
            {
                this.fineStep = step.FineStep;
            }
            if (this.translation != null)
            {
                this.categoryKey = this.translation.CategoryKey;
            }
        }

        #region Value

        // Every set raises SettingsChanged, even with the same value; no range check here
        public object Value
        {
            get
            {
                return this.property.GetValue(this.owner, null);
            }
            set
            {
                this.property.SetValue(this.owner, this.ToPropertyType(value), null);
                SettingsHandler handler = this.SettingsChanged;
                if (handler != null)
                {
                    handler(this.owner, new SettingEventArgs(this));
                }
            }
        }

        public string Name
        {
            get { return this.property.Name; }
        }

        public string PropertyName
        {
            get { return this.property.Name; }
        }

        internal PropertyInfo Property
        {
            get { return this.property; }
        }

        internal Type PropertyType
        {
            get { return this.property.PropertyType; }
        }

        private object ToPropertyType(object value)
        {
            Type type = this.property.PropertyType;
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, value);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Display

        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        public bool ReadOnly
        {
            get { return this.readOnly; }
            set { this.readOnly = value; }
        }

        // The name set by SetDisplayName, else the translation of the displayNameKey, else the property name
        public string DisplayName
        {
            get
            {
                if (this.displayName != null)
                {
                    return this.displayName;
                }
                string text = this.translation == null ? null : this.owner.Translate(this.translation.ResourceType, this.translation.DisplayNameKey);
                return text ?? this.property.Name;
            }
        }

        public void SetDisplayName(string text)
        {
            this.displayName = text;
        }

        // The translation of the category key, else the text given to ChangeCategory, else the key
        public string Category
        {
            get
            {
                string text = this.translation == null ? null : this.owner.Translate(this.translation.ResourceType, this.categoryKey);
                return text ?? this.categoryText ?? this.categoryKey;
            }
        }

        // The order is not used: the grid sorts categories by name
        public void ChangeCategory(string text, string key, int order)
        {
            this.categoryText = text;
            this.categoryKey = key;
        }

        public string Description
        {
            get
            {
                string text = this.translation == null ? null : this.owner.Translate(this.translation.ResourceType, this.translation.DescriptionKey);
                return text ?? string.Empty;
            }
        }

        #endregion

        #region Range

        public float Bottom
        {
            get { return this.bottom; }
            set { this.bottom = value; }
        }

        public float Up
        {
            get { return this.up; }
            set { this.up = value; }
        }

        public float FineStep
        {
            get { return this.fineStep; }
        }

        // null: every value of the enum
        public object[] AllowedEnumValues
        {
            get { return this.allowedEnumValues; }
            set { this.allowedEnumValues = value; }
        }

        // Refuses a float outside Bottom..Up (used by the grid's paths, not by Value)
        internal void CheckRange(object value)
        {
            if (value is float)
            {
                float number = (float)value;
                if (float.IsNaN(number) || number < this.bottom || number > this.up)
                {
                    throw new ArgumentOutOfRangeException(null, string.Format(CultureInfo.CurrentCulture, "{0}: {1} is outside {2}..{3}",
                        this.DisplayName, number, this.bottom, this.up));
                }
            }
        }

        // Refuses an enum value that is not among AllowedEnumValues when those are set
        internal void CheckAllowed(object value)
        {
            if (this.allowedEnumValues == null || !this.property.PropertyType.IsEnum)
            {
                return;
            }
            long number = Convert.ToInt64(value, CultureInfo.InvariantCulture);
            foreach (object allowed in this.allowedEnumValues)
            {
                if (allowed != null && Convert.ToInt64(allowed, CultureInfo.InvariantCulture) == number)
                {
                    return;
                }
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "{0}: {1} is not available (its package is not active).",
                this.DisplayName, EnumerationConverter.FirstName(this.property.PropertyType, value)));
        }

        #endregion
    }

    #endregion

    #region SettingPropertyDescriptor

    // How the grid sees one visible item
    public class SettingPropertyDescriptor : PropertyDescriptor
    {
        private SettingItem item;
        private TypeConverter converter;

        public SettingPropertyDescriptor(SettingItem item)
            : base(item.PropertyName, MakeAttributes(item))
        {
            this.item = item;
        }

        public SettingItem Item
        {
            get { return this.item; }
        }

        public override string DisplayName
        {
            get { return this.item.DisplayName; }
        }

        public override string Category
        {
            get { return this.item.Category; }
        }

        public override string Description
        {
            get { return this.item.Description; }
        }

        public override Type ComponentType
        {
            get { return typeof(Setting); }
        }

        public override Type PropertyType
        {
            get { return this.item.PropertyType; }
        }

        public override bool IsReadOnly
        {
            get { return this.item.ReadOnly; }
        }

        public override TypeConverter Converter
        {
            get
            {
                if (this.converter == null)
                {
                    TypeConverterAttribute attribute = (TypeConverterAttribute)this.Attributes[typeof(TypeConverterAttribute)];
                    Type type = attribute == null || string.IsNullOrEmpty(attribute.ConverterTypeName) ? null : Type.GetType(attribute.ConverterTypeName);
                    if (type == null)
                    {
                        this.converter = TypeDescriptor.GetConverter(this.PropertyType);
                    }
                    else if (type.GetConstructor(new Type[] { typeof(Type) }) != null)
                    {
                        this.converter = (TypeConverter)Activator.CreateInstance(type, this.PropertyType);
                    }
                    else
                    {
                        this.converter = (TypeConverter)Activator.CreateInstance(type);
                    }
                }
                return this.converter;
            }
        }

        public override object GetValue(object component)
        {
            return this.item.Value;
        }

        // A float outside Bottom..Up is refused and nothing is set
        public override void SetValue(object component, object value)
        {
            this.item.CheckRange(value);
            this.item.Value = value;
            this.OnValueChanged(component, EventArgs.Empty);
        }

        public override bool CanResetValue(object component)
        {
            DefaultValueAttribute defaultValue = (DefaultValueAttribute)this.Attributes[typeof(DefaultValueAttribute)];
            return defaultValue != null && !this.item.ReadOnly && !object.Equals(defaultValue.Value, this.item.Value);
        }

        public override void ResetValue(object component)
        {
            DefaultValueAttribute defaultValue = (DefaultValueAttribute)this.Attributes[typeof(DefaultValueAttribute)];
            if (defaultValue != null)
            {
                this.item.Value = defaultValue.Value;
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            DefaultValueAttribute defaultValue = (DefaultValueAttribute)this.Attributes[typeof(DefaultValueAttribute)];
            return defaultValue == null || !object.Equals(defaultValue.Value, this.item.Value);
        }

        // The property's attributes, with Browsable and ReadOnly as the item says now
        private static Attribute[] MakeAttributes(SettingItem item)
        {
            List<Attribute> attributes = new List<Attribute>();
            foreach (Attribute attribute in Attribute.GetCustomAttributes(item.Property, true))
            {
                if (!(attribute is BrowsableAttribute) && !(attribute is ReadOnlyAttribute))
                {
                    attributes.Add(attribute);
                }
            }
            attributes.Add(new BrowsableAttribute(item.Visible));
            attributes.Add(new ReadOnlyAttribute(item.ReadOnly));
            return attributes.ToArray();
        }

        // The filter of TypeDescriptor: each filter attribute matches the descriptor's own (or its default)
        internal static bool Matches(PropertyDescriptor descriptor, Attribute[] filter)
        {
            if (filter == null)
            {
                return true;
            }
            foreach (Attribute wanted in filter)
            {
                if (wanted == null)
                {
                    continue;
                }
                Attribute own = descriptor.Attributes[wanted.GetType()];
                if (own == null ? !wanted.IsDefaultAttribute() : !own.Match(wanted))
                {
                    return false;
                }
            }
            return true;
        }
    }

    #endregion

    #region Converters

    // Enum values by their first declared name; the choices are the item's AllowedEnumValues when set
    public class EnumerationConverter : EnumConverter
    {
        private Type enumType;

        public EnumerationConverter(Type type)
            : base(type)
        {
            this.enumType = type;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            SettingItem item = ItemOf(context);
            List<object> values = new List<object>();
            List<long> seen = new List<long>();
            IEnumerable source = item != null && item.AllowedEnumValues != null ? (IEnumerable)item.AllowedEnumValues : DeclaredValues(this.enumType);
            foreach (object value in source)
            {
                if (value == null)
                {
                    continue;
                }
                long number = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                if (!seen.Contains(number))
                {
                    seen.Add(number);
                    values.Add(Enum.ToObject(this.enumType, number));
                }
            }
            return new StandardValuesCollection(values);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            object result;
            try
            {
                result = Enum.Parse(this.enumType, text.Trim(), true);
            }
            catch (ArgumentException)
            {
                throw new ArgumentException("'" + text + "' is not a value of " + this.enumType.Name + ".");
            }
            SettingItem item = ItemOf(context);
            if (item != null)
            {
                item.CheckAllowed(result);
            }
            return result;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && this.enumType.IsInstanceOfType(value))
            {
                return FirstName(this.enumType, value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        // The name declared first for this value (enum aliases share values)
        internal static string FirstName(Type enumType, object value)
        {
            long number = Convert.ToInt64(value, CultureInfo.InvariantCulture);
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (Convert.ToInt64(field.GetValue(null), CultureInfo.InvariantCulture) == number)
                {
                    return field.Name;
                }
            }
            return number.ToString(CultureInfo.InvariantCulture);
        }

        private static IEnumerable DeclaredValues(Type enumType)
        {
            List<object> values = new List<object>();
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                values.Add(field.GetValue(null));
            }
            return values;
        }

        internal static SettingItem ItemOf(ITypeDescriptorContext context)
        {
            SettingPropertyDescriptor descriptor = context == null ? null : context.PropertyDescriptor as SettingPropertyDescriptor;
            return descriptor == null ? null : descriptor.Item;
        }
    }

    // float <-> text with the [Validation] format; a typed value outside Bottom..Up is refused
    public class FloatTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            float number;
            if (!float.TryParse(text.Trim(), NumberStyles.Float, culture ?? CultureInfo.CurrentCulture, out number)
                && !float.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException("'" + text + "' is not a number.");
            }
            SettingItem item = EnumerationConverter.ItemOf(context);
            if (item != null)
            {
                item.CheckRange(number);
            }
            return number;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is IFormattable)
            {
                string format = null;
                if (context != null && context.PropertyDescriptor != null)
                {
                    ValidationAttribute validation = (ValidationAttribute)context.PropertyDescriptor.Attributes[typeof(ValidationAttribute)];
                    format = validation == null ? null : validation.Format;
                }
                return ((IFormattable)value).ToString(format, culture ?? CultureInfo.CurrentCulture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    #endregion
}
