// Stand-in for MasterMemory's runtime attributes, which mark a table and its primary key for the
// generated code in src/MasterMemory.
using System;

namespace MasterMemory
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class MemoryTableAttribute : Attribute
    {
        public MemoryTableAttribute(string tableName) { TableName = tableName; }
        public string TableName { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class PrimaryKeyAttribute : Attribute { }
}
