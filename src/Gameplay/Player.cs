using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.Collision;
using EvnoVo.LevelProcessing;

namespace EvnoVo.Gameplay
{
    /// <summary>
    /// The player's entity, placed by the level and drawn on the player layer.
    /// </summary>
    public class Player : Entity
    {
        public Player(Texture2D texture)
            : base(texture)
        {
        }

        public override void Activate(Vector2 position, string type, Level level, Facing facing)
        {
            base.Activate(position, type, level, facing);
            layer = Common.Global.playerLayer;
        }
    }
}
