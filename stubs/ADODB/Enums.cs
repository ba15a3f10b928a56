// Stand-in for the ADO library (ADODB), which no package serves: only the enum members that the
// RaCli recordset callers name, with the values ADO gives them.
namespace ADODB
{
    public enum CursorTypeEnum
    {
        adOpenForwardOnly = 0,
        adOpenDynamic = 2,
    }

    public enum LockTypeEnum
    {
        adLockReadOnly = 1,
        adLockOptimistic = 3,
    }

    public enum ParameterDirectionEnum
    {
        adParamInput = 1,
    }

    public enum DataTypeEnum
    {
        adEmpty = 0,
        adInteger = 3,
        adVarChar = 200,
    }

    public enum AffectEnum
    {
        adAffectCurrent = 1,
    }
}
