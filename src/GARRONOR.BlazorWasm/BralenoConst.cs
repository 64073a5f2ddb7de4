/*
 * Holds one shared string constant naming the play page target.
 */
namespace GARRONOR.BlazorWasm;

static class BralenoConst
{
    public const string PlayPageTarget = "_braleno_play_target";
}
