/*
 * Fields a list can sort on or show in a column. Sort settings match these names ignoring case, so
 * renaming a member changes which configuration values are accepted.
 */
namespace DaldaLia.M5.AttendanceListsPrinter
{
    public enum FieldKey
    {
        AttendanceAreaName,
        LastName,
        FirstName,
        EmploymentNumber,
        EmploymentText,
        DepartmentName,
        UserGroupName,
        PhoneConnectionNumber,
        PhoneConnectionText,
        Address,
        PostalCode,
        City,
        Phone1,
        Phone2,
        Phone3,
        Email,
        CardName,
        CardIdentity,
        LastEntryAtReader,
        LastEntryTimeStamp,
    }
}
