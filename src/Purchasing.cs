/*
 * Keeps the two in-app purchases, RemoveAds and STEdition, reflected in the UI. Start marks a
 * purchase as owned when its ES2 flag loads true, or when its isPurchasing is already set in the
 * Inspector, and disables its buy button. Update then calls Reload every frame: each owned entry
 * has its onObjects shown and its offObjects hidden, and unowned entries get the reverse.
 * OnPurchaseComplete saves the ES2 flag and marks the entry owned; for RemoveAds it also tells
 * AdMob to remove ads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System;

/// <summary>
/// アプリ内通貨クラス
/// </summary>
public class Purchasing : MonoBehaviour
{
	// 課金タイプ
	public enum Type
	{
		/// <summary>
		/// These values index dataList, so the Inspector array must list RemoveAds first and
		/// STEdition second.
		/// </summary>
		RemoveAds = 0,	// 広告削除
		STEdition,		// ST EDITION
	}

    /// <summary>
    /// Compared with product definition ids and used as ES2 tag names. A product whose id matches
    /// neither constant is ignored.
    /// </summary>
    public static readonly string REMOVEADS_NAME = "removeads";
    public static readonly string STEDITION_NAME = "stedition";

	/// <summary>
	/// Made non-interactable by TestTest once the matching purchase is owned.
	/// </summary>
	[SerializeField]
	private Button removeadsButton;

	[SerializeField]
	private Button steditionButton;

	/// <summary>
	/// 課金配列
	/// </summary>
	public PurchasingData[] dataList;

	/// <summary>
	/// Only used for RemoveAds, to drop ads as soon as the purchase completes.
	/// </summary>
	[SerializeField]
	private AdMob adMob;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// Applies the Inspector isPurchasing values first. Ownership found by the checks below
		// becomes visible on the next Update.
		Reload();

        #region 一時テスト

        // セーブデータテスト
        if (ES2.Exists(GameDataManager.FILE_NAME + "?tag=" + REMOVEADS_NAME))
        {
            // Exists is checked first, so a run with no saved tag skips the load.
            if (ES2.Load<bool>(GameDataManager.FILE_NAME + "?tag=" + REMOVEADS_NAME + GameDataManager.PASSWORD_TAG))
            {
                // テスト
                TestTest(REMOVEADS_NAME);
            }
        }

        // スクリプトテスト
        if (dataList[(int)Type.RemoveAds].isPurchasing)
        {
            // テスト
            TestTest(REMOVEADS_NAME);
        }

        // セーブデータテスト
        if (ES2.Exists(GameDataManager.FILE_NAME + "?tag=" + STEDITION_NAME))
        {
            if (ES2.Load<bool>(GameDataManager.FILE_NAME + "?tag=" + STEDITION_NAME + GameDataManager.PASSWORD_TAG))
            {
                // テスト
                TestTest(STEDITION_NAME);
            }
        }

        // スクリプトテスト
        if (dataList[(int)Type.STEdition].isPurchasing)
        {
            // テスト
            TestTest(STEDITION_NAME);
        }

        #endregion 一時テスト
    }

    #region 一時テスト
    /// <summary>
    /// リストア処理（テスト）
    /// </summary>
    /// <param name="type">課金種類</param>
    private void TestTest(string type)
    {
        // 広告削除
        if (type == REMOVEADS_NAME)
        {
            // Marks the entry owned so the next Reload flips its objects, and disables its buy
            // button. No code in this class sets either back.
            dataList[(int)Type.RemoveAds].isPurchasing = true;
            removeadsButton.interactable = false;
        }
        // STエディション
        else if (type == STEDITION_NAME)
        {
            dataList[(int)Type.STEdition].isPurchasing = true;
            steditionButton.interactable = false;
        }
	}
    #endregion 一時テスト

    /// <summary>
    /// ロード
    /// </summary>
    void Update()
	{
		// Runs every frame, so onObjects and offObjects follow isPurchasing as soon as it changes.
		// The activeInHierarchy checks skip SetActive calls when nothing needs to change.
		Reload();
	}

	/// <summary>
	/// リロード
	/// </summary>
	public void Reload()
	{
		// 購入配列を回す
		for (int i = 0; i < dataList.Length; i++)
		{
			// 購入配列
			PurchasingData data = dataList[i];

			// 購入済みなら
			if (data.isPurchasing)
			{
				// 購入時にアクティブ状態にしておくオブジェクトがある
				if (data.onObjects.Length > 0)
				{
					// オンオブジェクトを回す
					for (int j = 0; j < data.onObjects.Length; j++)
					{
						// 非アクティブ状態なら
						if (!data.onObjects[j].activeInHierarchy)
						{
							// オブジェクトを表示する
							data.onObjects[j].SetActive(true);
						}
					}
				}

				// 購入時に非アクティブ状態にしておくオブジェクトがある
				if (data.offObjects.Length > 0)
				{
					// オフオブジェクトを回す
					for (int j = 0; j < data.offObjects.Length; j++)
					{
						// アクティブ状態なら
						if (data.offObjects[j].activeInHierarchy)
						{
							// オブジェクトを非表示にする
							data.offObjects[j].SetActive(false);
						}
					}
				}
			}
			// 未購入なら
			else
			{
				// 未購入時に非アクティブ状態にしておくオブジェクトがある
				if (data.onObjects.Length > 0)
				{
					// オンオブジェクトを回す
					for (int j = 0; j < data.onObjects.Length; j++)
					{
						// アクティブ状態なら
						if (data.onObjects[j].activeInHierarchy)
						{
							// オブジェクトを非表示にする
							data.onObjects[j].SetActive(false);
						}
					}
				}

				// 未購入時にアクティブ状態にしておくオブジェクトがある
				if (data.offObjects.Length > 0)
				{
					// オフオブジェクトを回す
					for (int j = 0; j < data.offObjects.Length; j++)
					{
						// 非アクティブ状態なら
						if (!data.offObjects[j].activeInHierarchy)
						{
							// オブジェクトを表示する
							data.offObjects[j].SetActive(true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 購入完了時の処理
	/// </summary>
	/// <param name="product">商品情報</param>
	public void OnPurchaseComplete(Product product)
	{
		// 商品がnullではない
		if(product != null)
		{
			// 商品名を取得
			string type = product.definition.id;

			// 商品名が「広告削除」
			if(type == REMOVEADS_NAME)
			{
				// 広告削除フラグを保存
				ES2.Save(true, GameDataManager.FILE_NAME + "?tag=" + REMOVEADS_NAME + GameDataManager.PASSWORD_TAG);
                // Ads are removed immediately here; the flag saved above is what Start reads on
                // later launches.
                adMob.Remove();

                // テスト
                TestTest(type);

				// デバッグログ
				Debug.Log("【OnPurchaseComplete】Remove Ads");

				// A null product, or one whose id matches neither name, falls through without
				// saving anything.
				return;
			}
			
			// 商品名が「STエディション」
			if(type == STEDITION_NAME)
			{
				// STエディションフラグを保存
				ES2.Save(true, GameDataManager.FILE_NAME + "?tag=" + STEDITION_NAME + GameDataManager.PASSWORD_TAG);

                // テスト
                TestTest(type);

                // デバッグログ
                Debug.Log("【OnPurchaseComplete】StrangeTelephone Edition");

				return;
			}
		}
	}

    /// <summary>
    /// 購入失敗時の処理
    /// </summary>
    /// <param name="product">商品情報</param>
    /// <param name="pfr">失敗理由</param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason pfr)
    {
        // Only logs the product id and failure reason; no purchase state or button changes on
        // failure.
        Debug.Log("【OnPurchaseFailed】" + product.definition.id + ":" + pfr.ToString());
    }
}

/// <summary>
/// 課金配列データ
/// </summary>
[System.Serializable]
public class PurchasingData
{
	//　課金済みかどうか
	public bool isPurchasing;

	// 購入時にアクティブ状態にしておくオブジェクト配列
	public GameObject[] onObjects;

	// 購入時に非アクティブ状態にしておくオブジェクト配列
	public GameObject[] offObjects;
}
