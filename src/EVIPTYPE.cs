/// <summary>
/// VIP shop items, keys of ShopConfigManager.m_vipItems (itemId in shopConf.xml).
/// </summary>
public class EVIPTYPE
{
	public const ushort VIP_BUY_ITEM = 101;
}
