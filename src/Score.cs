/*
 * Keeps the score and a decaying multiplier. While both this component and init are running,
 * addPointCounter falls by one per second from initAddPoint toward 0, and addPoint is that value
 * rounded to one decimal and shown on the slider. Each Add banks the current multiplier, restarts
 * the countdown and adds value times the banked total, so faster scoring earns more. Every change
 * spawns a PopUpScoreText under pustParent. Reset restores the round's starting state, including
 * initAddPoint.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スコアクラス
/// </summary>
public class Score : MonoBehaviour
{
	// 初期化データ
	[SerializeField]
	private Init init;

	// マスターゲージの位置
	[SerializeField]
	private Slider addPointGage;

	// 動いてるかどうか
	public bool isRunning;

	// 加算ポイント
	[System.NonSerialized]
	public float addPoint;

	// 初期加算ポイント
	private float initAddPoint = 5;

	// 一時格納加算ポイント
	private float sumAddPoint;

	// 加算ポイントカウント
	private float addPointCounter;

	// テキスト
	private Text gText;

	// スコア
	[System.NonSerialized]
	public int score;

	// スコア更新時のテキスト親オブジェクト
	[SerializeField]
	private GameObject pustParent;

	// メッセージポップアップオブジェク
	[SerializeField]
	private GameObject popUpScoreTextPrefab;

	// OKドア
	[SerializeField]
	private OKDoor okDoor;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// フィールドに代入
		gText = GetComponent<Text>();

		// リセット
		Reset();

		// 加算ポイントスライダー
		addPointGage.value = addPoint;
		addPointGage.maxValue = initAddPoint;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		// 動いてる
		if (isRunning && init.isRunning)
		{
			// 加算ポイントカウントを更新
			addPointCounter -= Time.deltaTime;

			// 下限値補正
			if (addPointCounter < 0)
			{
				// 値を0に変更
				addPointCounter = 0;
			}

			// 加算ポイント代入
			addPoint = Mathf.Round(addPointCounter * 10) / 10;

			// スライダー更新
			addPointGage.value = addPoint;
		}
	}

	/// <summary>
	/// 一時格納加算ポイントに加算する
	/// </summary>
	public void AddSumPoint(string type = "")
	{
		// 加算ポイントを一時格納加算ポイントに加算する
		sumAddPoint += addPoint;

		// デバッグログ
		Debug.Log("【SCORE LOG】Add Point:" + addPoint);

		// Restarting the countdown here gives the next scoring event a full initAddPoint window.
		addPointCounter = initAddPoint;
		addPointGage.maxValue = initAddPoint;

		// 一時テキストに加算ポイントをポップ
		if (type == "Bata")
		{
			// The Bata and Gacha types pop a grey multiplier at different heights. Any other type,
			// including the default call from Add, shows it in yellow with a 10x prefix.
			PopUpScore("x" + sumAddPoint.ToString("N1"), new Color32(200, 200, 200, 255), new Vector2(Random.Range(-16, 16), -8), 12, 0.5f);
		}
		else if (type == "Gacha")
		{
			PopUpScore("x" + sumAddPoint.ToString("N1"), new Color32(200, 200, 200, 255), new Vector2(Random.Range(-16, 16), -6), 12, 0.5f);
		}
		else
		{
			PopUpScore("10x" + sumAddPoint.ToString("N1"), new Color32(220, 220, 64, 255), new Vector2(Random.Range(-16, 16), -4), 12, 0.5f);
		}
	}

	/// <summary>
	/// 一時格納加算ポイントをリセットする
	/// </summary>
	public void ResetAddSumPoint()
	{
		sumAddPoint = 0;
	}

	/// <summary>
	/// 加算
	/// </summary>
	/// <param name="value">値</param>
	public void Add(int value)
	{
		// ポイントを一時格納加算ポイントに格納
		AddSumPoint();

		// 一時加算ポイント格納変数
		float sumPoint = value * sumAddPoint;

		// 加えるポイント(小数点以下の値を消して格納する)
		score += Mathf.RoundToInt(sumPoint);

		// 加算ポイントポップアップテキスト表示
		if (sumPoint > 0)
		{
			// For example, an addPoint of 3.5 with nothing banked and a value of 10 gives a
			// sumPoint of 35, so the score rises by 35 and +35 pops up in blue. A negative result
			// pops up in red and zero in grey.
			PopUpScore("+" + sumPoint.ToString("N0"), new Color32(48, 64, 200, 255), new Vector2(0, 10), 20, 0.7f);
		}
		else if (sumPoint < 0)
		{
			PopUpScore(sumPoint.ToString("N0"), new Color32(200, 48, 64, 255), new Vector2(0, 10), 20, 0.7f);
		}
		else
		{
			PopUpScore(sumPoint.ToString("N0"), new Color32(128, 128, 128, 255), new Vector2(0, 10), 20, 0.7f);
		}

		// 下限値補正
		if (score < 0)
		{
			// 下限値に代入
			score = 0;
		}

		// テキストを更新する
		gText.text = "" + score;

		// 一時格納加算ポイントをリセット
		sumAddPoint = 0;

		// Runs on every Add made while okDoor.count is a nonzero multiple of 5, so repeated Adds
		// at the same count shorten the window each time.
		if (okDoor.count > 0 && okDoor.count % 5 == 0)
		{
			initAddPoint -= 0.1f;
		}

		if(initAddPoint < 1)
		{
			// Floor of 1. Starting from 5, about 40 reductions of 0.1 reach it.
			initAddPoint = 1;
		}
	}

	/// <summary>
	/// 加算ポイントをリセットする
	/// </summary>
	public void ResetAddPoint()
	{
		// Restarts the countdown without banking or scoring anything.
		addPointCounter = initAddPoint;
		addPointGage.maxValue = initAddPoint;
	}

	/// <summary>
	/// リセット処理
	/// </summary>
	public void Reset()
	{
		// Restored first because the counter below is set from it.
		initAddPoint = 5;

		// 値を初期化する
		score = 0;
		addPointCounter = initAddPoint;
		// Same rounding as Update. For example, a counter of 3.46 becomes 34.6, rounds to 35, and
		// gives 3.5.
		addPoint = Mathf.Round(addPointCounter * 10) / 10;
		addPointGage.value = addPoint;
		sumAddPoint = 0;

		// gTextがnull
		if (gText == null)
		{
			// 値を取得
			gText = GetComponent<Text>();
		}

		// テキストを更新する
		gText.text = "" + score;
	}

	/// <summary>
	/// ポップアップ表示
	/// </summary>
	/// <param name="text">表示テキスト</param>
	/// <param name="color">表示色</param>
	/// <param name="movePosition">移動座標</param>
	/// <param name="size">文字の大きさ</param>
	/// <param name="deleteTime">削除までの時間</param>
	public void PopUpScore(string text, Color32 color, Vector2 movePosition, int size = 20, float deleteTime = 0.7f)
	{
		// ポップアップオブジェクト生成
		GameObject gObj = Instantiate(popUpScoreTextPrefab, Vector3.zero
			, Quaternion.identity, pustParent.transform);

		// PopUpScoreTextスクリプト変数
		PopUpScoreText popScoreText = gObj.GetComponent<PopUpScoreText>();

		// ポップアップのテキストを設定
		popScoreText.SetText(text, size);
		// These run right after Instantiate, so the delete time is in place before the popup's
		// Start schedules its deletion.
		popScoreText.SetColor(color);
		popScoreText.SetMovePosition(movePosition);
		popScoreText.SetDeleteTime(deleteTime);
	}
}
