using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スコアパネルを管理する
/// </summary>
public class ScorePanelManager : MonoBehaviour
{
	/// <summary>
	/// テキスト配置格納配列
	/// </summary>
	[SerializeField]
	private Text[] uGUIText;

	/// <summary>
	/// ゲームデータ情報のID配列
	/// </summary>
	[SerializeField]
	private GameDataManager.ID[] id;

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
		// テキストの数分
		for (int i = 0; i < uGUIText.Length; i++)
		{
			// テキストが設定されている
			if (uGUIText[i] != null)
			{
				// 値代入
				uGUIText[i].text = GameDataManager.GetString(id[i]);
			}
		}
	}
}
