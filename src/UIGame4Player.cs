/*
 * Drives one seat of a card-table view, switching it between an occupied layout, an invite control
 * and a sit-down control, and forwarding seat events to one of two poker layout components picked
 * by the seat's mode. Most public methods read mMode and call the same method on either the game
 * layout or the watch layout, and do nothing when the mode matches neither. SetPlayerMode has to
 * run before SetPlayer or Release, because both read mMode to choose which controls and layout to
 * show. The seat keeps a running bet total for the current turn in mTurnAllChip. BetGold_Normal
 * and AddTurnChip add to it, Release and SetPlayerMode reset it, and SetTurnChip overwrites it.
 * Clicking sit-down reads the room's entry rules and opens a page for bringing coins to the seat.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One component per seat. The two layout references may point to the same component, and several
/// methods compare the references so they do not act on that component twice.
/// </summary>
public class UIGame4Player : MonoBehaviour
{
	/// <summary>
	/// Listeners are added on each enable and removed on each disable, so repeated enable/disable
	/// cycles leave one listener per button instead of stacking them. Delegate equality compares
	/// target and method, so the new UnityAction built in OnDisable matches the one added here.
	/// </summary>
	private void OnEnable()
	{
		if (this.mInviteButton != null)
		{
			this.mInviteButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnInviteClick));
		}
		if (this.mSitdownButton != null)
		{
			this.mSitdownButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnSitdownClick));
		}
	}

	/// <summary>
	/// Drops the references to the child views and buttons. Unity runs OnDisable before OnDestroy
	/// for an active object, so the listeners are removed while the button fields are still set.
	/// </summary>
	private void OnDestroy()
	{
		this.mUIGame4PlayerPokerGame = null;
		this.mUIGame4PlayerPokerWatch = null;
		this.mPokerRootObj = null;
		this.mInviteRootObj = null;
		this.mSitdownRootObj = null;
		this.mInviteButton = null;
		this.mSitdownButton = null;
	}

	private void OnDisable()
	{
		if (this.mInviteButton != null)
		{
			this.mInviteButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnInviteClick));
		}
		if (this.mSitdownButton != null)
		{
			this.mSitdownButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnSitdownClick));
		}
	}

	private void Start()
	{
	}

	/// <summary>
	/// Empties the seat. It hides the occupied root, shows the invite control in game mode or the
	/// sit-down control in watch mode, stops state animations and clears identity and the turn
	/// total. The watch layout ends inactive, while the game layout keeps its active state and only
	/// has its panels hidden.
	/// </summary>
	public void Release(long turnJetton)
	{
		this.mIsPlaying = false;
		if (this.mPokerRootObj != null)
		{
			this.mPokerRootObj.gameObject.SetActive(false);
		}
		// Any mode other than game or watch leaves both controls as they were.
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mInviteRootObj != null)
			{
				this.mInviteRootObj.gameObject.SetActive(true);
			}
			if (this.mSitdownRootObj != null)
			{
				this.mSitdownRootObj.gameObject.SetActive(false);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch)
		{
			if (this.mInviteRootObj != null)
			{
				this.mInviteRootObj.gameObject.SetActive(false);
			}
			// ShowSitdownButton activates mSitdownRootObj itself and sets its arrow child, so only
			// the null check is done here.
			if (this.mSitdownRootObj != null)
			{
				this.ShowSitdownButton();
			}
		}
		this.HidePlayerStateAnimation();
		// Runs after the state animations are hidden. It wipes mID, mName, mTurnAllChip and the
		// playing flag, but mBetState, mChairID and mRoomID keep their values.
		this.InitPlayerProperty();
		Debug.LogError("iTurnJetton:" + turnJetton);
		// Only a positive amount animates. With turnJetton 300, chips worth 300 fly out as a FOLD;
		// 0 or a negative value skips this. The amount comes from the caller, not from
		// mTurnAllChip, which the previous call has just zeroed.
		if (turnJetton > 0L)
		{
			this.mPlayerStartUpChip.FlayChipsToPotOrSelf(Enum_PotChipType.FOLD, turnJetton, true);
		}
		if (this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.HideAllPlayerPokerPanel();
		}
		// Skips the second hide when both references name the component already handled above.
		if (this.mUIGame4PlayerPokerGame != this.mUIGame4PlayerPokerWatch)
		{
			this.mUIGame4PlayerPokerGame.HideAllPlayerPokerPanel();
		}
		if (this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs the same steps as Release in the same order, including the FOLD fly-out for a positive
	/// turnJetton.
	/// </summary>
	public void Release1(long turnJetton)
	{
		this.mIsPlaying = false;
		if (this.mPokerRootObj != null)
		{
			this.mPokerRootObj.gameObject.SetActive(false);
		}
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mInviteRootObj != null)
			{
				this.mInviteRootObj.gameObject.SetActive(true);
			}
			if (this.mSitdownRootObj != null)
			{
				this.mSitdownRootObj.gameObject.SetActive(false);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch)
		{
			if (this.mInviteRootObj != null)
			{
				this.mInviteRootObj.gameObject.SetActive(false);
			}
			if (this.mSitdownRootObj != null)
			{
				this.ShowSitdownButton();
			}
		}
		this.HidePlayerStateAnimation();
		this.InitPlayerProperty();
		Debug.LogError("iTurnJetton:" + turnJetton);
		if (turnJetton > 0L)
		{
			this.mPlayerStartUpChip.FlayChipsToPotOrSelf(Enum_PotChipType.FOLD, turnJetton, true);
		}
		if (this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.HideAllPlayerPokerPanel();
		}
		if (this.mUIGame4PlayerPokerGame != this.mUIGame4PlayerPokerWatch)
		{
			this.mUIGame4PlayerPokerGame.HideAllPlayerPokerPanel();
		}
		if (this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Resets only identity, the turn total and the playing flag. Chair, room, mode and bet state
	/// survive.
	/// </summary>
	private void InitPlayerProperty()
	{
		this.mID = string.Empty;
		this.mName = string.Empty;
		this.mTurnAllChip = 0L;
		this.mIsPlaying = false;
	}

	/// <summary>
	/// Clears the chip stack and hides card panels and state on the layouts without touching
	/// identity, so SetPlayer can call it before filling in a new member.
	/// </summary>
	public void InitPlayerInfo()
	{
		this.ResetPlayerChips();
		if (this.mUIGame4PlayerPokerGame != null)
		{
			this.mUIGame4PlayerPokerGame.HideAllPlayerPokerPanel();
		}
		// The watch layout is hidden separately only when it is a different, non-null component.
		if (this.mUIGame4PlayerPokerWatch != this.mUIGame4PlayerPokerGame && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.HideAllPlayerPokerPanel();
		}
		this.HidePlayerStateAnimation();
	}

	/// <summary>
	/// Same steps as InitPlayerInfo.
	/// </summary>
	public void InitPlayerInfo1()
	{
		this.ResetPlayerChips();
		if (this.mUIGame4PlayerPokerGame != null)
		{
			this.mUIGame4PlayerPokerGame.HideAllPlayerPokerPanel();
		}
		if (this.mUIGame4PlayerPokerWatch != this.mUIGame4PlayerPokerGame && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.HideAllPlayerPokerPanel();
		}
		this.HidePlayerStateAnimation();
	}

	/// <summary>
	/// Hides state on both layouts regardless of mode, unlike the per-mode forwarders. When both
	/// references share one component, that component receives the call twice.
	/// </summary>
	public void HidePlayerStateAnimation()
	{
		if (this.mUIGame4PlayerPokerGame != null)
		{
			this.mUIGame4PlayerPokerGame.HidePlayerState();
		}
		if (this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.HidePlayerState();
		}
	}

	public void HidePlayerStateAnimation1()
	{
		if (this.mUIGame4PlayerPokerGame != null)
		{
			this.mUIGame4PlayerPokerGame.HidePlayerState();
		}
		if (this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.HidePlayerState();
		}
	}

	/// <summary>
	/// Shows the sit-down root and leaves the button enabled in both branches. Only the "jiantou"
	/// child's visibility depends on the coin check. OnSitdownClick gates the click separately
	/// against the room's minGold.
	/// </summary>
	public void ShowSitdownButton()
	{
		if (this.mSitdownRootObj != null)
		{
			this.mSitdownRootObj.gameObject.SetActive(true);
			// The threshold is twice the table bet chip, from UIGame4Root. For example, a bet chip
			// of 100 gives a threshold of 200, so a player with 150 coins sees the button but not
			// the "jiantou" child.
			if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < UIGame4Root.GetInstance().GetBetChip() * 2)
			{
				this.mSitdownButton.enabled = true;
				this.mSitdownRootObj.transform.Find("jiantou").gameObject.SetActive(false);
			}
			else
			{
				this.mSitdownButton.enabled = true;
				this.mSitdownRootObj.transform.Find("jiantou").gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Same logic as ShowSitdownButton. For a bet chip of 50 the threshold is 100, so an account
	/// with 99 coins hides the jiantou child and one with 100 shows it.
	/// </summary>
	public void ShowSitdownButton1()
	{
		if (this.mSitdownRootObj != null)
		{
			this.mSitdownRootObj.gameObject.SetActive(true);
			if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < UIGame4Root.GetInstance().GetBetChip() * 2)
			{
				this.mSitdownButton.enabled = true;
				this.mSitdownRootObj.transform.Find("jiantou").gameObject.SetActive(false);
			}
			else
			{
				this.mSitdownButton.enabled = true;
				this.mSitdownRootObj.transform.Find("jiantou").gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Fills the seat from a room member, or shows it empty when player is null. chairID and roomid
	/// are stored in both cases, so a later sit-down click on an empty seat knows which chair and
	/// room to request.
	/// </summary>
	public void SetPlayer(ClientProto.RoomMember player, int chairID, string roomid)
	{
		this.mChairID = chairID;
		this.mRoomID = roomid;
		// Clears chips, panels and state animations left by a previous occupant before the new
		// member's data is applied.
		this.InitPlayerInfo();
		if (player != null)
		{
			this.mID = player.id;
			this.mName = player.name;
			if (this.mPokerRootObj != null)
			{
				this.mPokerRootObj.gameObject.SetActive(true);
			}
			if (this.mInviteRootObj != null)
			{
				this.mInviteRootObj.gameObject.SetActive(false);
			}
			if (this.mSitdownRootObj != null)
			{
				this.mSitdownRootObj.gameObject.SetActive(false);
			}
			// Only the layout for the current mode is activated and given the member through
			// SetPlayerInfo. With any other mode, neither layout is touched.
			if (this.mMode == PlayerMode.enPlayerMode_Game)
			{
				if (this.mUIGame4PlayerPokerWatch != null)
				{
					this.mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
				}
				if (this.mUIGame4PlayerPokerGame != null)
				{
					this.mUIGame4PlayerPokerGame.gameObject.SetActive(true);
					this.mUIGame4PlayerPokerGame.SetPlayerInfo(player);
				}
			}
			else if (this.mMode == PlayerMode.enPlayerMode_Watch)
			{
				if (this.mUIGame4PlayerPokerGame != null)
				{
					this.mUIGame4PlayerPokerGame.gameObject.SetActive(false);
				}
				if (this.mUIGame4PlayerPokerWatch != null)
				{
					this.mUIGame4PlayerPokerWatch.gameObject.SetActive(true);
					this.mUIGame4PlayerPokerWatch.SetPlayerInfo(player);
				}
			}
		}
		else
		{
			// Empty seat: the occupied root is hidden, the game layout is left active and the
			// watch layout inactive, whatever the mode. mID and mName keep any earlier values,
			// because this branch does not clear them.
			if (this.mPokerRootObj != null)
			{
				this.mPokerRootObj.gameObject.SetActive(false);
			}
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.gameObject.SetActive(true);
			}
			if (this.mUIGame4PlayerPokerWatch != null)
			{
				this.mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
			}
			// Game mode offers the invite control, and watch mode offers the sit-down control with
			// its coin check.
			if (this.mMode == PlayerMode.enPlayerMode_Game)
			{
				if (this.mInviteRootObj != null)
				{
					this.mInviteRootObj.gameObject.SetActive(true);
				}
				if (this.mSitdownRootObj != null)
				{
					this.mSitdownRootObj.gameObject.SetActive(false);
				}
			}
			else if (this.mMode == PlayerMode.enPlayerMode_Watch)
			{
				if (this.mInviteRootObj != null)
				{
					this.mInviteRootObj.gameObject.SetActive(false);
				}
				if (this.mSitdownRootObj != null)
				{
					this.ShowSitdownButton();
				}
			}
		}
	}

	/// <summary>
	/// Same steps as SetPlayer, including its call to InitPlayerInfo.
	/// </summary>
	public void SetPlayer1(ClientProto.RoomMember player, int chairID, string roomid)
	{
		this.mChairID = chairID;
		this.mRoomID = roomid;
		this.InitPlayerInfo();
		if (player != null)
		{
			this.mID = player.id;
			this.mName = player.name;
			if (this.mPokerRootObj != null)
			{
				this.mPokerRootObj.gameObject.SetActive(true);
			}
			if (this.mInviteRootObj != null)
			{
				this.mInviteRootObj.gameObject.SetActive(false);
			}
			if (this.mSitdownRootObj != null)
			{
				this.mSitdownRootObj.gameObject.SetActive(false);
			}
			if (this.mMode == PlayerMode.enPlayerMode_Game)
			{
				if (this.mUIGame4PlayerPokerWatch != null)
				{
					this.mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
				}
				if (this.mUIGame4PlayerPokerGame != null)
				{
					this.mUIGame4PlayerPokerGame.gameObject.SetActive(true);
					this.mUIGame4PlayerPokerGame.SetPlayerInfo(player);
				}
			}
			else if (this.mMode == PlayerMode.enPlayerMode_Watch)
			{
				if (this.mUIGame4PlayerPokerGame != null)
				{
					this.mUIGame4PlayerPokerGame.gameObject.SetActive(false);
				}
				if (this.mUIGame4PlayerPokerWatch != null)
				{
					this.mUIGame4PlayerPokerWatch.gameObject.SetActive(true);
					this.mUIGame4PlayerPokerWatch.SetPlayerInfo(player);
				}
			}
		}
		else
		{
			if (this.mPokerRootObj != null)
			{
				this.mPokerRootObj.gameObject.SetActive(false);
			}
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.gameObject.SetActive(true);
			}
			if (this.mUIGame4PlayerPokerWatch != null)
			{
				this.mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
			}
			if (this.mMode == PlayerMode.enPlayerMode_Game)
			{
				if (this.mInviteRootObj != null)
				{
					this.mInviteRootObj.gameObject.SetActive(true);
				}
				if (this.mSitdownRootObj != null)
				{
					this.mSitdownRootObj.gameObject.SetActive(false);
				}
			}
			else if (this.mMode == PlayerMode.enPlayerMode_Watch)
			{
				if (this.mInviteRootObj != null)
				{
					this.mInviteRootObj.gameObject.SetActive(false);
				}
				if (this.mSitdownRootObj != null)
				{
					this.ShowSitdownButton();
				}
			}
		}
	}

	/// <summary>
	/// Forwards to the layout of the current mode. A null layout or an unmatched mode makes the
	/// call do nothing. The forwarders that follow use the same pattern.
	/// </summary>
	public void HideCardsState()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.HideCardsState();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.HideCardsState();
		}
	}

	/// <summary>
	/// Same forwarding as HideCardsState.
	/// </summary>
	public void HideCardsState1()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.HideCardsState();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.HideCardsState();
		}
	}

	/// <summary>
	/// Only ever passes true. Nothing in this component passes false to SetPokerPanelShow.
	/// </summary>
	public void ShowPokerPanel()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetPokerPanelShow(true);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetPokerPanelShow(true);
		}
	}

	public void ShowPokerPanel1()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetPokerPanelShow(true);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetPokerPanelShow(true);
		}
	}

	/// <summary>
	/// Passes isSelected to the current mode's layout only, so the other layout keeps whatever
	/// selection it had.
	/// </summary>
	public void SetSelected(bool isSelected)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetSelected(isSelected);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetSelected(isSelected);
		}
	}

	public void SetSelected1(bool isSelected)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetSelected(isSelected);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetSelected(isSelected);
		}
	}

	public void ResetDeskChip()
	{
		// The chip stack is hidden only when its y scale is exactly 1. Any other scale, such as 0
		// or 0.5, leaves it as it is. The current layout's desk chip is then reset either way.
		if (this.mPlayerStartUpChip.transform.localScale.y == 1f)
		{
			this.mPlayerStartUpChip.HideChips();
		}
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.ResetDeskChip();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.ResetDeskChip();
		}
	}

	/// <summary>
	/// Same scale check and forwarding as ResetDeskChip.
	/// </summary>
	public void ResetDeskChip1()
	{
		if (this.mPlayerStartUpChip.transform.localScale.y == 1f)
		{
			this.mPlayerStartUpChip.HideChips();
		}
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.ResetDeskChip();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.ResetDeskChip();
		}
	}

	/// <summary>
	/// Passes the three amounts through unchanged and stores none of them, so reading back goes
	/// through GetPlayerChips and the layout.
	/// </summary>
	public void SetPlayerChipInfo(long ownChip, long deskChip, long winChip)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetPlayerChipInfo(ownChip, deskChip, winChip);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetPlayerChipInfo(ownChip, deskChip, winChip);
		}
	}

	public void SetPlayerChipInfo1(long ownChip, long deskChip, long winChip)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetPlayerChipInfo(ownChip, deskChip, winChip);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetPlayerChipInfo(ownChip, deskChip, winChip);
		}
	}

	/// <summary>
	/// Same forwarding as SetPlayerChips: both set the layout's desk chip and log the chair and the
	/// amount.
	/// </summary>
	public void SetChips(long chip)
	{
		Debug.LogError(string.Concat(new object[]
		{
			"SetChips:",
			this.GetChairID(),
			":",
			chip
		}));
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetDeskChip(chip);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetDeskChip(chip);
		}
	}

	public string GetUserID()
	{
		return this.mID;
	}

	public string GetUserName()
	{
		return this.mName;
	}

	/// <summary>
	/// Returns -1 until SetPlayer has stored a chair.
	/// </summary>
	public int GetChairID()
	{
		return this.mChairID;
	}

	public int GetChairID1()
	{
		return this.mChairID;
	}

	/// <summary>
	/// isSet true swaps the invite control for the sit-down control, but only while invite is
	/// active; false does the reverse, but only while sit-down is active. Calling with true twice
	/// swaps on the first call; the second call finds invite inactive and does nothing.
	/// </summary>
	public void SetAddGoldShow(bool isSet)
	{
		if (isSet)
		{
			if (this.mInviteRootObj != null && this.mInviteRootObj.gameObject.activeSelf)
			{
				this.mInviteRootObj.gameObject.SetActive(false);
				if (this.mSitdownRootObj != null)
				{
					this.ShowSitdownButton();
				}
			}
		}
		else if (this.mSitdownRootObj != null && this.mSitdownRootObj.gameObject.activeSelf)
		{
			this.mSitdownRootObj.gameObject.SetActive(false);
			if (this.mInviteRootObj != null)
			{
				this.mInviteRootObj.gameObject.SetActive(true);
			}
		}
	}

	public void SetAddGoldShow1(bool isSet)
	{
		if (isSet)
		{
			if (this.mInviteRootObj != null && this.mInviteRootObj.gameObject.activeSelf)
			{
				this.mInviteRootObj.gameObject.SetActive(false);
				if (this.mSitdownRootObj != null)
				{
					this.ShowSitdownButton();
				}
			}
		}
		else if (this.mSitdownRootObj != null && this.mSitdownRootObj.gameObject.activeSelf)
		{
			this.mSitdownRootObj.gameObject.SetActive(false);
			if (this.mInviteRootObj != null)
			{
				this.mInviteRootObj.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Shows a stored record for the seat. The game layout is the one activated whatever mMode is,
	/// and it receives isWatchPlayer. bIsSet chooses between the occupied root showing the record
	/// and an empty seat offering the invite control.
	/// </summary>
	public void SetHisMemberInfo(TexaspokerProto.hisMemberInfo infomation, bool isWatchPlayer)
	{
		if (this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
		}
		if (this.mUIGame4PlayerPokerGame != null)
		{
			this.mUIGame4PlayerPokerGame.gameObject.SetActive(true);
		}
		if (infomation.bIsSet)
		{
			if (this.mPokerRootObj != null)
			{
				this.mPokerRootObj.gameObject.SetActive(true);
			}
			if (this.mInviteRootObj != null)
			{
				this.mInviteRootObj.gameObject.SetActive(false);
			}
			if (this.mSitdownRootObj != null)
			{
				this.mSitdownRootObj.gameObject.SetActive(false);
			}
			this.mUIGame4PlayerPokerGame.SetHisInfo(infomation, isWatchPlayer);
		}
		else
		{
			if (this.mPokerRootObj != null)
			{
				this.mPokerRootObj.gameObject.SetActive(false);
			}
			if (this.mInviteRootObj != null)
			{
				this.mInviteRootObj.gameObject.SetActive(true);
			}
			if (this.mSitdownRootObj != null)
			{
				this.mSitdownRootObj.gameObject.SetActive(false);
			}
			this.mUIGame4PlayerPokerGame.HideAll();
		}
	}

	/// <summary>
	/// Same steps as SetHisMemberInfo, always through the game layout.
	/// </summary>
	public void SetHisMemberInfo1(TexaspokerProto.hisMemberInfo infomation, bool isWatchPlayer)
	{
		if (this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
		}
		if (this.mUIGame4PlayerPokerGame != null)
		{
			this.mUIGame4PlayerPokerGame.gameObject.SetActive(true);
		}
		if (infomation.bIsSet)
		{
			if (this.mPokerRootObj != null)
			{
				this.mPokerRootObj.gameObject.SetActive(true);
			}
			if (this.mInviteRootObj != null)
			{
				this.mInviteRootObj.gameObject.SetActive(false);
			}
			if (this.mSitdownRootObj != null)
			{
				this.mSitdownRootObj.gameObject.SetActive(false);
			}
			this.mUIGame4PlayerPokerGame.SetHisInfo(infomation, isWatchPlayer);
		}
		else
		{
			if (this.mPokerRootObj != null)
			{
				this.mPokerRootObj.gameObject.SetActive(false);
			}
			if (this.mInviteRootObj != null)
			{
				this.mInviteRootObj.gameObject.SetActive(true);
			}
			if (this.mSitdownRootObj != null)
			{
				this.mSitdownRootObj.gameObject.SetActive(false);
			}
			this.mUIGame4PlayerPokerGame.HideAll();
		}
	}

	/// <summary>
	/// Wipes identity and the turn total before switching mode, then shows or hides the whole seat.
	/// Controls and layouts are not rearranged here; the next SetPlayer or Release does that using
	/// the new mMode.
	/// </summary>
	public void SetPlayerMode(PlayerMode mode, bool showPlayer)
	{
		this.InitPlayerProperty();
		this.mMode = mode;
		base.gameObject.SetActive(showPlayer);
	}

	public void SetPlayerMode1(PlayerMode mode, bool showPlayer)
	{
		this.InitPlayerProperty();
		this.mMode = mode;
		base.gameObject.SetActive(showPlayer);
	}

	/// <summary>
	/// Adds betValue to the turn total, records type as the bet state, then shows the new total on
	/// the current layout. Example: bets of 100 and 50 in one turn leave mTurnAllChip at 150, and
	/// SetBetGoldState receives 150.
	/// </summary>
	public void BetGold_Normal(ETexasWinType type, long betValue)
	{
		// When neither layout is active, no layout can show the bet, so a positive bet is animated
		// from the start-up chip stack instead, with the FOLD type and a false flag.
		bool noLayoutShown = true;
		if (this.mUIGame4PlayerPokerGame != null && this.mUIGame4PlayerPokerGame.gameObject.activeSelf)
		{
			noLayoutShown = false;
		}
		if (this.mUIGame4PlayerPokerWatch != null && this.mUIGame4PlayerPokerWatch.gameObject.activeSelf)
		{
			noLayoutShown = false;
		}
		if (noLayoutShown && betValue > 0L)
		{
			this.mPlayerStartUpChip.FlayChipsToPotOrSelf(Enum_PotChipType.FOLD, betValue, false);
		}
		Debug.LogError("AddTurnChip：" + betValue);
		// The total keeps growing until ClearTurnChip, SetTurnChip, SetPlayerMode or Release
		// replaces it. A negative betValue lowers it.
		this.mTurnAllChip += betValue;
		this.mBetState = (int)type;
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetBetGoldState(type, this.mTurnAllChip);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetBetGoldState(type, this.mTurnAllChip);
		}
	}

	/// <summary>
	/// Passes both counts to the current mode's layout unchanged.
	/// </summary>
	public void SetPlayerCardNum(int rCardNum, int sCardNum)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.UpdatePlayerCardNum(rCardNum, sCardNum);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.UpdatePlayerCardNum(rCardNum, sCardNum);
		}
	}

	public void SetPlayerCardNum1(int rCardNum, int sCardNum)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.UpdatePlayerCardNum(rCardNum, sCardNum);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.UpdatePlayerCardNum(rCardNum, sCardNum);
		}
	}

	/// <summary>
	/// Goes straight to the talk component regardless of mode, so mTalk has to be assigned in the
	/// inspector.
	/// </summary>
	public void SetReward(bool isPlayerWin, string strRewordInfo, Sprite[] ar_CardState)
	{
		this.mTalk.GiveUpBetShow(isPlayerWin, strRewordInfo, ar_CardState);
	}

	public void SetReward1(bool isPlayerWin, string strRewordInfo, Sprite[] ar_CardState)
	{
		this.mTalk.GiveUpBetShow(isPlayerWin, strRewordInfo, ar_CardState);
	}

	/// <summary>
	/// Writes the same field as SetBetState and as the cast in AddTurnChip, so the last writer
	/// wins.
	/// </summary>
	public void SetDianDi(int state)
	{
		this.mBetState = state;
	}

	public void SetBetState(int state)
	{
		this.mBetState = state;
	}

	public void SetIsPlaying(bool isBegin)
	{
		this.mIsPlaying = isBegin;
	}

	public bool GetIsPlaying()
	{
		return this.mIsPlaying;
	}

	public bool GetIsPlaying1()
	{
		return this.mIsPlaying;
	}

	/// <summary>
	/// Both getters return mBetState. 0 is the value written by BetGold_GiveUp and BetGold_Reset.
	/// </summary>
	public int GetUserPlayerState()
	{
		return this.mBetState;
	}

	public int GetBetGoldState()
	{
		return this.mBetState;
	}

	public void ShowPlayerGiveUpState()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.ShowGiveUp();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.ShowGiveUp();
		}
	}

	public void ShowPlayerGiveUpState1()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.ShowGiveUp();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.ShowGiveUp();
		}
	}

	/// <summary>
	/// Returns null when the current mode's layout is missing or the mode matches neither.
	/// ResetSendCardAnimation checks for that.
	/// </summary>
	public UIGame4SendCardAnimation GetPlayerSendCardsAnimation()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				return this.mUIGame4PlayerPokerGame.GetSendCardAnimation();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			return this.mUIGame4PlayerPokerWatch.GetSendCardAnimation();
		}
		return null;
	}

	public UIGame4SendCardAnimation GetPlayerSendCardsAnimation1()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				return this.mUIGame4PlayerPokerGame.GetSendCardAnimation();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			return this.mUIGame4PlayerPokerWatch.GetSendCardAnimation();
		}
		return null;
	}

	public void ResetSendCardAnimation()
	{
		UIGame4SendCardAnimation sendCardAnimation = this.GetPlayerSendCardsAnimation();
		if (sendCardAnimation != null)
		{
			sendCardAnimation.ResetAnimation();
		}
	}

	/// <summary>
	/// Same null-checked reset as ResetSendCardAnimation, looking the animation up through
	/// GetPlayerSendCardsAnimation.
	/// </summary>
	public void ResetSendCardAnimation1()
	{
		UIGame4SendCardAnimation sendCardAnimation = this.GetPlayerSendCardsAnimation();
		if (sendCardAnimation != null)
		{
			sendCardAnimation.ResetAnimation();
		}
	}

	/// <summary>
	/// True whenever the two layout references name different components, including when only one
	/// of them is null. SetPlayerCards and SetSelfCards log an error when this does not match what
	/// they expect, but still forward the cards.
	/// </summary>
	public bool IsLeastPlayer()
	{
		return this.mUIGame4PlayerPokerWatch != this.mUIGame4PlayerPokerGame;
	}

	/// <summary>
	/// Zeroes only the turn total. Bet state and chip visuals are untouched.
	/// </summary>
	public void ClearTurnChip()
	{
		Debug.LogError("clearTurnChip");
		this.mTurnAllChip = 0L;
	}

	public void ClearTurnChip1()
	{
		Debug.LogError("clearTurnChip");
		this.mTurnAllChip = 0L;
	}

	/// <summary>
	/// Replaces the total outright. With 400 set here, a following AddTurnChip of 100 shows 500.
	/// </summary>
	public void SetTurnChip(long chip)
	{
		Debug.LogError("SetTurnChip：" + chip);
		this.mTurnAllChip = chip;
	}

	public void SetTurnChip1(long chip)
	{
		Debug.LogError("SetTurnChip：" + chip);
		this.mTurnAllChip = chip;
	}

	/// <summary>
	/// Hands the pot comparison result to the current mode's layout only.
	/// </summary>
	public void ShowCMPResult(TexaspokerProto.PotCmpRes _potCmpRes)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.ShowCMPResult(_potCmpRes);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.ShowCMPResult(_potCmpRes);
		}
	}

	public void ShowCMPResult1(TexaspokerProto.PotCmpRes _potCmpRes)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.ShowCMPResult(_potCmpRes);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.ShowCMPResult(_potCmpRes);
		}
	}

	/// <summary>
	/// With isFly true, only the current mode's layout flies its chips, and its Tween is returned
	/// for the caller to chain or wait on. With isFly false, both layouts get the false call and
	/// the method returns null, as it also does when the mode's layout is missing. Callers must
	/// handle a null Tween.
	/// </summary>
	public DG.Tweening.Tween FlyChipToPot(bool isFly, Transform targetPot, bool isPlayNormalFlay = false)
	{
		if (isFly)
		{
			if (this.mMode == PlayerMode.enPlayerMode_Game)
			{
				if (this.mUIGame4PlayerPokerGame != null)
				{
					return this.mUIGame4PlayerPokerGame.FlyChipToPot(true, targetPot, isPlayNormalFlay);
				}
			}
			else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
			{
				return this.mUIGame4PlayerPokerWatch.FlyChipToPot(true, targetPot, isPlayNormalFlay);
			}
		}
		else
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.FlyChipToPot(false, null, false);
			}
			if (this.mUIGame4PlayerPokerWatch != null)
			{
				this.mUIGame4PlayerPokerWatch.FlyChipToPot(false, null, false);
			}
		}
		return null;
	}

	public DG.Tweening.Tween FlyChipToPot1(bool isFly, Transform targetPot, bool isPlayNormalFlay = false)
	{
		if (isFly)
		{
			if (this.mMode == PlayerMode.enPlayerMode_Game)
			{
				if (this.mUIGame4PlayerPokerGame != null)
				{
					return this.mUIGame4PlayerPokerGame.FlyChipToPot(true, targetPot, isPlayNormalFlay);
				}
			}
			else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
			{
				return this.mUIGame4PlayerPokerWatch.FlyChipToPot(true, targetPot, isPlayNormalFlay);
			}
		}
		else
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.FlyChipToPot(false, null, false);
			}
			if (this.mUIGame4PlayerPokerWatch != null)
			{
				this.mUIGame4PlayerPokerWatch.FlyChipToPot(false, null, false);
			}
		}
		return null;
	}

	public string GetPlayerName()
	{
		return this.mName;
	}

	/// <summary>
	/// Forwards the compared player and the card array to the current layout's combo display.
	/// </summary>
	public void UpdatePlayerCombo(TexaspokerProto.CmpPlayer cmpPlayer, int[] SelfCards)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.UpdatePlayerCombo(cmpPlayer, SelfCards);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.UpdatePlayerCombo(cmpPlayer, SelfCards);
		}
	}

	/// <summary>
	/// Hides the combo display on the current layout; nothing is logged.
	/// </summary>
	public void UserEndLog()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.HidePlayerCombo();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.HidePlayerCombo();
		}
	}

	public void UserEndLog1()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.HidePlayerCombo();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.HidePlayerCombo();
		}
	}

	public string GetPlayerID()
	{
		return this.mID;
	}

	public void BetGold_GiveUp()
	{
		this.mBetState = 0;
	}

	/// <summary>
	/// True only when the seat's own GameObject is active and the playing flag is set. GetIsPlaying
	/// returns the flag alone, so a hidden seat can still report playing through it.
	/// </summary>
	public bool IsPlaying()
	{
		bool result = false;
		if (base.gameObject.activeSelf && this.mIsPlaying)
		{
			result = true;
		}
		return result;
	}

	public bool IsPlaying1()
	{
		bool result = false;
		if (base.gameObject.activeSelf && this.mIsPlaying)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns false whatever the mode.
	/// </summary>
	public bool IsWatchPlayer()
	{
		return false;
	}

	/// <summary>
	/// Passes the current mIsPlaying along with state, so the layout sees the flag as it stands at
	/// the time of the call.
	/// </summary>
	public void PlayBetGoldAndTalkSFX(long state)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetPlayBetGoldAndTalkSFX(state, this.mIsPlaying);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetPlayBetGoldAndTalkSFX(state, this.mIsPlaying);
		}
	}

	public void PlayBetGoldAndTalkSFX1(long state)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetPlayBetGoldAndTalkSFX(state, this.mIsPlaying);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetPlayBetGoldAndTalkSFX(state, this.mIsPlaying);
		}
	}

	/// <summary>
	/// Calls CallbackCombo on the current mode's layout.
	/// </summary>
	public void OnParsingTimeCountOver()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.CallbackCombo();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.CallbackCombo();
		}
	}

	public void OnParsingTimeCountOver1()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.CallbackCombo();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.CallbackCombo();
		}
	}

	/// <summary>
	/// Same accumulation as BetGold_Normal. With a total of 150 and betValue 0, the total stays 150
	/// and only the bet state changes to type.
	/// </summary>
	public void AddTurnChip(ETexasWinType type, long betValue)
	{
		bool noLayoutShown = true;
		if (this.mUIGame4PlayerPokerGame != null && this.mUIGame4PlayerPokerGame.gameObject.activeSelf)
		{
			noLayoutShown = false;
		}
		if (this.mUIGame4PlayerPokerWatch != null && this.mUIGame4PlayerPokerWatch.gameObject.activeSelf)
		{
			noLayoutShown = false;
		}
		if (noLayoutShown && betValue > 0L)
		{
			this.mPlayerStartUpChip.FlayChipsToPotOrSelf(Enum_PotChipType.FOLD, betValue, false);
		}
		Debug.LogError("AddTurnChip：" + betValue);
		this.mTurnAllChip += betValue;
		this.mBetState = (int)type;
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetBetGoldState(type, this.mTurnAllChip);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetBetGoldState(type, this.mTurnAllChip);
		}
	}

	public long GetTurnChip()
	{
		return this.mTurnAllChip;
	}

	public long GetTurnAllChip()
	{
		return this.mTurnAllChip;
	}

	/// <summary>
	/// Returns the current mode's hand-poker transform, or null when that layout is missing or the
	/// mode matches neither.
	/// </summary>
	public Transform GetPokerPanelShowHandPokerRectTransform()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				return this.mUIGame4PlayerPokerGame.GetPokerPanelShowHandPokerRectTransform();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			return this.mUIGame4PlayerPokerWatch.GetPokerPanelShowHandPokerRectTransform();
		}
		return null;
	}

	/// <summary>
	/// Resolves through the same layout call as GetPokerPanelShowHandPokerRectTransform, so both
	/// methods return the same transform.
	/// </summary>
	public Transform GetBetChipRectTransform()
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				return this.mUIGame4PlayerPokerGame.GetPokerPanelShowHandPokerRectTransform();
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			return this.mUIGame4PlayerPokerWatch.GetPokerPanelShowHandPokerRectTransform();
		}
		return null;
	}

	/// <summary>
	/// Plays the control sound and writes a log line. No request is sent from here.
	/// </summary>
	private void OnInviteClick()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
		Debug.Log("邀请好友");
	}

	/// <summary>
	/// Requires the current mode's layout to be assigned, because it is called without a null
	/// check. Other modes do nothing.
	/// </summary>
	public void ShowPlayerState(float behindTime = 0f)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			this.mUIGame4PlayerPokerGame.ShowPlayerState(behindTime);
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch)
		{
			this.mUIGame4PlayerPokerWatch.ShowPlayerState(behindTime);
		}
	}

	/// <summary>
	/// Forwards only in game mode and only when the two layout references differ; otherwise the
	/// text is dropped.
	/// </summary>
	public void ShowPlayerTalk(string text, float behindTime)
	{
		if (this.mUIGame4PlayerPokerGame != this.mUIGame4PlayerPokerWatch && this.mMode == PlayerMode.enPlayerMode_Game)
		{
			this.mUIGame4PlayerPokerGame.ShowPlayerTalk(text, behindTime);
		}
	}

	public void ShowPlayerTalk1(string text, float behindTime)
	{
		if (this.mUIGame4PlayerPokerGame != this.mUIGame4PlayerPokerWatch && this.mMode == PlayerMode.enPlayerMode_Game)
		{
			this.mUIGame4PlayerPokerGame.ShowPlayerTalk(text, behindTime);
		}
	}

	/// <summary>
	/// Expects a seat whose two layout references differ. When they are the same, an error is
	/// logged with the chair and user id, but the cards are still forwarded, and the layout is
	/// called without a null check.
	/// </summary>
	public void SetPlayerCards(int[] pokerArray, bool isAnimation = false, float behindTime = 0f)
	{
		if (!this.IsLeastPlayer())
		{
			Debug.LogError(string.Concat(new object[]
			{
				"该Player不是0的玩家:",
				this.mChairID,
				":",
				this.mID,
				":"
			}));
		}
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			this.mUIGame4PlayerPokerGame.SetPlayerCards(pokerArray, isAnimation, behindTime);
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch)
		{
			this.mUIGame4PlayerPokerWatch.SetPlayerCards(pokerArray, isAnimation, behindTime);
		}
	}

	public void SetPlayerCards1(int[] pokerArray, bool isAnimation = false, float behindTime = 0f)
	{
		if (!this.IsLeastPlayer())
		{
			Debug.LogError(string.Concat(new object[]
			{
				"该Player不是0的玩家:",
				this.mChairID,
				":",
				this.mID,
				":"
			}));
		}
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			this.mUIGame4PlayerPokerGame.SetPlayerCards(pokerArray, isAnimation, behindTime);
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch)
		{
			this.mUIGame4PlayerPokerWatch.SetPlayerCards(pokerArray, isAnimation, behindTime);
		}
	}

	/// <summary>
	/// Holds the opposite expectation from SetPlayerCards: an error is logged when the layouts
	/// differ, and the cards are forwarded either way, with null checks.
	/// </summary>
	public void SetSelfCards(int[] pokerArray, bool isAnimation)
	{
		if (this.IsLeastPlayer())
		{
			Debug.LogError(string.Concat(new object[]
			{
				"该Player是0的玩家:",
				this.mChairID,
				":",
				this.mID,
				":"
			}));
		}
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetSelfCards(pokerArray, isAnimation);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetSelfCards(pokerArray, isAnimation);
		}
	}

	public void SetSelfCards1(int[] pokerArray, bool isAnimation)
	{
		if (this.IsLeastPlayer())
		{
			Debug.LogError(string.Concat(new object[]
			{
				"该Player是0的玩家:",
				this.mChairID,
				":",
				this.mID,
				":"
			}));
		}
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetSelfCards(pokerArray, isAnimation);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetSelfCards(pokerArray, isAnimation);
		}
	}

	/// <summary>
	/// Reads the room rules from the lobby's stored room-entry packet. That packet's fixRoomPrivate
	/// field is JSON, parsed here into FixRoomTexasInfo for minGold and maxGold.
	/// </summary>
	private void OnSitdownClick()
	{
		ClientProto.SC_CMD_ROOM_ENTER_body roomEnterBody = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterPack();
		ClientProto.FixRoomTexasInfo fixRoomTexasInfo = JsonUtility.FromJson<ClientProto.FixRoomTexasInfo>(roomEnterBody.roomInfo.fixRoomPrivate);
		// With minGold 1000, an account holding 800 coins gets the not-enough-money tip and
		// nothing opens; 1000 or more proceeds. This check is separate from the twice-bet-chip
		// rule in ShowSitdownButton.
		if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < fixRoomTexasInfo.minGold)
		{
			GameManager.ShowMessage(LMMonoSingleton<LocManager>.GetInstance().GetText(Localization.KEY_GAME4_SITDOWN_MONEY_NOT_ENOUGH), GameManager.EnDialogType.enType_Tip);
			return;
		}
		Debug.Log("坐下:" + this.mChairID);
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
		// The account balance read here goes to the take-coin page together with the room's min
		// and max, the game id, this seat's room id and chair id, and the fixed arguments 1, true
		// and 0.
		long coin = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
		// The page component is looked up only if the page opened. A missing page or component
		// ends the click without any message.
		GameObject pageObj = UIPageManager.OpenPage(UIPageManager.TakeCoinPageForVerticalPath);
		if (pageObj != null)
		{
			UITakeCoinPage takeCoinPage = pageObj.GetComponent<UITakeCoinPage>();
			if (takeCoinPage != null)
			{
				takeCoinPage.showChips(coin, fixRoomTexasInfo.minGold, fixRoomTexasInfo.maxGold, roomEnterBody.gameid, this.mRoomID, 1, this.mChairID, true, 0L);
			}
		}
	}

	/// <summary>
	/// Reinitializes the start-up chip stack; InitPlayerInfo calls this first.
	/// </summary>
	public void ResetPlayerChips()
	{
		this.mPlayerStartUpChip.Init();
	}

	public void ResetPlayerChips1()
	{
		this.mPlayerStartUpChip.Init();
	}

	public void SetPlayerChips(long chips)
	{
		Debug.LogError("SetChips:" + this.GetChairID() + ":" + chips);
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.SetDeskChip(chips);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.SetDeskChip(chips);
		}
	}

	/// <summary>
	/// Returns the current layout's desk chip, or 0 when that layout is missing or the mode matches
	/// neither. The turn total is not consulted.
	/// </summary>
	public long GetPlayerChips()
	{
		long result;
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				result = this.mUIGame4PlayerPokerGame.GetDeskChip();
			}
			else
			{
				result = 0L;
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			result = this.mUIGame4PlayerPokerWatch.GetDeskChip();
		}
		else
		{
			result = 0L;
		}
		return result;
	}

	public long GetPlayerChips1()
	{
		long result;
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				result = this.mUIGame4PlayerPokerGame.GetDeskChip();
			}
			else
			{
				result = 0L;
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			result = this.mUIGame4PlayerPokerWatch.GetDeskChip();
		}
		else
		{
			result = 0L;
		}
		return result;
	}

	/// <summary>
	/// Same effect as BetGold_GiveUp: both set the bet state to 0.
	/// </summary>
	public void BetGold_Reset()
	{
		this.mBetState = 0;
	}

	/// <summary>
	/// Forwards exactly as UpdatePlayerCombo does, to the current mode's layout.
	/// </summary>
	public void CombinationCards(TexaspokerProto.CmpPlayer _cmpPlayer, int[] _pokerArray)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			if (this.mUIGame4PlayerPokerGame != null)
			{
				this.mUIGame4PlayerPokerGame.UpdatePlayerCombo(_cmpPlayer, _pokerArray);
			}
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch && this.mUIGame4PlayerPokerWatch != null)
		{
			this.mUIGame4PlayerPokerWatch.UpdatePlayerCombo(_cmpPlayer, _pokerArray);
		}
	}

	public bool IsWatchPlayer1()
	{
		return false;
	}

	public void SetIsPlaying1(bool isBegin)
	{
		this.mIsPlaying = isBegin;
	}

	public bool IsLeastPlayer1()
	{
		return this.mUIGame4PlayerPokerWatch != this.mUIGame4PlayerPokerGame;
	}

	/// <summary>
	/// Same as ShowPlayerState, with the same requirement that the mode's layout be assigned.
	/// </summary>
	public void ShowPlayerState1(float behindTime = 0f)
	{
		if (this.mMode == PlayerMode.enPlayerMode_Game)
		{
			this.mUIGame4PlayerPokerGame.ShowPlayerState(behindTime);
		}
		else if (this.mMode == PlayerMode.enPlayerMode_Watch)
		{
			this.mUIGame4PlayerPokerWatch.ShowPlayerState(behindTime);
		}
	}

	/// <summary>
	/// Layout used in game mode. It may be the same component as mUIGame4PlayerPokerWatch;
	/// IsLeastPlayer and several hide calls compare the two references.
	/// </summary>
	[SerializeField]
	private UIGame4PlayerPoker mUIGame4PlayerPokerGame;

	/// <summary>
	/// Layout used in watch mode. Release and SetHisMemberInfo leave it inactive.
	/// </summary>
	[SerializeField]
	private UIGame4PlayerPoker mUIGame4PlayerPokerWatch;

	/// <summary>
	/// Root shown while the seat is occupied.
	/// </summary>
	[SerializeField]
	private GameObject mPokerRootObj;

	/// <summary>
	/// Shown on an empty seat in game mode.
	/// </summary>
	[SerializeField]
	private GameObject mInviteRootObj;

	/// <summary>
	/// Shown on an empty seat in watch mode through ShowSitdownButton.
	/// </summary>
	[SerializeField]
	private GameObject mSitdownRootObj;

	[SerializeField]
	private Button mInviteButton;

	[SerializeField]
	private Button mSitdownButton;

	[SerializeField]
	private UIGame4Talk mTalk;

	/// <summary>
	/// Chip stack used for the FOLD fly-out in Release and when no layout is active during a bet.
	/// ResetDeskChip hides it only at full y scale.
	/// </summary>
	[SerializeField]
	private UIGame4PlayerChip mPlayerStartUpChip;

	/// <summary>
	/// Read by most methods. A value other than game or watch makes the forwarders do nothing.
	/// </summary>
	private PlayerMode mMode;

	/// <summary>
	/// Stays -1 until SetPlayer stores a chair. It is passed to the take-coin page on sit-down.
	/// </summary>
	private int mChairID = -1;

	private string mID = string.Empty;

	private string mName = string.Empty;

	/// <summary>
	/// Set by SetPlayer and sent with the sit-down request. InitPlayerProperty does not clear it.
	/// </summary>
	private string mRoomID;

	/// <summary>
	/// Running bet total for the current turn.
	/// </summary>
	private long mTurnAllChip;

	/// <summary>
	/// Holds an ETexasWinType value cast to int, or a raw value from SetBetState or SetDianDi.
	/// </summary>
	private int mBetState;

	/// <summary>
	/// Cleared by Release and SetPlayerMode; set to true only through SetIsPlaying or
	/// SetIsPlaying1.
	/// </summary>
	private bool mIsPlaying;
}
