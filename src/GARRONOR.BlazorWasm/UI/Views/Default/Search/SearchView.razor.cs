/*
 * Runs the search behind the page. The expression, track-set key and limit are read from and
 * written to LocalStorage through properties on every access, with defaults main and 20. SearchGo
 * scans DataSet.AllTracks against those filters, feeding the progress bar, and then publishes a
 * summary and disc-grouped results for rendering. The results sit in static fields, so they
 * outlive this component, and a fresh visit shows them again instead of searching.
 */
using GARRONOR.BlazorWasm.Models;
using GARRONOR.BlazorWasm.UI.Components;
using GARRONOR.BlazorWasm.Utility;
using GARRONOR.Shared.Helpers;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GARRONOR.BlazorWasm.UI.Views.Default.Search;

[Route("/Search")]
public partial class SearchView : ViewBase
{
    private Dictionary<string, string> AllTrackSet;
    private bool isSearching;
    private ProgressBar searchProgressBar;

    const string searchExpression_key = "searchExpression";
    string searchExpression
    {
        get => LocalStorage.Get<string>(searchExpression_key);
        set => LocalStorage.Set(value, searchExpression_key);
    }

    const string searchTrackSetKey_key = "searchTrackSetKey";
    string searchTrackSetKey
    {
        get => LocalStorage.Get<string>(searchTrackSetKey_key) ?? "main";
        set => LocalStorage.Set(value, searchTrackSetKey_key);
    }

    const string searchLimitCount_key = "searchLimitCount";
    int searchLimitCount
    {
        get => LocalStorage.Get<int?>(searchLimitCount_key) ?? 20;
        set => LocalStorage.Set(value, searchLimitCount_key);
    }

    static string resultText;
    static IGrouping<FeDisc, FeTrack>[] resultEntries;

    private async Task SearchGo()
    {
        isSearching = true;
        StateHasChanged();
        // Yielding lets the progress row render before the loop, and that render is what captures
        // searchProgressBar for the SetProgress calls.
        await Task.Delay(1);

        List<FeTrack> filteredList = new List<FeTrack>(searchLimitCount);
        int matchedCount = 0;
        bool flagPlus = false;

        List<Func<FeTrack, bool>> filters = new List<Func<FeTrack, bool>>
        {
            (p) => p.TrackSetKey == searchTrackSetKey
        };

        if (!string.IsNullOrEmpty(searchExpression))
        {
            filters.Add((p) => p.GetTitleOrFilename().Contains(searchExpression, StringComparison.OrdinalIgnoreCase));
        }

        for (int i = 0; i < DataSet.AllTracks.Length && isSearching; i++)
        {
            var item = DataSet.AllTracks[i];
            if (filters.All(p => p(item)))
            {
                matchedCount++;
                // Only the first limit matches are kept; after that, matches are just counted, and
                // scanning stops at twice the limit. With limit 20, the 40th match sets the plus
                // flag, giving "limit 20 of 40+".
                if (filteredList.Count < searchLimitCount) filteredList.Add(item);
                else if (matchedCount >= searchLimitCount * 2)
                {
                    flagPlus = true;
                    break;
                }
            }
            await searchProgressBar.SetProgress((float)i / DataSet.AllTracks.Length, $"Searching {i + 1}/{DataSet.AllTracks.Length} matched:{matchedCount}");
        }

        resultText = $"Result for {HumanReadHelper.NullOrEmptyEscape(searchExpression, "<NONE>")} on {DataSet.AllTracksSet.Where(p => p.Key == searchTrackSetKey).Select(p => p.Name).FirstOrDefault() ?? "?"} limit {searchLimitCount} of {matchedCount}{(flagPlus ? "+" : "")}";
        resultEntries = filteredList.GroupBy(p => p.Disc).ToArray();
        isSearching = false;
        StateHasChanged();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        if (firstRender)
        {
            // Grouping by Key keeps the first name per key, so duplicate keys can't make
            // ToDictionary throw.
            AllTrackSet = DataSet.AllTracksSet.GroupBy(p => p.Key).ToDictionary(p => p.Key, p => p.First().Name);
            if (resultEntries == null)
            {
                await SearchGo();
            }
            else
            {
                // Reuses the earlier static results, but still rerenders so the track-set buttons
                // built from AllTrackSet appear.
                StateHasChanged();
            }
        }
    }

    private void SearchChanged(ChangeEventArgs e)
    {
        searchExpression = e.Value.ToString().Trim();
    }
}
