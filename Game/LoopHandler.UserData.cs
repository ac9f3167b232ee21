using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
	/// <summary>
	/// How many how-to hints the stages hold. The hint ids (0 to HOWTO_TEXTS_COUNT - 1) live in the
	/// stage prefabs, so this count is chosen here and keys run from "howTo1-show" up.
	/// </summary>
	public static int HOWTO_TEXTS_COUNT = 10;

	/// <summary>
	/// Creates the per-stage, achievement and hint lists and reads back every stored setting and
	/// progress key. Missing keys give the first-run values: stage 1 open, stages 2 to 9 locked (0),
	/// stages 10 to 18 at -1 unless content 2 is bought. The store texts and the Android banner are
	/// left as the purchase handlers leave them for the stored purchase flags.
	/// </summary>
	private void InitPlayerPrefs()
	{
		stagesUnlockedList = new int[StageHandler.STAGES_COUNT];
		starsCollectedList = new int[StageHandler.STAGES_COUNT];
		playTimeMinutesList = new int[StageHandler.STAGES_COUNT];
		playTimeSecondsList = new int[StageHandler.STAGES_COUNT];
		achievementsUnlocked = new bool[SocialGaming.ACHIEVEMENTS_COUNT];
		howToTextsNeededList = new bool[HOWTO_TEXTS_COUNT];
		
		isContent1Unlocked = PlayerPrefs.GetInt("content_1_no.ads", 0) == 1;
		isContent2Unlocked = PlayerPrefs.GetInt("content_2_unlock.all.stages", 0) == 1;
		
		enableMusic = PlayerPrefs.GetInt("musicOn", 1);
		enableSound = PlayerPrefs.GetInt("soundOn", 1);
		enableHowToPlay = PlayerPrefs.GetInt("howToOn", 1);
		
		// A hint marked 1 was already shown (or hints are off), so blocks drop it.
		for(int i=0; i < howToTextsNeededList.Length; i++)
			howToTextsNeededList[i] = PlayerPrefs.GetInt("howTo" + (i+1) + "-show", 0) == 1;
		
		for(int i=0; i < StageHandler.STAGES_COUNT; i++)
		{
			stagesUnlockedList[i] = PlayerPrefs.GetInt("stage" + (i+1) + "-unlock", FirstRunUnlockValue(i));
			starsCollectedList[i] = PlayerPrefs.GetInt("stage" + (i+1) + "-stars", 0);
			playTimeMinutesList[i] = PlayerPrefs.GetInt("stage" + (i+1) + "-minutes", 0);
			playTimeSecondsList[i] = PlayerPrefs.GetInt("stage" + (i+1) + "-seconds", 0);
		}
		
		if(isContent1Unlocked) storeText1.text = "- All banners removed!";
		else storeText1.text = "- Remove all banners!";
		
		if(isContent2Unlocked) storeText2.text = "- All stages unlocked!";
		else storeText2.text = "- Unlock all stages!";
		
		// Android banner for players who have not bought content 1
		if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion && !isContent1Unlocked && !isBannerCreated)
		{
			isBannerCreated = true;
			var density = AdMobAndroid.getScreenDensity();
			AdMobAndroid.createBanner( AdMobAndroidAd.Banner, Screen.width/2-160*density, Screen.height-50*density);
		}
	}
	
	/// <summary>
	/// Stage index 0 is open, 1 to 8 are locked (0), and 9 to 17 are -1 unless content 2 is bought,
	/// as PurchaseSucceededEvent and PurchaseRefundedEvent leave them.
	/// </summary>
	private int FirstRunUnlockValue(int stageIndex)
	{
		if(stageIndex == 0) return 1;
		if(stageIndex < 9 || isContent2Unlocked) return 0;
		return -1;
	}
	
	/// <summary>
	/// Shows or hides the menu's objects and the in-game objects. The store parts stay hidden where
	/// there is no store (iOS, Amazon) and a buy button stays hidden once its content is bought; iOS
	/// has no quit button.
	/// </summary>
	private void ActivateUI(bool menuUI, bool inGameUI)
	{
		bool storeUI = menuUI && devicePlatform != PLATFORM_IOS && !isAmazonVersion;
		
		Renderer[] menuRenderers = { eTitleRenderer, eCometRenderer, eSnapshotRenderer, ePadlockRenderer, eStar1MenuRenderer, eStar2MenuRenderer,
			eStar3MenuRenderer, eChronoRenderer, bgMainRenderer, bgMainRenderer2, buttonStartRenderer, buttonMoreGamesRenderer, buttonOptionsRenderer,
			buttonSocialGamingRenderer, buttonSocialTwitterRenderer, buttonSocialFacebookRenderer, buttonMusicRenderer, buttonSoundRenderer,
			buttonHowToRenderer, buttonClearRenderer, buttonPlayRenderer, buttonBack1Renderer, buttonBack3Renderer, buttonArrowLeftRenderer,
			buttonArrowRightRenderer, textWorldNameTextMesh.renderer, textStageNumberTextMesh.renderer, textPlayTimeTextMesh.renderer,
			textCode.renderer, textGraphics.renderer, textMusics.renderer, textSpecialTnx.renderer, textCode1.renderer, textCode2.renderer,
			textGraphics1.renderer, textMusics1.renderer, textMusics2.renderer, textMusics3.renderer, textSpecialTnx1.renderer,
			textSpecialTnx2.renderer, textSpecialTnx3.renderer, textSpecialTnx4.renderer, textSpecialTnx5.renderer, textGameVersion.renderer,
			textLANBEVIAWebsite.renderer };
		Renderer[] storeRenderers = { eIAPContent1Renderer, eIAPContent2Renderer, eIAPBg1Renderer, eIAPBg2Renderer, eIAPBg3Renderer,
			buttonStoreRenderer, buttonBack2Renderer, storeText1.renderer, storeText2.renderer, storeText3.renderer };
		Renderer[] inGameRenderers = { eStar1InGameRenderer, eStar2InGameRenderer, eStar3InGameRenderer, eEnergyBarOutRenderer, eEnergyBarInRenderer,
			eCupRenderer, buttonMenuRenderer, buttonResumeRenderer, buttonResume2Renderer, buttonRetryRenderer, buttonNextStageRenderer,
			buttonPauseRenderer, frameInGameRenderer };
		
		foreach(Renderer r in menuRenderers) r.gameObject.active = menuUI;
		foreach(Renderer r in storeRenderers) r.gameObject.active = storeUI;
		foreach(Renderer r in inGameRenderers) r.gameObject.active = inGameUI;
		
		buttonQuitRenderer.gameObject.active = menuUI && devicePlatform != PLATFORM_IOS;
		buttonBuy1Renderer.gameObject.active = storeUI && !isContent1Unlocked;
		buttonBuy2Renderer.gameObject.active = storeUI && !isContent2Unlocked;
	}
	
	/// <summary>
	/// Puts the saved progress back to its first-run values (stages, stars, best times and shown
	/// hints; settings and purchases stay), clears the social gaming data and refreshes the menu.
	/// </summary>
	private void ClearUserData()
	{
		for(int i=0; i < StageHandler.STAGES_COUNT; i++)
		{
			PlayerPrefs.SetInt("stage" + (i+1) + "-unlock", FirstRunUnlockValue(i));
			PlayerPrefs.SetInt("stage" + (i+1) + "-stars", 0);
			PlayerPrefs.SetInt("stage" + (i+1) + "-minutes", 0);
			PlayerPrefs.SetInt("stage" + (i+1) + "-seconds", 0);
		}
		
		// Hints come back when how-to is on; when it is off they stay marked, as the option sets them.
		for(int i=0; i < HOWTO_TEXTS_COUNT; i++)
			PlayerPrefs.SetInt("howTo" + (i+1) + "-show", enableHowToPlay == 1 ? 0 : 1);
		
		SocialGaming.ClearSocialGamingData();
		InitPlayerPrefs();
		
		buttonClearScript.buttonPressed();
		AudioManager.PlaySoundFX(AudioManager.UI_CLEAR_DATA);
		
		UpdateMenuUIPadlock();
		UpdateMenuUIStarsCollected();
		UpdateMenuUIPlayTime();
	}
}
