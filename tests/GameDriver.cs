using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using EvnoVo.Common;
using EvnoVo.ScreenManagerGroup;
using EvnoVo1;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvnoVo.Tests
{
    /// <summary>
    /// Starts the game as Program does, on a fresh Global, and steps its screens in 50 ms frames,
    /// pressing keys through the screen manager's input.
    /// </summary>
    sealed class GameDriver : IDisposable
    {
        sealed class ScriptedInput : InputState
        {
            public Keys? Next;

            public override void Update()
            {
                LastKeyboardState = CurrentKeyboardState;
                CurrentKeyboardState = Next.HasValue ? new KeyboardState(Next.Value) : new KeyboardState();
                Next = null;
            }
        }

        readonly ScriptedInput input = new ScriptedInput();
        TimeSpan total;

        public Game1 Game { get; }
        public ScreenManager Screens { get; }

        public GameDriver()
        {
            Global.frameDictionary.Clear();
            Global.animationDictionary.Clear();
            Game = new Game1();
            Screens = Game.Components.OfType<ScreenManager>().Single();
            Screens.Input = input;
            Game.RunOneFrame();
        }

        public void Frames(int milliseconds)
        {
            for (int elapsed = 0; elapsed < milliseconds; elapsed += 50)
            {
                total += TimeSpan.FromMilliseconds(50);
                GameTime gameTime = new GameTime(total, TimeSpan.FromMilliseconds(50));
                Screens.Update(gameTime);
                Screens.Draw(gameTime);
            }
        }

        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                input.Next = key;
                Frames(100);
            }
        }

        public Type[] Stack { get { return Screens.GetScreens().Select(screen => screen.GetType()).ToArray(); } }

        public GameScreen Top { get { return Screens.GetScreens().Last(); } }

        /// <summary>
        /// From the start through the splash to the main menu.
        /// </summary>
        public GameDriver ToMainMenu()
        {
            Frames(4100);
            return this;
        }

        /// <summary>
        /// From the main menu through PLAY GAME to the game screen.
        /// </summary>
        public GameDriver ToGame()
        {
            Press(Keys.Enter);
            Frames(4000);
            return this;
        }

        /// <summary>
        /// The config, loaded by a game when no test has loaded it yet.
        /// </summary>
        public static void LoadConfig()
        {
            if (Global.frameDictionary.Count == 0)
            {
                new GameDriver().Dispose();
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public void Dispose()
        {
            Keep(Game);
        }

        /// <summary>
        /// Disposing a game, or letting it be finalized, shuts MonoGame's audio and window down
        /// for the whole process, so each game stays open until the run ends.
        /// </summary>
        public static void Keep(Microsoft.Xna.Framework.Game game)
        {
            Games.Add(game);
        }

        static readonly System.Collections.Generic.List<Microsoft.Xna.Framework.Game> Games = new System.Collections.Generic.List<Microsoft.Xna.Framework.Game>();
    }
}
