using System;
using System.Data.Entity;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace RaEntityFramework.Extension
{
    /// <summary>
    /// The store table and columns that the context maps an entity type to (for the stamped UPDATE).
    /// </summary>
    public static class TableMapping
    {
        public static string GetTableName(DbContext dbContext, Type type)
        {
            EntitySet table = GetFragment(dbContext, type).StoreEntitySet;
            string name = table.MetadataProperties["Table"].Value as string ?? table.Name;
            return "[" + table.Schema + "].[" + name + "]";
        }

        /// <summary>
        /// The column of a mapped property; a property that is not mapped keeps its own name.
        /// </summary>
        public static string GetColumnName(DbContext dbContext, Type type, string propertyName)
        {
            ScalarPropertyMapping mapping = GetFragment(dbContext, type).PropertyMappings.OfType<ScalarPropertyMapping>()
                .FirstOrDefault(m => m.Property.Name == propertyName);
            return mapping == null ? propertyName : mapping.Column.Name;
        }

        private static MappingFragment GetFragment(DbContext dbContext, Type type)
        {
            MetadataWorkspace metadata = ((IObjectContextAdapter)dbContext).ObjectContext.MetadataWorkspace;
            var objectItems = (ObjectItemCollection)metadata.GetItemCollection(DataSpace.OSpace);
            EntityType entityType = metadata.GetItems<EntityType>(DataSpace.OSpace).Single(e => objectItems.GetClrType(e) == type);
            EntitySetMapping setMapping = metadata.GetItems<EntityContainerMapping>(DataSpace.CSSpace).Single().EntitySetMappings
                .Single(s => s.EntitySet.ElementType.Name == entityType.Name);
            return setMapping.EntityTypeMappings.Single().Fragments.Single();
        }
    }

    public static class Helpers
    {
        /// <summary>
        /// The bytes as an SQL binary literal (0x...).
        /// </summary>
        public static string ByteArrayToString(byte[] bytes)
        {
            return "0x" + BitConverter.ToString(bytes).Replace("-", "");
        }
    }
}
