using System;

namespace DaldaLia.M5.RControl.Annotations
{
	/// <summary>
	/// Implicit usage kinds
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Used implicitly by default
		/// </summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

		/// <summary>
		/// Accessed statically (ex., by the program via reflection)
		/// </summary>
		Access = 1,

		/// <summary>
		/// Assinged statically implicitly (ex., to fields)
		/// Should be used on attributes, static fields, properties etc.,
		/// which are Implicitly assigned by the program via reflection
		/// this prevents ReSharper from reporting possible errors like
		/// "Field is never assigned"
		/// </summary>
		Assign = 2,

		/// <summary>
		/// Instantiated with fixed constructor signature
		/// (ex., by the program via reflection)
		/// </summary>
		/// <remarks>
		/// Careful when using this flag, since it tells ReSharper that constructor
		/// is always invoked, so it doesn't have to care about the default constructor.
		/// In cases when this is not true, it is better to use <see cref="InstantiatedNoFixedConstructorSignature"/>.
		/// </remarks>
		InstantiatedWithFixedConstructorSignature = 4,

		/// <summary>
		/// Instantiated by the program somehow else, not by any type constructor invoke.
		/// </summary>
		InstantiatedNoFixedConstructorSignature = 8,
	}

	/// <summary>
	/// Flags saying which part of a marked type counts as implicitly used.
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// Default covers only the type itself; WithMembers equals 3 (1 | 2) and adds its members.
		/// </summary>
		Default = Itself,
		/// <summary>
		/// Members: constructors, finalizers etc.
		/// </summary>
		Members = 2,

		/// <summary>
		/// Type
		/// </summary>
		Itself = 1,

		/// <summary>
		/// Type and Members
		/// </summary>
		WithMembers = Itself | Members
	}
}
