// Replacement of the SimpleJSON library's reading side, built on System.Text.Json: a missing field
// reads as null and counts 0.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement? element;

		JSONNode(JsonElement? element) { this.element = element; }

		public static JSONNode Parse(string aJSON) { return new JSONNode(JsonDocument.Parse(aJSON).RootElement.Clone()); }

		public JSONNode this[string aKey]
		{
			get { return new JSONNode(element?.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(aKey, out var v) ? v : null); }
		}

		public JSONNode this[int aIndex]
		{
			get { return new JSONNode(element?.ValueKind == JsonValueKind.Array && aIndex < element.Value.GetArrayLength() ? element.Value[aIndex] : null); }
		}

		public int Count
		{
			get
			{
				if (element?.ValueKind == JsonValueKind.Array) return element.Value.GetArrayLength();
				return element?.ValueKind == JsonValueKind.Object ? element.Value.EnumerateObject().Count() : 0;
			}
		}

		/// <summary>
		/// An object or array converts to its raw JSON text here; in SimpleJSON its Value, and so
		/// the string, is empty.
		/// </summary>
		public static implicit operator string(JSONNode d)
		{
			var e = d?.element;
			if (e == null || e.Value.ValueKind == JsonValueKind.Null) return null;
			return e.Value.ValueKind == JsonValueKind.String ? e.Value.GetString() : e.Value.GetRawText();
		}

		public override string ToString() { return element?.GetRawText() ?? ""; }
	}
}
