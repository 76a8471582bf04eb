/*
 * MonoBehaviour that only logs its Unity lifecycle callbacks; RootInst creates it under itself in
 * LoadGameUser and destroys it in UnLoadGameUser.
 */
using UnityEngine;
using VContainer;
using R3;

namespace PelbeVik {
    public class GameUserCentre : MonoBehaviour
    {
        void Awake()
        {
            Debug.Log("RootGameInst Awake....");
        }

        void Start()
        {
            Debug.Log("RootGameInst Start....");
        }

        private void OnEnable()
        {
            Debug.Log("RootGameInst OnEnable....");
        }

        private void OnDisable()
        {
             Debug.Log("RootGameInst OnDisable....");
        }

        void OnDestroy()
        {
            Debug.Log("RootGameInst OnDestroy....");
        }
    }
}
