/*
 * Derived screens fill MenuEntries and hook each entry's Selected; HandleInput only moves
 * selectedEntry and dispatches. Up and down are applied before select within one call, so a select
 * pressed in the same frame acts on the entry just moved to. Drawing centres each string on its
 * position, using half its measured size as the origin, and fades every line with TransitionAlpha.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.ScreenManagerGroup;

namespace EvnoVo.Screens
{
    /// <summary>
    /// A title over a list of entries. Up and down move the selection, wrapping at the ends;
    /// select raises the entry's Selected, cancel calls OnCancel. Drawn through the game area's
    /// offset and scale.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        /// <summary>
        /// Starts at 0 and stays within 0 to Count-1 through the wrapping arithmetic below.
        /// </summary>
        int selectedEntry;
        string menuTitle;

        protected IList<MenuEntry> MenuEntries { get { return menuEntries; } }

        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsMenuUp)
            {
                // Count is added before subtracting so the value never goes negative: with 3
                // entries and 0 selected, (0+3-1)%3 = 2, the last entry. The menu needs at least
                // one entry, because % by zero throws.
                selectedEntry = (selectedEntry + menuEntries.Count - 1) % menuEntries.Count;
            }

            if (input.IsMenuDown)
            {
                selectedEntry = (selectedEntry + 1) % menuEntries.Count;
            }

            // Player one is reported when no controlling player was given.
            PlayerIndex playerIndex = ControllingPlayer ?? PlayerIndex.One;
            if (input.IsMenuSelect)
            {
                menuEntries[selectedEntry].OnSelectEntry(playerIndex);
            }
            else if (input.IsMenuCancel)
            {
                OnCancel(playerIndex);
            }
        }

        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Matches the Selected signature, so a derived screen can attach it to an entry and make
        /// that entry act as cancel.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, GameAreaTransform());

            if (menuEntries.Count > 0)
            {
                // The title sits two line spacings above the first entry, so it is drawn only when
                // an entry exists.
                Vector2 titlePosition = menuEntries[0].Position - new Vector2(0, 2 * font.LineSpacing);
                spriteBatch.DrawString(font, menuTitle, titlePosition, Color.White * TransitionAlpha, 0, font.MeasureString(menuTitle) / 2, 1, SpriteEffects.None, 0);
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Yellow marks the selection; multiplying by TransitionAlpha fades the text with
                // the screen.
                Color color = (i == selectedEntry ? Color.Yellow : Color.White) * TransitionAlpha;
                spriteBatch.DrawString(font, menuEntries[i].Text, menuEntries[i].Position, color, 0, font.MeasureString(menuEntries[i].Text) / 2, 1, SpriteEffects.None, 0);
            }

            spriteBatch.End();
        }
    }
}
