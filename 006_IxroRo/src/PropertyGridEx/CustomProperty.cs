using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace IxroRo.PropertyGridEx
{
    /// <summary>
    /// One row of a PropertyGridEx: a named value with its category, description, an id kept in
    /// Tag, and optionally a list of allowed values.
    /// </summary>
    public class CustomProperty
    {
        public CustomProperty(string name, object value, Type realType, bool isReadOnly, string category, string description, string tag)
        {
            Name = name;
            Value = value;
            RealType = realType ?? value?.GetType() ?? typeof(string);
            IsReadOnly = isReadOnly;
            Category = category;
            Description = description;
            Tag = tag;
        }

        public string Name { get; set; }

        public object Value { get; set; }

        public string Category { get; set; }

        public string Description { get; set; }

        public string Tag { get; set; }

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// The type the value stands for; a boolean shown as one of two texts has type bool here.
        /// </summary>
        public Type RealType { get; set; }

        /// <summary>
        /// Allowed values, offered in a drop-down list.
        /// </summary>
        public CustomPropertyTypeChoice Choice { get; set; }

        /// <summary>
        /// The value converted to RealType with the current culture; the value itself when it
        /// does not convert.
        /// </summary>
        public object RealTypeValue
        {
            get
            {
                try
                {
                    return Convert.ChangeType(Value, RealType, CultureInfo.CurrentCulture);
                }
                catch (Exception)
                {
                    return Value;
                }
            }
        }

        public class CustomPropertyDescriptor : PropertyDescriptor
        {
            private readonly CustomProperty property;

            public CustomPropertyDescriptor(CustomProperty property, Attribute[] attributes)
                : base(property.Name, attributes)
            {
                this.property = property;
            }

            public object CustomProperty => property;

            /// <summary>
            /// The type typed text must convert to.
            /// </summary>
            public Type PropertyRealType => property.RealType;

            public override Type ComponentType => typeof(CustomPropertyList);

            public override bool IsReadOnly => property.IsReadOnly;

            public override Type PropertyType => property.Value?.GetType() ?? typeof(string);

            public override string Category => property.Category;

            public override string Description => property.Description;

            public override TypeConverter Converter =>
                property.Choice != null ? new ChoiceConverter(property.Choice) : base.Converter;

            public override bool CanResetValue(object component) => false;

            public override object GetValue(object component) => property.Value;

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
                property.Value = value;
                OnValueChanged(component, EventArgs.Empty);
            }

            public override bool ShouldSerializeValue(object component) => false;
        }

        /// <summary>
        /// Offers the choice list as the standard values of a row.
        /// </summary>
        private class ChoiceConverter : StringConverter
        {
            private readonly CustomPropertyTypeChoice choice;

            public ChoiceConverter(CustomPropertyTypeChoice choice)
            {
                this.choice = choice;
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => choice.IsDropDownList;

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection(choice);
        }
    }

    /// <summary>
    /// Allowed values of a CustomProperty. With IsDropDownList no other value can be typed.
    /// </summary>
    public class CustomPropertyTypeChoice : ArrayList
    {
        public CustomPropertyTypeChoice(IEnumerable values, bool isDropDownList)
        {
            foreach (object value in values)
                Add(value);
            IsDropDownList = isDropDownList;
        }

        public bool IsDropDownList { get; }
    }

    /// <summary>
    /// The rows of a PropertyGridEx; the grid shows this list as its selected object.
    /// </summary>
    public class CustomPropertyList : List<CustomProperty>, ICustomTypeDescriptor
    {
        public void Add(string name, object value, string category, string description, string tag, bool isReadOnly)
        {
            Add(new CustomProperty(name, value, null, isReadOnly, category, description, tag));
        }

        /// <summary>
        /// Adds a boolean row shown as text when isBoolean is set: its real type is bool.
        /// </summary>
        public void Add(string name, object value, bool isBoolean, string category, string description, string tag)
        {
            Add(new CustomProperty(name, value, isBoolean ? typeof(bool) : null, false, category, description, tag));
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            var descriptors = new List<PropertyDescriptor>();
            foreach (CustomProperty property in this)
                descriptors.Add(new CustomProperty.CustomPropertyDescriptor(property, attributes));
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        public PropertyDescriptorCollection GetProperties() => GetProperties(new Attribute[0]);

        public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(this, true);

        public string GetClassName() => TypeDescriptor.GetClassName(this, true);

        public string GetComponentName() => TypeDescriptor.GetComponentName(this, true);

        public TypeConverter GetConverter() => TypeDescriptor.GetConverter(this, true);

        public EventDescriptor GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);

        public PropertyDescriptor GetDefaultProperty() => null;

        public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);

        public EventDescriptorCollection GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);

        public EventDescriptorCollection GetEvents() => TypeDescriptor.GetEvents(this, true);

        public object GetPropertyOwner(PropertyDescriptor pd) => this;
    }
}
