/*
 * The enum has only two distinct values: every alias equals LocalDataPresent (0) or
 * LocalDataMissing (1), so aliases of the same value compare equal.
 */
namespace DaldaLia.M5.ODM
{
    public enum DataStorageState
    {
        LocalDataPresent = 0,
        LocalDataMissing = 1,
        IsEmpty = LocalDataMissing,
        Empty = LocalDataMissing,
        HaveValues = LocalDataPresent,
        NoneEmpty = LocalDataPresent,
        DatabaseExists = LocalDataPresent
    }
}
