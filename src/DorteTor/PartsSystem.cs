/*
 * Keeps one equipped part per ePartsType, built by copying a pooled part's skinned renderers onto
 * a target skeleton. Equip spawns the part prefab only as a source and clones each renderer under
 * the parent with bones remapped by name. It then returns the source to its pool and destroys the
 * old same-type part before recording the new one. The dictionary of equipped parts is the only
 * state, and the delete, texture and reel-material calls all read it by type.
 */
using BaseFrame;
using DorteTor.Data;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor
{
    public class PartsSystem
    {
        /// <summary>
        /// Each entry's Instance is the last renderer copy made, and Copies holds every copy,
        /// including that one, so all of them can be destroyed.
        /// </summary>
        readonly Dictionary<BaseFrame.BF_Enum.ePartsType, PartsDesc> _partsDict = new Dictionary<BaseFrame.BF_Enum.ePartsType, PartsDesc>();
        private class PartsDesc
        {
            public tb_Parts Record;
            public GameObject Instance;
            public List<GameObject> Copies = new List<GameObject>();
        }
        public PartsSystem() {}


        public void Equip(Transform parent, int[] partsIndices)
        {
            partsIndices.ForEach(x => Equip(parent, x));
        }
        
        public GameObject Equip(Transform parent, int partsIndex)
        {
            var record = tb_Parts.Manager.GetItemByIndex(partsIndex);
            var type = (BaseFrame.BF_Enum.ePartsType)record.Type;
            // Re-equipping the index already worn for this type returns the stored instance
            // without copying again.
            if (_partsDict.ContainsKey(type) && _partsDict[type].Record.Index == partsIndex) {
                return _partsDict[type].Instance;
            }

            var category = BF_PoolManager.ePoolMgrCategory.PlayerParts;
            // Parts whose record name contains NPC are pooled under PartnerParts and all others
            // under PlayerParts; the same category is used to despawn the source.
            if (record.Name.Contains("NPC"))
            {
                category = BF_PoolManager.ePoolMgrCategory.PartnerParts;
            }
            var obj = BF_PoolManager.Instance.SpawnParts(category, record.Name, true);
            GameObject newObj = null;
            var copies = new List<GameObject>();

            var renderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
            // Each renderer is copied under the parent and remapped by bone name, so the parent
            // must contain every bone name the part uses. With several renderers, every copy is
            // tracked and the last one is returned.
            foreach (var renderer in renderers) {
                newObj = BaseFrame.Shortcuts.Instantiate(renderer.gameObject, parent);
                copies.Add(newObj);
                var newRenderer = newObj.GetComponent<SkinnedMeshRenderer>();
                var newBones = new Transform[renderer.bones.Length];
                for (int x = 0; x < renderer.bones.Length; ++x) {
                    newBones[x] = BF_Util.FindObject(parent.gameObject, renderer.bones[x].name).transform;
                }
                newRenderer.bones = newBones;
                newRenderer.sharedMesh = renderer.sharedMesh;
                newRenderer.materials = renderer.materials ?? newRenderer.materials;
                newRenderer.rootBone = BF_Util.FindObject(parent.gameObject, renderer.rootBone.name).transform;
            }

            // The pooled object served only as a copy source and goes straight back to the pool.
            BF_PoolManager.Instance.DeSpawn(category, obj);

            // Runs after copying, so the new meshes exist before the previous part of this type is
            // destroyed and its entry dropped.
            DeleteParts((BF_Enum.ePartsType)record.Type);

            _partsDict.SetOrAdd(type, new PartsDesc(){ Record = record, Instance = newObj, Copies = copies});

            return newObj;
        }

        public void DeleteParts(BaseFrame.BF_Enum.ePartsType partsType)
        {
            if (_partsDict.ContainsKey(partsType)) {
                var partsDesc = _partsDict[partsType];
                GameObject.Destroy(partsDesc.Instance);
                // Destroying every copy, not just Instance, removes all meshes of a multi-renderer
                // part.
                partsDesc.Copies.ForEach(x => GameObject.Destroy(x));
                partsDesc.Record = null;
                partsDesc.Instance = null;
                _partsDict.Remove(partsType);
            }
        }

        /// <summary>
        /// Destroys every tracked instance and copy before clearing the dictionary.
        /// </summary>
        public void DeleteAllParts()
        {
            _partsDict.Values.ForEach(x => GameObject.Destroy(x.Instance));
            _partsDict.Values.ForEach(x => x.Copies.ForEach(c => GameObject.Destroy(c)));
            _partsDict.Clear();
        }

        public void SetTexture(BaseFrame.BF_Enum.ePartsType partsType, Texture2D texture)
        {
            if (!_partsDict.ContainsKey(partsType)) {
                return;
            }

            var materials = _partsDict[partsType].Instance.GetComponent<SkinnedMeshRenderer>().materials;
            // A reel retextures only the first material whose name contains Reel, leaving its
            // other materials such as the line untouched; any other type retextures material 0.
            if (partsType == BaseFrame.BF_Enum.ePartsType.Reel) {
                foreach (var m in materials)
                {
                    if (!m.name.Contains("Reel")) {
                        continue;
                    }
                    m.mainTexture = texture;
                    break;
                }
            }
            else {
                materials[0].mainTexture = texture;
            }
        }

        public Material[] GetReelMeterial()
        {
            // Without an equipped reel an empty array is returned, so callers can loop over the
            // result without a null check.
            if (!_partsDict.ContainsKey(BaseFrame.BF_Enum.ePartsType.Reel) || _partsDict[BaseFrame.BF_Enum.ePartsType.Reel] == null) {
                return new Material[] { };
            }

            return _partsDict[BaseFrame.BF_Enum.ePartsType.Reel].Instance.GetComponent<SkinnedMeshRenderer>().materials;
        }
    }
}
