/*
 * Names three entry kinds, numbered 1 to 3; 0 has no name.
 */
namespace DaldaLia.M5.RaServerDataAccess.Enums.AdminBin
{
    public enum CodeType
    {
         ElapsedCard = 1,
         BlockedCard = 2,
         NoCardUser = 3
    }
}
