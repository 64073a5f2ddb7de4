/*
 * A playlist entry identified by a Guid, with an optional name.
 */
namespace GARRONOR.BlazorWasm.Models;

using System;

public class FePlaylist
{
    public Guid Id { get; set; }

    public string? Name { get; set; }
}
