using System;
using Microsoft.Xna.Framework;

namespace EvnoVo.Screens
{
    /// <summary>
    /// One line of a menu, drawn centred on its position; raises Selected when chosen.
    /// </summary>
    class MenuEntry
    {
        public string Text { get; set; }
        public Vector2 Position { get; set; }

        public event EventHandler<PlayerIndexEventArgs> Selected;

        public MenuEntry(string text, Vector2 position)
        {
            Text = text;
            Position = position;
        }

        public void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
            {
                Selected(this, new PlayerIndexEventArgs(playerIndex));
            }
        }
    }
}
