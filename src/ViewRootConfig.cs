/*
 * Asset mapping each root name to its BaseRoot prefab; getRootSetting returns the first entry with
 * that key, or null if none matches.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "ViewRootConfig", menuName = "ScriptableObjects/Config/ViewRootConfig")]
public class ViewRootConfig : ScriptableObject {
    [Serializable]
    public class Setting {
        public SceneConst.RootName key;
        public BaseRoot prefab;
    }

    public List<Setting> settings;

    public Setting getRootSetting(SceneConst.RootName key) {
        return settings.Find(e => e.key == key);
    }
}
