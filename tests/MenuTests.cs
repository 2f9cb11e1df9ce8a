/*
 * Drives the main menu through GameDriver and checks, by the screen stack and screen states, how
 * its three entries are selected and what each opens, and that PLAY GAME ignores further keys
 * until a loading screen replaces the whole stack with the gameplay screen.
 */
using EvnoVo.Common;
using EvnoVo.ScreenManagerGroup;
using EvnoVo.Screens;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace EvnoVo.Tests
{
    public class MenuTests
    {
        [Fact]
        public void TheSelectionWrapsOverTheThreeEntries()
        {
            using (GameDriver game = new GameDriver().ToMainMenu())
            {
                // Four Downs from PLAY GAME go 0, 1, 2, 0, 1, landing on the second entry.
                game.Press(Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Enter);
                Assert.IsType<CreditsScreen>(game.Top);
            }
        }

        [Fact]
        public void CreditsOpenOverTheMenuAndCancelGoesBack()
        {
            using (GameDriver game = new GameDriver().ToMainMenu())
            {
                game.Press(Keys.Down, Keys.Enter);
                Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen), typeof(CreditsScreen) }, game.Stack);
                Assert.Equal(ScreenState.TransitionOn, game.Top.ScreenState);
                game.Frames(500);
                Assert.Equal(ScreenState.Active, game.Top.ScreenState);
                // Index 1 is the main menu, hidden once the credits screen covers it.
                Assert.Equal(ScreenState.Hidden, game.Screens.GetScreens()[1].ScreenState);

                // The menu below does not take the keys meant for the credits.
                game.Press(Keys.Escape);
                game.Frames(600);
                Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, game.Stack);
            }
        }

        [Fact]
        public void OptionsFlipFullscreenAndBackReturns()
        {
            using (GameDriver game = new GameDriver().ToMainMenu())
            {
                Assert.True(Global.fullScreen);
                // Up from the first entry wraps to the last one, OPTIONS.
                game.Press(Keys.Up, Keys.Enter);
                Assert.IsType<OptionsMenuScreen>(game.Top);
                game.Frames(500);

                game.Press(Keys.Enter);
                Assert.False(Global.fullScreen);
                game.Press(Keys.Enter);
                Assert.True(Global.fullScreen);

                // Down moves from the fullscreen entry to the back entry.
                game.Press(Keys.Down, Keys.Enter);
                game.Frames(600);
                Assert.IsType<MainMenuScreen>(game.Top);
            }
        }

        [Fact]
        public void PlayGameLocksTheMenuAndLoadsTheGameOnce()
        {
            using (GameDriver game = new GameDriver().ToMainMenu())
            {
                // Enter starts PLAY GAME; the Down and Enter that follow would open the credits if
                // the menu still took keys.
                game.Press(Keys.Enter, Keys.Down, Keys.Enter);
                game.Frames(2500);
                Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, game.Stack);

                // 300 ms of key presses, 2500 ms and 300 ms more: the loading screen has replaced
                // everything about 3.1 seconds after the first Enter.
                game.Frames(300);
                Assert.Equal(new[] { typeof(LoadingScreen) }, game.Stack);
                game.Frames(1000);
                Assert.Equal(new[] { typeof(GameplayScreen) }, game.Stack);
            }
        }
    }
}
