/*
 * Checks gameplay parts one at a time, outside the menus, against the shipped config, which the
 * constructor makes sure is loaded. Objects are advanced by hand with one fixed 50 ms GameTime,
 * and levels are built from comma-separated rows written to a temporary file, each with its own
 * pools and player.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.Collision;
using EvnoVo.Common;
using EvnoVo.Gameplay;
using EvnoVo.GraphicsProcessing;
using EvnoVo.LevelProcessing;
using Xunit;

namespace EvnoVo.Tests
{
    /// <summary>
    /// The rules the jobs rest on, on the shipped config.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// One 50 ms step, the same length as a GameDriver frame, shared by every test that updates
        /// an object directly.
        /// </summary>
        static readonly GameTime Frame = new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromMilliseconds(50));

        public RulesTests()
        {
            // xUnit builds a new instance for each test, so this runs before every test; a
            // throwaway game loads the config only while the frame dictionary is still empty.
            GameDriver.LoadConfig();
        }

        static Level LevelOf(string rows, PoolManager pools, Player player)
        {
            // Level reads its layout from a path, so the rows go to a new temporary file; cells
            // are separated by commas and rows by newlines.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, rows);
            return new Level(path, pools, player);
        }

        [Fact]
        public void ActivationSetsCollisionFromTheTypeAndSoftResetClearsIt()
        {
            PoolManager pools = new PoolManager(null);
            Player player = new Player(null);
            LevelOf("94,130,9\n.,P,.", pools, player);
            Entity[] tiles = GameDriver.Field<Pool<Entity>>(pools, "entityPool").List.Cast<Entity>().Take(3).ToArray();
            Event tunnel = (Event)GameDriver.Field<Pool<Event>>(pools, "eventPool").List[0];

            // Only 130 is among the shipped passable tiles, so 94 and 9 block.
            Assert.Equal(new[] { CollisionType.Impassable, CollisionType.Passable, CollisionType.Impassable }, tiles.Select(tile => tile.CollisionType));
            Assert.True(tunnel.Active);
            Assert.Equal(1, tunnel.InsideTunnel);
            Assert.Equal(tiles[0].Position, tunnel.Position);
            // P sits in the second column of the second row: 1 × 24 and 1 × 24 pixels.
            Assert.Equal(new Vector2(24, 24), player.Position);

            pools.SoftReset();
            Assert.All(tiles, tile => Assert.False(tile.Active || tile.Visible));
            // A soft reset also shrinks the hitbox to zero size, besides clearing Active and
            // Visible.
            Assert.Equal(Point.Zero, tiles[0].HitboxWorld().Size);
            Assert.False(tunnel.Active);

            // The pool hands the same entities out again.
            Assert.Same(tiles[0], pools.getAvailableEntity(Vector2.Zero, "9", player.Level));
        }

        [Fact]
        public void APoolGivesEachFreeObjectOnceAndNullWhenNoneIsLeft()
        {
            Pool<Entity> pool = new Pool<Entity>(2);
            pool.Add(new Entity((Texture2D)null));
            pool.Add(new Entity((Texture2D)null));

            Entity first = (Entity)pool.getAvailableObject();
            // getAvailableObject does not mark what it returns, so the test sets Active itself
            // before asking again.
            first.Active = true;
            Entity second = (Entity)pool.getAvailableObject();
            second.Active = true;
            Assert.NotSame(first, second);
            Assert.Null(pool.getAvailableObject());

            pool.SoftReset();
            Assert.Same(first, pool.getAvailableObject());
            // A slot before the search's start is found when the slots after it are taken.
            second.Active = true;
            Assert.Same(first, pool.getAvailableObject());
        }

        [Fact]
        public void ABounceRisesFourPixelsInSixStepsAndStopsBlockingOnTheWayBack()
        {
            Entity brick = new Entity(null);
            brick.Activate(new Vector2(48, 48), "9", null, Facing.right);
            brick.DestroyInBounce = true;
            Entity.SetToBounce(brick);

            List<float> heights = new List<float>();
            for (int i = 0; i < 6; i++)
            {
                brick.Update(Frame);
                heights.Add(brick.Position.Y);
            }
            // From y 48 the brick climbs one pixel on most steps and holds at 45 for two, reaching
            // 44, four pixels up, after six.
            Assert.Equal(new float[] { 47, 46, 45, 45, 45, 44 }, heights);
            Assert.Equal(CollisionType.Impassable, brick.CollisionType);

            brick.Update(Frame);
            // The seventh step makes the brick passable while it heads back down.
            Assert.Equal(CollisionType.Passable, brick.CollisionType);
            for (int i = 0; i < 20; i++)
            {
                brick.Update(Frame);
            }
            Assert.Null(brick.Path);
            Assert.Equal(new Vector2(48, 48), brick.Position);
        }

        [Fact]
        public void AJumpingEventRisesATileAndFallsBack()
        {
            Level level = LevelOf(".", new PoolManager(null), new Player(null));
            Event jumping = level.spawnJumpingEvent(new Vector2(48, 48), "85");

            float highest = 48;
            for (int i = 0; i < 40 && jumping.Path != null; i++)
            {
                jumping.Update(Frame);
                highest = System.Math.Min(highest, jumping.Position.Y);
            }
            Assert.Null(jumping.Path);
            // Y grows downward, so the smallest Y is the peak: 48 - 24 = 24, one 24-pixel tile
            // above the start.
            Assert.Equal(24, highest);
            Assert.Equal(new Vector2(48, 48), jumping.Position);
        }

        [Fact]
        public void TimersCountToTheirLimitAndUnknownNamesAreIgnored()
        {
            Entity entity = new Entity(null);
            entity.addTimer("Wait", new TimerCustom(100));

            entity.updateTimer("Wait", 60);
            Assert.False(entity.isTimerDone("Wait"));
            entity.updateTimer("Wait", 60);
            Assert.True(entity.isTimerDone("Wait"));
            // The count is not capped at the limit: two 60 ms updates report 120 against a limit
            // of 100.
            Assert.Equal(120, entity.millisecondsComplete("Wait"));

            entity.updateTimer("Missing", 60);
            Assert.False(entity.isTimerDone("Missing"));
            // An unknown name reads as not done and zero milliseconds rather than throwing.
            Assert.Equal(0, entity.millisecondsComplete("Missing"));

            entity.resetAllTimers();
            Assert.False(entity.isTimerDone("Wait"));
            Assert.Equal(0, entity.millisecondsComplete("Wait"));
            Assert.Throws<System.ArgumentException>(() => entity.addTimer("ForceJumpTimer", new TimerCustom(1)));
        }

        [Fact]
        public void TheHitboxIsMirroredInsideTheFrameWhenFacingLeft()
        {
            Entity entity = new Entity(new Vector2(10, 20), Color.White, null, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, 0,
                Animation.getAnimation("Player"), new Rectangle(0, 0, 12, 16), new Vector2(4, 2), CollisionType.Impassable, false, true, true, null);

            // Facing right, the box is the position plus the hitbox offset: 10 + 4 = 14 and 20 + 2
            // = 22, keeping its 12x16 size.
            Assert.Equal(new Rectangle(14, 22, 12, 16), entity.HitboxWorld());
            entity.Facing = Facing.left;
            // The test steps once after turning left before reading the box; only X moves, from 14
            // to 18, while Y and the size stay.
            entity.Update(Frame);
            Assert.Equal(new Rectangle(18, 22, 12, 16), entity.HitboxWorld());
        }

        [Fact]
        public void TheCameraStopsAtTheLevelsEdgeAndCentresASmallLevel()
        {
            Player player = new Player(null);
            Camera camera = new Camera();
            Level small = LevelOf("P,.,.,.,.,.,.,.,.,.\n.\n.\n.\n.", new PoolManager(null), player);
            camera.updateMaximums(new Vector2(small.Width, small.Height));
            for (int i = 0; i < 100; i++)
            {
                camera.Update(player);
            }
            // A 240x120 level in a 640x360 area is centred.
            Assert.Equal(new Vector2(-200, -120), camera.offSet);
            Assert.Equal(new Rectangle(0, 0, 640, 360), Camera.viewPort);

            // 100 cells in the first row and 30 rows give a 2400x720 level.
            Level wide = LevelOf("P" + string.Join("", Enumerable.Repeat(",.", 99)) + "\n" + string.Join("\n", Enumerable.Repeat(".", 29)), new PoolManager(null), player);
            camera.updateMaximums(new Vector2(wide.Width, wide.Height));
            // A position far past both edges shows the offset clamped to the far corner, 2400 -
            // 640 = 1760 and 720 - 360 = 360.
            player.Position = new Vector2(5000, 5000);
            // A new stage puts the camera at the edge at once, where Update keeps it.
            camera.SetForNewStage(player);
            Assert.Equal(new Vector2(2400 - 640, 720 - 360), camera.offSet);
            Assert.Equal(new Rectangle(2400 - 640, 720 - 360, 640, 360), Camera.viewPort);
            for (int i = 0; i < 100; i++)
            {
                camera.Update(player);
            }
            Assert.Equal(new Vector2(2400 - 640, 720 - 360), camera.offSet);
        }

        [Fact]
        public void AnimationsLoopHoldOrGoBackToTheirFirstFrame()
        {
            Rectangle eye1 = Global.frameDictionary["Eye1"].Rectangle;
            Rectangle eye3 = Global.frameDictionary["Eye3"].Rectangle;
            GameTime ninth = new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromMilliseconds(900));

            Animation looped = Animation.getAnimation("TitleEye");
            looped.Update(new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromMilliseconds(300)));
            Assert.Equal(Global.frameDictionary["Eye2"].Rectangle, looped.CurrentFrame.Rectangle);
            looped.Update(new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromMilliseconds(600)));
            Assert.Equal(eye1, looped.CurrentFrame.Rectangle);

            Animation held = Animation.getAnimation("TitleEye");
            held.Looped = false;
            held.HoldLastFrame = true;
            held.Update(ninth);
            // With HoldLastFrame set, 1800 ms in total leaves the animation on its last frame,
            // Eye3.
            held.Update(ninth);
            Assert.Equal(eye3, held.CurrentFrame.Rectangle);

            Animation once = Animation.getAnimation("TitleEye");
            once.Looped = false;
            once.Update(ninth);
            once.Update(new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromMilliseconds(300)));
            Assert.Equal(eye1, once.CurrentFrame.Rectangle);
        }

        [Fact]
        public void TextIsWrappedToTheBoxWidthAndPagedToItsHeight()
        {
            // The font comes from the screen manager of a running game, so this test starts one
            // though it drives no screens.
            using (GameDriver game = new GameDriver())
            {
                SpriteFont font = game.Screens.Font;
                // The box is 120 pixels wide and three lines high; with a 5-pixel margin on each
                // side a line may be at most 120 - 10 = 110 wide.
                Rectangle box = new Rectangle(0, 0, 120, 3 * font.LineSpacing);
                string text = "one two three four five six seven eight nine ten eleven twelve";

                List<string> pages = Global.fitTextToTextbox(font, box, new Vector2(5, 5), Vector2.One, text);

                string[] lines = pages.SelectMany(page => page.Split('\n')).Where(line => line.Length > 0).ToArray();
                // Wrapping neither drops, reorders nor splits words: joined back, the lines give
                // the original words in order.
                Assert.Equal(text.Split(' '), lines.SelectMany(line => line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)));
                Assert.All(lines, line => Assert.True(font.MeasureString(line.TrimEnd()).X <= 110));
                Assert.True(pages.Count > 1);
                Assert.All(pages.Take(pages.Count - 1), page => Assert.True(font.MeasureString(page.TrimEnd('\n')).Y < box.Height - 10));
            }
        }

        [Fact]
        public void IntersectionDepthPushesAOutOfB()
        {
            Rectangle a = new Rectangle(0, 0, 10, 10);
            // Depth is taken between centres, here (5,5) and (11,5): x is -(10 - 6) = -4, and with
            // equal Y the y depth is the full -10.
            Assert.Equal(new Vector2(-4, -10), a.GetIntersectionDepth(new Rectangle(6, 0, 10, 10)));
            // Centres (5,5) and (-1,-2) are 6 and 7 apart, so the depths are 10 - 6 = 4 and 10 - 7
            // = 3, positive to push a right and down.
            Assert.Equal(new Vector2(4, 3), a.GetIntersectionDepth(new Rectangle(-6, -7, 10, 10)));
            Assert.Equal(Vector2.Zero, a.GetIntersectionDepth(new Rectangle(10, 0, 10, 10)));
            Assert.Equal(new Vector2(5, 10), a.GetBottomCenter());
        }
    }
}
