using System;

namespace Galretia.SetupPanel.Annotations
{
    /// <summary>
    /// Specify the condition under which the assertion method fails
    /// </summary>
    public enum AssertionConditionType
    {
        IS_TRUE, IS_FALSE, IS_NULL, IS_NOT_NULL
    }


    /// <summary>
    /// UpdatedContent includes the ModifyExistingContent bit, so testing for ModifyExistingContent
    /// also matches UpdatedContent.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        UpdatedContent = ModifyExistingContent | 4
    }

    /// <summary>
    /// Specify the details of implicit usage of an entity.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines Access, Assign and InstantiatedWithFixedConstructorSignature, giving 1
        /// | 2 | 4 = 7.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// <summary> Only usage. e.g. [UsedImplicitly(ImplicitUseKindFlags.Access)] for property declaration means that only getter or only setter is used.</summary>
        Access = 1,
        /// <summary> Assignment only usage. e.g. [UsedImplicitly(ImplicitUseKindFlags.Assign)] for property declaration always implies that its setter is also implicitly used. By default both read and write usage is implicitly assumed.</summary>
        Assign = 2,
        /// <summary>
        /// Bit 8 is separate from the fixed-signature bit 4, so Default does not include
        /// instantiation with any constructor.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,
        /// <summary> Class instantiation with fixed parameter set for constructor. e.g. [UsedImplicitly(ImplicitUseKindFlags.InstantiatedWithFixedConstructorSignature)] for class means that implicit instantiation will be performed only on classes constructor invocation. Specified constructor signature will be considered as it is invoked explicitly.</summary>
        InstantiatedWithFixedConstructorSignature = 4
    }

    /// <summary> Specify what is considered to be used implicitly when marked with [UsedImplicitly].</summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default covers the marked entity only, not its members.
        /// </summary>
        Default = Itself,
        /// <summary> Members of entity marked with attribute are considered to be used implicitly.</summary>
        Members = 2,
        Itself = 1,
        /// <summary>
        /// Itself | Members gives 1 | 2 = 3.
        /// </summary>
        WithMembers = Itself | Members
    }
}
