/*
 * A temporary score label that Score instantiates and configures. Start places it at
 * startPosition, schedules its destruction after deleteTime, and from then on eases it toward
 * startPosition plus movePosition. Score calls the setters right after Instantiate, before Start
 * has run, which is why they fetch the Text themselves.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スコアポップアップクラス
/// </summary>
public class PopUpScoreText : MonoBehaviour
{
	// 開始位置（0,0を中心）
	[SerializeField]
	private Vector2 startPosition;

	// 移動先位置（startPositionから）
	[SerializeField]
	private Vector2 movePosition;

	// 移動スピード
	[SerializeField]
	private float moveSpeed = 10;

	// 削除までの時間
	[SerializeField]
	private float deleteTime = 0.5f;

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

		// オブジェクト削除
		Invoke("Delete", deleteTime);

		// 開始位置に移動
		pos = startPosition;
		// Each Update closes moveSpeed times deltaTime of the remaining gap. For example, 10 at 60
		// fps closes about a sixth per frame, so the label slows near the target. Lerp clamps the
		// factor at 1.
		rectTransform.anchoredPosition = pos;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		// 位置を更新
		pos = rectTransform.anchoredPosition;

		// 位置を移動
		pos = Vector2.Lerp(pos, startPosition + movePosition, moveSpeed * Time.deltaTime);

		// 座標を変更
		rectTransform.anchoredPosition = pos;
	}

	/// <summary>
	/// 自身を削除
	/// </summary>
	private void Delete()
	{
		// 自身を削除
		Destroy(gameObject);
	}

	/// <summary>
	/// テキストをセットする
	/// </summary>
	/// <param name="text">テキスト</param>
	/// <param name="size">文字サイズ</param>
	public void SetText(string text, int size = 20)
	{
		// gTextがnull
		if (gText == null)
		{
			// 値を取得
			gText = GetComponent<Text>();
		}

		// テキスト設定
		gText.text = text;
		gText.fontSize = size;
	}

	/// <summary>
	/// テキストの色をセットする
	/// </summary>
	/// <param name="color">カラー情報</param>
	public void SetColor(Color32 color)
	{
		// gTextがnull
		if (gText == null)
		{
			// 値を取得
			gText = GetComponent<Text>();
		}

		// 色設定
		gText.color = color;
	}

	/// <summary>
	/// 移動先位置をセット
	/// </summary>
	/// <param name="pos">移動先位置</param>
	public void SetMovePosition(Vector2 pos)
	{
		movePosition = pos;
	}

	/// <summary>
	/// 削除時間をセット
	/// </summary>
	/// <param name="time">削除までの時間</param>
	public void SetDeleteTime(float time)
	{
		// Only affects deletion when set before Start, since Start reads it once for the Invoke.
		deleteTime = time;
	}
}
