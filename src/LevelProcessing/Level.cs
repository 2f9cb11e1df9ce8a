using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using EvnoVo.Collision;
using EvnoVo.Common;
using EvnoVo.Gameplay;

namespace EvnoVo.LevelProcessing
{
    /// <summary>
    /// A stage read from a text file: one line a row of tiles, cells split on commas. A cell is a
    /// tile type taken from the entity pool, "." for nothing or "P" for the player's start.
    /// Width and Height are in tiles.
    /// </summary>
    public class Level
    {
        const string EMPTY = ".";
        const string PLAYER_START = "P";
        const string PLAYER = "Player";

        PoolManager poolManager;

        public int Width { get; private set; }
        public int Height { get; private set; }

        public Level(string path, PoolManager poolManager, Player player)
        {
            this.poolManager = poolManager;

            string[] rows = File.ReadAllLines(path);
            Height = rows.Length;
            for (int y = 0; y < rows.Length; y++)
            {
                string[] cells = rows[y].Split(',');
                Width = Math.Max(Width, cells.Length);
                for (int x = 0; x < cells.Length; x++)
                {
                    string cell = cells[x].Trim();
                    Vector2 position = new Vector2(x * Global.TileSizeX, y * Global.TileSizeY);
                    if (cell == PLAYER_START)
                    {
                        player.Activate(position, PLAYER, this, Facing.right);
                    }
                    else if (cell != EMPTY)
                    {
                        poolManager.getAvailableEntity(position, cell, this);
                    }
                }
            }
        }

        public Event spawnEvent(Vector2 position, string type)
        {
            return poolManager.getAvailableEvent(position, type, this);
        }

        /// <summary>
        /// An event that rises one tile and falls back to where it was spawned.
        /// </summary>
        public Event spawnJumpingEvent(Vector2 position, string type)
        {
            Event jumpingEvent = spawnEvent(position, type);
            jumpingEvent.Path = new MovePath(0.33f, false);
            jumpingEvent.Path.Waypoints = new List<Vector2> { new Vector2(0, -Global.TileSizeY), Vector2.Zero };
            jumpingEvent.PrePathPosition = position;
            jumpingEvent.LerpingPosition = position;
            return jumpingEvent;
        }
    }
}
