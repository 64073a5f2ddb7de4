/*
 * Wraps synchronous browser local storage in typed get, set and remove calls.
 */
using System.Runtime.CompilerServices;
using Blazored.LocalStorage;

namespace GARRONOR.BlazorWasm.Helpers;

public class LocalStorageHelper
{
	private readonly ISyncLocalStorageService localStorage;

	public LocalStorageHelper(ISyncLocalStorageService localStorage)
	{
		this.localStorage = localStorage;
	}

	/// <summary>
	/// CallerMemberName makes the key default to the calling member's name, so a property named X
	/// stores under "X" unless a key is passed.
	/// </summary>
	public void Set<T>(T value, [CallerMemberName] string? key = null) => localStorage.SetItem(key, value);
	public T? Get<T>([CallerMemberName] string? key = null) => localStorage.GetItem<T>(key);
	public void Remove([CallerMemberName] string? key = null) => localStorage.RemoveItem(key);
	public void Clear() => localStorage.Clear();
}
