/*
 * Animates a text label through a two-leg popup. Play jumps it to startPos and startColor and
 * eases it toward centerPos and centerColor. End jumps it to centerPos and centerColor and eases
 * it toward endPos and endColor. Each frame reads the anchored position back from the
 * RectTransform before moving it, and writes it back even when not running. Reset returns it to
 * the STOP scene at the start pose.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ポップアップテキスト
/// </summary>
public class PopUpText : MonoBehaviour
{
	// ポップアップシーン
	public enum POP_UP_SCENE
	{
		STOP = 0,	// ストップ
		START,		// 開始
		END,		// 終了
	}

	// 移動スピード
	public float moveSpeed = 10;

	// 状態
	public POP_UP_SCENE scene;

	// 動いてるかどうか
	public bool isRunning;

	// 開始位置
	public Vector2 startPos;

	// 中央位置
	public Vector2 centerPos;

	// 終端位置
	public Vector2 endPos;

	// 開始カラー
	public Color32 startColor;

	// 中央カラー
	public Color32 centerColor;

	// 終端カラー
	public Color32 endColor;

	// RectTransform
	RectTransform rectTransform;

	// テキスト
	Text gText;

	// 位置
	Vector2 pos;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// フィールドに代入
		rectTransform = GetComponent<RectTransform>();
		gText = GetComponent<Text>();

		// リセット処理
		Reset();
	}

	/// <summary>
	/// Play and End use rectTransform without a null check, so it is fetched on enable as well as
	/// in Start.
	/// </summary>
	void OnEnable()
	{
	    rectTransform = GetComponent<RectTransform>();
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		// Rect座標を取得
		pos = rectTransform.anchoredPosition;

		// 動いてる
		if (isRunning)
		{
			// Lerp by moveSpeed times deltaTime closes a fixed share of the remaining gap each
			// frame. For example, 10 at 60 fps moves about 17% closer, so the motion slows down
			// and approaches its target without reaching it exactly.
			switch (scene)
			{
				// 中央に移動
				case POP_UP_SCENE.START:
					// 中央座標へ移動
					pos = Vector2.Lerp(pos, centerPos, moveSpeed * Time.deltaTime);
					gText.color = Color32.Lerp(gText.color, centerColor, moveSpeed * Time.deltaTime);
					break;

				// 切れるまで移動
				case POP_UP_SCENE.END:
					// 終端座標へ移動
					pos = Vector2.Lerp(pos, endPos, moveSpeed * Time.deltaTime);
					gText.color = Color32.Lerp(gText.color, endColor, moveSpeed * Time.deltaTime);
					break;

				// 停止状態に
				case POP_UP_SCENE.STOP:
					// Reset doesn't clear isRunning, so after a Reset the text is held at startPos
					// and startColor every frame until Play, End or Pause.
					Reset();
					break;
			}
		}

		// Rect座標を更新
		rectTransform.anchoredPosition = pos;
	}

	/// <summary>
	/// 表示開始
	/// </summary>
	public void Play()
	{
		// 座標を開始座標にする
		scene = POP_UP_SCENE.START;
		pos = startPos;
		rectTransform.anchoredPosition = pos;

		// カラーを開始カラーにする
		gText.color = startColor;

		// 動いてるフラグをtrueにする
		isRunning = true;
	}

	/// <summary>
	/// 表示終了
	/// </summary>
	public void End()
	{
		// 座標を中央座標にする
		scene = POP_UP_SCENE.END;
		// End always restarts from centerPos, wherever the START leg had actually reached.
		pos = centerPos;
		rectTransform.anchoredPosition = pos;

		// カラーを中央カラーにする
		gText.color = centerColor;

		// 動いてるフラグをtrueにする
		isRunning = true;
	}

	/// <summary>
	/// 表示休止
	/// </summary>
	public void Pause()
	{
		// 動いてるフラグをfalseにする
		isRunning = false;
	}

	/// <summary>
	/// 状態をリセット
	/// </summary>
	public void Reset()
	{
		// Textコンポーネントがnullか
		if (gText == null)
		{
			// Textコンポーネントを取得
			gText = GetComponent<Text>();
		}

		// transformコンポーネントがnullか
		if (rectTransform == null)
		{
			// transformコンポーネントを取得
			rectTransform = GetComponent<RectTransform>();
		}

		// シーンを変更
		scene = POP_UP_SCENE.STOP;

		// 初期座標
		pos = startPos;
		// Components are fetched lazily because other components can call Reset before this
		// object's Start has run.
		rectTransform.anchoredPosition = pos;

		// 開始カラーにする
		gText.color = startColor;
	}

	/// <summary>
	/// テキストをセットする
	/// </summary>
	/// <param name="text">テキスト</param>
	public void SetText(string text)
	{
		// Textコンポーネントがnullか
		if (gText == null)
		{
			// Textコンポーネントを取得
			gText = GetComponent<Text>();
		}

		// テキストをセット
		gText.text = text;
	}
}
