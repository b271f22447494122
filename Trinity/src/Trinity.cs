/*
 * Picks one action for each "status update" message in a fixed priority order: break a detected
 * loop, escape danger, bomb or chase the nearest player, keep walking to a chosen random tile,
 * mine the best-scored rock, or widen the rock search. State carries across updates: the bomb
 * cooldown, a mining radius that grows while idle, and a random target tile that stays set until
 * it is reached or unreachable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tasks;
using Tasks.Models;

namespace Trinity
{
    public class Trinity : Bot
    {
        private const int attackRadius = 5;
        private const int bombTicks = 5;
        private const int dropBombRadius = 2;
        private int miningRadius = 1;
        private const int maxMiningRadius = 20;
        /// <summary>
        /// Random target as an x,y pair; null means none, and while set it outranks mining.
        /// </summary>
        private static int[] cord;
        private int myBomb;

        public Trinity() : base("Trinity") { }

        protected override void DoPlay(Processor processor)
        {
            // Counts down on every message, not only status updates, so after setting 5 the next
            // bomb is allowed on the fifth message.
            if (myBomb > 0)
                myBomb--;
            if (processor.Game.Type == "status update")
            {
                var nearestPlayer = GetNearestPlayer(processor);

                // Determin what to do
                if (Communicator.Looping) // Is looping? I must escape this loop!
                {
                    cord = GetRandomTile(processor.Game.CurrentMap);
                    Log(Logger.LogType.INFO, "Looping. Setting random tile", cord[0] + "," + cord[1]);

                    Communicator.SendCommand(processor.WalkTo(cord));
                }

                // Am I in danger?
                else if (InDanger(processor))
                    Communicator.SendCommand(processor.Escape("SAY That's a nice trick!"));

                // Do I see a player? Na raak dan!
                else if (PlayerInAttackRange(nearestPlayer))
                {
                    // Drop the Bomb Lenny!
                    if (nearestPlayer.Distance <= dropBombRadius && myBomb == 0)
                    {
                        Communicator.SendCommand("BOMB");
                        myBomb = bombTicks;
                    }
                    else
                        Communicator.SendCommand(processor.WalkTo(nearestPlayer.Position));
                }

                // Do someone with a cause! Walk to random tile
                else if (cord != null)
                {
                    if (cord[0] != processor.Game.Position[0] || cord[1] != processor.Game.Position[1])
                    {
                        Log(Logger.LogType.INFO, "Walking to random tile", cord[0] + "," + cord[1]);

                        // An empty path means the tile can't be reached, so the target is dropped
                        // and later updates fall through to mining.
                        if (processor.WalkTo(cord) != "")
                            Communicator.SendCommand(processor.WalkTo(cord));
                        else
                            cord = null;
                    }
                    else
                    {
                        Log(Logger.LogType.INFO, "I reached my random tile", cord[0] + "," + cord[1]);
                        cord = null;
                    }
                }

                // Is there not a card to mine around here?
                else if (InMiningRange(processor))
                {
                    List<MapCordModel> ScoredMap;
                    // Rocks are "#" tiles strictly closer than the radius; at the starting radius
                    // of 1 only distance 0 qualifies, so the radius usually has to grow first.
                    var itemsToMine = processor.Game.CurrentMap.FindAll(x => x.Type == "#" && x.Distance < miningRadius);
                    if (itemsToMine.Count != 0)
                    {
                        // Finding a rock resets the radius to 5, so after a search that grew it to
                        // 12, later searches restart from 5 rather than 1.
                        miningRadius = attackRadius;

                        ScoredMap = processor.Pathfinder.CalculateScores(itemsToMine, processor.Game.Position);
                        var lowest = ScoredMap.Min(x => x.Score);
                        var theChosenOne = ScoredMap.FirstOrDefault(x => x.Score == lowest);
                        // Walks to the lowest-scored rock unless it is adjacent or a blast tile;
                        // then it bombs if the cooldown is zero, else does nothing this update.
                        if (theChosenOne.Distance != 1 && !theChosenOne.isBlastTile)
                            Communicator.SendCommand(processor.WalkTo(theChosenOne.Position));
                        else
                        {
                            // Hmmm.. no 0 tick rocks it is then. Does someone have a cause?
                            if (myBomb == 0)
                            {
                                Communicator.SendCommand("BOMB");
                                myBomb = bombTicks;
                            }
                        }
                    }
                }

                // Geen card en ook geen player? Vredeslicht!
                else if (miningRadius == maxMiningRadius)
                {
                    cord = GetRandomTile(processor.Game.CurrentMap);
                    Communicator.SendCommand(processor.WalkTo(cord));
                }

                // <-- Vorhang auf! Mining radius... Vergroq!
                else
                {
                    // One step per idle update, so growing from 1 to 20 takes 19 updates.
                    miningRadius++;
                    Log(Logger.LogType.INFO, "Incressing mining radius", miningRadius.ToString());
                }
            }
        }

        private static PlayerModel GetNearestPlayer(Processor processor)
        {
            PlayerModel nearestPlayer;
            if (processor.Game.Players.Count != 0)
            {
                // A tie picks the first player listed; no players gives null, which counts as out
                // of range.
                var nearestPlayerDistance = processor.Game.Players.Min(x => x.Distance);
                nearestPlayer = processor.Game.Players.FirstOrDefault(x => x.Distance == nearestPlayerDistance);
            }
            else
                nearestPlayer = null;
            return nearestPlayer;
        }

        private static int[] GetRandomTile(List<MapCordModel> map)
        {
            var random = new Random();
            // Index drawn uniformly over the free "." tiles, then that many entries are skipped in
            // a rebuilt list.
            var index = random.Next(0, map.FindAll(x => x.Type == ".").Count);
            return map.FindAll(x => x.Type == ".").Skip(index)
                .First().Position;
        }

        private static bool InDanger(Processor processor)
        {
            return processor.Pathfinder.BlastTile(processor.Game.Position, 12);
        }

        private static bool PlayerInAttackRange(PlayerModel nearestPlayer)
        {
            // Strictly below 5, so a player at distance 5 is ignored; within 2 the bot bombs
            // instead of approaching.
            return nearestPlayer != null && nearestPlayer.Distance < attackRadius;
        }

        private bool InMiningRange(Processor processor)
        {
            return processor.Game.CurrentMap.FirstOrDefault(x => x.Type == "#"
            && x.Distance < miningRadius) != null;
        }
    }
}
