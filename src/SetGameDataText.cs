/*
 * Fills this object's Text from one GameDataManager entry each time the object is enabled, reading
 * it with the getter for the chosen type and turning numbers into text. The value is refreshed
 * only on enable, so data saved while the object stays visible appears only after it is
 * re-enabled. Without a Text component it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームデータテキストのセットクラス
/// </summary>
public class SetGameDataText : MonoBehaviour
{
	/// <summary>
	/// テキストの型列挙型
	/// </summary>
	private enum Type
	{
		Int = 0,
		Double,
		Float,
		String
	}

	/// <summary>
	/// テキストの型
	/// </summary>
	[SerializeField]
	private Type type;

	/// <summary>
	/// ゲームデータのID
	/// </summary>
	[SerializeField]
	private GameDataManager.ID gameDataId;

	/// <summary>
	/// テキストオブジェクト
	/// </summary>
	Text gText;

	/// <summary>
	/// 有効状態になったら
	/// </summary>
	void OnEnable()
	{
		// テキスト参照代入
		gText = GetComponent<Text>();

		// テキストがnullではない
		if (gText != null)
		{
			// intの場合
			if (type == Type.Int)
			{
				// テキスト代入
				gText.text = "" + GameDataManager.GetInt(gameDataId);
			}
			// doubleの場合
			else if (type == Type.Double)
			{
				// テキスト代入
				gText.text = "" + GameDataManager.GetDouble(gameDataId);
			}
			// floatの場合
			else if (type == Type.Float)
			{
				// テキスト代入
				gText.text = "" + GameDataManager.GetFloat(gameDataId);
			}
			// stringの場合
			else if (type == Type.String)
			{
				// テキスト代入
				gText.text = GameDataManager.GetString(gameDataId);
			}
		}
	}
}
