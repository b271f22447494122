/*
 * Stand-in for the game's server, which is another program and not part of this project. It plays
 * one round on localhost:54321 by the rules the bot's code expects: players put on the start tiles
 * in join order, one command a player applied each tick, bombs that explode after 10 ticks over a
 * cross two tiles each way, and one JSON line a player after every tick.
 * Arguments: map file ['+' wall, '#' rock, '_' free, '1'-'4' start tiles], tick in ms (500), tick limit (200).
 */
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    using Newtonsoft.Json;
    using Tasks.Models;

    public class Server
    {
        private readonly List<BombModel> bombs = new List<BombModel>();
        private readonly char[][] map;
        private readonly ManualResetEventSlim named = new ManualResetEventSlim();
        private readonly List<Player> players = new List<Player>();
        private readonly List<int[]> starts = new List<int[]>();

        public Server(string[] map)
        {
            this.map = map.Select(row => row.ToCharArray()).ToArray();
            for (var start = '1'; start <= '4'; start++)
            {
                for (var y = 0; y < this.map.Length; y++)
                {
                    var x = Array.IndexOf(this.map[y], start);
                    if (x >= 0)
                    {
                        this.starts.Add(new[] { x, y });
                        this.map[y][x] = '_';
                    }
                }
            }
        }

        public static void Main(string[] args)
        {
            new Server(File.ReadAllLines(args[0])).Run(
                args.Length > 1 ? int.Parse(args[1]) : 500,
                args.Length > 2 ? int.Parse(args[2]) : 200);
        }

        public void Run(int tickMs, int tickLimit)
        {
            var listener = new TcpListener(IPAddress.Loopback, 54321);
            listener.Start();
            Console.WriteLine("Listening on localhost:54321");
            new Thread(() => this.Accept(listener)) { IsBackground = true }.Start();
            this.named.Wait();

            for (var tick = 1; ; tick++)
            {
                Thread.Sleep(tickMs);
                lock (this.players)
                {
                    this.Tick();
                    var end = tick >= tickLimit || !this.players.Any(p => p.Alive);
                    foreach (var player in this.players)
                    {
                        this.Send(player, end ? "round end" : player.Alive ? "status update" : "dead");
                    }

                    if (end)
                    {
                        Console.WriteLine("Round end after tick " + tick);
                        this.players.ForEach(p => p.Client.Close());
                        listener.Stop();
                        return;
                    }
                }
            }
        }

        private void Accept(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    Player player;
                    lock (this.players)
                    {
                        var start = this.starts[this.players.Count % this.starts.Count];
                        player = new Player { Id = this.players.Count + 1, X = start[0], Y = start[1], Client = client };
                        this.players.Add(player);
                    }

                    Console.WriteLine("Player " + player.Id + " joins at " + player.X + "," + player.Y);
                    new Thread(() => this.Read(player)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
        }

        private void Read(Player player)
        {
            var buffer = new byte[1024];
            try
            {
                int length;
                while ((length = player.Client.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                {
                    var command = Encoding.ASCII.GetString(buffer, 0, length);
                    Console.WriteLine("Player " + player.Id + ": " + command);
                    lock (this.players)
                    {
                        if (command.StartsWith("NAME "))
                        {
                            this.named.Set();
                        }
                        else if (new[] { "UP", "DOWN", "LEFT", "RIGHT", "BOMB" }.Contains(command) || command.StartsWith("SAY "))
                        {
                            player.Command = command;
                        }
                        else if (command != "JSON")
                        {
                            Console.WriteLine("Ignored: " + command);
                        }
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }

        private void Tick()
        {
            this.bombs.ForEach(bomb => bomb.State--);
            foreach (var bomb in this.bombs.FindAll(bomb => bomb.State == 0))
            {
                Console.WriteLine("Bomb at " + bomb.X + "," + bomb.Y + " explodes");
                this.bombs.Remove(bomb);
                for (var x = bomb.BlastX[0]; x <= bomb.BlastX[1]; x++)
                {
                    this.Blast(x, bomb.Y);
                }

                for (var y = bomb.BlastY[0]; y <= bomb.BlastY[1]; y++)
                {
                    this.Blast(bomb.X, y);
                }
            }

            foreach (var player in this.players.Where(p => p.Alive && p.Command != null))
            {
                int[] step = null;
                switch (player.Command)
                {
                    case "UP": step = new[] { player.X, player.Y - 1 }; break;
                    case "DOWN": step = new[] { player.X, player.Y + 1 }; break;
                    case "LEFT": step = new[] { player.X - 1, player.Y }; break;
                    case "RIGHT": step = new[] { player.X + 1, player.Y }; break;
                    case "BOMB": this.bombs.Add(new BombModel { X = player.X, Y = player.Y, State = 10 }); break;
                }

                if (step != null && this.Tile(step[0], step[1]) == '_' && !this.players.Any(p => p.Alive && p.X == step[0] && p.Y == step[1]))
                {
                    player.X = step[0];
                    player.Y = step[1];
                }

                player.Command = null;
            }
        }

        private void Blast(int x, int y)
        {
            if (this.Tile(x, y) == '#')
            {
                this.map[y][x] = '_';
                Console.WriteLine("Rock at " + x + "," + y + " destroyed");
            }

            foreach (var player in this.players.Where(p => p.Alive && p.X == x && p.Y == y))
            {
                player.Alive = false;
                Console.WriteLine("Player " + player.Id + " dies at " + x + "," + y);
            }
        }

        private char Tile(int x, int y)
        {
            return y >= 0 && y < this.map.Length && x >= 0 && x < this.map[y].Length ? this.map[y][x] : '+';
        }

        private void Send(Player player, string type)
        {
            var message = new
            {
                type,
                width = this.map[0].Length,
                heigth = this.map.Length,
                x = player.X,
                y = player.Y,
                players = this.players.Where(p => p.Alive && p != player).Select(p => new { id = p.Id, x = p.X, y = p.Y }),
                bombs = this.bombs.Select(b => new { x = b.X, y = b.Y, state = b.State }),
                map = this.map.Select(row => new string(row))
            };
            var line = Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(message) + "\n");
            try
            {
                player.Client.GetStream().Write(line, 0, line.Length);
            }
            catch (Exception e) when (e is IOException || e is InvalidOperationException)
            {
            }
        }

        private class Player
        {
            public bool Alive = true;
            public TcpClient Client;
            public string Command;
            public int Id;
            public int X;
            public int Y;
        }
    }
}
