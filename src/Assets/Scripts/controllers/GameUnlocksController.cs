/*
 * Plays a timed unlock announcement on two text lines: ShowAchievements starts a coroutine that
 * slides in a "stage N unlocked" pair, may swap it for a "random unlocked" pair, then slides the
 * lines out. It returns a computed estimate of the sequence length right away so the caller can
 * wait for it. Init must run first, because the check, the estimate and the sequence all read the
 * game-state info it caches. The sequence sets StageUnlocked to 0 when it ends, so
 * HasAchievementsToShow is false afterwards.
 */
using System.Collections;

using UnityEngine;

		public class GameUnlocksController : MonoBehaviour {
			
			public Transform achievementContainer;
			public TextMeshAnimController messageText1;
			public TextMeshAnimController messageText2;
			public AnimController messageBg;
			
			GameStateInfo gameInfo;
			
			/// <summary>
			/// Timings in seconds: the gap between the two lines of one message, the extra time a
			/// message stays on screen, and the wait before the first message.
			/// </summary>
			float delayBetweenLines = 0.2f;
			float delayBetweenMsg = 0.75f;
			float delayInitial = 0.5f;
			
			public void Init()
			{
				if (achievementContainer == null)
				{
					// With no container assigned, this object's own transform is used.
					achievementContainer = transform;
				}
				gameInfo = GameStateManager.Instance.GetGameInfo();			
			}
			
			public bool HasAchievementsToShow()
			{										
				// Only the stage counter is checked, so a random-mode unlock on its own is never
				// announced.
				return gameInfo.StageUnlocked > 0;
			}
			
			public float ShowAchievements()
			{				
				StartCoroutine(ShowAchievementsCo());
				// Returns at once while the coroutine is still running, so callers get the
				// expected length up front.
				return GetAchievementsDuration();
			}
			
			/// <summary>
			/// Built from animStepTime and the delay fields, not from the durations AnimateMessage
			/// returns. Example with animStepTime 1: stage only gives 0.5 + 1.2 + 1.2 = 2.9; with
			/// random mode it also adds 1.75 + 1.2, giving 5.85.
			/// </summary>
			float GetAchievementsDuration()
			{
				float totalTime = 0f;
					
				if (gameInfo.StageUnlocked > 0)
				{						
					totalTime += delayInitial;
					totalTime += messageText1.animStepTime + delayBetweenLines;
					
					if (gameInfo.RandomModeUnlocked)
					{
						totalTime += messageText1.animStepTime + delayBetweenMsg;
						totalTime += messageText1.animStepTime + delayBetweenLines;
					}
					
					totalTime += messageText1.animStepTime + delayBetweenLines;
				}
					
				return totalTime;
			}
			
			IEnumerator ShowAchievementsCo()
			{
				float lastDelay = 0f;
				
				if (gameInfo.StageUnlocked > 0)
				{	
					yield return new WaitForSeconds(delayInitial);
					lastDelay = ShowStageUnlocked(gameInfo.StageUnlocked);
					
					if (gameInfo.RandomModeUnlocked)
					{
						// Keeps the stage message on screen for its animation time plus
						// delayBetweenMsg before hiding it.
						yield return new WaitForSeconds(lastDelay + delayBetweenMsg);
				
						lastDelay = HideMessages();
						yield return new WaitForSeconds(lastDelay);
						
						lastDelay = ShowRandomModeUnlocked();
					}
					
					yield return new WaitForSeconds(lastDelay + delayBetweenMsg);
				
					lastDelay = HideMessages();
					
					// Clears the counter so the same unlock is not announced again.
					gameInfo.StageUnlocked = 0;
				}
			}
			
			float HideMessages()
			{
				// Only the second line's returned duration is kept; adding delayBetweenLines gives
				// the wait until both lines are done.
				float duration = messageText1.AnimateMessage(MsgAnimation.MiddleToRight);
				duration = messageText2.AnimateMessage(MsgAnimation.MiddleToRight, delayBetweenLines);
				return duration + delayBetweenLines;
			}
			
			float ShowStageUnlocked(int num)
			{
				LocalizeText.SetLocalizedText(messageText1.textMesh, "STAGE_WITH_NUM", num);
				// The text mesh is enabled before the slide-in so the animation is visible.
				messageText1.textMesh.enabled = true;
				float duration = messageText1.AnimateMessage(MsgAnimation.RightToMiddle);
				
				LocalizeText.SetLocalizedText(messageText2.textMesh, "UNLOCKED");
				messageText2.textMesh.enabled = true;
				duration = messageText2.AnimateMessage(MsgAnimation.RightToMiddle, delayBetweenLines);
				
				duration += delayBetweenLines;
				
				return duration;
			}
			
			float ShowRandomModeUnlocked()
			{						
				LocalizeText.SetLocalizedText(messageText1.textMesh, "RANDOM");
				messageText1.textMesh.enabled = true;
				float duration = messageText1.AnimateMessage(MsgAnimation.RightToMiddle);
				
				LocalizeText.SetLocalizedText(messageText2.textMesh, "UNLOCKED");
				messageText2.textMesh.enabled = true;
				duration = messageText2.AnimateMessage(MsgAnimation.RightToMiddle, delayBetweenLines);
				
				duration += delayBetweenLines;
				
				return duration;
			}
			
			public void Hide()
			{				
				if (messageBg != null)
				{
					messageBg.Hide();
				}
				
				messageText1.Hide();
				messageText2.Hide();
			}
		}
