/*
 * Each toggle carries one layout type. When it turns on, it writes that type into the shared
 * play-buttons layout and lightens its label. When it turns off, it only darkens the label.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// レイアウトを切り替えるトグルの挙動
/// </summary>
public class LayoutToggle : MonoBehaviour
{
	// トグルの種類
	[SerializeField]
	private PlayButtonsLayout.LAYOUT_TYPE layoutType;

	// プレイボタンレイアウト機能
	[SerializeField]
	private PlayButtonsLayout playButtonsLayout;

	// ラベルテキスト
	[SerializeField]
	private Text label;

	// トグルオブジェクト
	Toggle toggle;

    // Start is called before the first frame update
    void Start()
    {
		toggle = GetComponent<Toggle>();

		// 有効状態
		if (toggle.isOn)
		{
			// テキストカラーを白に
			label.color = new Color32(230, 230, 230, 255);
		}
    }

	/// <summary>
	/// Reads toggle.isOn rather than the flag argument, so it needs Start to have fetched the
	/// Toggle first.
	/// </summary>
	public void OnValueChanged(bool flag)
	{
		// 有効状態
		if (toggle.isOn)
		{
			// レイアウトを変更
			playButtonsLayout.layoutType = layoutType;

			// テキストカラーを白に
			label.color = new Color32(230, 230, 230, 255);
		}
		// 無効状態
		else
		{
			// テキストカラーを黒に
			label.color = new Color32(32, 32, 32, 255);
		}
	}
}
