/*
 * A real-time multiplayer test screen with three panels, Ready, Game and Result, shown through
 * goState. Connecting, matching and leaving a room report back through callbacks that toggle
 * buttons. When the match starts, the Game panel labels each room participant and a countdown
 * runs; the Result panel then copies the final scores. Each AddScore sends this player's score as
 * JSON, and DidSendData decodes a header to route score packets to the right label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SA.Common.Pattern;

namespace BaseFrame
{
	/// <summary>
	/// Common header of the packets. packetType selects the concrete type when decoding, and
	/// playerListIndex names the sender's slot in the room's participant list.
	/// </summary>
	public class PacketHead
	{
		public int packetType;	// 0 : 내정보, 1 : 점수
		public int playerListIndex;
	}

	public class PacketPlayerInfo : PacketHead
	{
		public Texture2D playerImage;
		public string playerID;		//google id
		public string playerName;
		public string multiStatus;
		public string partisipantId;
	}

	public class PacketScoreInfo : PacketHead
	{
		public int score;
	}

	/// <summary>
	/// 구글 멀티 기능 테스테
	/// </summary>
	public class PlatformExample_Multi : IBaseUi
	{
		/// <summary>
		/// Each value indexes goState, so goState needs at least three entries in this order.
		/// </summary>
		private enum eMultiState { Ready, Game, Result }
		/// <summary>
		/// Values start at 0 for PlayerInfo so that they match the packetType codes noted on
		/// PacketHead.
		/// </summary>
		private enum ePacketType { None = -1, PlayerInfo, SocreInfo }
		private eMultiState eState;
		public GameObject[] goState;
		private List<PacketPlayerInfo> listPlayerData;
		private const int MAX_MULTI_GAME_TIME = 5;
		private int remainGameTime;
		/// <summary>
		/// The local player's slot in currentRoom.participants, found in SetState(Game). It is the
		/// label index for AddScore and is written into sent packets.
		/// </summary>
		private int playerListIndex;
		private int score;

		void Awake()
		{
			InitInternalButton();
			InitInternalLabel();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		void Start()
		{	
			SetInfo("Player Disconnected");
			// Created here; BtnBack clears it when leaving Result.
			this.listPlayerData = new List<PacketPlayerInfo>();
			SetState(eMultiState.Ready);
		}

		private void SetState(eMultiState _state)
		{
			// All three panels are hidden first, so only the new state's panel stays active.
			goState[(int)eMultiState.Ready].SetActive(false);
			goState[(int)eMultiState.Game].SetActive(false);
			goState[(int)eMultiState.Result].SetActive(false);
			eState = _state;
			goState[(int)eState].SetActive(true);

			switch(_state)
			{
				case eMultiState.Ready:

					// Entering Ready zeros the local score, so the next game starts from 0.
					score = 0;
					break;

				case eMultiState.Game:

					for(int i = 0; i < GooglePlayRTM.Instance.currentRoom.participants.Count; ++i)
					{
						this.Labels["Text_PlayerId_" + i].text = GooglePlayRTM.Instance.currentRoom.participants[i].playerId;
						this.Labels["Text_Id_" + i].text = GooglePlayRTM.Instance.currentRoom.participants[i].id;
						this.Labels["Text_Name_" + i].text = GooglePlayRTM.Instance.currentRoom.participants[i].DisplayName;
						// Every slot shows the local score, which is 0 after passing through
						// Ready.
						this.Labels["Text_Score_" + i].text = score.ToString();

						// Only the participant whose playerId equals the signed-in player's gets a
						// visible add-score button, and that index becomes playerListIndex.
						if(GooglePlayManager.Instance.player.playerId.Equals(GooglePlayRTM.Instance.currentRoom.participants[i].playerId))
						{
							playerListIndex = i;
							this.Buttons["Button_AddScore_" + i].gameObject.SetActive(true);
							this.Labels["Text_PlayerInfo"].text = "name: " + GooglePlayManager.Instance.player.name + " playerId: " + GooglePlayManager.Instance.player.playerId + " listIndex: " + i;
						}
						else
						{
							this.Buttons["Button_AddScore_" + i].gameObject.SetActive(false);
						}
					}

					remainGameTime = MAX_MULTI_GAME_TIME;
					StartGameTimer();

					break;

				case eMultiState.Result:

					for(int i = 0; i < GooglePlayRTM.Instance.currentRoom.participants.Count; ++i)
					{
						this.Labels["Text_Result_PlayerId_" + i].text = GooglePlayRTM.Instance.currentRoom.participants[i].playerId;
						this.Labels["Text_Result_Id_" + i].text = GooglePlayRTM.Instance.currentRoom.participants[i].id;
						this.Labels["Text_Result_Name_" + i].text = GooglePlayRTM.Instance.currentRoom.participants[i].DisplayName;
						// Final scores are copied from the Game labels, which hold both local
						// presses and scores received through DidSendData.
						this.Labels["Text_Result_Score_" + i].text = this.Labels["Text_Score_" + i].text;
					}

					break;
			}
		}

		private void SetPlayerScore(int _listPlayerIndex, int _score)
		{
			this.Labels["Text_Score_" + _listPlayerIndex].text = _score.ToString();
		}

		private void SetGameTimer()
		{
			this.Labels["Text_MultiGameTimer"].text = string.Format("Time : {0}", remainGameTime);
		}

		private void StartGameTimer()
		{
			SetGameTimer();

			// The decrement comes after the display. Starting from 5, the label shows 5, 4, 3, 2,
			// 1 and 0 on calls one second apart, and the call that shows 0 takes the value to -1
			// and enters Result.
			--remainGameTime;

			if(remainGameTime < 0)
			{
				// Stops any pending invoke of this method before the state switch.
				CancelInvoke("StartGameTimer");
				SetState(eMultiState.Result);
			}
			else
			{
				// Reschedules itself by method name through Unity's Invoke, so renaming the method
				// breaks the timer.
				Invoke("StartGameTimer", 1f);
			}
		}

		// 뒤로가기 버튼 리스너 등록
		public void Open()
		{
			// 뒤로가기 버튼 리스너 등록
			UiNavigation.Instance.RegisterBackEvent(BtnBack);

			this.gameObject.SetActive(true);
			SetInfo("Init");

			bool bConnected = BF_Platform.Instance.IsConnectedMulti();
			if(bConnected == true)
			{
				DidConnected();
			}
			else
			{
				DidDisconnected();
			}
		}

		private void SetInfo(string _info)
		{
			BF_App.DebugLog(_info);
			this.Labels["Text_Status"].text = _info;
		}


		//'뒤로가기' 버튼 리스너
		public void BtnBack()
		{
			BF_App.DebugLog("BtnBack");

			switch(this.eState)
			{
				case eMultiState.Ready:

					// 뒤로가기 버튼 리스너 해제
					UiNavigation.Instance.UnregisterBackEvent(BtnBack);

					this.gameObject.SetActive(false);
					break;

				case eMultiState.Game:

					// 게임 도중이니 돌아가기 없음

					break;

				case eMultiState.Result:

					// Leaving the room resets the match buttons through the DidExitRoom callback
					// before returning to Ready.
					LeaveRoomMulti();
					listPlayerData.Clear();
					SetState(eMultiState.Ready);
					break;
			}
		}

		public void SetConnectToggle()
		{
			if(BF_Platform.Instance.IsConnectedMulti() == false)
			{   	
				SetInfo("Set Connect");
				BF_Platform.Instance.ConnectMulti(DidConnected);
			}
			else
			{
				SetDisconnect();
			}
		}

		private void SetDisconnect()
		{
			SetInfo("Set Disconnect");
			BF_Platform.Instance.DisconnectMulti(DidDisconnected);
		}

		public void ShowWatingMultiRoom()
		{
			SetInfo("ShowWatingMultiRoom");

			BF_Platform.Instance.ShowWatingMultiRoom();
		}

		public void LeaveRoomMulti()
		{
			SetInfo("LeaveRoomMulti");

			BF_Platform.Instance.LeaveRoomMulti(DidExitRoom);
		}

		public void FindMatchMulti()
		{
			SetInfo("FindMatchMulti");

			// Both player counts are passed minus one: if the minimum were 2 and the maximum 4,
			// the call would get 1 and 3. The last three arguments are the match, player-info and
			// game-start callbacks.
			BF_Platform.Instance.FindMatchMulti(BF_Define.MIN_MULTI_PLAYER_COUNT - 1, BF_Define.MAX_MULTI_PLAYER_COUNT - 1, DidFindMatch, SetPlayersInfo, StartMultiGame);
		}

		public void InviteFriendsMulti()
		{
			BF_Platform.Instance.InviteFriendsMulti(BF_Define.MIN_MULTI_PLAYER_COUNT - 1, BF_Define.MAX_MULTI_PLAYER_COUNT - 1);
		}

		public void AddScore()
		{
			// The local score is shown in this player's own slot before being sent to the room.
			score++;
			this.SetPlayerScore(playerListIndex, score);
			SendData_ScoreInfo();
		}

		public void SendData_ScoreInfo()
		{
			string sendString = string.Empty;

			PacketScoreInfo packetData = new PacketScoreInfo();
			// Casting the enum writes 1, the code that DidSendData checks to take the score
			// branch.
			packetData.packetType = (int)ePacketType.SocreInfo;
			packetData.playerListIndex = this.playerListIndex;
			packetData.score = this.score;
			// JsonUtility serializes public fields, so the inherited header fields and the score
			// all go into the string.
			sendString = JsonUtility.ToJson(packetData);

			SetInfo("데이타 전송 strData: " + sendString);

			BF_Platform.Instance.SendMultiData(sendString, DidSendData);
		}

		public void StartMultiGame()
		{
			SetInfo("StartMultiGame");
			SetState(eMultiState.Game);
		}
		
		public void SetPlayersInfo()
		{
			for(int i=0; i < GooglePlayRTM.Instance.currentRoom.participants.Count; ++i)
			{
				BF_App.DebugLog("[PlatformExample_Multi] SetPlayersInfo [" + i + "] name: " + GooglePlayRTM.Instance.currentRoom.participants[i].DisplayName
				+ " participantsID: " + GooglePlayRTM.Instance.currentRoom.participants[i].id
				+ " status: " + GooglePlayRTM.Instance.currentRoom.participants[i].Status);
			}
		}

		public void SetResult()
		{
			SetState(eMultiState.Result);
		}

		private void DidConnected()
		{
			SetInfo("연결 성공 됨");
			// Connecting only enables matching; the room buttons stay as they were until
			// DidFindMatch runs.
			this.Buttons["Button_Match"].interactable = true;
			this.Labels["Text_BtnConnect"].text = "연결해제";

			this.Labels["Text_PlayerInfo"].text = "name: " + GooglePlayManager.Instance.player.name + " playerId: " + GooglePlayManager.Instance.player.playerId;
		}

		private void DidDisconnected()
		{
			SetInfo("연결 해제 됨");
			this.Buttons["Button_Match"].interactable = false;
			this.Buttons["Button_Connect"].interactable = true;
			this.Buttons["Button_ShowWaitRoom"].interactable = false;
			this.Buttons["Button_LeaveRoom"].interactable = false;

			this.Labels["Text_BtnConnect"].text = "연결하기";
			this.Labels["Text_PlayerInfo"].text = string.Empty;
		}

		private void DidFindMatch(bool _bSuccess)
		{
			if(_bSuccess)
			{
				SetInfo("매칭 성공 - 방 입장");
				this.Buttons["Button_Match"].interactable = false;
				this.Buttons["Button_ShowWaitRoom"].interactable = true;
				this.Buttons["Button_LeaveRoom"].interactable = true;
			}
			else
			{
				SetInfo("매칭(방 입장) 안됨");
				this.Buttons["Button_Match"].interactable = true;
				this.Buttons["Button_ShowWaitRoom"].interactable = false;
				this.Buttons["Button_LeaveRoom"].interactable = false;
			}
		}

		private void DidExitRoom()
		{
			// Leaving a room reuses the failed-match state: matching is enabled and the room
			// buttons are disabled.
			DidFindMatch(false);
		}

		private void DidSendData(string _name, string _data)
		{
			SetInfo("받은 데이타 sender name: " + _name + " data: " + _data);

			// Decodes only the header first to read packetType, then decodes again as the concrete
			// type; other packet types are ignored.
			var head = BF_Platform.Instance.UnPacking<PacketHead>(_data);


			switch((ePacketType)head.packetType)
			{
				case ePacketType.SocreInfo:

					var scoreInfo = BF_Platform.Instance.UnPacking<PacketScoreInfo>(_data);
					// The sender's slot index from the packet picks which score label changes.
					SetPlayerScore(scoreInfo.playerListIndex, scoreInfo.score);
					break;
			}
			
		}


	}//--
}//--
