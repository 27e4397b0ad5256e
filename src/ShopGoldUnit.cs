/*
 * Holds serialized references for a gold shop row's icon and its name, count and price texts,
 * along with a top-info reference and a count field.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

public class ShopGoldUnit : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private Text textName;
    [SerializeField] private Text textCount;
    [SerializeField] private Text textPrice;

    private FF_TopInfo topInfo;
    private int count;

    private void ScrollCellIndex(int _count)
    {

    }

    public void BtnBuy()
    {
        
    }
}
