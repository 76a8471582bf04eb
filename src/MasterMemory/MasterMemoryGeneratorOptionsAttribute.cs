/*
 * Declares an attribute allowed once per assembly, holding a class-name prefix that defaults to
 * empty, an optional namespace and a boolean flag.
 */
#pragma warning disable CS8618

using System;

namespace MasterMemory
{
    // additional attribute

    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    internal sealed class MasterMemoryGeneratorOptionsAttribute : Attribute
    {
        public string PrefixClassName { get; set; } = "";
        public string? Namespace { get; set; }
        public bool IsReturnNullIfKeyNotFound { get; set; }
    }
}
