using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The stage map, scene "Instance", and RoleInfo.m_objInstance while it is loaded. Each opened
/// stage of the three bands (general 1-100, difficult 1001-1100, purgatory 2001-2100) is a row
/// named by its stage id, with its stars and king mark; a click starts that stage.
/// </summary>
public class Instance : MonoBehaviour
{
	private GameObject m_stagePref = null;
	private GameObject m_objPowerNotEnough;

	void Start()
	{
		GlobalRef.s_ri.m_objInstance = this;
		m_objPowerNotEnough = transform.FindChild("obj_powerNotEnough").gameObject;
		m_objPowerNotEnough.SetActive(false);
		m_stagePref = Resources.Load("prefabs/Instance/ItemStage") as GameObject;

		InstanceConfigManager icm = InstanceConfigManager.Instance();
		// A band opens once the last stage of the band before it is passed.
		bool open = ShowBand(transform.FindChild("obj_general"), 0, icm.m_generalInstances.Count, true, ParseInstance.s_generalScore, ParseInstance.s_passGeneral, ParseInstance.s_kingGenral);
		open = ShowBand(transform.FindChild("obj_difficult"), 1000, icm.m_diffcultInstances.Count, open, ParseInstance.s_difficultScore, ParseInstance.s_passDifficult, ParseInstance.s_kingDifficult);
		ShowBand(transform.FindChild("obj_purgatory"), 2000, icm.m_purgatoryInstances.Count, open, ParseInstance.s_purgatoryScore, ParseInstance.s_passPurgatory, ParseInstance.s_kingPurgatory);

		if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true)
		{
			(GameObject.Find("MainLogic").GetComponent("NewbieGuide") as NewbieGuide).StartNewbieGuide();
		}
	}

	/// <summary>
	/// Rows for the passed stages of a band and the first one not passed yet. Returns whether the
	/// band's last stage is passed.
	/// </summary>
	private bool ShowBand(Transform father, ushort firstId, int count, bool open, List<uint> scores, List<byte> pass, List<byte> king)
	{
		father.gameObject.SetActive(open);
		for (int i = 1; open && i <= count; i++)
		{
			ushort id = (ushort)(firstId + i);
			bool passed = i <= pass.Count && pass[i - 1] == 1;
			byte star = passed ? GlobalRef.s_gr.GetStar(id, scores[i - 1]) : (byte)0;
			GameObject item = Instantiate(m_stagePref) as GameObject;
			item.name = id.ToString();
			item.transform.parent = father;
			item.transform.FindChild("lbl_floor").GetComponent<UILabel>().text = i.ToString();
			for (int k = 1; k <= 3; k++)
			{
				item.transform.FindChild("spr_star" + k).gameObject.SetActive(k <= star);
			}
			item.transform.FindChild("spr_king").gameObject.SetActive(i <= king.Count && king[i - 1] == 1);
			item.GetComponent<UIButtonMessage>().target = gameObject;
			item.GetComponent<UIButtonMessage>().functionName = "OnStageClick";
			if (!passed)
			{
				return false;
			}
		}
		return open && count > 0;
	}

	/// <summary>
	/// Sets what the fight and Reward read for the chosen stage and asks to start it, without
	/// items. ParseInstance 2 loads the fight (Test) or leaves ret 8 for too little stamina.
	/// </summary>
	private void OnStageClick(GameObject btn)
	{
		ushort id = ushort.Parse(btn.name);
		InstanceConf conf = new InstanceConf();
		if (!InstanceConfigManager.Instance().getConfbyId(id, out conf))
		{
			return;
		}
		ushort index = id;
		GlobalRef.s_ri.barrierType = (byte)(GlobalRef.s_ri.GetInstanceType(ref index) - 1);
		if (GlobalRef.s_ri.barrierType == 0)
			GlobalRef.s_ri.m_genrealBarrierIndex = index;
		else if (GlobalRef.s_ri.barrierType == 1)
			GlobalRef.s_ri.m_difficultBarrierIndex = index;
		else
			GlobalRef.s_ri.m_purgatoryBarrierIndex = index;
		GlobalRef.s_ri.m_barrierIndex = (byte)(index - 1);
		GlobalRef.s_ri.m_currClickInstanceId = id;
		GlobalRef.s_ri.m_currentDeductPower = conf.stamina;
		GlobalRef.s_ri.m_currentFightType = EFightType.NormalInstance;
		GlobalRef.s_ri.m_currProp = new ushort[2];
		new LocalServer().LocalServer_ReqChallengeInstance(id, new List<ushort>());
		if (GlobalRef.s_ri.m_instanceResult.ret == 8)
		{
			m_objPowerNotEnough.SetActive(true);
		}
	}

	/// <summary>
	/// The endless fight, answered in-process with ParseInstance 9 (no request for it exists).
	/// </summary>
	private void OnEndlessClick()
	{
		new LocalServer().LocalServer_ReqEndlessChallenge();
	}

	private void OnPowerNotEnoughClose()
	{
		m_objPowerNotEnough.SetActive(false);
	}

	private void OnHomeClick()
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		GlobalRef.LoadSceneLevel("Main");
	}

	/// <summary>
	/// A fight start answered while the map is loaded (ParseInstance 2, ParseAthletic).
	/// </summary>
	public void Test()
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		GlobalRef.LoadSceneLevel("Fight");
	}
}
