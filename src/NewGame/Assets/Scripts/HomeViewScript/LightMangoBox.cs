/*
 * Shows one reward popup at a given local position: a hero card, an item card or a mango box. It
 * hides the popup by disabling its parts and moving it to (-2000, -2000). In the dismissable modes
 * the colliders are enabled and the clip plays once. Releasing a tap then closes the popup and
 * calls afterRunMethod on receiveObject through SendMessage.
 */
using UnityEngine;

public class LightMangoBox : MonoBehaviour {
	public UILabel awardMangoLabel;		// 显示领取的mango数目
	/// <summary>
	/// True only while a box with a nonzero count is shown, which blocks closing by tap.
	/// </summary>
	public bool isShowLabel;			// 是否显示编号
	public Collider backCollider;		// 遮罩碰撞器
	public GameObject boxObj;			// 宝箱物体
	public TweenScale inScene;			// 抖动效果动画

	public GameObject receiveObject;	// 执行领取后的操作对象
	public string afterRunMethod;		// 执行的方法名称
	
	public UISprite mangoBoxSprite;		// 宝箱精灵
	
	public UILabel heroLevelLabel;		// 英雄级别显示
	public UISprite hero_prop_sprite;	// 英雄图片或者道具图片
	public UISprite iconBackground;		// 背景图片
	
	public UIAtlas heroAtlas;
	public UIAtlas propAtlas;
	public bool isOpened;
	
	void Start () {
		// The popup starts hidden and off-screen until one of the Open methods places it.
		closeBox();
	}
	
	void SetLightBackground(float pos_x, float pos_y)
	{
		boxObj.SetActive(true);
		isOpened = true;
		
		iconBackground.enabled = true;
		hero_prop_sprite.enabled = true;
		
		transform.localPosition = new Vector3(pos_x, pos_y, transform.localPosition.z);
		backCollider.enabled = true;
		collider.enabled = true;
		animation.enabled = true;
		animation.wrapMode = WrapMode.Once;
		// The mixing transform limits the clip to this object and its children.
		animation[animation.clip.name].AddMixingTransform(transform);
		animation.Play();
	}
	
	public void OpenHeroLevel(float pos_x, float pos_y, string heroSprite, int heroLevel)
	{
		SetLightBackground(pos_x, pos_y);
		
		
		hero_prop_sprite.atlas = heroAtlas;
		hero_prop_sprite.spriteName = heroSprite;
		// Hero sprites get a fixed 100×100 scale, while props keep their pixel size; level 3 shows
		// as "LV.3".
		hero_prop_sprite.transform.localScale = new Vector3(100.0f, 100.0f, 1.0f);
		
		heroLevelLabel.enabled = true;
		heroLevelLabel.text = "LV." + heroLevel.ToString();
	}
	
	public void OpenProp(float pos_x, float pos_y, string propSprite)
	{
		SetLightBackground(pos_x, pos_y);
		
		hero_prop_sprite.atlas = propAtlas;
		hero_prop_sprite.spriteName = propSprite;
		hero_prop_sprite.MakePixelPerfect();
	}
	
	public void OpenBox(float pos_x, float pos_y, int awardCount)
	{
		// A count of zero means an empty box that closes on tap. A count such as 5 shows "x5",
		// turns off tap closing and plays the scale tween instead.
		if (awardCount == 0) {
			isShowLabel = false;
		} else {
			isShowLabel = true;
		}
		boxObj.SetActive(true);
		mangoBoxSprite.enabled = true;
		isOpened = true;
		transform.localPosition = new Vector3(pos_x, pos_y, transform.localPosition.z);
		
		if (isShowLabel) {
			awardMangoLabel.text = "x" + awardCount.ToString();
			awardMangoLabel.enabled = true;
			collider.enabled = false;
			inScene.enabled = true;
			inScene.Reset();
		} else {
			backCollider.enabled = true;
			collider.enabled = true;
			animation.enabled = true;
			animation.wrapMode = WrapMode.Once;
			animation[animation.clip.name].AddMixingTransform(transform);
			animation.Play();
		}
	}
	
	public void closeBox() {
		isOpened = false;
		collider.enabled = false;
		isShowLabel = false;
		backCollider.enabled = false;
		
		awardMangoLabel.enabled = false;
		inScene.enabled = false;
		mangoBoxSprite.enabled = false;
		hero_prop_sprite.enabled = false;
		heroLevelLabel.enabled = false;
		iconBackground.enabled = false;
		
		boxObj.SetActive(false);
		animation.enabled = false;
		transform.localPosition = new Vector3(-2000, -2000, transform.localPosition.z);
	}
	
	void OnPress(bool isPress) {
		// Acts only on release. OpenHeroLevel and OpenProp leave isShowLabel as it was, so they
		// close on tap when it is false, as closeBox leaves it.
		if (!isPress && !isShowLabel) {
			closeBox();
			// afterRunMethod must name a method on receiveObject.
			receiveObject.SendMessage(afterRunMethod);
		}
	}
}
