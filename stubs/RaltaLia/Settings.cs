// Stand-in for the maker's RaltaLia.Settings library: a Setting shows its translated public
// properties in a property grid, and setting["Name"] reads, validates and changes one of them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace RaltaLia.Settings
{
	public enum StartStopStatus
	{
		Stop,
		Start
	}

	public delegate void SettingsHandler(object sender, SettingEventArgs args);

	public class SettingEventArgs : EventArgs
	{
		public readonly Setting Setting;

		public SettingEventArgs(Setting setting)
		{
			Setting = setting;
		}
	}

	/// <summary>A type converter whose value steps with the mouse wheel.</summary>
	public interface IStepConverter
	{
		void MouseWheel(int direction, int x, int y, bool fineStep, SettingModifier setting);
	}

	/// <summary>Category and name of a property, as keys of a Strings resource.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class TranslationAttribute : Attribute
	{
		public readonly string Resource, CategoryKey, NameKey, DescriptionKey;
		public readonly int Order;

		public TranslationAttribute(string resource, int order, string categoryKey, string nameKey, string descriptionKey)
		{
			Resource = resource;
			Order = order;
			CategoryKey = categoryKey;
			NameKey = nameKey;
			DescriptionKey = descriptionKey;
		}
	}

	/// <summary>Limits of a value and the format it is shown in.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ValidationAttribute : Attribute
	{
		public readonly object Min, Max;
		public readonly string Format;

		public ValidationAttribute(Type type, object min, object max, string format, bool option)
		{
			Min = min;
			Max = max;
			Format = format;
		}
	}

	/// <summary>Steps of a value for the mouse wheel: the step, and the fine step with Ctrl.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class StepAttribute : Attribute
	{
		public readonly object Step, FineStep;

		public StepAttribute(object step, object fineStep)
		{
			Step = step;
			FineStep = fineStep;
		}
	}

	/// <summary>
	/// A page of settings: each public property with a Translation attribute is a row of the
	/// grid. The SettingModifier of a property (this["Name"]) is a Setting too.
	/// </summary>
	public abstract class Setting : ICustomTypeDescriptor
	{
		private readonly Dictionary<string, SettingModifier> modifiers = new Dictionary<string, SettingModifier>();
		internal readonly Setting owner;
		private readonly PropertyInfo property;
		private bool visible = true;
		private bool readOnly;
		private object[] allowedEnumValues;
		private string displayName, category;
		private object converter;

		protected Setting()
		{
			owner = this;
		}

		internal Setting(Setting owner, PropertyInfo property)
		{
			this.owner = owner;
			this.property = property;
		}

		/// <summary>Raised, on the thread that sets it, each time Value is set.</summary>
		public event SettingsHandler SettingsChanged;

		/// <summary>Raised when a value or a row changes, so the grid is drawn again.</summary>
		public event EventHandler RefreshNotification;

		public SettingModifier this[string name]
		{
			get
			{
				lock (modifiers)
				{
					SettingModifier modifier;
					if (!modifiers.TryGetValue(name, out modifier))
					{
						modifier = new SettingModifier(this, GetType().GetProperty(name));
						modifiers[name] = modifier;
					}
					return modifier;
				}
			}
		}

		public string Name
		{
			get { return property.Name; }
		}

		public string PropertyName
		{
			get { return property.Name; }
		}

		public string DisplayName
		{
			get { return displayName ?? property.Name; }
		}

		/// <summary>
		/// A value outside the Validation limits, or an enumeration value that is not allowed, is
		/// refused: the value stays and no event is raised.
		/// </summary>
		public object Value
		{
			get { return property.GetValue(owner, null); }
			set
			{
				ValidationAttribute validation = Attribute<ValidationAttribute>();
				if (validation != null && (((IComparable)value).CompareTo(validation.Min) < 0 || ((IComparable)value).CompareTo(validation.Max) > 0))
					return;
				if (allowedEnumValues != null && Array.IndexOf(allowedEnumValues, value) < 0)
					return;
				property.SetValue(owner, value, null);
				owner.Notify();
				SettingsHandler handler = SettingsChanged;
				if (handler != null)
					handler(owner, new SettingEventArgs(this));
			}
		}

		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible == value)
					return;
				visible = value;
				owner.Notify();
			}
		}

		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				if (readOnly == value)
					return;
				readOnly = value;
				owner.Notify();
			}
		}

		/// <summary>The enumeration values the grid offers; null offers them all.</summary>
		public object[] AllowedEnumValues
		{
			get { return allowedEnumValues; }
			set
			{
				allowedEnumValues = value;
				owner.Notify();
			}
		}

		public object Bottom
		{
			get { return Attribute<ValidationAttribute>().Min; }
		}

		public object Up
		{
			get { return Attribute<ValidationAttribute>().Max; }
		}

		internal string Format
		{
			get
			{
				ValidationAttribute validation = Attribute<ValidationAttribute>();
				return validation == null ? null : validation.Format;
			}
		}

		internal object Step
		{
			get { return Attribute<StepAttribute>().Step; }
		}

		public object FineStep
		{
			get { return Attribute<StepAttribute>().FineStep; }
		}

		/// <summary>The type of the property's TypeConverter.</summary>
		public Type TypeConverter
		{
			get { return Type.GetType(Attribute<TypeConverterAttribute>().ConverterTypeName); }
		}

		public object Converter
		{
			get
			{
				if (converter == null)
					converter = Activator.CreateInstance(TypeConverter);
				return converter;
			}
		}

		/// <summary>Reads the names and categories of the rows again in the current UI culture.</summary>
		public void Translate()
		{
			foreach (PropertyInfo info in GetType().GetProperties())
			{
				TranslationAttribute translation = (TranslationAttribute)System.Attribute.GetCustomAttribute(info, typeof(TranslationAttribute));
				if (translation == null)
					continue;
				Setting modifier = this[info.Name];
				modifier.displayName = GetText(GetType().Assembly, translation.Resource, translation.NameKey);
				// Tabs sort the categories by their order, highest first, and are not drawn.
				modifier.category = new string('\t', translation.Order) + GetText(GetType().Assembly, translation.Resource, translation.CategoryKey);
			}
			Notify();
		}

		public static string GetText(Assembly assembly, string resource, string key)
		{
			return new ResourceManager(resource, assembly).GetString(key) ?? key;
		}

		/// <summary>Sends the named value to the device.</summary>
		public abstract void WriteSetting(string name);

		/// <summary>Sends every value to the device.</summary>
		public abstract void WriteAllSettings();

		internal static Setting Of(ITypeDescriptorContext context)
		{
			return context == null || !(context.Instance is Setting) || context.PropertyDescriptor == null ? null : ((Setting)context.Instance)[context.PropertyDescriptor.Name];
		}

		private T Attribute<T>() where T : Attribute
		{
			return (T)System.Attribute.GetCustomAttribute(property, typeof(T));
		}

		private void Notify()
		{
			EventHandler handler = RefreshNotification;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		#region ICustomTypeDescriptor: the grid shows the visible translated properties

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			List<PropertyDescriptor> rows = new List<PropertyDescriptor>();
			foreach (PropertyInfo info in GetType().GetProperties())
			{
				if (System.Attribute.IsDefined(info, typeof(TranslationAttribute)) && this[info.Name].Visible)
					rows.Add(new SettingDescriptor(this[info.Name]));
			}
			return new PropertyDescriptorCollection(rows.ToArray());
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return ((ICustomTypeDescriptor)this).GetProperties(null);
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
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return EventDescriptorCollection.Empty;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return EventDescriptorCollection.Empty;
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		private class SettingDescriptor : PropertyDescriptor
		{
			private readonly Setting setting;

			public SettingDescriptor(Setting setting)
				: base(setting.Name, null)
			{
				this.setting = setting;
			}

			public override Type ComponentType
			{
				get { return setting.owner.GetType(); }
			}

			public override Type PropertyType
			{
				get { return setting.property.PropertyType; }
			}

			public override bool IsReadOnly
			{
				get { return setting.ReadOnly; }
			}

			public override string DisplayName
			{
				get { return setting.DisplayName; }
			}

			public override string Category
			{
				get { return setting.category ?? base.Category; }
			}

			public override TypeConverter Converter
			{
				get { return (TypeConverter)setting.Converter; }
			}

			public override object GetValue(object component)
			{
				return setting.Value;
			}

			public override void SetValue(object component, object value)
			{
				setting.Value = value;
			}

			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override void ResetValue(object component)
			{
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
		}

		#endregion
	}

	public class SettingModifier : Setting
	{
		internal SettingModifier(Setting owner, PropertyInfo property)
			: base(owner, property)
		{
		}

		public override void WriteSetting(string name)
		{
			owner.WriteSetting(name);
		}

		public override void WriteAllSettings()
		{
			owner.WriteAllSettings();
		}
	}

	/// <summary>Offers the enumeration's values, or only the setting's AllowedEnumValues.</summary>
	public class EnumerationConverter : TypeConverter
	{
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
			Setting setting = Setting.Of(context);
			return new StandardValuesCollection(setting.AllowedEnumValues ?? Enum.GetValues(setting.Value.GetType()));
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return value is string ? Enum.Parse(context.PropertyDescriptor.PropertyType, (string)value) : base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>Shows a number in its Validation format and steps it with the mouse wheel.</summary>
	public abstract class NumberConverter : TypeConverter, IStepConverter
	{
		protected abstract object Parse(string text, CultureInfo culture);

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return value is string ? Parse(((string)value).Trim(), culture ?? CultureInfo.CurrentCulture) : base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			Setting setting = Setting.Of(context);
			if (destinationType == typeof(string) && value is IFormattable && setting != null && setting.Format != null)
				return ((IFormattable)value).ToString(setting.Format, culture);
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>Steps the value by its step (fine step with Ctrl), within its limits.</summary>
		public void MouseWheel(int direction, int x, int y, bool fineStep, SettingModifier setting)
		{
			double value = Convert.ToDouble(setting.Value) + direction * Convert.ToDouble(fineStep ? setting.FineStep : setting.Step);
			value = Math.Max(Convert.ToDouble(setting.Bottom), Math.Min(Convert.ToDouble(setting.Up), value));
			setting.Value = Convert.ChangeType(value, setting.Value.GetType());
		}
	}

	public class FloatTypeConverter : NumberConverter
	{
		protected override object Parse(string text, CultureInfo culture)
		{
			return float.Parse(text, culture);
		}
	}

	public class IntTypeConverter : NumberConverter
	{
		protected override object Parse(string text, CultureInfo culture)
		{
			return int.Parse(text, culture);
		}
	}

	/// <summary>A bag of properties for a grid; the settings panel holds an empty one.</summary>
	public class PropertyBag
	{
	}
}
