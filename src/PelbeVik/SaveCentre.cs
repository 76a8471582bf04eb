/*
 * Keeps the best score in an AES-encrypted, Gzip-compressed QuickSave root named SaveData. Setup
 * builds the settings and loads the stored score, so the settings exist before LoadUserData or
 * WriteBestScore uses them; RootInst calls it first in its Start.
 */
using UnityEngine;

namespace PelbeVik {
    public class SaveCentre : SingletonClass<SaveCentre>
    {

        private CI.QuickSave.QuickSaveSettings m_saveSettings;

        public int BestScore {  get; private set; }

        public void Setup() {
            //セーブ設定
             m_saveSettings = new CI.QuickSave.QuickSaveSettings();
            //暗号化方式
            m_saveSettings.SecurityMode = CI.QuickSave.SecurityMode.Aes;
            //暗号鍵
            m_saveSettings.Password = "Password";
            //圧縮方式
            m_saveSettings.CompressionMode = CI.QuickSave.CompressionMode.Gzip;

            LoadUserData();
        }


        //ユーザーデータ取得（ロード）機能
        public  void LoadUserData()
        {
            //データファイルの有無を確認
            if (!CI.QuickSave.QuickSaveBase.RootExists("SaveData"))
            {
                // With no save yet, BestScore stays at its default of 0.
                return;
            }
            CI.QuickSave.QuickSaveReader reader = CI.QuickSave.QuickSaveReader.Create("SaveData", m_saveSettings);

            BestScore = reader.Read<int>("BestScore");
            Debug.Log("BestScore " + BestScore.ToString());
        }
        public void WriteBestScore(int bestScore) {
            Debug.Log("セーブデータ保存先:" + Application.persistentDataPath);
            CI.QuickSave.QuickSaveWriter writer = CI.QuickSave.QuickSaveWriter.Create("SaveData", m_saveSettings);
            writer.Write("BestScore", bestScore);
            // The cached BestScore changes only after the commit, so it matches what was written.
            writer.Commit();
            BestScore = bestScore;
        }

    }

}
