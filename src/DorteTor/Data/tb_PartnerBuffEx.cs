namespace DorteTor.Data
{
    /// <summary>
    /// The row type that tb_PartnerBuff's Manager and the loader store; it adds nothing to the base row.
    /// </summary>
    public class tb_PartnerBuffEx : tb_PartnerBuff
    {
    }
}
