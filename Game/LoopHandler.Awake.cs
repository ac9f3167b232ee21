/*
 * Sets up the scene when the component wakes, before any gameplay runs. It first shows the menu
 * visuals and hides the in-game ones, then caches each button's transform, collider and handler
 * script from its renderer, so later code can use those fields directly. Next it detects the
 * platform and, for mobile platforms only, sets sleep and rotation behaviour and starts the
 * social, purchase and ad services. It then snaps the landscape aspect ratio to a known value,
 * places the UI for that ratio, and records the resulting button positions. Finally it loads
 * preferences, activates the menu UI and unloads unused assets.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
	public virtual void Awake () 
	{		
		// The starting state is the menu: the logo, in-game stars, energy bar, cup, in-game
		// buttons and in-game frame are hidden, and the title, menu stars, store, options, credits
		// and menu buttons are shown.
		eLogoRenderer.enabled = false;
		
		eTitleRenderer.enabled = true;
		eCometRenderer.enabled = true;
		eSnapshotRenderer.enabled = true;
		ePadlockRenderer.enabled = false;
		eStar1MenuRenderer.enabled = true;
		eStar2MenuRenderer.enabled = true;
		eStar3MenuRenderer.enabled = true;
		eChronoRenderer.enabled = true;
		eStar1InGameRenderer.enabled = false;
		eStar2InGameRenderer.enabled = false;
		eStar3InGameRenderer.enabled = false;		
		
		eIAPContent1Renderer.enabled = true;
		eIAPContent2Renderer.enabled = true;
		
		eIAPBg1Renderer.enabled = true;
		eIAPBg2Renderer.enabled = true;
		eIAPBg3Renderer.enabled = true;
				
		eEnergyBarOutRenderer.enabled = false;
		eEnergyBarInRenderer.enabled = false;
		
		eCupRenderer.enabled = false;
		
		bgMainRenderer.enabled = true;
		bgMainRenderer2.enabled = true;
		bgBlackRenderer.enabled = true;
		bgBlackTrickRenderer.enabled = true;
		
		buttonStartRenderer.enabled = true;
		buttonStoreRenderer.enabled = true;
		buttonMoreGamesRenderer.enabled = true;
		buttonOptionsRenderer.enabled = true;
		
		buttonSocialGamingRenderer.enabled = true;
		buttonSocialTwitterRenderer.enabled = true;
		buttonSocialFacebookRenderer.enabled = true;
		
		buttonQuitRenderer.enabled = true;
		buttonMusicRenderer.enabled = true;
		buttonSoundRenderer.enabled = true;
		buttonHowToRenderer.enabled = true;
		buttonClearRenderer.enabled = true;
		buttonPlayRenderer.enabled = true;
		buttonBack1Renderer.enabled = true;
		buttonBack2Renderer.enabled = true;
		buttonBack3Renderer.enabled = true;
		buttonBuy1Renderer.enabled = true;
		buttonBuy2Renderer.enabled = true;
		buttonArrowLeftRenderer.enabled = true;
		buttonArrowRightRenderer.enabled = true;
		// Text meshes have no renderer field of their own here, so their visibility is toggled
		// through the renderer component on the same game object.
		textWorldNameTextMesh.renderer.enabled = true;
		textStageNumberTextMesh.renderer.enabled = true;
		textPlayTimeTextMesh.renderer.enabled = true;
		
		textCode.renderer.enabled = true;
		textGraphics.renderer.enabled = true;
		textMusics.renderer.enabled = true;
		textSpecialTnx.renderer.enabled = true;
		textCode2.renderer.enabled = true;
		textCode1.renderer.enabled = true;
		textGraphics1.renderer.enabled = true;
		textMusics2.renderer.enabled = true;
		textMusics3.renderer.enabled = true;
		textMusics1.renderer.enabled = true;
		textSpecialTnx5.renderer.enabled = true;
		textSpecialTnx4.renderer.enabled = true;
		textSpecialTnx3.renderer.enabled = true;
		textSpecialTnx2.renderer.enabled = true;
		textSpecialTnx1.renderer.enabled = true;
		textGameVersion.renderer.enabled = true;
		textLANBEVIAWebsite.renderer.enabled = true;
		storeText1.renderer.enabled = true;
		storeText2.renderer.enabled = true;
		storeText3.renderer.enabled = true;

		// These buttons and the frame below belong to the in-game screens and stay hidden until
		// gameplay code turns them on.
		buttonMenuRenderer.enabled = false;
		buttonResumeRenderer.enabled = false;
		buttonResume2Renderer.enabled = false;
		buttonRetryRenderer.enabled = false;
		buttonNextStageRenderer.enabled = false;
		buttonPauseRenderer.enabled = false;
		
		frameInGameRenderer.enabled = false;
		
		// Each cached transform is the transform of the game object that holds the matching
		// renderer. This works even for renderers disabled above, because disabling a renderer
		// does not detach its components.
		eIAPContent1Transform = eIAPContent1Renderer.transform;
		eIAPContent2Transform = eIAPContent2Renderer.transform;
		eStar1InGameTransform = eStar1InGameRenderer.transform;
		eStar2InGameTransform = eStar2InGameRenderer.transform;
		eStar3InGameTransform = eStar3InGameRenderer.transform;
				
		buttonStartTransform = buttonStartRenderer.transform;
		buttonStoreTransform = buttonStoreRenderer.transform;
		buttonMoreGamesTransform = buttonMoreGamesRenderer.transform;
		buttonOptionsTransform = buttonOptionsRenderer.transform;
		
		buttonSocialGamingTransform = buttonSocialGamingRenderer.transform;
		buttonSocialTwitterTransform = buttonSocialTwitterRenderer.transform;
		buttonSocialFacebookTransform = buttonSocialFacebookRenderer.transform;
		
		buttonQuitTransform = buttonQuitRenderer.transform;
		buttonMusicTransform = buttonMusicRenderer.transform;
		buttonSoundTransform = buttonSoundRenderer.transform;
		buttonHowToTransform = buttonHowToRenderer.transform;
		buttonClearTransform = buttonClearRenderer.transform;
		
		buttonPlayTransform = buttonPlayRenderer.transform;
		
		buttonBack1Transform = buttonBack1Renderer.transform;
		buttonBack2Transform = buttonBack2Renderer.transform;
		buttonBack3Transform = buttonBack3Renderer.transform;
		
		buttonBuy1Transform = buttonBuy1Renderer.transform;
		buttonBuy2Transform = buttonBuy2Renderer.transform;
		
		buttonArrowLeftTransform = buttonArrowLeftRenderer.transform;
		buttonArrowRightTransform = buttonArrowRightRenderer.transform;
		
		buttonMenuTransform = buttonMenuRenderer.transform;
		buttonResumeTransform = buttonResumeRenderer.transform;
		buttonResume2Transform = buttonResume2Renderer.transform;
		buttonRetryTransform = buttonRetryRenderer.transform;
		buttonNextStageTransform = buttonNextStageRenderer.transform;
		buttonPauseTransform = buttonPauseRenderer.transform;
		
		frameInGameTransform = frameInGameRenderer.transform;
		
		// Each collider is taken from the renderer's own game object. A button whose object has no
		// collider gets a null field here.
		buttonStartCollider = buttonStartRenderer.collider;
		buttonStoreCollider = buttonStoreRenderer.collider;
		buttonMoreGamesCollider = buttonMoreGamesRenderer.collider;
		buttonOptionsCollider = buttonOptionsRenderer.collider;
		
		buttonSocialGamingCollider = buttonSocialGamingRenderer.collider;
		buttonSocialTwitterCollider = buttonSocialTwitterRenderer.collider;
		buttonSocialFacebookCollider = buttonSocialFacebookRenderer.collider;
		
		buttonQuitCollider = buttonQuitRenderer.collider;
		buttonMusicCollider = buttonMusicRenderer.collider;
		buttonSoundCollider = buttonSoundRenderer.collider;
		buttonHowToCollider = buttonHowToRenderer.collider;
		buttonClearCollider = buttonClearRenderer.collider;
		
		buttonPlayCollider = buttonPlayRenderer.collider;
		
		buttonBack1Collider = buttonBack1Renderer.collider;
		buttonBack2Collider = buttonBack2Renderer.collider;
		buttonBack3Collider = buttonBack3Renderer.collider;
		
		buttonBuy1Collider = buttonBuy1Renderer.collider;
		buttonBuy2Collider = buttonBuy2Renderer.collider;
		
		buttonArrowLeftCollider = buttonArrowLeftRenderer.collider;
		buttonArrowRightCollider = buttonArrowRightRenderer.collider;
		
		buttonMenuCollider = buttonMenuRenderer.collider;
		buttonResumeCollider = buttonResumeRenderer.collider;
		buttonResume2Collider = buttonResume2Renderer.collider;
		buttonRetryCollider = buttonRetryRenderer.collider;
		buttonNextStageCollider = buttonNextStageRenderer.collider;
		buttonPauseCollider = buttonPauseRenderer.collider;
		
		frameInGameCollider = frameInGameRenderer.collider;

		// The typeof and as form returns null instead of throwing when the object has no
		// ButtonStandardHandler, so a missing handler shows up later as a null script field.
		buttonStartScript = buttonStartTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonStoreScript = buttonStoreTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonMoreGamesScript = buttonMoreGamesTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonOptionsScript = buttonOptionsTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		
		buttonSocialGamingScript = buttonSocialGamingTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonSocialTwitterScript = buttonSocialTwitterTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonSocialFacebookScript = buttonSocialFacebookTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		
		buttonQuitScript = buttonQuitTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonMusicScript = buttonMusicTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonSoundScript = buttonSoundTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonHowToScript = buttonHowToTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonClearScript = buttonClearTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		
		buttonPlayScript = buttonPlayTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		
		buttonBack1Script = buttonBack1Transform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonBack2Script = buttonBack2Transform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonBack3Script = buttonBack3Transform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		
		buttonBuy1Script = buttonBuy1Transform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonBuy2Script = buttonBuy2Transform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		
		buttonMenuScript = buttonMenuTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonResumeScript = buttonResumeTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonResume2Script = buttonResume2Transform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonRetryScript = buttonRetryTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonNextStageScript = buttonNextStageTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		buttonPauseScript = buttonPauseTransform.GetComponent( typeof(ButtonStandardHandler) ) as ButtonStandardHandler;
		
		// The stage number text and the two arrows use their own handler types rather than
		// ButtonStandardHandler. The arrows are looked up through the renderer, which reaches the
		// same game object as the cached transform.
		textStageNumberScript = textStageNumberTextMesh.GetComponent( typeof(TextStageNumberHandler) ) as TextStageNumberHandler;
		
		buttonArrowLeftScript = buttonArrowLeftRenderer.GetComponent( typeof(ButtonArrowHandler) ) as ButtonArrowHandler;
		buttonArrowRightScript = buttonArrowRightRenderer.GetComponent( typeof(ButtonArrowHandler) ) as ButtonArrowHandler;
				
		// Desktop players, the web player and the editor all count as desktop. On any other
		// platform that is neither web player nor editor, devicePlatform keeps whatever value it
		// already had.
		switch( Application.platform )
		{
			case RuntimePlatform.IPhonePlayer :
				devicePlatform = LoopHandler.PLATFORM_IOS;
				break;
			case RuntimePlatform.Android :
				devicePlatform = LoopHandler.PLATFORM_ANDROID;
				break;
			case RuntimePlatform.OSXPlayer :
			case RuntimePlatform.WindowsPlayer :
				devicePlatform = LoopHandler.PLATFORM_DESKTOP;
				break;
			default :
				if(Application.isWebPlayer || Application.isEditor)
					devicePlatform = LoopHandler.PLATFORM_DESKTOP;
				break;
		}
						
		// On both mobile platforms the screen follows the system sleep setting, and autorotation
		// is allowed only toward landscape left, so the game stays in one landscape orientation.
		if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			iPhoneKeyboard.autorotateToPortrait = false;
			iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
			iPhoneKeyboard.autorotateToLandscapeLeft = true;
			iPhoneKeyboard.autorotateToLandscapeRight = false;
		}
				
		// Each mobile platform starts a session with its own social gaming service. Desktop starts
		// none.
		if(devicePlatform == PLATFORM_ANDROID)
			SocialGaming.InitGameSession(SocialGaming.OPEN_FEINT);
		else if(devicePlatform == PLATFORM_IOS)
			SocialGaming.InitGameSession(SocialGaming.GAME_CENTER);
			
		// Social network sharing is set up for both social networks, and only on mobile.
		if(devicePlatform == PLATFORM_ANDROID || devicePlatform == PLATFORM_IOS)
		{
			SocialNetworks.InitSocialNetwork(SocialNetworks.TWITTER);
			SocialNetworks.InitSocialNetwork(SocialNetworks.FACEBOOK);
		}
						
		// In-app billing is set up only on Android builds where isAmazonVersion is false. The six
		// handlers receive support, verification, success, cancel, refund and restore callbacks
		// from the billing manager.
		if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion)
		{
			//Init
			IABAndroid.init( "YOUR_GOOGLE_PLAY_PUBLIC_KEY" );
							
			//Events
			IABAndroidManager.billingSupportedEvent += BillingSupportedEvent;
			IABAndroidManager.purchaseSignatureVerifiedEvent += PurchaseSignatureVerifiedEvent;
			IABAndroidManager.purchaseSucceededEvent += PurchaseSucceededEvent;
			IABAndroidManager.purchaseCancelledEvent += PurchaseCancelledEvent;
			IABAndroidManager.purchaseRefundedEvent += PurchaseRefundedEvent;
			IABAndroidManager.transactionsRestoredEvent += TransactionsRestoredEvent;			
		}
				
		// The alert button handler is registered on every Android build, including when
		// isAmazonVersion is true, unlike the billing and ad setup around it.
		if(devicePlatform == PLATFORM_ANDROID)
			EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClickedEvent;
				
		// Ads use the same condition as billing: Android with isAmazonVersion false.
		// ReceivedAdEvent runs each time an ad arrives.
		if(devicePlatform == PLATFORM_ANDROID && !isAmazonVersion)
		{
			AdMobAndroid.init( "YOUR_ADMOB_PUBLISHER_ID" );
			AdMobAndroidManager.receivedAdEvent += ReceivedAdEvent;
		}
		
		// Asks the engine to run at 60 frames per second.
		Application.targetFrameRate = 60; 
		
		// The longer side is always treated as the width, so the ratio does not depend on how the
		// device is held. For example, a portrait 640 by 960 screen becomes 960 by 640, giving 1.5
		// instead of about 0.667.
		if(Screen.width >= Screen.height)
		{
			xWidth = Screen.width;
			yHeight = Screen.height;
		}
		else
		{
			xWidth = Screen.height;
			yHeight = Screen.width;
		}
		
		// Takes the raw landscape ratio, which the chain below then replaces with one of the known
		// constants.
		deviceScreenAR = xWidth / yHeight;
		
		// The checks run in order, and a ratio within 0.01 either side of a constant snaps to it;
		// the first band that matches wins. A ratio in the SCREEN_AR_9_5 band is stored as
		// SCREEN_AR_16_9, and any ratio outside every band falls back to SCREEN_AR_3_2. As a
		// result, deviceScreenAR always ends up equal to one of the named constants.
		if(deviceScreenAR >= SCREEN_AR_3_2 - 0.01f && deviceScreenAR <= SCREEN_AR_3_2 + 0.01f)
			deviceScreenAR = SCREEN_AR_3_2;
		else if(deviceScreenAR >= SCREEN_AR_4_3 - 0.01f && deviceScreenAR <= SCREEN_AR_4_3 + 0.01f)
			deviceScreenAR = SCREEN_AR_4_3;
		else if(deviceScreenAR >= SCREEN_AR_5_3 - 0.01f && deviceScreenAR <= SCREEN_AR_5_3 + 0.01f)
			deviceScreenAR = SCREEN_AR_5_3;
		else if(deviceScreenAR >= SCREEN_AR_5_3_B - 0.01f && deviceScreenAR <= SCREEN_AR_5_3_B + 0.01f)
			deviceScreenAR = SCREEN_AR_5_3_B;
		else if(deviceScreenAR >= SCREEN_AR_16_9 - 0.01f && deviceScreenAR <= SCREEN_AR_16_9 + 0.01f)
			deviceScreenAR = SCREEN_AR_16_9;
		else if(deviceScreenAR >= SCREEN_AR_16_10 - 0.01f && deviceScreenAR <= SCREEN_AR_16_10 + 0.01f)
			deviceScreenAR = SCREEN_AR_16_10;
		else if(deviceScreenAR >= SCREEN_AR_9_5 - 0.01f && deviceScreenAR <= SCREEN_AR_9_5 + 0.01f)
			deviceScreenAR = SCREEN_AR_16_9;
		else
			deviceScreenAR = SCREEN_AR_3_2;
		
		// Placement must come after the ratio has been snapped, because it lays out the UI for the
		// chosen constant.
		PlaceUIElementsBasedOnAR();
					
		// These positions are read after placement, so they record where each button sits for this
		// ratio, not where it sat in the scene file.
		buttonMenuDefaultPos = buttonMenuTransform.position;
		buttonResumeDefaultPos = buttonResumeTransform.position;
		buttonRetryDefaultPos = buttonRetryTransform.position;
		buttonNextStageDefaultPos = buttonNextStageTransform.position;
		
		// Creates one empty texture slot per stage, sized by StageHandler.STAGES_COUNT. Each slot
		// stays null until something fills it.
		stageSnapTexList = new Texture2D[StageHandler.STAGES_COUNT];
		
		// Preferences are loaded before the UI is activated, so the menu can reflect the saved
		// state when it first appears.
		InitPlayerPrefs();
		
		// Turns on the menu UI once every renderer, collider and script field above has been
		// filled.
		ActivateUI( true, false );
		
		// Runs only when the platform was detected as iOS.
		if(devicePlatform == PLATFORM_IOS)
			AntiPiracyCheck();
					
		object[] unusedBytes = new object[2048];
		
		for( int iFor = 0 ; iFor < unusedBytes.Length ; iFor ++ )
			unusedBytes[iFor] = new byte[1024];
		
		unusedBytes = null;
		
		// Runs last, after all the references above have been cached, so it only acts on assets no
		// longer held by this setup.
		UnloadUnusedGameAssets();

	}
}
