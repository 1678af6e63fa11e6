/*
 * Runs a tutorial overlay driven by two step values on GlobalRef.s_ri.m_myBase: the big step picks
 * which BigStepN prefab is shown, and the small step picks which of its SmallStep children is
 * visible. StartNewbieGuide returns at once while bOpenNewbieGuide is false. Otherwise it first
 * clears any earlier overlay, then checks that the loaded scene (and for some steps the fight type
 * or a list count) fits the current step. If it fits, it builds the prefab under MainPanel and
 * points chosen buttons at this GameObject. ButtonClick has no caller inside the class and reads
 * the same two values to move the guide on, redraw, send a challenge request, load a scene or
 * resume the fight. ClearNew destroys the overlays and drops the prefab references so Resources
 * can unload them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All state is four object fields plus the two shared step values and the bOpenNewbieGuide flag on
/// GlobalRef.s_ri.m_myBase. Nothing in this class stores the steps anywhere else. Progress lives
/// only in those shared values and in whatever the UpdateNewbieGuideStep calls do with them.
/// </summary>
public class NewbieGuide : MonoBehaviour
{
    /// <summary>
    /// ClearNew is the only method here that touches m_newbieGuidePref and m_newbieGuideObj. It
    /// destroys the object if one exists and sets the prefab field to null.
    /// </summary>
    GameObject m_newbieGuidePref = null;
    GameObject m_newbieGuideObj = null;

    /// <summary>
    /// Prefab asset for the current big step, loaded from a Resources folder at
    /// prefabs/NewbieGuide/BigStepN. ClearNew nulls this field at the start of every
    /// StartNewbieGuide call, so after a call that draws an overlay it holds the prefab for the big
    /// step just drawn. It is dropped again at the next ClearNew.
    /// </summary>
    GameObject m_bigStepPref = null;
    /// <summary>
    /// Live overlay instance built from m_bigStepPref and parented under MainPanel. Each
    /// StartNewbieGuide call makes at most one, after ClearNew has scheduled the previous one for
    /// destruction. Unity's Destroy removes it at the end of the frame, so old and new can both
    /// exist until then.
    /// </summary>
    GameObject m_bigStepObj = null;

    /// <summary>
    /// Unity creates MonoBehaviour instances itself, through AddComponent or scene loading. This
    /// constructor does no setup, so all four object fields start as null.
    /// </summary>
    public NewbieGuide()
    {
    }
    /// <summary>
    /// 引导各个大步
    /// </summary>
    public void StartNewbieGuide()
    {
        // The method runs only while the guide is switched on. When the flag is false it returns
        // before ClearNew, so an overlay already on screen is left as it is. Several branches
        // below and in ButtonClick set this flag to false; nothing in this class sets it back to
        // true.
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == false)
        {
            return;
        }
        // Clearing first gives each call a clean start. The old overlay is scheduled for
        // destruction and m_bigStepPref becomes null. So every null-guarded load below runs again,
        // and any branch that draws nothing leaves the screen empty.
        ClearNew();
        // Two-level dispatch. The outer switch on the big step decides which prefab is used; the
        // inner switch on newbieGuideSmallStep decides which child is visible and which guard
        // applies. A big step outside ZERO to TEN matches no case, so the call ends with nothing
        // shown.
        switch (GlobalRef.s_ri.m_myBase.newbieGuideBigStep)
        {
            case ENewbieGuideStep.ZERO:
                {
                    // Big step ZERO has no overlay. Every listed small step just breaks, and an
                    // unlisted one does the same because this inner switch has no default. The
                    // screen stays empty after the ClearNew above.
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ZERO:
                            break;
                        case ENewbieGuideStep.ONE:
                            break;
                        case ENewbieGuideStep.TWO:
                            break;
                        case ENewbieGuideStep.THREE:
                            break;
                    }
                }
                break;
            case ENewbieGuideStep.ONE:   // 战斗大步 1
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ZERO:
                            break;
                        case ENewbieGuideStep.ONE:  // 点击副本1_1
                            {
                                // Each drawing branch starts with a guard built on
                                // Application.loadedLevelName, the name of the last loaded scene.
                                // Here it also requires a NormalInstance fight. Example: at small
                                // step ONE in the Fight scene, the first comparison is true, so
                                // the overlay is cleared again and the method returns without
                                // creating anything.
                                if (Application.loadedLevelName != "Main" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                // ClearNew at the top has just set m_bigStepPref to null, so this
                                // test is true on every pass and BigStep1 is loaded again. If the
                                // path does not resolve to a GameObject, the as-cast yields null
                                // and the Instantiate call below throws.
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep1") as GameObject;
                                }
                                // The overlay is created at the world origin with no rotation. Its
                                // position is overwritten once it has a parent, so these values
                                // only matter for the instant before reparenting.
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                // Parenting must come before the scale and position lines.
                                // Assigning transform.parent keeps the world transform and
                                // recalculates the local values, so the local values are set
                                // afterwards to line the overlay up with the parent.
                                // GameObject.Find returns null when no active object named
                                // MainPanel exists, and .transform then throws.
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                // Local scale is reset to 1 after reparenting. Keeping the world
                                // scale under a scaled parent would otherwise leave a local scale
                                // other than 1.
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                // Puts the overlay at MainPanel's own x and y, shifted 40 units
                                // toward negative z relative to that parent.
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // Six buttons, on SmallStep1, 2, 3, 6, 8 and 9, get this
                                // GameObject as their UIButtonMessage target, so their messages
                                // arrive at this component. SmallStep4, 5 and 7 get no target
                                // here. Each path must exist in the BigStep1 prefab with a
                                // UIButtonMessage component; otherwise FindChild returns null, or
                                // GetComponent does, and the assignment throws.
                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep3/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep6/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep8/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep9/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                // Exactly one of the nine children ends up active: the one whose
                                // number matches the small step, here SmallStep1 for ONE. All nine
                                // are set explicitly, so the active flags saved in the prefab do
                                // not matter.
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.TWO:  // 副本1界面
                            {
                                // Same BigStep1 overlay, but for the Fight scene. ButtonClick
                                // moves ONE to TWO only when stamina is at least 3, and it does so
                                // just before sending the instance 1 challenge request.
                                if (Application.loadedLevelName != "Fight" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep1") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // All six buttons are wired again because this is a new instance
                                // from the prefab. Targets set on the previous instance went with
                                // it when it was destroyed.
                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep3/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep6/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep8/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep9/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                // Only SmallStep2 is visible. Its wired button makes ButtonClick
                                // set the small step to THREE and call StartNewbieGuide, which
                                // rebuilds the whole overlay with SmallStep3 showing.
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.THREE:   // 进入活动准备界面
                            {
                                // Small steps TWO to SIX of big step 1 share the same guard: the
                                // Fight scene and a NormalInstance fight. Between them only the
                                // visible child changes.
                                if (Application.loadedLevelName != "Fight" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }

                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep1") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep3/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep6/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep8/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep9/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                // SmallStep3 is among the wired buttons. Its click moves the step
                                // from THREE to FOUR and redraws.
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.FOUR:     // 开始活动界面
                            {
                                if (Application.loadedLevelName != "Fight" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }

                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep1") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep3/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep6/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep8/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep9/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                // SmallStep4 is not one of the six wired buttons, so the wiring
                                // done here gives the visible child no path to this object.
                                // ButtonClick still moves FOUR to FIVE and redraws if it is
                                // reached at this step.
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.FIVE:    // 开始副本
                            {
                                if (Application.loadedLevelName != "Fight" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }

                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep1") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep3/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep6/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep8/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep9/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                // SmallStep5 is also outside the wired set. ButtonClick's FIVE
                                // branch moves to SIX and redraws.
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.SIX:   // 点艾尔芳
                            {
                                // SIX keeps the Fight scene and NormalInstance guard. A wired
                                // SmallStep6 click does not advance the small step: ButtonClick
                                // clears the overlay and resumes the fight through ConfigChess. A
                                // later StartNewbieGuide call at SIX would therefore draw
                                // SmallStep6 again.
                                if (Application.loadedLevelName != "Fight" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep1") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep3/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep6/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep8/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep9/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.SEVEN: // 领取宝箱
                            {
                                // SEVEN is checked against the Reward scene instead of Fight, and
                                // still requires a NormalInstance fight.
                                if (Application.loadedLevelName != "Reward" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep1") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep3/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep6/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep8/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep9/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                // SmallStep7 has no wired button here. ButtonClick's SEVEN branch
                                // would move to EIGHT and redraw.
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.EIGHT:  // 点击素材副本2_1， 可能是普通副本界面，可能是精英副本界面
                            {
                                // EIGHT and NINE both require the Instance scene plus a
                                // NormalInstance fight.
                                if (Application.loadedLevelName != "Instance" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep1") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep3/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep6/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep8/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep9/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;


                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);

                                // SmallStep8 is wired. Its click checks stamina and sends the
                                // instance 1 challenge request, but leaves the small step at
                                // EIGHT.
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);


                            }
                            break;
                        case ENewbieGuideStep.NINE:  // 在副本界面点击开始活动
                            {
                                if (Application.loadedLevelName != "Instance" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep1") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep3/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep6/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep8/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep9/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;


                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);

                                // The SmallStep9 click ends big step 1. ButtonClick writes big
                                // step TWO, small step ONE, calls UpdateNewbieGuideStep and asks
                                // GlobalRef.LoadSceneLevel for Main.
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(true);

                            }
                            break;
                        default:
                            // Small steps above NINE, or values not listed, land here. ClearNew
                            // already ran at the top of the method, so this second call only
                            // repeats the cleanup and starts another unload.
                            ClearNew();
                            break;
                    }
                }
                break;
            case ENewbieGuideStep.TWO: // 任务大步 2
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ZERO:
                            break;
                        case ENewbieGuideStep.ONE:  // 显示任务
                            {
                                // Big step 2, small step ONE, requires the Instance scene and a
                                // NormalInstance fight.
                                if (Application.loadedLevelName != "Instance" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                // This load has no null test, unlike later steps. Because ClearNew
                                // has nulled the field, both forms load BigStep2 on every call.
                                m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep2") as GameObject;
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // At step ONE only SmallStep1's button is wired.
                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                // This branch sets only SmallStep1 to 6 of BigStep2. Any other
                                // child in that prefab keeps the active state saved in the prefab.
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.TWO:  // 点击素材副本2_1， 可能是普通副本界面，可能是精英副本界面
                            {
                                // Same Instance scene and NormalInstance rule as step ONE.
                                if (Application.loadedLevelName != "Instance" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep2") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // Only SmallStep2's button gets a target at this step. The
                                // SmallStep1 wiring from step ONE was on an instance that has
                                // since been destroyed.
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.THREE:  // 点击花蕾精英副本
                            {
                                // THREE tests only for the Main scene, not the fight type, so any
                                // fight type passes.
                                if (Application.loadedLevelName != "Main")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep2") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // The SmallStep3 click sets the small step to FOUR but does not
                                // call StartNewbieGuide. SmallStep3 stays on screen until
                                // StartNewbieGuide or ClearNew runs again.
                                m_bigStepObj.transform.FindChild("SmallStep3/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.FOUR:   // 进入活动准备界面
                            {
                                // FOUR and FIVE expect the Task scene together with a
                                // NormalInstance fight.
                                if (Application.loadedLevelName != "Task" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep2") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // The SmallStep4 click moves FOUR to FIVE and redraws. FIVE has
                                // the same guard, so in the same scene it draws at once.
                                m_bigStepObj.transform.FindChild("SmallStep4/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.FIVE:  // 开始活动准备界面开始活动
                            {
                                if (Application.loadedLevelName != "Task" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep2") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // The SmallStep5 click moves to SIX and redraws. SIX drops the
                                // fight-type test, so only the scene has to stay Task.
                                m_bigStepObj.transform.FindChild("SmallStep5/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.SIX:   // 进入活动战斗完成后
                            {
                                // SIX expects the Task scene and skips the fight-type check.
                                if (Application.loadedLevelName != "Task")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep2") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // The SmallStep6 click moves the small step to SEVEN and calls
                                // StartNewbieGuide. This inner switch has no SEVEN case, so the
                                // default branch clears the overlay and nothing is drawn.
                                m_bigStepObj.transform.FindChild("SmallStep6/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(true);
                            }
                            break;
                        default:
                            // Any small step past SIX, including SEVEN to SEVENTEEN which
                            // ButtonClick can reach for this big step, ends up here with nothing
                            // on screen.
                            ClearNew();
                            break;
                    }
                }
                break;
            case ENewbieGuideStep.THREE: // 竞技场大步 3
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ZERO:
                            break;
                        case ENewbieGuideStep.ONE:   // 点击竞技场
                            {
                                // Big step 3 tests scene names only. None of its small steps look
                                // at the fight type.
                                if (Application.loadedLevelName != "Main")
                                {
                                    ClearNew();
                                    return;
                                }
                                // BigStep3 is handled with thirteen SmallStep children, and every
                                // branch of this big step sets all thirteen.
                                m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // ONE wires only SmallStep1. Its click moves to TWO and redraws,
                                // and TWO accepts the same Main scene.
                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.TWO:   // 进入竞技场界面
                            {
                                if (Application.loadedLevelName != "Main")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // TWO wires no button. ButtonClick's TWO branch changes nothing,
                                // so this class does not move the step on from here.
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.THREE:   // 进入治疗者界面
                            {
                                // THREE to NINE expect the Hero scene.
                                if (Application.loadedLevelName != "Hero")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // THREE, FOUR and FIVE wire no button, and their ButtonClick
                                // branches leave the step unchanged.
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.FOUR:  // 点击火焰火
                            {
                                if (Application.loadedLevelName != "Hero")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.FIVE:  // 点击战争炎
                            {
                                if (Application.loadedLevelName != "Hero")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);


                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.SIX:  // 点击刺肌
                            {
                                if (Application.loadedLevelName != "Hero")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // SmallStep6 is wired. Its click moves SIX to SEVEN and redraws in
                                // the same Hero scene.
                                m_bigStepObj.transform.FindChild("SmallStep6/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.SEVEN:  // 战斗界面点击装备技能
                            {
                                if (Application.loadedLevelName != "Hero")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // SEVEN and EIGHT again wire no button, and their ButtonClick
                                // branches change nothing.
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.EIGHT:    // 取消装备技能弹出面板  点击返回按钮
                            {
                                if (Application.loadedLevelName != "Hero")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.NINE:  // 从治疗者界面返回竞技场界面
                            {
                                if (Application.loadedLevelName != "Hero")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // SmallStep9 is wired. With stamina at least 3, its click jumps
                                // straight to ELEVEN, skipping TEN, then clears the overlay and
                                // sends the challenge request for instance 2. With less stamina it
                                // only logs.
                                m_bigStepObj.transform.FindChild("SmallStep9/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(false);

                            }
                            break;

                        case ENewbieGuideStep.TEN:  // 主界面点击社区
                            {
                                // TEN expects the Main scene rather than Hero.
                                if (Application.loadedLevelName != "Main")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // The SmallStep10 click takes the same path as NINE: stamina test,
                                // small step ELEVEN, cleared overlay and the instance 2 request.
                                m_bigStepObj.transform.FindChild("SmallStep10/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.ELEVEN:  // 领取体力成功界面点击确认
                            {
                                // ELEVEN expects the Reward scene and wires no button.
                                if (Application.loadedLevelName != "Reward")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // Only SmallStep11 is shown. ButtonClick's ELEVEN branch does
                                // nothing, so this class does not advance the step from here.
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.TWELVE:   // 副本3
                            {
                                // TWELVE and THIRTEEN expect the Instance scene.
                                if (Application.loadedLevelName != "Instance")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // The SmallStep12 click sends the instance 2 request when stamina
                                // is at least 3 and writes TWELVE back, so the small step does not
                                // change.
                                m_bigStepObj.transform.FindChild("SmallStep12/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.THIRTEEN:   // 副本3规则界面
                            {
                                if (Application.loadedLevelName != "Instance")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep3") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // The SmallStep13 click hands over to big step FOUR, small step
                                // ONE, and redraws at once. FOUR/ONE also needs the Instance
                                // scene, so it can draw right away.
                                m_bigStepObj.transform.FindChild("SmallStep13/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep8").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep9").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep10").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep11").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep12").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep13").gameObject.SetActive(true);

                            }
                            break;

                    }
                }
                // The small-step switch of big step 3 has no default. Any value not listed,
                // including ZERO, which only breaks, leaves the screen empty after the ClearNew at
                // the top.
                break;
            case ENewbieGuideStep.FOUR: // 爬塔大步 4
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        // In big step 4, unlike the others, small step ZERO draws an overlay. It
                        // requires the Main scene.
                        case ENewbieGuideStep.ZERO:     // 战斗结束面板点击确认
                            {
                                if (Application.loadedLevelName != "Main")
                                {
                                    ClearNew();
                                    return;
                                }
                                // BigStep4 is loaded without a null test. ClearNew has nulled the
                                // field anyway.
                                m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep4") as GameObject;
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // SmallStep1's button gets the target even though SmallStep0 is
                                // the child shown; SmallStep1 itself is hidden just below.
                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;


                                // This branch sets SmallStep0 to 4. SmallStep0 exists only in this
                                // prefab and is set only in this branch.
                                m_bigStepObj.transform.FindChild("SmallStep0").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                // After drawing, the small step is moved to ONE in memory without
                                // UpdateNewbieGuideStep. The next StartNewbieGuide call draws
                                // SmallStep1 only if the scene is then Instance. If it is still
                                // Main, that call clears instead.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                break;
                            }
                        case ENewbieGuideStep.ONE:  // 在爬塔界面点击
                            {
                                // ONE expects the Instance scene.
                                if (Application.loadedLevelName != "Instance")
                                {
                                    ClearNew();
                                    return;
                                }
                                m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep4") as GameObject;
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                // The SmallStep1 click moves to TWO and redraws. TWO also needs
                                // Instance, so it draws in the same scene.
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                break;
                            }
                        case ENewbieGuideStep.TWO:  // 点击第一层第一个关卡
                            {
                                if (Application.loadedLevelName != "Instance")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep4") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // TWO wires no button. If ButtonClick is reached at TWO, it jumps
                                // to big step FIVE.
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                break;
                            }
                        case ENewbieGuideStep.THREE:    // 战斗界面点击技能
                            {
                                // THREE expects the Fight scene.
                                if (Application.loadedLevelName != "Fight")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep4") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                // Besides SmallStep1's button, the spr_Message object under
                                // SmallStep3 has its UIButtonMessage pointed here. SmallStep3 must
                                // contain that child with that component, or this line throws.
                                // Either click at THREE moves to big step FIVE, small step ONE.
                                m_bigStepObj.transform.FindChild("SmallStep3/spr_Message").GetComponent<UIButtonMessage>().target = this.gameObject;
                                break;
                            }
                        case ENewbieGuideStep.FOUR:     // 技能界面返回爬塔界面
                            {
                                // FOUR expects the Instance scene.
                                if (Application.loadedLevelName != "Instance")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep4") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                // Only SmallStep4 is visible, while the wired button sits on the
                                // hidden SmallStep1. ButtonClick has no FOUR case for this big
                                // step, and its default only clears.
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(true);
                                break;
                            }
                        default:
                            // Values other than ZERO to FOUR clear the overlay again.
                            ClearNew();
                            break;
                    }
                }
                break;
            case ENewbieGuideStep.FIVE: // 社区大步 5
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ZERO:
                            break;
                        case ENewbieGuideStep.ONE:  // 副本3界面点击关闭按钮
                            {
                                // Big step 5, ONE, requires the Instance scene and a
                                // NormalInstance fight.
                                if (Application.loadedLevelName != "Instance" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep5") as GameObject;
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // Both buttons of this two-child prefab are wired. Either click is
                                // handled according to the current small step, not by which button
                                // sent it.
                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                // UpdateNewbieGuideStep runs after the overlay is built, while the
                                // step is still FIVE/ONE. Big steps SEVEN, EIGHT and NINE call it
                                // the same way after their first overlay, and TEN after step SIX.
                                GlobalRef.s_ri.UpdateNewbieGuideStep();
                            }
                            break;
                        case ENewbieGuideStep.TWO:  // 副本界面点击关闭按钮
                            {
                                // TWO tests the scene only.
                                if (Application.loadedLevelName != "Instance")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep5") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                // The SmallStep2 click moves to big step SIX, small ONE, and
                                // redraws at once. SIX/ONE accepts the Instance scene, so the
                                // overlay appears without a scene change.
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(true);
                            }
                            break;
                        default:
                            ClearNew();
                            break;
                    }

                }
                break;
            case ENewbieGuideStep.SIX: // 升级大步 6
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ZERO:
                            break;
                        case ENewbieGuideStep.ONE:   // 主界面
                            {
                                // Two scenes are accepted. The guard fails only when the scene is
                                // neither Instance nor Main. Example: in Main the first comparison
                                // is true and the second false, so the && is false and drawing
                                // goes on.
                                if (Application.loadedLevelName != "Instance" && Application.loadedLevelName != "Main")
                                {
                                    ClearNew();
                                    return;
                                }
                                m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep6") as GameObject;
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                // The SmallStep1 click sets TWO and loads Main without redrawing.
                                // SmallStep2 appears only when StartNewbieGuide runs again after
                                // that load.
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.TWO:   // 角色界面
                            {
                                // TWO expects Main and wires no button. If ButtonClick is reached
                                // here, it switches the guide off.
                                if (Application.loadedLevelName != "Main")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep6") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                // SmallStep2 is the only visible child; SmallStep1, 3 and 4 are
                                // hidden.
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.THREE:   // 副本5
                            {
                                // THREE requires the Fight scene and a NormalInstance fight.
                                if (Application.loadedLevelName != "Fight" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep6") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // The SmallStep3 click clears the overlay, writes FOUR without
                                // redrawing, and resumes the fight through the ConfigChess on
                                // ActionLogic.
                                m_bigStepObj.transform.FindChild("SmallStep3/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                            }
                            break;
                        case ENewbieGuideStep.FOUR:  // 点击技能节点
                            {
                                // FOUR requires the Instance scene and a NormalInstance fight.
                                if (Application.loadedLevelName != "Instance" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep6") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // The SmallStep4 click moves to big step SEVEN, small ONE, and
                                // redraws immediately. SEVEN/ONE needs the Fight scene and a count
                                // of 5, so a redraw from this Instance scene clears instead of
                                // drawing.
                                m_bigStepObj.transform.FindChild("SmallStep4/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(true);
                            }
                            break;
                        default:
                            ClearNew();
                            break;
                    }
                }
                break;
            case ENewbieGuideStep.SEVEN:    // 点击领取体力  大步 7
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        // Small step ZERO draws nothing. It writes SEVEN/ONE, calls
                        // UpdateNewbieGuideStep and switches the guide off, so every later
                        // StartNewbieGuide call returns at its first test.
                        case ENewbieGuideStep.ZERO:
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.SEVEN;
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                GlobalRef.s_ri.UpdateNewbieGuideStep();
                                // The flag is cleared after the update call, so
                                // UpdateNewbieGuideStep runs while the guide is still marked as
                                // on.
                                GlobalRef.s_ri.m_myBase.bOpenNewbieGuide = false;
                            } 
                            break;
                        case ENewbieGuideStep.ONE:   // 点击活力值加号
                            {
                                // Three conditions must all hold: the Fight scene, a
                                // NormalInstance fight, and ParseInstance.s_generalScore holding
                                // exactly 5 entries. Example: with 4 or 6 entries the count test
                                // is true, so the overlay is cleared and nothing shows.
                                if (Application.loadedLevelName != "Fight" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance || ParseInstance.s_generalScore.Count != 5)
                                {
                                    ClearNew();
                                    return;
                                }
                                // BigStep7 is handled with seven SmallStep children, and each
                                // branch sets all seven.
                                m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep7") as GameObject;
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                // The step is reported after drawing, while it is still SEVEN/ONE.
                                GlobalRef.s_ri.UpdateNewbieGuideStep();
                            }
                            break;
                        case ENewbieGuideStep.TWO:   // 活动准备
                            {
                                // TWO requires the Fight scene and a NormalInstance fight, but not
                                // the count of 5.
                                if (Application.loadedLevelName != "Fight" || GlobalRef.s_ri.m_currentFightType != EFightType.NormalInstance)
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep7") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // The SmallStep2 click writes THREE, resumes the fight and clears.
                                // StartNewbieGuide draws nothing for SEVEN/THREE.
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);

                            }
                            break;
                        // THREE to SEVEN are listed but draw nothing, since ClearNew already
                        // emptied the screen. Only values outside ZERO to SEVEN reach the default.
                        case ENewbieGuideStep.THREE:
                            break;
                        case ENewbieGuideStep.FOUR:
                            break;
                        case ENewbieGuideStep.FIVE:
                            break;
                        case ENewbieGuideStep.SIX:
                            break;
                        case ENewbieGuideStep.SEVEN:
                            break;
                        default:
                            // Unlisted small steps clear again.
                            ClearNew();
                            break;
                    }

                }
                break;
            case ENewbieGuideStep.EIGHT:    // 战斗功能 大步 8
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ZERO:
                            break;
                        case ENewbieGuideStep.ONE:   // 放大招
                            {
                                // Big step 8, ONE, needs the Fight scene and exactly 10 entries in
                                // s_generalScore. The fight type is not checked.
                                if (Application.loadedLevelName != "Fight" || ParseInstance.s_generalScore.Count != 10)
                                {
                                    ClearNew();
                                    return;
                                }
                                // BigStep8 is handled with two SmallStep children.
                                m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep8") as GameObject;
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                // Reported after drawing, as in the first steps of big steps FIVE,
                                // SEVEN and NINE.
                                GlobalRef.s_ri.UpdateNewbieGuideStep();
                            }
                            break;
                        case ENewbieGuideStep.TWO:   // 用技能
                            {
                                // TWO tests only for the Fight scene.
                                if (Application.loadedLevelName != "Fight")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep8") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // The SmallStep2 click moves to big step NINE, small ONE, resumes
                                // the fight and clears without redrawing.
                                m_bigStepObj.transform.FindChild("SmallStep2/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(true);

                            }
                            break;
                        default:
                            ClearNew();
                            break;
                    }
                }
                break;
            case ENewbieGuideStep.NINE: // 战斗界面点击keep 大步 9
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ZERO:
                            break;
                        case ENewbieGuideStep.ONE:
                            {
                                // Big step 9, ONE, needs the Fight scene and exactly 15 entries in
                                // s_generalScore. Example: with 10 entries it clears.
                                if (Application.loadedLevelName != "Fight" || ParseInstance.s_generalScore.Count != 15)
                                {
                                    ClearNew();
                                    return;
                                }
                                // BigStep9 is handled with a single SmallStep child.
                                m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep9") as GameObject;
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);

                                m_bigStepObj.transform.FindChild("SmallStep1/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                // Only SmallStep1 is set active; no other child of BigStep9 is
                                // touched.
                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(true);
                                GlobalRef.s_ri.UpdateNewbieGuideStep();
                            }
                            break;
                        default:
                            ClearNew();
                            break;
                    }
                }
                break;
            case ENewbieGuideStep.TEN:  // 战斗界面点击胜利按钮
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ZERO:
                            break;
                        case ENewbieGuideStep.ONE:
                            {
                                // Small step ONE draws nothing. It rewrites the small step to
                                // FIVE, skipping TWO to FOUR, so the next StartNewbieGuide call
                                // draws SmallStep5 if the scene is Fight.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIVE;
                            }
                            break;
                        case ENewbieGuideStep.FIVE:
                            {
                                // FIVE, SIX and SEVEN of big step 10 test only for the Fight
                                // scene.
                                if (Application.loadedLevelName != "Fight")
                                {
                                    ClearNew();
                                    return;
                                }
                                // BigStep10 is handled with seven SmallStep children.
                                m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep10") as GameObject;
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // The SmallStep5 click writes SIX, clears and resumes the fight
                                // without redrawing. SmallStep6 appears on the next
                                // StartNewbieGuide call.
                                m_bigStepObj.transform.FindChild("SmallStep5/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);

                            }
                            break;
                        case ENewbieGuideStep.SIX:
                            {
                                if (Application.loadedLevelName != "Fight")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep10") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // SmallStep6 is wired. Its click moves to SEVEN and redraws at
                                // once.
                                m_bigStepObj.transform.FindChild("SmallStep6/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(true);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(false);
                                // Reported here at SIX, after the overlay is built.
                                GlobalRef.s_ri.UpdateNewbieGuideStep();
                            }
                            break;
                        case ENewbieGuideStep.SEVEN:
                            {
                                if (Application.loadedLevelName != "Fight")
                                {
                                    ClearNew();
                                    return;
                                }
                                if (m_bigStepPref == null)
                                {
                                    m_bigStepPref = Resources.Load("prefabs/NewbieGuide/BigStep10") as GameObject;
                                }
                                m_bigStepObj = GameObject.Instantiate(m_bigStepPref, Vector3.zero, Quaternion.identity) as GameObject;
                                m_bigStepObj.transform.parent = GameObject.Find("MainPanel").transform;
                                m_bigStepObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                m_bigStepObj.transform.localPosition = new Vector3(0, 0, -40.0f);
                                // The SmallStep7 click clears, resumes the fight and switches the
                                // guide off. The step stays at TEN/SEVEN.
                                m_bigStepObj.transform.FindChild("SmallStep7/obj_other/Button").GetComponent<UIButtonMessage>().target = this.gameObject;

                                m_bigStepObj.transform.FindChild("SmallStep1").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep2").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep3").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep4").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep5").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep6").gameObject.SetActive(false);
                                m_bigStepObj.transform.FindChild("SmallStep7").gameObject.SetActive(true);

                            }
                            break;
                        default:
                            // TWO, THREE, FOUR and any value outside ZERO to SEVEN clear again.
                            ClearNew();
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 各个按钮点击之后会转到那个大步，在这里处理
    /// </summary>
    void ButtonClick()
    {
        // Reacts to a guide click at the current step. Most branches write the next small step and
        // call StartNewbieGuide, which clears and redraws. Others send a challenge request, load a
        // scene, resume the fight through ConfigChess, or switch the guide off. Unlike
        // StartNewbieGuide, this method does not test bOpenNewbieGuide. Big steps ZERO and any
        // outside ONE to TEN match no case and change nothing.
        switch (GlobalRef.s_ri.m_myBase.newbieGuideBigStep)
        {
            case ENewbieGuideStep.ONE:   // 大步 1
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ONE:  // 点击副本1_1
                            {
                                // Challenge requests are gated on stamina of at least 3. Below
                                // that, only a log line is written and both the overlay and the
                                // step stay as they are. Example: with stamina 2 the small step
                                // remains ONE.
                                if (GlobalRef.s_ri.m_myBase.stamina >= 3)
                                {
                                    // The small step moves to TWO before the request is sent, and
                                    // nothing here sets it back if the request does not succeed.
                                    GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TWO;
                                    // Chained assignment: green is set to 1 and that value is
                                    // passed on to blue and red. Yellow is then set separately, so
                                    // all four temporary counts end at 1.
                                    GlobalRef.s_ri.m_totalRedNum_temp = GlobalRef.s_ri.m_totalBlueNum_temp = GlobalRef.s_ri.m_totalGreenNum_temp = 1;
                                    GlobalRef.s_ri.m_totalYellowNum_temp = 1;
                                    // The overlay is removed before sending, so no guide is on
                                    // screen while the request is outstanding.
                                    ClearNew();
                                    // An empty reward list and instance id 1 go into
                                    // FormatCmd_ReqChallengeInstance. The buffer's bytes are then
                                    // passed to s_ml.Send with true as the second argument.
                                    List<ushort> reward = new List<ushort>();
                                    ByteBuffer bb = new ByteBuffer();
                                    bb.FormatCmd_ReqChallengeInstance(1, reward);
                                    GlobalRef.s_ml.Send(bb.ToBytes(), true);
                                }
                                else
                                {
                                    Debug.Log("体力不足！！！！！！！");
                                }
                            }
                            break;
                        case ENewbieGuideStep.TWO:  // 副本1界面
                            {
                                // TWO, THREE, FOUR and FIVE each advance by one and redraw at
                                // once. StartNewbieGuide's guards then decide whether the next
                                // overlay really appears.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THREE;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.THREE:   // 准备界面
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FOUR;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.FOUR:    // 准备界面开始
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIVE;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.FIVE:   // 开始副本
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIX;
                                StartNewbieGuide();


                            }
                            break;
                        case ENewbieGuideStep.SIX:  // 点艾尔芳
                            {
                                // SIX leaves the small step unchanged. It removes the overlay and
                                // resumes the fight through the ConfigChess on the object tagged
                                // FightLogic.
                                ClearNew();
                                // FindGameObjectWithTag throws if the tag is not defined and
                                // returns null if no active object carries it; GetComponent would
                                // then throw. Other branches find ActionLogic by name instead.
                                GameObject.FindGameObjectWithTag("FightLogic").GetComponent<ConfigChess>().SetNormalFight(true);
                            }
                            break;
                        case ENewbieGuideStep.SEVEN: // 领取宝箱
                            {
                                // SEVEN moves to EIGHT and redraws. EIGHT needs the Instance
                                // scene, so from Reward the redraw clears.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.EIGHT;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.EIGHT:  // 点击素材副本2_1， 可能是普通副本界面，可能是精英副本界面
                            {
                                // EIGHT sends the same instance 1 request as ONE, but it leaves
                                // the small step at EIGHT and does not touch the temporary counts.
                                if (GlobalRef.s_ri.m_myBase.stamina >= 3)
                                {
                                    ClearNew();
                                    List<ushort> reward = new List<ushort>();
                                    ByteBuffer bb = new ByteBuffer();
                                    bb.FormatCmd_ReqChallengeInstance(1, reward);
                                    GlobalRef.s_ml.Send(bb.ToBytes(), true);
                                }
                                else
                                {
                                    Debug.Log("体力不足！！！！！！！");
                                }
                            }
                            break;
                        case ENewbieGuideStep.NINE:  // 在副本界面点击开始活动
                            {
                                // NINE closes big step 1. The new pair TWO/ONE is written and
                                // reported before the Main scene is requested, so the values are
                                // set before any scene change.
                                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.TWO;
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                GlobalRef.s_ri.UpdateNewbieGuideStep();
                                // No ClearNew here. The overlay stays until the scene change or a
                                // later StartNewbieGuide removes it.
                                GlobalRef.LoadSceneLevel("Main");
                            }

                            break;
                    }
                }
                break;
            case ENewbieGuideStep.TWO: // 任务大步 2
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ONE:  // 显示任务
                            {
                                // ONE and TWO advance by one and redraw. THREE also needs
                                // NormalInstance, but its scene must be Main.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TWO;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.TWO:  // 点击素材副本2_1， 可能是普通副本界面，可能是精英副本界面
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THREE;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.THREE:  // 点击花蕾精英副本
                            {
                                // THREE writes FOUR without calling StartNewbieGuide, so the
                                // SmallStep3 overlay stays on screen.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FOUR;
                                break;
                            }
                        case ENewbieGuideStep.FOUR:   // 进入活动准备界面
                            {
                                // FOUR and FIVE each advance by one and redraw. Both FIVE and SIX
                                // have overlays, under Task-scene guards.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIVE;

                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.FIVE:  // 开始活动准备界面开始活动
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIX;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.SIX:   // 进入活动战斗完成后
                            {
                                // From SEVEN onward StartNewbieGuide has no overlay for big step
                                // 2. Each redraw from SEVEN through FIFTEEN and SEVENTEEN ends in
                                // its default ClearNew.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SEVEN;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.SEVEN:
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.EIGHT;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.EIGHT:
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.NINE;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.NINE:
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TEN;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.TEN:
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ELEVEN;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.ELEVEN:
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TWELVE;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.TWELVE:
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THIRTEEN;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.THIRTEEN:
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FOURTEEN;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.FOURTEEN:
                            {
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIFTEEN;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.FIFTEEN:
                            {
                                // FIFTEEN, with stamina of at least 3, clears and sends a
                                // challenge for instance 2. It sets both the barrier index and the
                                // clicked instance id to 2 first. The small step is not changed.
                                if (GlobalRef.s_ri.m_myBase.stamina >= 3)
                                {
                                    ClearNew();
                                    // These two shared fields are written before the request is
                                    // built. SEVENTEEN sets them the same way.
                                    GlobalRef.s_ri.m_genrealBarrierIndex = 2;
                                    GlobalRef.s_ri.m_currClickInstanceId = 2;
                                    List<ushort> reward = new List<ushort>();
                                    ByteBuffer bb = new ByteBuffer();
                                    bb.FormatCmd_ReqChallengeInstance(2, reward);
                                    GlobalRef.s_ml.Send(bb.ToBytes(), true);
                                }
                                else
                                {
                                    Debug.Log("体力不足！！！！！！！");
                                }
                            }
                            break;
                        case ENewbieGuideStep.SIXTEEN:
                            {
                                // SIXTEEN moves to SEVENTEEN and redraws, which clears, as noted
                                // for small steps from SEVEN onward.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SEVENTEEN;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.SEVENTEEN:
                            {
                                // Same request as FIFTEEN: instance 2, barrier index 2, clicked
                                // instance id 2, and no change to the small step.
                                if (GlobalRef.s_ri.m_myBase.stamina >= 3)
                                {
                                    ClearNew();
                                    GlobalRef.s_ri.m_genrealBarrierIndex = 2;
                                    GlobalRef.s_ri.m_currClickInstanceId = 2;
                                    List<ushort> reward = new List<ushort>();
                                    ByteBuffer bb = new ByteBuffer();
                                    bb.FormatCmd_ReqChallengeInstance(2, reward);
                                    GlobalRef.s_ml.Send(bb.ToBytes(), true);
                                }
                                else
                                {
                                    Debug.Log("体力不足！！！！！！！");
                                }
                            }
                            break;
                    }
                }
                break;
            case ENewbieGuideStep.THREE: // 竞技场大步 3
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ONE:   // 点击竞技场
                            {
                                // ONE moves to TWO and redraws in the Main scene.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TWO;
                                StartNewbieGuide();
                            }
                            break;
                        // TWO, THREE, FOUR, FIVE, SEVEN, EIGHT and ELEVEN leave the step
                        // unchanged. StartNewbieGuide wires no button to this object for any of
                        // them.
                        case ENewbieGuideStep.TWO:   // 进入竞技场界面
                            {
                                // 不用做任何东西
                                break;
                            }
                        case ENewbieGuideStep.THREE:   // 进入治疗者界面
                            {
                                // 不用做任何东西
                                break;
                            }
                        case ENewbieGuideStep.FOUR:  // 点击火焰火
                            {
                                // 不用做任何东西
                                break;
                            }
                        case ENewbieGuideStep.FIVE:  // 点击战争炎
                            {
                                // 不用做任何东西
                            }
                            break;
                        case ENewbieGuideStep.SIX:  // 点击刺肌
                            {
                                // SIX moves to SEVEN and redraws in the Hero scene.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SEVEN;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.SEVEN:  // 战斗界面点击装备技能
                            {
                                // 不用做任何东西
                                break;
                            }
                        case ENewbieGuideStep.EIGHT:    // 取消装备技能弹出面板  点击返回按钮
                            {
                                // 不用做任何东西
                                break;
                            }
                        case ENewbieGuideStep.NINE:  // 从治疗者界面返回竞技场界面
                            {
                                // NINE and TEN both set ELEVEN and send the instance 2 request, so
                                // coming from NINE skips TEN. Only m_currClickInstanceId is set to
                                // 2; m_genrealBarrierIndex is not touched, unlike big step 2.
                                if (GlobalRef.s_ri.m_myBase.stamina >= 3)
                                {
                                    // The small step is written before ClearNew and the request,
                                    // as in big step 1.
                                    GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ELEVEN;
                                    ClearNew();
                                    GlobalRef.s_ri.m_currClickInstanceId = 2;
                                    List<ushort> reward = new List<ushort>();
                                    ByteBuffer bb = new ByteBuffer();
                                    bb.FormatCmd_ReqChallengeInstance(2, reward);
                                    GlobalRef.s_ml.Send(bb.ToBytes(), true);
                                }
                                else
                                {
                                    Debug.Log("体力不足！！！！！！！");
                                }
                            }
                            break;

                        case ENewbieGuideStep.TEN:  // 主界面点击社区
                            {
                                // Same sequence as NINE: stamina of at least 3, small step ELEVEN,
                                // cleared overlay, clicked instance id 2 and an instance 2
                                // request.
                                if (GlobalRef.s_ri.m_myBase.stamina >= 3)
                                {
                                    GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ELEVEN;
                                    ClearNew();
                                    GlobalRef.s_ri.m_currClickInstanceId = 2;
                                    List<ushort> reward = new List<ushort>();
                                    ByteBuffer bb = new ByteBuffer();
                                    bb.FormatCmd_ReqChallengeInstance(2, reward);
                                    GlobalRef.s_ml.Send(bb.ToBytes(), true);
                                }
                                else
                                {
                                    Debug.Log("体力不足！！！！！！！");
                                }
                            }
                            break;
                        case ENewbieGuideStep.ELEVEN:  // 领取体力成功界面点击确认
                            {
                                // 不用做任何东西
                                break;
                            }
                        case ENewbieGuideStep.TWELVE:   // 副本3
                            {
                                if (GlobalRef.s_ri.m_myBase.stamina >= 3)
                                {
                                    // TWELVE writes TWELVE back, so the step is unchanged. Only
                                    // the overlay is cleared and the request sent.
                                    GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TWELVE;
                                    ClearNew();
                                    GlobalRef.s_ri.m_currClickInstanceId = 2;
                                    List<ushort> reward = new List<ushort>();
                                    ByteBuffer bb = new ByteBuffer();
                                    bb.FormatCmd_ReqChallengeInstance(2, reward);
                                    GlobalRef.s_ml.Send(bb.ToBytes(), true);
                                }
                                else
                                {
                                    Debug.Log("体力不足！！！！！！！");
                                }
                            }
                            break;
                        case ENewbieGuideStep.THIRTEEN:   // 副本3规则界面
                            {
                                // THIRTEEN hands over to big step FOUR, small ONE, and redraws
                                // without UpdateNewbieGuideStep. FOUR/ONE needs the Instance
                                // scene, which THIRTEEN's overlay also required.
                                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.FOUR;
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                StartNewbieGuide();
                                break;
                            }
                    }
                }
                break;
            case ENewbieGuideStep.FOUR: // 爬塔大步 4
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ONE:  // 在爬塔界面点击
                            {
                                // ONE moves to TWO and redraws in the Instance scene.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TWO;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.TWO:  // 点击第一层第一个关卡
                            {
                                // TWO and THREE both jump to big step FIVE, small ONE, report it
                                // and clear. There is no redraw, so the next overlay waits for the
                                // next StartNewbieGuide call.
                                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.FIVE;
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                GlobalRef.s_ri.UpdateNewbieGuideStep();
                                ClearNew();
                            }
                            break;
                        case ENewbieGuideStep.THREE:    // 战斗界面点击技能
                            {
                                // Same jump as TWO. At THREE the click can also come from the
                                // spr_Message object wired in StartNewbieGuide.
                                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.FIVE;
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                GlobalRef.s_ri.UpdateNewbieGuideStep();
                                ClearNew();
                                break;
                            }
                        default:
                            // Any other small step of big step 4, including FOUR, only clears.
                            ClearNew();
                            break;
                    }
                }
                break;
            case ENewbieGuideStep.FIVE: // 社区大步 5
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ONE:  // 副本3界面点击关闭按钮
                            {
                                // ONE moves to TWO and redraws. TWO tests only the Instance scene.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TWO;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.TWO:  // 副本界面点击关闭按钮
                            {
                                // TWO moves to big step SIX, small ONE, and redraws at once. Big
                                // step 5 has no default here, so other small steps change nothing.
                                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.SIX;
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                StartNewbieGuide();
                                break;
                            }
                    }

	            }
                break;
            case ENewbieGuideStep.SIX:  // 升级大步 6
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ONE:   // 主界面
                            {
                                // The small step is set to TWO before GlobalRef.LoadSceneLevel is
                                // asked for Main, so the value is already in place when that call
                                // runs. No redraw happens here.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TWO;
                                // Small step TWO of big step 6 expects the Main scene, which this
                                // call requests.
                                GlobalRef.LoadSceneLevel("Main");
                            }
                            break;
                        case ENewbieGuideStep.TWO:   // 角色界面
                            {
                                // TWO reports SEVEN/ONE and then switches the guide off. After
                                // that, StartNewbieGuide returns early.
                                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.SEVEN;
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                GlobalRef.s_ri.UpdateNewbieGuideStep();
                                // ClearNew is not called, so an overlay already on screen is not
                                // removed here.
                                GlobalRef.s_ri.m_myBase.bOpenNewbieGuide = false;
                            }
                            break;
                        case ENewbieGuideStep.THREE:   // 副本5
                            {
                                // THREE clears, writes FOUR and resumes the fight. There is no
                                // redraw, so SmallStep4 needs a later StartNewbieGuide call in the
                                // Instance scene.
                                ClearNew();
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FOUR;
                                // ActionLogic is found by name. GameObject.Find returns null when
                                // no active object has that name, and GetComponent would then
                                // throw.
                                GameObject.Find("ActionLogic").GetComponent<ConfigChess>().SetNormalFight(true);
                            }
                            break;
                        case ENewbieGuideStep.FOUR:  // 点击技能节点
                            {
                                // FOUR and FIVE both move to SEVEN/ONE and redraw. Only FIVE
                                // reports the step first through UpdateNewbieGuideStep.
                                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.SEVEN;
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.FIVE:
                            {
                                // Same target step as FOUR. Here the report comes before the
                                // redraw, so StartNewbieGuide runs with the values already
                                // reported.
                                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.SEVEN;
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                GlobalRef.s_ri.UpdateNewbieGuideStep();
                                StartNewbieGuide();
                            }
                            break;
                        default:
                            // Other small steps of big step 6 only clear.
                            ClearNew();
                            break;
                    }
                }
                break;
            case ENewbieGuideStep.SEVEN:    // 点击领取体力  大步 7
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ONE:   // 点击活力值加号
                            {
                                // ONE moves to TWO and redraws. Both need the Fight scene and a
                                // NormalInstance fight.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TWO;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.TWO:   // 活动准备
                            {
                                // TWO writes THREE, resumes the fight and then clears.
                                // StartNewbieGuide draws nothing for SEVEN/THREE.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THREE;
                                GameObject.Find("ActionLogic").GetComponent<ConfigChess>().SetNormalFight(true);
                                ClearNew();
                            }
                            break;
                        case ENewbieGuideStep.THREE:
                            {
                                // THREE moves to FOUR and redraws. SEVEN/FOUR draws nothing, so
                                // the effect is an empty screen.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FOUR;
                                StartNewbieGuide();
                            }
                            break;
                        // FOUR, FIVE and SIX change nothing, and there is no default for other
                        // values.
                        case ENewbieGuideStep.FOUR:
                            break;
                        case ENewbieGuideStep.FIVE:
                            break;
                        case ENewbieGuideStep.SIX:
                            break;
                        case ENewbieGuideStep.SEVEN:
                            {
                                // SEVEN moves to big step EIGHT, small ONE, resumes the fight and
                                // clears. There is no report and no redraw.
                                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.EIGHT;
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                GameObject.Find("ActionLogic").GetComponent<ConfigChess>().SetNormalFight(true);
                                ClearNew();
                            }
                            break;
                    }

                }
                break;
            case ENewbieGuideStep.EIGHT:    // 战斗功能 大步 8
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ONE:   // 放大招
                            {
                                // ONE moves to TWO and redraws. TWO needs only the Fight scene.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TWO;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.TWO:   // 用技能
                            {
                                // TWO moves to big step NINE, small ONE, resumes the fight and
                                // clears. NINE/ONE draws only once s_generalScore holds 15
                                // entries.
                                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.NINE;
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                GameObject.Find("ActionLogic").GetComponent<ConfigChess>().SetNormalFight(true);
                                ClearNew();
                            }
                            break;
                    }
                }
                break;
            case ENewbieGuideStep.NINE: // 战斗界面点击keep 大步 9
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ONE:
                            {
                                // NINE/ONE moves to big step TEN, small ONE. Here the overlay is
                                // cleared before the fight resumes; the other resume branches use
                                // various orders, and both steps always happen.
                                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.TEN;
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                                ClearNew();
                                GameObject.Find("ActionLogic").GetComponent<ConfigChess>().SetNormalFight(true);
                            }
                            break;
                        default:
                            ClearNew();
                            break;
                    }
                }
                break;
            case ENewbieGuideStep.TEN:  // 战斗界面点击胜利按钮
                {
                    switch (GlobalRef.s_ri.m_myBase.newbieGuideSmallStep)
                    {
                        case ENewbieGuideStep.ONE:
                            {
                                // TEN/ONE sets TWO and redraws. StartNewbieGuide's big-step-10
                                // switch has no TWO case, so its default clears.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TWO;
                                StartNewbieGuide();

                            }
                            break;
                        // TWO, THREE and FOUR change nothing.
                        case ENewbieGuideStep.TWO:
                            {
                                break;
                            }
                        case ENewbieGuideStep.THREE:
                            {
                                break;
                            }
                        case ENewbieGuideStep.FOUR:
                            {
                                break;
                            }
                        case ENewbieGuideStep.FIVE:
                            {
                                // FIVE writes SIX, clears and resumes the fight without redrawing.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIX;
                                ClearNew();
                                GameObject.Find("ActionLogic").GetComponent<ConfigChess>().SetNormalFight(true);
                            }
                            break;
                        case ENewbieGuideStep.SIX:
                            {
                                // SIX moves to SEVEN and redraws in the Fight scene.
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SEVEN;
                                StartNewbieGuide();
                            }
                            break;
                        case ENewbieGuideStep.SEVEN:
                            {
                                // SEVEN is the last handled click. It clears, resumes the fight
                                // and switches the guide off, leaving the step at TEN/SEVEN.
                                ClearNew();
                                GameObject.Find("ActionLogic").GetComponent<ConfigChess>().SetNormalFight(true);
                                // With the flag false, StartNewbieGuide returns at its first test.
                                // ButtonClick has no such test and would still act if reached.
                                GlobalRef.s_ri.m_myBase.bOpenNewbieGuide = false;
                            }
                            break;
                        default:
                            // Unlisted small steps of big step 10 only clear.
                            ClearNew();
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 破坏临时引导对象
    /// </summary>
    public void ClearNew()
    {
        // Unity's overloaded null test is also true for an object that has already been destroyed.
        // Destroy only schedules removal: the object goes at the end of the current frame, and the
        // field keeps its reference.
        if (m_bigStepObj != null)
        {
            Destroy(m_bigStepObj);
        }

        // The second overlay field is handled the same way: scheduled for destruction only when it
        // holds an object.
        if (m_newbieGuideObj != null)
        {
            Destroy(m_newbieGuideObj);
        }
        // Nulling both prefab fields drops this component's references to the loaded assets, so
        // UnloadUnusedAssets can release them if nothing else holds them. It also makes the next
        // StartNewbieGuide load from Resources again.
        m_newbieGuidePref = null;
        m_bigStepPref = null;
        // Resources.UnloadUnusedAssets runs asynchronously and returns without waiting. It is
        // started on every ClearNew call, including the one at the top of each StartNewbieGuide
        // call and the second one when a guard fails.
        Resources.UnloadUnusedAssets();
    }
}
