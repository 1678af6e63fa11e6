using UnityEngine;

public class NewbieGuideEvent : MonoBehaviour
{
	 // Use this for initialization
	 // 开始
	 void Start ()
	 {
	 }
	 // Update is called once per frame
	 void Update ()
	 {
	 }
	 // 设置其他tips显示
	 void SetObjOtherEnable()
	 {
		 // FindChild throws rather than returning null when "obj_other" is absent, so the else
		 // branch is reached only if the lookup itself yields null.
		 GameObject other_tips = this.gameObject.transform.FindChild("obj_other").gameObject;
		 if(other_tips != null)
		 {
			 other_tips.SetActive(true);
		 }
		 else
		 {
		 	Debug.Log("SetObjOtherEnable Error!");
		 }
	 }
}
