// Stands in for DeJson's Serializer: public fields and settable properties to JSON, through System.Text.Json.
using System.Text.Json;

namespace DeJson
{
	public class Serializer
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			IgnoreReadOnlyProperties = true,
			WriteIndented = true,
		};

		public static string Serialize(object _obj)
		{
			return JsonSerializer.Serialize(_obj, _obj == null ? typeof(object) : _obj.GetType(), Options);
		}
	}
}
