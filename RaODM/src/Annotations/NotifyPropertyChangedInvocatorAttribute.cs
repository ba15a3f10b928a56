using System;

namespace DaldaLia.M5.ODM.Annotations
{
	/// <summary>
	/// Indicates that the marked method is used for obtaining name of property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyPropertyChangedInvocatorAttribute"/> class.
		/// </summary>
		public NotifyPropertyChangedInvocatorAttribute()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyPropertyChangedInvocatorAttribute"/> class.
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		public NotifyPropertyChangedInvocatorAttribute(string parameterName)
		{
			// Holds the name of the string parameter that carries the property name. The
			// parameterless constructor leaves it null.
			ParameterName = parameterName;
		}

		/// <summary>
		/// Gets the name of the parameter.
		/// </summary>
		public string ParameterName { get; private set; }
	}

	/// <summary>
	/// ReSharper generated localizable resource marker attribute
	/// Indicates that the target contains localizable strings. This allows a resource checking inspection to detect non-localized strings in the source and UI code.
	/// <arg key="target">The localization target.</arg>
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class LocalizationRequiredAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LocalizationRequiredAttribute"/> class.
		/// </summary>
		public LocalizationRequiredAttribute()
			: this(true)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LocalizationRequiredAttribute"/> class.
		/// </summary>
		/// <param name="required">if set to <c>true</c> [required].</param>
		public LocalizationRequiredAttribute(bool required)
		{
			// The parameterless constructor chains here with true, so Required defaults to true.
			Required = required;
		}

		/// <summary>
		/// Gets or sets the required.
		/// </summary>
		/// <value>The required.</value>
		public bool Required { get; private set; }
	}

	/// <summary>
	/// ReSharper generated value check attribute
	/// Indicates that the marked symbol should not be compared by '==' and '!=' operation. If the compared value is of type System.Object, then 'Equals' method should be used. If the compared value is of type System.String or of type System.Nullable<'a> where 'a is not a value type,
	/// then "Equals" method or "operator==" should be used.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
	public sealed class CannotApplyEqualityOperatorAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates a base type requiriement on the annotated type
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	[BaseTypeRequired(typeof (Attribute))]
	public sealed class BaseTypeRequiredAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseTypeRequiredAttribute"/> class.
		/// </summary>
		/// <param name="baseType">Type of the base.</param>
		public BaseTypeRequiredAttribute([NotNull] Type baseType)
		{
			// BaseType is set only here. This attribute is itself marked as requiring Attribute as
			// a base, so the types it annotates are expected to be attributes.
			BaseType = baseType;
		}

		/// <summary>
		/// Gets the type of the base.
		/// </summary>
		[NotNull]
		public Type BaseType { get; private set; }
	}

	/// <summary>
	/// Marks a publicly available API that should not be removed and is therefore treated as used.
	/// </summary>
	[MeansImplicitUse]
	public sealed class PublicAPIAttribute : Attribute
	{
		/// <summary>
		/// Comment stays null when this constructor is used.
		/// </summary>
		public PublicAPIAttribute() {}

		public PublicAPIAttribute([NotNull] string comment)
		{
			Comment = comment;
		}
		[NotNull] public string Comment { get; private set; }
	}

	/// <summary>
	/// Tells code analysis engine if the parameter is completely handled when the invoked method is on stack.
	/// If the parameter is a delegate, indicates that delegate is executed while the method is executed.
	/// If the parameter is an enumerable, indicates that it is enumerated while the method is executed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
	public sealed class InstantHandleAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the function does not contain any "side effects".
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, Inherited = true)]
	public sealed class PureAttribute : Attribute
	{
	}

	/// <summary>
	/// Not sealed, because the area, partial view and view attributes derive from it and inherit
	/// BasePath.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public class PathReferenceAttribute : Attribute
	{
		/// <summary>
		/// BasePath stays null when this constructor is used. The derived attributes all call this
		/// one.
		/// </summary>
		public PathReferenceAttribute() {}

		public PathReferenceAttribute([PathReference] string basePath)
		{
			BasePath = basePath;
		}
		[NotNull] public string BasePath { get; private set; }
	}

	// ASP.NET MVC attributes

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
	{
		/// <summary>
		/// This marker and the five assembly-level markers after it carry no data. AllowMultiple
		/// lets each one appear more than once on a single assembly.
		/// </summary>
		public AspMvcAreaMasterLocationFormatAttribute() {}
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
	{
		public AspMvcAreaPartialViewLocationFormatAttribute() {}
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
	{
		public AspMvcAreaViewLocationFormatAttribute() {}
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcMasterLocationFormatAttribute : Attribute
	{
		public AspMvcMasterLocationFormatAttribute() {}
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
	{
		public AspMvcPartialViewLocationFormatAttribute() {}
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcViewLocationFormatAttribute : Attribute
	{
		public AspMvcViewLocationFormatAttribute() {}
	}

	/// <summary>
	/// ASP.NET MVC attribute. If applied to a parameter, indicates that the parameter is an MVC action. If applied to a method, the MVC action name is calculated automatically.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
	public sealed class AspMvcActionAttribute : Attribute
	{
		/// <summary>
		/// Without an argument, the name is taken from the marked method itself.
		/// </summary>
		public AspMvcActionAttribute() {}

		public AspMvcActionAttribute([NotNull] string anonymousProperty)
		{
			AnonymousProperty = anonymousProperty;
		}
		[NotNull] public string AnonymousProperty { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcAreaAttribute : PathReferenceAttribute
	{
		/// <summary>
		/// Only AnonymousProperty is set. The inherited BasePath stays null, because the base
		/// parameterless constructor runs.
		/// </summary>
		public AspMvcAreaAttribute() {}

		public AspMvcAreaAttribute([NotNull] string anonymousProperty)
		{
			AnonymousProperty = anonymousProperty;
		}
		/// <summary>
		/// Declared here because the base class holds only BasePath.
		/// </summary>
		[NotNull] public string AnonymousProperty { get; private set; }
	}

	/// <summary>
	/// ASP.NET MVC attribute. If applied to a parameter, indicates that the parameter is an MVC controller. If applied to a method, the MVC controller name is calculated automatically.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
	public sealed class AspMvcControllerAttribute : Attribute
	{
		/// <summary>
		/// Without an argument, the name is taken from the marked method itself.
		/// </summary>
		public AspMvcControllerAttribute() {}

		public AspMvcControllerAttribute([NotNull] string anonymousProperty)
		{
			AnonymousProperty = anonymousProperty;
		}
		[NotNull] public string AnonymousProperty { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcMasterAttribute : Attribute
	{
		public AspMvcMasterAttribute() {}
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcModelTypeAttribute : Attribute
	{
		public AspMvcModelTypeAttribute() {}
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
	public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute
	{
		/// <summary>
		/// Inherits BasePath without ever setting it, so it is always null.
		/// </summary>
		public AspMvcPartialViewAttribute() {}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
	public sealed class AspMvcSupressViewErrorAttribute : Attribute
	{
		public AspMvcSupressViewErrorAttribute() { }
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcDisplayTemplateAttribute : Attribute
	{
		public AspMvcDisplayTemplateAttribute() {}
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcEditorTemplateAttribute : Attribute
	{
		public AspMvcEditorTemplateAttribute() { }
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcTemplateAttribute : Attribute
	{
		public AspMvcTemplateAttribute() { }
	}

	/// <summary>
	/// ASP.NET MVC attribute. If applied to a parameter, indicates that the parameter is an MVC view. If applied to a method, the MVC view name is calculated automatically.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
	public sealed class AspMvcViewAttribute : PathReferenceAttribute
	{
		public AspMvcViewAttribute() {}
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
	public sealed class AspMvcActionSelectorAttribute : Attribute
	{
		public AspMvcActionSelectorAttribute() {}
	}

	/// <summary>
	/// Inherited = true carries the mark over to overriding methods.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method, Inherited = true)]
	public sealed class RazorSectionAttribute : Attribute
	{
		public RazorSectionAttribute() { }
	}
}
