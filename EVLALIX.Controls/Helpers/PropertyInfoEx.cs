/*
 * Reads a named property by reflection and returns it if it holds a T, otherwise null for classes
 * or default for structs.
 */
namespace EVLALIX.Controls.Helpers
{
	public class PropertyInfoEx
	{
		public static T GetProperty<T>(object obj, string PropertyName) where T : class
		{
			// PropertyName must name a public instance property of obj's runtime type.
			object value = obj.GetType().GetProperty(PropertyName).GetValue(obj, null);
			if (value != null && value is T)
			{
				return (T)value;
			}
			return default(T);
		}

		public static T GetPropertyEnum<T>(object obj, string PropertyName) where T : struct
		{
			object value = obj.GetType().GetProperty(PropertyName).GetValue(obj, null);
			if (value != null && value is T)
			{
				return (T)value;
			}
			return default(T);
		}
	}
}
