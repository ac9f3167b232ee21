/*
 * Manages texture lifetime and a few screen toggles for LoadHandler's menu and in-game screens.
 * Load and unload pairs fetch textures with Resources.Load, assign them to renderer materials, and
 * later set them back to null so the textures lose those references. UnloadUnusedGameAssets goes
 * further: it destroys plugin manager objects found by name, asks Unity to release unreferenced
 * assets, and runs a garbage collection. Checks on devicePlatform and isAmazonVersion decide which
 * store, quit and plugin elements exist, and the same checks recur in the load and unload paths.
 * The menu update helpers read per-stage lists at currentSnapshot to refresh stars, play time and
 * the padlock.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
	// routines
	// =================================================
	public virtual void OnApplicationPause(bool pause) {
	
		// Only a live player in a stage that is updating, inside the unpaused in-game update
		// state, can request a pause. In menus, during splash or when the game is already paused,
		// the callback does nothing.
		if(loopMainState == INGAME_STATE && loopSubState == UPDATE_STATE && 
		!gameInPause && PlayerHandler.state == PlayerHandler.LIVE && 
		stageScript.stageState == StageHandler.UPDATING)
		{
			// Resuming (pause false) never clears needPauseState here, so a pause request made
			// earlier stays set through the resume.
			if(pause) needPauseState = true;
		}
	}
	// =================================================
	public virtual void OnApplicationQuit() {
	
		// The billing service is stopped only on Android builds where isAmazonVersion is false and
		// billing was reported as supported. Android builds with isAmazonVersion set, desktop and
		// any other platform do nothing on quit.
		if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion) 
		{ 
			if(isInAppBillingSupported) IABAndroid.stopBillingService();	
		}
		else if(devicePlatform == PLATFORM_IOS) 
		{ 
		
		}
	}
	// =================================================
	private void UnloadUnusedGameAssets() {
	
		// The social managers release their own assets first. The social gaming button texture is
		// then dropped on every platform, because LoadMenuAssets assigns it on every platform.
		SocialGaming.UnloadUnusedGameAssets();
		SocialNetworks.UnloadUnusedGameAssets();
		buttonSocialGamingRenderer.material.mainTexture = null;
		
		// Each GameObject.Find returns null when no object of that name is in the scene, so every
		// Destroy below is guarded by a null check.
		GameObject IAB = null;
		GameObject Etcetera = null;
		GameObject AdMobPlugin = null;
		GameObject Etc2 = null;
		
		if(devicePlatform == PLATFORM_ANDROID) 
		{ 
			// On Android with isAmazonVersion set, two named plugin objects are destroyed and the
			// purchase and store UI textures are cleared. The EtceteraManager lookup below then
			// runs on every Android build.
			if(isAmazonVersion)
			{
				IAB = GameObject.Find("IABAndroidManager");
				AdMobPlugin = GameObject.Find("AdMobAndroidManager");
				
				if(IAB != null) Destroy(IAB);
				if(AdMobPlugin != null) Destroy(AdMobPlugin);
				
				eIAPContent1Renderer.material.mainTexture = null;
				eIAPContent2Renderer.material.mainTexture = null;
				
				eIAPBg1Renderer.material.mainTexture = null;
				eIAPBg2Renderer.material.mainTexture = null;
				eIAPBg3Renderer.material.mainTexture = null;
				buttonStoreRenderer.material.mainTexture = null;
				buttonBack2Renderer.material.mainTexture = null;
				buttonBuy1Renderer.material.mainTexture = null;
				buttonBuy2Renderer.material.mainTexture = null;
			}
			
			Etc2 = GameObject.Find("EtceteraManager");
			if(Etc2 != null) Destroy(Etc2);
		}
		else if(devicePlatform == PLATFORM_IOS) 
		{
			// The iOS branch destroys three named objects when present and clears the purchase,
			// background, quit, store, back and buy button textures.
			IAB = GameObject.Find("IABAndroidManager");
			Etcetera = GameObject.Find("EtceteraAndroidManager");
			AdMobPlugin = GameObject.Find("AdMobAndroidManager");
			
			if(IAB != null) Destroy(IAB);
			if(Etcetera != null) Destroy(Etcetera);
			if(AdMobPlugin != null) Destroy(AdMobPlugin);
			
			eIAPContent1Renderer.material.mainTexture = null;
			eIAPContent2Renderer.material.mainTexture = null;
			
			eIAPBg1Renderer.material.mainTexture = null;
			eIAPBg2Renderer.material.mainTexture = null;
			eIAPBg3Renderer.material.mainTexture = null;
			buttonQuitRenderer.material.mainTexture = null;
			buttonStoreRenderer.material.mainTexture = null;
			buttonBack2Renderer.material.mainTexture = null;
			buttonBuy1Renderer.material.mainTexture = null;
			buttonBuy2Renderer.material.mainTexture = null;
		}	
		else 
		{
			// Any other platform destroys all four named manager objects when present and leaves
			// the renderer textures untouched.
			IAB = GameObject.Find("IABAndroidManager");
			Etcetera = GameObject.Find("EtceteraAndroidManager");
			AdMobPlugin = GameObject.Find("AdMobAndroidManager");
			Etc2 = GameObject.Find("EtceteraManager");
			
			if(IAB != null) Destroy(IAB);
			if(Etcetera != null) Destroy(Etcetera);
			if(AdMobPlugin != null) Destroy(AdMobPlugin);
			if(Etc2 != null) Destroy(Etc2);
		}
		
		// This runs only after every reference above has been cleared, so the released textures
		// count as unused. GC.Collect then reclaims managed objects that nothing references any
		// more.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	// =================================================
	private void LoadMenuAssets() {
	
		// The social gaming texture is chosen by platform. On a platform other than Android,
		// desktop or iOS it stays null, and the button is shown with no texture.
		Texture2D socialGamingTex = null;
		if(devicePlatform == PLATFORM_ANDROID || devicePlatform == PLATFORM_DESKTOP) socialGamingTex = (Texture2D)Resources.Load ("Textures/UI_Social/button_openfeint_256", typeof(Texture2D));
		else if(devicePlatform == PLATFORM_IOS)  socialGamingTex = (Texture2D)Resources.Load ("Textures/UI_Social/button_game_center_128", typeof(Texture2D));
		
		// The star textures load only while their fields are null, and UnloadMenuAssets never
		// clears them. LoadInGameAssets reads emptyStarTexture without loading it, so it relies on
		// LoadMenuAssets having run earlier.
		if(fillStarTexture == null) fillStarTexture = (Texture2D)Resources.Load ("Textures/InGame_Elements/star_fill_256", typeof(Texture2D));
		if(emptyStarTexture == null) emptyStarTexture = (Texture2D)Resources.Load ("Textures/UI_InGame/star_empty_256", typeof(Texture2D));
		
		// The on and off variants of each toggle are cached in fields and kept until
		// UnloadMenuAssets sets them to null.
		buttonMusicOnTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_music_on_256", typeof(Texture2D));
		buttonMusicOffTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_music_off_256", typeof(Texture2D));
		buttonSoundOnTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_sound_on_256", typeof(Texture2D));
		buttonSoundOffTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_sound_off_256", typeof(Texture2D));
		buttonHowToOnTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_tutorial_on_256", typeof(Texture2D));
		buttonHowToOffTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_tutorial_off_256", typeof(Texture2D));
		
		// Eighteen stage slots share six textures, three consecutive slots per texture. Slot i
		// uses the texture loaded at slot i minus (i mod 3), so slot 4 reuses slot 3 and slot 17
		// reuses slot 15.
		stageSnapTexList[0] = (Texture2D)Resources.Load ("Textures/UI_Stages_Snaps/hills_snapshot_512", typeof(Texture2D));
		stageSnapTexList[1] = stageSnapTexList[0];
		stageSnapTexList[2] = stageSnapTexList[0];
		stageSnapTexList[3] = (Texture2D)Resources.Load ("Textures/UI_Stages_Snaps/sea_snapshot_512", typeof(Texture2D));
		stageSnapTexList[4] = stageSnapTexList[3];
		stageSnapTexList[5] = stageSnapTexList[3];
		stageSnapTexList[6] = (Texture2D)Resources.Load ("Textures/UI_Stages_Snaps/jungle_snapshot_512", typeof(Texture2D));
		stageSnapTexList[7] = stageSnapTexList[6];
		stageSnapTexList[8] = stageSnapTexList[6];
		stageSnapTexList[9] = (Texture2D)Resources.Load ("Textures/UI_Stages_Snaps/desert_snapshot_512", typeof(Texture2D));
		stageSnapTexList[10] = stageSnapTexList[9];
		stageSnapTexList[11] = stageSnapTexList[9];
		stageSnapTexList[12] = (Texture2D)Resources.Load ("Textures/UI_Stages_Snaps/mountain_snapshot_512", typeof(Texture2D));
		stageSnapTexList[13] = stageSnapTexList[12];
		stageSnapTexList[14] = stageSnapTexList[12];
		stageSnapTexList[15] = (Texture2D)Resources.Load ("Textures/UI_Stages_Snaps/space_snapshot_512", typeof(Texture2D));
		stageSnapTexList[16] = stageSnapTexList[15];
		stageSnapTexList[17] = stageSnapTexList[15];
		
		// The menu stars always start empty here. UpdateMenuUIStarsCollected fills them afterwards
		// from the stored count for the stage.
		eSnapshotRenderer.material.mainTexture = stageSnapTexList[currentSnapshot]; // texture: stageSnapTexList[>id<]
		eStar1MenuRenderer.material.mainTexture = emptyStarTexture;
		eStar2MenuRenderer.material.mainTexture = emptyStarTexture;
		eStar3MenuRenderer.material.mainTexture = emptyStarTexture;
		buttonSocialGamingRenderer.material.mainTexture = socialGamingTex;
		
		// Only the value 1 counts as enabled. Any other value of enableMusic, enableSound or
		// enableHowToPlay shows the off texture.
		if(enableMusic == 1) buttonMusicRenderer.material.mainTexture = buttonMusicOnTex;
		else buttonMusicRenderer.material.mainTexture = buttonMusicOffTex;
		
		if(enableSound == 1) buttonSoundRenderer.material.mainTexture = buttonSoundOnTex;
		else buttonSoundRenderer.material.mainTexture = buttonSoundOffTex;
		
		if(enableHowToPlay == 1) buttonHowToRenderer.material.mainTexture = buttonHowToOnTex;
		else buttonHowToRenderer.material.mainTexture = buttonHowToOffTex;
			
		// In the splash state only the toggles, snapshot, stars and social gaming button get
		// textures. The title, backgrounds, store and navigation textures below are skipped.
		if(loopMainState != SPLASH_STATE) 
		{ 
			Texture2D titleTex = (Texture2D)Resources.Load ("Textures/UI_Menu/game_LOGO_512", typeof(Texture2D));
			Texture2D cometTex = (Texture2D)Resources.Load ("Textures/UI_Menu/presentation_player_512", typeof(Texture2D));
			Texture2D padlockTex = (Texture2D)Resources.Load ("Textures/UI_Menu/padlock_256", typeof(Texture2D));
			Texture2D chronoTex = (Texture2D)Resources.Load ("Textures/UI_Menu/chronometer_256", typeof(Texture2D));
			Texture2D iap1Tex = null;
			Texture2D iap2Tex = null;
			// The purchase, store background, store button, second back and buy textures exist
			// only when the platform isn't iOS and isAmazonVersion is false. UnloadMenuAssets
			// repeats the same check, so both places must change together.
			if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) 
			{
				iap1Tex = (Texture2D)Resources.Load ("Textures/UI_Menu/iap_content_1_256", typeof(Texture2D));
				iap2Tex = (Texture2D)Resources.Load ("Textures/UI_Menu/iap_content_2_256", typeof(Texture2D));
			}
			Texture2D iapBgTex = null;
			if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) iapBgTex = (Texture2D)Resources.Load ("Textures/UI_Menu/store_bg_256", typeof(Texture2D));
	
			Texture2D bgMainTex = (Texture2D)Resources.Load ("Textures/UI_Backgrounds/presentation_screen_1_1024", typeof(Texture2D));
			Texture2D bgMainTex2 = (Texture2D)Resources.Load ("Textures/UI_Backgrounds/menu_BG_2048", typeof(Texture2D));
		
			Texture2D startTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_start_512", typeof(Texture2D));
			Texture2D storeTex = null;
			if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) storeTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_store_512", typeof(Texture2D));
			Texture2D moreGamesTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_mgames_512", typeof(Texture2D));
			Texture2D optionsTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_settings_256", typeof(Texture2D));
			Texture2D socialTwitterTex = (Texture2D)Resources.Load ("Textures/UI_Social/button_twitter_256", typeof(Texture2D));
			Texture2D socialFacebookTex = (Texture2D)Resources.Load ("Textures/UI_Social/button_facebook_256", typeof(Texture2D));
			Texture2D quitTex = null;
			// The quit button texture is left out only on iOS, whatever isAmazonVersion holds.
			if(devicePlatform != PLATFORM_IOS) quitTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_quit_256", typeof(Texture2D));
		
			Texture2D clearTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_clear_256", typeof(Texture2D));
		
			Texture2D playTex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_play_512", typeof(Texture2D));
			Texture2D back1Tex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_back_512", typeof(Texture2D));
			Texture2D back2Tex = null;
			// All three back buttons share the one loaded texture, but back2 receives it only
			// under the store condition.
			if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) back2Tex = back1Tex;
			Texture2D back3Tex = back1Tex;
			Texture2D buttonBuy1Tex = null;
			Texture2D buttonBuy2Tex = null;
			if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) 
			{
				buttonBuy1Tex = (Texture2D)Resources.Load ("Textures/UI_Menu/button_buy_512", typeof(Texture2D));
				buttonBuy2Tex = buttonBuy1Tex;
			}
			Texture2D arrowLeftTex = (Texture2D)Resources.Load ("Textures/UI_Menu/menu_arrow_left_256", typeof(Texture2D));
			Texture2D arrowRightTex = (Texture2D)Resources.Load ("Textures/UI_Menu/menu_arrow_right_256", typeof(Texture2D));
						
			// Assignment happens after all loads. Each renderer gets its texture, or null when
			// Resources.Load finds nothing at that path or the platform check skipped the load.
			eTitleRenderer.material.mainTexture = titleTex;
			eCometRenderer.material.mainTexture = cometTex;
			ePadlockRenderer.material.mainTexture = padlockTex;
			eChronoRenderer.material.mainTexture = chronoTex;
			if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) 
			{
				eIAPContent1Renderer.material.mainTexture = iap1Tex;
				eIAPContent2Renderer.material.mainTexture = iap2Tex;
				eIAPBg1Renderer.material.mainTexture = iapBgTex;
				eIAPBg2Renderer.material.mainTexture = iapBgTex;
				eIAPBg3Renderer.material.mainTexture = iapBgTex;
			}
			bgMainRenderer.material.mainTexture = bgMainTex;
			bgMainRenderer2.material.mainTexture = bgMainTex2;
			buttonStartRenderer.material.mainTexture = startTex;
			if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) buttonStoreRenderer.material.mainTexture = storeTex;
			buttonMoreGamesRenderer.material.mainTexture = moreGamesTex;
			buttonOptionsRenderer.material.mainTexture = optionsTex;
			buttonSocialTwitterRenderer.material.mainTexture = socialTwitterTex;
			buttonSocialFacebookRenderer.material.mainTexture = socialFacebookTex;
			if(devicePlatform != PLATFORM_IOS) buttonQuitRenderer.material.mainTexture = quitTex;
			buttonClearRenderer.material.mainTexture = clearTex;
			buttonPlayRenderer.material.mainTexture = playTex;
			buttonBack1Renderer.material.mainTexture = back1Tex;
			if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) buttonBack2Renderer.material.mainTexture = back2Tex;
			buttonBack3Renderer.material.mainTexture = back3Tex;
			if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) 
			{
				buttonBuy1Renderer.material.mainTexture = buttonBuy1Tex;
				buttonBuy2Renderer.material.mainTexture = buttonBuy2Tex;
			}
			buttonArrowLeftRenderer.material.mainTexture = arrowLeftTex;
			buttonArrowRightRenderer.material.mainTexture = arrowRightTex;
		}
		
		// The audio, presentation player and shooting star managers load their own menu assets
		// after the renderers are set, including during splash.
		AudioManager.LoadMenuAssets();
		presentationPlayerScript.LoadMenuAssets();
		shootingStarGeneratorScript.LoadMenuAssets();
	}
	// =================================================
	private void LoadInGameAssets() {
	
		// These HUD textures are loaded on every call with no null check, unlike the cached star
		// textures.
		Texture2D energyOutTex = (Texture2D)Resources.Load ("Textures/UI_InGame/energyBAR_outside_512", typeof(Texture2D));
		Texture2D energyInTex = (Texture2D)Resources.Load ("Textures/UI_InGame/energyBAR_inside_512", typeof(Texture2D));
		Texture2D cupTex = null;
		// The cup texture is loaded only on iOS; on other platforms eCupRenderer is given null.
		if(devicePlatform == PLATFORM_IOS) cupTex = (Texture2D)Resources.Load ("Textures/UI_InGame/cup_64", typeof(Texture2D));
		Texture2D frameTex = (Texture2D)Resources.Load ("Textures/UI_InGame/frame_512", typeof(Texture2D));
		Texture2D nextStageTex = (Texture2D)Resources.Load ("Textures/UI_InGame/button_forward_256", typeof(Texture2D));
		Texture2D menuTex = (Texture2D)Resources.Load ("Textures/UI_InGame/button_menu_256", typeof(Texture2D));
		Texture2D pauseTex = (Texture2D)Resources.Load ("Textures/UI_InGame/button_pause_256", typeof(Texture2D));
		Texture2D resumeTex = (Texture2D)Resources.Load ("Textures/UI_InGame/button_play_256", typeof(Texture2D));
		Texture2D retryTex = (Texture2D)Resources.Load ("Textures/UI_InGame/button_replay_256", typeof(Texture2D));
			
		// textures: stars, energy bar out, cup
		eStar1InGameRenderer.material.mainTexture = emptyStarTexture;
		eStar2InGameRenderer.material.mainTexture = emptyStarTexture;
		eStar3InGameRenderer.material.mainTexture = emptyStarTexture;
		eEnergyBarOutRenderer.material.mainTexture = energyOutTex;
		eEnergyBarInRenderer.material.mainTexture = energyInTex;
		eCupRenderer.material.mainTexture = cupTex;
		
		buttonMenuRenderer.material.mainTexture = menuTex;
		// One resume texture serves both resume buttons.
		buttonResumeRenderer.material.mainTexture = resumeTex;
		buttonResume2Renderer.material.mainTexture = resumeTex;
		buttonRetryRenderer.material.mainTexture = retryTex;
		buttonNextStageRenderer.material.mainTexture = nextStageTex;
		buttonPauseRenderer.material.mainTexture = pauseTex;
		
		frameInGameRenderer.material.mainTexture = frameTex;
	}
	// =================================================
	private void UnloadMenuAssets() {
	
		// Mirrors LoadMenuAssets by setting every menu renderer's texture to null. Platform-gated
		// renderers are skipped under the same conditions used when loading.
		eTitleRenderer.material.mainTexture = null;
		eCometRenderer.material.mainTexture = null;
		eSnapshotRenderer.material.mainTexture = null;
		ePadlockRenderer.material.mainTexture = null;
		eStar1MenuRenderer.material.mainTexture = null;
		eStar2MenuRenderer.material.mainTexture = null;
		eStar3MenuRenderer.material.mainTexture = null;
		eChronoRenderer.material.mainTexture = null;
		if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) 
		{
			eIAPContent1Renderer.material.mainTexture = null;
			eIAPContent2Renderer.material.mainTexture = null;
			eIAPBg1Renderer.material.mainTexture = null;
			eIAPBg2Renderer.material.mainTexture = null;
			eIAPBg3Renderer.material.mainTexture = null;
		}
		bgMainRenderer.material.mainTexture = null;
		bgMainRenderer2.material.mainTexture = null;
		buttonStartRenderer.material.mainTexture = null;
		if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) buttonStoreRenderer.material.mainTexture = null;
		buttonMoreGamesRenderer.material.mainTexture = null;
		buttonOptionsRenderer.material.mainTexture = null;
		buttonSocialGamingRenderer.material.mainTexture = null;
		buttonSocialTwitterRenderer.material.mainTexture = null;
		buttonSocialFacebookRenderer.material.mainTexture = null;
		if(devicePlatform != PLATFORM_IOS) buttonQuitRenderer.material.mainTexture = null;
		buttonMusicRenderer.material.mainTexture = null;
		buttonSoundRenderer.material.mainTexture = null;
		buttonHowToRenderer.material.mainTexture = null;
		buttonClearRenderer.material.mainTexture = null;
		buttonPlayRenderer.material.mainTexture = null;
		buttonBack1Renderer.material.mainTexture = null;
		if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) buttonBack2Renderer.material.mainTexture = null;
		buttonBack3Renderer.material.mainTexture = null;
		if(devicePlatform != PLATFORM_IOS && !isAmazonVersion) 
		{
			buttonBuy1Renderer.material.mainTexture = null;
			buttonBuy2Renderer.material.mainTexture = null;
		}
		buttonArrowLeftRenderer.material.mainTexture = null;
		buttonArrowRightRenderer.material.mainTexture = null;
		
		// Clearing the cached toggle textures and all eighteen snapshot slots removes the
		// remaining field references. fillStarTexture and emptyStarTexture are kept for the
		// in-game stars and the next menu load.
		buttonMusicOnTex = null;
		buttonMusicOffTex = null;
		buttonSoundOnTex = null;
		buttonSoundOffTex = null;
		buttonHowToOnTex = null;
		buttonHowToOffTex = null;
	
		stageSnapTexList[0] = null;
		stageSnapTexList[1] = null;
		stageSnapTexList[2] = null;
		stageSnapTexList[3] = null;
		stageSnapTexList[4] = null;
		stageSnapTexList[5] = null;
		stageSnapTexList[6] = null;
		stageSnapTexList[7] = null;
		stageSnapTexList[8] = null;
		stageSnapTexList[9] = null;
		stageSnapTexList[10] = null;
		stageSnapTexList[11] = null;
		stageSnapTexList[12] = null;
		stageSnapTexList[13] = null;
		stageSnapTexList[14] = null;
		stageSnapTexList[15] = null;
		stageSnapTexList[16] = null;
		stageSnapTexList[17] = null;
		
		// Unlike UnloadUnusedGameAssets, this method calls neither Resources.UnloadUnusedAssets
		// nor GC.Collect; it only drops references.
		AudioManager.UnloadMenuAssets();
		presentationPlayerScript.UnloadMenuAssets();
		shootingStarGeneratorScript.UnloadMenuAssets();
	}
	// =================================================
	private void UnloadInGameAssets() {
	
		// textures: stars, energy bar out, cup
		eStar1InGameRenderer.material.mainTexture = null;
		eStar2InGameRenderer.material.mainTexture = null;
		eStar3InGameRenderer.material.mainTexture = null;
		eEnergyBarOutRenderer.material.mainTexture = null;
		eEnergyBarInRenderer.material.mainTexture = null;
		// Matches LoadInGameAssets, which loads the cup texture only on iOS. On other platforms
		// that renderer already holds null.
		if(devicePlatform == PLATFORM_IOS) eCupRenderer.material.mainTexture = null;
		
		buttonMenuRenderer.material.mainTexture = null;
		buttonResumeRenderer.material.mainTexture = null;
		buttonResume2Renderer.material.mainTexture = null;
		buttonRetryRenderer.material.mainTexture = null;
		buttonNextStageRenderer.material.mainTexture = null;
		buttonPauseRenderer.material.mainTexture = null;
		
		frameInGameRenderer.material.mainTexture = null;
	}
	// =================================================
	private void UpdateMenuUIStarsCollected() {
	
		// Maps the stored star count for the selected stage onto the three menu stars, filling
		// from the left. For example, a count of 2 fills stars one and two and leaves star three
		// empty. A count outside 0 to 3 leaves the current textures unchanged.
		if(starsCollectedList[currentSnapshot] == 0)
		{
			eStar1MenuRenderer.material.mainTexture = emptyStarTexture;
			eStar2MenuRenderer.material.mainTexture = emptyStarTexture;
			eStar3MenuRenderer.material.mainTexture = emptyStarTexture;
		}
		else if(starsCollectedList[currentSnapshot] == 1)
		{
			eStar1MenuRenderer.material.mainTexture = fillStarTexture;
			eStar2MenuRenderer.material.mainTexture = emptyStarTexture;
			eStar3MenuRenderer.material.mainTexture = emptyStarTexture;
		}
		else if(starsCollectedList[currentSnapshot] == 2)
		{
			eStar1MenuRenderer.material.mainTexture = fillStarTexture;
			eStar2MenuRenderer.material.mainTexture = fillStarTexture;
			eStar3MenuRenderer.material.mainTexture = emptyStarTexture;
		}
		else if(starsCollectedList[currentSnapshot] == 3)
		{
			eStar1MenuRenderer.material.mainTexture = fillStarTexture;
			eStar2MenuRenderer.material.mainTexture = fillStarTexture;
			eStar3MenuRenderer.material.mainTexture = fillStarTexture;
		}
	}
	// =================================================
	private void UpdateMenuUIPlayTime() {
	
		// Zero minutes and zero seconds together mean no recorded time, so dashes are shown.
		// Otherwise minutes always get a leading zero, and seconds get one only below ten. For
		// example, 3 minutes 7 seconds gives 03:07, and 3 minutes 45 seconds gives 03:45.
		if(playTimeMinutesList[currentSnapshot] == 0 && playTimeSecondsList[currentSnapshot] == 0)
		{
			textPlayTimeTextMesh.text = "--:--";
		}
		else if(playTimeSecondsList[currentSnapshot] >= 10)
		{
			textPlayTimeTextMesh.text = "0" + playTimeMinutesList[currentSnapshot] + ":" + playTimeSecondsList[currentSnapshot];
		}
		else
		{
			textPlayTimeTextMesh.text = "0" + playTimeMinutesList[currentSnapshot] + ":0" + playTimeSecondsList[currentSnapshot];
		}
	}
	// =================================================
	private void UpdateMenuUIPadlock() {
	
		// A stage value of 0 or -1 shows the padlock; any other value hides it.
		if(stagesUnlockedList[currentSnapshot] == 0 || stagesUnlockedList[currentSnapshot] == -1)
		{
			ePadlockRenderer.enabled = true;
		}
		else ePadlockRenderer.enabled = false;
	}
	// =================================================
	private void UpdateInGameUIFrameStats() {
	
		// Each call flips between two stat pages, using the visibility of the traveled-meters text
		// as the current page. If it is visible, the stars, play time, total score and total stars
		// appear and the four run stats hide. Otherwise the reverse happens, so two calls in a row
		// return to the starting page.
		if(textStatTraveledMeters.enabled)
		{
			eStar1InGameRenderer.enabled = true;
			eStar2InGameRenderer.enabled = true;
			eStar3InGameRenderer.enabled = true;
		
			textStatTraveledMeters.enabled = false;
			textStatBurnedBirdCount.enabled = false;
			textStatEnergyComboCount.enabled = false;
			textStatEnergyMaxHits.enabled = false;
			textStatPlayTime.enabled = true;
			textStatTotalScore.enabled = true;
			textStatTotalStars.enabled = true;
		}
		else
		{
			eStar1InGameRenderer.enabled = false;
			eStar2InGameRenderer.enabled = false;
			eStar3InGameRenderer.enabled = false;
		
			textStatTraveledMeters.enabled = true;
			textStatBurnedBirdCount.enabled = true;
			textStatEnergyComboCount.enabled = true;
			textStatEnergyMaxHits.enabled = true;
			textStatPlayTime.enabled = false;
			textStatTotalScore.enabled = false;
			textStatTotalStars.enabled = false;
		}
	}
}
