/*
 * Runs the hero menu scene by keeping at most one of seven panels alive under m_allSurfaceFather.
 * RefHeroSceneShowSurface tears down whatever panel exists, releases atlases and unused assets,
 * then loads the chosen panel's prefab from Resources, points its buttons at this GameObject,
 * parents it and calls Init on the matching script. Those panel scripts are components on this
 * same GameObject, cached in Awake, which then shows the panel named by s_currentSurfaceType. The
 * other statics are shared state not read here; as static fields they keep their values across
 * scene loads and across panel rebuilds.
 */
using UnityEngine;

public class HeroScene : MonoBehaviour 
{
	/// <summary>
	/// Prefab assets from Resources.Load. Each is held only while its panel exists and is nulled
	/// along with it, so this script no longer holds the asset when Resources.UnloadUnusedAssets
	/// runs.
	/// </summary>
	private GameObject m_skillListSurfacePref = null;
	private GameObject m_evolutionSurfacePref = null;
	private GameObject m_devourSurfacePref = null;
	private GameObject m_devourSelectSurfacePref = null;
	private GameObject m_skillSelectSurfacePref = null;
	private GameObject m_heroListSurfacePref = null;
	private GameObject m_heroDetailSurfacePref = null;		

	/// <summary>
	/// Parent for every built panel. If left unassigned, setting transform.parent to null leaves
	/// each panel at the scene root.
	/// </summary>
	public Transform 	m_allSurfaceFather;	

	/// <summary>
	/// Live panel instances. After RefHeroSceneShowSurface at most one is non-null, and these are
	/// the values the Get*Surface methods hand out.
	/// </summary>
	private GameObject 	m_skillListSurface;
	private GameObject 	m_evolutionSurface;
	private GameObject 	m_devourSurface;
	private GameObject 	m_devourSelectSurface;
	private GameObject 	m_skillSelectSurface;
	private GameObject 	m_heroListSurface;
	private GameObject 	m_heroDetailSurface;	

	/// <summary>
	/// Taken from this GameObject in Awake, not from the instantiated prefabs. A missing component
	/// leaves its field null, and the matching Init or refresh call below is skipped.
	/// </summary>
	private SkillListSurface		m_skillListSurfaceCS;
	private	EvolutionSurface 		m_evolutionSurfaceCS;
	private	DevourSurface 			m_devourSurfaceCS;
	private	DevourSelectSurface 	m_devourSelectSurfaceCS;
	private SkillSelectSurface 		m_skillSelectSurfaceCS;
	private HeroListSurface 		m_heroListSurfaceCS;
	private HeroDetailSurface 		m_heroDetailSurfaceCS;

    /// <summary>
    /// Read in Awake to pick the opening panel, and nothing in this class writes it. Left at NONE,
    /// which has no case, Awake reaches the default branch and only logs "Hero Scene Surface Switch
    /// Error: NONE".
    /// </summary>
    public static EPetSurfaceEnum   s_currentSurfaceType = EPetSurfaceEnum.NONE;
    public static ushort            s_heroDetailSubId    = 0;//查看详细选择英雄

    public static EItemType         s_evolutionSelectType= EItemType.SKILL;//进化技能或者皮肤或者英雄
    public static ushort            s_evolutionSelectId  = 0;
    /// <summary>
    /// Six slots, indexed 0 to 5, matching btn_devourIcon0 to btn_devourIcon5 wired on the devour
    /// panel. The array is created once with the type, not per scene.
    /// </summary>
    internal static ulong[]         s_checkDevourItemSubId = new ulong[6];//保存选择要吞噬的卡牌SubId，一定会保存到后台，并且使用也会提前清除。为0为空。
    internal static ushort          s_devourItemSubId    = 0;             //吞噬英雄或技能或皮肤
    internal static EItemType       s_devourSelectType   = EItemType.SKILL;//选择吞噬英雄或技能或皮肤
    internal static uint            s_totalExp           = 0;//该进化或者吞噬所吞噬总经验
	
	/// <summary>
	/// Runs before any Start, so the panel scripts are cached before the opening panel's Init is
	/// called from RefHeroSceneShowSurface at the end.
	/// </summary>
	void Awake()
	{
		if(gameObject != null)
		{		
			m_skillListSurfaceCS	    = gameObject.GetComponent<SkillListSurface> ();
			m_evolutionSurfaceCS 	    = gameObject.GetComponent<EvolutionSurface> ();
			m_devourSurfaceCS		    = gameObject.GetComponent<DevourSurface> ();
			m_devourSelectSurfaceCS     = gameObject.GetComponent<DevourSelectSurface> ();
			m_skillSelectSurfaceCS      = gameObject.GetComponent<SkillSelectSurface> ();
			m_heroListSurfaceCS 	    = gameObject.GetComponent<HeroListSurface> ();
			m_heroDetailSurfaceCS       = gameObject.GetComponent<HeroDetailSurface> ();
				
			RefHeroSceneShowSurface (s_currentSurfaceType);
		}
	}


	void Update ()
	{
	}
	// return null mean surface no active 
	public GameObject GetSkillListSurface()
	{
		// Yields the field as stored: null before the panel is built and again after
		// RefHeroSceneShowSurface tears it down.
		if (m_skillListSurface != null)
			return m_skillListSurface;
		return null;
	}	
	public GameObject GetEvolutionSurface ()
	{	
		if (m_evolutionSurface != null)
			return m_evolutionSurface;
		return null;
	}	
	public GameObject GetDevourSurface()
	{
		if (m_devourSurface != null)
			return m_devourSurface;
		return null;
	}
	public GameObject GetDevourSelectSurface()
	{
		if (m_devourSelectSurface != null)
			return m_devourSelectSurface;
		return null;
	}
	public GameObject GetSkillSelectSurface()
	{
		if (m_skillSelectSurface != null)
			return m_skillSelectSurface;
		return null;
	}
	public GameObject GetHeroListSurface()
	{
		if (m_heroListSurface != null)
			return m_heroListSurface;
		return null;
	}
	public GameObject GetHeroDetailSurface()
	{
		if (m_heroDetailSurface != null)
			return m_heroDetailSurface;
		return null;
	}

	/// <summary>
	/// Shows exactly one panel. Every existing panel is destroyed first, so at most one panel
	/// exists after this call. The selected one is then built anew from its prefab: the panel
	/// references are cleared with the destroy, so the reactivation branches are not taken.
	/// </summary>
	public void RefHeroSceneShowSurface (EPetSurfaceEnum sign)
	{	// deactive all surface
		// Each panel field and its prefab field are set to null with the destroy, because a
		// destroyed panel still compares non-null until the frame ends.
		if (m_skillListSurface != null)
		{
			// Destroy only takes effect at the end of the frame, so deactivating first hides the
			// panel immediately.
			m_skillListSurface.SetActive(false);
			Destroy(m_skillListSurface);
			m_skillListSurface = null;
			// Dropping the prefab reference lets the next build call Resources.Load afresh.
			m_skillListSurfacePref = null;
		}
		if (m_evolutionSurface != null) 
		{
			m_evolutionSurface.SetActive(false);
			Destroy(m_evolutionSurface);
			m_evolutionSurface = null;
			m_evolutionSurfacePref = null;
		}
		if (m_devourSurface != null) 
		{
			m_devourSurface.SetActive(false);
			Destroy(m_devourSurface);
			m_devourSurface = null;
			m_devourSurfacePref = null;
		}
		if (m_devourSelectSurface != null) 
		{
			m_devourSelectSurface.SetActive(false);
			Destroy(m_devourSelectSurface);
			m_devourSelectSurface = null;
			m_devourSelectSurfacePref = null;
		}
		if (m_skillSelectSurface != null) 
		{
			m_skillSelectSurface.SetActive(false);
			Destroy(m_skillSelectSurface);
			m_skillSelectSurface = null;
			m_skillSelectSurfacePref = null;
		}
		if (m_heroListSurface != null) 
		{
			m_heroListSurface.SetActive(false);
			Destroy(m_heroListSurface);
			m_heroListSurface = null;
			m_heroListSurfacePref = null;
		}
		if (m_heroDetailSurface != null) 
		{
			m_heroDetailSurface.SetActive(false);
			Destroy(m_heroDetailSurface);
			m_heroDetailSurface = null;
			m_heroDetailSurfacePref = null;
		}
        
		//special handle
		GlobalRef.s_gr.ReleaseAtlas();
		// Runs after every panel's prefab reference has been cleared, so none of those assets is
		// still held by this script when the unload looks for unused assets.
		Resources.UnloadUnusedAssets();

        // Example: called with DEVOUR_SURFACE while the hero list is shown. The hero list is
        // hidden and destroyed and its fields are nulled. The DevourSurface prefab is loaded and
        // its 14 buttons are pointed here. The panel is then parented, activated and initialised,
        // and the newbie guide starts if enabled.
        switch (sign)
        {
        // Built from its prefab like the panels below (no reactivation branch: all were destroyed).
        case EPetSurfaceEnum.EVOLUTION_SURFACE:       
			// The path is relative to a Resources folder. If the asset is absent, the load yields
			// null and Instantiate throws, so the panel is never assigned.
			m_evolutionSurfacePref = Resources.Load("prefabs/Hero/EvolutionSurface") as GameObject;
			m_evolutionSurface = Instantiate(m_evolutionSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;
			// FindChild returns null when no child has that name, and GetComponent then throws.
			// The prefab must therefore contain each named button. Setting target makes the
			// button's message go to this GameObject, where this script and the panel scripts sit.
			m_evolutionSurface.transform.FindChild("obj_petForwardIcon").GetComponent<UIButtonMessage>().target = this.gameObject;
			m_evolutionSurface.transform.FindChild("btn_close").GetComponent<UIButtonMessage>().target = this.gameObject;
			m_evolutionSurface.transform.FindChild("btn_home").GetComponent<UIButtonMessage>().target = this.gameObject;
			m_evolutionSurface.transform.FindChild("btn_startEvolution").GetComponent<UIButtonMessage>().target = this.gameObject;
			// Assigning a parent keeps the world transform, which changes local scale and
			// position. Resetting both places the panel at the parent's origin at unit scale.
			m_evolutionSurface.transform.parent = m_allSurfaceFather;
			m_evolutionSurface.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			m_evolutionSurface.transform.localPosition = Vector3.zero;
			m_evolutionSurface.gameObject.SetActive(true);
			// The evolution panel starts no newbie guide, unlike every other built panel.
			if (m_evolutionSurfaceCS != null)
			{
				m_evolutionSurfaceCS.Init();
			}
            break;
		
        case EPetSurfaceEnum.DEVOUR_SURFACE:
			if (m_devourSurface != null)
			{
				m_devourSurface.SetActive (true);
			
				if(m_devourSurfaceCS != null)
				{
					// A refresh rather than Init, since Init is only called on the build path just
					// below.
					m_devourSurfaceCS.RefDevourSurface();
				}
			}
			else
			{
			    m_devourSurfacePref = Resources.Load("prefabs/Hero/DevourSurface") as GameObject;
			    m_devourSurface		= Instantiate(m_devourSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;
				
				m_devourSurface.transform.FindChild ("obj_petForwardIcon2").GetComponent<UIButtonMessage> ().target = this.gameObject;	
				m_devourSurface.transform.FindChild ("btn_close").GetComponent<UIButtonMessage> ().target = this.gameObject;	
				m_devourSurface.transform.FindChild ("btn_home").GetComponent<UIButtonMessage> ().target = this.gameObject;
				m_devourSurface.transform.FindChild ("btn_startDevour").GetComponent<UIButtonMessage> ().target = this.gameObject;
                // These six icon buttons pair with the six entries of s_checkDevourItemSubId.
                m_devourSurface.transform.FindChild("btn_devourIcon0").GetComponent<UIButtonMessage>().target = this.gameObject;
                m_devourSurface.transform.FindChild("btn_devourIcon1").GetComponent<UIButtonMessage>().target = this.gameObject;
                m_devourSurface.transform.FindChild("btn_devourIcon2").GetComponent<UIButtonMessage>().target = this.gameObject;
                m_devourSurface.transform.FindChild("btn_devourIcon3").GetComponent<UIButtonMessage>().target = this.gameObject;
                m_devourSurface.transform.FindChild("btn_devourIcon4").GetComponent<UIButtonMessage>().target = this.gameObject;
                m_devourSurface.transform.FindChild("btn_devourIcon5").GetComponent<UIButtonMessage>().target = this.gameObject;
                // A slash path looks up a nested child, here a button inside the box(inTem) child.
                // There are two such boxes, each with a cancel and a sure button.
                m_devourSurface.transform.FindChild("box(inTem)/Button_cancel").GetComponent<UIButtonMessage>().target = this.gameObject;
                m_devourSurface.transform.FindChild("box(inTem)/Button_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
                m_devourSurface.transform.FindChild("box(starOut)/Button_cancel").GetComponent<UIButtonMessage>().target = this.gameObject;
                m_devourSurface.transform.FindChild("box(starOut)/Button_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
			
				m_devourSurface.transform.parent	  = m_allSurfaceFather;
			    m_devourSurface.transform.localScale  = new Vector3(1.0f, 1.0f, 1.0f);
			    m_devourSurface.transform.localPosition=Vector3.zero;
			    m_devourSurface.gameObject.SetActive (true);
				
			    if(m_devourSurfaceCS !=null)
			    {
				    m_devourSurfaceCS.Init();
			    }
				// Runs only after the panel is parented, activated and initialised. It needs a
				// scene object named MainLogic carrying a NewbieGuide component, or the cast
				// result is null and the call throws.
				if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true)
				{
					(GameObject.Find("MainLogic").GetComponent("NewbieGuide")as NewbieGuide).StartNewbieGuide();
				}
			}

            break;
		
        case EPetSurfaceEnum.DEVOUR_SELECT_SURFACE:
			if (m_devourSelectSurface != null)
			{
				m_devourSelectSurface.SetActive (true);
			
				if(m_devourSelectSurfaceCS != null)
				{
					m_devourSelectSurfaceCS.RefDevourSelectSurface();
				}
			}
			else
			{
			    m_devourSelectSurfacePref = Resources.Load("prefabs/Hero/DevourSelectSurface") as GameObject;
			    m_devourSelectSurface		= Instantiate(m_devourSelectSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;
				
				m_devourSelectSurface.transform.FindChild ("btn_close").GetComponent<UIButtonMessage> ().target = this.gameObject;	
				m_devourSelectSurface.transform.FindChild ("btn_home").GetComponent<UIButtonMessage> ().target = this.gameObject;
				m_devourSelectSurface.transform.FindChild ("btn_clear").GetComponent<UIButtonMessage> ().target = this.gameObject;
				m_devourSelectSurface.transform.FindChild ("btn_sure").GetComponent<UIButtonMessage> ().target = this.gameObject;
				
				m_devourSelectSurface.transform.parent				= m_allSurfaceFather;
			    m_devourSelectSurface.transform.localScale			= new Vector3(1.0f, 1.0f, 1.0f);
			    m_devourSelectSurface.transform.localPosition		= Vector3.zero;
			    m_devourSelectSurface.gameObject.SetActive (true);
				
			    if(m_devourSelectSurfaceCS !=null)
			    {
				    m_devourSelectSurfaceCS.Init();
			    }
				if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true)
				{
					(GameObject.Find("MainLogic").GetComponent("NewbieGuide")as NewbieGuide).StartNewbieGuide();
				}
			}
            break;
		
        case EPetSurfaceEnum.SKILL_LIST_SURFACE:
			if (m_skillListSurface != null)
			{
				m_skillListSurface.SetActive (true);
			}
			else
			{
			    m_skillListSurfacePref = Resources.Load("prefabs/Hero/SkillListSurface") as GameObject;
			    m_skillListSurface		= Instantiate(m_skillListSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;

				m_skillListSurface.transform.FindChild ("btn_close").GetComponent<UIButtonMessage> ().target = this.gameObject;	
				
				m_skillListSurface.transform.parent				= m_allSurfaceFather;
			    m_skillListSurface.transform.localScale			= new Vector3(1.0f, 1.0f, 1.0f);
			    m_skillListSurface.transform.localPosition		= Vector3.zero;
			    m_skillListSurface.gameObject.SetActive (true);
			    if(m_skillListSurfaceCS !=null)
			    {
				    m_skillListSurfaceCS.Init();
			    }
				if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true)
				{
					(GameObject.Find("MainLogic").GetComponent("NewbieGuide")as NewbieGuide).StartNewbieGuide();
				}
			}
            break;
		
        case EPetSurfaceEnum.SKILL_SELECT_SURFACE:
			if (m_skillSelectSurface != null)
			{
				m_skillSelectSurface.SetActive (true);
				if(m_skillSelectSurfaceCS != null)
				{
					// This panel's reactivation hook is ActiveInit, where the other panels use
					// their Ref* methods.
					m_skillSelectSurfaceCS.ActiveInit();
				}
			}
			else
			{
			    m_skillSelectSurfacePref = Resources.Load("prefabs/Hero/SkillSelectSurface") as GameObject;
			    m_skillSelectSurface		= Instantiate(m_skillSelectSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;

                m_skillSelectSurface.transform.FindChild ("btn_close").GetComponent<UIButtonMessage> ().target = this.gameObject;	
                m_skillSelectSurface.transform.FindChild ("btn_home").GetComponent<UIButtonMessage> ().target = this.gameObject;
				
				m_skillSelectSurface.transform.parent				= m_allSurfaceFather;
			    m_skillSelectSurface.transform.localScale			= new Vector3(1.0f, 1.0f, 1.0f);
			    m_skillSelectSurface.transform.localPosition		= Vector3.zero;
			    m_skillSelectSurface.gameObject.SetActive (true);
				
                if (m_skillSelectSurfaceCS != null)
                {
                    m_skillSelectSurfaceCS.Init();
                }
				if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true)
				{
					(GameObject.Find("MainLogic").GetComponent("NewbieGuide")as NewbieGuide).StartNewbieGuide();
				}
                
			}
            break;
		
        case EPetSurfaceEnum.HERO_LIST_SURFACE:
			if (m_heroListSurface != null)
			{
				m_heroListSurface.SetActive (true);
				if(m_heroListSurfaceCS != null)
				{
					m_heroListSurfaceCS.RefHeroList();
				}
			}
			else
			{
			    m_heroListSurfacePref = Resources.Load("prefabs/Hero/HeroListSurface") as GameObject;
			    m_heroListSurface		= Instantiate(m_heroListSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;
				
				m_heroListSurface.transform.FindChild ("btn_close").GetComponent<UIButtonMessage> ().target = this.gameObject;	

				m_heroListSurface.transform.parent				= m_allSurfaceFather;
			    m_heroListSurface.transform.localScale			= new Vector3(1.0f, 1.0f, 1.0f);
			    m_heroListSurface.transform.localPosition		= Vector3.zero;
			    m_heroListSurface.gameObject.SetActive (true);
				
			    if(m_heroListSurfaceCS !=null)
			    {
				    m_heroListSurfaceCS.Init();
			    }
				if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true)
				{
					(GameObject.Find("MainLogic").GetComponent("NewbieGuide")as NewbieGuide).StartNewbieGuide();
				}
			}
            break;
		
        case EPetSurfaceEnum.HERO_DETAIL_SURFACE:
			if (m_heroDetailSurface != null)
			{
				m_heroDetailSurface.SetActive (true);
				if(m_heroDetailSurfaceCS != null)
				{
					m_heroDetailSurfaceCS.RefHeroDetail();
				}				
			}
			else
			{
			    m_heroDetailSurfacePref = Resources.Load("prefabs/Hero/HeroDetailSurface") as GameObject;
			    m_heroDetailSurface		= Instantiate(m_heroDetailSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;
				// Hands the new panel's obj_HeroStrength child to the HeroDetailSurface on this
				// GameObject. It is looked up here rather than through the cached field, and it
				// runs before the panel is reparented, activated or given Init.
				gameObject.GetComponent<HeroDetailSurface>().InitDevoursHero(m_heroDetailSurface.transform.FindChild("obj_HeroStrength"));
                
				m_heroDetailSurface.transform.FindChild ("btn_close").GetComponent<UIButtonMessage> ().target = this.gameObject;	
				
				m_heroDetailSurface.transform.parent				= m_allSurfaceFather;
			    m_heroDetailSurface.transform.localScale			= new Vector3(1.0f, 1.0f, 1.0f);
			    m_heroDetailSurface.transform.localPosition			= Vector3.zero;
			    m_heroDetailSurface.gameObject.SetActive (true);
				
			    if(m_heroDetailSurfaceCS !=null)
			    {
				    m_heroDetailSurfaceCS.Init();
			    }
				if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true)
				{
					(GameObject.Find("MainLogic").GetComponent("NewbieGuide")as NewbieGuide).StartNewbieGuide();
				}
			}
            break;
		
        default:
			
            // Reached by NONE and by any value without a case. Teardown has already run, so no
            // panel remains shown.
            Debug.Log("Hero Scene Surface Switch Error: " + sign);

            break;
        }
	}
	
	/// <summary>
	/// No caller in this class. Being private, it can be reached only by name, such as a message
	/// sent to this GameObject by the btn_home buttons wired above.
	/// </summary>
	private void home()
	{			
		// Shows the wait overlay before the load starts, so it is visible while the Main scene
		// loads.
		GlobalRef.SetActive (ELoadingType.LOADING_WAIT, true);
		GlobalRef.LoadSceneLevel ("Main");
	}
	/// <summary>
	/// Destroys the same panels as the teardown in RefHeroSceneShowSurface. Unlike that teardown,
	/// it skips SetActive(false) and leaves the panel fields set, and it clears only the prefab
	/// references.
	/// </summary>
	void OnDestroy()
	{
        //孩子要先于父亲销毁，因为有调用自身脚本函数
        if (m_skillListSurface != null)
            Destroy(m_skillListSurface);
        m_skillListSurfacePref = null;

        if (m_evolutionSurface != null)
            Destroy(m_evolutionSurface);
        m_evolutionSurfacePref = null;

        if (m_devourSurface != null)
            Destroy(m_devourSurface);
        m_devourSurfacePref = null;

        if (m_devourSelectSurface != null)
            Destroy(m_devourSelectSurface);
        m_devourSelectSurfacePref = null;

        if (m_skillSelectSurface != null)
            Destroy(m_skillSelectSurface);
        m_skillSelectSurfacePref = null;

        if (m_heroListSurface != null)
            Destroy(m_heroListSurface);
        m_heroListSurfacePref = null;

        if (m_heroDetailSurface != null)
            Destroy(m_heroDetailSurface);
        m_heroDetailSurfacePref = null;
		// Releases atlases and unloads unused assets as RefHeroSceneShowSurface does, now after
		// all prefab references are dropped.
		GlobalRef.s_gr.ReleaseAtlas();
		Resources.UnloadUnusedAssets();
	}
    

}
