/*
 * Shows a progress bar whose re-renders are throttled to the Throttle interval in milliseconds.
 * SetProgress stores every value it gets, but re-renders only when enough time has passed or when
 * forced. After each render it waits briefly, which lets the page paint while the caller keeps
 * working.
 */
using System.ComponentModel.DataAnnotations;

using GARRONOR.BlazorWasm.UI.Components.Bases;

using GARRONOR.Shared.Helpers;

using Microsoft.AspNetCore.Components;
using GARRONOR.BlazorWasm.Utility;
using System.Transactions;
using System.ComponentModel;
using System.Net.Http.Json;

namespace GARRONOR.BlazorWasm.UI.Components
{
    public partial class ProgressBar : BralenoComponentBase
    {
        DateTime _point=DateTime.Now;
        private float Percent;
        private string Display;

        /// <summary>
        /// Refresh rate in millisecond
        /// </summary>
        [Parameter,Required]public int Throttle { get; set; }

#pragma warning disable BL0005 // Component parameter should not be set outside of its component.
        public async Task SetProgress(float ratio, string display, bool forceUpdate = false)
        {
            Percent = ratio * 100;
            Display = display;
            // With Throttle 200 and calls every 50 ms, each value is stored but only about every
            // fourth call renders. Skipped values appear at the next render.
            if (forceUpdate || (DateTime.Now - _point).TotalMilliseconds >= Throttle)
            {
                StateHasChanged();
                await Task.Delay(5);
                _point = DateTime.Now;
            }
        }

        public async Task ForceUpdate()
        {
            StateHasChanged();
            await Task.Delay(10);
        }
#pragma warning restore BL0005 // Component parameter should not be set outside of its component.
    }
}
