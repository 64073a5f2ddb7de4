/*
 * Fetches metadata JSON from the server through the injected HttpClient and sends admin reload
 * requests. The library and tag loaders work the same way: they fetch a checksum string, add it to
 * the file URL as an etag query value, stream the response, and parse a top-level JSON object one
 * property at a time with Newtonsoft. Progress is reported to a progress bar before each entry is
 * read. A malformed structure throws JsonException with the reader's line and position.
 * GetProgressAsync instead reads the whole body with System.Text.Json.
 */
using GARRONOR.BlazorWasm.UI.Components;
using GARRONOR.Shared.Helpers;
using GARRONOR.Shared.MediaModels;
using GARRONOR.Shared.MetadataModels;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace GARRONOR.BlazorWasm.Helpers;

public class ApiClient
{
	/// <summary>
	/// Relative paths used below, such as "metadata/progress.json", resolve against this client's
	/// BaseAddress.
	/// </summary>
	private readonly HttpClient http;

	public ApiClient(HttpClient http)
	{
		this.http = http;
	}

	/// <summary>
	/// Null when the HttpClient was built without a base address.
	/// </summary>
	public Uri? BaseAddress => http.BaseAddress;

	public async Task<LoadingProgress?> GetProgressAsync()
	{
        var url = "metadata/progress.json";

        // The status code is not checked, so an error response body is still handed to the JSON
        // reader.
        var resp = await http.GetAsync(url);        
        return await resp.Content.ReadFromJsonAsync<LoadingProgress>();
    }

    /// <summary>
    /// Returns the raw body whatever the status code; the loaders use it only to read checksums.
    /// </summary>
    private async Task<string?> GetStringAsync(string url){
        var resp = await http.GetAsync(url);        
        return await resp.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// progress must hold at least one bar, since index 0 is used unconditionally. On success the
    /// result is never null.
    /// </summary>
    public async Task<Dictionary<string, Library>?> GetLibrariesAsync(ProgressBar[] progress)
	{        
        var url = "metadata/file-set.json";

        // 取得 checksum 做為比對依據啟用快取
        var checkSumUrl = url + "/checksum";
        var checkSum = await this.GetStringAsync(checkSumUrl);
        // For example, a checksum "abc" gives "metadata/file-set.json?etag=abc". A new checksum
        // gives a new URL, so a copy the browser cached for the old URL is not reused.
        url += "?etag=" + checkSum;

        var request = new HttpRequestMessage(HttpMethod.Get, url);
        // With streaming enabled, the body is read while it downloads, so the loop below can
        // report progress before the download finishes.
        request.SetBrowserResponseStreamingEnabled(true);
        request.SetBrowserRequestCache(BrowserRequestCache.Default);

        var resp = await http.SendAsync(request);
        var jsonStream = await resp.Content.ReadAsStreamAsync();
        using var streamReader = new StreamReader(jsonStream);
        using var jsonReader = new JsonTextReader(streamReader);

        var serializer = new JsonSerializer();
        // The document must start with an object; an empty body fails this Read and throws.
        if (!jsonReader.Read())
        {
            throw new JsonException($"Deserialization failed at line {jsonReader.LineNumber} position {jsonReader.LinePosition}.");
        }
        if (jsonReader.TokenType != JsonToken.StartObject)
        {
            throw new JsonException($"Deserialization failed at line {jsonReader.LineNumber} position {jsonReader.LinePosition}.");
        }
        var libDict = new Dictionary<string, Library>();
        // Each pass reads one token. An EndObject ends the loop. Otherwise the token must be a
        // property name (the library key) followed by an object.
        while (true)
        {
            // The fraction is bytes taken from the stream over its total length, e.g. 512 KB of 2
            // MB gives 0.25. The StreamReader reads ahead in chunks, so Position can lead the
            // token being parsed.
            await progress[0].SetProgress((float)jsonStream.Position / jsonStream.Length, $"Loading fileset {HumanReadHelper.BytesToFileSize(jsonStream.Position)}/{HumanReadHelper.BytesToFileSize(jsonStream.Length)}...");
            if (!jsonReader.Read())
            {
                throw new JsonException($"Deserialization failed at line {jsonReader.LineNumber} position {jsonReader.LinePosition}.");
            }
            if (jsonReader.TokenType == JsonToken.EndObject)
            {
                break;
            }
            if (jsonReader.TokenType != JsonToken.PropertyName)
            {
                throw new JsonException($"Deserialization failed at line {jsonReader.LineNumber} position {jsonReader.LinePosition}.");
            }
            // If a key appears twice, the later object overwrites the earlier one through the
            // indexer.
            var libKey = (string)jsonReader.Value;
            if (!jsonReader.Read())
            {
                throw new JsonException($"Deserialization failed at line {jsonReader.LineNumber} position {jsonReader.LinePosition}.");
            }
            if (jsonReader.TokenType != JsonToken.StartObject)
            {
                throw new JsonException($"Deserialization failed at line {jsonReader.LineNumber} position {jsonReader.LinePosition}.");
            }
            // Deserialize reads the whole nested object. This leaves the reader on its closing
            // token, so the next Read yields the next key or the outer EndObject.
            var lib = serializer.Deserialize<Library>(jsonReader);
            libDict[libKey] = lib;
        }
        // Only this final update, made after the outer EndObject, passes the extra true argument.
        await progress[0].SetProgress((float)jsonStream.Position / jsonStream.Length, $"Loading fileset {HumanReadHelper.BytesToFileSize(jsonStream.Position)}/{HumanReadHelper.BytesToFileSize(jsonStream.Length)}...OK", true);
        return libDict;
    }

	/// <summary>
	/// Mirrors GetLibrariesAsync, but keys entries by tag path and reads them into MediaTag. It
	/// reports to progress[1], and only when a progress array is given.
	/// </summary>
	public async Task<Dictionary<string, MediaTag>?> GetMediaTagsAsync(ProgressBar[]? progress = null)
	{        
        var url = "metadata/tag-dict.json";

        // 取得 checksum 做為比對依據啟用快取
        var checkSumUrl = url + "/checksum";
        var checkSum = await this.GetStringAsync(checkSumUrl);
        url += "?etag=" + checkSum;

        var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.SetBrowserResponseStreamingEnabled(true);
        request.SetBrowserRequestCache(BrowserRequestCache.Default);

        var resp = await http.SendAsync(request);
        var jsonStream = await resp.Content.ReadAsStreamAsync();
        using var streamReader = new StreamReader(jsonStream);
        using var jsonReader = new JsonTextReader(streamReader);

        var serializer = new JsonSerializer();
        if (!jsonReader.Read())
        {
            throw new JsonException($"Deserialization failed at line {jsonReader.LineNumber} position {jsonReader.LinePosition}.");
        }
        if (jsonReader.TokenType != JsonToken.StartObject)
        {
            throw new JsonException($"Deserialization failed at line {jsonReader.LineNumber} position {jsonReader.LinePosition}.");
        }
        var tagDict = new Dictionary<string, MediaTag>();
        while (true)
        {
            // When an array is passed, it must have at least two elements.
            if (progress != null)
            {
                await progress[1].SetProgress((float)jsonStream.Position / jsonStream.Length, $"Loading tags {HumanReadHelper.BytesToFileSize(jsonStream.Position)}/{HumanReadHelper.BytesToFileSize(jsonStream.Length)}...");
            }
            if (!jsonReader.Read())
            {
                throw new JsonException($"Deserialization failed at line {jsonReader.LineNumber} position {jsonReader.LinePosition}.");
            }
            if (jsonReader.TokenType == JsonToken.EndObject)
            {
                break;
            }
            if (jsonReader.TokenType != JsonToken.PropertyName)
            {
                throw new JsonException($"Deserialization failed at line {jsonReader.LineNumber} position {jsonReader.LinePosition}.");
            }
            var tagPath = (string)jsonReader.Value;
            if (!jsonReader.Read())
            {
                throw new JsonException($"Deserialization failed at line {jsonReader.LineNumber} position {jsonReader.LinePosition}.");
            }
            if (jsonReader.TokenType != JsonToken.StartObject)
            {
                throw new JsonException($"Deserialization failed at line {jsonReader.LineNumber} position {jsonReader.LinePosition}.");
            }
            var tag = serializer.Deserialize<MediaTag>(jsonReader);
            tagDict[tagPath] = tag;
        }
        if (progress != null)
        {
            await progress[1].SetProgress((float)jsonStream.Position / jsonStream.Length, $"Loading tags {HumanReadHelper.BytesToFileSize(jsonStream.Position)}/{HumanReadHelper.BytesToFileSize(jsonStream.Length)}...OK", true);
        }

        return tagDict;
	}

	/// <summary>
	/// flag picks the admin action: false gives Reload, true gives ReloadFully, null gives
	/// ReloadModules.
	/// </summary>
	public async Task ReloadBackEnd(string password, bool? flag)
	{
		// request; the password is escaped so reserved characters such as "&" or "#" reach the server as typed
		var url = flag switch
		{
			false => $"admin/?action=Reload&pass={Uri.EscapeDataString(password)}",
            true => $"admin/?action=ReloadFully&pass={Uri.EscapeDataString(password)}",
            null => $"admin/?action=ReloadModules&pass={Uri.EscapeDataString(password)}",
		};
		// This request does not enable streaming, since the body is only drained.
		var request = new HttpRequestMessage(HttpMethod.Get, url);
		request.SetBrowserRequestCache(BrowserRequestCache.Default);

		// response
		var resp = await http.SendAsync(request);
		// The response body is read but not returned; a refused reload (such as a wrong password) throws.
		await resp.Content.ReadAsStringAsync();
		resp.EnsureSuccessStatusCode();
	}
}
