/*
 * A front-end library with its discs and catalogs; each catalog has a playlist path plus byte and
 * duration totals.
 */
namespace GARRONOR.BlazorWasm.Models;


public class FeLibrary
{
    public string? Key { get; set; }

    public string? Name { get; set; }

    public FeDisc[]? Discs { get; set; }

    public FeLibraryCatalog[]? Catalogs { get; set; }
}

public class FeLibraryCatalog
{
    public string? Name { get; set; }

    public string? PlaylistPath { get; set; }

    public long TotalBytes { get; set; }

    public int TotalDuration { get; set; }
}
