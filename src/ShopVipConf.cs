using System;

/// <summary>
/// VIP offer config, one per VipConf/Vip element of shopConf.xml (ShopConfigManager.Load).
/// </summary>
public class ShopVipConf
{
	public ushort itemId;
	public ushort dailyGold;
	public ushort holdStaminaCount;
	public ushort freeItemCount;
	public ushort buyStaminacount;
	public ushort maxStaminaLimit;
	public float itemPriceDiscount;
	public ushort day;
	public ushort diamond;
}
