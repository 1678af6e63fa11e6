using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fight's rules beside ChessPlate on the fight's logic object ("ActionLogic"): the gem ratios
/// of the stage (InstanceConf) or of the endless pass (MissionConf), the enemy's score roll, the
/// props chosen before the fight, the hero's skills triggered on matches, and the flag and effect
/// prefabs the board puts on special pieces.
/// </summary>
public class FightScore : MonoBehaviour
{
	public static FightScore Instance;

	//心有灵犀（双倍得分）道具的物品编号
	private const ushort c_strongHeartPropId = 10004;

	//特殊棋子的标记预制（编号为技能类型）
	public GameObject Flag4, Flag5, Flag6, Flag7, Flag9, Flag11, Flag13, Flag19, Flag20, Flag21, Flag22, Flag23;
	public GameObject CrossBoom, Type6Boom, ReleaseCB_ColLightingFlag, ReleaseCB_RowLightingFlag;
	//特殊棋子爆炸特效预制
	public GameObject Release4, Release5, Release6, Release7, Release9, Release11, Release19, Release21, Release24;
	public GameObject ReleaseCB_lightning_xy, ReleaseCB_LineLighting, ReleaseCB_RowLighting;
	//运行中从Resources加载
	public GameObject Release20, Release22, Release23;
	public AudioClip m_createFlameAC;

	private ChessPlate m_chessPlate;
	private ushort m_endlessCurrentPassNum;
	private float m_enemyRollInterval = 1.0f;
	private float m_strongHeartScore = 1;
	private float m_intelligenceTipsTime = 3f;
	private int m_destoryChessCol = 4;
	private bool m_bPropPending;

	void Awake()
	{
		Instance = this;
		m_chessPlate = gameObject.GetComponent<ChessPlate>();
	}

	void Start()
	{
		// The double-score prop chosen before the fight waits until the board is idle (ChessPlate.CheckProp).
		if (GlobalRef.s_ri.m_currProp[0] == c_strongHeartPropId || GlobalRef.s_ri.m_currProp[1] == c_strongHeartPropId)
		{
			m_bPropPending = true;
		}
	}

	#region 宝石比例
	ushort[] ChessRandom()
	{
		if (GlobalRef.s_ri.m_currentFightType == 2)
		{
			return MissionConfigManager.Instance().m_mission[m_endlessCurrentPassNum].chessRandom;
		}
		return InstanceConfigManager.Instance().m_instances[GlobalRef.s_ri.m_currClickInstanceId].chessRandom;
	}

	public float ChessRatioYello { get { return ChessRandom()[0]; } }
	public float ChessRatioGreen { get { return ChessRandom()[1]; } }
	public float ChessRatioBlue { get { return ChessRandom()[2]; } }
	public float ChessRatioRed { get { return ChessRandom()[3]; } }
	public float ChessRatioPurple { get { return ChessRandom()[4]; } }
	public float ChessRatioCoin { get { return ChessRandom()[5]; } }
	public float ChessRatioRedSkull { get { return ChessRandom()[6]; } }
	public float ChessRatioGraySkull { get { return ChessRandom()[7]; } }
	public float ChessRatioCommon { get { return ChessRandom()[8]; } }
	#endregion

	public ushort EndlessCurrentPassNum {
		get { return m_endlessCurrentPassNum; }
		set { m_endlessCurrentPassNum = value; }
	}

	public float StrongHeartScore {
		get { return m_strongHeartScore; }
		set { m_strongHeartScore = value; }
	}

	public float IntelligenceTipsTime {
		get { return m_intelligenceTipsTime; }
		set { m_intelligenceTipsTime = value; }
	}

	public int DestoryChessCol {
		get { return m_destoryChessCol; }
	}

	public bool PropPending {
		get { return m_bPropPending; }
		set { m_bPropPending = value; }
	}

	#region 对手分数
	public float EnemyRollInterval {
		get { return m_enemyRollInterval; }
	}

	/// <summary>
	/// One roll of the enemy: over a 60-second fight the rolls add up to about the stage's one-star
	/// score, each roll between half and one and a half of its share.
	/// </summary>
	public int GetEnemyOnceScore()
	{
		int once = (int)(InstanceConfigManager.Instance().GetStarById(GlobalRef.s_ri.m_currClickInstanceId) * m_enemyRollInterval / 60);
		return Random.Range(once / 2, once * 3 / 2 + 1);
	}
	#endregion

	#region 道具
	//物品编号10001起依次对应道具类型
	public EPropType GetPropTypeById(ushort propId_)
	{
		return (EPropType)(propId_ % 10000);
	}

	public EPropType CurrPropType1 {
		get { return GetPropTypeById(GlobalRef.s_ri.m_currProp[0]); }
	}

	public EPropType CurrPropType2 {
		get { return GetPropTypeById(GlobalRef.s_ri.m_currProp[1]); }
	}

	//时间到：未使用的道具作废
	public void UsePurplusProp()
	{
		m_bPropPending = false;
	}

	//服务器确认使用道具
	public void UsePropCallBack()
	{
		m_bPropPending = true;
	}
	#endregion

	#region 英雄技能
	/// <summary>
	/// Each unlocked skill of the fighting hero whose chess types include the matched type fires
	/// with its probability (in percent): its id goes into skillId_ at its skill type and the
	/// board's switch for that type is set; the board applies it to this match.
	/// </summary>
	public void TriggerPetSkill(List<ushort> chessList_, List<ushort> fourList_, EChessType chessType_, out ushort[] skillId_)
	{
		skillId_ = new ushort[byte.MaxValue + 1];
		m_chessPlate.BSkillBomb = false;
		HeroInfo hero = new HeroInfo();
		if (!GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_myBase.heroId, ref hero))
		{
			return;
		}
		for (int i = 0; i < hero.generalSkills.Length; i++)
		{
			SkillConf conf;
			if (hero.generalSkillsLv[i] == 0 || !SkillConfigManager.Instance().getSkillConfById(hero.generalSkills[i], out conf)
				|| (conf.chessType & (1 << (int)chessType_)) == 0 || Random.value * 100 >= conf.skillProbability)
			{
				continue;
			}
			skillId_[conf.skillType] = conf.id;
			SetSkillSwitch(conf.skillType);
		}
	}

	void SetSkillSwitch(byte skillType_)
	{
		switch (skillType_)
		{
			case 4: m_chessPlate.BDestroyCol1 = true; m_destoryChessCol = Random.Range(1, 8); break;
			case 5: m_chessPlate.BDestroyCol24 = true; break;
			case 6: m_chessPlate.BDestroyRow1 = true; break;
			case 7: m_chessPlate.BDestroyRow24 = true; break;
			case 9: m_chessPlate.BMakeCommon = true; break;
			case 11: m_chessPlate.BSkillBomb = true; break;
			case 13: m_chessPlate.BSpecialBomb = true; break;
			case 19: m_chessPlate.BRandom6Destroy = true; break;
			case 20: m_chessPlate.BRandomChangeChess = true; break;
			case 21: m_chessPlate.BDestroyTypeChess = true; break;
			case 22: m_chessPlate.BDestroyColChess = true; break;
			case 23: m_chessPlate.BDestroyRowChess = true; break;
			case 24: m_chessPlate.BExtraScore3 = true; break;
			case 41: m_chessPlate.BRandomChessCard = true; break;
			case 42: m_chessPlate.BFireBall = true; break;
		}
	}

	public void PlayCreateFlameAC()
	{
		NGUITools.PlaySound(m_createFlameAC);
	}
	#endregion

	//擂台战结束：显示结果场景
	public void ShowArenaResult()
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		GlobalRef.LoadSceneLevel("Result");
	}
}
