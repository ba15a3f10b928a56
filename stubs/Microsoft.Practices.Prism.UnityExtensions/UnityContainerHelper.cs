// Replaces Prism 4's Microsoft.Practices.Prism.UnityExtensions.UnityContainerHelper (TryResolve).
using System;
using Unity;

namespace Microsoft.Practices.Prism.UnityExtensions
{
    public static class UnityContainerHelper
    {
        /// <summary>
        /// Null (the default) when the container cannot build the type.
        /// </summary>
        public static T TryResolve<T>(this IUnityContainer container)
        {
            try
            {
                return (T)container.Resolve(typeof(T));
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
