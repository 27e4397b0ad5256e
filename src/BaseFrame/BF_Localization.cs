using System.Collections.Generic;
using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// Texts of the current language, read from Resources/Localization/&lt;language&gt;.txt: one
	/// "key TAB text" per line, "\n" in a text for a line break. Keys carry their category as a
	/// prefix and are unique across categories. A language without a file uses English; a
	/// missing key gives the key itself.
	/// </summary>
	public class BF_Localization : BF_Singleton<BF_Localization>
	{
		const string PATH = "Localization/";
		const string FALLBACK_LANGUAGE = "English";

		string _language = FALLBACK_LANGUAGE;
		Dictionary<string, string> _texts;

		public void Init()
		{
			Load();
		}

		public string GetCurrentLanguage()
		{
			return _language;
		}

		public void SetCurrentLanguage(string language)
		{
			_language = language;
			if (_texts != null)
				Load();
		}

		public string GetText(string key, eTextCategory category = eTextCategory.Common)
		{
			if (_texts == null)
				Load();
			string text;
			return _texts.TryGetValue(key, out text) ? text : key;
		}

		public string GetTextCommon(string key)
		{
			return GetText(key, eTextCategory.Common);
		}

		/// <summary>
		/// The message for a server result code.
		/// </summary>
		public string GetProtocolResult(int code)
		{
			return GetText("ProtocolResult_" + code, eTextCategory.ProtocolResult);
		}

		public string GetAbilityName(BF_Enum.eAbilityType ability)
		{
			return GetText("AbilityName_" + (int)ability, eTextCategory.AbilityName);
		}

		public string GetFishbowlName(int fishbowlIndex)
		{
			return GetText("PartnerFishBowl_Name_" + fishbowlIndex, eTextCategory.PartnerFishBowl);
		}

		/// <summary>
		/// A format with {0} for the effect's value.
		/// </summary>
		public string GetPartnerFishingEffectName(int effectType)
		{
			return GetText("PartnerFishing_Effect_" + effectType, eTextCategory.PartnerFishing);
		}

		void Load()
		{
			_texts = new Dictionary<string, string>();
			TextAsset asset = Resources.Load<TextAsset>(PATH + _language);
			if (asset == null)
				asset = Resources.Load<TextAsset>(PATH + FALLBACK_LANGUAGE);
			if (asset == null)
				return;

			foreach (string line in asset.text.Split('\n'))
			{
				int tab = line.IndexOf('\t');
				if (tab <= 0)
					continue;
				_texts[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}
}
