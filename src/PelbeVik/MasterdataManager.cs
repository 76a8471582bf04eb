/*
 * Loads the MMAutoMaster TextAsset from Resources asynchronously and builds the MemoryDatabase
 * from its bytes; Data stays null until Load completes.
 */
using System;
using Cysharp.Threading.Tasks;
using MasterMemory;
using MessagePack;
using UnityEngine;

namespace PelbeVik
{
     class MasterdataManager : SingletonClass<MasterdataManager>
     {
         public MemoryDatabase Data;


        public async UniTask Load()
        {
            //byte配列が読み込まれるので、それを使ってMemoryDatabaseのインスタンスを作ります。
            var req = Resources.LoadAsync<TextAsset>("MMAutoMaster");
            await req;
            var asset = req.asset as TextAsset;
            Data = new MemoryDatabase(asset.bytes);

        }
    }
}
