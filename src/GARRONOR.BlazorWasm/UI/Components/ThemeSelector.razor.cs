/*
 * Lets the user pick one of a fixed list of Bootstrap theme names and stores the choice through
 * LocalStorageHelper under the key "CurrentTheme". CurrentTheme has no field behind it: every read
 * and write goes straight to storage. SetTheme writes the name and then re-renders, so the markup
 * reads the new value back from storage.
 */
using Microsoft.AspNetCore.Components;

using GARRONOR.BlazorWasm.UI.Components.Bases;


using System.Collections.Generic;

using GARRONOR.BlazorWasm.Helpers;

namespace GARRONOR.BlazorWasm.UI.Components
{
    /// <summary>
    /// Theme selector for Bootstrap v5+
    /// </summary>
    public partial class ThemeSelector : BralenoComponentBase
    {

        [Inject] LocalStorageHelper localStorage { get; set; }

        [Parameter]public string CssClass { get; set; }

        private static readonly IReadOnlyCollection<string> Themes = new string[]
        {
            "Cerulean",
            "Cosmo",
            "Cyborg",
            "Darkly",
            "Flatly",
            "Journal",
            "Litera",
            "Lumen",
            "Lux",
            "Materia",
            "Minty",
            "Morph",
            "Pulse",
            "Quartz",
            "Sandstone",
            "Simplex",
            "Sketchy",
            "Slate",
            "Solar",
            "Spacelab",
            "Superhero",
            "United",
            "Vapor",
            "Yeti",
            "Zephyr"
        };

        /// <summary>
        /// Set takes the value before the key. The stored name is not checked against Themes, so
        /// any string passed in is saved.
        /// </summary>
        private string CurrentTheme { get=>localStorage.Get<string>("CurrentTheme"); set=>localStorage.Set<string>(value,"CurrentTheme"); }

        private void SetTheme(string name)
        {
            CurrentTheme = name;
            StateHasChanged();
        }
    }
}
