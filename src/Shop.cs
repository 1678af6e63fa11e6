using UnityEngine;

/// <summary>
/// The Shop scene's screen, on one object with Lottery and LotteryNew. The callers set s_shopType
/// (0 diamond, 1 coin) and s_shopReturnLevel, the screen its return button goes back to: 0 the
/// fight, 2 the hero list, 3 the hero detail, 4 the reward, anything else Main. It holds no
/// purchase for real money.
/// </summary>
public class Shop : MonoBehaviour
{
	public static int s_shopType = 0;
	public static int s_shopReturnLevel = 1;

	/// <summary>
	/// The answer of a gold purchase (ParseShop 6) on the pay overlays.
	/// </summary>
	public void ShowBuyGoldOk(bool ok_)
	{
		GlobalRef.SetActive(ok_ ? ELoadingType.PAY_SUCCESS : ELoadingType.PAY_FAIL, true);
	}

	private void OnReturnClick()
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		switch (s_shopReturnLevel)
		{
			case 0:
				GlobalRef.LoadSceneLevel("Fight");
				break;
			case 2:
				HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_LIST_SURFACE;
				GlobalRef.LoadSceneLevel("Hero");
				break;
			case 3:
				HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_DETAIL_SURFACE;
				GlobalRef.LoadSceneLevel("Hero");
				break;
			case 4:
				GlobalRef.LoadSceneLevel("Reward");
				break;
			default:
				GlobalRef.LoadSceneLevel("Main");
				break;
		}
	}
}
