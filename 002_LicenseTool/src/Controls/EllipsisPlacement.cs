/*
 * Lists four ellipsis placements: none, center, left and right.
 */
namespace LicenseTool.Controls
{
    public enum EllipsisPlacement {
        None,
        Center,
        Left,
        Right
    }
}
