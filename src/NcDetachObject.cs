/*
 * Ties a detached effect to its linked object so that runtime speed changes applied here also
 * reach that object.
 */
using UnityEngine;

/// <summary>
/// 분리시키기
/// </summary>
public class NcDetachObject : NcEffectBehaviour
{
	public GameObject m_LinkGameObject = null;

	static public void Create(GameObject parentObj, GameObject linkObject)
	{
		NcDetachObject	component = parentObj.AddComponent<NcDetachObject>();
		component.m_LinkGameObject = linkObject;
	}

	public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
		// Non-runtime speed updates are ignored.
		if (bRuntime)
		{
			NcEffectBehaviour.AdjustSpeedRuntime(m_LinkGameObject, fSpeedRate);
		}
	}
}
