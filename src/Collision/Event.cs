using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.Gameplay;
using EvnoVo.LevelProcessing;

namespace EvnoVo.Collision
{
    /// <summary>
    /// A pooled entity that marks a spot or an effect rather than a tile, drawn on the event
    /// layer. InsideTunnel is 1 for the event a hollow brick places on itself.
    /// </summary>
    public class Event : Entity
    {
        public int InsideTunnel { get; set; }

        public Event(Texture2D texture)
            : base(texture)
        {
        }

        public override void Activate(Vector2 position, string type, Level level, Facing facing)
        {
            base.Activate(position, type, level, facing);
            layer = Common.Global.eventLayer;
            InsideTunnel = 0;
        }
    }
}
