/*
 * Holds mutable counters: whether loading runs, the total track count, and the tags loaded so far.
 */
namespace GARRONOR.Shared.MetadataModels;

public class LoadingProgress
{
    public bool IsLoading { get; set; }
    public int TotalTrackCount { get; set; }
    public int LoadedTags { get; set; }
}
