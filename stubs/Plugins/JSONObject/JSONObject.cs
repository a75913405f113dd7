// Stand-in for the JSONObject plug-in: only the members LoadMoreApps uses, with the parsing handed to
// System.Text.Json. Empty or broken text gives a Count of 0. ToString gives a value's JSON text as the
// reply holds it, so a string keeps its quotes and its escapes.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject {
	// The values of an array or of an object, in order.
	public List<JSONObject> list = new List<JSONObject>();

	// The field names of an object, in the order of list.
	public List<string> keys = new List<string>();

	private readonly string text = string.Empty;

	public JSONObject(string json) {
		if (string.IsNullOrWhiteSpace(json)) {
			return;
		}
		try {
			using (JsonDocument document = JsonDocument.Parse(json)) {
				text = document.RootElement.GetRawText();
				Fill(document.RootElement);
			}
		} catch (JsonException) {
			list.Clear();
			keys.Clear();
			text = string.Empty;
		}
	}

	private JSONObject(JsonElement element) {
		text = element.GetRawText();
		Fill(element);
	}

	private void Fill(JsonElement element) {
		if (element.ValueKind == JsonValueKind.Object) {
			foreach (JsonProperty property in element.EnumerateObject()) {
				keys.Add(property.Name);
				list.Add(new JSONObject(property.Value));
			}
		} else if (element.ValueKind == JsonValueKind.Array) {
			foreach (JsonElement item in element.EnumerateArray()) {
				list.Add(new JSONObject(item));
			}
		}
	}

	public int Count {
		get { return list.Count; }
	}

	// The value of the named field of an object, or null when there is none.
	public JSONObject GetField(string name) {
		int index = keys.IndexOf(name);
		return index < 0 ? null : list[index];
	}

	public override string ToString() {
		return text;
	}
}
