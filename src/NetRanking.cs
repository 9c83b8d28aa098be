/*
 * Uploads the player's saved high score for one play mode to an NCMB class, then downloads and
 * lists the top scores from that class. GetValues fills the shared fields className, score, okDoor
 * and layout, which both Send and Receive read. Send either skips the upload and only shows the
 * ranking, updates the object whose id was saved with ES2, or creates a new object and saves its
 * id. Receive rebuilds the list and highlights the row whose ObjectId matches the saved id. Send
 * disables both buttons first, and each path shown ends in Init, which re-enables them after
 * resetDelayTime.
 */
using System;
using System.Collections.Generic;
using NCMB;
using UnityEngine;
using UnityEngine.UI;

public class NetRanking : MonoBehaviour
{
	[SerializeField]
	private Button backButton;

	[SerializeField]
	private Button receiveButton;

	[SerializeField]
	private Transform rankListDataParent;

	[SerializeField]
	private GameObject rankListDataPrefab;

	[SerializeField]
	private Text myRankText;

	[SerializeField]
	private Text myNameText;

	[SerializeField]
	private Text noticeText;

	/// <summary>
	/// Scores below this are not uploaded, but the ranking is still fetched and shown.
	/// </summary>
	public int sendLowerScore = 1000;

	/// <summary>
	/// Row cap for the ranking query; it is also the upper bound of the last congratulation band in
	/// Receive.
	/// </summary>
	public int rankGetLimit = 100;

	/// <summary>
	/// Seconds that Init waits before Reset re-enables the buttons.
	/// </summary>
	public float resetDelayTime = 1f;

	private int score;

	private int okDoor;

	/// <summary>
	/// These keep their previous values if GetValues gets a type that matches neither case.
	/// </summary>
	private string className = string.Empty;

	private string playerName = string.Empty;

	private string layout = string.Empty;

	private void OnEnable()
	{
		// Reread on each enable so a name changed in settings shows up here.
		playerName = GameDataManager.GetString(GameDataManager.ID.PlayerName);
		myNameText.text = playerName;
	}

	private void SetButtonsInteractable(bool interactable)
	{
		backButton.interactable = interactable;
		receiveButton.interactable = interactable;
	}

	private void GetValues(PlaySceneManager.PLAY_TYPE type)
	{
		switch (type)
		{
			case PlaySceneManager.PLAY_TYPE.SPEED:
				className = "SpeedModeClass";
				score = GameDataManager.GetInt(GameDataManager.ID.SpeedModeHighScore);
				okDoor = GameDataManager.GetInt(GameDataManager.ID.SpeedModeOKDoor);
				layout = GameDataManager.GetString(GameDataManager.ID.SpeedModeLayout);
				break;

			case PlaySceneManager.PLAY_TYPE.LIFE:
				className = "LifeModeClass";
				score = GameDataManager.GetInt(GameDataManager.ID.LifeModeHighScore);
				okDoor = GameDataManager.GetInt(GameDataManager.ID.LifeModeOKDoor);
				layout = GameDataManager.GetString(GameDataManager.ID.LifeModeLayout);
				break;
		}
	}

	private void RemoveAllRankListData()
	{
		// Destroy takes effect at the end of the frame, so removing children while enumerating
		// them does not disturb the loop.
		foreach (Transform item in rankListDataParent)
		{
			Destroy(item.gameObject);
		}
	}

	/// <summary>
	/// Takes an int so it can be wired from UI events; it is cast to PLAY_TYPE.
	/// </summary>
	[EnumAction(typeof(PlaySceneManager.PLAY_TYPE))]
	public void Send(int type)
	{
		SetButtonsInteractable(false);
		GetValues((PlaySceneManager.PLAY_TYPE)type);

		NCMBObject ncmbObject = new NCMBObject(className);
		ncmbObject["name"] = playerName;
		ncmbObject["score"] = score;
		ncmbObject["okdoor"] = okDoor;
		ncmbObject["layout"] = layout;

		// Without a name the upload is skipped; sendFlag makes Receive rerun GetValues before it
		// queries.
		if (string.IsNullOrEmpty(playerName) || playerName.Length < 1)
		{
			noticeText.text = "設定画面から名前を設定してください。";
			Receive(type, sendFlag: true);
		}
		else if (score < sendLowerScore)
		{
			noticeText.text = "スコア" + sendLowerScore + "以上から登録可能です。";
			Receive(type, sendFlag: true);
		}
		else
		{
			noticeText.text = "通信中…";
			// A saved object id means this device has submitted before, so that object is looked
			// up before it is overwritten.
			if (ES2.Exists(GameDataManager.FILE_NAME + "?tag=" + className))
			{
				// Setting ObjectId makes SaveAsync update the existing record instead of creating
				// one.
				ncmbObject.ObjectId = ES2.Load<string>(GameDataManager.FILE_NAME + "?tag=" + className + GameDataManager.PASSWORD_TAG);
				NCMBQuery<NCMBObject> ncmbQuery = new NCMBQuery<NCMBObject>(className);
				ncmbQuery.WhereEqualTo("objectId", ncmbObject.ObjectId);
				ncmbQuery.FindAsync(delegate (List<NCMBObject> objList, NCMBException e)
				{
					if (e == null)
					{
						// The saved id no longer exists on the server, so it is deleted and the
						// next Send creates a fresh object.
						if (objList.Count == 0)
						{
							ES2.Delete(GameDataManager.FILE_NAME + "?tag=" + className + GameDataManager.PASSWORD_TAG);
							noticeText.text = "【送信エラー】再度お試しください。";
							Init();
						}
						else
						{
							ncmbObject.SaveAsync(delegate (NCMBException e2)
							{
								Debug.Log("【SEND】" + playerName);
								if (e2 != null)
								{
									noticeText.text = "【送信エラー】" + e2.ToString();
									Init();
								}
								else
								{
									Receive(type, sendFlag: true);
								}
							});
						}
					}
					else
					{
						noticeText.text = "【送信エラー】" + e.ToString();
						Init();
					}
				});
			}
			else
			{
				// First submission: the new ObjectId is stored locally only after the save
				// succeeds.
				ncmbObject.SaveAsync(delegate (NCMBException e)
				{
					if (e != null)
					{
						noticeText.text = "【送信エラー】" + e.ToString();
						Init();
					}
					else
					{
						ES2.Save<string>(ncmbObject.ObjectId, GameDataManager.FILE_NAME + "?tag=" + className + GameDataManager.PASSWORD_TAG);
						Receive(type);
					}
				});
			}
		}
	}

	[EnumAction(typeof(PlaySceneManager.PLAY_TYPE))]
	private void Receive(int type, bool sendFlag = false)
	{
		RemoveAllRankListData();
		if (sendFlag)
		{
			GetValues((PlaySceneManager.PLAY_TYPE)type);
		}
		NCMBObject ncmb = new NCMBObject(className);
		ncmb["name"] = playerName;
		ncmb["score"] = score;
		ncmb["okdoor"] = okDoor;
		ncmb["layout"] = layout;
		NCMBQuery<NCMBObject> ncmbQuery = new NCMBQuery<NCMBObject>(className);
		// The results come back ordered by score with the highest first, so a row's rank is its
		// position plus one.
		ncmbQuery.OrderByDescending("score");
		ncmbQuery.Limit = rankGetLimit;
		string myObjectId = string.Empty;
		// The local id is read before the async query so the callback can match this device's row.
		if (ES2.Exists(GameDataManager.FILE_NAME + "?tag=" + className))
		{
			myObjectId = ES2.Load<string>(GameDataManager.FILE_NAME + "?tag=" + className + GameDataManager.PASSWORD_TAG);
		}
		ncmbQuery.FindAsync(delegate (List<NCMBObject> objList, NCMBException e)
		{
			if (e != null)
			{
				noticeText.text = "【受信エラー】" + e.ToString();
				Init();
			}
			else
			{
				// A submitted player whose row is not in the list is out of rank; a matched row below
				// overwrites this.
				myRankText.text = string.Empty;
				if (myObjectId != string.Empty)
				{
					noticeText.text = "残念ランク外…頑張れー!";
				}
				int rank = 1;
				foreach (NCMBObject item in objList)
				{
					GameObject obj = Instantiate(rankListDataPrefab, Vector3.zero, Quaternion.identity, rankListDataParent);
					RankListData rankListData = obj.GetComponent<RankListData>();
					// Every value is converted to a string before it is displayed.
					rankListData.SetText(string.Empty + rank, string.Empty + Convert.ToString(item["name"]), string.Empty + Convert.ToInt32(item["score"]), string.Empty + Convert.ToInt32(item["okdoor"]), string.Empty + Convert.ToString(item["layout"]));
					if (myObjectId != string.Empty && myObjectId == item.ObjectId)
					{
						rankListData.HighlightText();
						myRankText.text = string.Empty + rank;
						// Example: a match at position 7 shows the TOP10 message, and with
						// rankGetLimit 100 a match at 60 shows the within-100 message.
						if (rank == 1)
						{
							noticeText.text = "祝・1位!!!";
						}
						else if (rank == 2)
						{
							noticeText.text = "祝・2位!!";
						}
						else if (rank == 3)
						{
							noticeText.text = "祝・3位!";
						}
						else if (rank >= 4 && rank <= 10)
						{
							noticeText.text = "TOP10入り!すごーい!";
						}
						else if (rank >= 11 && rank <= 50)
						{
							noticeText.text = "TOP50入り！まだいけるぞ！";
						}
						else if (rank >= 51 && rank <= rankGetLimit)
						{
							noticeText.text = rankGetLimit + "以内にランクイン！";
						}
						else
						{
							noticeText.text = "残念ランク外…頑張れー!";
						}
					}
					rank++;
				}
				Init();
			}
		});
	}

	/// <summary>
	/// Reset is called by name through Invoke, so the method name must stay "Reset".
	/// </summary>
	private void Init()
	{
		Invoke("Reset", resetDelayTime);
	}

	private void Reset()
	{
		SetButtonsInteractable(true);
	}
}
