/*
 * Opens the end-of-battle panel and fills it with the result, time and kill counts. On a win, the
 * award is added through GameData.mangoCount, whose setter stores the save and raises
 * MangoChanged.
 */
using UnityEngine;

public class SummaryDisplayPanel : MonoBehaviour {
	
	public OnPlayData usedOnPlayData;
	
	public UILabel resultLabel;
	public UILabel timeLabel;
	public UILabel killedBossLabel;
	public UILabel killedHeroLabel;
	public UILabel awardLabel;
	
	public GameObject nextStageButton;		//胜利后才能进入下一关
	
	public void ShowSummary(bool isSuccessed,int usedTime,int killedBoss,int killedHero){
		gameObject.SetActive(true);
		
		resultLabel.text=isSuccessed?"胜利":"失败";
		// Seconds are shown as minutes and two-digit seconds, so 125 becomes "2:05".
		timeLabel.text=(usedTime/60).ToString()+":"+(usedTime%60).ToString("00");
		killedBossLabel.text=killedBoss.ToString();
		killedHeroLabel.text=killedHero.ToString();
		
		nextStageButton.SetActive(isSuccessed);
		if(isSuccessed){
			// Each call on a win adds the award again.
			usedOnPlayData.usedGameData.mangoCount+=usedOnPlayData.awardsMangoCount;
			awardLabel.text="+"+usedOnPlayData.awardsMangoCount.ToString();
		}
		else{
			awardLabel.text="0";
		}
	}
	
	public void CloseSummary(){
		gameObject.SetActive(false);
	}
}
