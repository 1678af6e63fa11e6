using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The task screen, scene "Task": the common tasks (m_taskInfoList) under obj_taskList and the
/// challenge tasks (m_challengeTaskInfoList) under obj_challengeList, a row per task named by its
/// id, with its task.xml name and its progress (doneNum / aim). A row not yet claimed has a claim
/// button that sends the claim (ParseTask T2C_COMMITTASK_RET answers it); a claimed row shows its
/// mark. Redrawn when ParseTask raises m_bRefreshTask.
/// </summary>
public class Task : MonoBehaviour
{
	private GameObject m_taskPref = null;
	private List<GameObject> m_rows = new List<GameObject>();

	void Start()
	{
		m_taskPref = Resources.Load("prefabs/Task/ItemTask") as GameObject;
		GlobalRef.s_ri.m_bRefreshTask = false;
		RefreshTask();

		if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true)
		{
			(GameObject.Find("MainLogic").GetComponent("NewbieGuide") as NewbieGuide).StartNewbieGuide();
		}
	}

	void Update()
	{
		if (GlobalRef.s_ri.m_bRefreshTask)
		{
			GlobalRef.s_ri.m_bRefreshTask = false;
			RefreshTask();
		}
	}

	private void RefreshTask()
	{
		foreach (GameObject row in m_rows)
		{
			Object.DestroyImmediate(row);
		}
		m_rows.Clear();
		ShowList(transform.FindChild("obj_taskList"), GlobalRef.s_ri.m_taskInfoList);
		ShowList(transform.FindChild("obj_challengeList"), GlobalRef.s_ri.m_challengeTaskInfoList);
	}

	private void ShowList(Transform father, List<TaskInfo> tasks)
	{
		foreach (TaskInfo info in tasks)
		{
			TaskConf conf = TaskConfigManage.Instance().taskDic[info.taskId];
			GameObject item = Instantiate(m_taskPref) as GameObject;
			item.name = info.taskId.ToString();
			item.transform.parent = father;
			item.transform.localScale = Vector3.one;
			item.transform.FindChild("lbl_name").GetComponent<UILabel>().text = conf.name;
			item.transform.FindChild("lbl_progress").GetComponent<UILabel>().text = info.doneNum + "/" + conf.maxDoneNum;
			GameObject claim = item.transform.FindChild("btn_claim").gameObject;
			claim.GetComponent<UIButtonMessage>().target = gameObject;
			claim.GetComponent<UIButtonMessage>().functionName = "OnClaimClick";
			claim.SetActive(info.isGetReward != 2);
			item.transform.FindChild("spr_claimed").gameObject.SetActive(info.isGetReward == 2);
			m_rows.Add(item);
		}
		father.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Claims the task of the button's row; LocalServer refuses one below its aim or claimed.
	/// </summary>
	private void OnClaimClick(GameObject btn)
	{
		ByteBuffer bb = new ByteBuffer();
		bb.FormatCmd_CommitTask(uint.Parse(btn.transform.parent.name));
		GlobalRef.s_ml.Send(bb.ToBytes(), true);
	}

	private void BtnReturn()
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		GlobalRef.LoadSceneLevel("Main");
	}
}
