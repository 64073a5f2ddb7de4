using GARRONOR.BlazorWasm.Models;
using Microsoft.AspNetCore.Components;
using System.ComponentModel.DataAnnotations;

namespace GARRONOR.BlazorWasm.UI.Components;

/// <summary>
/// The booklet images of a disc as a carousel.
/// </summary>
public partial class DiscDialogBkSlider
{
    [Parameter, Required]
    public FeBk[] Bks { get; set; } = Array.Empty<FeBk>();
}
