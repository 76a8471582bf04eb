/*
 * Gives static access to the MstViewRoot item table, taken from the loaded MemoryDatabase on first
 * use and cached, so the first call must come after MasterdataManager.Load; GetRecordBy looks a
 * record up by key.
 */
using MasterMemory;
using MasterMemory.Tables;
using MessagePack;
using UnityEngine;
using VContainer;

namespace PelbeVik {
    public class MstViewRootModel
    {
        public static MstViewRoot_MMItemTable _mmData;

        public static MstViewRoot_MMItemTable MMData
        {
            get
            {
                if (_mmData == null) {
                    _mmData = SingletonClass<MasterdataManager>.Instance.Data.MstViewRoot_MMItemTable;
                }
                return _mmData;
            }
            private set => _mmData = value;
        }

        public static MstViewRoot_MMItem GetRecordBy(int id)
        {
            return MMData.FindBykey(id);
        }
    }
}
