// Stands in for the attributes of the SQL context library RcSqlDbContext that RaServerDataAccess's row classes carry: the table a
// row class maps to and the class a procedure's result maps to. Nothing in the tree reads them.
using System;

namespace RcSqlDbContext.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ResultClassAttribute : Attribute
    {
        public ResultClassAttribute(Type resultClass)
        {
            ResultClass = resultClass;
        }

        public Type ResultClass { get; }
    }
}
