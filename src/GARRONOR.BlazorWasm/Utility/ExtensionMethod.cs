namespace GARRONOR.BlazorWasm.Utility;

public static class ExtensionMethod
{
	/// <summary>
	/// Gives the items, or one default item (null, or a default KeyValuePair) when the sequence is
	/// null or empty, for which callers render their "No result" or "- empty -" row.
	/// </summary>
	public static IEnumerable<T?> KeepNoEmpty<T>(this IEnumerable<T>? source)
		=> source?.Any() == true ? (IEnumerable<T?>)source : new T?[] { default };

	/// <summary>
	/// Pairs each item with its zero-based position, for deconstructing loops.
	/// </summary>
	public static IEnumerable<(T item, int index)> WithIndex<T>(this IEnumerable<T> source)
		=> source.Select((item, index) => (item, index));

	/// <summary>
	/// The value for the key, or null (default) when the key is absent.
	/// </summary>
	public static TValue? GetEx<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key)
		=> dict.TryGetValue(key, out var value) ? value : default;
}
