// Stand-in for the Parse SDK's ParseQuery: finds the saved objects of a class whose fields equal the
// values asked for, in the stand-in's file (see ParseObject).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse {
	public class ParseQuery<T> where T : ParseObject {
		private readonly string className;
		private readonly List<KeyValuePair<string, object>> conditions;

		internal ParseQuery(string className, List<KeyValuePair<string, object>> conditions) {
			this.className = className;
			this.conditions = conditions;
		}

		public ParseQuery<T> WhereEqualTo(string key, object value) {
			List<KeyValuePair<string, object>> more = new List<KeyValuePair<string, object>>(conditions);
			more.Add(new KeyValuePair<string, object>(key, value));
			return new ParseQuery<T>(className, more);
		}

		public Task<IEnumerable<T>> FindAsync() {
			try {
				List<T> found = new List<T>();
				foreach (ParseObject row in ParseStorage.Find(className, conditions)) {
					found.Add((T)row);
				}
				return Task.FromResult<IEnumerable<T>>(found);
			} catch (Exception e) {
				return Task.FromException<IEnumerable<T>>(e);
			}
		}
	}
}
