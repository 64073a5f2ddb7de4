/*
 * Two-way bindable wrappers over the stored track-set key and result limit: each setter ignores an
 * unchanged value, and otherwise stores it and at once starts a new search.
 */
using GARRONOR.BlazorWasm.Utility;

namespace GARRONOR.BlazorWasm.UI.Views.Default.Search;

public partial class SearchView
{
    public string TrackSetKeyProperty
    {
        get => searchTrackSetKey;
        set
        {
            if (searchTrackSetKey == value) return;
            searchTrackSetKey = value; SearchGo();
        }
    }

    public int ResultCountProperty
    {
        get => searchLimitCount;
        set
        {
            if (searchLimitCount == value) return;
            searchLimitCount = value; SearchGo();
        }
    }
}
