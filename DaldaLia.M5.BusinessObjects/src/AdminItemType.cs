namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// What an admin bin entry names: its table's number (cards 2, users 16).
    /// </summary>
    public enum AdminItemType
    {
        Card = 2,
        User = 16
    }
}
