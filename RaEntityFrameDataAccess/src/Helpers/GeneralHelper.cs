using System;
using System.Linq;

namespace RaEntityFrameDataAccess.Helpers
{
    public static class GeneralHelper
    {
        /// <summary>
        /// The type of that full name in any loaded assembly (the entities and the DAO live in other assemblies than
        /// the caller); null when none has it.
        /// </summary>
        public static Type GetType(string fullName)
        {
            return Type.GetType(fullName) ?? AppDomain.CurrentDomain.GetAssemblies()
                       .Select(assembly => assembly.GetType(fullName)).FirstOrDefault(type => type != null);
        }
    }
}
