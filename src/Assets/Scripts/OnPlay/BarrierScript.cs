/*
 * Runs one pooled battlefield obstacle whose behaviour is chosen by barrierIndex. InitalizeBarrier
 * claims a grid cell in the barrier array as STONEMAN and starts a 20-second life, and Update ends
 * that life by freeing the cell and returning the object to its pool. One countdown,
 * effectOddTime, paces the repeated effects: type 4 damages a hero one cell to the right, type 3
 * heals stoneman bosses inside its trigger, and type 2 launches each boss once, while type 1 only
 * occupies its cell.
 */
using UnityEngine;

public class BarrierScript : MonoBehaviour {

    public OnPlayData usedOnPlayData;
    public GameObjectPool thisPool;

    public int barrierIndex;            //序号

    public UISpriteAnimationExtend aniSprite;   //动态简单图
    public Transform bloodUpTrans;      //动态变大小效果

    public GameObject addEffect;        //增血特效

    public AudioClip addBossBloodSound;       //增血声效
    public AudioClip damageHeroSound;       //火山伤害角色特效声音

    public bool isInUse;                //是否在使用

    private float startTime;            //建立时间
    /// <summary>
    /// Seconds from InitalizeBarrier until Update retires the barrier.
    /// </summary>
    private float liveTime = 20f;       //存在时间

    private Vector2 posArray;           //所在格子
    private float effectOddTime;        //效果间隔时间

    /// <summary>
    /// Period of the heal and damage ticks, and also the first delay after placement.
    /// </summary>
    private float effectInteranl = 2f; // 效果间隔
    private float barrierDamage = 10;   //对角色的伤害

    private Vector3 scaleVector;        //初始比例

    private bool isEffectOn;            //加血效果是否生效

    private void Start()
    {
        if (bloodUpTrans != null)
        {
            scaleVector = bloodUpTrans.localScale;
        }
    }
    private void Update()
    {
        if (isInUse)
        {
            // The lifetime check runs first and returns, so an expired barrier does no more
            // effects that frame.
            if (Time.time - startTime > liveTime)
            {
                DestoryBarrier();
                return;
            }
            // Counts down every frame while in use. The type 3 trigger code reads the same value,
            // so heals also wait for it to reach zero.
            effectOddTime -= Time.deltaTime;
            switch (barrierIndex)
            {
                case 1:
                    break;
                case 2:
                    // After the non-looping jump animation ends, this switches back to the looping
                    // idle sprite.
                    if (!aniSprite.isPlaying)
                    {
                        aniSprite.namePrefix = "level_spring_1_normal_";
                        aniSprite.loop = true;
                        aniSprite.Reset();
                    }
                    break;
                case 3:
                    if (bloodUpTrans != null)
                    {
                        // PingPong(t/8, 0.2) + 0.8 keeps the scale between 80% and 100% of the
                        // original, with one full swing every 3.2 s.
                        bloodUpTrans.localScale = scaleVector * (Mathf.PingPong(Time.time/8,0.2f) +0.8f);
                    }
                    break;
                case 4:
                    if (effectOddTime <= 0)
                    {
                        // Looks up the grid cell to the right of the barrier's own cell, and only
                        // a GameHero there takes barrierDamage (10) per tick. With no hero the
                        // countdown stays at or below zero, so it fires as soon as one arrives.
                        GameObject hero = usedOnPlayData.GetHeroInArry(usedOnPlayData.OnPlayPosArray.ConvertLocalPosToArrayPos(new Vector2(transform.localPosition.x,transform.localPosition.y)) + Vector2.right);
                        if (hero != null && hero.GetComponent<GameHero>() != null)
                        {
                            GameObject obj = usedOnPlayData.barrierFireEffectPool.GetObject();
                            obj.transform.localPosition = transform.localPosition;
                            obj.GetComponentInChildren<ParticleSystem>().Play();
                            hero.GetComponent<GameHero>().HeroBeEffectDamage(0 - barrierDamage);
                            effectOddTime = effectInteranl;
                            usedOnPlayData.PlaySound(damageHeroSound);
                            Debug.Log("Damage Hero!");

                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_inScenePos">场上坐标</param>
    public void InitalizeBarrier(Vector2 _inScenePos)
    {
        // Must be called after the object is taken from the pool. Without it isInUse stays false
        // and Update does nothing.
        startTime = Time.time;
        effectOddTime = effectInteranl;
        isInUse = true;
        posArray = _inScenePos;
        usedOnPlayData.OnPlayBarrierArray.SetAreaType(posArray, PosArray.PosType.STONEMAN);
        // Placed 15 units left of the cell's position.
        transform.localPosition = usedOnPlayData.OnPlayBarrierArray.ConvertArrayPosToLoacalPos(posArray) - Vector2.right * 15;
    }

    /// <summary>
    /// 销毁道具
    /// </summary>
    public void DestoryBarrier()
    {
        isInUse = false;
        // Frees the grid cell before handing the object back to the pool.
        usedOnPlayData.OnPlayBarrierArray.SetAreaType(posArray, PosArray.PosType.BLANK);
        thisPool.DelObject(gameObject);
    }

    private void OnTriggerStay(Collider other)
    {
        switch (barrierIndex)
        {
            case 1:
                break;
            case 2:
                if (other.tag == "Stoneman" && other.GetComponent<NormalBoss>() != null && !other.GetComponent<NormalBoss>().isSprited)
                {
                    // Fires only when the boss is 25 to 35 units left of the barrier (|dx - 30| <
                    // 5), and isSprited keeps the same boss from jumping twice. The first argument
                    // is 190 or 290, chosen with about even odds (50 of 99 draws).
                    if (Mathf.Abs(transform.localPosition.x - other.transform.localPosition.x - 30) < 5f)
                    {
                        aniSprite.namePrefix = "level_spring_1_jump_";
                        aniSprite.Reset();
                        aniSprite.loop = false;
                        other.GetComponent<NormalBoss>().GoJump(Random.Range(0, 99) < 50 ? 190 : 290, 100, 0.5f);
                        other.GetComponent<NormalBoss>().isSprited = true;
                    }
                }
                break;
            case 3:
                if (other.tag == "Stoneman" && other.GetComponent<NormalBoss>() != null)
                {
                    // The heal effect shows whenever a stoneman overlaps, but blood is added only
                    // after the shared countdown has run out.
                    addEffect.SetActive(true);
                    if (effectOddTime <= 0)
                    {
                        other.GetComponent<NormalBoss>().AddBlood((int)barrierDamage);
                        effectOddTime = effectInteranl;
                        usedOnPlayData.PlaySound(addBossBloodSound);
                    }
                }
                break;
            case 4:
                break;
            default:
                break;
        }
    }

    private void OnTriggerExit()
    {
        if (barrierIndex == 3)
        {
            addEffect.SetActive(false);
        }
    }
}
