using System;

namespace DaldaLia.M5.ODM.Annotations
{
	/// <summary>
	/// Marks a value that is never null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
	public sealed class NotNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks an attribute whose targets count as used although no code refers to them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.GenericParameter)]
	public sealed class MeansImplicitUseAttribute : Attribute
	{
	}
}
