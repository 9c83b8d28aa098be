using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイムカウントクラス
/// </summary>
public class TimeCount : MonoBehaviour
{
	// 初期化データ
	[SerializeField]
	private Init init;

	// 残り時間
	public float time;

	// 動いてるかどうか
	bool isRunning;

	// テキスト
	Text gText;

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		// 動いてる
		if (isRunning && init.isRunning)
		{
			// 残り時間を減らす
			time -= Time.deltaTime;

			// 下限値補正
			if (time <= 0)
			{
				// 0で止める
				time = 0;
				isRunning = false;
			}

			// テキストを更新する
			Show();
		}
	}

	/// <summary>
	/// カウント開始
	/// </summary>
	public void Play()
	{
		isRunning = true;
	}

	/// <summary>
	/// カウント休止
	/// </summary>
	public void Pause()
	{
		isRunning = false;
	}

	/// <summary>
	/// 時間をセットする
	/// </summary>
	/// <param name="time">残り時間</param>
	public void Reset(float time)
	{
		this.time = time;

		// テキストを更新する
		Show();
	}

	/// <summary>
	/// 残り時間を表示する
	/// </summary>
	void Show()
	{
		// gTextがnull
		if (gText == null)
		{
			// 値を取得
			gText = GetComponent<Text>();
		}

		// テキスト設定
		gText.text = time.ToString("F1");
	}
}
