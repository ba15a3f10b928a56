namespace RaClientSecurity
{
    /// <summary>
    /// Results of the client security calls: RaCliUtils returns them as ints (InitServerDefaultValues,
    /// CheckServerVersion) and turns them into text (AuthErrorToStr). OK is 0; the other numbers are in the order the
    /// code names them and must be checked against RaCli.
    /// </summary>
    public enum AuthError
    {
        OK = 0,
        ERROR_FAIL,
        ERROR_SET_REG,
        ERROR_REG_ALLOWALL,
        ERROR_SEC_ALREADY_SET,
        ERROR_REG_AUTHLEVEL,
        ERROR_REG_IMPLEVEL,
        ERROR_PORT,
        ERROR_MA_LIMITS
    }

    /// <summary>
    /// The client's transport to a server, stored per server as the registry value AllowAll (a DWORD read back as a
    /// boxed int, hence int). NONE is 0, what the native DCOM set-up reports when it set nothing; the other numbers
    /// must be checked against RaCli.
    /// </summary>
    public enum CliTransport
    {
        NONE = 0,
        UNKNOWN,
        DCOM_WORKGROUP,
        DCOM_DOMAIN,
        DCOM_MAN_CNFG,
        GRPC
    }

    /// <summary>DCOM authentication levels (RPC_C_AUTHN_LEVEL_*).</summary>
    public enum AuthLevel
    {
        RPC_C_AUTHN_LEVEL_DEFAULT = 0,
        RPC_C_AUTHN_LEVEL_NONE = 1,
        RPC_C_AUTHN_LEVEL_CONNECT = 2,
        RPC_C_AUTHN_LEVEL_CALL = 3,
        RPC_C_AUTHN_LEVEL_PKT = 4,
        RPC_C_AUTHN_LEVEL_PKT_INTEGRITY = 5,
        RPC_C_AUTHN_LEVEL_PKT_PRIVACY = 6
    }

    /// <summary>DCOM impersonation levels (RPC_C_IMP_LEVEL_*).</summary>
    public enum ImpLevel
    {
        RPC_C_IMP_LEVEL_DEFAULT = 0,
        RPC_C_IMP_LEVEL_ANONYMOUS = 1,
        RPC_C_IMP_LEVEL_IDENTIFY = 2,
        RPC_C_IMP_LEVEL_IMPERSONATE = 3,
        RPC_C_IMP_LEVEL_DELEGATE = 4
    }
}
