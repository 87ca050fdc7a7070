/*
 * Tells AddCommandParam which parameter set to build: insert, update or delete.
 */
namespace DAL
{
    public enum SqlCommandOptEnum
    {
        InsertOpt,
        UpdateOpt,
        DeleteOpt
    }
}
