/*
 * Takes a required FeTrack and an optional ShowParam flag as component parameters; ShowParam
 * defaults to false.
 */
using GARRONOR.BlazorWasm.Models;
using Microsoft.AspNetCore.Components;
using System.ComponentModel.DataAnnotations;

namespace GARRONOR.BlazorWasm.UI.Components;

public partial class FileIcon
{
    [Parameter, Required]
    public FeTrack Track { get; set; }

    [Parameter]
    public bool ShowParam { get; set; }
}
