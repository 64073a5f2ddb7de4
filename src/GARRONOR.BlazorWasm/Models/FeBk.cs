/*
 * A front-end model with a key, a name and a path.
 */
namespace GARRONOR.BlazorWasm.Models;


public class FeBk
{
    public string? Key { get; set; }

    public string? Name { get; set; }

    public string? Path { get; set; }
}
