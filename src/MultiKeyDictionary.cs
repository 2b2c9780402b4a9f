/*
 * Maps each outer key to an inner dictionary. The indexer creates an empty inner dictionary the
 * first time an outer key is read through it.
 */
using System.Collections.Generic;
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
	public new Dictionary<T2, T3> this[T1 key] {
		get {
			if (!ContainsKey(key)) {
				Add(key, new Dictionary<T2, T3>());
			}
			Dictionary<T2, T3> value;
			TryGetValue(key, out value);
			return value;
		}
	}
	
	/// <summary>
	/// Returns false when key1 is absent, because TryGetValue then leaves the dictionary null.
	/// </summary>
	public bool ContainsKey(T1 key1, T2 key2) {
		Dictionary<T2, T3> dictionary;
		TryGetValue (key1, out dictionary);
		if (dictionary == null) {
			return false;
		}
		return dictionary.ContainsKey(key2);
	}
}
