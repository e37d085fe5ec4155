/*
 * Runs the timing combat of a battle: a ring shrinks toward a target sprite, a tap while the ring
 * is inside the target lands a player hit, and a late tap or a collapsed ring hands the turn to
 * the enemy. DoMissAction picks the enemy attack and the swipe that guards it. DoAttackInpact then
 * applies damage cut by dodge, guard or just guard, and either chains another enemy attack or
 * returns control through SetAttackPos. State is shared through GlobalParam arrays indexed 0 for
 * the player and 1 for the enemy. Steps are sequenced with Invoke delays on scaled time, and
 * Setdmage applies each hit's HP loss, rage gain, bleeding and battle end.
 */
using UnityEngine;
using System.Collections;

public class BattleActionControoler : MonoBehaviour 
{
	// プレイヤーのターゲット用スプライト
	public	UnityEngine.SpriteRenderer playerTargetSprite;

	// 的のスプライト
	public	UnityEngine.SpriteRenderer targetSprite;

	// 的のデフォルトサイズ
	Vector3 defaltLocalScal= new Vector3(0,0,0);

	// プレイヤーのターゲットのデフォルトサイズ
	Vector3 defaltPlayerTarget = new Vector3(0,0,0);

	// 的が離れていく先の位置
	public GameObject NPCLeavePos;

	// 的が離れていく先の位置2
	public GameObject NPCLeavePos2;

	// プレイヤーのデフォルトの立ち位置
	public Vector3 defaltPlayerObjPos = new Vector3(0,0,0);

	// NPCのデフォルトの立ち位置
	public Vector3 defaltNPCObjPos = new Vector3(0,0,0);

	// プレイヤーが攻撃をするButton用ようのオブジェクト
	public GameObject targetObj;

	// プレイヤーとNPCのゲームオブジェクトを入れるスクリプト
	public SettingManerger setting;

	// プレイヤーのアニメーター
	public Animator playerAnime;

	// NPCのアニメーター
	public Animator[] NPCAnime = new Animator[1];

	// プレイヤーの的のデフォルトのスプライトの色
	public Color defaltPlayerTargetColor;

	// 攻撃失敗時の的のスプライトの色
	public Color missPlayerTargetColor;

	// 攻撃命中度による的のスプライトの色
	public Color[] rankColor;

	// エリアごとの的のスプライトの色
	public Color[] targetColor;

	// ターゲット縮小スピードの加算分
	float[] tmpUpSpeed = new float[2];

	// 連続ヒット数
	private int hitCount = 0;

	private float recoverCount = 0;

	// プレイヤーターゲット判断用マスク
	public GameObject playerTargetMask;

	// ターゲットアイコンサイズ調整用
	float playerTargetMargin = 1;
	/// <summary>
	/// Each time the ring is resized, the mask is set 0.015 smaller on every axis so it sits just
	/// inside the ring.
	/// </summary>
	float playerTargetMaskMargin = 0.015f;
	/// <summary>
	/// These hold the ring's shrink speed per second, the growth rate of its extra speed, and the
	/// gap between ring and target. Outside the Home scene SetActionParamate replaces them with
	/// fixed values scaled by 0.16, so 2.4 becomes 0.384, 0.2 becomes 0.032 and 0.8 becomes 0.128.
	/// </summary>
	float baseTargetSpeed = 1.65f;
	float succceseUpSpeed = 0.02f;
	float upCountSpeed = 0.8f;

	// 的が離れていく行動をするか
	public bool walkFlg = false;
	/// <summary>
	/// Index 0 to 7 of the player's last attack animation. The next pick is rerolled until it
	/// differs, and PlayerAttackHit maps it to the enemy's matching hit reaction.
	/// </summary>
	private int tmpAttackAnimationNum = 0;
	private bool dontActiveFlg = false;

	// 命中度判定用
	private int rank = 0;
	/// <summary>
	/// Copy of rank taken 0.3 s after CheckRank. PlayerAttackHit runs 0.6 s after the tap (0.1 +
	/// 0.5), so it reads the new value, and Setdmage also uses it to scale damage to the enemy.
	/// </summary>
	private int tmpRank = 0;

	// 攻撃が失敗しているか
	public bool missFlg = false;

	// 的の攻撃パターン変化用の判定
	private int tmpNPCAttackActionNum = 0;

	float guardSucsseTime;

	// 的のブロック判定用
	private bool tmpBlockFlg = false;

	// 的の攻撃のタイミング計る時に起動させる
	bool enemyAttackCountFlg = false;
	/// <summary>
	/// Number of follow-up attacks already chained in the current enemy turn. It is passed to
	/// GetState.CheckComboAttackChance and reset to 0 when the chain ends.
	/// </summary>
	int enemyAttackCount = 0;

	// バトルが始まったときのタイミング調整用
	public bool waitingFlag = true;

	// 的の攻撃に対するガードの判定
	bool counterFlg = false;
	/// <summary>
	/// Outcome of the guard for the pending enemy hit: DoGuardAction sets it, DoAttackInpact reads
	/// it and clears it after the hit.
	/// </summary>
	bool guardSuccessFlg = false;
	bool JustGurardFlg;
	bool avoidFlg;

	// ラグレ表示用
	private int tmprageID = -1;

	// 攻撃・防御バフのアイコン
	public GameObject[] stageIcon;

	/// <summary>
	/// Next NPCObj slot that a background crowd animation will act on. CheckBGHumanAnimation resets
	/// it to 1 and each StartAnimation call advances it.
	/// </summary>
	private int animationCount = 0;

	/// <summary>
	/// Swipes are subscribed only while the component is enabled, so a disabled controller does no
	/// swipe guarding.
	/// </summary>
	void OnEnable() {
		IT_Gesture.onSwipingE += OnSwipe;
	}
	
	void OnDisable() {
		IT_Gesture.onSwipingE -= OnSwipe;
	}

	/// <summary>
	/// Runs only in the Battle scene. It sizes the target from the equipped weapon, keeps the
	/// ring's authored scale and tints the target by area; an extra dungeon uses targetColor[2].
	/// </summary>
	void Start () 
	{
		if(Application.loadedLevelName == "Battle"){
			if(GlobalParam.weaponObjID[ 0 ] == -1){
				defaltLocalScal = GetDefaltScals(0); 
			}else{
				defaltLocalScal = GetDefaltScals(ItemData.ItemDatas[GlobalParam.weaponObjID[ 0 ],9]); 
			}
			defaltPlayerTarget = playerTargetSprite.transform.localScale;
	
			
			if(GlobalParam.ExtraDungeonFlg){
				targetSprite.color = targetColor[2];
			}else{
				// Column 7 of the mission's area row is the color index, so targetColor needs an
				// entry for every value stored there.
				targetSprite.color = targetColor[MissionData.AreaSeanDatas[GlobalParam.missionID,7]];
			}
		}
	}

	/// <summary>
	/// Starts at 0.32 per axis, subtracts a quarter of the player's weight divided by 35, then
	/// grows by unitAbrty[0,15] percent. For example, weight 35 and ability 20 give 0.32 − 0.25 =
	/// 0.07, then 0.07 + 0.014 = 0.084. A heavy enough weight drives the scale to zero or below.
	/// </summary>
	Vector3 GetDefaltScals(int type){
		Vector3 tmp = new Vector3(0.32f,0.32f, 0.32f); 

		float weight = (float)GlobalParam.weight[ 0 ] / 35;
		weight *= 0.25f;
		tmp = new Vector3(tmp.x - weight,tmp.y - weight, tmp.z - weight); 
		tmp += tmp * GlobalParam.unitAbrty[0,15] / 100;
		return tmp;
	}

	/// <summary>
	/// Prepares a new battle. It sizes target, ring and mask, takes both animators from the spawned
	/// objects, clears the turn flags and counters, and clears the rage actor. It finishes with
	/// SetActionParamate, which resizes everything again with the battle margin, so the sizes set
	/// first use the field defaults only.
	/// </summary>
	public void SetGameData(){
		//スプライト設定
		targetSprite.transform.localScale = defaltLocalScal;
		playerTargetSprite.transform.localScale = new Vector3(targetSprite.transform.localScale.x + playerTargetMargin,targetSprite.transform.localScale.y + playerTargetMargin, targetSprite.transform.localScale.z + playerTargetMargin); 
		playerTargetMask.transform.localScale = new Vector3(playerTargetSprite.transform.localScale.x - playerTargetMaskMargin,playerTargetSprite.transform.localScale.y - playerTargetMaskMargin, playerTargetSprite.transform.localScale.z - playerTargetMaskMargin); 
		playerTargetSprite.color = defaltPlayerTargetColor;

		playerAnime = setting.playerObj.GetComponent<Animator>();
		// Only the main enemy in NPCObj[0] gets an animator here; the other NPCObj slots are
		// driven through BGHumanAnimation.
		NPCAnime[0] = setting.NPCObj[0].GetComponent<Animator>();

		waitingFlag = true;
		dontActiveFlg = false;
		missFlg = false;
		tmpBlockFlg = false;
		counterFlg = false;
		guardSuccessFlg = false;
		JustGurardFlg = false;
		hitCount = 0;
		tmpUpSpeed[0] = 0;
		tmpUpSpeed[1] = 0;
		recoverCount = 0;

		tmprageID = -1;
		// −1 means no unit is performing a rage skill; SetAttackRageNum compares against this
		// value.
		GlobalParam.doRageUnitIndex = -1;

		SetActionParamate();
	}

	/// <summary>
	/// Outside the Home scene this resets ring speed, acceleration and margin to fixed values
	/// scaled by 0.16, then resizes target, ring (target + 0.128) and mask (ring − 0.015). With a
	/// 0.084 target the ring starts at 0.212, so it must shrink by 0.128 before a tap counts.
	/// </summary>
	public void SetActionParamate(){
		if(Application.loadedLevelName != "Home"){
			int weightration = (GlobalParam.weight[ 0 ] - GlobalParam.weight[ 1 ]) / 2;
			if(weightration < 0){
				weightration = 0;
			}
			int weight = GlobalParam.weight[ 0 ] + weightration;
			weight += weight *GlobalParam.unitAbrty[0,19] / 100;
			baseTargetSpeed = 2.4f;
			if(baseTargetSpeed < 0.05f){
				baseTargetSpeed = 0.05f;
			}
			succceseUpSpeed = 0;
			upCountSpeed = 0.2f;
			playerTargetMargin = 0.8f;

			succceseUpSpeed *= 0.16f;
			upCountSpeed *= 0.16f;
			baseTargetSpeed *= 0.16f;
			playerTargetMargin *= 0.16f;

			if(GlobalParam.weaponObjID[ 0 ] != -1){
				defaltLocalScal = GetDefaltScals(ItemData.ItemDatas[GlobalParam.weaponObjID[ 0 ],9]); 
			}else{
				defaltLocalScal = GetDefaltScals(0); 
			}
			//スプライト設定
			targetSprite.transform.localScale = defaltLocalScal;
			playerTargetSprite.transform.localScale = new Vector3(targetSprite.transform.localScale.x + playerTargetMargin,targetSprite.transform.localScale.y + playerTargetMargin, targetSprite.transform.localScale.z + playerTargetMargin); 
			playerTargetMask.transform.localScale = new Vector3(playerTargetSprite.transform.localScale.x - playerTargetMaskMargin,playerTargetSprite.transform.localScale.y - playerTargetMaskMargin, playerTargetSprite.transform.localScale.z - playerTargetMaskMargin); 
			playerTargetSprite.color = defaltPlayerTargetColor;
		}
	}

	/// <summary>
	/// The ring advances only during the BATTLE step with no pending step, the battle not over and
	/// no window open. Height clamping and facing run every frame regardless of these conditions.
	/// </summary>
	void Update () 
	{	
		if(GlobalParam.nextStep == GlobalParam.STEP.NONE && GlobalParam.nowStep == GlobalParam.STEP.BATTLE && !GlobalParam.battleEndFlg && !GlobalParam.windowOpenFlg[0]){

			//ターゲット処理
			if(!missFlg){
				// While waitingFlag is set (before the attack button's delay ends, or between a
				// tap and SuccessTarget), the ring stays frozen and a lifted player is pulled back
				// to stand height.
				if(waitingFlag){
					if(setting.playerObj.transform.position.y > defaltPlayerObjPos.y + 0.005f){
						setting.playerObj.transform.position = new Vector3(setting.playerObj.transform.position.x,defaltPlayerObjPos.y,setting.playerObj.transform.position.z); 
					}
				}else if(playerTargetSprite.gameObject.activeSelf){
					// A ring that shrinks below 0.016 without a tap is an automatic miss. missFlg
					// stops further ring updates, and TargetOver calls MissTarget(false) 0.3 s
					// later, which starts an unparried enemy turn.
					if(playerTargetSprite.transform.localScale.x < 0.016f){
						missFlg = true;
						targetObj.SetActive(false);
						Invoke("TargetOver",0.3f);
					}else if(Input.GetMouseButtonDown(0)){
						// A tap counts only if the ring is already smaller than the target on x.
						// Setting waitingFlag freezes the ring, so StartNextAttack 0.1 s later
						// sizes the next target from where the ring stopped.
						if(playerTargetSprite.transform.localScale.x < targetSprite.transform.localScale.x){
							CheckRank();
							Invoke("SuccessTarget",0.1f);

							waitingFlag = true;
						}else{
							// A tap while the ring is still larger than the target counts as
							// parried: the enemy blocks through MissTarget(true).
							waitingFlag = true;
							playerTargetSprite.color = missPlayerTargetColor;
							setting.battleView.ShowText(2);
							Invoke("TargetMiss",0.1f);
						}
					}else{
						// The shrink rate is the base speed plus the extra speeds. tmpUpSpeed[1]
						// grows by (upCountSpeed − 3·tmpUpSpeed[0]) per second, so with 0.384 base
						// and 0.032 growth the ring shrinks 0.384 per second at first and 0.416
						// after one second.
						float addnum = (baseTargetSpeed + tmpUpSpeed[0] + tmpUpSpeed[1]) * Time.deltaTime;
						playerTargetSprite.transform.localScale -= new Vector3(addnum,addnum, addnum); 

						tmpUpSpeed[1] += (upCountSpeed + tmpUpSpeed[0] * -3)* Time.deltaTime;

						playerTargetMask.transform.localScale = new Vector3(playerTargetSprite.transform.localScale.x - playerTargetMaskMargin,playerTargetSprite.transform.localScale.y - playerTargetMaskMargin, playerTargetSprite.transform.localScale.z - playerTargetMaskMargin); 
					}
				}
			}

			// Timer for the just-guard check. ShowCounterGuide zeroes and starts it and
			// DoAttackInpact stops it; it only accumulates while the battle conditions above hold.
			if(enemyAttackCountFlg){
				GlobalParam.enemyAttackStarttime += Time.deltaTime;
			}

		}

		if(setting.playerObj.transform.position.y < defaltPlayerObjPos.y){
			setting.playerObj.transform.position = new Vector3(setting.playerObj.transform.position.x,defaltPlayerObjPos.y,setting.playerObj.transform.position.z); 
		}

		//的が歩行
		if(walkFlg){
			// When walkFlg is set, the main enemy turns toward NPCLeavePos and moves 1 unit per
			// second along its own forward axis. Otherwise both fighters are turned to face each
			// other every frame.
			setting.NPCObj[0].transform.LookAt(NPCLeavePos.transform);
			setting.NPCObj[0].transform.Translate(Vector3.forward * Time.deltaTime * 1);
		}else{
			setting.playerObj.transform.LookAt(setting.NPCObj[0].transform);
			setting.NPCObj[0].transform.LookAt(setting.playerObj.transform);
		}
	}

	//的に攻撃Button
	public void StartAttackButton(){
		// Hides the command, item and rage buttons so nothing else starts during the ring phase.
		// The ring stays frozen for 0.3 s until WaitFlgOff clears waitingFlag.
		setting.buttonContooler.buttonObj.SetActive(false);
		setting.itemButton.SetActive(false);
		setting.DoRageButton.SetActive(false);
		setting.battleView.ShowTarget(); //ターゲット出現
		Invoke("WaitFlgOff",0.3f);
	}

	void WaitFlgOff(){
		waitingFlag = false;
	}

	/// <summary>
	/// Called 0.3 s after an automatic miss. false means no parry, so DoMissAction skips the block
	/// path.
	/// </summary>
	void TargetOver(){
		MissTarget(false);
	}

	/// <summary>
	/// Called 0.1 s after a late tap. true sends DoMissAction through the parry, possible reflect
	/// and instant-strike path.
	/// </summary>
	void TargetMiss(){
		MissTarget(true);
	}

	//プレイヤー攻撃命中
	void SuccessTarget(){
		// Unfreezes the ring and drops its accumulated extra speed, so the next ring starts
		// shrinking at base speed straight away.
		waitingFlag = false;
	
		tmpUpSpeed[1] = 0f;

		//プレイヤー攻撃アニメション
		int animationNum = 0;
		// Rerolls until the index differs from the previous one, so the same attack animation
		// never plays twice in a row. Random.Range(0, 8) returns 0 to 7.
		do{
			animationNum = Random.Range(0, 8);
		}while(tmpAttackAnimationNum == animationNum);
		tmpAttackAnimationNum = animationNum;

		float fixdTime = 0;
		float waitTime = 0.5f;

		// The swing sound at 0.45 s and the hit at 0.5 s line up with the attack animation.
		// PlayerAttackHit reads tmpAttackAnimationNum, so it must be set before these Invokes
		// fire.
		Invoke("CallPlayerWeaponSwingSound",0.45f);

		switch(tmpAttackAnimationNum){
		case 0:
			playerAnime.PlayInFixedTime("Attack1",-1,fixdTime);
			break;
		case 1:
			playerAnime.PlayInFixedTime("Attack2",-1,fixdTime);
			break;
		case 2:
			playerAnime.PlayInFixedTime("Attack3",-1,fixdTime);
			break;
		case 3:
			playerAnime.PlayInFixedTime("Attack4",-1,fixdTime);
			break;
		case 4:
			playerAnime.PlayInFixedTime("Attack5",-1,fixdTime);
			break;
		case 5:
			playerAnime.PlayInFixedTime("Attack6",-1,fixdTime);
			break;
		case 6:
			playerAnime.PlayInFixedTime("Attack7",-1,fixdTime);
			break;
		case 7:
			playerAnime.PlayInFixedTime("Attack8",-1,fixdTime);
			break;
		}

		Invoke("PlayerAttackHit",waitTime);

		dontActiveFlg = true;
		// Runs at once, so the next ring is already shrinking while this hit is still resolving.
		StartNextAttack();
	}

	//次のターゲット配置
	void StartNextAttack(){
		// The new target is 0.01 smaller than where the ring stopped, so a chain of hits keeps
		// shrinking it. For example, a ring stopped at 0.07 gives a target of 0.06 and a fresh
		// ring of 0.188.
		targetSprite.transform.localScale = new Vector3(playerTargetSprite.transform.localScale.x - 0.01f,playerTargetSprite.transform.localScale.y - 0.01f, playerTargetSprite.transform.localScale.z - 0.01f); 

		//クリティカルアビリティ発動
		int plusValue = GlobalParam.unitAbrty[ 0,32 ];
		// unitAbrty[0,32] is the percent chance to enlarge the new target by 1.2. Random.Range(0,
		// 100) gives 0 to 99, so 100 always triggers and 0 never does.
		if(plusValue > Random.Range(0, 100)){
			targetSprite.transform.localScale = targetSprite.transform.localScale * 1.2f; 
		}

		playerTargetSprite.transform.localScale = new Vector3(targetSprite.transform.localScale.x + playerTargetMargin,targetSprite.transform.localScale.y + playerTargetMargin, targetSprite.transform.localScale.z + playerTargetMargin); 
		playerTargetMask.transform.localScale = new Vector3(playerTargetSprite.transform.localScale.x - playerTargetMaskMargin,playerTargetSprite.transform.localScale.y - playerTargetMaskMargin, playerTargetSprite.transform.localScale.z - playerTargetMaskMargin); 
		playerTargetSprite.color = defaltPlayerTargetColor;

		setting.playerObj.transform.position = defaltPlayerObjPos;
		dontActiveFlg = false;
	}
		
	/// <summary>
	/// Grades how deep inside the target the ring was. A gap (target − ring) below 0.02 is rank 3,
	/// below 0.04 rank 2, below 0.06 rank 1, otherwise rank 0. For example, target 0.084 and ring
	/// 0.07 give 0.014, which is rank 3. The ring takes rankColor[rank], so rankColor needs four
	/// entries.
	/// </summary>
	void CheckRank(){
		float num = targetSprite.transform.localScale.x - playerTargetSprite.transform.localScale.x;

		rank = 0;
		if(num < 0.02f){
			rank = 3;
		}else if(num < 0.04f){
			rank = 2;
		}else if(num < 0.06f){
			rank = 1;
		}
		playerTargetSprite.color = rankColor[rank];

		setting.battleView.ShowAttackResult(rank);

		Invoke("SetTmpRank",0.3f);
	}

	void SetTmpRank(){
		tmpRank = rank;
	}

	//プレイヤー攻撃
	void PlayerAttackHit(){
		// DoRage also schedules this several times for player rage skills. The enemy is snapped
		// back to its stand position before damage is resolved.
		setting.NPCObj[0].transform.position = defaltNPCObjPos;

		float fixdTime = 0;
		bool criticalFlg = false;
		if(!GlobalParam.battleEndFlg){
			PlayHitSound(0);

			// A buff applies only while its turn count [unit,1] is positive, and [unit,0] is the
			// percent. ATK 100 with a 20 percent buff becomes 120; the enemy's DEF buff is applied
			// the same way.
			int ATK = GlobalParam.ATK[0];
			if(GlobalParam.ATKUP[0,1] > 0){
				ATK += (int)(ATK * GlobalParam.ATKUP[0,0] / 100f);
			}

			int DEF = GlobalParam.DEF[1];
			if(GlobalParam.DEFUP[1,1] > 0){
				DEF += (int)(DEF * GlobalParam.DEFUP[1,0] / 100f);
			}

			// Damage is at least 1 before bonuses. Rank 3 adds unitAbrty[0,40] percent, a critical
			// triples it, and Setdmage scales it by rank again. For example, 50 with ability 20
			// gives 60, a critical makes it 180, and rank 3 in Setdmage makes it 234.
			int damage = GetState.GetDamage(ATK, DEF, 0);
			if(damage < 1){
				damage = 1;
			}

			if(tmpRank == 3){
				damage += damage * GlobalParam.unitAbrty[0,40] / 100;
			}

			if(GetState.CliticalChance(0)){
				damage *= 3;
				criticalFlg = true;
			}


			// The enemy's hit reaction depends on which player attack animation played.
			switch(tmpAttackAnimationNum){
			case 0:
				NPCAnime[0].PlayInFixedTime("Hit6",-1,fixdTime);
				break;
			case 1:
				NPCAnime[0].PlayInFixedTime("Hit4",-1,fixdTime);
				break;
			case 2:
				NPCAnime[0].PlayInFixedTime("Hit7",-1,fixdTime);
				break;
			case 3:
				NPCAnime[0].PlayInFixedTime("Hit6",-1,fixdTime);
				break;
			case 4:
				NPCAnime[0].PlayInFixedTime("Hit4",-1,fixdTime);
				break;
			case 5:
				NPCAnime[0].PlayInFixedTime("Hit2",-1,fixdTime);
				break;
			case 6:
				NPCAnime[0].PlayInFixedTime("Hit2",-1,fixdTime);
				break;
			case 7:
				NPCAnime[0].PlayInFixedTime("Hit5",-1,fixdTime);
				break;
			}

			Setdmage(false,damage,0,criticalFlg);

			//コンボをしたか
			hitCount += 1;
			if(hitCount > 1){
				setting.battleView.ShowHitCount(hitCount);
			}

			// Below 35 percent HP the enemy speaks if it is still alive; at zero HP the text
			// window is hidden instead.
			if(GlobalParam.nowHP[1] < GlobalParam.maxHP[1] * 0.35f){
				if(GlobalParam.nowHP[1] > 0){
					setting.talkControoler.ShowTalk(2, EnemyDataBuilder.npcID, -1);	
				}else{
					setting.talkControoler.textWindow.SetActive(false);
				}
			}
		}

	}

	//プレイヤーの攻撃失敗
	public void MissTarget(bool blockFlg){
		// Ends the player's turn: target and ring go back to default size and ring acceleration is
		// zeroed. blockFlg is stored in tmpBlockFlg, and DoMissAction reads it at its start.
		targetObj.SetActive(false);

		targetSprite.transform.localScale = defaltLocalScal;
		playerTargetSprite.transform.localScale = new Vector3(targetSprite.transform.localScale.x + playerTargetMargin,targetSprite.transform.localScale.y + playerTargetMargin, targetSprite.transform.localScale.z + playerTargetMargin); 
		playerTargetMask.transform.localScale = new Vector3(playerTargetSprite.transform.localScale.x - playerTargetMaskMargin,playerTargetSprite.transform.localScale.y - playerTargetMaskMargin, playerTargetSprite.transform.localScale.z - playerTargetMaskMargin); 

		tmpUpSpeed[0] = 0f;
		tmpUpSpeed[1] = 0f;
		tmpBlockFlg = blockFlg;

		if(hitCount > 1){
			setting.battleView.StartHideHitcount();
		}

		//バフが剥がれる処理
		if(GlobalParam.ATKUP[0,1] > 0){
			// Each player miss costs one turn of the player's attack buff and one of the enemy's
			// defense buff; icons 0 and 3 are hidden when these run out.
			GlobalParam.ATKUP[0,1] -= 1;
			if(GlobalParam.ATKUP[0,1] <= 0){
				stageIcon[0].SetActive(false);
			}
		}
		if(GlobalParam.DEFUP[1,1] > 0){
			GlobalParam.DEFUP[1,1] -= 1;
			if(GlobalParam.DEFUP[1,1] <= 0){
				stageIcon[3].SetActive(false);
			}
		}

		// On a parry the player still plays an attack animation (never the last one again), and
		// the coroutine waits 0.5 s before the block. Without a parry the wait argument is not
		// used.
		if(blockFlg){
			//プレイヤー攻撃アニメション
			int animationNum = 0;
			do{
				animationNum = Random.Range(0, 8);
			}while(tmpAttackAnimationNum == animationNum);
			tmpAttackAnimationNum = animationNum;

			float fixdTime = 0;
			float waitTime = 0.5f;

			Invoke("CallNPCWeaponSwingSound",0.45f);

			switch(tmpAttackAnimationNum){
			case 0:
				playerAnime.PlayInFixedTime("Attack1",-1,fixdTime);
				// Started by name so that StopCoroutine("DoMissAction") can end it.
				StartCoroutine ("DoMissAction",waitTime);
				break;
			case 1:
				playerAnime.PlayInFixedTime("Attack2",-1,fixdTime);
				StartCoroutine ("DoMissAction",waitTime);
				break;
			case 2:
				playerAnime.PlayInFixedTime("Attack3",-1,fixdTime);
				StartCoroutine ("DoMissAction",waitTime);
				break;
			case 3:
				playerAnime.PlayInFixedTime("Attack4",-1,fixdTime);
				StartCoroutine ("DoMissAction",waitTime);
				break;
			case 4:
				playerAnime.PlayInFixedTime("Attack5",-1,fixdTime);
				StartCoroutine ("DoMissAction",waitTime);
				break;
			case 5:
				playerAnime.PlayInFixedTime("Attack6",-1,fixdTime);
				StartCoroutine ("DoMissAction",waitTime);
				break;
			case 6:
				playerAnime.PlayInFixedTime("Attack7",-1,fixdTime);
				StartCoroutine ("DoMissAction",waitTime);
				break;
			case 7:
				playerAnime.PlayInFixedTime("Attack8",-1,fixdTime);
				StartCoroutine ("DoMissAction",waitTime);
				break;
			}
		}else{
			StartCoroutine ("DoMissAction",0.2f);
		}
		// missFlg keeps Update from touching the ring until SetAttackPos clears it.
		hitCount = 0;
		missFlg = true;
	}

	/// <summary>
	/// Starts an enemy turn from other components; tmpBlockFlg still decides which path it takes.
	/// </summary>
	public void CallDoMissAction(){
		StartCoroutine ("DoMissAction",0.2f);
	}


	void CallTyuotreal3(){
		setting.tyutorealControoler.CallShowText(3);
	}

	//的の攻撃
	IEnumerator DoMissAction(float waitTime) {
		// Runs one enemy turn. rageFlg records that the enemy's rage was full, and the unparried
		// path then skips its normal attack. WaitForSeconds and Invoke both use scaled time, so
		// under Time.timeScale 0.1 a 0.1 s delay lasts about one real second.
		bool rageFlg = false;

		//モデルを元に戻す
		setting.NPCObj[0].transform.position = defaltNPCObjPos;

		// Parried path: waits waitTime, plays the enemy block, applies any reflect damage, then
		// rolls either an instant strike or the enemy's counter attack.
		if(tmpBlockFlg && !GlobalParam.battleEndFlg){
			yield return new WaitForSeconds(waitTime);

			float fixdTime = 0;

			if(!GlobalParam.battleEndFlg){
				PlayGuardSwingSound(0);

				//ガードアニメーション
				NPCAnime[0].PlayInFixedTime("block",-1,fixdTime);
				setting.battleView.ShowEff(-1,1,false,false);

				//反射
				if(GlobalParam.unitAbrty[0,36] > 0){
					// Reflect deals unitAbrty[0,36] percent of normal player damage, at least 1;
					// 80 at 25 percent gives 20. It goes through Setdmage with type 0, so the last
					// tmpRank scales it too.
					int ATK = GlobalParam.ATK[0];
					if(GlobalParam.ATKUP[0,1] > 0){
						ATK += (int)(ATK * GlobalParam.ATKUP[0,0] / 100f);
					}

					int DEF = GlobalParam.DEF[1];
					if(GlobalParam.DEFUP[1,1] > 0){
						DEF += (int)(DEF * GlobalParam.DEFUP[1,0] / 100f);
					}

					int damage = GetState.GetDamage(ATK, DEF, 0) * GlobalParam.unitAbrty[0,36] / 100;
					if(damage < 1){
						damage = 1;
					}

					Setdmage(false,damage,0,false);
				}

				if(!GlobalParam.battleEndFlg){
					//しゅんじの一撃
					if(GlobalParam.unitAbrty[0,33] > Random.Range(0,100)){
						// Instant strike, with a chance of unitAbrty[0,33] percent: the running
						// DoMissAction is stopped by name, a short slow motion plays, and
						// SetAttackPos returns the turn to the player after 1 s.
						Invoke("SetAttackPos",1.0f);
						StopCoroutine ("DoMissAction");
						Time.timeScale = 0.1f;
						Invoke("TimeScalReset",0.1f);
					}else{
						// The swipe guide and slow motion appear only while the enemy's rage is
						// below max. A full rage becomes a rage skill after the next wait.
						if(GlobalParam.nowRage[1] < GlobalParam.maxRage[1]){
							Time.timeScale = 0.1f;
							Invoke("TimeScalReset",0.1f);
							Invoke("ShowCounterGuide",0.1f);	
						}

						//的の攻撃方パターン
						int animationNum = 0;
						// The attack index 0 to 7 is rerolled to differ from the previous one.
						// counterType is the swipe that guards it: 0 for indices 1 and 4, 1 for 0
						// and 3, 2 for 5 to 7, and 3 for 2.
						do{
							animationNum = Random.Range(0, 8);
						}while(tmpNPCAttackActionNum == animationNum);
						tmpNPCAttackActionNum = animationNum;
						switch(tmpNPCAttackActionNum){
						case 0:
							GlobalParam.counterType = 1;
							break;
						case 1:
							GlobalParam.counterType = 0;
							break;
						case 2:
							GlobalParam.counterType = 3;
							break;
						case 3:
							GlobalParam.counterType = 1;
							break;
						case 4:
							GlobalParam.counterType = 0;
							break;
						case 5:
							GlobalParam.counterType = 2;
							break;
						case 6:
							GlobalParam.counterType = 2;
							break;
						case 7:
							GlobalParam.counterType = 2;
							break;
						}
					}
				}
			}

			//ガード後の的の攻撃
			yield return new WaitForSeconds(0.1f);

			if(!GlobalParam.battleEndFlg){
				// A full enemy rage requests the RAGE step with the enemy as actor instead of a
				// normal attack.
				if(GlobalParam.nowRage[1] >= GlobalParam.maxRage[1]){
					rageFlg = true;
					GlobalParam.nextStep = GlobalParam.STEP.RAGE;
					GlobalParam.doRageUnitIndex = 1;
				}else{
					//的のセリフ
					setting.talkControoler.ShowTalk(1, EnemyDataBuilder.npcID, -1);	

					switch(tmpNPCAttackActionNum){
					case 0:
						NPCAnime[0].PlayInFixedTime("Attack1",-1,fixdTime);
						break;
					case 1:
						NPCAnime[0].PlayInFixedTime("Attack2",-1,fixdTime);
						break;
					case 2:
						NPCAnime[0].PlayInFixedTime("Attack3",-1,fixdTime);
						break;
					case 3:
						NPCAnime[0].PlayInFixedTime("Attack4",-1,fixdTime);
						break;
					case 4:
						NPCAnime[0].PlayInFixedTime("Attack5",-1,fixdTime);
						break;
					case 5:
						NPCAnime[0].PlayInFixedTime("Attack6",-1,fixdTime);
						break;
					case 6:
						NPCAnime[0].PlayInFixedTime("Attack7",-1,fixdTime);
						break;
					case 7:
						NPCAnime[0].PlayInFixedTime("Attack8",-1,fixdTime);
						break;
					}

					// The swing sound comes at 0.54 s and the impact at 0.59 s. Pulling the guard
					// timer back by 0.06 delays when it reaches the 0.49 just-guard mark.
					Invoke("CallNPCWeaponSwingSound",0.54f);

					float weikTime = 0.59f;

					GlobalParam.enemyAttackStarttime -= 0.06f;
					Invoke("DoAttackInpact",weikTime);
					// Auto guard calls DoGuardAction 0.15 s later. The timer is then far below
					// 0.49, so the result is a plain guard that halves the damage.
					if(GlobalParam.autoGuardFlg){
						Invoke("DoGuardAction",0.15f);
					}
				}
			}


		}else{
			//ガードしなかったときの的の攻撃方パターン
			if(!GlobalParam.battleEndFlg){
				// Unparried path: the same rage check, then the attack animation and counterType
				// are chosen together using the same mapping as the parried path.
				if(GlobalParam.nowRage[1] >= GlobalParam.maxRage[1]){
					rageFlg = true;
					GlobalParam.nextStep = GlobalParam.STEP.RAGE;
					GlobalParam.doRageUnitIndex = 1;
				}else{
					int animationNum = 0;
					do{
						animationNum = Random.Range(0, 8);
					}while(tmpNPCAttackActionNum == animationNum);
					tmpNPCAttackActionNum = animationNum;

					float fixdTime = 0;

					//的のセリフ
					setting.talkControoler.ShowTalk(1, EnemyDataBuilder.npcID, -1);	

					switch(tmpNPCAttackActionNum){
					case 0:
						NPCAnime[0].PlayInFixedTime("Attack1",-1,fixdTime);
						GlobalParam.counterType = 1;
						break;
					case 1:
						NPCAnime[0].PlayInFixedTime("Attack2",-1,fixdTime);
						GlobalParam.counterType = 0;
						break;
					case 2:
						NPCAnime[0].PlayInFixedTime("Attack3",-1,fixdTime);
						GlobalParam.counterType = 3;
						break;
					case 3:
						NPCAnime[0].PlayInFixedTime("Attack4",-1,fixdTime);
						GlobalParam.counterType = 1;
						break;
					case 4:
						NPCAnime[0].PlayInFixedTime("Attack5",-1,fixdTime);
						GlobalParam.counterType = 0;
						break;
					case 5:
						NPCAnime[0].PlayInFixedTime("Attack6",-1,fixdTime);
						GlobalParam.counterType = 2;
						break;
					case 6:
						NPCAnime[0].PlayInFixedTime("Attack7",-1,fixdTime);
						GlobalParam.counterType = 2;
						break;
					case 7:
						NPCAnime[0].PlayInFixedTime("Attack8",-1,fixdTime);
						GlobalParam.counterType = 2;
						break;
					}
					// Slow motion at scale 0.06 for 0.06 scaled seconds, about one real second.
					// The guide opens at 0.045 s, just before normal speed returns.
					Time.timeScale = 0.06f;
					Invoke("TimeScalReset",0.06f);
					Invoke("ShowCounterGuide",0.045f);	
				}
			}
			yield return new WaitForSeconds(0.06f);


			// The impact lands 0.5 s after this point, so the timer started by the guide runs
			// roughly 0.515 s before the hit. Only a swipe in about the last 0.025 s reaches the
			// 0.49 just-guard mark.
			if(!GlobalParam.battleEndFlg && !rageFlg){
				float weikTime = 0.5f;

				Invoke("CallNPCWeaponSwingSound",0.45f);

				Invoke("DoAttackInpact",weikTime);
				if(GlobalParam.autoGuardFlg){
					Invoke("DoGuardAction",0.15f);
				}
			}
		}
		// Cleared at the end, so a follow-up attack chained from DoAttackInpact takes the
		// unparried path.
		tmpBlockFlg = false;
	}

	void TimeScalReset(){
		Time.timeScale = 1;
	}

	//的の攻撃に合わせてスワイプする処理の開始
	void ShowCounterGuide(){
		// Opens the swipe window: shows the guide for counterType, zeroes and starts the
		// just-guard timer, and lets OnSwipe accept input.
		setting.battleView.ShowGuardGuide(GlobalParam.counterType);
		GlobalParam.enemyAttackStarttime = 0;
		enemyAttackCountFlg = true;
		GlobalParam.counterActionFlg = true;

		//チュートリアルのときはとめる
		if(PlayerPrefs.GetInt("TrainingTyutorealFlg3") == 0){
			Time.timeScale = 0;
			setting.talkControoler.textWindow.SetActive(false);
			setting.tyutorealControoler.CallShowText(3);
		}
	}

	//的の攻撃の着弾
	void DoAttackInpact(){
		// Resolves one enemy hit; DoRage also schedules this repeatedly for enemy rage skills. The
		// guard timer is stopped before anything else.
		bool criticalFlg = false;

		enemyAttackCountFlg = false;
		setting.playerObj.transform.position = defaltPlayerObjPos;
		playerTargetSprite.color = defaltPlayerTargetColor;

		if(!GlobalParam.battleEndFlg){
			//ダメージ計算
			int ATK = GlobalParam.ATK[1];
			if(GlobalParam.ATKUP[1,1] > 0){
				ATK += (int)(ATK * GlobalParam.ATKUP[1,0] / 100f);
			}

			int DEF = GlobalParam.DEF[0];
			if(GlobalParam.DEFUP[0,1] > 0){
				DEF += (int)(DEF * GlobalParam.DEFUP[0,0] / 100f);
			}

			// A critical triples the raw damage before the floor of 1. Guard reductions come after
			// that floor, so a guarded 1-damage hit ends at 0.
			int damage = GetState.GetDamage(ATK, DEF, 1);
			if(GetState.CliticalChance(1)){
				damage *= 3;
				criticalFlg = true;
			}
			if(damage < 1){
				damage = 1;
			}

			// A dodge takes no damage and skips Setdmage entirely, so there is no rage gain,
			// bleeding or damage popup.
			if(avoidFlg){//回避
				avoidFlg = false;
				setting.soundController.SoundPlay(13);
				setting.battleView.ShowText(3);
			}else if(guardSuccessFlg){//ガード
				// Guard: after a brief slow motion, a just guard quarters the damage and a normal
				// guard halves it, then unitAbrty[0,5] percent is taken off. For example, 80
				// just-guarded is 20, and 10 percent off leaves 18. Type 1 is passed on to
				// Setdmage's bleed check.
				Time.timeScale = 0.1f;
				Invoke("TimeScalReset",0.05f);
				//ジャストガードとガードの処理を変える
				if(JustGurardFlg){
					setting.soundController.SoundPlay(28);
					setting.battleView.ShowText(1);
					damage /= 4;
				}else{
					PlayGuardSwingSound(1);
					setting.battleView.ShowText(0);	
					damage /= 2;
				}

				damage -= (int)(damage * GlobalParam.unitAbrty[0,5] / 100f);

				Setdmage(true,damage,1,criticalFlg);
			}else{
				PlayHitSound(1);

				//両サイドの的
				CheckBGHumanAnimation(0);

				// Unguarded: background enemies react, and the player's hit reaction follows the
				// enemy's attack index.
				float fixdTime = 0.1f;
				switch(tmpNPCAttackActionNum){
				case 0:
					playerAnime.PlayInFixedTime("Hit6",-1,fixdTime);
					break;
				case 1:
					playerAnime.PlayInFixedTime("Hit4",-1,fixdTime);
					break;
				case 2:
					playerAnime.PlayInFixedTime("Hit7",-1,fixdTime);
					break;
				case 3:
					playerAnime.PlayInFixedTime("Hit6",-1,fixdTime);
					break;
				case 4:
					playerAnime.PlayInFixedTime("Hit4",-1,fixdTime);
					break;
				case 5:
					playerAnime.PlayInFixedTime("Hit2",-1,fixdTime);
					break;
				case 6:
					playerAnime.PlayInFixedTime("Hit2",-1,fixdTime);
					break;
				case 7:
					playerAnime.PlayInFixedTime("Hit5",-1,fixdTime);
					break;
				}
				Setdmage(true,damage,0,criticalFlg);
			}


			// Clears the swipe window and the guard flags here so they cannot carry over to the
			// next attack.
			GlobalParam.counterActionFlg = false;
			counterFlg = false;
			guardSuccessFlg = false;
			JustGurardFlg = false;
			setting.battleView.HideGuardGuide(); //スワイプ受付完了

			//連続で攻撃してくる可能性
			if(!GlobalParam.battleEndFlg && GlobalParam.nowStep == GlobalParam.STEP.BATTLE && GlobalParam.nextStep == GlobalParam.STEP.NONE)
			{
				// A follow-up attack restarts DoMissAction on the unparried path. Otherwise the
				// enemy's attack buff loses a turn and control returns to the player after 1 s.
				if(GetState.CheckComboAttackChance(enemyAttackCount)){
					enemyAttackCount++;
					StartCoroutine ("DoMissAction",0.2f);
				}else{
					//バフが剥がれる処理
					if(GlobalParam.ATKUP[1,1] > 0){
						GlobalParam.ATKUP[1,1] -= 1;
						if(GlobalParam.ATKUP[1,1] <= 0){
							stageIcon[2].SetActive(false);
						}
					}
					enemyAttackCount = 0;
					Invoke("SetAttackPos",1);
				}
			}
		}
	}
		
	void CallPlayerWeaponSwingSound(){
		PlayWeaponSwingSound(0);
	}

	void CallNPCWeaponSwingSound(){
		PlayWeaponSwingSound(1);
	}

	/// <summary>
	/// Groups the weapon's ItemDatas column 16 into three sets: bare hands, 2 and 7 are set 0; 0, 1
	/// and 3 are set 1; 4, 5 and 6 are set 2; any other value falls back to set 0. One of three
	/// clips from 29 + set × 3 is played, so the ids run 29 to 37.
	/// </summary>
	void PlayWeaponSwingSound(int index){
		int soundType = 0;

		if(GlobalParam.weaponObjID[index] == -1){//素手
			soundType = 0;
		}else if(ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 7 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 2){//打
			soundType = 0;
		}else if(ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 1 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 3 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 0){//斬
			soundType = 1;
		}else if(ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 4 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 5 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 6){//突
			soundType = 2;
		}

		setting.soundController.SoundPlay(29 + soundType * 3 + Random.Range(0, 3));
	}

	/// <summary>
	/// Uses a different grouping: bare hands, 3 and 6 are set 0; 0, 2 and 7 are set 1; 1, 4 and 5
	/// are set 2. The clips run 38 to 46.
	/// </summary>
	void PlayHitSound(int index){
		int soundType = 0;

		if(GlobalParam.weaponObjID[index] == -1){//素手
			soundType = 0;
		}else if(ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 3 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 6){//打
			soundType = 0;
		}else if(ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 0 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 2 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 7){//斬
			soundType = 1;
		}else if(ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 1 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 4 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 5){//突
			soundType = 2;
		}

		setting.soundController.SoundPlay(38 + soundType * 3 + Random.Range(0, 3));
	}

	/// <summary>
	/// Same grouping as the swing sound, but one clip per set, ids 20 to 22.
	/// </summary>
	void PlayGuardSwingSound(int index){
		int soundType = 0;

		if(GlobalParam.weaponObjID[index] == -1){//素手
			soundType = 0;
		}else if(ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 7 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 2){//打
			soundType = 0;
		}else if(ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 1 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 3 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 0){//斬
			soundType = 1;
		}else if(ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 4 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 5 ||
			ItemData.ItemDatas[ GlobalParam.weaponObjID[index], 16 ] == 6){//突
			soundType = 2;
		}

		setting.soundController.SoundPlay(20 + soundType);
	}

	//バトルの定位置の設定
	void SetAttackPos(){
		// Returns control to the player. The ring becomes active but stays frozen until the attack
		// button, both HP bars animate to their current values, and the command and item buttons
		// return.
		missFlg = false;
		waitingFlag = true;

		//プレイヤーの表示額の現在の値に設定
		setting.battleView.StartPlayerHPBarAnimation();
		setting.battleView.StartNPCHPBarAnimation();

		setting.buttonContooler.ShowButton(7, -1);
		setting.itemButton.SetActive(true);

		//的の色
		playerTargetSprite.color = defaltPlayerTargetColor;


		//ラグーレボタン
		if(GlobalParam.nowRage[0] >= GlobalParam.maxRage[0])
		{
			// The rage button appears only when the player's rage is full; the fourth tutorial
			// shows until it has been seen.
			setting.DoRageButton.SetActive(true);
			if(PlayerPrefs.GetInt("TrainingTyutorealFlg4") == 0){
				setting.tyutorealControoler.CallShowText(4);
			}
		}


		// The player's defense buff loses a turn each time control returns, that is, after every
		// enemy turn.
		if(GlobalParam.DEFUP[0,1] > 0){
			GlobalParam.DEFUP[0,1] -= 1;
			if(GlobalParam.DEFUP[0,1] <= 0){
				stageIcon[1].SetActive(false);
			}
		}

		// Bleeding ticks 0.2 s after each return of control.
		Invoke("CheckBloodDamage",0.2f);
	}

	//出血ダメージ計算
	void CheckBloodDamage(){
		// A bleeding unit loses 10 percent of max HP but is never taken below 1 HP: max 200 and
		// current 15 give 20, capped to 14. Bleed damage uses type 2, which skips rank scaling.
		int damage = 0;

		if(GlobalParam.bloodFlg[0]){
			damage = GlobalParam.maxHP[0] * 10 / 100;
			if(0 >= GlobalParam.nowHP[0] - damage){
				damage = GlobalParam.nowHP[0] - 1;
			}
			Setdmage(true,damage,2,false);
			setting.soundController.SoundPlay(47);

			// The chance to stop bleeding is count² × 2 percent against a roll of 0 to 99. At 0
			// ticks it never stops, at 3 ticks the chance is 18 percent, at 7 it is 98 percent,
			// and from 8 it always stops. The count resets on recovery and grows otherwise.
			if(GlobalParam.bloodQuarCount[0] * GlobalParam.bloodQuarCount[0] * 2 > Random.Range(0, 100)){
				setting.battleView.QuarBlood(0);
				GlobalParam.bloodQuarCount[0] = 0;
			}else{
				GlobalParam.bloodQuarCount[0] += 1;
			}
		}
		if(GlobalParam.bloodFlg[1]){
			damage = GlobalParam.maxHP[1] * 10 / 100;
			if(0 >= GlobalParam.nowHP[1] - damage){
				damage = GlobalParam.nowHP[1] - 1;
			}
			Setdmage(false,damage,2,false);
			setting.soundController.SoundPlay(47);

			if(GlobalParam.bloodQuarCount[1] * GlobalParam.bloodQuarCount[1] * 2 > Random.Range(0, 100)){
				setting.battleView.QuarBlood(1);
				GlobalParam.bloodQuarCount[1] = 0;
			}else{
				GlobalParam.bloodQuarCount[1] += 1;
			}
		}
	}


	/// <summary>
	/// Rage gained by the damaged unit, only during the BATTLE step and while it has no defense
	/// buff. The gain is UpRageDamageNum times the share of max HP lost, truncated, plus
	/// unitAbrty[index,13] percent, so losing a tenth of max HP gives a tenth of UpRageDamageNum.
	/// </summary>
	void SetDamageRageNum(int index,int damage){
		if(GlobalParam.nowStep == GlobalParam.STEP.BATTLE && GlobalParam.DEFUP[index,1] == 0 ){
			int upNum = (int)(GlobalParam.UpRageDamageNum * ((float)damage / (float)GlobalParam.maxHP[index]));
			upNum += (int)(upNum * GlobalParam.unitAbrty[index,13] / 100f);	
			GlobalParam.nowRage[index] += upNum;
			setting.battleView.ShowRageBar(index);
		}
	}
	/// <summary>
	/// Rage gained by the attacker while it has no attack buff. The gain is UpRageArrackNum times
	/// the share of the opponent's max HP dealt, plus 2, plus the ability percent, and 3 more for
	/// the enemy. It is not added while this unit is the rage actor, but the bar still refreshes.
	/// </summary>
	void SetAttackRageNum(int index,int damage){
		if(GlobalParam.ATKUP[index,1] == 0 ){
			int opIndex = 0;
			if(index == 0){
				opIndex = 1;
			}
			int upNum = (int)(GlobalParam.UpRageArrackNum * ((float)damage / (float)GlobalParam.maxHP[opIndex])) + 2;
			upNum += (int)(upNum * GlobalParam.unitAbrty[index,13] / 100f);	
			if(index == 1){
				upNum += 3;
			}
			if(GlobalParam.doRageUnitIndex != index){
				GlobalParam.nowRage[index] += upNum;
			}
			setting.battleView.ShowRageBar(index);
		}
	}

	//ダメージ計算
	public void Setdmage(bool playerFlg,int damage,int type,bool criticalFlg){
		// playerFlg picks the victim, and type is the damage kind passed to the bleed check and
		// ShowEff, with 2 meaning bleed. Reaching 0 HP ends the battle and skips the victim's rage
		// gain and bleeding.
		if(playerFlg){//受けるダメージ計算、プレイヤー
			GlobalParam.nowHP[0] -= damage;
			if(GlobalParam.nowHP[0] <= 0){
				GlobalParam.nowHP[0] = 0;
				GlobalParam.nextStep = GlobalParam.STEP.BATTLEEND;
				GlobalParam.battleWinFlg = false;
				GlobalParam.battleEndFlg = true;

				// A killing blow above 25 percent of max HP plays Dead1 and sets buttobasiFlg.
				// With max HP 400 the limit is 100, so it takes 101 damage or more; the enemy side
				// uses the same rule.
				int value = GlobalParam.maxHP[0] * 25 / 100;
				if(damage > value){
					playerAnime.Play("Dead1");
					GlobalParam.buttobasiFlg = true;
				}else {
					playerAnime.Play("Dead0");
					GlobalParam.buttobasiFlg = false;
				}
			}else{
				//ラグレパラメータ
				SetDamageRageNum(0,damage);
				// The enemy gains attack rage here only when the player survives the hit.
				SetAttackRageNum(1,damage);

				//ジャストガードでなければ出血
				if(!JustGurardFlg){
					// No new bleeding starts after a just guard or while the player is already
					// bleeding.
					if(!GlobalParam.bloodFlg[0]){
						if(GetState.CheckBlood(0,type)){
							setting.battleView.ShowArrart(20);
							setting.battleView.AddBlood(0);
							setting.soundController.SoundPlay(47);
						}
					}
				}
			}
			setting.battleView.HPBar[2].value = GlobalParam.nowHP[0];
		}else{//受けるダメージ計算、NPC

			//出血ダメージ以外は命中度で補正
			if(type != 2){
				// Rank multipliers are 1.3, 1.1, 1.0 and 0.85 for ranks 3 to 0, with the result
				// truncated; 50 at rank 0 becomes 42.
				if(tmpRank == 3){
					damage = (int)(damage * 1.3f);

				}else if(tmpRank == 2){
					damage = (int)(damage * 1.1f);
				}else if(tmpRank == 1){
					damage = (int)(damage * 1.0f);
				}else if(tmpRank == 0){
					damage = (int)(damage * 0.85f);
				}
			}

			GlobalParam.nowHP[1] -= damage;
			if(GlobalParam.nowHP[1] <= 0){
				GlobalParam.nowHP[1] = 0;
				GlobalParam.nextStep = GlobalParam.STEP.BATTLEEND;
				GlobalParam.battleWinFlg = true;
				GlobalParam.battleEndFlg = true;

				int value = GlobalParam.maxHP[1] * 25 / 100;
				if(damage > value){
					NPCAnime[0].Play("Dead1");
					GlobalParam.buttobasiFlg = true;
				}else {
					NPCAnime[0].Play("Dead0");
					GlobalParam.buttobasiFlg = false;
				}
			}else{
				SetDamageRageNum(1,damage);

				if(!GlobalParam.bloodFlg[1]){
					if(GetState.CheckBlood(1,0)){
						setting.battleView.ShowArrart(21);
						setting.battleView.AddBlood(1);
						setting.soundController.SoundPlay(47);
					}
				}
			}

			// The player gains attack rage even on the killing blow, after the death check.
			SetAttackRageNum(0,damage);
			setting.battleView.HPBar[3].value = GlobalParam.nowHP[1];
		}

		// The popup shows the final damage, after rank scaling.
		setting.battleView.ShowEff(damage, type, playerFlg, criticalFlg);
	}


	//敵の攻撃に対するガード
	void OnSwipe(SwipeInfo sw) {
		// A swipe is accepted only while the swipe window is open, and only once per enemy attack
		// (counterFlg), except in the counter tutorial. The dominant axis decides, and that axis
		// must move more than 100 units (its square above 10000). Taking start minus end: positive
		// x needs counterType 0, negative x needs 1, positive y needs 2 and negative y needs 3. A
		// long swipe in the wrong direction closes the window without a guard.
		if(GlobalParam.counterActionFlg || GlobalParam.counterTyutorealFlg){
			if(!counterFlg || GlobalParam.counterTyutorealFlg){
				float dirX = sw.startPoint.x - sw.endPoint.x;
				float dirY = sw.startPoint.y - sw.endPoint.y;

				if(dirX * dirX > dirY * dirY){
					// Any swipe that is mostly horizontal hides the guide, even a short one that
					// changes nothing else.
					setting.battleView.HideGuardGuide();
					if(dirX > 0 && dirX * dirX > 10000){
						if(GlobalParam.counterType == 0){
							DoGuardAction();
						}else{
							GlobalParam.counterActionFlg = false;
						}
					}else if(dirX < 0 && dirX * dirX > 10000){
						if(GlobalParam.counterType == 1){
							DoGuardAction();
						}else{
							GlobalParam.counterActionFlg = false;
						}
					}
				}else{
					if(dirY > 0 && dirY * dirY > 10000){
						if(GlobalParam.counterType == 2){
							DoGuardAction();
						}else{
							GlobalParam.counterActionFlg = false;
						}
					}else if(dirY < 0 && dirY * dirY > 10000){
						if(GlobalParam.counterType == 3){
							DoGuardAction();
						}else{
							GlobalParam.counterActionFlg = false;
						}
					}
				}
			}
		}
	}

	//カウンターアクション実行
	void DoGuardAction(){
		// Closes the swipe window and marks this attack as answered. Auto guard also reaches this
		// through Invoke.
		GlobalParam.counterActionFlg = false;
		guardSuccessFlg = false;
		JustGurardFlg = false;
		avoidFlg = false;
		counterFlg = true;

		//回避
		if(GlobalParam.unitAbrty[ 0,37 ] > Random.Range(0, 100)){
			// unitAbrty[0,37] is the percent chance to dodge instead of block.
			avoidFlg = true;
			playerAnime.PlayInFixedTime("1H_dodge_to_left", -1, 0);
			setting.soundController.SoundPlay(15);
			guardSuccessFlg = false;
			JustGurardFlg = false;
		}else{
			playerAnime.PlayInFixedTime("block", -1, 0);
			setting.soundController.SoundPlay(15);
			// A block reduces damage only while the guard timer runs or auto guard is on. If the
			// timer has reached 0.49 s, it counts as a just guard.
			if(enemyAttackCountFlg || GlobalParam.autoGuardFlg){
				guardSuccessFlg = true;

				//ジャストガードだったら
				if(GlobalParam.enemyAttackStarttime >= 0.49f){
					JustGurardFlg = true;
				}
			}
		}
	}

	/// <summary>
	/// Only in the BATTLE step with no window open; hides the buttons and requests the RAGE step
	/// with the player as actor.
	/// </summary>
	public void DorageButton(){
		if(GlobalParam.nowStep == GlobalParam.STEP.BATTLE && !GlobalParam.windowOpenFlg[0])
		{
			setting.buttonContooler.buttonObj.SetActive(false);
			setting.DoRageButton.SetActive(false);

			GlobalParam.nextStep = GlobalParam.STEP.RAGE;
			GlobalParam.doRageUnitIndex = 0;
		}
	}

	/// <summary>
	/// Plays a rage skill for the current doRageUnitIndex and stores the ID for EndRage. Column 3
	/// of the skill row picks the animation and hit schedule. Player hits go through
	/// PlayerAttackHit, enemy hits through DoAttackInpact, and EndRage fires after the animation.
	/// Pattern 4, for example, hits at 0.4, 0.9 and 1.5 s and ends at 2 s. Pattern values with no
	/// case schedule nothing.
	/// </summary>
	public void DoRage(int regeID ,int index){
		tmprageID = regeID;
		switch(ParkData.RageSkillDatas[regeID, 3])
		{
		case 0:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage0", -1, 0);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage0", -1, 0);
			}

			Invoke("EndRage",2.5f);
			break;
		case 1:	
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage1", -1, 0);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage1", -1, 0);
			}
			Invoke("EndRage",2f);
			break;

		case 2:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage2", -1, 0);
				Invoke("PlayerAttackHit",0.4f);
				Invoke("PlayerAttackHit",1.05f);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage2", -1, 0);
				Invoke("DoAttackInpact",0.4f);
				Invoke("DoAttackInpact",1.05f);
			}
			Invoke("EndRage",1.6f);
			break;

		case 3:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage3", -1, 0);
				Invoke("PlayerAttackHit",0.85f);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage3", -1, 0);
				Invoke("DoAttackInpact",0.85f);
			}
			Invoke("EndRage",1.6f);
			break;

		case 4:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage4", -1, 0);
				Invoke("PlayerAttackHit",0.4f);
				Invoke("PlayerAttackHit",0.9f);
				Invoke("PlayerAttackHit",1.5f);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage4", -1, 0);
				Invoke("DoAttackInpact",0.4f);
				Invoke("DoAttackInpact",0.9f);
				Invoke("DoAttackInpact",1.5f);
			}
			Invoke("EndRage",2f);
			break;

		case 5:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage5", -1, 0);
				Invoke("PlayerAttackHit",0.4f);
				Invoke("PlayerAttackHit",0.9f);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage5", -1, 0);
				Invoke("DoAttackInpact",0.4f);
				Invoke("DoAttackInpact",0.9f);
			}
			Invoke("EndRage",1.5f);
			break;

		case 6:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage6", -1, 0);
				Invoke("PlayerAttackHit",0.35f);
				Invoke("PlayerAttackHit",0.7f);
				Invoke("PlayerAttackHit",1.05f);
				Invoke("PlayerAttackHit",1.45f);
				Invoke("PlayerAttackHit",1.8f);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage6", -1, 0);
				Invoke("DoAttackInpact",0.35f);
				Invoke("DoAttackInpact",0.7f);
				Invoke("DoAttackInpact",1.05f);
				Invoke("DoAttackInpact",1.45f);
				Invoke("DoAttackInpact",1.8f);
			}
			Invoke("EndRage",2.2f);
			break;

		case 7:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage7", -1, 0);
				Invoke("PlayerAttackHit",0.75f);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage7", -1, 0);
				Invoke("DoAttackInpact",0.75f);
			}
			Invoke("EndRage",1.2f);
			break;

		case 8:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage8", -1, 0);
				Invoke("PlayerAttackHit",0.8f);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage8", -1, 0);
				Invoke("DoAttackInpact",0.8f);
			}
			Invoke("EndRage",1.3f);
			break;

		case 10:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage10", -1, 0);
				Invoke("PlayerAttackHit",0.24f);
				Invoke("PlayerAttackHit",0.7f);
				Invoke("PlayerAttackHit",1.18f);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage10", -1, 0);
				Invoke("DoAttackInpact",0.24f);
				Invoke("DoAttackInpact",0.7f);
				Invoke("DoAttackInpact",1.18f);
			}
			Invoke("EndRage",1.6f);
			break;

		case 11:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage11", -1, 0);
				Invoke("PlayerAttackHit",0.58f);
				Invoke("PlayerAttackHit",1.18f);
				Invoke("PlayerAttackHit",1.8f);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage11", -1, 0);
				Invoke("DoAttackInpact",0.58f);
				Invoke("DoAttackInpact",1.18f);
				Invoke("DoAttackInpact",1.8f);
			}
			Invoke("EndRage",2.4f);
			break;

		case 12:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage12", -1, 0);
				Invoke("PlayerAttackHit",0.58f);
				Invoke("PlayerAttackHit",1.18f);
				Invoke("PlayerAttackHit",1.8f);
				Invoke("PlayerAttackHit",2.2f);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage12", -1, 0);
				Invoke("DoAttackInpact",0.58f);
				Invoke("DoAttackInpact",1.18f);
				Invoke("DoAttackInpact",1.8f);
				Invoke("DoAttackInpact",2.2f);
			}
			Invoke("EndRage",2.6f);
			break;

		case 13:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage13", -1, 0);
				Invoke("PlayerAttackHit",0.85f);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage13", -1, 0);
				Invoke("DoAttackInpact",0.85f);
			}
			Invoke("EndRage",1.4f);
			break;

		case 14:
			if(GlobalParam.doRageUnitIndex == 0){
				playerAnime.PlayInFixedTime("Rage14", -1, 0);
				Invoke("PlayerAttackHit",0.55f);
				Invoke("PlayerAttackHit",0.85f);
				Invoke("PlayerAttackHit",1.45f);
				Invoke("PlayerAttackHit",1.78f);
				Invoke("PlayerAttackHit",2.45f);
			}else{
				NPCAnime[0].PlayInFixedTime("Rage14", -1, 0);
				Invoke("DoAttackInpact",0.55f);
				Invoke("DoAttackInpact",0.85f);
				Invoke("DoAttackInpact",1.45f);
				Invoke("DoAttackInpact",1.78f);
				Invoke("DoAttackInpact",2.45f);
			}
			Invoke("EndRage",2.95f);
			break;
		}


	}



	//ラグーレ終了
	void EndRage(){
		// Unless the battle has ended, this restores the BATTLE step and applies the effect from
		// column 0 of the stored skill row. Effect sizes come from GetState.GetRageSkillNum for
		// the actor's rageSkillID and rageSkillLevel.
		if(!GlobalParam.battleEndFlg){
			GlobalParam.nowStep = GlobalParam.STEP.BATTLE;

			switch(ParkData.RageSkillDatas[tmprageID, 0])
			{
			case 0:
				//コンボだった場合前の数値を消す
				if(hitCount > 1){
					setting.battleView.StartHideHitcount();
				}
				break;
			case 1://HP回復
				// Heal: a percent of the actor's max HP, capped at max; max 300 at 20 percent
				// heals 60.
				int value = GlobalParam.maxHP[GlobalParam.doRageUnitIndex] * GetState.GetRageSkillNum(GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex],GlobalParam.rageSkillLevel[GlobalParam.doRageUnitIndex],GlobalParam.doRageUnitIndex) / 100;
				GlobalParam.nowHP[GlobalParam.doRageUnitIndex] += value;
				if(GlobalParam.nowHP[GlobalParam.doRageUnitIndex] > GlobalParam.maxHP[GlobalParam.doRageUnitIndex] ){
					GlobalParam.nowHP[GlobalParam.doRageUnitIndex] = GlobalParam.maxHP[GlobalParam.doRageUnitIndex];
				}
				if(GlobalParam.doRageUnitIndex == 0){
					setting.battleView.ShowEff(value,3,true,false);
				}else{
					setting.battleView.ShowEff(value,3,false,false);
				}

				break;
			case 2://相手のRAGEを減らす
				// Drain: the opponent loses the actor's max rage times the skill value divided by
				// 100.
				if(GlobalParam.doRageUnitIndex == 1){
					// The rage is kept between 0 and maxRage.
					GlobalParam.nowRage[0] -= GlobalParam.maxRage[GlobalParam.doRageUnitIndex] * GetState.GetRageSkillNum(GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex],GlobalParam.rageSkillLevel[GlobalParam.doRageUnitIndex],GlobalParam.doRageUnitIndex) / 100;
					if(GlobalParam.nowRage[0] > GlobalParam.maxRage[0] ){
						GlobalParam.nowRage[0] = GlobalParam.maxRage[0];
					}
					if(GlobalParam.nowRage[0] < 0 ){
						GlobalParam.nowRage[0] = 0;
					}
					setting.battleView.ShowRageBar(0);
				}else{
					GlobalParam.nowRage[1] -= GlobalParam.maxRage[GlobalParam.doRageUnitIndex] * GetState.GetRageSkillNum(GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex],GlobalParam.rageSkillLevel[GlobalParam.doRageUnitIndex],GlobalParam.doRageUnitIndex) / 100;
					if(GlobalParam.nowRage[1] > GlobalParam.maxRage[1] ){
						GlobalParam.nowRage[1] = GlobalParam.maxRage[1];
					}
					if(GlobalParam.nowRage[1] < 0 ){
						GlobalParam.nowRage[1] = 0;
					}
					setting.battleView.ShowRageBar(1);
				}
				break;
			case 3://防御力アップ
				// Sets the buff percent and turn count, with the turns from column 4 of the skill
				// row. Icons are laid out per unit as ATK then DEF: 0 player ATK, 1 player DEF, 2
				// enemy ATK, 3 enemy DEF.
				GlobalParam.DEFUP[GlobalParam.doRageUnitIndex,0] = GetState.GetRageSkillNum(GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex],GlobalParam.rageSkillLevel[GlobalParam.doRageUnitIndex],GlobalParam.doRageUnitIndex);
				GlobalParam.DEFUP[GlobalParam.doRageUnitIndex,1] = ParkData.RageSkillDatas[GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex],4];
				int icoIndex = GlobalParam.doRageUnitIndex * 2 + 1;
				stageIcon[icoIndex].SetActive(true);
				break;

			case 4://攻撃力アップ
				GlobalParam.ATKUP[GlobalParam.doRageUnitIndex,0] = GetState.GetRageSkillNum(GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex],GlobalParam.rageSkillLevel[GlobalParam.doRageUnitIndex],GlobalParam.doRageUnitIndex);
				GlobalParam.ATKUP[GlobalParam.doRageUnitIndex,1] = ParkData.RageSkillDatas[GlobalParam.rageSkillID[GlobalParam.doRageUnitIndex],4];
				int icoIndex2 = GlobalParam.doRageUnitIndex * 2;
				stageIcon[icoIndex2].SetActive(true);
				break;
			}

		}

		// After a player rage the command buttons return; after an enemy rage an enemy turn
		// follows. doRageUnitIndex is cleared last because the code above still reads it.
		if(GlobalParam.doRageUnitIndex == 0){
			if(!GlobalParam.battleEndFlg){
				setting.buttonContooler.ShowButton(7, -1);
				setting.itemButton.SetActive(true);
				waitingFlag = true;
			}
		}else{
			if(!GlobalParam.battleEndFlg){
				StartCoroutine ("DoMissAction",0.2f);
			}
		}
		dontActiveFlg = false;
		GlobalParam.doRageUnitIndex = -1;
	}

	/*
	0の時は受けたとき
	1の時は攻撃したとき
	2の時はワインド
	*/
	public void CheckBGHumanAnimation(int type){
		// Schedules one call per background enemy (enemyNum − 1). Each call acts on animationCount
		// and advances it, so the calls visit NPCObj[1] onward in the order they fire. Type 0 has
		// no delay; types 1 and 2 are spread over 0 to 0.21 s.
		animationCount = 1;
		if(GlobalParam.enemyNum > 1){
			for(int i = 1; i < GlobalParam.enemyNum; i++){
				switch(type){
				case 0:
					Invoke("StartAnimation0",Random.Range(0, 0.0f));
					break;
				case 1:
					Invoke("StartAnimation1",Random.Range(0, 0.21f));
					break;
				case 2:
					Invoke("StartAnimation2",Random.Range(0, 0.21f));
					break;
				}
			}
		}
	}

	void StartAnimation0(){
		// Null slots are skipped, as are slots whose tmpNPCNum is 105, 106 or 107, but the counter
		// still advances.
		if(setting.NPCObj[animationCount] != null)
		{
			if(GlobalParam.tmpNPCNum[animationCount] != 105 &&
				GlobalParam.tmpNPCNum[animationCount] != 106 &&
				GlobalParam.tmpNPCNum[animationCount] != 107 ){
				setting.NPCObj[animationCount].GetComponent<BGHumanAnimation>().HitAttack();
			}
		}

		animationCount ++;
	}

	void StartAnimation1(){
		if(setting.NPCObj[animationCount] != null)
		{
			if(GlobalParam.tmpNPCNum[animationCount] != 105 &&
				GlobalParam.tmpNPCNum[animationCount] != 106 &&
				GlobalParam.tmpNPCNum[animationCount] != 107 ){
				setting.NPCObj[animationCount].GetComponent<BGHumanAnimation>().LoseAnimation();
			}
		}

		animationCount ++;
	}

	void StartAnimation2(){
		if(setting.NPCObj[animationCount] != null)
		{
			if(GlobalParam.tmpNPCNum[animationCount] != 105 &&
				GlobalParam.tmpNPCNum[animationCount] != 106 &&
				GlobalParam.tmpNPCNum[animationCount] != 107 ){

				// The slot's tmpNPCNum is passed on to the animation.
				setting.NPCObj[animationCount].GetComponent<BGHumanAnimation>().WindAnimation(GlobalParam.tmpNPCNum[animationCount]);

			}
		}

		animationCount ++;
	}

}
