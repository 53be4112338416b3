/*
 * Spawns drop items and score popups as children of this panel from two prefabs. The static
 * AddDrop and AddScoreDrop forward to the instance stored in Start, so they need Start to have
 * run.
 */
using UnityEngine;
using CS.Codes.Config;
using CS.Codes.Scene;
using CS.Codes.UI.Bean;

namespace CS.Codes.UI
{
    public class MonoDropPanel : MonoBehaviour
    {
        private static MonoDropPanel _inst;
        private Transform myTrans;
        public GameObject dropItemPrefab;
        public GameObject dropScorePrefab;
        public UISlider musicBar;

        void Start()
        {
            _inst = GetComponent<MonoDropPanel>();
            myTrans = transform;
        }

        public static void AddDrop(DataAdapter cfg, Vector3 pos, int index)
        {
            _inst._AddDrop(cfg, pos, index);
        }

        private void _AddDrop(DataAdapter cfg, Vector3 pos, int index)
        {
            GameObject go = (GameObject)GameObject.Instantiate(dropItemPrefab);
            // The parent is set before localPosition, so pos is taken relative to this panel.
            go.transform.parent = myTrans;
            go.transform.localPosition = pos;
            // Drop items start at zero scale, while score popups start at full scale. The index is
            // passed to MonoDropItem.Init unchanged.
            go.transform.localScale = Vector3.zero;
            MonoDropItem mdi = go.GetComponent<MonoDropItem>();
            mdi.Init(cfg, index);
        }

        public static void AddScoreDrop(int score, Vector3 pos)
        {
            _inst._AddScoreDrop(score, pos);
        }

        private void _AddScoreDrop(int score, Vector3 pos)
        {
            GameObject go = (GameObject)GameObject.Instantiate(dropScorePrefab);
            go.transform.parent = myTrans;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = pos;
            MonoScoreItem msi = go.GetComponent<MonoScoreItem>();
            msi.Init(score);
        }
    }
}
