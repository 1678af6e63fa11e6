/*
 * Reads shop items and VIP packages from one XML file whose root holds a CommonConf section of
 * Shop elements and a VipConf section of Vip elements. These fill m_saleItems and m_vipItems, both
 * keyed by itemId. GetShopConf looks up sale items only; VIP data is read from m_vipItems
 * directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

public class ShopConfigManager
{
	/// <summary>
	/// 销售商品的信息配置表
	/// </summary>
	public Dictionary<UInt16,ShopConf> m_saleItems = new Dictionary<UInt16,ShopConf>();
	public Dictionary<UInt16,ShopVipConf> m_vipItems = new Dictionary<UInt16,ShopVipConf>();
	
	
	private ShopConfigManager(){}
    private static ShopConfigManager s_instance = null;
    public static ShopConfigManager Instance()
    {
        if (s_instance == null) s_instance = new ShopConfigManager();
        return s_instance;
    }

	
	public bool Load(string xmlFile_, bool loadfile)
	{
		XDocument xdoc = null;
		
		if( Application.platform == RuntimePlatform.Android)
		{
			WWW www = new WWW(xmlFile_);
			while(!www.isDone)
			{
			}
			
			if( www.text.Length > 0 )
			{
				xmlFile_ = www.text;
				loadfile = false;
				Debug.Log("Shop Config xml length:" + xmlFile_.Length);
			}
		}
		
		if(!loadfile)
		{
			xdoc = XDocument.Parse(xmlFile_);
		}
		else 
		{
			xdoc = XDocument.Load(xmlFile_);
		}
		
		if(xdoc == null)
			return false;
		
		
		// Element returns null when the CommonConf section is absent, and the loop then throws
		// NullReferenceException; the VipConf section below behaves the same.
		XElement root = xdoc.Root.Element("CommonConf");
		foreach(XElement sub in root.Elements())
		{
			if(sub.Name == "Shop")
			{
				ShopConf conf = new ShopConf();
				conf.itemId = UInt16.Parse( sub.Attribute("itemId").Value );
				// The price is parsed with invariant culture, so "6.5" reads the same under any
				// locale.
				conf.money = float.Parse( sub.Attribute("money").Value, CultureInfo.InvariantCulture );
				conf.diamond = UInt32.Parse( sub.Attribute("diamond").Value );
				conf.label = byte.Parse( sub.Attribute("label").Value );

                // cooling and paycode are optional, and when absent the fields keep their default
                // values.
                if (sub.Attribute("cooling") != null)
                {
                    conf.coolingtime = UInt32.Parse(sub.Attribute("cooling").Value);
                }

				if( sub.Attribute("paycode") != null)
				{
					conf.paycode = sub.Attribute("paycode").Value;
				}
				// A repeated itemId throws ArgumentException, and so does a second Load, since
				// neither table is cleared.
				m_saleItems.Add(conf.itemId,conf);
			}
		}
		
		
		XElement node = xdoc.Root.Element("VipConf");
		foreach( XElement sub in node.Elements() )
		{
			if(sub.Name == "Vip")
			{
				ShopVipConf conf = new ShopVipConf();
				conf.itemId = UInt16.Parse( sub.Attribute("itemId").Value );
				conf.dailyGold = UInt16.Parse( sub.Attribute("dailyGold").Value );
				conf.holdStaminaCount = UInt16.Parse( sub.Attribute("holdStaminaCount").Value );
				conf.freeItemCount = UInt16.Parse( sub.Attribute("freeItemCount").Value );
				conf.buyStaminacount = UInt16.Parse( sub.Attribute("buyStaminaCount").Value );
				conf.maxStaminaLimit = UInt16.Parse( sub.Attribute("maxStaminaLimit").Value );
				// The discount is a float parsed with invariant culture, while day and diamond are
				// read as UInt16.
				conf.itemPriceDiscount = float.Parse( sub.Attribute("itemPriceDiscount").Value, CultureInfo.InvariantCulture );
				conf.day = UInt16.Parse(sub.Attribute("day").Value);
				conf.diamond = UInt16.Parse(sub.Attribute("diamond").Value);
				m_vipItems.Add(conf.itemId,conf);
			}
		}	
		return true;
	}

	
	/// <summary>
	/// 根据物品ID查询商品配置
	/// </summary>
	public bool GetShopConf(UInt16 itemId_, out ShopConf conf_)
	{
	 	return m_saleItems.TryGetValue(itemId_,out conf_);
	}
}
