/*
 * Component that owns one character's pooled base model plus the parts and accessories layered
 * onto it. CharacterLoad_NPC must run first: it replaces the base object and clears parts, and
 * every Exchange call attaches to that base. ExchangeBody equips the body part, then writes skin
 * and dress textures into matching materials of its renderer. The remaining public methods forward
 * to PartsSystem or AccessoriesSystem.
 */
using DorteTor.Data;
using BaseFrame;
using static BaseFrame.BF_Enum;
using UnityEngine;

namespace DorteTor
{
    public class CharacterSystem : MonoBehaviour
    {
        protected GameObject _baseObject;
        protected GameObject _bodyObject;
        protected Animator _animator;
        protected PartsSystem _partsSystem = new PartsSystem();

        protected AccessoriesSystem _accessoriesSystem = new AccessoriesSystem();
        int _bodyIndex;

        public GameObject BaseObject { get { return _baseObject; } }
        public GameObject BodyObject { get { return _bodyObject; } }

        public GameObject CharacterLoad_NPC(eCharacterType _characterType, int _baseBodyId)
        {
            // A previously loaded base goes back to the PartnerParts pool before the new one is
            // spawned, so reloading does not stack models.
            if (_baseObject != null) {
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.PartnerParts, _baseObject.transform);
            }


            var record = tb_Parts.Manager.GetItemByIndex(_baseBodyId);
            _baseObject = BF_PoolManager.Instance.SpawnParts(BF_PoolManager.ePoolMgrCategory.PartnerParts, record.Name, true).gameObject;
            _baseObject.transform.SetParent(transform);

            // Existing part copies were parented under the old base, so they are destroyed here
            // before anything is attached to the new base.
            _partsSystem.DeleteAllParts();

            _animator = _baseObject.GetComponent<Animator>();
            // Rebind makes the Animator re-resolve its bindings against the newly spawned
            // hierarchy.
            _animator.Rebind();

            return _baseObject;
        }

        public void DeleteAllParts()
        {
            _partsSystem.DeleteAllParts();
        }

        public GameObject ExchangeParts(int partsId)
        {
            return _partsSystem.Equip(_baseObject.transform, partsId);

        }

        public void ExchangeBody(int partnerIndex, int bodyIndex)
        {
            _bodyObject = ExchangeParts(bodyIndex);
            // Equip returns null when the part has no skinned renderer, so the body is then looked
            // up by name under this object, e.g. Body_5 for bodyIndex 5.
            _bodyObject = _bodyObject ?? BF_Util.FindObject(gameObject, "Body_" + bodyIndex);
            
            var renderer = _bodyObject.GetComponent<SkinnedMeshRenderer>();
            // The skin texture is keyed by partner index and the dress texture by body index. Each
            // goes into the first material whose name contains NPC_Skin or NPC_Item respectively,
            // and a missing match leaves the materials as they were.
            SetTexturePartnerBodySkin(partnerIndex, renderer.materials);
            SetTexturePartnerBodyDress(bodyIndex, renderer.materials);
        }

        void SetTexturePartnerBodySkin(int _partnerIndex, Material[] materials)
        {
            var texture = BF_App.Instance.GetTexturePartnerBodySkin(_partnerIndex);

            foreach (var m in materials)
            {
                if (m.name.Contains("NPC_Skin"))
                {
                    m.mainTexture = texture;
                    break;
                }
            }
        }


        void SetTexturePartnerBodyDress(int _partnerIndex, Material[] materials)
        {
            var texture = BF_App.Instance.GetTexturePartnerBodyDress(_partnerIndex);
            foreach (var m in materials)
            {
                if (m.name.Contains("NPC_Item")) {
                    m.mainTexture = texture;
                    break;
                }
            }
        }



        public void ExchangeAccessories(int accessoriesId)
        {
            _accessoriesSystem.Equip(_baseObject.transform, accessoriesId);
        }

        public void DeleteParts(ePartsType partsType)
        {
            _partsSystem.DeleteParts(partsType);
        }

        public void DeleteAccessories(PartnerItemType boneType)
        {
            _accessoriesSystem.DeleteAccessories(boneType);
        }

        public void SetTextureParts(ePartsType partsType, Texture2D texture)
        {
            _partsSystem.SetTexture(partsType, texture);
        }

        public Material[] GetReelPartsMeterial()
        {
            return _partsSystem.GetReelMeterial();
        }

        public void SetTextureAccessories(PartnerItemType accessoriesBone, Texture2D texture)
        {
            _accessoriesSystem.SetTexture(accessoriesBone, texture);
        }
    }
}
