// Replacement for the outside asset NesScripts PathFind (not available here), written from its callers: a grid point.
namespace NesScripts.Controls.PathFind
{
    public struct Point
    {
        public int x;
        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
