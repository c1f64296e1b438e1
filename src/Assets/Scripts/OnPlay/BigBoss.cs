/*
 * Specialises the normal boss for big-boss levels: stats come from the bigBossData table, scaled
 * by the play data's rates, and the body is taken from a pool keyed by level. Once spawned, the
 * boss subscribes to the DetectHero event and stays subscribed until CharacterDead. While
 * fighting, even levels count a skill cooldown and cast a level-specific area skill whose visuals,
 * damage, freezing and cleanup are all scheduled with Invoke delays.
 */
using UnityEngine;

public class BigBoss :NormalBoss{

    public BigBossDeadEffect deadEffect;

    public override void InitalizeBossValue()
    {
        // The table row is level % 100 - 1, clamped into range: level 102 uses row 1, level 100
        // gives -1 and uses row 0, and a level past the table uses the last row.
        int tempLevel = level % 100 - 1;
        if(tempLevel>=usedOnPlayData.bigBossData.Count){
            tempLevel = usedOnPlayData.bigBossData.Count - 1;
        } if(tempLevel<0){
            tempLevel = 0;
        }
        thisBossData = usedOnPlayData.bigBossData[tempLevel];
        SetAttribute(thisBossData);
        // Scaling runs after SetAttribute, so the rates apply to the table values, and blood
        // starts full.
        maxBlood *= usedOnPlayData.RateForBlood;
        blood = maxBlood;
        strength *= usedOnPlayData.RateForAttack;
        skillDamage *= usedOnPlayData.RateForAttack;
        bossEffectDamageLabel.enabled = false;
        bossEffectDamagePosition.enabled = false;
        bossNextSkillTime = skillCDTime;
        HideMissLabel();
        bossWalkSpeed = 0.08f;
        bossRestedTime = 8;
        isReady = false;
        isReadyOver = false;
        hittingHero = null;
        isIced = false;
        // Leftover ice or quake effects from a previous use are returned to their pools.
        if(iceObj != null){
            usedOnPlayData.icePool.DelObject(iceObj);
            iceObj = null;
        }
        isQuake = false;
        if(quakeEffectObj != null){
            usedOnPlayData.quakePool.DelObject(quakeEffectObj);
            quakeEffectObj = null;
        }
    }

    public override void CreatNormalBoss(int _Level, int _yPos)
    {
        level = _Level;
        // level must be set first, because both InitalizeBossValue and the pool lookup read it.
        InitalizeBossValue();
        bossBody = poolManger.GetOjbect(level);
        aniPlay = bossBody.GetComponent<ControlAniPlay>();
        aniPlay.ReSet();
        isReady = false;
        isInFight = true;
        usedOnPlayData.bossCount++;
        bossBody.transform.parent = transform;
        bossBody.transform.localPosition = Vector3.zero - Vector3.up * 15 - Vector3.forward * 5;
        bossBody.transform.localEulerAngles = Vector3.zero;
        bossBody.transform.localScale = Vector3.one;
        // Depth separates rows and spawn order: row 3 with 50 bosses spawned so far gives
        // -((5-3)*10 + 50/25) = -22.
        float tempZ = 0 - ((5 - _yPos) * 10 + usedOnPlayData.allBossCount / 25f);
        // Even rows are reparented under NearCamerTransform; odd rows keep their current parent.
        if (_yPos % 2 == 0)
        {
            transform.parent = NearCamerTransform;
        }
        // Spawns at x = -550, 30 units below the row's y.
        transform.localPosition = new Vector3(-550, usedOnPlayData.OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(0, _yPos)).y - 30, tempZ);
        // Paired with the unsubscribe in CharacterDead.
        usedOnPlayData.DetectHero += DetectHeroInFront;
    }

    public override void CharacterDead()
    {
        aniPlay.isDead = true;
        aniPlay.PauseAction();
        usedOnPlayData.PlaySound(usedOnPlayData.bigBossDead);
        deadEffect.DoEffect();
        usedOnPlayData.DetectHero -= DetectHeroInFront;
    }

    public override void SetSkill(Collider _otherCollider)
    {
        // Only even levels count down, and not while iced; the countdown also stops while the game
        // is paused.
        if (level % 2 == 0 && !isIced)
        {
            if (!usedOnPlayData.usedGameData._isPause)
            {
                bossNextSkillTime -= Time.deltaTime;
            }
            // Once the countdown drops below zero it resets to skillCDTime, plays the skill
            // animation and casts. A dead boss does not cast.
            if (bossNextSkillTime < 0 && !aniPlay.isDead)
            {
                bossNextSkillTime = skillCDTime;
                aniPlay.SetToSkill();
                DoSkill(gameObject);
            }
        }
    }

    public override void DoSkill(GameObject targetObj)
    {
        // Only levels 2, 4 and 6 have a skill here; any other level falls to default and does
        // nothing.
        switch (level)
        {
            case 2:
                // Twenty falling effects start at random points (x -500 to 349, y 300 to 699) and
                // move 80 right and 550 down in 0.6 s. Damage lands at 0.3 s, and all pooled
                // effects are reclaimed at 2 s.
                for (int i = 0; i < 20; i++)
                {
                    BigBossSkillEffect skillEffect = usedOnPlayData.bigBossSkillEffectPool.GetObject().GetComponent<BigBossSkillEffect>();
                    Vector2 effectPos = new Vector2(Random.Range(-500, 350), Random.Range(300, 700));
                    skillEffect.Play(effectPos, new Vector2(effectPos.x + 80, effectPos.y - 550), 0.6f, 1);
                }
                Invoke("RetrieveBigBossSkillEffectPool", 2f);
                Invoke("BossDamageAllHero", 0.3f);
                usedOnPlayData.PlaySound(usedOnPlayData.boss102SkillSound);
                break;
            case 4:
                for (int i = 0; i < 20; i++)
                {
                    BigBossSkillEffect skillEffect = usedOnPlayData.bigBossSkillEffectPool.GetObject().GetComponent<BigBossSkillEffect>();
                    Vector2 effectPos = new Vector2(Random.Range(-500, 350), Random.Range(300, 700));
                    skillEffect.Play(effectPos, new Vector2(effectPos.x + 80, effectPos.y - 550), 0.6f, 2);
                }
                // Same shower with effect type 2, reclaimed after 1 s; heroes are hit at 0.3 s and
                // frozen at 0.4 s.
                Invoke("RetrieveBigBossSkillEffectPool", 1f);
                Invoke("BossDamageAllHero", 0.3f);
                Invoke("IceAllHero", 0.4f);
                usedOnPlayData.PlaySound(usedOnPlayData.boss104SkillSound);
                break;
            case 6:
                // Twenty spikes at 0.1 s steps, the last at 1.9 s, just before the 2 s reclaim.
                float tempDelayTime = 0;
                for (int i = 0; i < 20; i++)
                {
                    Invoke("PlaySharpEffect", tempDelayTime);
                    tempDelayTime += 0.1f;
                }
                Invoke("RetrieveBigBossSkillEffectPool", 2f);
                Invoke("BossDamageAllHero", 0.3f);
                break;
            default:
                break;
        }
    }

    private void BossDamageAllHero()
    {
        System.Collections.Generic.List<GameObject> allHeros = usedOnPlayData.GetAllArrayHero();
        if (allHeros != null)
        {
            for (int i = 0; i < allHeros.Count; i++)
            {
                if (allHeros[i].GetComponent<GameHero>() != null)
                {
                    // Damage is passed as a negative value.
                    allHeros[i].GetComponent<GameHero>().HeroBeEffectDamage(0 - skillDamage);
                }
            }
        }
    }
    private void RetrieveBigBossSkillEffectPool()
    {
        usedOnPlayData.bigBossSkillEffectPool.DelAllObject();
    }

    private void IceAllHero()
    {
        System.Collections.Generic.List<GameObject> allHeros = usedOnPlayData.GetAllArrayHero();
        for (int i = 0; i < allHeros.Count; i++)
        {
            allHeros[i].GetComponent<GameHero>().BeIced();
        }
        // The break sound comes 2.1 s after the freeze, so 2.5 s after the skill starts.
        Invoke("PlayIceBrokeSound", 2.1f);
    }

    private void PlayIceBrokeSound()
    {
        usedOnPlayData.PlaySound(usedOnPlayData.iceBrokenSound);
    }

    private void PlaySharpEffect()
    {
        BigBossSkillEffect skillEffect = usedOnPlayData.bigBossSkillEffectPool.GetObject().GetComponent<BigBossSkillEffect>();
        Vector2 effectPos = new Vector2(Random.Range(-225, 250), Random.Range(-240, 100));
        skillEffect.Play(effectPos, Vector2.zero , 0.6f, 3);
    }
}
