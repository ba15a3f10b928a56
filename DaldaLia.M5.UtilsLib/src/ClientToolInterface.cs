using System;
using System.Runtime.InteropServices;

namespace DaldaLia.M5.UtilsLib
{
    /// <summary>
    /// Interface defines utility type methods used e.g by the M5 Admin and Server GUI applications and
    /// maybe other COM C++ Clients
    /// </summary>
    [Guid("D5D4796D-AAF7-4555-9F9D-767B6E7E8123")]
    public interface ClientToolInterface
    {
        /// <summary>
        /// Member order is part of the COM layout, so do not reorder or insert members.
        /// </summary>
        string ConvertRegNumberToHashID(string regNumber);
        string ConvertRegNumberToHashID_24Bit(string regNumber);
    }
}
