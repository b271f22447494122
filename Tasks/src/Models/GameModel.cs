/*
 * Holds one snapshot of the game: the player's own X/Y, map size, type, bombs and players, plus a
 * tile list built by the Map setter. Setting Map parses each row string into MapCordModel tiles.
 * It then at once computes, for every tile other than "+", its distance from the player, whether a
 * bomb blast covers it, and the timer of any bomb on it. That step reads Bombs, Players and X/Y,
 * so those must be set before Map; a null Bombs or Players makes the Pathfinder constructor throw.
 * Up, Down, Left and Right are the cells next to the player, with Y growing downward.
 */
namespace Tasks.Models
{
    using System.Collections.Generic;
    using System.Linq;

    public class GameModel
    {
        private Pathfinder pathFinder;
        private List<BombModel> bombs;
        private List<MapCordModel> currentMap;
        private int heigth;
        private List<PlayerModel> players;
        private string type;
        private int width;
        private int x;
        private int y;

        public List<BombModel> Bombs
        {
            get
            {
                return this.bombs;
            }

            set
            {
                this.bombs = value;
            }
        }

        public List<MapCordModel> CurrentMap
        {
            get
            {
                return this.currentMap;
            }

            set
            {
                this.currentMap = value;
            }
        }

        /// <summary>
        /// A new array on each call; Y+1 is the next map row, because Map numbers rows from the
        /// top.
        /// </summary>
        public int[] Down
        {
            get
            {
                return new[] { this.X, this.Y + 1 };
            }
        }

        public int Heigth
        {
            get
            {
                return this.heigth;
            }

            set
            {
                this.heigth = value;
            }
        }

        public int[] Left
        {
            get
            {
                return new[] { this.X - 1, this.Y };
            }
        }

        // Other
        public string[] Map
        {
            set
            {
                // y counts rows and x counts columns, both from 0, so the character at row 2,
                // column 5 becomes a tile with X=5, Y=2.
                var y = 0;

                CurrentMap = new List<MapCordModel>();

                //convert array of strings to correct format for map and save to CurrentMap
                foreach (var line in value)
                {
                    // "_" is stored as ".", so both count as the tile type Pathfinder treats as
                    // walkable.
                    var nline = line.Replace("_", ".");

                    var x = 0;
                    foreach (var ch in nline)
                    {
                        // One tile per character; rows of different lengths give different tile
                        // counts, and Width and Heigth are not used here.
                        CurrentMap.Add(new MapCordModel { Type = ch.ToString(), X = x, Y = y });
                        x++;
                    }

                    y++;
                }

                // The computation runs again on every Map assignment and replaces the previous
                // Pathfinder.
                this.CalculateScoresAndDistances();
            }
        }

        public List<PlayerModel> Players
        {
            get
            {
                return this.players;
            }

            set
            {
                this.players = value;
            }
        }

        public int[] Position
        {
            get
            {
                return new[] { this.X, this.Y };
            }
        }

        public int[] Right
        {
            get
            {
                return new[] { this.X + 1, this.Y };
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

        public int[] Up
        {
            get
            {
                return new[] { this.X, this.Y - 1 };
            }
        }

        public int Width
        {
            get
            {
                return this.width;
            }

            set
            {
                this.width = value;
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

        /// <summary>
        /// Calculate the distance, blast state and blast timer of all tiles that are not "+"
        /// </summary>
        private void CalculateScoresAndDistances()
        {
            this.pathFinder = new Pathfinder(
                this.CurrentMap,
                this.Bombs,
                this.Players);

            BombModel bomb;
            // "+" tiles are skipped and keep their default values. Distance is Manhattan and
            // ignores walls: with the player at (1,1), tile (4,3) gets 5. isBlastTile counts only
            // bombs whose State is below 6.
            foreach (var tile in
                this.CurrentMap.FindAll(t => t.Type != "+"))
            {

                // Only a bomb standing on the tile itself sets the tile's BlastTimer.
                bomb = this.Bombs.FirstOrDefault(t => t.X == tile.X && t.Y == tile.Y);

                // Calculate distance from player to cord
                tile.Distance = this.pathFinder.Distance(
                    this.Position,
                    tile.Position);

                // Check whether the tile lies in the blast of a bomb
                tile.isBlastTile = this.pathFinder.BlastTile(
                    tile.Position,
                    6);


                // 9999 marks a tile with no bomb on it; otherwise the bomb's State is copied.
                tile.BlastTimer = (bomb != null) ? bomb.State : 9999;
            }
        }
    }
}
