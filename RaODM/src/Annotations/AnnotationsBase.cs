/*
 * Flag enums for implicit-use markings. Target WithMembers combines Itself and Members. Kind
 * Default combines Access, Assign and fixed-signature instantiation, giving 1|2|4 = 7.
 */
using System;

namespace DaldaLia.M5.ODM.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
