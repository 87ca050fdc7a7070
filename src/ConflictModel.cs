/*
 * Names two outcomes, Continue and RollBack, with no behavior attached here.
 */
namespace DAL
{
    public enum ConflictModel
    {
        Continue,
        RollBack
    }
}
