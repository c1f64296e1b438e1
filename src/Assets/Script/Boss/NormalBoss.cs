/*
 * Drives one boss from spawn to release. CreatNormalBoss takes a pooled body for the level, scales
 * the stats and places the boss off the left edge of its row. Each frame Update runs
 * NormalBossInFight, which walks the boss in, rests it, then walks it right until trigger contact
 * stops it at a hero. OnTriggerStay handles timed attacks and, above level 3, skills. Ice, quake
 * and lightning events from OnPlayData freeze, push back or damage the boss. ReleaseBoss may leave
 * a barrier, then returns the body, effects and the boss itself to their pools and updates the
 * counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class NormalBoss : GameCharacter
{
    public OnPlayData usedOnPlayData;
    public BodyPoolManager poolManger;
    /// <summary>
    /// Indexed by level - 2, so level 2 uses element 0 and level 6 uses element 4.
    /// </summary>
    public GameObjectPool[] barrierPool;
    public EffectAnimationControl boosBeHitted;
    public GameObject showMissLabel;
    /// <summary>
    /// Seconds the boss stands after entering. It is overwritten per level in InitalizeBossValue
    /// and counts down only while unpaused.
    /// </summary>
    public float bossRestedTime = 3;
    public TweenPosition bossEffectDamagePosition;
    public UILabel bossEffectDamageLabel;
    public BossSkillAttack skillAttack;
    public Transform NearCamerTransform;
   
    /// <summary>
    /// Replaced in InitalizeBossValue by normalBossData[level - 1].
    /// </summary>
    protected CharacterData thisBossData = new CharacterData();
    
    [HideInInspector]
    public GameObject bossBody;
	// reference to this object's ControlAniPlay
    [HideInInspector]
    public ControlAniPlay aniPlay;
    [HideInInspector]
    public bool isSprited = false;
    public float bossWalkSpeed;
    /// <summary>
    /// Countdown to the next melee attack. OnTriggerStay decrements it and resets it to 1 /
    /// attackInternal after each attack.
    /// </summary>
    float bossNextAttackTime;
    /// <summary>
    /// Countdown to the next skill, reset to skillCDTime at spawn and after each skill.
    /// </summary>
    protected float bossNextSkillTime;
    /// <summary>
    /// Damage multiplier for the pending hit: 1 normally, 2 to 4 on a level 2 critical.
    /// </summary>
    int criteRate;
    /// <summary>
    /// True once the boss has walked past x = -480.
    /// </summary>
    protected bool isReady = false;
    /// <summary>
    /// True once the rest period ends. Lightning and quake affect the boss only after this.
    /// </summary>
    protected bool isReadyOver = false;
    protected bool isInFight;
    /// <summary>
    /// The hero hit by the last attack. It is cleared once that hero is inactive, and the boss
    /// walks again.
    /// </summary>
    protected GameObject hittingHero;
    protected GameObject skillAttackHero;
    protected List<GameObject> allSkillAttackHeros;
    protected bool isIced;
    protected GameObject iceObj;
    protected bool isQuake = false;
    protected GameObject quakeEffectObj;

    public AudioClip jumpSound;
    /// <summary>
    /// Hop state for GoJump, advanced in NormalBossInFight. The collider stays off until the hop
    /// ends.
    /// </summary>
    bool isJumping;
    float startX, endX;
    float startY, endY;
    float jumpFactor;
    float startTime, jumpTime;

    void Start()
    {
        // Added once per instance. The DetectHero handler, by contrast, is added on each
        // CreatNormalBoss and removed in ReleaseBoss.
        usedOnPlayData.IceBoss += new NewStageEventHandler(BeIced);
        usedOnPlayData.IceBrokenBoss += new NewStageEventHandler(SetIceBroken);
        usedOnPlayData.LightingBoss += new NewStageEventHandler(BeLighting);
        usedOnPlayData.QuakeBoss +=new NewStageEventHandler(BeQuake);
    }

    void Update()
    {
        // aniPlay is null until CreatNormalBoss assigns a body, so a boss without one does nothing
        // here.
        if (aniPlay != null && isInFight && usedOnPlayData.isRunning)
        {
            NormalBossInFight();
        }  
    }
   
    /// <summary>
    /// Sets level before InitalizeBossValue because that method reads it.
    /// </summary>
    public virtual void CreatNormalBoss(int _Level,int _yPos)
    {
        level = _Level;
        InitalizeBossValue();
        bossBody = poolManger.GetOjbect(level);
        aniPlay = bossBody.GetComponent<ControlAniPlay>();
		aniPlay.ReSet();
        isReady = false;
        isInFight = true;
        usedOnPlayData.bossCount++;
        usedOnPlayData.allBossCount++;
        bossBody.transform.parent = transform;
        bossBody.transform.localPosition = Vector3.zero;
        bossBody.transform.localEulerAngles = Vector3.zero;
        bossBody.transform.localScale = Vector3.one;
        // Lower rows sit closer to the camera, and the boss count separates bosses in the same
        // row. For example, row 3 with allBossCount 50 gives -((5 - 3) * 10 + 50 / 25.0) = -22.
        float _zPos = -((5 - _yPos)*10 + (usedOnPlayData.allBossCount)/25.0f);
        // Even rows are parented under NearCamerTransform; odd rows keep their current parent.
        if (_yPos % 2 == 0)
        {
            transform.parent = NearCamerTransform;
        }
        // Spawns at x = -550, which is 70 units before the -480 entry threshold, and 30 units
        // below the row's grid y.
        transform.localPosition = new Vector3(-550,usedOnPlayData.OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(0,_yPos)).y - 30,_zPos);
        aniPlay.SetZDepth(_yPos, usedOnPlayData.allBossCount, true);

        // Paired with the removal in ReleaseBoss, so each life of the boss holds one handler.
        usedOnPlayData.DetectHero += new NewStageEventHandler(DetectHeroInFront);
    }

    void NormalBossInFight()
    {
        // Movement happens only while the boss is alive, unpaused, active and in the WALKING
        // state. An active hop takes the place of walking.
        if (isLive &&!usedOnPlayData.usedGameData._isPause && aniPlay.QueryAction() == "WALKING" && gameObject.activeSelf)
        {
            if (isJumping)
            {
                jumpFactor = Mathf.Clamp((Time.time - startTime) / jumpTime, 0, 1);
                float newX = Mathf.Lerp(startX, endX, jumpFactor);
                float newY = jumpFactor < 0.5 ? Mathf.Lerp(startY, endY, jumpFactor * 2) : Mathf.Lerp(endY, startY, (jumpFactor - 0.5f) * 2);
                transform.localPosition = new Vector3(newX, newY, transform.localPosition.z);
                // Landing re-enables the collider and returns early, which skips the edge check
                // and phase checks for this frame.
                if (jumpFactor == 1)
                {
                    isJumping = false;
                    collider.enabled = true;
                    return;
                }
            }
            else if (!isIced && !isQuake )
            {
                // Ice or quake stops forward walking.
                transform.Translate(Vector3.right * Time.deltaTime * bossWalkSpeed);
                if (isReadyOver && aniPlay.isCorpse)
                {
                    aniPlay.SetToWalking();
                }
            }
        }
        if (isQuake)
        {
            // During a quake the boss drifts left 1 unit per second and the quake effect follows
            // it. This step has no pause check.
            transform.Translate(Vector3.left * Time.deltaTime * 1f);
            if (quakeEffectObj != null)
            {
                quakeEffectObj.transform.localPosition = transform.localPosition ;
            }
        }
        // Passing x = 350 stops the run and calls LevelEnd(false). Clearing isRunning also stops
        // Update from calling this method again.
        if (transform.localPosition.x > 350)
        {           
            usedOnPlayData.isRunning = false;
            usedOnPlayData.LevelEnd(false);
        }

        // Entry phase: the boss keeps walking until x passes -480.
        if (!isReady)
        {
            if (aniPlay.QueryAction() != "WALKING")
            {
                aniPlay.SetToWalking();
            }
            if (transform.localPosition.x > -480)
            {
                isReady = true;
            }
        }
        else
        {
            // Rest phase: the boss stands until bossRestedTime runs out, and it also waits for the
            // story board to close and for the new-user state to end.
            if (!isReadyOver)
            {
                if (aniPlay.QueryAction() != "STANDING")
                {
                    aniPlay.SetToStanding();
                }
                if (!usedOnPlayData.usedGameData._isPause)
                {
                    bossRestedTime -= Time.deltaTime;
                }
                if (bossRestedTime < 0&& !usedOnPlayData.storyBoard.isOpened && !usedOnPlayData.isNewUserState)
                {
                    isReadyOver = true;
                    aniPlay.SetToWalking();
                }     
            }

            // When the last hit hero has been deactivated, the boss resumes walking.
            if (hittingHero != null && !hittingHero.activeSelf)
            {
                if (aniPlay.QueryAction() != "WALKING")
                {
                    aniPlay.SetToWalking();
                }
                hittingHero = null;
            }
        }
    }

    /// <summary>
    /// Resets all per-life state so a pooled boss starts fresh. Levels outside 1 to 6 keep the
    /// previous walk speed and rest time. Any ice or quake effect still attached is returned to its
    /// pool.
    /// </summary>
    public virtual void InitalizeBossValue()
    {
        thisBossData = usedOnPlayData.normalBossData[level-1];

        SetAttribute(thisBossData);
        // Example: maxBlood 1000 with RateForBlood 1.5 becomes 1500, and blood starts full.
        maxBlood *= usedOnPlayData.RateForBlood;
        blood = maxBlood;
        strength *= usedOnPlayData.RateForAttack;
        skillDamage *= usedOnPlayData.RateForAttack;
        // The first skill waits one full cooldown.
        bossNextSkillTime = skillCDTime;
        criteRate = 1;
        skillAttackHero = null;
        allSkillAttackHeros = null;
        
        HideMissLabel();
        bossEffectDamageLabel.enabled = false;
        bossEffectDamagePosition.enabled = false;

        switch (level)
        {
            case 1:
                bossWalkSpeed = 0.09f;
                bossRestedTime = 4;
                break;
            case 2:
                bossWalkSpeed = 0.09f;
                bossRestedTime = 4;
                break;
            case 3:
                bossWalkSpeed = 0.09f;
                bossRestedTime = 6;
                break;
            case 4:
                bossWalkSpeed = 0.1f;
                bossRestedTime = 6;
                break;
            case 5:
                bossWalkSpeed = 0.1f;
                bossRestedTime = 6;
                break;
            case 6:
                bossWalkSpeed = 0.1f;
                bossRestedTime = 8;
                break;
            default:
                break;

        }
        isReady = false;
        isReadyOver = false;
        hittingHero = null;
        isSprited = false;
        isIced = false;
        if (iceObj != null)
        {
            usedOnPlayData.icePool.DelObject(iceObj);
            iceObj = null;
        }

        isQuake = false;
        if (quakeEffectObj != null )
        {
            usedOnPlayData.quakePool.DelObject(quakeEffectObj);
            quakeEffectObj = null;
        }
    }

    public override void BeHittedEffect()
    {
        boosBeHitted.PlayEffect();
    }
    
    public override void ShowMaxLabel()
    {
    }

    public void ShowMissLabel()
    {
        showMissLabel.SetActive(true);
        Invoke("HideMissLabel",0.5f);

    }

    public void HideMissLabel()
    {
        showMissLabel.SetActive(false);
    }

    public void HitMissed()
    {
        ShowMissLabel();
    }
    /// <summary>
    /// Invoked halfway through the attack animation. Random.Range(0, 99) returns 0 to 98, so a
    /// level 2 critical fires on 20 of 99 rolls, and Random.Range(2, 5) gives a multiplier of 2, 3
    /// or 4. The multiplier is reset to 1 after every hit.
    /// </summary>
    void ProcessHittedHero()
    {
        if (level == 2 && Random.Range(0, 99) < 20)
        {
            criteRate = Random.Range(2, 5);
        }
        if (hittingHero != null)
        {
            hittingHero.GetComponent<GameCharacter>().SubBlood(strength*criteRate);
        }
        criteRate = 1;
    }
		
	/// <summary>
	/// A positive value heals the boss, and the label shows it with a plus sign.
	/// </summary>
	public void AddBlood(int addValue)
	{
		blood += addValue;
        BossBeEffectDamage(addValue);
	}

    public void BossBeEffectDamage(float _damage)
    {
        bossEffectDamagePosition.enabled = true;
        // The sign comes from the value and the number is truncated: 25.6 shows "+25" and -40
        // shows "-40". The label hides after 0.7 s.
        bossEffectDamageLabel.text = (_damage > 0 ? "+" : "-") + ((int)Mathf.Abs(_damage)).ToString();
		bossEffectDamageLabel.color = Color.red;
		bossEffectDamageLabel.enabled = true;
        bossEffectDamagePosition.Reset();
        Invoke("HideBossBeEffectDamage", 0.7f);
    }
    void HideBossBeEffectDamage()
    {
        bossEffectDamagePosition.enabled = false;
        bossEffectDamageLabel.enabled = false;
    }

    /// <summary>
    /// Releases the boss 0.01 s before the death animation ends. A boss without a body is released
    /// at once.
    /// </summary>
    public override void CharacterDead()
    {
        if (aniPlay != null)
        {
            aniPlay.SetToDead();
            Invoke("ReleaseBoss", (aniPlay.deadElapsedTime - 0.01f));
        }
        else
        {
            ReleaseBoss();
        }
    }

    /// <summary>
    /// Checks the grid cell under a point 40 units right of and above the boss; it must lie in
    /// columns 0 to 6 and rows 0 to 4. Bosses tagged bigBoss never drop barriers. A drop needs an
    /// empty cell and a roll below 50, which is 50 of 99 values. Levels 2, 3, 4 and 6 skip column 0
    /// and use that cell.
    /// </summary>
    void LeaveBarrier()
    {
        Vector2 pos = usedOnPlayData.OnPlayPosArray.ConvertLocalPosToArrayPos(new Vector2(transform.localPosition.x + 40, transform.localPosition.y + 40));
        if(gameObject.tag == "bigBoss")
        {
            return;
        }
        int barrierChance = Random.Range(0,99);
        if((int)pos.x < 0 || (int)pos.x > 6 || (int)pos.y < 0 || (int)pos.y > 4 )
        {
            return;
        }
        if (usedOnPlayData.OnPlayBarrierArray.posData[(int)pos.x,(int)pos.y] == 0 && barrierChance < 50)
        {
            switch (level)
            {
                case 2:
                    if (pos.x == 0)
                    {
                        return;
                    }
                    if (barrierChance < 50)//0.5
                    {
                        GameObject obj = barrierPool[level-2].GetObject();
                        obj.GetComponent<BarrierScript>().InitalizeBarrier(pos);
                    }
                    break;
                case 3:
                    if (pos.x == 0)
                    {
                        return;
                    }
                    if (barrierChance < 50)//0.5
                    {
                        GameObject  obj = barrierPool[level-2].GetObject();
                        obj.GetComponent<BarrierScript>().InitalizeBarrier(pos);
                    }
                    break;
                case 4:
                    if (pos.x == 0)
                    {
                        return;
                    }
                    if (barrierChance < 50)//0.5
                    {
                        GameObject obj = barrierPool[level-2].GetObject();
                        obj.GetComponent<BarrierScript>().InitalizeBarrier(pos);
                    }
                    break;
                case 5:         
                    // Level 5 places the barrier one column to the right, so that cell must also
                    // exist and be empty.
                    if (pos.x < 6 && usedOnPlayData.OnPlayBarrierArray.posData[(int)pos.x + 1, (int)pos.y] == 0)
                    {
                        GameObject obj = barrierPool[level - 2].GetObject();
                        obj.GetComponent<BarrierScript>().InitalizeBarrier(new Vector2(pos.x + 1, pos.y));
                    }
                    break;
                case 6:
                    if (pos.x == 0)
                    {
                        return;
                    }
                    if (barrierChance < 100)
                    {
                        GameObject obj = barrierPool[level-2].GetObject();
                        obj.GetComponent<BarrierScript>().InitalizeBarrier(pos);
                    }                   
                    break;
            }
        }
    }

    /// <summary>
    /// A second call does nothing because bossBody is already null.
    /// </summary>
    public void ReleaseBody()
    {        
        if (bossBody != null)
        {
            poolManger.DelObject(bossBody, level);
            bossBody = null;
        }      
    }

    public void ReleaseBoss()
    {
        // Level 1 bosses never leave barriers.
        if (level > 1)
        {
            LeaveBarrier(); 
        }
        usedOnPlayData.PlaySound(usedOnPlayData.stoneBreak);
        ReleaseBody();
        if (iceObj != null)
        {
            usedOnPlayData.icePool.DelObject(iceObj);
            iceObj = null;
            isIced = false;
        }

        if (quakeEffectObj != null)
        {
            usedOnPlayData.quakePool.DelObject(quakeEffectObj);
            quakeEffectObj = null;
            isQuake = false;
        }


        // The tag selects the pool: "Stoneman" returns to normalBoss, and any other tag returns to
        // bigBoss.
        if (gameObject.tag == "Stoneman")
        {
            usedOnPlayData.normalBoss.DelObject(gameObject);
        }
        else
        {
            usedOnPlayData.bigBoss.DelObject(gameObject);
        }
        usedOnPlayData.killedBossCount++;
        usedOnPlayData.bossCount--;
        // C# delegate removal matches by target and method, so this new delegate removes the one
        // added in CreatNormalBoss.
        usedOnPlayData.DetectHero -= new NewStageEventHandler(DetectHeroInFront);
    }

    /// <summary>
    /// Starts a hop from the current position with the collider off. It advances only while the
    /// boss is alive, unpaused and walking. Ice or quake end the hop early.
    /// </summary>
    public void GoJump(float distance, float height, float usedTime)
    {
        jumpTime = usedTime;
        startTime = Time.time;
        startX = transform.localPosition.x;
        startY = transform.localPosition.y;
        endX = startX + distance;
        endY = startY + height;
        isJumping = true;
        collider.enabled = false;
        usedOnPlayData.PlaySound(jumpSound);
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        
        // Only contact with something other than rabbiSent or barrier stops the boss into
        // standing.
        if (otherCollider.gameObject.tag == "rabbiSent" || otherCollider.gameObject.tag == "barrier")
        {
            return;
        }
        if (aniPlay.QueryAction() != "STANDING")
        {
            aniPlay.SetToStanding();
        }              
    }

    void OnTriggerStay(Collider otherCollider)
    {
         // While touching such a collider and not iced, the boss counts down to its next attack.
         // For example, attackInternal 0.5 resets the countdown to 2 s.
         if (usedOnPlayData.isRunning && otherCollider.tag != "barrier")
        {
            if (otherCollider.gameObject.tag == "rabbiSent" || isIced)
            {
                return;
                
            }
            
            if ( !usedOnPlayData.usedGameData._isPause)
            {     
                bossNextAttackTime -= Time.deltaTime;            
            }     
            if (bossNextAttackTime < 0 && !aniPlay.isDead && !aniPlay.isActing)
            {
                aniPlay.SetToAttack();
				usedOnPlayData.PlaySound(usedOnPlayData.normalBossAttack);
                bossNextAttackTime = 1 / attackInternal;
                hittingHero = otherCollider.gameObject;
                // missRate is truncated to an int and compared with a roll of 0 to 98, so a
                // missRate of 10 misses on 10 of 99 rolls.
                if (Random.Range(0, 99) < (int)hittingHero.GetComponent<GameCharacter>().missRate)
                {
                    Invoke("HitMissed", aniPlay.attackElapsedTime / 2);
                }
                else
                {
                    Invoke("ProcessHittedHero", aniPlay.attackElapsedTime / 2);
                }
                
            }
            
            // Skills are checked on every stay frame, even when no attack starts.
            SetSkill(otherCollider);              
        }
    }

    public virtual void SetSkill(Collider _otherCollider)
    {
        // Only levels above 3 use skills, and never while iced. Level 4 applies its skill without
        // the skill animation.
        if (level > 3 && !isIced)
        {
            if (!usedOnPlayData.usedGameData._isPause)
            {
                bossNextSkillTime -= Time.deltaTime;             
            }
            if (bossNextSkillTime < 0 && !aniPlay.isDead)
            {
                bossNextSkillTime = skillCDTime;
                if (level != 4)
                {
                    aniPlay.SetToSkill();
                }
                DoSkill(_otherCollider.gameObject);
            }
        }
    }

    public virtual void DoSkill(GameObject targetObj)
    {
        // Level 4 moves skillDamage from the touching character's blood into its own. Levels 5 and
        // 6 choose a random hero from Get3x3ArrayHero around the boss and throw skillAttack at it.
        switch (level)
        {
            case 2:
                break;
            case 3:		
                break;
            case 4:	
                if (targetObj.GetComponent<GameCharacter>() != null)
				{
					targetObj.GetComponent<GameCharacter>().SubBlood(skillDamage);
					blood += skillDamage;
				}
                break; 
            case 5:
                List<GameObject> att5Hero = usedOnPlayData.Get3x3ArrayHero(new Vector2(transform.localPosition.x, transform.localPosition.y), true);
                if (att5Hero != null)
                {
                    skillAttackHero = att5Hero[Random.Range(0, att5Hero.Count)];
                    if (skillAttackHero.GetComponent<GameHero>() != null)
                    {
                        skillAttack.gameObject.SetActive(true);                     
                        float targetDistance = skillAttackHero.transform.localPosition.x - transform.localPosition.x;
                        // Flight time follows the horizontal distance at 600 units per second, so
                        // 300 units takes 0.5 s. Damage is applied when that time is up.
                        float usedTime = targetDistance / 600;
                        skillAttack.GoJump(targetDistance, 70, usedTime, 5);
                        Invoke("Boss5SkillAttack", usedTime);
                    }
                }
                break;
            case 6:
                List<GameObject> att6Hero = usedOnPlayData.Get3x3ArrayHero(new Vector2(transform.localPosition.x, transform.localPosition.y), true);
                if (att6Hero != null)
                {
                    skillAttackHero = att6Hero[Random.Range(0, att6Hero.Count)];
                    if (skillAttackHero.GetComponent<GameHero>() != null)
                    {
                       
                        // Splash targets around the chosen hero are gathered at launch, not
                        // re-read on impact.
                        allSkillAttackHeros = usedOnPlayData.Get3x3ArrayHero(new Vector2(skillAttackHero.transform.localPosition.x, skillAttackHero.transform.localPosition.y),false);
                        skillAttack.gameObject.SetActive(true);
                        float targetDistance = skillAttackHero.transform.localPosition.x - transform.localPosition.x;
                        float usedTime = targetDistance / 600;
                        skillAttack.GoJump(targetDistance, 70, usedTime, 6);
                     
                        Invoke("Boss6SkillAttack", usedTime);

                    }
                }
                break;
            default:
                break;
        }
    }

    void Boss5SkillAttack()
    {
        if (skillAttackHero.GetComponent<GameHero>() != null)
        {
            // The damage is passed negated.
            skillAttackHero.GetComponent<GameHero>().HeroBeEffectDamage(-skillDamage);
        }
    }
    void Boss6SkillAttack()
    {
        if (allSkillAttackHeros != null)
        {
            for (int i = 0; i < allSkillAttackHeros.Count; i++)
            {
                if (allSkillAttackHeros[i].GetComponent<GameHero>() != null)
                {
                    allSkillAttackHeros[i].GetComponent<GameHero>().HeroBeEffectDamage(-skillDamage);
                }
            }
        }
    }

    // Lighting
    void BeLighting()
    {
        // Ignored until the rest phase is over. Otherwise it spawns a lightning effect at z = -150
        // and deals 300 damage.
        if (isReadyOver)
        {
            GameObject lightObj = usedOnPlayData.lightingPool.GetObject();
            lightObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -150);
            SubBlood(300);
        }
    }

    // Quake
    void BeQuake()
    {
        // An interrupted hop ends at once at y = endY, the hop's peak, with the collider back on.
        if (isJumping)
        {
            isJumping = false;
            collider.enabled = true;
            transform.localPosition = new Vector3(transform.localPosition.x, endY, transform.localPosition.z);
        }
        // Affects only a boss past its rest phase. The quake ends after 1 s in DelQuake.
        if (isReadyOver)
        {
            quakeEffectObj = usedOnPlayData.quakePool.GetObject();
            quakeEffectObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -150);
            quakeEffectObj.GetComponent<QuakeEffect>().OpenEffect();
            isQuake = true;
            Invoke("DelQuake", 1f);
        }
    }

    void DelQuake()
    {
        isQuake = false;
        if (quakeEffectObj != null && quakeEffectObj.activeSelf)
        {
            usedOnPlayData.quakePool.DelObject(quakeEffectObj);
        }
        quakeEffectObj = null;
    }

    // Ice
    public void BeIced()
    {
        // Applies in any phase. Ice stops walking, attacks and skills until SetIceBroken.
        if (isJumping)
        {
            isJumping = false;
            collider.enabled = true;
            transform.localPosition = new Vector3(transform.localPosition.x, endY, transform.localPosition.z);
        }
        iceObj = usedOnPlayData.icePool.GetObject();
        iceObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -150);
        iceObj.GetComponent<SnowIce>().ShowIce();   
        isIced = true;
    }

    public void SetIceBroken()
    {
        // The ice object is handed to SnowIce.IceBroken instead of being returned to icePool here.
        if (iceObj != null)
        {
            iceObj.GetComponent<SnowIce>().IceBroken();
            iceObj = null;
        }
        isIced = false;
    }

    public void DetectHeroInFront()
    {
        if (collider != null)
        {
            // Casts 4 units along +z from the collider's right edge at z = -2, against the
            // Hero_collid layer only. If nothing is hit, the boss walks again.
            Vector3 startPos = new Vector3 (collider.bounds.center.x + collider.bounds.size.x / 2, collider.bounds.center.y , -2);
            if (!Physics.Raycast(startPos, Vector3.forward, 4, 1 << LayerMask.NameToLayer("Hero_collid")))
            {
                if (aniPlay != null)
                {
                    aniPlay.SetToWalking();
                }
            }
        }
    }
}
