// Part of the Parse stand-in (see ParseObject): the file the saved objects live in, one JSON object
// holding an array of rows per class. The file is read again on every save and query, so another
// process or a new scene sees what was saved; one lock guards it and the objects' fields, as the game
// calls these from thread-pool continuations too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Parse {
	internal static class ParseStorage {
		internal static readonly object Sync = new object();

		private const string FileName = "parse.json";

		private static string FilePath {
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, FileName); }
		}

		internal static void Save(ParseObject parseObject) {
			lock (Sync) {
				JsonObject classes = Read();
				JsonArray rows = classes[parseObject.ClassName] as JsonArray;
				if (rows == null) {
					rows = new JsonArray();
					classes[parseObject.ClassName] = rows;
				}
				if (parseObject.ObjectId == null) {
					parseObject.ObjectId = Guid.NewGuid().ToString("N").Substring(0, 10);
				}
				JsonObject row = new JsonObject();
				row["objectId"] = parseObject.ObjectId;
				foreach (KeyValuePair<string, object> field in parseObject.Fields) {
					row[field.Key] = JsonSerializer.SerializeToNode(field.Value);
				}
				int index = IndexOf(rows, parseObject.ObjectId);
				if (index < 0) {
					rows.Add(row);
				} else {
					// The stored row is replaced whole by this object's fields, unlike the Parse
					// service, which merges the changed fields and applies Increment on the
					// server.
					rows[index] = row;
				}
				Write(classes);
			}
		}

		internal static List<ParseObject> Find(string className, List<KeyValuePair<string, object>> conditions) {
			lock (Sync) {
				List<ParseObject> found = new List<ParseObject>();
				JsonArray rows = Read()[className] as JsonArray;
				if (rows == null) {
					return found;
				}
				foreach (JsonNode node in rows) {
					JsonObject row = (JsonObject)node;
					if (Matches(row, conditions)) {
						found.Add(ToParseObject(className, row));
					}
				}
				// Every matching row is returned, unlike the Parse service, whose queries give at
				// most 100 by default.
				return found;
			}
		}

		private static bool Matches(JsonObject row, List<KeyValuePair<string, object>> conditions) {
			foreach (KeyValuePair<string, object> condition in conditions) {
				JsonNode value;
				if (!row.TryGetPropertyValue(condition.Key, out value)
					|| !JsonNode.DeepEquals(value, JsonSerializer.SerializeToNode(condition.Value))) {
					return false;
				}
			}
			return true;
		}

		private static ParseObject ToParseObject(string className, JsonObject row) {
			ParseObject parseObject = new ParseObject(className);
			foreach (KeyValuePair<string, JsonNode> field in row) {
				if (field.Key == "objectId") {
					parseObject.ObjectId = field.Value.GetValue<string>();
				} else {
					parseObject.Fields[field.Key] = ToValue(field.Value);
				}
			}
			return parseObject;
		}

		// Numbers come back as long (whole) or double, as the Parse SDK gives them.
		private static object ToValue(JsonNode node) {
			if (node == null) {
				return null;
			}
			switch (node.GetValueKind()) {
				case JsonValueKind.String:
					return node.GetValue<string>();
				case JsonValueKind.Number:
					long whole;
					if (long.TryParse(node.ToJsonString(), out whole)) {
						return whole;
					}
					return node.GetValue<double>();
				case JsonValueKind.True:
				case JsonValueKind.False:
					return node.GetValue<bool>();
				// An array or nested object comes back as its JSON text, where the Parse SDK gives
				// a list or dictionary.
				default:
					return node.ToJsonString();
			}
		}

		private static int IndexOf(JsonArray rows, string objectId) {
			for (int i = 0; i < rows.Count; i++) {
				JsonNode id = rows[i]["objectId"];
				if (id != null && id.GetValue<string>() == objectId) {
					return i;
				}
			}
			return -1;
		}

		private static JsonObject Read() {
			if (!File.Exists(FilePath)) {
				return new JsonObject();
			}
			string text = File.ReadAllText(FilePath);
			if (text.Trim().Length == 0) {
				return new JsonObject();
			}
			return JsonNode.Parse(text).AsObject();
		}

		private static void Write(JsonObject classes) {
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			string temp = FilePath + ".tmp";
			File.WriteAllText(temp, classes.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
			File.Move(temp, FilePath, true);
		}
	}
}
