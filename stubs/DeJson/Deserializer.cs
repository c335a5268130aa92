// Stands in for DeJson's Deserializer: JSON text back to objects with public fields, through System.Text.Json.
using System.Text.Json;

namespace DeJson
{
	public class Deserializer
	{
		public T Deserialize<T>(string _json)
		{
			return JsonSerializer.Deserialize<T>(_json, Serializer.Options);
		}
	}
}
