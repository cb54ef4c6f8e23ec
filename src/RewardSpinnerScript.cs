/*
 * Runs a slot-machine reward spinner in which tiles scroll upward in Update, wrap below their
 * predecessor and slow down. A tap or a drag calls AnimateHandleAndSpin, which plays the handle
 * animation and calls Spin. Spin restacks the tiles and schedules ReduceTimeFactor to lower the
 * speed. Once the speed reaches TIME_TO_STOP_SPIN and the final tile is in the 0 to 200 band,
 * ArrangeItems tweens the tiles back into their starting slots, and the tile landing at 0 reveals
 * the reward panel. AnimatingHandle blocks new spins and closing until that reveal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardSpinnerScript : MonoBehaviour
{
	public string RewardType = "coins_large"; //"card", "taunt_coin_large", "jade_large", "character"
	
	
	public List<GameObject> m_Items;
	public GameObject m_SpinButton;
	public GameObject m_CloseButton;
	public MainMenu m_Target;
	public GameObject m_SpinBall;
	public GameObject m_SpinHandle;
	
	public bool AnimatingHandle = false;


	public string RewardValue; //3,6 or 9 or "mockingbird"
	
	private bool Animate = false;
	/// <summary>
	/// Base speed, moved as Offset × TimeFactor × deltaTime per frame, which is 200 × 15 = 3000
	/// units per second at the start.
	/// </summary>
	private float Offset; //px per second
	/// <summary>
	/// Starts at 15 and drops by one per scheduled call until it equals TIME_TO_STOP_SPIN.
	/// </summary>
	private int TimeFactor;
	/// <summary>
	/// Either 50 or -50. The first tween ends this far past the slot and the bounce tween returns
	/// to it.
	/// </summary>
	private float FinalOffset = 0;
	
	//Show reward panel
	public GameObject m_HandlePanel;
	public GameObject m_RewardPanel;
	public UISprite m_RewardIcon;
	public UILabel m_RewardValue;
	public UIAtlas m_CharacterAtlas;
	public UIAtlas m_DailyrewardsAtlas;

	/// <summary>
	/// Set in Start, which then runs Show once, so any Show call before that is ignored.
	/// </summary>
	private bool m_IsInitialized;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(m_SpinButton).onClick += SpinButtonOnTap;
		UIEventListener.Get(m_CloseButton).onClick += CloseButtonOnTap;
		UIEventListener.Get(m_SpinBall).onDrag += SpinDragFinished;
		if (m_IsInitialized == false) {
			m_IsInitialized = true;
			Show();
		}

	}
	
	private const int TIME_TO_STOP_SPIN = 4;
	public void Show() {
		if (m_IsInitialized == false) {
			return;
		}
		m_CloseButton.SetActive(false);
		m_SpinButton.SetActive(true);
		Animate = false;
		CleanItems();
	}
	
	private void SpinDragFinished(GameObject go, Vector2 delta)
	{
		AnimateHandleAndSpin();
	}
	
	public void CloseButtonOnTap(GameObject go)
	{
		// Ignored while a spin is running. Closing restores the handle panel for the next opening.
		if(!AnimatingHandle)
		{
			m_HandlePanel.SetActive(true);
			m_RewardPanel.SetActive(false);
			gameObject.SetActive(false);
		}
		
	}
	
	public void SpinButtonOnTap(GameObject go)
	{
		AnimateHandleAndSpin();
	}
	
	private void AnimateHandleAndSpin()
	{
		if(!AnimatingHandle)
		{
			// Cleared only when the reward is revealed, so taps or drags during a spin do nothing.
			AnimatingHandle = true;
			m_SpinButton.SetActive(false);
			Job.Create(
                GalsaRio.AnimateSpinHandle(
                    m_SpinBall,
                    m_SpinHandle,
                    delegate(TweenPosition tween) { UnityEngine.Object.Destroy(tween); },
                    delegate (TweenScale tween) { UnityEngine.Object.Destroy(tween); },
                    delegate (TweenRotation tween) { UnityEngine.Object.Destroy(tween); })
            );
			Spin ();
		}	
	}

	void Spin()
	{
		Offset = 200;
		TimeFactor = 15;
		CleanItems();
		Animate = true;
		
		// The first call comes after 1 second and then every 0.3 seconds, so going from 15 to 4
		// takes 11 calls, about 4 seconds.
		InvokeRepeating("ReduceTimeFactor", 1, 0.3f);
	}
	
	private void ReduceTimeFactor(){
		
		TimeFactor--;
		if(TimeFactor == TIME_TO_STOP_SPIN)
		{
			CancelInvoke("ReduceTimeFactor");
			TimeFactor = TIME_TO_STOP_SPIN;
		}
	}
	
	private void CleanItems()
	{
		// Six names are shuffled and assigned by index, so m_Items must hold at most six tiles.
		List<String> assetNames = new List<String>{"taunt_coin_large","jade_large", "rare_cards_large", "characters_large", "common_cards_large", "medium_cards_large"};
		assetNames = Util.Shuffle(assetNames);
		// Tiles are stacked 200 apart from y 200 downward, so index 1 sits at 0 and becomes the
		// final tile. Each tile's predecessor is the one above it, and index 0 wraps to the last.
		float localY = 200;
		for(int index=0; index < m_Items.Count; index++)
		{
			var obj = m_Items[index];						
			var storyLocalPosition =  obj.transform.localPosition;
			storyLocalPosition.y = localY;
			obj.transform.localPosition = storyLocalPosition;	
			localY -= 200;

			var item = obj.GetComponent<RewardSpinnerItem>();	
			item.m_Glow.SetActive(false);
			item.m_ItemSprite.spriteName = assetNames[index];
			item.m_ItemSprite.MakePixelPerfect();
			item.m_IsFinalTile = false;
			if(storyLocalPosition.y == 0)
			{
				item.m_IsFinalTile = true;
			}

			if(index >0)
			{
				item.m_PreviousObject = m_Items[index-1];
			}
			else
			{
				item.m_PreviousObject = m_Items[m_Items.Count -1];
			}
			
			obj.name = string.Format("{0:00} RewardItem", index +1);
		}
	}
	
	private float GetNewYPosition(float y)
	{		
		if(y >= 400)
		{
			return 400;
		}
		
		if(y < 400 && y >= 200)
		{
			return 200;
		}
		
		if(y < 200 && y >= 0)
		{
			return 0;
		}

		if(y < 0 && y >= -200)
		{
			return  -200;
		}
		
		if(y < -200 && y >= -400)
		{
			return -400;
		}
		
		return -600;
	}
	
	private void ArrangeItems()
	{
		float localY = 200;
		// Seeded with the current millisecond, so it picks one of two overshoot directions.
		FinalOffset = new System.Random(DateTime.Now.Millisecond).Next(0,2) == 0 ? 50 : -50;
		for(int index=0; index < m_Items.Count; index++)
		{
			var obj = m_Items[index];
			var localPosition =  obj.transform.localPosition;
			
			// Slots at -600 or lower are set directly without a tween.
			if(localY <= -600)
			{
				obj.transform.localPosition = new Vector3(localPosition.x, localY , localPosition.z);
				localY -= 200;
				continue;
			}

			// A 0.3-second ease-in to the slot minus FinalOffset, then a 0.7-second bounce back
			// onto the slot.
			TweenPosition tp = obj.AddComponent<TweenPosition>();
			tp.from = localPosition;
			tp.to = new Vector3(localPosition.x, localY - FinalOffset ,localPosition.z);
			tp.duration = 0.3f;
			tp.method = UITweener.Method.EaseIn;
			tp.AddOnFinished(() => {
				var tpObj = tp.gameObject;
				var aftertp = tpObj.AddComponent<TweenPosition>();
				aftertp.from = tp.to;
				aftertp.to = new Vector3(tp.to.x, tp.to.y + FinalOffset ,tp.to.z);
				aftertp.duration = 0.7f;
				aftertp.method = UITweener.Method.BounceIn;
				aftertp.AddOnFinished(() => {
					// Only the tile whose slot is 0, which is index 1, reveals the reward and
					// clears AnimatingHandle.
					if(aftertp.to.y == 0)
					{
						aftertp.gameObject.GetComponent<RewardSpinnerItem>().m_Glow.SetActive(true);
						
						//show panel with reward icon
						m_HandlePanel.SetActive(false);
						m_RewardPanel.SetActive(true);
						
						
						// Character rewards use RewardValue itself as the sprite name in the
						// character atlas. Every other type goes through GetRewardSprite.
						if(RewardType.ToLower().Contains("character"))
						{
							m_RewardIcon.atlas = m_CharacterAtlas;
							m_RewardIcon.spriteName = RewardValue;
							m_RewardIcon.MakePixelPerfect();
							m_RewardIcon.transform.localScale= new Vector3(1.5f,1.5f,1.5f);
						}
						else
						{
							m_RewardIcon.atlas = m_DailyrewardsAtlas;
							m_RewardIcon.spriteName = GetRewardSprite(RewardType , RewardValue, true);
							m_RewardIcon.MakePixelPerfect();
						}
						
						// Any type containing card shows 1 Pack instead of the value.
						if(RewardType.ToLower().Contains("card"))
						{
							m_RewardValue.text = "1 Pack";
						}
						else
						{
							m_RewardValue.text = RewardValue;
						}
						
						AnimatingHandle = false;
					}
					
					
					UnityEngine.Object.Destroy(aftertp);
				});
				aftertp.PlayForward();
				
				UnityEngine.Object.Destroy(tp);
			});			

			tp.PlayForward();			
			
			localY -= 200;
		}
		
		m_SpinButton.SetActive(false);
		m_CloseButton.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Animate)
		{
		
			int timefactor = TimeFactor; //15 
			// For example, at 60 fps with TimeFactor 15, each tile moves 200 × (1/60 × 15) = 50
			// units this frame.
			float offset = Offset * (Time.deltaTime * timefactor);
			GameObject firstItem = m_Items[0];
			
			foreach(var obj in m_Items)
			{
				Vector3 localPosition =  obj.transform.localPosition;
				localPosition.y += offset;
				if(firstItem.transform.localPosition.y < localPosition.y)
				{
					firstItem = obj;
				}
				
				obj.transform.localPosition = localPosition;
				
				// Checked only once the spin is slow enough and only for the final tile inside the
				// 0 to 200 band. ArrangeItems then takes over and the rest of the frame is
				// skipped.
				if(TimeFactor <= TIME_TO_STOP_SPIN)
				{
					RewardSpinnerItem item = obj.GetComponent<RewardSpinnerItem>();						
					if(item.m_IsFinalTile && localPosition.y < 200 && localPosition.y >= 0) //We got the final tile
					{
						Animate = false;
						ArrangeItems();
						return;
					}					
				}
			}
							
			RewardSpinnerItem firstItemScript = firstItem.GetComponent<RewardSpinnerItem>();
			Vector3 firstItemPosition = firstItem.transform.localPosition;	
			
			//Lets move the first objects
			if( 400 <= firstItemPosition.y)
			{
				//Lets move the items in the order received.
				float previousY = firstItemScript.m_PreviousObject.transform.localPosition.y; //200			
				
				// The highest tile, once at 400 or above, goes 200 below its predecessor, keeping
				// the loop contiguous. At most one tile wraps per frame.
				firstItemPosition.y = previousY -200;
				firstItem.transform.localPosition = firstItemPosition;

                if (firstItemScript.m_IsFinalTile)
				{
					// Gives the landing tile the reward's sprite. Card rewards show the common
					// pack here because isReward is false.
					firstItemScript.m_ItemSprite.spriteName = GetRewardSprite(RewardType , RewardValue, false);
					firstItemScript.m_ItemSprite.MakePixelPerfect();
				}


            }
        }
    }
		
	/// <summary>
	/// Maps a reward type to a sprite name. For card, isReward picks a pack by size 3, 6 or 9, and
	/// any other case gives common_cards_large. Unknown types give coins_large.
	/// </summary>
	private string GetRewardSprite(string type, string value, bool isReward = true){
		switch (type) {
		case "taunt":
			return "taunt_coin_large";
		case "coin":
			return "coins_large";
		case "jade":
			return "jade_large";
		case "card":
			if(!isReward)
				return "common_cards_large";
			
			if(Convert.ToInt32(value) == 3)
			{
				return "cardpack3_large";
			}
			else if(Convert.ToInt32(value) == 6)
			{
				return "cardpack6_large";
			}
			else if(Convert.ToInt32(value) == 9)
			{
				return "cardpack9_large";
			}
			return "common_cards_large";
		case "character":
			return "characters_large";
		default:
			return "coins_large";
		}
	}
}
