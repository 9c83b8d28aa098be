/*
 * Drives one round of play as a state machine that runs through waiting, ready, play and game
 * over, timed by mainTime, which ChangeScene zeroes on every transition. A round ends when the
 * countdown reaches zero in SPEED mode, or when lives run out in LIFE mode. On game over it stores
 * the last-play results, updates that mode's high score and play count, saves, and switches to the
 * result panel, once per round. Reset, run from Start, OnEnable or by callers, rebuilds the round
 * for the current type and layout. Nothing advances while init.isRunning is false.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プレイシーンのマネージャクラス
/// </summary>
public class PlaySceneManager : MonoBehaviour
{
	// プレイ中のシーン
	public enum PLAY_SCENE
	{
		/// <summary>
		/// WAITING is the field's default value. Scenes advance in declaration order, and each
		/// scene's threshold is measured from entry into that scene.
		/// </summary>
		WAITING = 0,	// 待機画面
		READY,			// レディゴー
		PLAY,			// プレイ中
		GAMEOVER,		// ゲームオーバー
	}

	// やりこみ度
	public enum PLAY_TYPE
	{
		/// <summary>
		/// SetType casts incoming ints to these values, so 0 selects SPEED and 1 selects LIFE. Any
		/// other int still casts, and then matches neither the SPEED nor the LIFE branches in this
		/// class.
		/// </summary>
		SPEED = 0,		// スピート
		LIFE			// ライフ
	}

	// やりこみ度
	public PLAY_TYPE type;

	// シーン
	public PLAY_SCENE scene;

	// スコアのセーブフラグ
	bool saveFlag;

	// 初期化データ
	[SerializeField]
	private Init init;

	// ドア生成クラス
	[SerializeField]
	private DoorGenerator doorGen;

	// タイムカウント
	[SerializeField]
	private GameObject timeCountObj;
	/// <summary>
	/// Looked up from its GameObject in OnEnable or Start rather than assigned in the Inspector;
	/// life below works the same way.
	/// </summary>
	TimeCount timeCount;

	// ライフ
	[SerializeField]
	private GameObject lifeObj;
	Life life;

	// タイマーのメインタイム
	float mainTime;

	// パネルチェンジャー
	[SerializeField]
	private PanelChanger panelChanger;

	// プレイ時間
	public float playTime = 30f;

	// 初期ライフ
	public int initLife = 3;

	// スコア
	[SerializeField]
	private Score score;

	// プレイ中に使用するボタン
	[SerializeField]
	private Button[] playButtons;

	// ポップアップ
	[SerializeField]
	private PopUpText popUpText;

	// 開始までにかかる時間
	[SerializeField]
	private float waitingTime;

	// 始める時間
	[SerializeField]
	private float readyTime;

	// RETRYが見えるようになる時間
	[SerializeField]
	private float gameoverTime;

	// ライフなど数値の入ったテキスト
	[SerializeField]
	private Text variableTitle;

	// OKドア
	[SerializeField]
	private OKDoor okDoor;

	// プレイボタンのレイアウト
	[SerializeField]
	private PlayButtonsLayout playButtonsLayout;

	// オプションレイアウト
	[SerializeField]
	private GameObject opLeftPanel;
	[SerializeField]
	private GameObject opCenterPanel;
	[SerializeField]
	private GameObject opRightPanel;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// 時間カウント
		if (timeCount == null)
		{
			// 非表示で初期化を防いでいたので表示させる
			timeCountObj.SetActive(true);
			timeCount = timeCountObj.GetComponent<TimeCount>();
		}

		// ライフ
		if (life == null)
		{
			// 非表示で初期化を防いでいたので表示させる
			lifeObj.SetActive(true);
			life = lifeObj.GetComponent<Life>();
		}

		// リセットする
		Reset();
	}

	/// <summary>
	/// On first activation Unity runs OnEnable before Start, so this is where the components are
	/// fetched and the round is reset; Start then only resets again. Every later re-enable resets
	/// the round. Both objects are switched on here, and Reset then hides the one the current type
	/// doesn't use.
	/// </summary>
	void OnEnable()
	{
		// 時間カウント
		if (timeCount == null)
		{
			// 非表示で初期化を防いでいたので表示させる
			timeCountObj.SetActive(true);
			timeCount = timeCountObj.GetComponent<TimeCount>();
		}

		// ライフ
		if (life == null)
		{
			// 非表示で初期化を防いでいたので表示させる
			lifeObj.SetActive(true);
			life = lifeObj.GetComponent<Life>();
		}

		// リセットする
		Reset();
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		#region エラー処理
		// 初期化されていない
		if (!init.isRunning)
		{
			// 抜ける
			return;
		}

		// タイマー更新
		mainTime += Time.deltaTime;
		#endregion

		// Each case compares mainTime against its own threshold. Because ChangeScene zeroes
		// mainTime, a waitingTime of 1 and a readyTime of 2 start play 3 seconds after a reset.
		switch (scene)
		{
			// 待機シーン
			case PLAY_SCENE.WAITING:
				// 待機時間が経過した
				if (mainTime >= waitingTime)
				{
					// レディに切り替える
					ChangeScene(PLAY_SCENE.READY);

					// ポップアップ
					popUpText.Play();
				}
				break;

			// レディシーン
			case PLAY_SCENE.READY:
				// 用意の時間が経過した
				if (mainTime >= readyTime)
				{
					// プレイに切換える
					ChangeScene(PLAY_SCENE.PLAY);

					// ドアを生成
					doorGen.Next();

					// プレイ種別リミットなら
					if (type == PLAY_TYPE.SPEED)
					{
						// タイマースタート
						timeCount.Play();
					}

					// ポップアップ終了
					popUpText.End();
				}
				// In SPEED mode the countdown starts only here, so waiting and ready time never
				// use up playTime. LIFE mode never starts it.
				break;

			// プレイシーン
			case PLAY_SCENE.PLAY:
					// オプションパネル：中央を非表示
					if (opCenterPanel.activeInHierarchy)
					{
						// Checked on every frame of play. The activeInHierarchy test avoids
						// repeated SetActive calls, and Reset shows the panel that matches the
						// layout again for the next round.
						opCenterPanel.SetActive(false);
					}

					// オプションパネル：左を非表示
					if (opLeftPanel.activeInHierarchy)
					{
						opLeftPanel.SetActive(false);
					}

					// オプションパネル：右を非表示
					if (opRightPanel.activeInHierarchy)
					{
						opRightPanel.SetActive(false);
					}


				// プレイ種別リミットなら
				if (type == PLAY_TYPE.SPEED)
				{
					// 時間が経過した
					if (timeCount.time <= 0)
					{
						// ゲームオーバー画面に切換える
						ChangeScene(PLAY_SCENE.GAMEOVER);

						// ポップアップ
						popUpText.Reset();
						popUpText.SetText("ゲームオーバー");
						popUpText.centerColor = new Color32(200, 48, 64, 255);
						popUpText.Play();
						// endPos is set after Play. The popup only reads endPos in its END scene,
						// after it has moved toward centerPos.
						popUpText.endPos = new Vector2(0, 100);
					}
				}
				// プレイ種別ドア数なら
				else if (type == PLAY_TYPE.LIFE)
				{
					// ライフが足りない
					if (life.count <= 0)
					{
						// ゲームオーバー画面に切換える
						ChangeScene(PLAY_SCENE.GAMEOVER);

						// ポップアップ
						popUpText.Reset();
						popUpText.SetText("ゲームオーバー");
						popUpText.centerColor = new Color32(200, 48, 64, 255);
						popUpText.Play();
						// Same popup sequence as the SPEED branch, triggered when lives reach zero
						// or below.
						popUpText.endPos = new Vector2(0, 100);
					}
				}
				break;

			// ゲームオーバー
			case PLAY_SCENE.GAMEOVER:
				// スコアのセーブ
				if ((int)mainTime == (int)gameoverTime)
				{ 
					// スコアのセーブフラグがfalse
					if (!saveFlag)
					{
						// 値を設定
						GameDataManager.Set(GameDataManager.ID.LastPlayType, type.ToString());
						// This block runs while the truncated times match. For example, a
						// gameoverTime of 2.5 lets it run from mainTime 2.0 up to just under 3.0.
						// saveFlag, which only Reset clears, limits the save to the first such
						// frame.
						GameDataManager.Set(GameDataManager.ID.LastPlayScore, score.score);
						GameDataManager.Set(GameDataManager.ID.LastPlayOKDoor, okDoor.count);
						// Play type and layout are stored as enum names, not numbers.
						GameDataManager.Set(GameDataManager.ID.LastPlayLayout, playButtonsLayout.layoutType.ToString());

						// The record is replaced only when this score is strictly higher, so a tie
						// keeps the earlier round's OK door count and layout. The popup text
						// changes only on a new record.
						int highScore = 0;
						// プレイ種別リミットなら
						if (type == PLAY_TYPE.SPEED)
						{
							highScore = GameDataManager.GetInt(GameDataManager.ID.SpeedModeHighScore);

							// ハイスコアを更新
							if (highScore < score.score)
							{
								// 値を設定
								GameDataManager.Set(GameDataManager.ID.SpeedModeHighScore, score.score);
								GameDataManager.Set(GameDataManager.ID.SpeedModeOKDoor, okDoor.count);
								GameDataManager.Set(GameDataManager.ID.SpeedModeLayout, playButtonsLayout.layoutType.ToString());

								// ポップアップ
								popUpText.SetText("ハイスコア");
							}

							// プレイ回数を更新
							GameDataManager.Set(GameDataManager.ID.SpeedModePlayCount
								, GameDataManager.GetInt(GameDataManager.ID.SpeedModePlayCount) + 1);
						}
						// プレイ種別ドア数なら
						else if(type == PLAY_TYPE.LIFE)
						{
							// LIFE mode keeps its own record, OK door count, layout and play
							// counter under separate IDs.
							highScore = GameDataManager.GetInt(GameDataManager.ID.LifeModeHighScore);

							// ハイスコアを更新
							if (highScore < score.score)
							{
								// 値を設定
								GameDataManager.Set(GameDataManager.ID.LifeModeHighScore, score.score);
								GameDataManager.Set(GameDataManager.ID.LifeModeOKDoor, okDoor.count);
								GameDataManager.Set(GameDataManager.ID.LifeModeLayout, playButtonsLayout.layoutType.ToString());

								// ポップアップ
								popUpText.SetText("ハイスコア");
							}

							// プレイ回数を更新
							GameDataManager.Set(GameDataManager.ID.LifeModePlayCount
								, GameDataManager.GetInt(GameDataManager.ID.LifeModePlayCount) + 1);
						}

						// ゲームデータをセーブ
						GameDataManager.Save();

						// ポップアップテキストの位置を設定
						popUpText.centerPos = new Vector2(0, 100);

						// 遷移パネルをリザルトパネルに変更する
						panelChanger.ChangePanel((int)PanelManager.Name.Result);

						// スコアのセーブフラグ : true
						saveFlag = true;
					}
				}
				// リトライボタンが出現
				else if (mainTime >= gameoverTime)
				{
				}
				break;
		}
	}

	/// <summary>
	/// リセット処理
	/// </summary>
	public void Reset()
	{
		// スコアのセーブフラグ : false
		saveFlag = false;

		// ポップアップテキストの位置を設定
		popUpText.centerPos = new Vector2(0, 36);

		// 待機シーンに変更
		ChangeScene(PLAY_SCENE.WAITING);

		// タイマーを0に戻す
		mainTime = 0;

		// プレイ種別リミットなら
		if (type == PLAY_TYPE.SPEED)
		{
			// 時間カウントを表示
			timeCountObj.SetActive(true);

			// ライフを非表示
			lifeObj.SetActive(false);

			// テキストの変更
			variableTitle.text = "タイム";

			// 初期化
			timeCount.Reset(playTime);
			// Pausing keeps the full playTime on the clock until READY ends and calls
			// timeCount.Play.
			timeCount.Pause();
		}
		// プレイ種別ドア数なら
		else if(type == PLAY_TYPE.LIFE)
		{
			// 時間カウントを非表示
			timeCountObj.SetActive(false);

			// ライフを表示
			lifeObj.SetActive(true);

			// テキストの変更
			variableTitle.text = "ライフ";

			// 初期化
			life.SetCount(initLife);
		}

		// スコアを初期化
		score.Reset();

		// ドア生成を初期化
		doorGen.Reset();

		// ポップアップテキストを初期化
		popUpText.Reset();
		// Set after popUpText.Reset, so this text and its target colour are what the popup shows
		// when WAITING ends and Play is called.
		popUpText.SetText("ヨーイ");
		popUpText.centerColor = new Color32(48, 64, 200, 255);

		// オプションパネル：中央に表示
		if (playButtonsLayout.layoutType == PlayButtonsLayout.LAYOUT_TYPE.CENTER)
		{
			// The one option panel that matches the layout is shown. A layout other than these
			// three leaves all panels as they were.
			opCenterPanel.SetActive(true);
			opLeftPanel.SetActive(false);
			opRightPanel.SetActive(false);
		}
		// オプションパネル：左に表示
		else if (playButtonsLayout.layoutType == PlayButtonsLayout.LAYOUT_TYPE.LEFT)
		{
			opCenterPanel.SetActive(false);
			opLeftPanel.SetActive(true);
			opRightPanel.SetActive(false);
		}
		// オプションパネル：右に表示
		else if (playButtonsLayout.layoutType == PlayButtonsLayout.LAYOUT_TYPE.RIGHT)
		{
			opCenterPanel.SetActive(false);
			opLeftPanel.SetActive(false);
			opRightPanel.SetActive(true);
		}
	}

	/// <summary>
	/// プレイ種別をセット
	/// </summary>
	/// <param name="type">プレイ種別</param>
	[EnumAction(typeof(PLAY_TYPE))]
	public void SetType(int type)
	{
		// プレイ種別をセット
		this.type = (PLAY_TYPE)type;
	}

	/// <summary>
	/// シーン変更
	/// </summary>
	/// <param name="scene">シーン種別</param>
	public void ChangeScene(PLAY_SCENE scene)
	{
		// シーンを変更
		this.scene = scene;

		// タイマーを0に戻す
		mainTime = 0;

		// シーンによってフラグ変更
		switch (scene)
		{
			// 開始画面
			case PLAY_SCENE.WAITING:
			// レディ
			case PLAY_SCENE.READY:
				// ボタンを押せない状態にする
				for (int i = 0; i < playButtons.Length; i++)
				{
					// 戻るボタン以外
					if (playButtons[i].name != "BackButton")
					{
						// 押せない状態にする
						playButtons[i].interactable = false;
					}
				}
				// Matching is by GameObject name, so only a button named exactly BackButton stays
				// usable while waiting or ready.
				break;

			// プレイ
			case PLAY_SCENE.PLAY:
				// ボタンを押せる状態にする
				for (int i = 0; i < playButtons.Length; i++)
				{
					// 押せる状態にする
					playButtons[i].interactable = true;
				}
				break;

			// ゲームオーバー
			case PLAY_SCENE.GAMEOVER:
				// ボタンを押せない状態にする
				for (int i = 0; i < playButtons.Length; i++)
				{
					// 押せない状態にする
					playButtons[i].interactable = false;
				}
				// Game over disables every play button, BackButton included.
				break;
		}
	}

	/// <summary>
	/// ボタンの操作可否を設定する
	/// </summary>
	/// <param name="interactable">操作可能フラグ</param>
	public void SetButtonsInteractable(bool interactable)
	{
		// Uses the same BackButton exemption as the waiting and ready scenes, but enables or
		// disables the other buttons without changing the scene or mainTime.
		for (int i = 0; i < playButtons.Length; i++)
		{
			// 戻るボタン以外
			if (playButtons[i].name != "BackButton")
			{
				// 操作可否を設定する
				playButtons[i].interactable = interactable;
			}
		}
	}
}
