// Stand-in for the Parse SDK's ParseObject: a small working replacement of the Parse service on this
// machine. Saved objects are kept as JSON in a file in Application.persistentDataPath (the folder where
// the engine stand-in keeps PlayerPrefs), so they last across starts.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse {
	public class ParseObject {
		private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public ParseObject(string className) {
			ClassName = className;
		}

		internal string ClassName { get; private set; }

		// Given by the store on the first save; a later save replaces that row.
		internal string ObjectId { get; set; }

		internal Dictionary<string, object> Fields {
			get { return fields; }
		}

		public object this[string key] {
			get {
				lock (ParseStorage.Sync) {
					return fields[key];
				}
			}
			set {
				lock (ParseStorage.Sync) {
					fields[key] = value;
				}
			}
		}

		// Adds one to a number field; a missing field counts as 0.
		public void Increment(string key) {
			lock (ParseStorage.Sync) {
				object value;
				fields.TryGetValue(key, out value);
				if (value is double || value is float || value is decimal) {
					fields[key] = Convert.ToDouble(value) + 1;
				} else {
					fields[key] = (value == null ? 0L : Convert.ToInt64(value)) + 1;
				}
			}
		}

		// The row is written before the task is returned, so saves land in the order they are made.
		public Task SaveAsync() {
			try {
				ParseStorage.Save(this);
				return Task.CompletedTask;
			} catch (Exception e) {
				return Task.FromException(e);
			}
		}

		public static ParseQuery<ParseObject> GetQuery(string className) {
			return new ParseQuery<ParseObject>(className, new List<KeyValuePair<string, object>>());
		}
	}
}
