namespace EvnoVo.Collision
{
    /// <summary>
    /// An entity's own collision response. Entity only stores it; nothing resolves collisions yet.
    /// </summary>
    public class CollisionHandler
    {
    }
}
