using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// リザルト画面のマネージャ
/// </summary>
public class ResultManager : MonoBehaviour
{
	/// <summary>
	/// スコアテキスト
	/// </summary>
	[SerializeField]
	private Text scoreText;

	/// <summary>
	/// OKドア通過数テキスト
	/// </summary>
	[SerializeField]
	private Text okDoorText;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// データをロードする
		Reload();
	}

	/// <summary>
	/// 有効状態になったら
	/// </summary>
	void OnEnable()
	{
		// データをロードする
		Reload();
	}

	/// <summary>
	/// ロード
	/// </summary>
	private void Reload()
	{
		// 最後にプレイしたスコア
		scoreText.text = GameDataManager.GetString(GameDataManager.ID.LastPlayScore);

		// 最後にプレイしたときにOKドアを通過した数
		okDoorText.text = GameDataManager.GetString(GameDataManager.ID.LastPlayOKDoor);
	}
}
