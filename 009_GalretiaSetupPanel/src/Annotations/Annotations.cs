/*
 * Attributes with no logic of their own: NotNull may be placed on almost any kind of member, and
 * NotifyPropertyChangedInvocator only on methods, where the view models put it on their
 * OnPropertyChanged.
 */
using System;

namespace Galretia.SetupPanel.Annotations
{
    /// <summary>
    /// Marker attributes with no behaviour; static analysis tools read them by name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field
        | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.GenericParameter)]
    public sealed class NotNullAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        public NotifyPropertyChangedInvocatorAttribute()
        {
        }

        /// <summary>
        /// ParameterName stays null with the parameterless constructor; this overload records which
        /// parameter carries the property name.
        /// </summary>
        public NotifyPropertyChangedInvocatorAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; private set; }
    }
}
