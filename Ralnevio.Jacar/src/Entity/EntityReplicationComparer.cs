/*
 * Orders entity types by the priority on their EntityReplicationAttribute; the object overload
 * casts both arguments to Type and defers to the typed comparison.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Ralnevio.Jacar.Entity
{
    public class EntityReplicationComparer : IComparer<Type>, IComparer
    {
        public int Compare(Type tx, Type ty)
        {
            EntityReplicationAttribute[] ax = (EntityReplicationAttribute[])tx.GetCustomAttributes(typeof(EntityReplicationAttribute), true);
            EntityReplicationAttribute[] ay = (EntityReplicationAttribute[])ty.GetCustomAttributes(typeof(EntityReplicationAttribute), true);
            // Types without the attribute sort before types with it, and two such types compare
            // equal.
            if (ax.Length == 0 && ay.Length == 0)
                return 0;
            else if (ax.Length == 0)
                return -1;
            else if (ay.Length == 0)
                return 1;
            else
            {
                EntityReplicationAttribute rx = ax[0];
                EntityReplicationAttribute ry = ay[0];
                // Only the first attribute found is used: priorities 1 and 3 give a negative
                // result, so the lower priority sorts first.
                return Comparer.Default.Compare(rx.Priority, ry.Priority);
            }
        }

        public int Compare(object x, object y)
        {
            Type tx = x as Type;
            Type ty = y as Type;
            return Compare(tx, ty);
        }
    }
}
