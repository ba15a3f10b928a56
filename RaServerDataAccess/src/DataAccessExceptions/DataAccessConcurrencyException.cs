using System;

namespace DaldaLia.M5.RaServerDataAccess.DataAccessExceptions
{
    /// <summary>
    /// The record was changed by someone else since it was read: its RaStamp differs from the one written back.
    /// </summary>
    public class DataAccessConcurrencyException : Exception
    {
    }
}
