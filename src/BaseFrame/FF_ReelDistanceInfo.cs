/*
 * Shows the reel distance readout. While inactive, SetInitData and SetDistance return without
 * touching the text. Refresh redraws the last stored raw distance, so the readout can be
 * recomputed, for example after the unit setting changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
	public class FF_ReelDistanceInfo : MonoBehaviour
	{
		public GameObject distanceInfoObj;

		public Text txtTitle;
		public Text txtDistance;
		public Text txtDistanceUnit;

		float distance;
		string strUnit;
		bool isActive;

		FF_InGame_Ui inGame;

		public void Init(bool _isActive)
		{
			SetActive(_isActive);
			SetInitData();
		}

		public void SetActive(bool _isActive)
		{
			isActive = _isActive;
			distanceInfoObj.SetActive(_isActive);
		}

		public void SetDistanceInfoPos(float x, float y, float z)
		{
			distanceInfoObj.transform.localPosition = new Vector3(x, y, z);
		}

		public void SetInitData()
		{
			if (isActive == false)
			{
				return;
			}
			SetDistance(0);
		}

		public void SetDistance(float nowDistanceValue)
		{
			if (isActive == false)
			{
				return;
			}

			// The unconverted value is stored, so Refresh always converts again from the raw
			// number.
			distance = nowDistanceValue;

			if (BF_Singleton<BF_DataManager>.Instance.distanceUnitType == BF_Enum.eUnitType.m)
			{
				strUnit = BF_Enum.eUnitType.m.ToString();
			}
			else if (BF_Singleton<BF_DataManager>.Instance.distanceUnitType == BF_Enum.eUnitType.ft)
			{
				// For the ft setting the value is multiplied by 100, converted to yards and
				// truncated to int before display. The "F1" format then shows it as, for example,
				// 12.0. For any other unit type, the previous label is kept and the value is not
				// converted.
				nowDistanceValue = (int)BF_Util.ConvertUnit(nowDistanceValue * 100, BF_Enum.eUnitType.yd);
				strUnit = BF_Enum.eUnitType.yd.ToString();
			}

			txtDistanceUnit.text = string.Format("{0}", strUnit);
			txtDistance.text = string.Format("{0:F1}", nowDistanceValue);
		}

		public void Refresh()
		{
			SetDistance(distance);
		}
	}
}
