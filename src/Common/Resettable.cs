/*
 * Contract for objects that can be soft-reset and report being active.
 */
namespace EvnoVo.Common
{
    public interface Resettable
    {
        void SoftReset();

        bool isActive();

    }
}
