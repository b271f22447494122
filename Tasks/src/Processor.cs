/*
 * Turns each JSON server message into a GameModel and answers movement questions about it.
 * UpdateGame stores the raw text and rebuilds Game. On a "status update" it also builds a new
 * Pathfinder from the map, bombs and players, which WalkTo and Escape then use. WalkTo takes the
 * first step of a Pathfinder route and turns it into a direction word. Escape picks a safe nearby
 * tile and walks toward it. Pathfinder is only assigned in UpdateGameModel, so a status update
 * must arrive before WalkTo or Escape are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tasks.Models;
using Newtonsoft.Json;


namespace Tasks
{
    public class Processor : Logger
    {
        public GameModel Game = new GameModel();
        public Pathfinder Pathfinder;
        public string Response;


        /// <summary>
        /// X is checked before Y, so a diagonal target moves horizontally first: start {2,5} to
        /// stop {3,1} gives "RIGHT". A larger Y counts as down.
        /// </summary>
        public string CordsToDirection(int[] start, int[] stop)
        {
            if (start[0] < stop[0]) return "RIGHT";
            else if (start[0] > stop[0]) return "LEFT";
            else if (start[1] < stop[1]) return "DOWN";
            else if (start[1] > stop[1]) return "UP";

            else if (start[0] == stop[0] && start[1] == stop[1]) return "Reached the goal!";
            else return "SAY Im lost!";
        }

        /// <summary>
        /// Manhattan distance, for example {1,2} to {4,0} gives 3+2=5.
        /// </summary>
        public int Distance(int[] start, int[] stop)
        {
            return Math.Abs(start[0] - stop[0]) + Math.Abs(start[1] - stop[1]);
        }

        public int DistanceToPlayer(int id)
        {
            PlayerModel player = Game.Players.FirstOrDefault(x => x.Id == id);
            // An unknown id yields 9999, so that player compares as far away.
            return player != null ? Distance(Game.Position, player.Position) : 9999;
        }

        /// <summary>
        /// Escapes bomb using Pathfinder
        /// if not posible will return failure command
        /// </summary>
        public string Escape(string failureCommand)
        {
            List<int> distances;
            // Candidates are empty tiles that no blast reaches and whose Distance is below 6.
            List<MapCordModel> result = Game.CurrentMap.FindAll(tile => tile.Type == "." && !tile.isBlastTile && tile.Distance < 6);

            if (result.Count != 0)
            {
                result = this.Pathfinder.CalculateScores(result, Game.Position);
                foreach (var tile in result)
                {
                    distances = Game.Players.Select(player => Pathfinder.Distance(tile.Position, player.Position)).ToList();
                    if (distances.Count != 0)
                        tile.PlayerDistance = distances.Min(); // Najkratsia vzdialenost hraca od policka
                    else
                        tile.PlayerDistance = 99;
                }

                // Keeps the tiles with the lowest Score. Among them it prefers the tile farthest
                // from its nearest player, and ties go to the first in list order.
                int lowest = result.Min(x => x.Score);
                List<MapCordModel> reachable = result.FindAll(x => x.Score == lowest);
                MapCordModel bestTile = reachable.FirstOrDefault(x => x.PlayerDistance == reachable.Max(y => y.PlayerDistance));

                // An empty step means no usable first move, so control falls through to
                // failureCommand.
                string step = bestTile != null ? this.WalkTo(bestTile.Position) : "";
                if (step != "")
                    return step;
            }

            return failureCommand;
        }

        /// <summary>
        /// Gets map X Y
        /// </summary>
        public string GetMapCords(int x, int y)
        {
            // Returns null when no map is loaded and "" for coordinates that match no tile.
            if (Game.CurrentMap == null) return null;
            MapCordModel cord = Game.CurrentMap.FirstOrDefault(tile => tile.X == x && tile.Y == y);
            return cord != null ? cord.Type : "";
        }
        public string GetMapCords(int[] cord)
        {
            return GetMapCords(cord[0], cord[1]);
        }
        public void UpdateGame(string response)
        {
            Response = response;
            UpdateGameModel();
            Log(LogType.INFO, "GameModel", "Updated");
        }

        public string WalkTo(int[] dest)
        {
            var route = this.Pathfinder.FindPath(new int[] { Game.X, Game.Y }, dest);
            if(route != null)
            {
                // The first route entry with a Previous link is taken as the next tile. The move
                // is refused if that tile is within blast range 4 or is not walkable.
                MapCordModel direction = route.FirstOrDefault(x => x.Previous != null);
                if (direction != null && !this.Pathfinder.BlastTile(direction.Position, 4) && this.Pathfinder.isWalkableTile(direction.Position))
                    return CordsToDirection(Game.Position, direction.Position);
            }

            return "";
        }

        private void UpdateGameModel()
        {
            try
            {
                // A null deserialization result becomes an empty GameModel. If deserialization
                // throws, Game keeps its previous value.
                Game = JsonConvert.DeserializeObject<GameModel>(Response) ?? new GameModel();
                // Other message types keep the previous Pathfinder.
                if (Game.Type == "status update")
                    this.Pathfinder = new Pathfinder(Game.CurrentMap, Game.Bombs, Game.Players);
                if (Game.Players.Count != 0)
                {
                    // Stores each player's Manhattan distance from our own position.
                    foreach (PlayerModel player in Game.Players)
                        player.Distance = Distance(Game.Position, player.Position);
                }
            }
            catch (Exception e)
            {
                Log(LogType.ERROR, e.Message, "");
            }

            if (Game.Type == "round end") Log(LogType.INFO, "ROUND", "END");
            else if (Game.Type != "status update") Log(LogType.ERROR, "Unknown status", Game.Type);
        }
    }
}
