/// <summary>
/// 보유 아이템 한 칸. 서버의 아이템(idx)과 테이블(Item) 값을 함께 가진다.
/// inventorySlotType은 eInventorySlotType(Item, StackItem, Empty, AddSlot) 값이다.
/// </summary>
public class ItemInfo
{
    public int itemUId;             // 서버 idx
    public int itemType;            // BF_Enum.eItemType
    public int itemIndex;           // Item 테이블 Index
    public bool isEquipment;        // 장착 여부
    public int reinforceCount;      // 강화 단계
    public int durability;          // 남은 내구도 (캡슐은 남은 횟수)
    public int maxDurability;       // 테이블 Durability
    public int itemRarity;
    public int reinforceType;
    public int itemSetType;
    public int haveCount;           // 보유 수량 (스택 아이템)
    public int inventorySlotType;
    public int newMarkCount;        // 0보다 크면 new 표시
}
