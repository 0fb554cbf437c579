namespace EVLALIX.Controls.Helpers
{
	public class PropertyInfoEx
	{
		/// <summary>
		/// PropertyName must name a public instance property, or the lookup yields null and this
		/// throws; wrong-typed values return null.
		/// </summary>
		public static T GetProperty<T>(object obj, string PropertyName) where T : class
		{
			object ex = obj.GetType().GetProperty(PropertyName).GetValue(obj, null);
			if (ex != null && ex is T)
			{
				return (T)ex;
			}
			return default(T);
		}

		public static T GetPropertyEnum<T>(object obj, string PropertyName) where T : struct
		{
			object ex = obj.GetType().GetProperty(PropertyName).GetValue(obj, null);
			if (ex != null && ex is T)
			{
				return (T)ex;
			}
			return default(T);
		}
	}
}
