/*
 * Builds the search page's markup: a filter panel with a text input and Search button, radio
 * groups for track set and result count, a progress row with a stop button shown only while a
 * search runs, and a results panel with one table per disc. Typing only stores the expression; a
 * search runs from the button, from the input's search event, or from a radio change through the
 * two-way properties. Dialog and progress bar instances are captured by reference during rendering
 * and then used by click handlers and by SearchGo.
 */
using GARRONOR.BlazorWasm.Models;
using GARRONOR.BlazorWasm.UI.Components;
using GARRONOR.BlazorWasm.Utility;
using GARRONOR.Shared.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
#pragma warning disable CS0219,CS8602 

namespace GARRONOR.BlazorWasm.UI.Views.Default.Search;

public partial class SearchView
{
    /// <summary>
    /// Set by the reference capture on the DiscDialog during rendering; the disc header button
    /// calls Show on it, so it can be used only after a render has run.
    /// </summary>
    private DiscDialog dlgDisc;
    /// <summary>
    /// Captured the same way from PlaylistAddDialog and used by each track row's add button to open
    /// the dialog for that track.
    /// </summary>
    private PlaylistAddDialog dlgPlaylistAdd;

    /// <summary>
    /// Emits the page as a flat sequence of open and close calls. The integer passed to each call
    /// is a fixed position id that the renderer uses to match old and new output when diffing, so
    /// the same ids repeat on every loop iteration, and each call must keep its own id when markup
    /// is moved or added.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<DiscDialog>(0);
        __builder.AddAttribute(1, "Disc", "CurrentDisc");
        __builder.AddComponentReferenceCapture(2, __value => {dlgDisc = (DiscDialog)__value;});
        __builder.CloseComponent();
        __builder.AddMarkupContent(3, "\r\n");
        __builder.OpenComponent<PlaylistAddDialog>(4);
        __builder.AddComponentReferenceCapture(5, __value => {dlgPlaylistAdd = (PlaylistAddDialog)__value;});
        __builder.CloseComponent();
        __builder.AddMarkupContent(6, "\r\n\r\n");
        __builder.OpenElement(7, "div");
        __builder.AddAttribute(8, "class", "row");
        __builder.OpenElement(9, "div");
        __builder.AddAttribute(10, "class", "col-12");
        __builder.OpenElement(11, "fieldset");
        __builder.AddAttribute(12, "class", "border rounded-3 p-2");
        __builder.AddMarkupContent(13, "<legend class=\"float-none w-auto px-2 d-flex flex-row align-items-center\"><span>Filter</span></legend>\r\n            ");
        __builder.OpenElement(14, "div");
        __builder.AddAttribute(15, "class", "input-group");
        __builder.OpenElement(16, "div");
        __builder.AddAttribute(17, "class", "form-floating");
        // The expression input shows the stored searchExpression; edits reach it only through the
        // oninput handler below, which trims and stores each keystroke without searching.
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputText>(18);
        __builder.AddAttribute(19, "type", "search");
        __builder.AddAttribute(20, "class", "form-control");
        __builder.AddAttribute(21, "placeholder", "Search expression");
        __builder.AddAttribute(22, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(searchExpression));
        __builder.AddAttribute(23, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<System.String>>>(() => searchExpression));
        __builder.AddAttribute(24, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, SearchChanged));
        // A search also starts from the input's search event, which type=search inputs raise on
        // Enter or when cleared, in browsers that support that event.
        __builder.AddAttribute(25, "onsearch", new Func<Task>(SearchGo));
        __builder.CloseComponent();
        __builder.AddMarkupContent(26, "\r\n                    ");
        __builder.AddMarkupContent(27, "<label>Search expression</label>");
        __builder.CloseElement();
        __builder.AddMarkupContent(28, "\r\n                ");
        __builder.OpenElement(29, "button");
        // The click args are ignored, and SearchGo runs with whatever filters are stored at that
        // moment.
        __builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SearchGo()));
        __builder.AddAttribute(31, "class", "btn btn-outline-primary");
        __builder.AddAttribute(32, "type", "button");
        __builder.AddContent(33, "Search");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(34, "\r\n            ");
        __builder.OpenElement(35, "div");
        __builder.AddAttribute(36, "class", "row mt-3");
        __builder.AddMarkupContent(37, "<label for=\"staticEmail\" class=\"col-sm-2 col-form-label\">Track set</label>\r\n                ");
        __builder.OpenElement(38, "div");
        __builder.AddAttribute(39, "class", "col-sm-10");
        // The track-set group reads and writes TrackSetKeyProperty, so picking a different set
        // stores the key and reruns the search, while picking the current one does nothing.
        __builder.OpenComponent<InputRadioGroup<string>>(40);
        __builder.AddAttribute(41, "Value", TrackSetKeyProperty);
        __builder.AddAttribute(42, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => TrackSetKeyProperty = __value, TrackSetKeyProperty)));
        __builder.AddAttribute(43, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => TrackSetKeyProperty));
        __builder.AddAttribute(44, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenElement(45, "div");
            __builder2.AddAttribute(46, "class", "btn-group");
            __builder2.AddAttribute(47, "role", "group");
            __builder2.AddAttribute(48, "aria-label", "Basic radio toggle button group");
            // One toggle button per track set from AllTrackSet. The running index gives ids like
            // stk-0 and stk-1, so each label's for attribute points at its own hidden btn-check
            // radio, and clicking the label selects that set's key.
            foreach (var ((key, name), i) in AllTrackSet.KeepNoEmpty().WithIndex())
            {
                __builder2.OpenComponent<InputRadio<string>>(49);
                __builder2.AddAttribute(50, "class", "btn-check");
                __builder2.AddAttribute(51, "id", "stk-" + i.ToString());
                __builder2.AddAttribute(52, "Value", key);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(53, "\r\n                                ");
                __builder2.OpenElement(54, "label");
                __builder2.AddAttribute(55, "class", "btn btn-outline-primary");
                __builder2.AddAttribute(56, "for", "stk-" + i.ToString());
                __builder2.AddContent(57, name);
                __builder2.CloseElement();
            }
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(58, "\r\n            ");
        __builder.OpenElement(59, "div");
        __builder.AddAttribute(60, "class", "row mt-3");
        __builder.AddMarkupContent(61, "<label for=\"staticEmail\" class=\"col-sm-2 col-form-label\">Result count</label>\r\n                ");
        __builder.OpenElement(62, "div");
        __builder.AddAttribute(63, "class", "col-sm-10");
        // Same pattern for the limit: a change goes through ResultCountProperty, which stores it
        // and reruns the search.
        __builder.OpenComponent<InputRadioGroup<int>>(64);
        __builder.AddAttribute(65, "Value", ResultCountProperty);
        __builder.AddAttribute(66, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Int32>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ResultCountProperty = __value, ResultCountProperty)));
        __builder.AddAttribute(67, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Int32>>)(() => ResultCountProperty));
        __builder.AddAttribute(68, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenElement(69, "div");
            __builder2.AddAttribute(70, "class", "btn-group");
            __builder2.AddAttribute(71, "role", "group");
            __builder2.AddAttribute(72, "aria-label", "Basic radio toggle button group");
            // Only these four limits are offered, and the stored default of 20 matches the first.
            // If the stored limit held some other value, no button in the group would show as
            // selected.
            foreach (var n in new[] { 20, 50, 100, 200 })
            {
                __builder2.OpenComponent<InputRadio<int>>(73);
                __builder2.AddAttribute(74, "class", "btn-check");
                // Ids embed the number itself, for example limit-count-50, so each radio and its
                // label pair up without an index.
                __builder2.AddAttribute(75, "id", $"limit-count-{n}");
                __builder2.AddAttribute(76, "Value", n);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(77, "\r\n                                ");
                __builder2.OpenElement(78, "label");
                __builder2.AddAttribute(79, "class", "btn btn-outline-primary");
                __builder2.AddAttribute(80, "for", $"limit-count-{n}");
                __builder2.AddContent(81, n);
                __builder2.CloseElement();
            }
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        // The progress row exists only while isSearching is true. Its ProgressBar is captured into
        // searchProgressBar, which SearchGo reports to on every scanned track, so that reference
        // is set only once this branch has rendered.
        if (isSearching)
        {
            __builder.OpenElement(82, "div");
            __builder.AddAttribute(83, "class", "row mt-4");
            __builder.OpenElement(84, "div");
            __builder.AddAttribute(85, "class", "col-12");
            __builder.OpenElement(86, "div");
            __builder.AddAttribute(87, "class", "btn-group w-100");
            __builder.OpenComponent<ProgressBar>(88);
            __builder.AddAttribute(89, "Throttle", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(333));
            __builder.AddAttribute(90, "class", "btn border w-75");
            __builder.AddComponentReferenceCapture(91, __value => {searchProgressBar = (ProgressBar)__value;});
            __builder.CloseComponent();
            __builder.AddMarkupContent(92, "\r\n                ");
            __builder.OpenElement(93, "button");
            __builder.AddAttribute(94, "class", "btn border btn-danger");
            // Stopping only clears isSearching; SearchGo's loop checks that flag before each
            // track, ends early, and still publishes the partial results gathered so far.
            __builder.AddAttribute(95, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { isSearching = false; }));
            __builder.AddContent(96, "Stop search");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        __builder.OpenElement(97, "div");
        __builder.AddAttribute(98, "class", "row mt-3");
        __builder.OpenElement(99, "div");
        __builder.AddAttribute(100, "class", "col-12");
        __builder.OpenElement(101, "fieldset");
        __builder.AddAttribute(102, "class", "border rounded-3 p-2");
        __builder.AddMarkupContent(103, "<legend class=\"float-none w-auto px-2 d-flex flex-row align-items-center\"><span>Result</span></legend>\r\n\r\n            ");
        __builder.OpenElement(104, "div");
        __builder.AddAttribute(105, "class", "mb-3 text-center");
        // Summary line written by SearchGo: the expression, the track-set name, the limit and the
        // matched count, with a trailing plus when scanning stopped at twice the limit.
        __builder.AddContent(106, resultText);
        __builder.CloseElement();
        // The lifted comparison is false when resultEntries is null, so no tables render before
        // the first search or when nothing matched.
        if (resultEntries?.Length > 0)
        {
            // Each group is one disc, held in its Key, together with the matched tracks on it, in
            // the order the discs first appeared among the matches. Every disc gets its own table
            // with a header row and one row per track.
            foreach (var entry in resultEntries)
            {
                // Held in a local so the dialog button's handler opens this iteration's disc.
                var disc = entry.Key;
                __builder.OpenElement(107, "div");
                __builder.AddAttribute(108, "class", "table-responsive");
                __builder.OpenElement(109, "table");
                __builder.AddAttribute(110, "class", "table w-100");
                __builder.OpenElement(111, "tbody");
                __builder.OpenElement(112, "tr");
                __builder.AddAttribute(113, "class", "table-primary");
                __builder.OpenElement(114, "td");
                __builder.OpenElement(115, "img");
                __builder.AddAttribute(116, "src", disc.CoverPath);
                __builder.AddAttribute(117, "style", "height:50px");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(118, "\r\n                                    ");
                __builder.OpenElement(119, "td");
                __builder.AddAttribute(120, "colspan", "2");
                __builder.AddAttribute(121, "class", "w-100");
                __builder.OpenElement(122, "div");
                __builder.AddAttribute(123, "class", "text-nowrap");
                __builder.AddContent(124, entry.Key.Name);
                __builder.CloseElement();
                __builder.AddMarkupContent(125, "\r\n                                        ");
                __builder.OpenElement(126, "div");
                __builder.AddAttribute(127, "class", "text-nowrap text-muted");
                __builder.AddContent(128, entry.Key.Lib.Name);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(129, "\r\n                                    ");
                __builder.OpenElement(130, "td");
                __builder.AddAttribute(131, "colspan", "2");
                __builder.AddAttribute(132, "class", "text-end");
                __builder.OpenElement(133, "button");
                __builder.AddAttribute(134, "class", "btn btn-primary");
                // Opens the captured disc dialog for this header's disc.
                __builder.AddAttribute(135, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => dlgDisc.Show(disc)));
                __builder.AddMarkupContent(136, "<i class=\"bi bi-window-stack\"></i>");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                // Tracks inside a disc are listed by Name, not in the order they were matched.
                foreach (var tr in entry.OrderBy(p => p.Name))
                {
                    __builder.OpenElement(137, "tr");
                    __builder.AddAttribute(138, "class", "mouse-hilight");
                    __builder.OpenElement(139, "td");
                    __builder.AddAttribute(140, "class", "align-middle");
                    __builder.OpenComponent<FileIcon>(141);
                    __builder.AddAttribute(142, "Track", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<GARRONOR.BlazorWasm.Models.FeTrack>(tr));
                    __builder.AddAttribute(143, "ShowParam", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(144, "\r\n                                        ");
                    __builder.OpenElement(145, "td");
                    __builder.AddAttribute(146, "class", "w-100 text-nowrap");
                    __builder.OpenElement(147, "div");
                    __builder.OpenElement(148, "a");
                    // The title links straight to the track's Path and opens in the target named
                    // by PlayPageTarget.
                    __builder.AddAttribute(149, "href", tr.Path);
                    __builder.AddAttribute(150, "target", BralenoConst.PlayPageTarget);
                    __builder.OpenComponent<HighLightKeyword>(151);
                    // The highlighted text is the same title-or-filename value the search filter
                    // tests, and the whole expression is passed as one keyword, so the highlight
                    // marks what made the row a hit.
                    __builder.AddAttribute(152, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(tr.GetTitleOrFilename()));
                    __builder.AddAttribute(153, "Keywords", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IReadOnlyCollection<System.String>>(new[] { searchExpression }));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(154, "\r\n                                            ");
                    __builder.OpenElement(155, "div");
                    __builder.AddAttribute(156, "class", "text-nowrap text-muted");
                    // Tag may be null; the null-conditional then passes null, leaving the artist
                    // line empty, and the duration and size below get null the same way.
                    __builder.AddContent(157, tr.Tag?.Artist);
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(158, "\r\n                                        ");
                    __builder.OpenElement(159, "td");
                    __builder.OpenElement(160, "div");
                    __builder.AddAttribute(161, "class", "text-nowrap");
                    __builder.AddContent(162, HumanReadHelper.SecondToDur(tr.Tag?.Duration));
                    __builder.CloseElement();
                    __builder.AddMarkupContent(163, "\r\n                                            ");
                    __builder.OpenElement(164, "div");
                    __builder.AddAttribute(165, "class", "text-nowrap text-muted");
                    __builder.AddContent(166, HumanReadHelper.BytesToFileSize(tr.Tag?.Length));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(167, "\r\n                                        ");
                    __builder.OpenElement(168, "td");
                    __builder.AddAttribute(169, "class", "text-center align-middle");
                    __builder.OpenElement(170, "button");
                    __builder.AddAttribute(171, "type", "button");
                    __builder.AddAttribute(172, "class", "btn btn-link");
                    __builder.AddAttribute(173, "style", "padding:0.1rem");
                    // Each row's add button opens the playlist dialog for that track.
                    __builder.AddAttribute(174, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => dlgPlaylistAdd.Show(tr)));
                    __builder.AddMarkupContent(175, "<i class=\"bi bi-folder-plus\"></i>");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
