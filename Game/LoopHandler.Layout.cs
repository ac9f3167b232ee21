/*
 * Positions and scales the menu, store, credits and in-game UI objects for one of six screen
 * aspect ratios, chosen by comparing deviceScreenAR with the SCREEN_AR_ constants. A single
 * method, PlaceUIElementsBasedOnAR, does all the work. Its branches write absolute world positions
 * and local scales into Transform and Renderer fields of LoopHandler. Within a branch a few values
 * are read back: the two store content rows supply the y for their background, buy button and
 * description text, and the first back button supplies the x for the music, sound, how-to and
 * clear buttons, so those anchors are written first. devicePlatform and isAmazonVersion only
 * change the third store row and whether the start and quit buttons are moved.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour {

	/// <summary>
	/// Must run after deviceScreenAR, devicePlatform and isAmazonVersion hold their final values,
	/// and after every transform and renderer it touches is assigned. If deviceScreenAR matches
	/// none of the six constants, no branch runs and every object keeps the position it already
	/// had. Each assignment is an absolute value, so calling it again with the same inputs gives
	/// the same layout. The branches are tested in order, so if two constants were equal only the
	/// first branch would apply.
	/// </summary>
	void PlaceUIElementsBasedOnAR()
	{
		// All six branches set the same objects in the same order and only the numbers differ, so
		// a new object must be added to every branch; otherwise it stays where it was on the
		// ratios that were left out.
		if(deviceScreenAR == SCREEN_AR_3_2) // iPad
		{	
			// The two store rows sit 1.25 units apart (-4.2 to -5.45). The third row used off iOS
			// continues that step: -5.45 - 1.25 = -6.7.
			eIAPContent1Transform.position = new Vector3(-11.8f, -4.2f, -0.05f);
			eIAPContent2Transform.position = new Vector3(-11.8f, -5.45f, -0.05f);
			// The row backgrounds copy their y from the content transforms set just above, so
			// moving a row only needs the content line changed. If these reads were moved above
			// those writes, they would pick up the previous y instead.
			eIAPBg1Renderer.transform.position = new Vector3(-9, eIAPContent1Transform.position.y, 0);
			eIAPBg2Renderer.transform.position = new Vector3(-9, eIAPContent2Transform.position.y, 0);
			// Off iOS the third background gets its own row at -6.7. On iOS it is placed at row
			// one's y, on top of the first background, so it adds no extra row.
			if(devicePlatform != PLATFORM_IOS)
				eIAPBg3Renderer.transform.position = new Vector3(-9, -6.7f, 0);
			else
				eIAPBg3Renderer.transform.position = new Vector3(-9, eIAPContent1Transform.position.y, 0);
			
			// main stuff
			bgMainRenderer.transform.position = new Vector3(0, -6.0f, 0);
			// The main background is scaled the same in x and y. Across the branches this ranges
			// from 34.35 for 4:3 up to 41 for 16:9.
			bgMainRenderer.transform.localScale = new Vector3(34.5f, 34.5f, 1);
			
			// author info
			bgMainRenderer2.transform.position = new Vector3(0, -3.13f, 0 );
			// The second background is always twice as tall as it is wide: 34.5 * 2 = 69 here, and
			// the same 1:2 ratio holds in every branch, for example 41 to 82 for 16:9.
			bgMainRenderer2.transform.localScale = new Vector3(34.5f, 69, 1);
					
			// Start and quit are only moved on iOS or on the Amazon Android build; on any other
			// platform they keep their existing position. Their coordinates are identical in all
			// six branches.
			if(devicePlatform == PLATFORM_IOS || (devicePlatform == PLATFORM_ANDROID && isAmazonVersion))
			{
				buttonStartTransform.position = new Vector3(2.95f, -6.2f, -0.05f);
				buttonQuitTransform.position = new Vector3(3.45f, -5.19f, -0.05f);
			}
			
			// Play and the third back button mirror each other about x = 0 (3.25 and -3.25), as do
			// the first and second back buttons (5.5 and -5.5).
			buttonPlayTransform.position = new Vector3(3.25f, -14.3f, -0.05f);
			buttonBack1Transform.position = new Vector3(5.5f, -8.2f, -0.05f);
			buttonBack2Transform.position = new Vector3(-5.5f, -8.2f, -0.05f);
			buttonBack3Transform.position = new Vector3(-3.25f, -14.3f, -0.05f);
			// The buy buttons use a literal x equal to the second back button's x rather than
			// reading it, so changing buttonBack2 alone does not move them. Their y comes from the
			// matching content row.
			buttonBuy1Transform.position = new Vector3(-5.5f, eIAPContent1Transform.position.y, -0.05f);
			buttonBuy2Transform.position = new Vector3(-5.5f, eIAPContent2Transform.position.y, -0.05f);
			
			// Music, sound, how-to and clear form a 2 by 2 grid anchored on the first back
			// button's x, which is why that button is set first. Here music and sound sit at 5.5
			// and how-to and clear at 5.5 + 1.5 = 7.0, with rows at -4 and -5.5.
			buttonMusicTransform.position = new Vector3(buttonBack1Transform.position.x, -4, -0.05f);
			buttonSoundTransform.position = new Vector3(buttonBack1Transform.position.x, -5.5f, -0.05f);
			buttonHowToTransform.position = new Vector3(buttonBack1Transform.position.x + 1.5f, -4, -0.05f);
			buttonClearTransform.position = new Vector3(buttonBack1Transform.position.x + 1.5f, -5.5f, -0.05f);
			
			// credits
			textGameVersion.transform.position = new Vector3(6.25f, -6.6f, 0);
			// The version line and this text share an x and sit 0.3 apart vertically.
			textLANBEVIAWebsite.transform.position = new Vector3(6.25f, -6.9f, 0);
			// Credit headings and their entries share one x column in each branch. Each heading's
			// first entry sits 0.4 below it and later entries step down by 0.3; for example, the
			// code heading is at -3.4, then its entries are at -3.8 and -4.1.
			textCode.transform.position = new Vector3(10.8f, -3.4f, 0);
			textGraphics.transform.position = new Vector3(10.8f, -4.5f, 0);
			textMusics.transform.position = new Vector3(10.8f, -5.3f, 0);
			textSpecialTnx.transform.position = new Vector3(10.8f, -6.7f, 0);
			
			// code
			textCode2.transform.position = new Vector3(10.8f, -3.8f, 0);
			textCode1.transform.position = new Vector3(10.8f, -4.1f, 0);
			
			// graphics
			textGraphics1.transform.position = new Vector3(10.8f, -4.9f, 0);
			
			// musics
			textMusics2.transform.position = new Vector3(10.8f, -5.7f, 0);
			// The music entries at -5.7, -6.0 and -6.3 continue the 0.3 steps below the heading at
			// -5.3.
			textMusics3.transform.position = new Vector3(10.8f, -6, 0);
			textMusics1.transform.position = new Vector3(10.8f, -6.3f, 0);
			
			// special tnx
			textSpecialTnx5.transform.position = new Vector3(10.8f, -7.1f, 0);
			textSpecialTnx4.transform.position = new Vector3(10.8f, -7.4f, 0);
			// Vertical order does not follow the numeric suffix. From the top, the special thanks
			// entries run 5, 4, 2, 1, 3 (-7.1, -7.4, -7.7, -8.0, -8.3).
			textSpecialTnx3.transform.position = new Vector3(10.8f, -8.3f, 0);
			textSpecialTnx2.transform.position = new Vector3(10.8f, -7.7f, 0);
			textSpecialTnx1.transform.position = new Vector3(10.8f, -8.0f, 0);
			
			// store item desc
			storeText1.transform.position = new Vector3(-11f, eIAPContent1Transform.position.y, 0);
			// Descriptions sit at x -11, between the content column at -11.8 and the backgrounds
			// at -9, and take each row's y from the content transforms.
			storeText2.transform.position = new Vector3(-11f, eIAPContent2Transform.position.y, 0);
			// This uses the same platform split as the third background: its own -6.7 row off iOS,
			// and row one's y on iOS.
			if(devicePlatform != PLATFORM_IOS)
				storeText3.transform.position = new Vector3(-11f, -6.7f, 0);
			else
				storeText3.transform.position = new Vector3(-11f, eIAPContent1Transform.position.y, 0);
			
			// In Game // higher scale = higher transform
			buttonMenuTransform.position = new Vector3(-1.4f, -1.4f, -0.5f);
			// Resume and next stage share one spot on the right, menu is on the left at -1.4 and
			// retry is in the middle. All four use z -0.5, ten times the -0.05 offset used for the
			// menu buttons.
			buttonResumeTransform.position = new Vector3(1.4f, -1.4f, -0.5f);
			buttonRetryTransform.position = new Vector3(0f, -1.4f, -0.5f);
			buttonNextStageTransform.position = new Vector3(1.4f, -1.4f, -0.5f);
			
			// The pause and second resume buttons are tuned per ratio. For example, pause x is
			// 3.66 here, 3.21 for 4:3 and 4.38 for 16:9.
			buttonPauseTransform.position = new Vector3(3.66f, -2.9f, -0.5f);
			buttonResume2Transform.position = new Vector3(3.36f, -2.05f, -0.5f);

			// The in-game frame is scaled 20 by 20 for 3:2 and 4:3, 22 by 21 for both 5:3 cases
			// and 16:10, and 23 by 22 for 16:9. Its z scale stays 1.
			frameInGameTransform.localScale = new Vector3(20, 20, 1f);
		
		} else if(deviceScreenAR == SCREEN_AR_4_3) // older android
		{
			// Store rows, their backgrounds and the description column match the 3:2 branch
			// exactly. This branch differs in the background, the menu buttons, the credits and
			// the pause controls.
			eIAPContent1Transform.position = new Vector3(-11.8f, -4.2f, -0.05f);
			eIAPContent2Transform.position = new Vector3(-11.8f, -5.45f, -0.05f);
			eIAPBg1Renderer.transform.position = new Vector3(-9, eIAPContent1Transform.position.y, 0);
			eIAPBg2Renderer.transform.position = new Vector3(-9, eIAPContent2Transform.position.y, 0);
			if(devicePlatform != PLATFORM_IOS)
				eIAPBg3Renderer.transform.position = new Vector3(-9, -6.7f, 0);
			else
				eIAPBg3Renderer.transform.position = new Vector3(-9, eIAPContent1Transform.position.y, 0);
			
			// main stuff
			// background
			bgMainRenderer.transform.position = new Vector3(0, -6.36f, 0);
			// Compared with 3:2, the main background moves down 0.36 to -6.36 and shrinks slightly
			// to 34.35.
			bgMainRenderer.transform.localScale = new Vector3(34.35f, 34.35f, 1);
			
			// author info
			bgMainRenderer2.transform.position = new Vector3(0, -3.5f, 0 );
			bgMainRenderer2.transform.localScale = new Vector3(34.35f, 68.7f, 1);
					
			if(devicePlatform == PLATFORM_IOS || (devicePlatform == PLATFORM_ANDROID && isAmazonVersion))
			{
				buttonStartTransform.position = new Vector3(2.95f, -6.2f, -0.05f);
				buttonQuitTransform.position = new Vector3(3.45f, -5.19f, -0.05f);
			}
			// Play and the third back button drop to -14.6, and the first two back buttons to
			// -8.5, both 0.3 lower than in the 3:2 branch.
			buttonPlayTransform.position = new Vector3(3.25f, -14.6f, -0.05f);
			buttonBack1Transform.position = new Vector3(5.5f, -8.5f, -0.05f);
			buttonBack2Transform.position = new Vector3(-5.5f, -8.5f, -0.05f);
			buttonBack3Transform.position = new Vector3(-3.25f, -14.6f, -0.05f);
			buttonBuy1Transform.position = new Vector3(-5.5f, eIAPContent1Transform.position.y, -0.05f);
			buttonBuy2Transform.position = new Vector3(-5.5f, eIAPContent2Transform.position.y, -0.05f);
			// The music, sound, how-to and clear grid rises by 0.1 to rows -3.9 and -5.4 and keeps
			// the 1.5 column gap from the back button's x.
			buttonMusicTransform.position = new Vector3(buttonBack1Transform.position.x, -3.9f, -0.05f);
			buttonSoundTransform.position = new Vector3(buttonBack1Transform.position.x, -5.4f, -0.05f);
			buttonHowToTransform.position = new Vector3(buttonBack1Transform.position.x + 1.5f, -3.9f, -0.05f);
			buttonClearTransform.position = new Vector3(buttonBack1Transform.position.x + 1.5f, -5.4f, -0.05f);
			
			// credits
			textGameVersion.transform.position = new Vector3(6.25f, -6.5f, 0);
			// Every credit line in this branch is 0.1 higher than its 3:2 counterpart, so the 0.4
			// and 0.3 spacing under each heading is unchanged.
			textLANBEVIAWebsite.transform.position = new Vector3(6.25f, -6.8f, 0);
			textCode.transform.position = new Vector3(10.8f, -3.3f, 0);
			textGraphics.transform.position = new Vector3(10.8f, -4.4f, 0);
			textMusics.transform.position = new Vector3(10.8f, -5.2f, 0);
			textSpecialTnx.transform.position = new Vector3(10.8f, -6.6f, 0);
			
			// code
			textCode2.transform.position = new Vector3(10.8f, -3.7f, 0);
			textCode1.transform.position = new Vector3(10.8f, -4.0f, 0);
			
			// graphics
			textGraphics1.transform.position = new Vector3(10.8f, -4.8f, 0);
			
			// musics
			textMusics2.transform.position = new Vector3(10.8f, -5.6f, 0);
			textMusics3.transform.position = new Vector3(10.8f, -5.9f, 0);
			textMusics1.transform.position = new Vector3(10.8f, -6.2f, 0);
			
			// special tnx
			textSpecialTnx5.transform.position = new Vector3(10.8f, -7f, 0);
			textSpecialTnx4.transform.position = new Vector3(10.8f, -7.3f, 0);
			textSpecialTnx3.transform.position = new Vector3(10.8f, -8.2f, 0);
			textSpecialTnx2.transform.position = new Vector3(10.8f, -7.6f, 0);
			textSpecialTnx1.transform.position = new Vector3(10.8f, -7.9f, 0);
			
			// store item desc
			storeText1.transform.position = new Vector3(-11f, eIAPContent1Transform.position.y, 0);
			storeText2.transform.position = new Vector3(-11f, eIAPContent2Transform.position.y, 0);
			if(devicePlatform != PLATFORM_IOS)
				storeText3.transform.position = new Vector3(-11f, -6.7f, 0);
			else
				storeText3.transform.position = new Vector3(-11f, eIAPContent1Transform.position.y, 0);
			
			// In Game
			buttonMenuTransform.position = new Vector3(-1.4f, -1.4f, -0.5f);
			buttonResumeTransform.position = new Vector3(1.4f, -1.4f, -0.5f);
			buttonRetryTransform.position = new Vector3(0f, -1.4f, -0.5f);
			buttonNextStageTransform.position = new Vector3(1.4f, -1.4f, -0.5f);
			
			// Among the in-game controls, only pause and the second resume button differ from 3:2
			// here: pause at (3.21, -2.35) and resume at (2.95, -2.1).
			buttonPauseTransform.position = new Vector3(3.21f, -2.35f, -0.5f);
			buttonResume2Transform.position = new Vector3(2.95f, -2.1f, -0.5f);
			frameInGameTransform.localScale = new Vector3(20, 20, 1f);
		
		} else if(deviceScreenAR == SCREEN_AR_5_3) // iphone
		{
			// For this ratio the store column moves left to -12.9 and the backgrounds to -10. The
			// row y values stay at -4.2 and -5.45.
			eIAPContent1Transform.position = new Vector3(-12.9f, -4.2f, -0.05f);
			eIAPContent2Transform.position = new Vector3(-12.9f, -5.45f, -0.05f);
			eIAPBg1Renderer.transform.position = new Vector3(-10, eIAPContent1Transform.position.y, 0);
			eIAPBg2Renderer.transform.position = new Vector3(-10, eIAPContent2Transform.position.y, 0);
			if(devicePlatform != PLATFORM_IOS)
				eIAPBg3Renderer.transform.position = new Vector3(-10, -6.7f, 0);
			else
				eIAPBg3Renderer.transform.position = new Vector3(-10, eIAPContent1Transform.position.y, 0);
			
			// main stuff
			bgMainRenderer.transform.position = new Vector3(0, -5.67f, 0);
			// This background scale of 38.4 is the same as in the 16:10 branch.
			bgMainRenderer.transform.localScale = new Vector3(38.4f, 38.4f, 1);

			// author info
			bgMainRenderer2.transform.position = new Vector3(0, -2.46f, 0 );
			bgMainRenderer2.transform.localScale = new Vector3(38.4f, 76.8f, 1);
								
			if(devicePlatform == PLATFORM_IOS || (devicePlatform == PLATFORM_ANDROID && isAmazonVersion))
			{
				buttonStartTransform.position = new Vector3(2.95f, -6.2f, -0.05f);
				buttonQuitTransform.position = new Vector3(3.45f, -5.19f, -0.05f);			
			}
			
			// Play, back and buy x values widen to ±3.5 and ±6. The grid anchor follows
			// buttonBack1 to 6, which puts how-to and clear at 7.5.
			buttonPlayTransform.position = new Vector3(3.5f, -14.3f, -0.05f);
			buttonBack1Transform.position = new Vector3(6, -8.2f, -0.05f);
			buttonBack2Transform.position = new Vector3(-6, -8.2f, -0.05f);
			buttonBack3Transform.position = new Vector3(-3.5f, -14.3f, -0.05f);
			buttonBuy1Transform.position = new Vector3(-6, eIAPContent1Transform.position.y, -0.05f);
			buttonBuy2Transform.position = new Vector3(-6, eIAPContent2Transform.position.y, -0.05f);
			buttonMusicTransform.position = new Vector3(buttonBack1Transform.position.x, -4, -0.05f);
			buttonSoundTransform.position = new Vector3(buttonBack1Transform.position.x, -5.5f, -0.05f);
			buttonHowToTransform.position = new Vector3(buttonBack1Transform.position.x + 1.5f, -4, -0.05f);
			buttonClearTransform.position = new Vector3(buttonBack1Transform.position.x + 1.5f, -5.5f, -0.05f);
			
			// credits
			textGameVersion.transform.position = new Vector3(6.75f, -6.6f, 0);
			textLANBEVIAWebsite.transform.position = new Vector3(6.75f, -6.9f, 0);
			// Credits move to x 11.85; their y values match the 3:2 branch.
			textCode.transform.position = new Vector3(11.85f, -3.4f, 0);
			textGraphics.transform.position = new Vector3(11.85f, -4.5f, 0);
			textMusics.transform.position = new Vector3(11.85f, -5.3f, 0);
			textSpecialTnx.transform.position = new Vector3(11.85f, -6.7f, 0);
			
			// code
			textCode2.transform.position = new Vector3(11.85f, -3.8f, 0);
			textCode1.transform.position = new Vector3(11.85f, -4.1f, 0);
			
			// graphics
			textGraphics1.transform.position = new Vector3(11.85f, -4.9f, 0);
			
			// musics
			textMusics2.transform.position = new Vector3(11.85f, -5.7f, 0);
			textMusics3.transform.position = new Vector3(11.85f, -6, 0);
			textMusics1.transform.position = new Vector3(11.85f, -6.3f, 0);
			
			// special tnx
			textSpecialTnx5.transform.position = new Vector3(11.85f, -7.1f, 0);
			textSpecialTnx4.transform.position = new Vector3(11.85f, -7.4f, 0);
			textSpecialTnx3.transform.position = new Vector3(11.85f, -8.3f, 0);
			textSpecialTnx2.transform.position = new Vector3(11.85f, -7.7f, 0);
			textSpecialTnx1.transform.position = new Vector3(11.85f, -8.0f, 0);
			
			// store item desc
			storeText1.transform.position = new Vector3(-12.1f, eIAPContent1Transform.position.y, 0);
			// Descriptions at -12.1 sit 0.8 to the right of the content column at -12.9, the same
			// gap as in the 3:2 branch.
			storeText2.transform.position = new Vector3(-12.1f, eIAPContent2Transform.position.y, 0);
			if(devicePlatform != PLATFORM_IOS)
				storeText3.transform.position = new Vector3(-12.1f, -6.7f, 0);
			else
				storeText3.transform.position = new Vector3(-12.1f, eIAPContent1Transform.position.y, 0);
			
			// In Game
			buttonMenuTransform.position = new Vector3(-1.4f, -1.55f, -0.5f);
			// The in-game button row drops to y -1.55 for both 5:3 layouts and 16:10.
			buttonResumeTransform.position = new Vector3(1.4f, -1.55f, -0.5f);
			buttonRetryTransform.position = new Vector3(0f, -1.55f, -0.5f);
			buttonNextStageTransform.position = new Vector3(1.4f, -1.55f, -0.5f);
			
			buttonPauseTransform.position = new Vector3(4.1f, -2.9f, -0.5f);
			buttonResume2Transform.position = new Vector3(3.78f, -2.05f, -0.5f);
			frameInGameTransform.localScale = new Vector3(22, 21, 1f);
		
		} else if(deviceScreenAR == SCREEN_AR_5_3_B) // iphone 4s
		{
			// This branch largely repeats the 5:3 branch. The differences are the main
			// background's position and scale, the second background's scale, credit x 11.95,
			// description x -12.2 and pause x 4.16.
			eIAPContent1Transform.position = new Vector3(-12.9f, -4.2f, -0.05f);
			eIAPContent2Transform.position = new Vector3(-12.9f, -5.45f, -0.05f);
			eIAPBg1Renderer.transform.position = new Vector3(-10, eIAPContent1Transform.position.y, 0);
			eIAPBg2Renderer.transform.position = new Vector3(-10, eIAPContent2Transform.position.y, 0);
			if(devicePlatform != PLATFORM_IOS)
				eIAPBg3Renderer.transform.position = new Vector3(-10, -6.7f, 0);
			else
				eIAPBg3Renderer.transform.position = new Vector3(-10, eIAPContent1Transform.position.y, 0);
			
			// main stuff
			bgMainRenderer.transform.position = new Vector3(0, -5.61f, 0);
			// Here the main background is scaled 39.3 while the second background uses 39.18. In
			// every other branch the two widths are equal.
			bgMainRenderer.transform.localScale = new Vector3(39.3f, 39.3f, 1);

			// author info
			bgMainRenderer2.transform.position = new Vector3(0, -2.46f, 0 );
			bgMainRenderer2.transform.localScale = new Vector3(39.18f, 78.36f, 1);
								
			if(devicePlatform == PLATFORM_IOS || (devicePlatform == PLATFORM_ANDROID && isAmazonVersion))
			{
				buttonStartTransform.position = new Vector3(2.95f, -6.2f, -0.05f);
				buttonQuitTransform.position = new Vector3(3.45f, -5.19f, -0.05f);			
			}
			
			buttonPlayTransform.position = new Vector3(3.5f, -14.3f, -0.05f);
			buttonBack1Transform.position = new Vector3(6, -8.2f, -0.05f);
			buttonBack2Transform.position = new Vector3(-6, -8.2f, -0.05f);
			buttonBack3Transform.position = new Vector3(-3.5f, -14.3f, -0.05f);
			buttonBuy1Transform.position = new Vector3(-6, eIAPContent1Transform.position.y, -0.05f);
			buttonBuy2Transform.position = new Vector3(-6, eIAPContent2Transform.position.y, -0.05f);
			buttonMusicTransform.position = new Vector3(buttonBack1Transform.position.x, -4, -0.05f);
			buttonSoundTransform.position = new Vector3(buttonBack1Transform.position.x, -5.5f, -0.05f);
			buttonHowToTransform.position = new Vector3(buttonBack1Transform.position.x + 1.5f, -4, -0.05f);
			buttonClearTransform.position = new Vector3(buttonBack1Transform.position.x + 1.5f, -5.5f, -0.05f);
			
			// credits
			textGameVersion.transform.position = new Vector3(6.75f, -6.6f, 0);
			textLANBEVIAWebsite.transform.position = new Vector3(6.75f, -6.9f, 0);
			textCode.transform.position = new Vector3(11.95f, -3.4f, 0);
			textGraphics.transform.position = new Vector3(11.95f, -4.5f, 0);
			textMusics.transform.position = new Vector3(11.95f, -5.3f, 0);
			textSpecialTnx.transform.position = new Vector3(11.95f, -6.7f, 0);
			
			// code
			textCode2.transform.position = new Vector3(11.95f, -3.8f, 0);
			textCode1.transform.position = new Vector3(11.95f, -4.1f, 0);
			
			// graphics
			textGraphics1.transform.position = new Vector3(11.95f, -4.9f, 0);
			
			// musics
			textMusics2.transform.position = new Vector3(11.95f, -5.7f, 0);
			textMusics3.transform.position = new Vector3(11.95f, -6, 0);
			textMusics1.transform.position = new Vector3(11.95f, -6.3f, 0);
			
			// special tnx
			textSpecialTnx5.transform.position = new Vector3(11.95f, -7.1f, 0);
			textSpecialTnx4.transform.position = new Vector3(11.95f, -7.4f, 0);
			textSpecialTnx3.transform.position = new Vector3(11.95f, -8.3f, 0);
			textSpecialTnx2.transform.position = new Vector3(11.95f, -7.7f, 0);
			textSpecialTnx1.transform.position = new Vector3(11.95f, -8.0f, 0);
			
			// store item desc
			storeText1.transform.position = new Vector3(-12.2f, eIAPContent1Transform.position.y, 0);
			// Descriptions at -12.2 sit 0.7 to the right of the content column at -12.9. The other
			// five branches use a 0.8 gap.
			storeText2.transform.position = new Vector3(-12.2f, eIAPContent2Transform.position.y, 0);
			if(devicePlatform != PLATFORM_IOS)
				storeText3.transform.position = new Vector3(-12.2f, -6.7f, 0);
			else
				storeText3.transform.position = new Vector3(-12.2f, eIAPContent1Transform.position.y, 0);
			
			// In Game
			buttonMenuTransform.position = new Vector3(-1.4f, -1.55f, -0.5f);
			buttonResumeTransform.position = new Vector3(1.4f, -1.55f, -0.5f);
			buttonRetryTransform.position = new Vector3(0f, -1.55f, -0.5f);
			buttonNextStageTransform.position = new Vector3(1.4f, -1.55f, -0.5f);

			buttonPauseTransform.position = new Vector3(4.16f, -2.9f, -0.5f);
			buttonResume2Transform.position = new Vector3(3.78f, -2.05f, -0.5f);
			frameInGameTransform.localScale = new Vector3(22, 21, 1f);
		
		} else if(deviceScreenAR == SCREEN_AR_16_9) // android phone
		{
			// This is the widest store column of the six: content at -13.5 and backgrounds at
			// -10.5.
			eIAPContent1Transform.position = new Vector3(-13.5f, -4.2f, -0.05f);
			eIAPContent2Transform.position = new Vector3(-13.5f, -5.45f, -0.05f);
			eIAPBg1Renderer.transform.position = new Vector3(-10.5f, eIAPContent1Transform.position.y, 0);
			eIAPBg2Renderer.transform.position = new Vector3(-10.5f, eIAPContent2Transform.position.y, 0);
			if(devicePlatform != PLATFORM_IOS)
				eIAPBg3Renderer.transform.position = new Vector3(-10.5f, -6.7f, 0);
			else
				eIAPBg3Renderer.transform.position = new Vector3(-10.5f, eIAPContent1Transform.position.y, 0);
			
			// main stuff	
			bgMainRenderer.transform.position = new Vector3(0, -5.46f, 0);
			// This is the largest background scale of all branches (41), and its y of -5.46 is the
			// highest main background position of the six.
			bgMainRenderer.transform.localScale = new Vector3(41, 41, 1);

			// author info
			bgMainRenderer2.transform.position = new Vector3(0, -2.04f, 0 );
			// The second background is placed at -2.04, the highest of the branches, and keeps the
			// 1:2 width-to-height scale.
			bgMainRenderer2.transform.localScale = new Vector3(41, 82, 1);
						
			if(devicePlatform == PLATFORM_IOS || (devicePlatform == PLATFORM_ANDROID && isAmazonVersion))
			{
				buttonStartTransform.position = new Vector3(2.95f, -6.2f, -0.05f);
				buttonQuitTransform.position = new Vector3(3.45f, -5.19f, -0.05f);			
			}
			
			// Play and the third back button sit at ±3.75, and the first two back buttons and the
			// buy buttons at ±6.1, so the grid columns land at 6.1 and 6.1 + 1.5 = 7.6.
			buttonPlayTransform.position = new Vector3(3.75f, -14.3f, -0.05f);
			buttonBack1Transform.position = new Vector3(6.1f, -8.2f, -0.05f);
			buttonBack2Transform.position = new Vector3(-6.1f, -8.2f, -0.05f);
			buttonBack3Transform.position = new Vector3(-3.75f, -14.3f, -0.05f);
			buttonBuy1Transform.position = new Vector3(-6.1f, eIAPContent1Transform.position.y, -0.05f);
			buttonBuy2Transform.position = new Vector3(-6.1f, eIAPContent2Transform.position.y, -0.05f);
			buttonMusicTransform.position = new Vector3(buttonBack1Transform.position.x, -4, -0.05f);
			buttonSoundTransform.position = new Vector3(buttonBack1Transform.position.x, -5.5f, -0.05f);
			buttonHowToTransform.position = new Vector3(buttonBack1Transform.position.x + 1.5f, -4, -0.05f);
			buttonClearTransform.position = new Vector3(buttonBack1Transform.position.x + 1.5f, -5.5f, -0.05f);
			
			// credits
			textGameVersion.transform.position = new Vector3(6.85f, -6.6f, 0);
			textLANBEVIAWebsite.transform.position = new Vector3(6.85f, -6.9f, 0);
			// Credits use x 12.5, the farthest right of any branch, with the same y values as 3:2.
			textCode.transform.position = new Vector3(12.5f, -3.4f, 0);
			textGraphics.transform.position = new Vector3(12.5f, -4.5f, 0);
			textMusics.transform.position = new Vector3(12.5f, -5.3f, 0);
			textSpecialTnx.transform.position = new Vector3(12.5f, -6.7f, 0);
			
			// code
			textCode2.transform.position = new Vector3(12.5f, -3.8f, 0);
			textCode1.transform.position = new Vector3(12.5f, -4.1f, 0);
			
			// graphics
			textGraphics1.transform.position = new Vector3(12.5f, -4.9f, 0);
			
			// musics
			textMusics2.transform.position = new Vector3(12.5f, -5.7f, 0);
			textMusics3.transform.position = new Vector3(12.5f, -6, 0);
			textMusics1.transform.position = new Vector3(12.5f, -6.3f, 0);
			
			// special tnx
			textSpecialTnx5.transform.position = new Vector3(12.5f, -7.1f, 0);
			textSpecialTnx4.transform.position = new Vector3(12.5f, -7.4f, 0);
			textSpecialTnx3.transform.position = new Vector3(12.5f, -8.3f, 0);
			textSpecialTnx2.transform.position = new Vector3(12.5f, -7.7f, 0);
			textSpecialTnx1.transform.position = new Vector3(12.5f, -8.0f, 0);
			
			// store item desc
			storeText1.transform.position = new Vector3(-12.7f, eIAPContent1Transform.position.y, 0);
			storeText2.transform.position = new Vector3(-12.7f, eIAPContent2Transform.position.y, 0);
			if(devicePlatform != PLATFORM_IOS)
				storeText3.transform.position = new Vector3(-12.7f, -6.7f, 0);
			else
				storeText3.transform.position = new Vector3(-12.7f, eIAPContent1Transform.position.y, 0);
			
			// In Game
			buttonMenuTransform.position = new Vector3(-1.4f, -1.65f, -0.5f);
			// The in-game button row is lowest here, at y -1.65.
			buttonResumeTransform.position = new Vector3(1.4f, -1.65f, -0.5f);
			buttonRetryTransform.position = new Vector3(0f, -1.65f, -0.5f);
			buttonNextStageTransform.position = new Vector3(1.4f, -1.65f, -0.5f);

			buttonPauseTransform.position = new Vector3(4.38f, -2.9f, -0.5f);
			buttonResume2Transform.position = new Vector3(4.05f, -2.05f, -0.5f);
			frameInGameTransform.localScale = new Vector3(23, 22, 1f);
		
		} else if(deviceScreenAR == SCREEN_AR_16_10) // iphone 5
		{
			// Content sits at -12.5 and backgrounds at -9.5. The rest of this branch matches 5:3
			// except credit x 11.7, description x -11.7 and pause x 3.9.
			eIAPContent1Transform.position = new Vector3(-12.5f, -4.2f, -0.05f);
			eIAPContent2Transform.position = new Vector3(-12.5f, -5.45f, -0.05f);
			eIAPBg1Renderer.transform.position = new Vector3(-9.5f, eIAPContent1Transform.position.y, 0);
			eIAPBg2Renderer.transform.position = new Vector3(-9.5f, eIAPContent2Transform.position.y, 0);
			if(devicePlatform != PLATFORM_IOS)
				eIAPBg3Renderer.transform.position = new Vector3(-9.5f, -6.7f, 0);
			else
				eIAPBg3Renderer.transform.position = new Vector3(-9.5f, eIAPContent1Transform.position.y, 0);
			
			// main stuff
			bgMainRenderer.transform.position = new Vector3(0, -5.67f, 0);
			bgMainRenderer.transform.localScale = new Vector3(38.4f, 38.4f, 1);

			// author info
			bgMainRenderer2.transform.position = new Vector3(0, -2.46f, 0 );
			bgMainRenderer2.transform.localScale = new Vector3(38.4f, 76.8f, 1);
								
			if(devicePlatform == PLATFORM_IOS || (devicePlatform == PLATFORM_ANDROID && isAmazonVersion))
			{
				buttonStartTransform.position = new Vector3(2.95f, -6.2f, -0.05f);
				buttonQuitTransform.position = new Vector3(3.45f, -5.19f, -0.05f);			
			}
			
			buttonPlayTransform.position = new Vector3(3.5f, -14.3f, -0.05f);
			buttonBack1Transform.position = new Vector3(6, -8.2f, -0.05f);
			buttonBack2Transform.position = new Vector3(-6, -8.2f, -0.05f);
			buttonBack3Transform.position = new Vector3(-3.5f, -14.3f, -0.05f);
			buttonBuy1Transform.position = new Vector3(-6, eIAPContent1Transform.position.y, -0.05f);
			buttonBuy2Transform.position = new Vector3(-6, eIAPContent2Transform.position.y, -0.05f);
			buttonMusicTransform.position = new Vector3(buttonBack1Transform.position.x, -4, -0.05f);
			buttonSoundTransform.position = new Vector3(buttonBack1Transform.position.x, -5.5f, -0.05f);
			buttonHowToTransform.position = new Vector3(buttonBack1Transform.position.x + 1.5f, -4, -0.05f);
			buttonClearTransform.position = new Vector3(buttonBack1Transform.position.x + 1.5f, -5.5f, -0.05f);
			
			// credits
			textGameVersion.transform.position = new Vector3(6.75f, -6.6f, 0);
			textLANBEVIAWebsite.transform.position = new Vector3(6.75f, -6.9f, 0);
			// Credits use x 11.7 here, against 11.85 in the 5:3 branch, with unchanged y values.
			textCode.transform.position = new Vector3(11.7f, -3.4f, 0);
			textGraphics.transform.position = new Vector3(11.7f, -4.5f, 0);
			textMusics.transform.position = new Vector3(11.7f, -5.3f, 0);
			textSpecialTnx.transform.position = new Vector3(11.7f, -6.7f, 0);
			
			// code
			textCode2.transform.position = new Vector3(11.7f, -3.8f, 0);
			textCode1.transform.position = new Vector3(11.7f, -4.1f, 0);
			
			// graphics
			textGraphics1.transform.position = new Vector3(11.7f, -4.9f, 0);
			
			// musics
			textMusics2.transform.position = new Vector3(11.7f, -5.7f, 0);
			textMusics3.transform.position = new Vector3(11.7f, -6, 0);
			textMusics1.transform.position = new Vector3(11.7f, -6.3f, 0);
			
			// special tnx
			textSpecialTnx5.transform.position = new Vector3(11.7f, -7.1f, 0);
			textSpecialTnx4.transform.position = new Vector3(11.7f, -7.4f, 0);
			textSpecialTnx3.transform.position = new Vector3(11.7f, -8.3f, 0);
			textSpecialTnx2.transform.position = new Vector3(11.7f, -7.7f, 0);
			textSpecialTnx1.transform.position = new Vector3(11.7f, -8.0f, 0);
			
			// store item desc
			storeText1.transform.position = new Vector3(-11.7f, eIAPContent1Transform.position.y, 0);
			storeText2.transform.position = new Vector3(-11.7f, eIAPContent2Transform.position.y, 0);
			if(devicePlatform != PLATFORM_IOS)
				storeText3.transform.position = new Vector3(-11.7f, -6.7f, 0);
			else
				storeText3.transform.position = new Vector3(-11.7f, eIAPContent1Transform.position.y, 0);
			
			// In Game
			buttonMenuTransform.position = new Vector3(-1.4f, -1.55f, -0.5f);
			buttonResumeTransform.position = new Vector3(1.4f, -1.55f, -0.5f);
			buttonRetryTransform.position = new Vector3(0f, -1.55f, -0.5f);
			buttonNextStageTransform.position = new Vector3(1.4f, -1.55f, -0.5f);

			// Pause is at 3.9, while the second resume button stays at 3.78 as in both 5:3
			// branches.
			buttonPauseTransform.position = new Vector3(3.9f, -2.9f, -0.5f);
			buttonResume2Transform.position = new Vector3(3.78f, -2.05f, -0.5f);
			// The frame scale matches both 5:3 branches.
			frameInGameTransform.localScale = new Vector3(22, 21, 1f);
		}
	}
}
