/*
 * Declares two enums and a struct pairing a Position with a MyPoint.
 */
namespace ContactAngleMeter.Data
{
    public enum VideoFormState { CLOSING, CLOSING_WITH_DATA }

    public enum Position { None, Left, Right }

    public struct QueryResult
    {
        public Position pos;
        public MyPoint Pt;
    }
}
