/*
 * One row of the master cup ranking list. A null record shows dashes in white. Otherwise the score
 * is formatted by the current cup type, and the player's own row, matched by nickname, is tinted
 * myRecordColor.
 */
using BaseFrame;
using DorteTor.Service;
using UnityEngine;
using UnityEngine.UI;

public class InGameMasterCupRankingListUnit : MonoBehaviour
{
    [SerializeField]
    private BaseFrame.FF_InGame_MasterCupRankingInfo masterCupRankingInfoUi;

    [SerializeField]
    private Text textRanking;

    [SerializeField]
    private Text textNickName;

    [SerializeField]
    private Text textRecord;

    [SerializeField]
    private Color myRecordColor;

    public void SetActive(bool _isActive)
    {
        this.gameObject.SetActive(_isActive);
    }

    // 빈 데이터
    public void SetData(DorteTor.Service.Param.Ranking _record)
    {
        // Colour starts at white on every call, so a reused row does not keep an old highlight.
        var color = Color.white;

        if (_record == null)
        {
            textRanking.text = "-";
            textNickName.text = "-";
            textRecord.text = "-";

            textRanking.color = color;
            textNickName.color = color;
            textRecord.color = color;
        } else
        {
            textRanking.text = _record.rank.ToString();
            textNickName.text = _record.nickname;

            string strRecord = string.Empty;
            string strUnit = string.Empty;

            switch (BF_Singleton<BF_DataManager>.Instance.masterCupType)
            {
                case BF_Enum.eMasterCupType.UFF:
                    strRecord = _record.score.ToString();
                    break;
                case BF_Enum.eMasterCupType.BIG_FISH:
                    // Big fish scores are converted to the chosen size unit, shown with two
                    // decimals and followed by the unit name.
                    strRecord = string.Format("{0:F2}", BF_Util.ConvertUnitFishSize(_record.score));
                    strUnit = BF_Singleton<BF_DataManager>.Instance.distanceUnitType.ToString();
                    break;
                case BF_Enum.eMasterCupType.TIME_ATTACK:
                    // The score is read as milliseconds, e.g. 83456 gives "01:23:456".
                    var ts = System.TimeSpan.FromMilliseconds(_record.score);
                    strRecord = string.Format("{0:D2}:{1:D2}:{2:D3}", ts.Minutes, ts.Seconds, ts.Milliseconds);
                    break;
            }

            // For other cup types both parts are empty, so the text is blank.
            textRecord.text = string.Format("{0}{1}", strRecord, strUnit);

            // The own row is found by exact nickname match, so any other row with the same
            // nickname is tinted too.
            if (string.Equals(BF_Singleton<BF_DataManager>.Instance.playerData.nickName, _record.nickname))
            {
                color = myRecordColor;
            }

            textRanking.color = color;
            textNickName.color = color;
            textRecord.color = color;
        }
    }
}
