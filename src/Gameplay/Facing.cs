/*
 * Four facing directions numbered clockwise from up; none is -1.
 */
namespace EvnoVo.Gameplay
{
    public enum Facing
    {
        none = -1,
        up = 0,
        right = 1,
        down = 2,
        left = 3
    }
}
