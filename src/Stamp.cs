using UnityEngine;

/// <summary>
/// スタンプクラス
/// </summary>
public class Stamp : MonoBehaviour
{
	// 移動先位置
	public Vector2 shotPos;

	// 移動スピード
	[SerializeField]
	private float moveSpeed = 10;

	// 削除までの時間
	[SerializeField]
	private float deleteTime = 0.5f;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// オブジェクト削除
		Invoke("Delete", deleteTime);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		// 移動先位置へ移動
		transform.position = Vector2.Lerp(transform.position, shotPos, moveSpeed * Time.deltaTime);
	}

	/// <summary>
	/// 自身を削除
	/// </summary>
	private void Delete()
	{
		// 自身を削除
		Destroy(gameObject);
	}
}
