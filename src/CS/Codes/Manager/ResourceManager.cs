/*
 * Loads prefabs from asset bundles packed in the Android package and caches them by path.
 * GetResPrefab returns the cached prefab or null; on a miss it starts one loading coroutine per
 * path, so callers poll until a value appears. When loading fails a placeholder GameObject is
 * cached instead, so that path then returns the placeholder and is not loaded again.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace CS.Codes.Manager
{
    public class ResourceManager : MonoBehaviour
    {
        private Dictionary<string, GameObject> dictRes = new Dictionary<string, GameObject>();

        private List<string> listLoading = new List<string>();

        /// <summary>
        /// Points inside the package's assets folder; a path of "hero" is requested as this prefix
        /// plus "hero.assetbundle".
        /// </summary>
        static readonly string PathURL = "jar:file://" + Application.dataPath + "!/assets/";

        static ResourceManager _inst;
        public static ResourceManager GetInstance()
        {
            if (_inst == null)
            {
                GameObject go = new GameObject("_ResourceManager");
                _inst = go.AddComponent<ResourceManager>();
                GameObject.DontDestroyOnLoad(go);
            }
            return _inst;
        }

        //返回加载好的资源或null表示正在加载
        public GameObject GetResPrefab(string path)
        {
            if(dictRes.ContainsKey(path))
            {
                return dictRes[path];
            }
            // listLoading keeps repeated calls during a load from starting duplicate coroutines.
            if(!listLoading.Contains(path))
            {
                listLoading.Add(path);
                StartCoroutine(LoadResource(path));
            }
            return null;
        }

        IEnumerator LoadResource(string path)
        {
            WWW bundle = new WWW(PathURL + path + ".assetbundle");
            Debug.Log("Load From:" + bundle.url);

            yield return bundle;

            listLoading.Remove(path);
            
            if (string.IsNullOrEmpty(bundle.error))
            {
                dictRes[path] = (GameObject)bundle.assetBundle.mainAsset;
                // Unload(false) releases the bundle but keeps the already loaded main asset
                // usable.
                bundle.assetBundle.Unload(false);
            }
            else
            {
                Debug.Log("bundle.error:" + bundle.error);
                // The placeholder is parented under the manager, so it persists across scene loads
                // with it.
                dictRes[path] = new GameObject("errorWWW:" + path);
                dictRes[path].transform.parent = gameObject.transform;
            }
            bundle.Dispose();
        }
    }
}
