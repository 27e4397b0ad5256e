/*
 * Keeps at most one pooled accessory object per PartnerItemType attached to a character's bones,
 * and swaps, removes or retextures it by type. Equip looks up the item record and reuses the entry
 * when that exact index is already worn. Otherwise it spawns the model from the PartnerAccessories
 * pool, parents it under the named bone and hands its spring bones to the character's
 * SpringManager. Only then does it despawn the previous accessory of that type and store the new
 * one.
 */
using BaseFrame;
using DorteTor.Data;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor
{
    public class AccessoriesSystem
    {
        /// <summary>
        /// Maps each accessory type to what is currently worn for it; only Equip adds entries and
        /// only DeleteAccessories removes them.
        /// </summary>
        readonly Dictionary<PartnerItemType, PartsDesc> _partsDict = new Dictionary<PartnerItemType, PartsDesc>();
        private class PartsDesc
        {
            public tb_PartnerItemEx Record;
            public Transform Instance;
        }


        public AccessoriesSystem() {}

        /// <summary>
        /// Equips in array order, so when two indices share an item type the later one replaces the
        /// earlier.
        /// </summary>
        public void Equip(Transform parent, int[] accessoriesIndices)
        {
            accessoriesIndices.ForEach(x => Equip(parent, x));
        }
        
        public GameObject Equip(Transform parent, int accessoriesIndex)
        {
            var record = tb_PartnerItem.Manager.GetItemByIndex(accessoriesIndex);
            var type = record.ItemType;
            // Equipping the index already worn for this type returns the existing object without
            // respawning.
            if (_partsDict.ContainsKey(type) && _partsDict[type].Record.Index == accessoriesIndex) {
                return _partsDict[type].Instance.gameObject;
            }

            // The record's ItemPartsType is cast to the bone enum, and the enum member's name is
            // the child object name searched for under parent.
            var bone = (BaseFrame.BF_Enum.eAccessoriesBone)record.ItemPartsType;
            var boneParent = BF_Util.FindObject(parent.gameObject, bone.ToString());

            // The pool key is built from the index, e.g. index 12 spawns NPC_Item_12.
            string modelName = string.Format("NPC_Item_{0}", accessoriesIndex);
            Transform accessoriesObj = BF_PoolManager.Instance.SpawnAccessories(BF_PoolManager.ePoolMgrCategory.PartnerAccessories, modelName, false);
            // For every bone except the hair root, the world position and local rotation the
            // spawned object had before reparenting are reapplied as local offsets under the bone;
            // the hair root keeps what the reparent call leaves.
            if (bone != BaseFrame.BF_Enum.eAccessoriesBone.DM_Hair_Root)
            {
                Vector3 bkPos = accessoriesObj.position;
                Vector3 bkRot = accessoriesObj.localEulerAngles;
                accessoriesObj.SetParentLocalReset(boneParent.transform);
                accessoriesObj.localPosition = bkPos;
                accessoriesObj.localEulerAngles = bkRot;
            }
            else
            {
                accessoriesObj.SetParentLocalReset(boneParent.transform);
            }
            SetSpringBone(parent, accessoriesObj);

            // Runs after the new object exists, so the old same-type accessory is despawned and
            // its entry removed just before the new entry is stored.
            DeleteAccessories(record.ItemType);

            _partsDict.SetOrAdd(type, new PartsDesc {Record = record, Instance = accessoriesObj});

            return accessoriesObj.gameObject;
        }

        /// <summary>
        /// Overwrites rather than appends to the SpringManager's springBones; an accessory without
        /// spring bones leaves the manager untouched.
        /// </summary>
        void SetSpringBone(Transform parent, Transform accessoriesObj)
        {
            UnityChan.SpringBone[] springBoneArray = accessoriesObj.GetComponentsInChildren<UnityChan.SpringBone>();

            if (0 < springBoneArray.Length)
            {
                UnityChan.SpringManager springManager = parent.GetComponentInChildren<UnityChan.SpringManager>();
                springManager.springBones = springBoneArray;
            }
        }

        public void DeleteAccessories(PartnerItemType accessoriesType)
        {
            if (_partsDict.ContainsKey(accessoriesType)) {
                var desc = _partsDict[accessoriesType];
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.PartnerAccessories, desc.Instance);
                desc.Record = null;
                desc.Instance = null;
                _partsDict.Remove(accessoriesType);
            }
        }

        /// <summary>
        /// Does nothing for a type not worn; writing through material gives this renderer its own
        /// material instance.
        /// </summary>
        public void SetTexture(PartnerItemType accessoriesType, Texture2D texture)
        {
            if (!_partsDict.ContainsKey(accessoriesType)) {
                return;
            }

            _partsDict[accessoriesType].Instance.GetComponent<SkinnedMeshRenderer>().material.mainTexture = texture;
        }
    }
}
