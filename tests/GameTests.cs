/*
 * Runs whole games through GameDriver and checks what the gameplay screen builds: the level file's
 * tiles, events and player, the camera under either fullscreen setting, and the pause menu's
 * resume and quit paths. Private fields are read by reflection, and only active pool entries
 * count.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using EvnoVo.Collision;
using EvnoVo.Common;
using EvnoVo.Gameplay;
using EvnoVo.Screens;
using Xunit;

namespace EvnoVo.Tests
{
    public class GameTests
    {
        static T[] Active<T>(PoolManager pools, string pool) where T : Entity
        {
            return GameDriver.Field<Pool<T>>(pools, pool).List.Cast<T>().Where(entity => entity.Active).ToArray();
        }

        [Fact]
        public void TheLevelComesFromItsFileWithThePlayerAndTheCameraOnHim()
        {
            using (GameDriver game = new GameDriver().ToMainMenu())
            {
                // FULLSCREEN OFF: the game area is drawn 1:1 and centred.
                game.Press(Keys.Up, Keys.Enter, Keys.Enter, Keys.Down, Keys.Enter);
                game.Frames(600);
                // The menu still selects OPTIONS; one Down wraps from the last entry to PLAY GAME,
                // which ToGame then selects.
                game.Press(Keys.Down);
                game.ToGame();
                GameplayScreen screen = Assert.IsType<GameplayScreen>(game.Top);
                Assert.Equal(Vector3.One, Global.CameraScale);
                // With scale one, the 640x360 area sits centred in the 960x544 device: (960 - 640)
                // / 2 = 160 and (544 - 360) / 2 = 92.
                Assert.Equal(new[] { 160, 92 }, new[] { Global.OffsetX, Global.OffsetY });

                Player player = GameDriver.Field<Player>(screen, "player");
                PoolManager pools = GameDriver.Field<PoolManager>(screen, "poolManager");
                // With 24-pixel tiles the player starts at column 3, row 12, in a level 40 tiles
                // wide and 15 high.
                Assert.Equal(new Vector2(72, 288), player.Position);
                Assert.Equal(new[] { 40, 15 }, new[] { player.Level.Width, player.Level.Height });

                Entity[] tiles = Active<Entity>(pools, "entityPool");
                Event[] events = Active<Event>(pools, "eventPool");
                Assert.Equal(40 + 26 + 6 + 6 + 3, tiles.Length);
                Assert.All(tiles.Where(tile => tile.Type == "130"), tile => Assert.Equal(CollisionType.Passable, tile.CollisionType));
                // Each "94" tile has an event at its exact position, in the same order as the
                // tiles.
                Assert.Equal(tiles.Where(tile => tile.Type == "94").Select(tile => tile.Position), events.Select(e => e.Position));
                Assert.All(events, e => Assert.Equal(1, e.InsideTunnel));

                // Pooled events are updated with the game.
                Event jumping = player.Level.spawnJumpingEvent(new Vector2(240, 240), "85");
                game.Frames(200);
                Assert.True(jumping.Position.Y < 240);

                // The camera follows the player to the level's right edge and stops there.
                player.Position = new Vector2(900, 288);
                game.Frames(3000);
                Camera camera = GameDriver.Field<Camera>(screen, "camera");
                // The level is 40 × 24 = 960 pixels wide, so the farthest offset is 960 - 640 =
                // 320. Its 15 × 24 = 360 pixel height equals the view's, so Y stays 0.
                Assert.InRange(camera.offSet.X, 300, 320);
                Assert.Equal(0, camera.offSet.Y);
            }
        }

        [Fact]
        public void FullscreenStretchesTheGameAreaOverTheWindow()
        {
            using (GameDriver game = new GameDriver().ToMainMenu().ToGame())
            {
                Assert.IsType<GameplayScreen>(game.Top);
                // 960 / 640 = 1.5 across and 544 / 360 down, with no offset since the area fills
                // the window.
                Assert.Equal(new Vector3(1.5f, 544f / 360f, 1), Global.CameraScale);
                Assert.Equal(new[] { 0, 0 }, new[] { Global.OffsetX, Global.OffsetY });
            }
        }

        [Fact]
        public void PauseResumesOrQuitsToTheMainMenu()
        {
            using (GameDriver game = new GameDriver().ToMainMenu().ToGame())
            {
                game.Press(Keys.Escape);
                Assert.IsType<PauseMenuScreen>(game.Top);
                game.Press(Keys.Enter);
                game.Frames(600);
                Assert.Equal(new[] { typeof(GameplayScreen) }, game.Stack);

                // P opens the pause menu as Escape does; Down and Enter pick its second entry,
                // which asks for confirmation.
                game.Press(Keys.P, Keys.Down, Keys.Enter);
                Assert.IsType<MessageBoxScreen>(game.Top);
                game.Press(Keys.Escape);
                game.Frames(300);
                Assert.IsType<PauseMenuScreen>(game.Top);

                // The pause menu still has its second entry selected, so the first Enter reopens
                // the message box and the second accepts it.
                game.Press(Keys.Enter, Keys.Enter);
                Assert.Equal(new[] { typeof(LoadingScreen) }, game.Stack);
                game.Frames(600);
                Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, game.Stack);
            }
        }
    }
}
