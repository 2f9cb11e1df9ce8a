/*
 * Starts one game and checks that its first frame has read the shipped config into Global and left
 * only the splash screen, which hands over to the background and main menu between 3.9 and 4.1
 * seconds. A second test shows that a missing Content/Config folder makes the Game1 constructor
 * throw, and restores the folder afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using EvnoVo.Common;
using EvnoVo.Screens;
using EvnoVo1;
using Xunit;

namespace EvnoVo.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheConfigLoadsAndTheSplashHandsOverToTheMenu()
        {
            using (GameDriver game = new GameDriver())
            {
                Assert.Equal(new[] { "85", "130" }, Global.PassableTiles);
                Assert.Equal(24, Global.TileSizeX);
                Assert.Equal(640, Global.ScreenWidth);
                Assert.Equal(200, Global.EntityPoolSize);
                Assert.Equal(new Microsoft.Xna.Framework.Rectangle(0, 720, 320, 180), Global.frameDictionary["Blackout"].Rectangle);
                Assert.Equal(new[] { "Eye1", "Eye2", "Eye3" }, Global.animationDictionary["TitleEye"]);
                Assert.Equal(960, Global.DeviceWidth);
                Assert.Equal(544, Global.DeviceHeight);
                Assert.Equal(new[] { typeof(SplashScreen) }, game.Stack);

                game.Frames(3900);
                Assert.Equal(new[] { typeof(SplashScreen) }, game.Stack);
                // Together 4100 ms, the same span ToMainMenu waits.
                game.Frames(200);
                Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, game.Stack);
            }
        }

        [Fact]
        public void AMissingConfigFolderStopsTheStart()
        {
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content", "Config");
            Directory.Move(config, config + ".moved");
            try
            {
                Assert.Throws<DirectoryNotFoundException>(() => new Game1());
            }
            finally
            {
                Directory.Move(config + ".moved", config);
                // Whatever game MonoGame's non-public static Instance holds after the throw is
                // passed to Keep, so it is not finalized while the run goes on.
                GameDriver.Keep((Microsoft.Xna.Framework.Game)typeof(Microsoft.Xna.Framework.Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            }
        }
    }
}
