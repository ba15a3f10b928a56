
/*
 * Alarm system data; the properties are automatic and raise no change events.
 */
namespace DaldaLia.M5.RcardModel
{
    public class AlarmSystemModel : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nothing here checks that ConnectionId matches CentralUnitConnection.Id.
        /// </summary>
        public int ConnectionId { get; set; }
        public CentralUnitConnectionModel CentralUnitConnection { get; set; }
    }
}
