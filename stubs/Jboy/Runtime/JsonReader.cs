// Stand-in for the Jboy JSON library's reader (namespace Jboy.Runtime): hands the text on to
// System.Text.Json and builds the Jboy values from the parsed document.
using System.Text.Json;

namespace Jboy.Runtime
{
	public static class JsonReader
	{
		internal static JsonTree Read(string a_strJson)
		{
			using (JsonDocument kDoc = JsonDocument.Parse(a_strJson))
			{
				return Build(kDoc.RootElement);
			}
		}

		private static JsonTree Build(JsonElement a_kElement)
		{
			switch (a_kElement.ValueKind)
			{
			case JsonValueKind.Object:
				JsonObject kObject = new JsonObject();
				foreach (JsonProperty kMember in a_kElement.EnumerateObject())
					kObject.Add(kMember.Name, Build(kMember.Value));
				return new JsonTree(kObject, null, null, null, null);
			case JsonValueKind.Array:
				JsonArray kArray = new JsonArray();
				foreach (JsonElement kItem in a_kElement.EnumerateArray())
					kArray.Add(Build(kItem));
				return new JsonTree(null, kArray, null, null, null);
			case JsonValueKind.Number:
				return new JsonTree(null, null, a_kElement.GetDouble(), null, null);
			case JsonValueKind.String:
				return new JsonTree(null, null, null, a_kElement.GetString(), null);
			case JsonValueKind.True:
				return new JsonTree(null, null, null, null, true);
			case JsonValueKind.False:
				return new JsonTree(null, null, null, null, false);
			default:
				return new JsonTree(null, null, null, null, null);
			}
		}
	}
}
