/*
 * Card and User equal the card and user numbers, 2 and 16, in RaTables.
 */
namespace DaldaLia.M5.RaServerDataAccess.Enums.AdminBin
{
    public enum ObjectType
    {
         Card = 2,
         User = 16
    }
}
