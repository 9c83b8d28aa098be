/*
 * Shows one row of a ranking list. Its Text children are looked up by GameObject name, so they
 * must be named Rank, Name, Score, OKDoor and Layout. Reset builds the name-to-Text dictionary
 * only once. SetText calls Reset first, so a row can be filled before its own Start has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ランクリストデータ
/// </summary>
public class RankListData : MonoBehaviour
{
	/// <summary>
	/// テキストを取得する辞書
	/// </summary>
	Dictionary<string, Text> gTextDict;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// リセット
		Reset();
	}

	/// <summary>
	/// テキストをセットする
	/// </summary>
	/// <param name="rank">ランク</param>
	/// <param name="name">名前</param>
	/// <param name="score">点数</param>
	/// <param name="okDoor">OKドア通過数</param>
	/// <param name="layout">配置方向</param>
	public void SetText(string rank, string name, string score, string okDoor, string layout)
	{
		// リセット
		Reset();

		// テキストを設定
		gTextDict["Rank"].text = rank;
		gTextDict["Name"].text = name;
		gTextDict["Score"].text = score;
		gTextDict["OKDoor"].text = okDoor;
		gTextDict["Layout"].text = layout;
	}

	/// <summary>
	/// テキストのハイライト表示
	/// </summary>
	public void HighlightText()
	{
		// 色を変える
		gTextDict["Rank"].color = Color.yellow;
		gTextDict["Name"].color = Color.yellow;
		gTextDict["Score"].color = Color.yellow;
		gTextDict["OKDoor"].color = Color.yellow;
		gTextDict["Layout"].color = Color.yellow;
	}

	/// <summary>
	/// テキスト辞書の初期化
	/// </summary>
	public void Reset()
	{
		// 辞書が空
		if (gTextDict == null)
		{
			// 初期化する
			gTextDict = new Dictionary<string, Text>();
			foreach (Transform child in this.gameObject.transform)
			{
				// Two children with the same name make Add throw, and a child without a Text is
				// stored with no usable component.
				gTextDict.Add(child.name, child.gameObject.GetComponent<Text>());
			}
		}
	}
}
