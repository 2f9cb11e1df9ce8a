/*
 * Three collision kinds: passable, impassable and platform.
 */
namespace EvnoVo.Collision
{

    public enum CollisionType
    {
        Passable,
        Impassable,
        Platform
    }

}
