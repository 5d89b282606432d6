/*
 * Scene-side registry of prefab lists, filled in the inspector and looked up by name without
 * regard to case. Each lookup lowercases both the query and each prefab name. The monster, stage,
 * SSA and particle lists are exposed as-is through properties, so a caller that modifies a
 * returned list changes the registry. Refresh extends the SSA and particle lists at runtime from a
 * ResourceCache, sorting prefabs by a "sef_" or "pef_" name prefix. GetStagePrefabName only builds
 * a name and does not consult the stage list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Engine
{
    /// <summary>
    /// シーンにオブジェクトとして存在するアセット管理クラス
    /// </summary>
    public class AssetsController : SingletonBase<AssetsController>
    {
        [SerializeField]
        bool _setupPrefabs = false;

        [SerializeField]
        List<GameObject> _monsters = new List<GameObject>();

        [SerializeField]
        List<GameObject> _stages = new List<GameObject>();

        [SerializeField]
        List<GameObject> _ssas = new List<GameObject>();

        [SerializeField]
        List<GameObject> _particles = new List<GameObject>();

        /// <summary>
        /// モンスタープレハブのリスト
        /// </summary>
        public List<GameObject> MonsterPrefabs
        {
            get
            {
                return _monsters;
            }
        }

        /// <summary>
        /// ステージプレハブのリスト
        /// </summary>
        public List<GameObject> StagePrefabs
        {
            get
            {
                return _stages;
            }
        }

        public List<GameObject> SSAPrefabs
        {
            get
            {
                return _ssas;
            }
        }

        public List<GameObject> ParticlePrefabs
        {
            get
            {
                return _particles;
            }
        }

        /// <summary>
        /// モンスタープレファブを見つけます。
        /// </summary>
        /// <param name="modelId">モンスターのModelId</param>
        /// <returns></returns>
        public GameObject GetMonsterPrefab( string modelId )
        {
            // Both sides are lowercased, so "Mon001" finds a prefab named "mon001"; null slots are
            // skipped, a miss is logged and returns null, and a null modelId throws here.
            modelId = modelId.ToLower();

			GameObject retPrefab = this._monsters.Find(item => item != null && item.name.ToLower() == modelId);
			if (retPrefab == null) {
				GameHelper.Log("prefab "+modelId+" not found.");
			}
			return retPrefab;
        }

        /// <summary>
        /// ステージプレファブ名を取得します。
        /// </summary>
        /// <param name="areaNo">エリアNo</param>
        /// <param name="stageNo">ステージNo</param>
        /// <param name="difficulty">難易度</param>
        /// <returns></returns>
        public string GetStagePrefabName( int areaNo, int stageNo, int difficulty )
        {
            // The difficulty indexes this string, so 0 and 1 both give 'a' and 2 gives 'b'; areaNo
            // 1, stageNo 12, difficulty 2 yields "Ar001St012b". A negative difficulty or one above
            // 26 throws IndexOutOfRangeException, and numbers above 999 print with more than three
            // digits.
            const string DIFFICULTY_NAME = "aabcdefghijklmnopqrstuvwxyz";

            var stageId = string.Format("Ar{0:D3}St{1:D3}", areaNo, stageNo) + DIFFICULTY_NAME[difficulty];
            return stageId;
        }

        public GameObject GetSSAPrefab(string name)
        {
            name = name.ToLower();
            // Returns the first case-insensitive match or null; unlike GetMonsterPrefab, entries
            // are read without a null check.
            return _ssas.Find(item => item.name.ToLower() == name);
        }

        public GameObject GetParticlePrefab(string name)
        {
            name = name.ToLower();
            return _particles.Find(item => item.name.ToLower() == name);
        }
        #region MonoBehaviour Methods

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Awake()
        {
            if (CheckInstance())
            {

            }
        }
        #endregion

        public void Refresh(ResourceCache cache = null)
        {
            if (cache == null)
            {
                // Without an argument, prefabs come from Director.EffectResource.
                cache = Director.EffectResource;
            }

            foreach (var assetItem in cache.Items)
            {
                // Items whose Data is not a GameObject are skipped.
                var prefab = assetItem.Data as GameObject;
                if (prefab != null)
                {
                    string lowerCase = prefab.name.ToLower();
                    // Names with neither prefix are ignored.
                    if (lowerCase.StartsWith("sef_"))
                    {
                        // Compares stored names exactly with the lowercased name; because added
                        // prefabs are renamed to lowercase first, calling Refresh again with the
                        // same cache adds no duplicates.
                        if (null == _ssas.Find(ssa => { return ssa.name == lowerCase; }))
                        {
                            // Renames the prefab object itself, so later lookups and duplicate
                            // checks see the lowercase name.
                            prefab.name = lowerCase;
                            _ssas.Add(prefab);
                        }
                    }
                    else if (lowerCase.StartsWith("pef_"))
                    {
                        if (null == _particles.Find(pef => { return pef.name == lowerCase; }))
                        {
                            prefab.name = lowerCase;
                            _particles.Add(prefab);
                        }
                    }
                }
            }
        }

    }
}
