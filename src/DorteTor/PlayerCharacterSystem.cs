/*
 * Player version of the character that loads its base model from the PlayerParts pool and equips
 * rod and reel parts on it. Part indices are derived from a mesh type and a parts type.
 * RefreshRodAndReel pulls the equipped rod, reel and line from the inventory view model to swap
 * meshes, apply textures and tint the line material carried on the reel.
 */
using DorteTor.Data;
using BaseFrame;
using static BaseFrame.BF_Enum;
using UnityEngine;

namespace DorteTor
{
    public class PlayerCharacterSystem : CharacterSystem
    {
        public PlayerCharacterSystem() {}

        public GameObject LoadRodAndReel(int meshType, int baseBodyId, int rodPartsType = 0, int reelPartsType = 0)
        {
            // Mirrors CharacterLoad_NPC but uses the PlayerParts pool both to despawn the old base
            // and to spawn the new one.
            if (_baseObject != null) {
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.PlayerParts, _baseObject.transform);
            }

            var record = tb_Parts.Manager.GetItemByIndex(baseBodyId);
            _baseObject = BF_PoolManager.Instance.SpawnParts(BF_PoolManager.ePoolMgrCategory.PlayerParts, record.Name, true).gameObject;
            _baseObject.transform.SetParent(transform);

            _partsSystem.DeleteAllParts();

            // A parts type of zero or less skips the lookup and leaves the index at 0, which the
            // checks below treat as nothing to equip.
            int rodPartsIndex = 0 < rodPartsType ? GetPartsIndex(meshType, rodPartsType) : 0;
            int reelPartsIndex = 0 < reelPartsType ? GetPartsIndex(meshType, reelPartsType) : 0;

            if (0 < rodPartsIndex) {
                _partsSystem.Equip(_baseObject.transform, rodPartsIndex);
            }

            if (0 < reelPartsIndex) {
                _partsSystem.Equip(_baseObject.transform, reelPartsIndex);
            }

            // The Animator is rebound after the parts are attached, so it binds against the new
            // base hierarchy.
            _animator = _baseObject.GetComponent<Animator>();
            _animator.Rebind();

            return _baseObject;
        }

        /// <summary>
        /// Packs the two values into one table index: base + meshType * 10 + partsType, e.g. mesh
        /// type 2 with parts type 3 gives base + 23.
        /// </summary>
        int GetPartsIndex(int _MeshType, int _partsType)
        {
            int rodPartsIndex = 0;
            rodPartsIndex += BF_Define.PLAYER_BASE_PARTS_INDEX;
            rodPartsIndex += _MeshType * 10;
            rodPartsIndex += _partsType;
            return rodPartsIndex;
        }

        public void ExchangePlayerParts(int meshType, int partsType)
        {
            int rodPartsIndex = GetPartsIndex(meshType, partsType);

            ExchangeParts(rodPartsIndex);
        }

        public void RefreshRodAndReel()
        {
            //로드
            var inventoryViewModel = GameIoc.InventoryViewModel;
            ExchangePlayerParts(
                inventoryViewModel.GetEquipItemMeshType(eItemType.Rod),
                inventoryViewModel.GetEquipItemPartsType(eItemType.Rod)
                );
            //릴
            ExchangePlayerParts(
                inventoryViewModel.GetEquipItemMeshType(eItemType.Reel),
                inventoryViewModel.GetEquipItemPartsType(eItemType.Reel)
                );
            
            //텍스처 교체
            //rod
            var itemInfo = GameIoc.InventoryViewModel.GetEquipItemInfoFromType(eItemType.Rod);
            var rodTexture = BF_App.Instance.GetTextureEquipItem(itemInfo.itemType, itemInfo.itemIndex);
            // The equipped item's parts type is cast straight to ePartsType, so it must equal the
            // key the part was stored under for the texture to apply.
            SetTextureParts((ePartsType)GameIoc.InventoryViewModel.GetEquipItemPartsType(eItemType.Rod), rodTexture);
            //reel
            itemInfo = GameIoc.InventoryViewModel.GetEquipItemInfoFromType(eItemType.Reel);

            var reelTexture = BF_App.Instance.GetTextureEquipItem(itemInfo.itemType, itemInfo.itemIndex);
            SetTextureParts((ePartsType)GameIoc.InventoryViewModel.GetEquipItemPartsType(eItemType.Reel), reelTexture);
            //낚시줄 로드.. 릴에 같이 스폰되는데 이걸로는 어쩔 수 없겠다. 낚시줄 메터리얼은 릴 오브젝트에 달린 놈인걸. 
            //메터리얼에 색깔을 변경시켜 주는 방식으로!!!
            itemInfo = GameIoc.InventoryViewModel.GetEquipItemInfoFromType(eItemType.Line);
            var reelMeterials = GetReelPartsMeterial();
            var record = TableData.Instance.GetItem(itemInfo.itemIndex);
            Color color;
            // The line colour comes from the third LineColor entry of the line item's record. If
            // it does not parse as an HTML colour, the line keeps its current colour; otherwise
            // the first reel material whose name contains Lines is tinted.
            if (ColorUtility.TryParseHtmlString(record.LineColor[2], out color))
            {
                for (int i = 0; i < reelMeterials.Length; ++i)
                {
                    if (reelMeterials[i].name.Contains("Lines")) {
                        reelMeterials[i].color = color;
                        break;
                    }
                }
            }
        }
    }
}
