using System.Globalization;
using UnityEngine;
using Xunit;

public class DataModelTests
{
	[Fact(DisplayName = "Hero attributes grow by the card's coefficient per level")]
	public void HeroAttributesGrowWithLevel()
	{
		TestGame.Boot();
		RoleInfo ri = new RoleInfo();
		// Hero 10001: base 30:12:10:14, coefficient 2.5 each.
		Assert.Equal(new ushort[] { 30, 12, 10, 14 }, ri.GetHeroCurrentAtrribute(1, 10001));
		Assert.Equal(new ushort[] { 40, 22, 20, 24 }, ri.GetHeroCurrentAtrribute(5, 10001));
		Assert.Equal(new ushort[4], ri.GetHeroCurrentAtrribute(5, 9999));
	}

	[Fact(DisplayName = "A skill's value is its base plus the per-level increase")]
	public void SkillValueGrowsWithLevel()
	{
		TestGame.Boot();
		RoleInfo ri = new RoleInfo();
		// Skill 20002: 20 points plus 4 a level; skill 20003: 5 percent plus 1 a level.
		Assert.Equal(20f, ri.GetSkillCurrentAttack(20002, 1));
		Assert.Equal(28f, ri.GetSkillCurrentAttack(20002, 3));
		Assert.Equal(7f, ri.GetSkillCurrentAttack(20003, 3));
	}

	[Fact(DisplayName = "On a device with comma decimals the hero card's coefficient 2.5 still reads as 2.5")]
	public void HeroConfigReadsDotDecimalsInCommaLocale()
	{
		TestGame.Boot();
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			HeroConfigManager heroes = new HeroConfigManager();
			heroes.LoadHeroConf(GlobalRef.AbsFilePath("HeroConf.xml"), true);
			HeroConf hero;
			Assert.True(heroes.getHeroConfById(10001, out hero));
			Assert.Equal(2.5f, hero.attackCoefficient[0]);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}
