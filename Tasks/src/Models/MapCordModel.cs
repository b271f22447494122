/*
 * Describes one map cell: its X/Y and its one-character Type from the map. Other classes fill in
 * its other values: GameModel sets Distance, isBlastTile and BlastTimer, and Pathfinder's search
 * sets Score and Previous, where Previous links a cell back to the cell it was reached from. Up,
 * Down, Left and Right each return a new coordinate array for a neighbouring cell, with Up being
 * Y-1. A neighbour may lie off the map, for example Left of X=0 has X=-1, and Pathfinder then
 * finds no tile there.
 */
using System;

namespace Tasks.Models
{
    public class MapCordModel
    {
        private int distance;
        /// <summary>
        /// Forms a chain back to the start: PathToCords follows Previous until it is null to
        /// rebuild a route, so the start cell of a search has none.
        /// </summary>
        private MapCordModel previous;
        /// <summary>
        /// In FindPath this is the Manhattan distance to the target, so 0 means the target was
        /// reached; CalculateScores overwrites it with the score of the route's last cell.
        /// </summary>
        private int score;
        private string type;
        private int playerDistance;
        private int x;
        private int y;
        private bool blastTile;
        /// <summary>
        /// GameModel stores 9999 here when no bomb sits on the cell.
        /// </summary>
        private int blastTimer;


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

        public int[] Down
        {
            get
            {
                return new[] { this.X, this.Y + 1 };
            }
        }

        public int[] Left
        {
            get
            {
                return new[] { this.X - 1, this.Y };
            }
        }

        public int[] Position
        {
            get
            {
                return new[] { this.X, this.Y };
            }
        }

        public MapCordModel Previous
        {
            get
            {
                return this.previous;
            }

            set
            {
                this.previous = value;
            }
        }

        public int[] Right
        {
            get
            {
                return new[] { this.X + 1, this.Y };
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

        public string Type
        {
            get
            {
                return this.type;
            }

            set
            {
                this.type = value;
            }
        }

        

        public int PlayerDistance
        {
            get
            {
                return this.playerDistance;
            }

            set
            {
                this.playerDistance = value;
            }
        }

        public int[] Up
        {
            get
            {
                return new[] { this.X, this.Y - 1 };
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

        public bool isBlastTile
        {
            get
            {
                return this.blastTile;
            }

            set
            {
                this.blastTile = value;
            }
        }

        public int BlastTimer
        {
            get
            {
                return this.blastTimer;
            }

            set
            {
                this.blastTimer = value;
            }
        }
    }
}
