using UnityEngine;

/// <summary>
/// Behaviour of a fired power (shuriken or rocket, portal, trap), driven by its MonoBehaviour.
/// </summary>
public interface iBullet
{
	void Start(GameObject go);
	void Update();
	void OnTriggerEnter(Collider incoming);
}
