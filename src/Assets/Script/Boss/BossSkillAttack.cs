/*
 * Throws a skill sprite along a timed hop. GoJump selects the sprite for the boss level, resets
 * the position to (0, yOffset), enables the sprite and records the start and end points. Update
 * then interpolates each frame until the hop ends, and then hides the sprite and the object.
 */
using UnityEngine;

public class BossSkillAttack : MonoBehaviour
{
    public OnPlayData usedOnPlayData;
    public UISprite[] levelBoss5Sprite;
    public UISprite levelBoss6Sprite;
    public float yOffset;

    UISprite skillSprite;

    bool isJumping;
    float startX, endX;
    float startY, endY;
    float jumpFactor;
    float startTime, jumpTime;

    // Update is called once per frame
    void Update()
    {
        if (isJumping)
        {
            jumpFactor = Mathf.Clamp((Time.time - startTime) / jumpTime, 0, 1);
            float newX = Mathf.Lerp(startX, endX, jumpFactor);
            // Y rises to startY + height at the halfway point and returns to startY at the end.
            // With height 70 and usedTime 1, the sprite peaks at 0.5 s while x keeps moving toward
            // startX + distance.
            float newY = jumpFactor < 0.5 ? Mathf.Lerp(startY, endY, jumpFactor * 2) : Mathf.Lerp(endY, startY, (jumpFactor - 0.5f) * 2);
            transform.localPosition = new Vector3(newX, newY, transform.localPosition.z);
            if (jumpFactor == 1)
            {
                isJumping = false;
                skillSprite.enabled = false;
                gameObject.SetActive(false);
            }
        }
    }

    public void GoJump(float distance, float height, float usedTime, int bossLevel)
    {
        if (bossLevel == 5)
        {
            // Indexed by the current level number minus one, so level 1 uses element 0.
            skillSprite = levelBoss5Sprite[usedOnPlayData.currentLevelNumber - 1];
        }
        else
        {
            skillSprite = levelBoss6Sprite;
        }
        transform.localPosition = new Vector3(0, yOffset, transform.localPosition.z);
        skillSprite.enabled = true;
        jumpTime = usedTime;
        startTime = Time.time;
        startX = transform.localPosition.x;
        startY = transform.localPosition.y;
        endX = startX + distance; 
        endY = startY + height;
        isJumping = true;
    }
}
