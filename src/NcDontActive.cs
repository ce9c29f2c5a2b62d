using UnityEngine;

public class NcDontActive : NcEffectBehaviour
{
	/// <summary>
	/// 부모에서 OnEnable()이 처리완료돼면 객체를 없앤다.
	/// </summary>
	void Awake()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

	void OnEnable()
	{
	}
}
