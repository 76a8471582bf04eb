using System.Collections.Generic;
using MasterMemory.Tables;
using MessagePack;

namespace MasterMemory
{
    /// <summary>
    /// The master data: a MessagePack map from each table's name to its rows.
    /// </summary>
    public sealed class MemoryDatabase
    {
        public MstViewRoot_MMItemTable MstViewRoot_MMItemTable { get; private set; }

        public MemoryDatabase(byte[] databaseBinary)
        {
            var tables = MessagePackSerializer.Deserialize<Dictionary<string, MstViewRoot_MMItem[]>>(databaseBinary, MessagePackSerializer.DefaultOptions);
            MstViewRoot_MMItemTable = new MstViewRoot_MMItemTable(tables["MstViewRoot_MMItem"]);
        }
    }
}
