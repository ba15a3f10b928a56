/*
 * Holds one row mapped by DbObjectMapper. WavData is a byte array that reads as null for a null
 * column and is written as DBNull when null. Number is skipped on write.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class IAlarmTypesBase : IDbBase
    {
        public int Number { get; set; }

        public string Name { get; set; }

        public int FkConnection { get; set; }

        public int Type { get; set; }
        public int RaSystem { get; set; }

        public string AlarmGroupName { get; set; }

        public int AlarmPriority { get; set; }

        public byte[] WavData { get; set; }


        public string GetPrimaryKey()
        {
            return "Number";
        }
    }
}
