/*
 * Caches one CharacterSystem per partner index as a child of this singleton, creating it on first
 * request and reusing it afterwards. GetCharacter activates the cached character and reapplies its
 * currently equipped costume from the partner view model on every call. ReleaseCharacter parents
 * it back here and hides it, but keeps it in the cache.
 */
using BaseFrame;
using static BaseFrame.BF_Enum;
using DorteTor.Data;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor
{
    public class CharacterManager : MonoBehaviourSingleton<CharacterManager>
    {
        Dictionary<int, CharacterSystem> _characterDict = new Dictionary<int, CharacterSystem>();

        /// <summary>
        /// Drops only the cached references; later GetCharacter calls build new objects.
        /// </summary>
        public void ClearCharacterDict()
        {
            _characterDict.Clear();
        }

        public CharacterSystem GetCharacter(int index)
        {
            if (!_characterDict.ContainsKey(index)) {
                _characterDict.Add(index, CreateCharacter(index));
            }

            var character = _characterDict[index];
            character.gameObject.SetActive(true);

            
            var viewModel = GameIoc.PartnerViewModel;
            var clothesIndices = viewModel.GetEquipsCostumeIndex(new[] { PartnerItemType.Clothes}, index);
            clothesIndices.ForEach(character.ExchangeAccessories);

            var bodyIndex = viewModel.GetEquipCostumeIndex(PartnerItemType.Clothes, index);
            character.ExchangeBody(index, bodyIndex);

            return character;
        }

        /// <summary>
        /// Throws if GetCharacter has not yet created the character for this index.
        /// </summary>
        public CharacterSystem GetCharaterAncherTrans(int index)
        {
            return _characterDict[index];
        }

        CharacterSystem CreateCharacter(int index)
        {
            var obj = Shortcuts.NewGameObject(transform, string.Format("Character_{0}", index));
            var character = obj.AddComponent<CharacterSystem>();
            character.CharacterLoad_NPC(eCharacterType.Npc, index);
            return character;
        }

        public void ReleaseCharacter(CharacterSystem character)
        {
            character.transform.SetParentLocalReset(transform);
            character.gameObject.SetActive(false);
        }
    }
}
