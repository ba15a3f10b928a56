/*
 * Filters sequences and checks single rows by security groups, which are 32-byte bitmasks that
 * grant access when they share a set bit with the caller's mask. Both list filters and
 * CheckRowAccess defer to CompareSecurityBytes. Each lets an item through when its own mask is
 * null, reading that mask either through a selector or through a dynamic RaSecurityGroups
 * property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.DataAccessContract;
using Microsoft.CSharp.RuntimeBinder;

namespace RaEntityFramework.Extension
{
    public static class SecurityExtension
    {
        public static IEnumerable<T> WithSecGroups<T>(this IEnumerable<T> e, byte[] secGroups, Func<T, byte[]> lambdaSecGroups)
        {
            if (e == null) throw new ArgumentNullException("e");
            if (secGroups == null) throw new ArgumentNullException("secGroups");
            if (lambdaSecGroups == null) throw new ArgumentNullException("lambdaSecGroups");
            // Materializing once avoids enumerating e twice; an empty input returns e itself,
            // while any filtered result is a new List.
            var items = e as T[] ?? e.ToArray();
            if (items.Length == 0) return e;
            return items.Where(item =>
            {
                var itemSec = lambdaSecGroups(item);
                return itemSec == null || CompareSecurityBytes(secGroups, itemSec);
            }).ToList();
        }

        public static IEnumerable<T> WithSecGroups<T>(this IEnumerable<T> e, IRaSystemConnection raSys)
        {
            return e.WithSecGroups(raSys.MySecurityGroups);
        }

        public static IEnumerable<T> WithSecGroups<T>(this IEnumerable<T> e, byte[] secGroups)
        {
            if (e == null) throw new ArgumentNullException("e");
            if (secGroups == null) throw new ArgumentNullException("secGroups");
            var items = e as T[] ?? e.ToArray();
            if (items.Length == 0) return e;
            try
            {
                // Only the first item is probed; if it has no RaSecurityGroups member, the whole
                // sequence comes back unfiltered.
                dynamic first = items[0];
                IList<byte> firstSec = first.RaSecurityGroups;
            }
            catch (RuntimeBinderException)
            {

                return e;
            }
            return items.Where(item =>
            {
                IList<byte> itemSec = ((dynamic)item).RaSecurityGroups;
                return itemSec == null || CompareSecurityBytes(secGroups, itemSec);
            }).ToList();
        }

        public static bool CheckRowAccess(IRaSystemConnection conn, object ent)
        {
            // A missing connection denies access, whereas an entity lacking the property or
            // holding null groups is allowed.
            if (conn == null) return false;
            var connSec = conn.MySecurityGroups;
            byte[] entSec;
            try
            {
                dynamic entity = ent;
                entSec = entity.RaSecurityGroups;
                if (entSec == null) return true;
            }
            catch (RuntimeBinderException)
            {
                return true;
            }
            return CompareSecurityBytes(connSec, entSec);
        }
        // a and b have to share at least one set bit
        private static bool CompareSecurityBytes(IList<byte> a, IList<byte> b)
        {
            // A mask of any length other than 32 denies access. Example: a[3]=0x04 and b[3]=0x0C
            // give 0x04, which is nonzero, so access is granted.
            if (a == null || b == null || a.Count != 32 || b.Count != 32) return false;
            for (int i =0;i<32;i++)
            {
                if ((a[i] & b[i]) != 0) return true;
            }
            return false;
        }
    }
}
