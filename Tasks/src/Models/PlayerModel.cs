/*
 * Plain record of one player: an Id, a Score, a Distance and its X/Y cell, with Position giving
 * the cell as an [X, Y] array. Pathfinder reads only X and Y, and treats any cell with a player on
 * it as not walkable.
 */
namespace Tasks.Models
{
    public class PlayerModel
    {
        private int distance;
        private int id;
        private int score;
        private int x;
        private int y;

        public int Distance
        {
            get
            {
                return this.distance;
            }

            set
            {
                this.distance = value;
            }
        }

        public int Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// A new array on each get, so changing its elements does not move the player.
        /// </summary>
        public int[] Position
        {
            get
            {
                return new[] { this.X, this.Y };
            }
        }

        public int Score
        {
            get
            {
                return this.score;
            }

            set
            {
                this.score = value;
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
