/*
 * Receives a text and a read-only collection of keyword strings as component parameters, both
 * marked required.
 */
using Microsoft.AspNetCore.Components;
using System.ComponentModel.DataAnnotations;

namespace GARRONOR.BlazorWasm.UI.Components;

public partial class HighLightKeyword
{
    [Parameter, Required]
    public string Text { get; set; }

    [Parameter, Required]
    public IReadOnlyCollection<string> Keywords { get; set; }
}
