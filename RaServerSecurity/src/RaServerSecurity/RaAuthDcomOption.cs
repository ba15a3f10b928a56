/*
 * Security modes whose integers are stored in the server settings file.
 */
namespace RaServerSecurity
{
    //-----------------------------------------------------------------
    public enum RaAuthDcomOption
    {
        ManualConfig = 0,
        Workgroup = 1,
        Domain = 2
    }
}
