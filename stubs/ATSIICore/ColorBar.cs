// Stand-in for the program's colour bar library: the patch types.
namespace ColorBar
{
    /// <summary>
    /// The kind of patch that a target colour is measured on.
    /// </summary>
    public enum EPatchType
    {
        SPOT,
        SPOT_TINT_C,
        SPOT_TINT_M,
        SPOT_TINT_Y,
        SPOT_TINT_K,
        SPOT_TINT_UV
    }
}
