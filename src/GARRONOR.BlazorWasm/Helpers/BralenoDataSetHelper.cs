/*
 * Builds the front-end model tree of libraries, discs, track sets and tracks from library and
 * media tag data fetched through ApiClient, then stores flat arrays of every level in the shared
 * BralenoDataSetSingleton. InitFeModulesAsync fetches both sources in parallel and walks libraries
 * in key order and discs in descending key order, building every URL from the API base address
 * with each key URL-escaped. Each object links back to its parents. Per-set and per-library byte
 * and duration totals are summed from track tags, which MappingTag copies from the server model.
 * Parsing progress is reported on the third progress bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARRONOR.BlazorWasm.Models;
using GARRONOR.BlazorWasm.UI.Components;
using GARRONOR.BlazorWasm.Utility;
using GARRONOR.Shared.Helpers;
using GARRONOR.Shared.MediaModels;

namespace GARRONOR.BlazorWasm.Helpers;

public class BralenoDataSetHelper
{
	private readonly ApiClient api;
	private readonly BralenoDataSetSingleton dataSet;

	public BralenoDataSetHelper(ApiClient api, BralenoDataSetSingleton dataset)
	{
		this.api = api;
		this.dataSet = dataset;
	}

	/// <summary>
	/// The progress array must have at least three entries: the whole array is passed to both API
	/// calls, and index 2 tracks the parsing loop below.
	/// </summary>
	public async Task InitFeModulesAsync(ProgressBar[] progress)
	{
		var mediaTagsT = api.GetMediaTagsAsync(progress);
		var librariesT = api.GetLibrariesAsync(progress);
		// Both requests run concurrently, so reading Result afterwards returns without blocking.
		await Task.WhenAll(librariesT, mediaTagsT);

		var libraries = librariesT.Result;
		var mediaTags = mediaTagsT.Result;

		string apiBase = api.BaseAddress.ToString();
		var lstAllTrack = new List<FeTrack>();
		var lstAllTrackSet = new List<FeTrackSet>();
		var lstAllDisc = new List<FeDisc>();
		var lstAllLibrary = new List<FeLibrary>();

		int currentDisc = 0;
		// Total disc count across all libraries, used as the progress denominator.
		int numberOfDisc = libraries.Sum(p => p.Value.Discs.Count);
		foreach (var lib in libraries.OrderBy(p => p.Key))
		{
			var feLib = new FeLibrary() { Key = lib.Key, Name = lib.Value.Name };
			lstAllLibrary.Add(feLib);

			List<FeDisc> lstDiscOfLib = new();
			foreach (var disc in lib.Value.Discs.OrderByDescending(p => p.Key))
			{
				// The post-increment runs before the message is built, so the fraction uses the
				// old count and the text uses the new one; with 3 discs, the first disc reports
				// 0.0 and "1/3".
				await progress[2].SetProgress(currentDisc++ / (float)numberOfDisc, $"Parsing model {currentDisc}/{numberOfDisc}...", false);

				// Cover URL pattern is {apiBase}cover/{lib}/{disc}/cover.jpg.
				var feDisc = new FeDisc()
				{
					LibKey = lib.Key,
					Lib = feLib,
					Key = disc.Key,
					Name = disc.Value.Name,
					CoverPath = $"{apiBase}cover/{WebHelper.UrlEscape(lib.Key)}/{WebHelper.UrlEscape(disc.Key)}/cover.jpg"
				};
				lstAllDisc.Add(feDisc);
				lstDiscOfLib.Add(feDisc);

				// When Bks is null or empty, feDisc.Bks is left at its default.
				if (disc.Value.Bks?.Any() == true)
				{
					List<FeBk> bks = new();
					foreach (var bk in disc.Value.Bks.OrderBy(p => p.Key))
					{
						bks.Add(new FeBk
						{
							Key = bk.Key,
							Name = bk.Value,
							Path = $"{apiBase}bk/{WebHelper.UrlEscape(lib.Key)}/{WebHelper.UrlEscape(disc.Key)}/{WebHelper.UrlEscape(bk.Key)}"
						});
					}
					feDisc.Bks = bks.ToArray();
				}

				List<FeTrackSet> lstTrackSetOfDisc = new();
				// Every disc gets a "main" track set first, even when MainTracks is empty, so it
				// always leads TrackSets.
				var feTsMain = new FeTrackSet()
				{
					LibKey = lib.Key,
					Lib = feLib,
					DiscKey = disc.Key,
					Disc = feDisc,
					Key = "main",
					Name = "Main",
					M3U8Path = $"{apiBase}list/{WebHelper.UrlEscape(lib.Key)}/{WebHelper.UrlEscape(disc.Key)}/playlist.m3u8"
				};
				lstAllTrackSet.Add(feTsMain);
				lstTrackSetOfDisc.Add(feTsMain);

				List<FeTrack> lstTracksOfTsMain = new();
				foreach (var track in disc.Value.MainTracks.OrderBy(p => p.Key))
				{
					// The tag lookup key uses the raw, unescaped keys. When no tag is found, Tag
					// is null and the track counts as zero in every total.
					MediaTag? mediaTag = mediaTags.GetEx($"/media/{lib.Key}/{disc.Key}/{track.Key}");
					var fet = new FeTrack
					{
						LibKey = lib.Key,
						Lib = feLib,
						DiscKey = disc.Key,
						Disc = feDisc,
						TrackSetKey = "main",
						TrackSet = feTsMain,
						Key = track.Key,
						Name = track.Value,
						Path = $"{apiBase}media/{WebHelper.UrlEscape(lib.Key)}/{WebHelper.UrlEscape(disc.Key)}/{WebHelper.UrlEscape(track.Key)}",
						Tag = MappingTag(mediaTag),
					};
					lstAllTrack.Add(fet);

					// Yields to the browser every 250 tracks so the page can update during a long
					// build.
					if (lstAllTrack.Count % 250 == 0) await Task.Delay(1);

					lstTracksOfTsMain.Add(fet);
				}
				feTsMain.Tracks = lstTracksOfTsMain.ToArray();
				// Missing tags contribute 0; for example, tracks of 120 s, no tag and 80 s give a
				// TotalDuration of 200.
				feTsMain.TotalBytes = feTsMain.Tracks.Sum(p => p.Tag?.Length ?? 0);
				feTsMain.TotalDuration = feTsMain.Tracks.Sum(p => p.Tag?.Duration ?? 0);

				foreach (var tSubSet in disc.Value.SubTracks.OrderBy(p => p.Key))
				{
					// The feTsMain variable is reused for each sub set, so tracks built below link
					// to this sub set rather than to main.
					feTsMain = new FeTrackSet()
					{
						LibKey = lib.Key,
						Lib = feLib,
						DiscKey = disc.Key,
						Disc = feDisc,
						Key = tSubSet.Key,
						Name = tSubSet.Value.Name,
						M3U8Path = $"{apiBase}list/{WebHelper.UrlEscape(lib.Key)}/{WebHelper.UrlEscape(disc.Key)}/{WebHelper.UrlEscape(tSubSet.Key)}/playlist.m3u8"
					};
					lstAllTrackSet.Add(feTsMain);

					if (lstAllTrack.Count % 250 == 0) await Task.Delay(1);

					lstTrackSetOfDisc.Add(feTsMain);

					var lstTracksOfTSub = new List<FeTrack>();
					foreach (var track in tSubSet.Value.Tracks.OrderBy(p => p.Key))
					{
						MediaTag? mediaTag = mediaTags.GetEx($"/media/{lib.Key}/{disc.Key}/{tSubSet.Key}/{track.Key}");
						var fet = new FeTrack()
						{
							LibKey = lib.Key,
							Lib = feLib,
							DiscKey = disc.Key,
							Disc = feDisc,
							TrackSetKey = tSubSet.Key,
							TrackSet = feTsMain,
							Key = track.Key,
							Name = track.Value,
							Path = $"{apiBase}media/{WebHelper.UrlEscape(lib.Key)}/{WebHelper.UrlEscape(disc.Key)}/{WebHelper.UrlEscape(tSubSet.Key)}/{WebHelper.UrlEscape(track.Key)}",
							Tag = MappingTag(mediaTag),
						};
						lstAllTrack.Add(fet);
						lstTracksOfTSub.Add(fet);
					}

					feTsMain.Tracks = lstTracksOfTSub.ToArray();
					feTsMain.TotalBytes = feTsMain.Tracks.Sum(p => p.Tag?.Length ?? 0);
					feTsMain.TotalDuration = feTsMain.Tracks.Sum(p => p.Tag?.Duration ?? 0);
				}
				// Main comes first, then the sub sets in key order.
				feDisc.TrackSets = lstTrackSetOfDisc.ToArray();
			}
			feLib.Discs = lstDiscOfLib.ToArray();

			List<FeLibraryCatalog> lstCatalog = new();
			// These are the distinct track set keys across the library's discs, in first-seen
			// order, so "main" comes first when the library has any disc.
			var catkeys = feLib.Discs.SelectMany(p => p.TrackSets.Select(p => p.Key)).Distinct().ToArray();
			for (int i = 0; i < catkeys.Length; i++)
			{
				string tsKey = catkeys[i];
				// "main" uses the library playlist path with no set segment. Totals add up sets
				// with this key across all discs; for example, two discs whose main sets last 100
				// s and 200 s give MAIN a duration of 300.
				var c = new FeLibraryCatalog()
				{
					Name = tsKey.ToUpper(),
					PlaylistPath = tsKey == "main"
						? apiBase + "lib_list/" + WebHelper.UrlEscape(lib.Key) + "/playlist.m3u8"
						: $"{apiBase}lib_list/{WebHelper.UrlEscape(lib.Key)}/{WebHelper.UrlEscape(tsKey)}/playlist.m3u8",
					TotalBytes = feLib.Discs.Sum(p => p.TrackSets.Where(c => c.Key == tsKey).Sum(q => q.Tracks.Sum(r => r.Tag?.Length ?? 0))),
					TotalDuration = feLib.Discs.Sum(p => p.TrackSets.Where(c => c.Key == tsKey).Sum(q => q.Tracks.Sum(r => r.Tag?.Duration ?? 0))),
				};
				lstCatalog.Add(c);
			}
			feLib.Catalogs = lstCatalog.ToArray();
		}
		// The final report passes true, marking the bar complete.
		await progress[2].SetProgress(currentDisc / (float)numberOfDisc, $"Parsing model {currentDisc}/{numberOfDisc}...OK", true);

		// The singleton is written only after the whole build has finished, so a failure part-way
		// leaves its previous arrays in place.
		dataSet.AllTracks = lstAllTrack.ToArray();
		dataSet.AllTracksSet = lstAllTrackSet.ToArray();
		dataSet.AllDisc = lstAllDisc.ToArray();
		dataSet.AllLibrary = lstAllLibrary.ToArray();
	}

	/// <summary>
	/// Returns null for a null tag; otherwise copies the fields one to one into a new FeMediaTag.
	/// </summary>
	private static FeMediaTag? MappingTag(MediaTag? mediaTag)
	{
		if (mediaTag is null) return null;
		var result = new FeMediaTag()
		{
			Album = mediaTag.Album,
			DiscNum = mediaTag.DiscNum,
			TrackNum = mediaTag.TrackNum,
			Title = mediaTag.Title,
			Artist = mediaTag.Artist,
			Duration = mediaTag.Duration,
			Length = mediaTag.Length,
			Bit = mediaTag.Bit,
			Freq = mediaTag.Freq,
			BitRate = mediaTag.BitRate,
		};
		return result;
	}
}
