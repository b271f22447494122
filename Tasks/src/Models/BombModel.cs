/*
 * Holds a bomb's tile position and its state counter, and derives the span of its cross-shaped
 * blast on each axis from a fixed radius of two tiles.
 */
namespace Tasks.Models
{
    public class BombModel
    {
        private const int Blast = 2;
        private int state;
        private int x;
        private int y;

        public int[] BlastX
        {
            get
            {
                // For a bomb at X = 5 this gives 3 and 7, both inclusive. The ends are not clamped
                // to any map, so a bomb at X = 1 gives -1. Each read builds a new array.
                return new[] { this.X - Blast, this.X + Blast };
            }
        }

        public int[] BlastY
        {
            get
            {
                return new[] { this.Y - Blast, this.Y + Blast };
            }
        }

        public int[] Position
        {
            get
            {
                return new[] { this.X, this.Y };
            }
        }

        public int State
        {
            get
            {
                return this.state;
            }

            set
            {
                this.state = value;
            }
        }

        public int X
        {
            get
            {
                return this.x;
            }

            set
            {
                this.x = value;
            }
        }

        public int Y
        {
            get
            {
                return this.y;
            }

            set
            {
                this.y = value;
            }
        }
    }
}
