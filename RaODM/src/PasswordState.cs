/*
 * Two-valued flag telling whether a password is present or missing.
 */
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using DaldaLia.M5.ODM.LocalData;

namespace DaldaLia.M5.ODM
{
    public enum PasswordState
    {
        Present,
        Missing
    }
}
