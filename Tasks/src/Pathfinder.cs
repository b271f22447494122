/*
 * Answers questions about one map snapshot. Distance is Manhattan distance. BlastTile asks whether
 * the blast range of any bomb below a given State covers a cell. isWalkableTile accepts only "."
 * cells that have no player on them and no blast from a bomb with State below 4. FindPath runs a
 * greedy best-first search of at most ten expansions, each time taking the open cell closest to
 * the target. It hands the visited cells to PathToCords, which takes the one nearest the target
 * and follows Previous links back to the start. The lists passed in are held by reference, so
 * later changes to them are seen here.
 */
namespace Tasks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Tasks.Models;

    public class Pathfinder
    {
        public readonly List<BombModel> Bombs;
        public readonly List<MapCordModel> CurrentMap;
        public readonly List<PlayerModel> Players;

        public Pathfinder(
            List<MapCordModel> currentMap,
            List<BombModel> bombs,
            List<PlayerModel> players)
        {
            // Null lists are refused here, before any search runs.
            if (currentMap == null)
            {
                throw new ArgumentNullException("currentMap");
            }

            if (bombs == null)
            {
                throw new ArgumentNullException("bombs");
            }

            if (players == null)
            {
                throw new ArgumentNullException("players");
            }

            this.CurrentMap = currentMap;
            this.Bombs = bombs;
            this.Players = players;
        }

        /// <summary>
        /// A bomb counts only when its State is below state. It covers BlastX[0]..BlastX[1] on its
        /// own row and BlastY[0]..BlastY[1] on its own column. Example: a bomb at (5,3) with BlastX
        /// [3,7] and State 2 covers (4,3) for state 6, but not for state 2, since 2 &lt; 2 is
        /// false.
        /// </summary>
        public bool BlastTile(int x, int y, int state = 6)
        {
            if (this.Bombs == null)
            {
                return false;
            }

            foreach (var bomb in
                this.Bombs.FindAll(s => s.State < state))
            {
                // Because of the else-if, a cell on the bomb's row, including the bomb's own cell,
                // is tested only against BlastX.
                if (y == bomb.Y)
                {
                    if (bomb.BlastX[0] <= x && bomb.BlastX[1] >= x)
                    {
                        return true;
                    }
                }

                else if (x == bomb.X)
                {
                    if (bomb.BlastY[0] <= y && bomb.BlastY[1] >= y)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool BlastTile(int[] cord, int state = 6)
        {
            // cord[0] is X and cord[1] is Y.
            return this.BlastTile(cord[0], cord[1], state);
        }

        /// <summary>
        /// For each cell, runs FindPath from position and stores the Score of the route's last
        /// cell: the Manhattan distance still left where the search stopped, 0 if the cell was
        /// reached. The same list is changed in place and returned.
        /// </summary>
        public List<MapCordModel> CalculateScores(List<MapCordModel> cords, int[] position)
        {
            foreach (MapCordModel cord in cords)
            {
                cord.Score = this.FindPath(position, cord.Position).Last().Score;
            }

            return cords;
        }

        /// <summary>
        /// Distance between two tiles
        /// </summary>
        public int Distance(int[] start, int[] stop)
        {
            // Ignores walls: (1,1) to (4,3) gives 3 + 2 = 5.
            return Math.Abs(start[0] - stop[0]) + Math.Abs(start[1] - stop[1]);
        }

        /// <summary>
        ///     A pseudo Greedy Best First Search algorithm
        /// </summary>
        /// <param name="start">Starting Point</param>
        /// <param name="stop">End Point</param>
        /// <returns>List of tiles forming the path</returns>
        public List<MapCordModel> FindPath(int[] start, int[] stop)
        {
            // Safe exit incase of algorithm spiral
            int loop = 0;

            // Array of visited nodes
            List<MapCordModel> paths = new List<MapCordModel>();

            // Open nodes
            List<MapCordModel> open = new List<MapCordModel>() { new MapCordModel { X = start[0], Y = start[1], Score = this.Distance(start, stop) } };

            // Each round removes the open cell with the lowest score, taking the earliest added on
            // ties, and marks it as visited.
            while (open.Count != 0)
            {
                int min = open.Min(s => s.Score);
                MapCordModel current = open.FirstOrDefault(x => x.Score == min);

                open.Remove(current);
                paths.Add(current);

                // We have Found
                if (current == null) return this.PathToCords(paths);
                else if (current.Score == 0) return this.PathToCords(paths);

                // A neighbour joins open only if it is walkable and not yet visited; open itself
                // is not checked, so one cell can be queued more than once through different
                // parents.
                if (this.isWalkableTile(current.Up))
                {
                    if (paths.FirstOrDefault(c => (c.X == current.Up[0]) && (c.Y == current.Up[1])) == null)
                    {
                        open.Add(
                            new MapCordModel
                            {
                                X = current.Up[0],
                                Y = current.Up[1],
                                Score = this.Distance(current.Up, stop),
                                Previous = current
                            });
                    }
                }

                if (this.isWalkableTile(current.Down))
                {
                    if (paths.FirstOrDefault(c => (c.X == current.Down[0]) && (c.Y == current.Down[1])) == null)
                    {
                        open.Add(
                            new MapCordModel
                            {
                                X = current.Down[0],
                                Y = current.Down[1],
                                Score = this.Distance(current.Down, stop),
                                Previous = current
                            });
                    }
                }

                if (this.isWalkableTile(current.Left))
                {
                    if (paths.FirstOrDefault(c => (c.X == current.Left[0]) && (c.Y == current.Left[1])) == null)
                    {
                        open.Add(
                            new MapCordModel
                            {
                                X = current.Left[0],
                                Y = current.Left[1],
                                Score = this.Distance(current.Left, stop),
                                Previous = current
                            });
                    }
                }

                if (this.isWalkableTile(current.Right))
                {
                    if (paths.FirstOrDefault(c => (c.X == current.Right[0]) && (c.Y == current.Right[1])) == null)
                    {
                        open.Add(
                            new MapCordModel
                            {
                                X = current.Right[0],
                                Y = current.Right[1],
                                Score = this.Distance(current.Right, stop),
                                Previous = current
                            });
                    }
                }

                loop++;

                // The search stops after ten expansions. On a clear straight line, a target 9
                // steps away is the farthest it can reach; farther targets give a route that ends
                // at the visited cell closest to them.
                if (loop == 10)
                {
                    break;
                }
            }

            // Also reached when open runs empty, for example when the target is walled in.
            return this.PathToCords(paths);
        }

        /// <summary>
        /// Returns the matching tile's Type, "" when no tile has those coordinates, and null only
        /// when there is no map.
        /// </summary>
        public string GetMapCords(int x, int y)
        {
            if (this.CurrentMap == null)
            {
                return null;
            }

            var cord = this.CurrentMap.FirstOrDefault(
                tile => (tile.X == x) && (tile.Y == y));

            return cord != null ? cord.Type : "";
        }

        public string GetMapCords(int[] cord)
        {
            return this.GetMapCords(cord[0], cord[1]);
        }

        /// <summary>
        /// Off-map cells ("") and walls are rejected first. A "." cell in the blast of a bomb with
        /// State 3 is blocked, but one with State 5 is not, because only States below 4 count here.
        /// </summary>
        public bool isWalkableTile(int[] tile)
        {
            if (this.GetMapCords(tile) != ".")
            {
                return false;
            }

            else if (this.BlastTile(tile, 4))
            {
                return false;
            }

            else if (this.Players.FirstOrDefault(p => p.X == tile[0] && p.Y == tile[1]) != null)
            {
                return false;
            }

            return true;
        }

        private List<MapCordModel> PathToCords(IEnumerable<MapCordModel> paths)
        {
            if (paths == null)
            {
                return null;
            }

            // The visited cell with the lowest Score becomes the end, first one on ties, so a
            // search that failed still returns a route toward the target.
            int min = paths.Min(x => x.Score);
            MapCordModel end = paths.FirstOrDefault(x => x.Score == min);

            List<MapCordModel> route = new List<MapCordModel>() { end };

            while (end.Previous != null)
            {
                route.Add(end.Previous);
                end = end.Previous;
            }

            // The links run from end to start, so the list is reversed to put the start first and
            // the end last.
            route.Reverse();

            return route;
        }
    }
}
