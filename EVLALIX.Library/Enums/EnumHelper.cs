/*
 * Turns an enum value into display text by reading its [Description] attribute through reflection,
 * falling back to the member name.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace EVLALIX.Library.Enums
{
    public static class EnumHelper
    {
        /// <summary>
        /// The text of the value's [Description], or its name when it has none.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            // A null reference yields an empty string instead of an exception.
            if (value == null)
                return string.Empty;
            // ToString gives the name of a declared member but digits for an undeclared value such
            // as (ActionResults)99, which matches no field, so that value comes back as its
            // number.
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return value.ToString();
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>
        /// Returns exactly what GetEnumDescription returns.
        /// </summary>
        public static string ToDescription(this Enum value)
        {
            return GetEnumDescription(value);
        }
    }
}
