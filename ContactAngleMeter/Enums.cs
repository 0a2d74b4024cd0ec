/*
 * Names the active drawing item (none, point or line) and the kinds of edit applied to drop and
 * line points.
 */
namespace ContactAngleMeter
{
    public enum CurrentDrawingItem
    {
        None,
        Point,
        Line
    }

    public enum ModifyingEvents
    {
        AddLinePoint,
        AddDropPoint,
        ReplaceDropPoint,
        RemoveDropPoint,
        RemoveLinePoint,
        MovingDropPoint,
        MovingLinePoint,
        ChangingLine,
        ResizeMove

    }

}
