using System.Collections.Generic;

namespace BaseFrame
{
	/// <summary>
	/// Values handed to a screen when it is shown, by string key.
	/// </summary>
	public class Parameters
	{
		/// <summary>
		/// Key of the Action a popup calls when it is confirmed.
		/// </summary>
		public const string DID_OK = "did_ok";

		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public object this[string key]
		{
			set { _values[key] = value; }
		}

		/// <summary>
		/// The key must be present; with remove set, the value is taken out as it is read.
		/// </summary>
		public T GetValue<T>(string key, bool remove = false)
		{
			object value;
			if (!_values.TryGetValue(key, out value))
				throw new KeyNotFoundException("Parameters has no value for " + key);
			if (remove)
				_values.Remove(key);
			return value == null ? default(T) : (T)value;
		}

		/// <summary>
		/// A missing key, or a value that is not a T (such as null), gives defaultValue; an enum value
		/// reads as its underlying integer type, as an unboxing cast does.
		/// </summary>
		public T GetValueOrDefault<T>(string key, T defaultValue = default(T), bool remove = false)
		{
			object value;
			if (!_values.TryGetValue(key, out value))
				return defaultValue;
			if (remove)
				_values.Remove(key);
			return value is T || (value is System.Enum && System.Enum.GetUnderlyingType(value.GetType()) == typeof(T)) ? (T)value : defaultValue;
		}

		internal void Clear()
		{
			_values.Clear();
		}
	}
}
